/*
 * Fills the skin panel for the current gun. Each of the five icons takes that gun's sprite from
 * its own tier array, and each button shows buy, select or selected according to the gun's saved
 * skin state. On enable, the panel elements then play their scale animation one after another.
 * UpdInfo redoes only the button texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Camuflage_Controller : MonoBehaviour {
    /// <summary>
    /// Each array is indexed by gun ID, so it needs an entry for every gun.
    /// </summary>
    [SerializeField] Sprite[] tir0, tir1, tir2, tir3, tir4;
    [SerializeField] Text[] btnTxt;
    [SerializeField] Image[] icons;
    [SerializeField] Text[] infoTexts;
    [SerializeField] Animation[] animElements;
    public Text priceTxt;

    void OnEnable()
    {
        icons[0].sprite = tir0[Hungar_Camera.init.currentGun.ID];
        icons[1].sprite = tir1[Hungar_Camera.init.currentGun.ID];
        icons[2].sprite = tir2[Hungar_Camera.init.currentGun.ID];
        icons[3].sprite = tir3[Hungar_Camera.init.currentGun.ID];
        icons[4].sprite = tir4[Hungar_Camera.init.currentGun.ID];

        for (int i = 0; i < btnTxt.Length; i++)
        {
            // State 0 shows buy, 1 shows select, and any other value shows selected; btnTxt can
            // hold at most five entries, the width of myGunSkins.
            if (Core.myData.myGunSkins[Hungar_Camera.init.currentGun.ID, i] == 0) btnTxt[i].text = Localization.getLocalizedString("buy");
            else if (Core.myData.myGunSkins[Hungar_Camera.init.currentGun.ID, i] == 1) btnTxt[i].text = Localization.getLocalizedString("select");
            else btnTxt[i].text = Localization.getLocalizedString("selected");
        }

        StartCoroutine(MovePanel());
    }

    IEnumerator MovePanel()
    {
        // Each element starts 0.1 s after the one before it, so five elements all start within 0.4
        // s.
        for (int i = 0; i < animElements.Length; i++)
        {
            animElements[i].Play("AnimateScale");
            yield return new WaitForSeconds(0.1f);
        }
    }

    public void UpdInfo()
    {
        for (int i = 0; i < btnTxt.Length; i++)
        {
            if (Core.myData.myGunSkins[Hungar_Camera.init.currentGun.ID, i] == 0) btnTxt[i].text = Localization.getLocalizedString("buy");
            else if (Core.myData.myGunSkins[Hungar_Camera.init.currentGun.ID, i] == 1) btnTxt[i].text = Localization.getLocalizedString("select");
            else btnTxt[i].text = Localization.getLocalizedString("selected");
        }
    }
}
