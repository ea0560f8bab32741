/*
 * Runs a shop screen for buying three shell types for the current gun, with one slider per type
 * setting how many to buy. Activate sets each info and price text to zero and shows the stock from
 * columns 1 to 3 of myGunsAmmo for the current gun. It also caps each slider at what the saved
 * money can pay for. Each Select method stores its slider value and rewrites that type's texts.
 * The matching Buy method pays through Core.Buy, adds the shells, saves, and notifies the camera
 * and GUIPanel_Controller, then sets the slider back to zero whether or not the purchase worked.
 */
using UnityEngine.UI;
using UnityEngine;

public class Ammunition : MonoBehaviour
{
    [SerializeField]
    private Text topText;
    [SerializeField]
    private int[] prices;

    #region FUGAS

    [SerializeField]
    private Slider fugasSLider;
    [SerializeField]
    private Text fugasInfo;
    [SerializeField]
    private Text buyText;
    [SerializeField]
    private Text fugasCount;
    
    /// <summary>
    /// Last value picked on the fugas slider. BuyFugas truncates it to an int, and anything under 1
    /// means nothing is selected.
    /// </summary>
    private float fugasValue;
    #endregion

    #region BB

    [SerializeField]
    private Slider podkalSLider;
    [SerializeField]
    private Text podkalInfo;
    [SerializeField]
    private Text buyPodkalText;
    [SerializeField]
    private Text podkalCount;

    private float podkalValue;

    #endregion

    #region COMULATIV

    [SerializeField]
    private Slider comullSLider;
    [SerializeField]
    private Text comulInfo;
    [SerializeField]
    private Text buyComulText;
    [SerializeField]
    private Text comulCount;

    private float comulValue;

    #endregion

    /// <summary>
    /// Runs Activate each time the object is enabled, so counts and slider caps match the current
    /// money.
    /// </summary>
    private void OnEnable()
    {
        Activate(true);    
    }
    public void Activate(bool _animation)
    {
        SaveDataClass myD = Core.myData;
        fugasInfo.text = Localization.getLocalizedString("fugas_disc") + "\n\n" + Localization.getLocalizedString("buy") + " 0 "+ Localization.getLocalizedString("pcs");
        buyText.text = Localization.getLocalizedString("bFor") + " 0";
        fugasCount.text = "X" + myD.myGunsAmmo[myD.currentGun, 1].ToString("0");
        podkalInfo.text = Localization.getLocalizedString("bb_disc") + "\n\n" + Localization.getLocalizedString("buy") + " 0 " + Localization.getLocalizedString("pcs");
        buyPodkalText.text = Localization.getLocalizedString("bFor") + " 0";
        podkalCount.text = "X" + myD.myGunsAmmo[myD.currentGun, 2].ToString("0");
        comulInfo.text = Localization.getLocalizedString("comul_disc") + "\n\n" + Localization.getLocalizedString("buy") + " 0 " + Localization.getLocalizedString("pcs");
        buyComulText.text = Localization.getLocalizedString("bFor") + " 0";
        comulCount.text = "X" + myD.myGunsAmmo[myD.currentGun, 3].ToString("0");

        // Integer division sets the cap: money 1,050 at price 200 gives 5, so the slider cannot
        // pass 5. Clamp keeps it between 0 and 100 however much money there is.
        fugasSLider.maxValue = Mathf.Clamp(myD.myMoney / prices[0], 0, 100);
        podkalSLider.maxValue = Mathf.Clamp(myD.myMoney / prices[1], 0, 100);
        comullSLider.maxValue = Mathf.Clamp(myD.myMoney / prices[2], 0, 100);
    }
    #region FUGUS

    /// <summary>
    /// Keeps the raw value for BuyFugas and rebuilds the texts. The count is shown rounded, and the
    /// total is value times prices[0], so 4 shells at 200 show 800.
    /// </summary>
    public void SelectFugasCount(float value)
    {
        fugasValue = value;
        fugasInfo.text = Localization.getLocalizedString("fugas_disc") + "\n\n" + Localization.getLocalizedString("buy") + " " + value.ToString("0") + " " + Localization.getLocalizedString("pcs");
        buyText.text = Localization.getLocalizedString("bFor")+" "+ (value * prices[0]);
    }

