/*
 * Binds the settings panel's sliders and toggles to Core's saved game settings and to PlayerPrefs.
 * OnEnable loads the stored values into the controls. Each slider then has a pair of handlers: one
 * previews or caches the value while dragging, and a second, ending in Chenged or Changed, commits
 * the cached value to Core and saves it. Arcade sensitivity and the controller mode live in
 * PlayerPrefs instead of Core, and the first OnEnable also hides a fixed list of debug objects.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings_Controller : MonoBehaviour {

    [SerializeField] private RectTransform[] myControllers;
    [SerializeField] private Slider colorSlider;
    [SerializeField] private Slider sizeSlider;
    [SerializeField] private Slider sensSlider;
    [SerializeField] private Slider sensArcadeSlider;
    [SerializeField] private Text sensArcadeTxt;
    [SerializeField] private Text senseText;

    /// <summary>
    /// Base edge length of the on-screen controllers. The size slider adds value*100 on top of it,
    /// and OnEnable inverts that with the same 150.
    /// </summary>
    float minControllersSize = 150;
    float selectedControllerSize;
    float selectedControllerColor;
    float selectedControllerSence;
    float selectedControllerSenceArcade;

    [SerializeField] Toggle acradeTog;
    [SerializeField] Toggle simTog;

    //Volume Control
    [SerializeField] private AudioSource myAS;
    [SerializeField] Slider volumeSlider;
    float selectedVolume;

    //GraphicControl
    [SerializeField] Slider graphicSlider;
    float graphicLevel;

    [SerializeField] Toggle[] myTogles;

    [SerializeField] private UnityEngine.UI.Button restoreBtn;
    [SerializeField] private UnityEngine.UI.Button loadBtn;
    [SerializeField] private Text restoreText;
    SaveDataClass myOldData;
    SaveDataClass myCurrentData;
    bool debugThingsOff;

    void OnEnable()
    {

        GameSettings mySettings = Core.myData.settings;

        //Controllers Setup
        colorSlider.value = mySettings.controllersColor;
        // Inverse of ChangeControllerSize: a saved scale of 200 gives slider value (200 - 150) /
        // 100 = 0.5.
        sizeSlider.value = (mySettings.controllersScale - 150) / 100;
        sensSlider.value = mySettings.contollerSense;
        volumeSlider.value = mySettings.Volume;
        graphicSlider.value = mySettings.GraphicQuality;
        // The saved orientation, 0 to 3, indexes the toggle group, matching the cases in
        // SwitchScreenOrientatin.
        myTogles[mySettings.ScreenOrientation].isOn = true;

        selectedControllerSence = mySettings.contollerSense;
        selectedControllerSenceArcade = PlayerPrefs.GetFloat("Sense_Arcade");
        sensArcadeSlider.value = selectedControllerSenceArcade;
        // Simulator sensitivity is shown divided by 3, so 6 reads as 2.0. Arcade sensitivity is
        // shown times 10, so 0.25 reads as 2.5.
        senseText.text = Localization.getLocalizedString("sens") + (selectedControllerSence / 3).ToString("0.0");
        sensArcadeTxt.text = Localization.getLocalizedString("sens") + (selectedControllerSenceArcade * 10).ToString("0.0");
        // Controller mode 0, which is also the result when the key is absent, selects the
        // simulator toggle; any value of 1 or more selects arcade.
        if (PlayerPrefs.GetInt("Controller") < 1)
        {
            simTog.isOn = true;
        }
        else
        {
            acradeTog.isOn = true;
        }

        loadBtn.GetComponentInChildren<Text>().text = Localization.getLocalizedString("load");
        restoreBtn.GetComponentInChildren<Text>().text = Localization.getLocalizedString("find");

        //off debug things, on the first opening: once hidden they stay hidden, and Find sees only active objects
        if (debugThingsOff)
            return;
        debugThingsOff = true;
        GameObject.Find("Languages").SetActive(false);
        GameObject.Find("ResetTutorial").SetActive(false);
        GameObject.Find("GPS").SetActive(false);
        GameObject.Find("Rus").SetActive(false);
        GameObject.Find("Eng").SetActive(false);
        GameObject.Find("Spa").SetActive(false);
        GameObject.Find("Jap").SetActive(false);
        GameObject.Find("Kor").SetActive(false);
        GameObject.Find("GetAccs").SetActive(false);
        GameObject.Find("ClearAccs").SetActive(false);
        GameObject.Find("Reset").SetActive(false);
        GameObject.Find("RetriveToken").SetActive(false);
        GameObject.Find("Orient_Top_Txt").SetActive(false);
        GameObject.Find("reset_Txt").SetActive(false);
    }


    public void SwitchToSimulator()
    {
        Debug.Log("Switch TO Simulator");
        PlayerPrefs.SetInt("Controller", 0);
        // Puts the simulator sliders back to the values saved in Core.
        GameSettings mySettings = Core.myData.settings;
        colorSlider.value = mySettings.controllersColor;
        sizeSlider.value = (mySettings.controllersScale - 150) / 100;
        sensSlider.value = mySettings.contollerSense;
    }
    public void SwitchToArcade()
    {
        Debug.Log("Switch TO Arcade");
        PlayerPrefs.SetInt("Controller", 1);
        sensArcadeSlider.value = PlayerPrefs.GetFloat("Sense_Arcade");
    }

    public void ChangeControllerSize(float value) {

        foreach (RectTransform t in myControllers) {
            // Resizes all controllers live while dragging; for example, value 0.5 gives 150 + 50 =
            // 200 on both axes. Nothing is saved until ChangeControllerSizeChenged.
            t.sizeDelta = Vector2.one * minControllersSize + Vector2.one * value * 100;
        }

        selectedControllerSize = minControllersSize + value * 100;
    }

    /// <summary>
    /// Commit step for the size slider: copies the last previewed size into Core and saves it.
    /// </summary>
    public void ChangeControllerSizeChenged() {
        Debug.Log("New Size Saved To Core: " + selectedControllerSize);
        Core.myData.settings.controllersScale = selectedControllerSize;
        Core.SaveData();
    }

    public void ChangeControllerColor(float value) {

        Color c = Color.white;
        // The slider only sets opacity: controllers stay white with alpha equal to the value,
        // applied to the first Image under each controller.
        c.a = value;

        foreach (RectTransform t in myControllers) {
            t.GetComponentInChildren<Image>().color = c;
        }

        selectedControllerColor = value;
    }

    public void ChangeControllerColorChenged() {
        Debug.Log("New Color Saved To Core");
        Core.myData.settings.controllersColor = selectedControllerColor;
        Core.SaveData();
    }

    public void ChangeControllerSense(float value) {
        // Only caches and displays the value; it reaches Core in ChangeControllerSenseChenged.
        selectedControllerSence = value;
        senseText.text = Localization.getLocalizedString("sens")+ (value / 3).ToString("0.0");
    }

    public void ChangeControllerSenseChenged() {
        Debug.Log("New Size Saved To Core: " + selectedControllerSence);
        Core.myData.settings.contollerSense = selectedControllerSence;
        Core.SaveData();
    }

    public void ChangeControllerSenseArcade(float value)
    {
        selectedControllerSenceArcade = value;
        Debug.Log(value);
        sensArcadeTxt.text = Localization.getLocalizedString("sens")+ (value * 10).ToString("0.0");
    }

    public void ChangeControllerSenseChengedArcade()
    {
        Debug.Log("New Size Saved To Core: " + selectedControllerSenceArcade);
        // Stored only in PlayerPrefs, without Core.SaveData, unlike the other commits.
        PlayerPrefs.SetFloat("Sense_Arcade", selectedControllerSenceArcade);
    }

    public void ChangeVolume(float value) {
        selectedVolume = value;
    }

    public void ChangeValumeChanged() {
        Debug.Log("Volume Saved to Core");
        Core.myData.settings.Volume = selectedVolume;
        // Applies the committed volume globally and plays the sample source so the new level is
        // heard.
        AudioListener.volume = Core.myData.settings.Volume;
        myAS.Play();
        Core.SaveData();
    }

    public void ChangeGraphic(float value){
        graphicLevel = value;
    }
    public void ChangeGraphicChanged(){
        Debug.Log("Graphick Saved to Core");
        // The cast truncates the slider value, so 2.7 becomes quality level 2. Passing true
        // applies expensive changes such as anti-aliasing at once.
        Core.myData.settings.GraphicQuality = (int)graphicLevel;
        QualitySettings.SetQualityLevel(Core.myData.settings.GraphicQuality, true);
        Core.SaveData();
    }

    public void SwitchScreenOrientatin(int value)
    {
        switch (value)
        {
            case 0:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
            case 1:
                Screen.orientation = ScreenOrientation.PortraitUpsideDown;
                break;
            case 2:
                Screen.orientation = ScreenOrientation.LandscapeLeft;
                break;
            case 3:
                Screen.orientation = ScreenOrientation.LandscapeRight;
                break;
            // Any value outside 0 to 3 falls back to portrait, but the raw value is still saved
            // below.
            default:
                Screen.orientation = ScreenOrientation.Portrait;
                break;
        }

        Core.myData.settings.ScreenOrientation = value;
        Core.SaveData();
    }
}
