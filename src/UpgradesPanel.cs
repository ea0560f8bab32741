/*
 * Shows the current gun's upgrade screen. Awake hides the panel. Each time the panel is enabled,
 * Activate(true) relabels the skill rows and buttons from the saved upgrade counts, and shows the
 * free-point badge when points remain. It also converts stored experience into a level and a
 * remainder, then starts MovePanel. MovePanel fills the progress bar, then pulses the badge and
 * each row.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class UpgradesPanel : MonoBehaviour {
    [SerializeField]
    private Text topText;
    [SerializeField]
    private Text[] mySkillNames;
    [SerializeField]
    private Image progressBar;
    [SerializeField]
    private Text topLevel;
    [SerializeField]
    private Text progressText;
    [SerializeField]
    private GameObject freePointsCircle;
    [SerializeField]
    private Text freePoints;

    private void Awake() {
        gameObject.SetActive(false);
    }
    void OnEnable() {
        Activate(true);        
    }
    public void Activate(bool _animation) {
        UpdateNames();
        

        if (Core.myData.myGunsFreePoints[(int)Hungar_Camera.init.currentGun.ID]>0) {
            freePointsCircle.SetActive(true);
            freePoints.text = Core.myData.myGunsFreePoints[(int)Hungar_Camera.init.currentGun.ID].ToString();
        }else {
            freePointsCircle.SetActive(false);
        }

        int progress = Core.myData.myGunsProgress[(int)Hungar_Camera.init.currentGun.ID];
        int level = 0;
        // Level i costs i*i*100 experience and level 0 is free, so the level is at least 1. For
        // example, 650 pays 0, 100 and 400, leaving level 3 with 150 toward the next cost of 900,
        // which becomes maxExp.
        for (int i = 0; i < 100; i++) {
            if (progress >= i * i * 100) {
                progress -= i * i * 100;
                level++;
            } else {
                break;
            }
        }
        topLevel.text = Localization.getLocalizedString("lvl")+": "+level;

        if (_animation)
            StartCoroutine(MovePanel(progress, level * level * 100));
    }
    /// <summary>
    /// Lets other code pulse a single skill row by index.
    /// </summary>
    public void AnimateOneSkill(int _n) {
        mySkillNames[_n].transform.parent.GetComponent<Animation>().Play("AnimateScale");
    }
    IEnumerator MovePanel(float nextExp, float maxExp) {
        float current = 0, t = 0;
        topText.gameObject.GetComponent<Animation>().Play("AnimateScale");
        yield return null;
        while (t < 0.7f) {
            // Lerping from the current value with a growing t eases toward nextExp; the call after
            // the loop, with t of 1, lands exactly on it.
            current = Mathf.Lerp(current, nextExp, t);
            progressText.text = current.ToString("#") + " / " + maxExp;
            progressBar.fillAmount = current / maxExp;
            yield return null;
            t += Time.deltaTime;
        }
        current = Mathf.Lerp(current, nextExp, 1f);
        progressText.text = current.ToString("#") + " / " + maxExp;
        progressBar.fillAmount = current / maxExp;
        if (freePointsCircle.activeSelf) {
            freePointsCircle.GetComponent<Animation>().Play("AnimateScale");
            yield return new WaitForSeconds(0.2f);
        }
        for (int i = 0; i < mySkillNames.Length; i++) {
            mySkillNames[i].transform.parent.GetComponent<Animation>().Play("AnimateScale");
            yield return new WaitForSeconds(0.1f);
        }
    }
    void UpdateNames() {
        int n = (int)Hungar_Camera.init.currentGun.ID;
        SaveDataClass myData = Core.myData;
        for (int i = 0; i < mySkillNames.Length; i++) {
            // At 20 upgrades a skill is capped, so its button is disabled and relabelled. Below 20
            // the button is re-enabled, since the rows are reused for whichever gun is current.
            if (myData.myGunsUpgrades[n, i] >= 20) {
                mySkillNames[i].transform.parent.GetComponentInChildren<Button>().interactable = false;
                mySkillNames[i].transform.parent.GetComponentInChildren<Button>().GetComponentInChildren<Text>().text = Localization.getLocalizedString("cap");
            } else {
                mySkillNames[i].transform.parent.GetComponentInChildren<Button>().interactable = true;
                mySkillNames[i].transform.parent.GetComponentInChildren<Button>().GetComponentInChildren<Text>().text = Localization.getLocalizedString("upd");
            }
        }
        
        // Each damage upgrade adds a twentieth of base damage, divided first in integers: base 100
        // with 4 upgrades gives 100 + 4 * 5 = 120.
        int dmg = Hungar_Camera.init.currentGun.baseDmg + myData.myGunsUpgrades[n, 0] * (Hungar_Camera.init.currentGun.baseDmg/20);
        // Armor multiplies before dividing: base HP 150 with 3 upgrades gives 150 + 450 / 20 =
        // 172.
        int armor = Hungar_Camera.init.currentGun.baseHP + myData.myGunsUpgrades[n, 4] * Hungar_Camera.init.currentGun.baseHP/20;
        // Each reload upgrade removes 0.1 s, and each zoom upgrade lowers the divisor of 60.
        float reload = ((float)Hungar_Camera.init.currentGun.baseRS - myData.myGunsUpgrades[n, 1] / 10f);
        float zoom = 60f / ((float)Hungar_Camera.init.currentGun.baseZoom - myData.myGunsUpgrades[n, 6]);
        mySkillNames[0].text = Localization.getLocalizedString("dmg") + ": " + dmg +"±10%";
        mySkillNames[1].text = Localization.getLocalizedString("rLoad") + ": " + (reload).ToString("#.#") + Localization.getLocalizedString("seconds");
        mySkillNames[2].text = Localization.getLocalizedString("pChance") + ": +" + myData.myGunsUpgrades[n, 2] + "%";
        mySkillNames[3].text = Localization.getLocalizedString("dChance") + ": -" + myData.myGunsUpgrades[n, (int)UpgradesType.HardAngle] + "%";
        mySkillNames[4].text = Localization.getLocalizedString("armor") + ": " + armor;
        mySkillNames[5].text = Localization.getLocalizedString("rDmg") + ": " + myData.myGunsUpgrades[n, 5] + "%";
        mySkillNames[6].text = Localization.getLocalizedString("zoom") + ": " + zoom.ToString("#.#") + "x";
    }
}
