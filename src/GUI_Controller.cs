/*
 * Runs the in-battle HUD: it chooses one of two control layouts, sends button presses to the
 * player, and shows damage numbers, messages, ammo, item cooldowns and the time-level timers.
 * Battle code reaches it through the static init reference that Awake sets. Player progress (item
 * counts, ammo, gold, quests) is read and changed directly in the shared Core.myData object.
 * Pooled UI objects come from FastPoolManager. The support items work in two steps: a button call
 * hides the controls and flies the camera, and a later call with a world position spends the item,
 * spawns it and starts that item's cooldown.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GUI_Controller : MonoBehaviour
{
    /// <summary>
    /// Singleton reference, assigned in Awake, so it is usable by other scripts only after this
    /// object has woken.
    /// </summary>
    public static GUI_Controller init;
    [SerializeField]
    private Button shootBtn, scopeBtn;
    [SerializeField]
    private Image shootBtnImg, shootBtnIcon;
    [SerializeField]
    private Button shootBtnArcade, scopeBtnArcade;
    [SerializeField]
    private Image shootBtnImgArcade, shootBtnIconArcade;
    [SerializeField]
    private Slider myScopeSlider;
    [SerializeField]
    private GameObject dmgPanel;
    [SerializeField]
    private Text tanksDestrTxt;
    [SerializeField]
    private GameObject scope;
    private CameraController myCamCon;
    [SerializeField]
    private Text hpText;
    [SerializeField]
    private GameObject pauseMenu;
    [SerializeField]
    private Animation sidePanelAnim;
    [SerializeField]
    private Animation leftPanelAnim;
    [SerializeField]
    private GameObject[] shellMarks;
    [SerializeField]
    private Text[] shellCountText;
    [SerializeField]
    private Sprite[] shellSprites;
    [SerializeField]
    private Toggle pauseSoundToggle;
    [SerializeField]
    private GameObject endGameMenu;
    [SerializeField]
    private GameObject controls;
    [SerializeField]
    private GameObject backFromTopBtn;
    [SerializeField]
    private Image[] itemsImages;
    [SerializeField]
    private Button[] itemsBtns;
    [SerializeField]
    private Text[] itemsCount;
    [SerializeField]
    private Transform msgTransform;
    [SerializeField]
    private GameObject questComplitePanel;
    private SaveDataClass myCoreData;
    [SerializeField]
    private GameObject simCon, arcCon;
    /// <summary>
    /// True when the first control layout (simCon with shootBtn/scopeBtn) is in use, false for the
    /// arcade layout; it picks which shoot icon and image later calls touch.
    /// </summary>
    private bool controllsType;
    /// <summary>
    /// Running total of damage added through AddDmg; nothing in this class reads it back.
    /// </summary>
    private float dmgDealed;
    /// <summary>
    /// minZoom is the scope slider's lower bound set by ChengeMinZoom; curZoom keeps the slider
    /// value between scope openings, and 0 means the scope has not been opened yet.
    /// </summary>
    private float minZoom, curZoom;
    [SerializeField]
    private GameObject timeGO, endlessGO;
    public void ShowEndGameMenuTimeLevel(float _value)
    {
        endTimeMenu.SetActive(true);
        // Passes the current time level's id along with the caller's value to the end screen.
        endTimeMenu.GetComponent<EndGameTime_Controller>().PushData(TimeLevelController.init.levelID, _value);
    }
    [SerializeField]
    private Text startTimerTxt;
    [SerializeField]
    private Text timerTimeLevel;
    [SerializeField]
    private Text targetsHaveDoTxt;
    [SerializeField]
    private GameObject endTimeMenu;
    public void UpdateTargets(int _all, int _do)
    {
        // Shows done/all as whole numbers, for example 3 of 10 targets gives "3/10".
        targetsHaveDoTxt.text = _do.ToString("0") + "/" + _all.ToString("0");
    }
    void Awake()
    {
        init = this;
        // A missing "Controller" key reads as 0, so the first layout is the default; any stored
        // value of 1 or more selects the arcade layout.
        controllsType = PlayerPrefs.GetInt("Controller") < 1;
        if (controllsType)
        {
            simCon.SetActive(true);
            // The unused layout is destroyed rather than hidden, which is why HideControllers
            // checks each layout for null.
            Destroy(arcCon);
            shootBtn.onClick.AddListener(() => Player_Controller.init.GunShoot());
            scopeBtn.onClick.AddListener(() => Player_Controller.init.GunScope());
        }
        else
        {
            arcCon.SetActive(true);
            Destroy(simCon);
            shootBtnArcade.onClick.AddListener(() => Player_Controller.init.GunShoot());
            scopeBtnArcade.onClick.AddListener(() => Player_Controller.init.GunScope());
        }
    }
    [SerializeField]
    private GameObject extraSeconds;
    void Start()
    {
        myCoreData = Core.myData;
        // Slot 0 is skipped inside UpdateShellCount, so only slots 1 to 3 get their counts written
        // here.
        for (int i = 0; i < 4; i++)
        {
            UpdateShellCount(i);
        }
        // Assumes myItems has at least as many entries as itemsCount has labels.
        for (int i = 0; i < itemsCount.Length; i++)
        {
            itemsCount[i].text = myCoreData.myItems[i].ToString();
        }
        // The settings volume is stored so that switching sound back on from the pause menu
        // restores it, even when the sound was switched off in an earlier round.
        PlayerPrefs.SetFloat("OldVolume", myCoreData.settings.Volume);
        myCamCon = CameraController.init;
        // These indices follow the hierarchy order of the pause menu's children, so reordering
        // that menu changes which button and text get hidden.
        pauseMenu.GetComponentsInChildren<Button>()[1].gameObject.SetActive(false);
        pauseMenu.GetComponentsInChildren<Text>()[0].gameObject.SetActive(false);
        backFromTopBtn.GetComponentsInChildren<Text>()[0].text = "取消";
        timerTimeLevel.text = "0.0 秒";
    }
    public void ChengeMinZoom(float value)
    {
        // In LandscapeLeft the requested minimum is lowered by 10 before clamping to 3..30; for
        // example 25 becomes 15, and 8 becomes -2 and is clamped to 3.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            value -= 10;
        }
        minZoom = value;
        minZoom = Mathf.Clamp(minZoom, 3, 30);
        myScopeSlider.minValue = minZoom;
        // When the minimum reaches the maximum there is no zoom range left, so the slider is
        // hidden.
        if (myScopeSlider.maxValue == myScopeSlider.minValue)
        {
            myScopeSlider.gameObject.SetActive(false);
        }
        Debug.Log("Curent Zoom3: " + minZoom);
    }
    public void ChangeZoom(float value)
    {
        CameraController.init.MoveZoom(value);
    }
    public void TouchZoom(bool _t)
    {
        if (_t)
        {
            myScopeSlider.gameObject.GetComponent<Animation>().Play("Zoom_In");
        }
        else
        {
            myScopeSlider.gameObject.GetComponent<Animation>().Play("Zoom_Out");
        }
    }
    public void HitPlayerChangeHp(int hp)
    {
        hpText.text = hp.ToString("0");
    }
    public void AddTankToDestr(int _count)
    {
        tanksDestrTxt.text = _count.ToString("0");
    }
    public void AddDmg(float _count)
    {
        dmgDealed += _count;
    }
    public void HitInfoShow(float _angle, string _state)
    {
    }
    public void ShowMassage(string _text)
    {
        // Takes a message object from the MSG pool and places it at the origin of the message
        // container.
        GameObject go = FastPoolManager.GetPool(PoolObjectsID.MSG, null, true).FastInstantiate();
        go.transform.SetParent(msgTransform);
        go.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        go.GetComponentInChildren<Text>().text = _text;
    }
    public void LeftPanelOpenClose(bool _open)
    {
        if (_open)
        {
            leftPanelAnim.CrossFade("LeftPanelOpen");
        }
        else
        {
            leftPanelAnim.CrossFade("LeftPanelClose");
        }
    }
    public void ReturnInterface()
    {
        StartCoroutine(ReturnGUI());
    }
    public void AirStrike()
    {
        // The count is only checked here, before the camera flight; AirSrrikeAttack relies on this
        // check and decrements without testing again.
        if (myCoreData.myItems[0] > 0)
        {
            backFromTopBtn.SetActive(true);
            controls.SetActive(false);
            myCamCon.CamFly(1);
        }
    }
    public void AirSrrikeAttack(Vector3 _pos)
    {
        // Called with the chosen target once the camera flight ends; spends one item, launches the
        // plane, starts the 60 s cooldown and brings the controls back after 0.3 s.
        myCoreData.myItems[0]--;
        GameObject air = FastPoolManager.GetPool(PoolObjectsID.AIR, null, true).FastInstantiate();
        // Random.Range with int arguments excludes the upper bound, so the plane starts at x = 0
        // or x = 100, at height 47 and z = -40.
        air.transform.position = new Vector3(100 * UnityEngine.Random.Range(0, 2), 47, -40);
        air.GetComponent<Aeroplane_Controller>().Init(_pos);
        StartCoroutine(AnimateItemsIcons(0));
        StartCoroutine(ReturnGUI());
        backFromTopBtn.SetActive(false);
    }
    IEnumerator ReturnGUI()
    {
        // WaitForSeconds uses scaled time, so this delay stretches if Time.timeScale is below 1.
        yield return new WaitForSeconds(0.3f);
        controls.SetActive(true);
    }
    public void Tank()
    {
        if (myCoreData.myItems[1] > 0)
        {
            // A new T-34 is allowed when none has ever been created or the existing one is
            // inactive; if it is still active the item is kept and a localized message is shown.
            if (Spawner_Controller.instant.t34 == null)
            {
                myCoreData.myItems[1]--;
                Spawner_Controller.instant.CreateT34();
                StartCoroutine(AnimateItemsIcons(1));
            }
            else if (!Spawner_Controller.instant.t34.activeSelf)
            {
                myCoreData.myItems[1]--;
                Spawner_Controller.instant.CreateT34();
                StartCoroutine(AnimateItemsIcons(1));
            }
            else
            {
                //Write t34 alredi spawned
                ShowMassage(Localization.getLocalizedString("cantSpawnt34"));
            }
        }
    }
    public void Katusha()
    {
        if (myCoreData.myItems[2] > 0)
        {
            backFromTopBtn.SetActive(true);
            controls.SetActive(false);
            myCamCon.CamFly(2);
        }
    }
    public void SpawnKatusha(Vector3 _pos)
    {
        // Like AirSrrikeAttack, this relies on Katusha having checked that the count is above
        // zero.
        myCoreData.myItems[2]--;
        GameObject katusha = FastPoolManager.GetPool(PoolObjectsID.KATUSHA, null, true).FastInstantiate();
        katusha.transform.position = _pos;
        katusha.GetComponent<Katusha_Controller>().InitKatusha();
        StartCoroutine(AnimateItemsIcons(2));
        StartCoroutine(ReturnGUI());
        backFromTopBtn.SetActive(false);
    }
    public void Mines()
    {
        if (myCoreData.myItems[3] > 0)
        {
            backFromTopBtn.SetActive(true);
            controls.SetActive(false);
            myCamCon.CamFly(3);
        }
    }
    public void SpawnMines(Vector3 _pos)
    {
        // Relies on Mines having checked the count; the mine is also registered with the spawner
        // by its transform.
        myCoreData.myItems[3]--;
        GameObject mine = FastPoolManager.GetPool(PoolObjectsID.MINE, null, true).FastInstantiate();
        mine.transform.position = _pos;
        Spawner_Controller.instant.AddMine(mine.transform);
        StartCoroutine(AnimateItemsIcons(3));
        StartCoroutine(ReturnGUI());
        backFromTopBtn.SetActive(false);
    }

    IEnumerator AnimateItemsIcons(int _num)
    {
        // Cooldown in seconds per item slot: 0 airstrike 60, 1 tank 90, 2 katusha 120, 3 mines 40,
        // and 10 for any other index.
        float cooldown = 10;
        switch (_num)
        {
            case 0:
                cooldown = 60;
                break;
            case 1:
                cooldown = 90;
                break;
            case 2:
                cooldown = 120;
                break;
            case 3:
                cooldown = 40;
                break;
            default:
                break;
        }
        itemsBtns[_num].interactable = false;
        // The step is computed once from the current frame time, so the fill lasts about cooldown
        // seconds only while the frame rate stays steady; at 60 fps and cooldown 60 the step is
        // about 0.000278 per frame.
        float amount = Time.deltaTime / cooldown;
        // The count label is refreshed here because every spending method calls this coroutine
        // right after decrementing.
        itemsCount[_num].text = myCoreData.myItems[_num].ToString();
        // The fill rises from 0 toward 1 in equal steps, about one step per frame, and the button
        // is enabled again only after the loop ends.
        for (float i = 0; i < 1; i += amount)
        {
            itemsImages[_num].fillAmount = i;
            yield return new WaitForSeconds(Time.deltaTime);
        }
        itemsBtns[_num].interactable = true;
    }
    public void ShowSidePanel(bool _open)
    {
        if (_open)
        {
            sidePanelAnim.CrossFade("SidePanleOpen");
        }
        else
        {
            sidePanelAnim.CrossFade("SidePanleClose");
        }
    }
    public void SwitchShellType(int _n)
    {
        Player_Controller.init.SwitchShell(_n);
    }
    public void UpdateShellCount(int _num)
    {
        // Slot 0 has no count label update; other slots show ammo from the two-dimensional table
        // indexed by current gun and shell type.
        if (_num != 0)
        {
            shellCountText[_num].text = myCoreData.myGunsAmmo[myCoreData.currentGun, _num].ToString();
        }
    }
    public void UpdateShellIcon(int value)
    {
        // Only the shoot icon of the layout kept in Awake is changed; the other layout has been
        // destroyed.
        if (controllsType)
        {
            shootBtnIcon.sprite = shellSprites[value];
        }
        else
        {
            shootBtnIconArcade.sprite = shellSprites[value];
        }
    }
    public void ShowHideControlls(bool sh)
    {
        controls.SetActive(sh);
    }
    public void NextShellMark(int value)
    {
        // Clears every mark before lighting the selected one, so exactly one mark is visible when
        // value is a valid index.
        foreach (GameObject item in shellMarks)
        {
            item.SetActive(false);
        }
        shellMarks[value].SetActive(true);
    }
    public void ShowDmgPanel(float _dmg, Vector3 _pos, bool _critical)
    {
        GameObject go = FastPoolManager.GetPool(PoolObjectsID.DMG, null, true).FastInstantiate();
        go.transform.SetParent(transform);
        // Projects the world hit point through the camera currently in use, so the number appears
        // over the hit target.
        go.transform.position = CameraController.init.GetCurCam().WorldToScreenPoint(_pos);
        Text txt = go.GetComponentInChildren<Text>();
        // Format "#" rounds to a whole number, for example 37.6 gives " -38"; a value that rounds
        // to 0 shows only " -".
        txt.text = " -" + _dmg.ToString("#");
        // Integer Random.Range gives a tilt from -10 to 9 degrees so overlapping numbers do not
        // line up.
        txt.transform.eulerAngles = UnityEngine.Vector3.forward * UnityEngine.Random.Range(-10, 10);
        if (_critical)
        {
            txt.color = Color.red;
        }
        else
        {
            txt.color = Color.white;
        }
        go.GetComponent<Animation>().Play("Dmg_Animation");
    }

    public void ShowBreakArmorPanel(float _amount, Vector3 _pos)
    {
        GameObject go = FastPoolManager.GetPool(PoolObjectsID.DMGARMOR, null, true).FastInstantiate();
        go.transform.SetParent(transform);
        // Unlike ShowDmgPanel this projects through Camera.main.
        go.transform.position = Camera.main.WorldToScreenPoint(_pos);
        Text txt = go.GetComponentInChildren<Text>();
        txt.text = " -" + _amount.ToString("#");
        txt.transform.eulerAngles = UnityEngine.Vector3.forward * UnityEngine.Random.Range(-10, 10);
        go.GetComponent<Animation>().Play("Dmg_Animation");
    }

    public void HitShells(int _m, Vector3 _pos, float _t)
    {
        // Reuses the DMGARMOR pool and hands the hit kind to its HitModule; the _t argument is not
        // read.
        GameObject go = FastPoolManager.GetPool(PoolObjectsID.DMGARMOR, null, true).FastInstantiate();
        go.GetComponent<HitModule>().Hit(_m);
        go.transform.SetParent(transform);
        go.transform.position = Camera.main.WorldToScreenPoint(_pos);
    }

    IEnumerator Repaired(GameObject _icon, float _time)
    {
        Text txt = _icon.GetComponentInChildren<Text>();
        txt.gameObject.SetActive(true);
        float curTime = _time;
        // Counts down once per frame using frame time and shows one decimal, then hides the text
        // and returns the icon to the DMGARMOR pool.
        while (curTime > 0)
        {
            txt.text = curTime.ToString("#.#") + " 秒.";
            yield return null;
            curTime -= Time.deltaTime;
        }
        txt.gameObject.SetActive(false);
        FastPoolManager.GetPool(PoolObjectsID.DMGARMOR, null, true).FastDestroy(_icon);
    }
    public Image getShootBtnImg()
    {
        if (controllsType)
        {
            return shootBtnImg;
        }
        else
        {
            return shootBtnImgArcade;
        }
    }
    public void ShowHideScope(bool _show)
    {
        scope.SetActive(_show);
        if (_show)
        {
            // On the first opening there is no saved zoom, so the scope starts at the minimum;
            // afterwards it reopens at the last slider value.
            if (curZoom == 0)
            {
                curZoom = minZoom;
            }
            Debug.Log("CurZoom: " + curZoom);
            myScopeSlider.value = curZoom;
            CameraController.init.MoveZoom(curZoom);
        }
        else
        {
            // Saving the slider value on close lets the next ShowHideScope(true) restore the same
            // zoom.
            curZoom = myScopeSlider.value;
        }
    }
    public void EndRoundAndGetReward()
    {
        // Time scale is reset so the end menu's animations and coroutines run at normal speed.
        Time.timeScale = 1;
        endGameMenu.SetActive(true);
        endGameMenu.GetComponent<EndGamePanel_Controller>().Activate();
        // An ad is shown only when the shared counter is exactly 4, and the counter is then reset
        // to 0.
        if (Core.playCountAds == 4)
        {
            Core.playCountAds = 0;
            Ads_Controller.init.ShowAd();
        }
    }
    public void CompliteQuest(Quest _q)
    {
        StartCoroutine(AnimateQuestPanel(new string[] { Localization.getLocalizedString("questComplite"), Localization.getLocalizedString("youGet") + " " + _q.reward.ToString() + " " + Localization.getLocalizedString("gold") }));
        // Scans the five active quest slots; each slot equal to the quest pays the reward and is
        // cleared, so a quest held in two slots would pay twice.
        for (int i = 0; i < 5; i++)
        {
            if (myCoreData.myActiveQuests[i] == _q)
            {
                myCoreData.myGold += _q.reward;
                myCoreData.myActiveQuests[i] = null;
            }
        }
    }
    IEnumerator AnimateQuestPanel(string[] _txts)
    {
        questComplitePanel.SetActive(true);
        questComplitePanel.GetComponent<Animation>().Play("CompliteQuestAnimation");
        questComplitePanel.GetComponentInChildren<Text>().text = _txts[0];
        // The title stays for 2 s, the reward line for 1 s, then the panel is hidden.
        yield return new WaitForSeconds(2f);
        questComplitePanel.GetComponentInChildren<Text>().text = _txts[1];
        yield return new WaitForSeconds(1f);
        questComplitePanel.SetActive(false);
    }
    public void RestartRound()
    {
        Time.timeScale = 1;
        // Reloading the active scene restarts the round from its initial state.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        if (Core.playCountAds == 4)
        {
            Core.playCountAds = 0;
            Ads_Controller.init.ShowAd();
        }
    }
    public void GoMainMenu()
    {
        Time.timeScale = 1;
        SceneManager.LoadScene("Hungar");
        if (Core.playCountAds == 4)
        {
            Core.playCountAds = 0;
            Ads_Controller.init.ShowAd();
        }
    }
    public void VolumeOnOff(bool value)
    {
        if (value)
        {
            // Restores the volume saved in Start, not a fixed level.
            AudioListener.volume = PlayerPrefs.GetFloat("OldVolume");
        }
        else
        {
            AudioListener.volume = 0;
        }
    }
    public void GamePause(bool _show)
    {
        pauseMenu.SetActive(_show);
        Player_Controller.init.Pause(_show);
        // The toggle is synced to the current volume, treating anything above 0.01 as sound on.
        pauseSoundToggle.isOn = AudioListener.volume > 0.01f;
    }
    public void ShowAdWithReward()
    {
        Ads_Controller.init.ShowRewardedAd(Ads_Controller.RType.gold);
    }
    public void HideControllers(bool _n)
    {
        // One of the two layouts was destroyed in Awake, and Unity compares destroyed objects
        // equal to null, so each layout is checked before use.
        if (simCon != null)
        {
            simCon.SetActive(_n);
        }
        if (arcCon != null)
        {
            arcCon.SetActive(_n);
        }
    }
    public void LoadTimeLevel()
    {
        endlessGO.SetActive(false);
        timeGO.SetActive(true);
        StartCoroutine(StartTimerAnimation());
    }
    public void LoadEndLessLevel()
    {
        endlessGO.SetActive(true);
        timeGO.SetActive(false);
    }
    IEnumerator StartTimerAnimation()
    {
        startTimerTxt.gameObject.SetActive(true);
        // Counts 3, 2, 1: each number grows from scale 1 to 2 at 3 units per second (about 0.33
        // s), holds 0.2 s, then shrinks to 0 at 7 units per second (about 0.29 s).
        for (int i = 3; i > 0; i--)
        {
            startTimerTxt.text = i.ToString("0");
            for (float scale = 1; scale < 2; scale += Time.deltaTime * 3)
            {
                startTimerTxt.transform.localScale = Vector3.one * scale;
                yield return null;
            }
            yield return new WaitForSeconds(0.2f);
            for (float scale = 2; scale > 0; scale -= Time.deltaTime * 7)
            {
                startTimerTxt.transform.localScale = Vector3.one * scale;
                yield return null;
            }
        }
        startTimerTxt.text = "开始!";
        for (float scale = 1; scale < 2; scale += Time.deltaTime * 3)
        {
            startTimerTxt.transform.localScale = Vector3.one * scale;
            yield return null;
        }
        yield return new WaitForSeconds(0.2f);
        // Controls are shown again during the final shrink, just before the level's timer starts.
        HideControllers(true);
        for (float scale = 2; scale > 0; scale -= Time.deltaTime * 7)
        {
            startTimerTxt.transform.localScale = Vector3.one * scale;
            yield return null;
        }
        startTimerTxt.gameObject.SetActive(false);
        // The time level starts only after the whole countdown, which takes roughly 3.3 s at
        // normal time scale.
        TimeLevelController.init.StartGame();
    }
    public void UpdateTimer(float _timer)
    {
        timerTimeLevel.text = _timer.ToString("0.0") + " 秒";
    }
    public void AddExtraSeconds(float _t)
    {
        Color col = Color.white;
        string s = string.Empty;
        // Positive values get a "+" and red text; zero and negative values are green, with a
        // negative number keeping its own minus sign, for example -1 gives "-1.0".
        if (_t > 0)
        {
            s = "+";
            col = Color.red;
        }
        else
        {
            col = Color.green;
        }
        extraSeconds.GetComponent<Text>().text = s + _t.ToString("0.0") + "秒";
        extraSeconds.GetComponent<Text>().color = col;
        extraSeconds.SetActive(true);
        // Each call starts its own HideText coroutine, so calls close together animate the same
        // text at once.
        StartCoroutine(HideText());
    }
    IEnumerator HideText()
    {
        // Grows from scale 0.5 to 1 in about 0.125 s, holds 1 s, shrinks back to 0.5 in about 0.07
        // s, then hides the text.
        for (float i = 0.5f; i < 1; i += Time.deltaTime * 4)
        {
            extraSeconds.transform.localScale = Vector3.one * i;
            yield return null;
        }
        yield return new WaitForSeconds(1f);
        for (float i = 1; i > 0.5f; i -= Time.deltaTime * 7)
        {
            extraSeconds.transform.localScale = Vector3.one * i;
            yield return null;
        }
        extraSeconds.SetActive(false);
    }
}
