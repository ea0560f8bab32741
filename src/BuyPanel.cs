/*
 * Fills a purchase confirmation from the gun currently held by Hungar_Camera.init. It hides the
 * panel after a successful purchase.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class BuyPanel : MonoBehaviour
{
    [SerializeField] private Text itemNameText;
    [SerializeField] private Text discriptionText;
    [SerializeField] private Image iconImg;


    public void LoadData()
    {
        iconImg.sprite = Hungar_Camera.init.currentGun.myIcon;
        itemNameText.text = Hungar_Camera.init.currentGun.gName;
        // The question is built from two localized strings around the gun name and a space. For
        // example, price 1500 formatted with "#.#" shows "1500".
        discriptionText.text = Localization.getLocalizedString("buyTxt") + Hungar_Camera.init.currentGun.gName + Localization.getLocalizedString("for") + " " + Hungar_Camera.init.currentGun.price.ToString("#.#") + "?";
    }

    public void Succesfull()
    {
        StartCoroutine(SuEnum());
    }

    public void Error()
    {
        StartCoroutine(ErEnum());
    }

    /// <summary>
    /// Counts about one second of scaled frame time, then waits one more second. The panel
    /// therefore closes about two seconds after Succesfull.
    /// </summary>
    IEnumerator SuEnum()
    {
        float t = 0;
        while (t < 1)
        {
            t += Time.deltaTime;
            yield return null;
        }

        yield return new WaitForSeconds(1);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Only waits ten half-second steps, five seconds in all.
    /// </summary>
    IEnumerator ErEnum()
    {
        for (int i = 0; i < 10; i++)
        {
            yield return new WaitForSeconds(0.5f);
        }
    }
}