    public void BuyFugas()
    {
        // Leaves early when fewer than one shell is chosen, before money or the slider are
        // touched.
        if ((int)fugasValue < 1) return;
        SaveDataClass myD = Core.myData;
        // Balance read before Core.Buy is called, then passed to SuccesfullBuy.
        int curM = myD.myMoney;
        int _buy = (int)fugasValue * prices[0];
        Debug.Log("Money: " + myD.myMoney + "Try Buy " + _buy);
        // Core.Buy reports whether the purchase went through. Ammo is added and data saved only
        // when it returns true.
        bool _result = Core.Buy(_buy);
        if (_result)
        {
            // Column 1 of the current gun's row counts fugas shells. Podkal and comul use columns
            // 2 and 3.
            myD.myGunsAmmo[myD.currentGun, 1] += (int)fugasValue;
            Core.SaveData();
            Hungar_Camera.init.SuccesfullBuy(curM, 0);
            fugasCount.text = "X" + myD.myGunsAmmo[myD.currentGun, 1].ToString("0");
            Debug.Log("Succesfull my money: "+ myD.myMoney);
            // Slot 0 on the GUI panel is fugas, so that panel writes shellTexts[0] and plays
            // animationElements[5].
            FindObjectOfType<GUIPanel_Controller>().UpdateShellPanel(myD.myGunsAmmo[myD.currentGun, 1].ToString(), 0);
        }
        else
        {
            Debug.Log("Error");
            Hungar_Camera.init.ErrorBuy(0);
        }
        // Clears the slider and the stored value after either outcome, so pressing buy again does
        // nothing until a new amount is picked.
        fugasSLider.value = fugasValue = 0;
    }
    #endregion
    #region BB

    public void SelectpodkalCount(float value)
    {
        podkalValue = value;
        podkalInfo.text = Localization.getLocalizedString("bb_disc")+"\n\n" + Localization.getLocalizedString("buy") + " " + value.ToString("0") + " " + Localization.getLocalizedString("pcs");
        buyPodkalText.text = Localization.getLocalizedString("bFor") + " " + (value * prices[1]);
    }
    /// <summary>
    /// Same flow as BuyFugas, using prices[1], ammo column 2 and GUI slot 1.
    /// </summary>
    public void BuyPodkal()
    {
        if ((int)podkalValue < 1) return;
        SaveDataClass myD = Core.myData;
        Debug.Log("Try Buy " + podkalValue);
        int curM = myD.myMoney;
        int _buy = (int)podkalValue * prices[1];
        bool _result = Core.Buy(_buy);
        if (_result)
        {
            myD.myGunsAmmo[myD.currentGun, 2] += (int)podkalValue;
            Core.SaveData();
            Hungar_Camera.init.SuccesfullBuy(curM, 0);
            podkalCount.text = "X" + myD.myGunsAmmo[myD.currentGun, 2].ToString("0");
            Debug.Log("Succesfull");
            FindObjectOfType<GUIPanel_Controller>().UpdateShellPanel(myD.myGunsAmmo[myD.currentGun, 2].ToString(), 1);
        }
        else
        {
            Debug.Log("Error");
            Hungar_Camera.init.ErrorBuy(0);
        }
        podkalSLider.value = podkalValue = 0;
    }
    #endregion

    #region COMUL

    public void SelectComulCount(float value)
    {
        comulValue = value;
        comulInfo.text = Localization.getLocalizedString("comul_disc") + "\n\n" + Localization.getLocalizedString("buy") + " " + value.ToString("0") + " " + Localization.getLocalizedString("pcs");
        buyComulText.text = Localization.getLocalizedString("bFor") + " " + (value * prices[2]);
    }
    /// <summary>
    /// Same flow as BuyFugas, using prices[2], ammo column 3 and GUI slot 2.
    /// </summary>
    public void BuyComul()
    {
        if ((int)comulValue < 1) return;
        SaveDataClass myD = Core.myData;
        int curM = myD.myMoney;
        int _buy = (int)comulValue * prices[2];
        bool _result = Core.Buy(_buy);
        if (_result)
        {
            myD.myGunsAmmo[myD.currentGun, 3] += (int)comulValue;
            Core.SaveData();
            Hungar_Camera.init.SuccesfullBuy(curM, 0);
            comulCount.text = "X" + myD.myGunsAmmo[myD.currentGun, 3].ToString("0");
            Debug.Log("Succesfull");
            FindObjectOfType<GUIPanel_Controller>().UpdateShellPanel(myD.myGunsAmmo[myD.currentGun, 3].ToString(), 2);
        }
        else
        {
            Debug.Log("Error");
            Hungar_Camera.init.ErrorBuy(0);
        }
        comullSLider.value = comulValue = 0;
    }
    #endregion
}
