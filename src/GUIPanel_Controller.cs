/*
 * Fills a HUD panel. LoadDATA turns on only the bsc entry at _open, copies the strings into texts
 * and plays staggered scale animations. The UpdateShellPanel overloads write shell counts, and the
 * indexed one also pulses that slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class GUIPanel_Controller : MonoBehaviour {
    [SerializeField]
    private Text[] texts;
    [SerializeField]
    private Text[] shellTexts;

    [SerializeField]
    private GameObject[] bsc;
    [SerializeField]
    private Animation[] animationElements;
    
    public void LoadDATA(int _open, string[] _t)
    {
        Debug.Log("GunStage: " + _open);
        foreach(GameObject g in bsc)
        {
            g.SetActive(false);
        }
        // _open must be a valid bsc index, and _t may not be longer than texts.
        bsc[_open].SetActive(true);
        for(int i = 0; i < _t.Length; i++)
        {
            texts[i].text = _t[i];
        }
        StartCoroutine(AnimatePanel());
    }
    public void LoadRewardPanel()
    {
        StartCoroutine(AnimatePanel());
    }
    IEnumerator AnimatePanel()
    {
        for (int i = 0; i < animationElements.Length; i++)
        {
            animationElements[i].Play("AnimateScale");
            yield return new WaitForSeconds(0.1f); 
        }
    }
    public void GoTOModule(int _n)
    {
        Hungar_Camera.init.SwitchToSide(_n);
    }
    //For update text only!;
    public void UpdateShellPanel(string[]_sT)
    {
            for (int i = 0; i < _sT.Length; i++)
            {
                shellTexts[i].text = _sT[i];
            }
    }
    public void UpdateShellPanel(string _sT, int _id)
    {
        shellTexts[_id].text = _sT;
        // Shell-slot animations start at index 5, so slots 0 to 2 play elements 5 to 7.
        animationElements[5 + _id].Play("AnimateScale");
    }
    public void UpdateShellPanel()
    {
    }
}
