/*
 * Runs a rating panel: each time it is enabled its elements play a scale animation one after
 * another, the star toggles record a rating, and the buttons close the panel. Never and Rate also
 * mark the app as rated in Core's saved data.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RateApp_Controller : MonoBehaviour {
    [SerializeField] private Animation[] animaElements;
    [SerializeField] private UnityEngine.UI.Toggle[] myStarTogles;
    private int starCount;
    const string rateUrl = "";
    void OnEnable() {
        StartCoroutine(AnimateBtns());
    }

    IEnumerator AnimateBtns() {
        for (int i = 0; i < animaElements.Length; i++) {
            animaElements[i].Play("AnimateScale");
            yield return new WaitForSeconds(0.15f);
        }
    }

    /// <summary>
    /// _t is a zero-based star index. For _t = 2 the first three toggles end up on and starCount
    /// becomes 3.
    /// </summary>
    public void SwitchTogle(int _t) {
        for (int i = 0; i < 5; i++) {
            myStarTogles[i].isOn = false;
        }

        for (int j = 0; j <= _t; j++) {
            myStarTogles[j].isOn = true;
        }
        starCount = _t + 1;
    }

    public void NeverBtn() {
        Core.myData.settings.rated = true;
        Core.SaveData();
        gameObject.SetActive(false);
    }

    public void LaterBtn() {
        gameObject.SetActive(false);
    }

    public void RateBtn() {

        if (starCount < 4) {
            Debug.Log("Send Mail Go");
        }

        Core.myData.settings.rated = true;
        Core.SaveData();
        gameObject.SetActive(false);

    }

}
