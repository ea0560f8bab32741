/*
 * Shows three price tiers for the ammo type in id and passes buy requests to Hungar_Camera. On
 * enable it plays staggered scale animations. After a successful buy, an icon flies from the
 * chosen element to targetRect. The shell panel is then refreshed and the close button turned back
 * on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class AmmunitionPanel : MonoBehaviour
{
    [SerializeField]
    private Text countTxt;
    [SerializeField]
    private Image iconImg;
    [SerializeField]
    private Slider mySlider;
    [SerializeField]
    private Text[] priceTexts;

    [SerializeField]
    private GameObject animationGO;
    [SerializeField]
    private RectTransform targetRect;

    [SerializeField]
    private Animation[] element;
    [SerializeField]
    private Button offBtn;

    public int id = 0;

    private void OnEnable()
    {
        StartCoroutine(AnimationPlay());
        // The tiers grow tenfold at the price BuyAmmunition charges, (id+2)*100 a shell: id 0 gives
        // 200, 2,000 and 20,000.
        int value = (id + 2) * 100;
        // The "0,0" format adds group separators, so 20000 shows as 20,000.
        priceTexts[0].text = (value).ToString("0,0") + " R.";
        priceTexts[1].text = (value * 10).ToString("0,0") + " R.";
        priceTexts[2].text = (value * 100).ToString("0,0") + " R.";
    }
    public void BuyAmmo(int _count)
    {
        Hungar_Camera.init.BuyAmmunition(id, _count);
    }
    IEnumerator AnimationPlay()
    {
        // The first element starts after 0.1 s and each later one 0.1 s after the one before, so
        // with four elements the last starts at 0.4 s.
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < element.Length; i++)
        {
            element[i].Play("AnimateScale");
            yield return new WaitForSeconds(0.1f);
        }
    }
    public void ErrorBuy(int _p)
    {
        StartCoroutine(ErrorBuyAnimation(_p));
    }
    IEnumerator ErrorBuyAnimation(int _p)
    {
        yield return null;
    }
    public void SuccesfulBuy(int _p,int _s)
    {
        StartCoroutine(SuccBuyAnimation(_p, _s));
    }
    IEnumerator SuccBuyAnimation(int _p,int _s)
    {
        // The close button stays off while the icon flies and comes back only after it arrives.
        offBtn.interactable = false;
        animationGO.transform.position = element[_p].transform.position;
        animationGO.transform.eulerAngles = Vector3.zero;
        animationGO.SetActive(true);
        // Moves 1000 units per second toward the target and turns one degree a frame. It stops
        // once within 0.2, even if it is not exactly on target.
        while (Vector3.Distance(animationGO.transform.position, targetRect.position) > .2f)
        {
            animationGO.transform.position = Vector3.MoveTowards(animationGO.transform.position, targetRect.position, Time.deltaTime*1000);
            animationGO.transform.Rotate(Vector3.back);
            yield return null;
        }
        animationGO.SetActive(false);
        // Slot _s is refreshed only after the flight ends.
        Hungar_Camera.init.UpdateShellPanel(_s);
        offBtn.interactable = true;
    }
}
