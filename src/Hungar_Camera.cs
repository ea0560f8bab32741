/*
 * Drives a Unity menu scene from its camera. On Start it spawns a preview of the selected gun,
 * flies the camera in through opening doors, and then lets the player orbit the preview by touch.
 * Shop handlers for guns, skins, items, ammo, boxes and upgrades change the shared data in
 * Core.myData and call Core.SaveData, then report to SuccesfullBuy or ErrorBuy, which animate the
 * money, gold and box counters. The readyToMove and onPosition flags gate the touch orbit in
 * Update: the intro and box mode clear readyToMove, and SmoothSwitchPosition holds onPosition true
 * until it comes back to position 0. Box opening runs OpenBoxBtn, then BoxAnimationDelay, then
 * SpawnNewBox, and openingBoxStage blocks a second opening in between.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;
using SA.Common.Pattern;
    public class Hungar_Camera : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so other scripts can reach this instance through init only once it has woken;
    /// a second instance would replace it.
    /// </summary>
    public static Hungar_Camera init;

        [SerializeField]
        Color[] arrowColors;

        [SerializeField]
        Image[] arrows;

    [SerializeField]
	Transform targetTR;
    [SerializeField]
    Transform[] positions;
    [SerializeField]
    GameObject[] myGuns;
    [SerializeField]
    Transform gunBtnsPanel;
    [SerializeField]
    GameObject gunBtn;
        [SerializeField]
        GameObject modulsMenu;
        [SerializeField]
        GameObject gunSelector;
        [SerializeField]
        BuyPanel buyWindow;

        [SerializeField]
        GameObject updatePanel;

        [SerializeField]
        GameObject ammoPanel;

        [SerializeField]
        GameObject ammoBuyWindow;

        [SerializeField]
        Canvas myCanvas;

        /// <summary>
        /// Screen-space anchors for the ammo buttons; OpenAmmoBuyWindow moves the ammo buy window
        /// onto the entry at the clicked index.
        /// </summary>
        [SerializeField]
        RectTransform[] btnsRectPos;

        [SerializeField]
        GameObject blockCollider;

        [SerializeField]
        GUIPanel_Controller myPanel;

        [SerializeField]
        Animation moneyAnimation;

        [SerializeField]
        Text moneyTxt;

        [SerializeField]
        Animation goldAnimation;

        [SerializeField]
        Text goldTxt;

        [SerializeField]
        Animation boxAnimation;

        [SerializeField]
        Text boxTxt;

        [SerializeField]
        GameObject boxGo;

        [SerializeField]
        Toggle updToggle;

        [SerializeField]
        Toggle skinToggle;

        [SerializeField]
        Toggle amoToggle;

        [SerializeField]
        GunMark[] marks;

        [SerializeField]
        Transform leftDoor;

        [SerializeField]
        Transform rightDoor;

        [SerializeField]
        GameObject outsideBoxes;

        [SerializeField]
        Animation mySidePanelAnim;

        [SerializeField]
        Animation myLeftSidePanel;


        [SerializeField]
        GameObject mySidePanel;

        [SerializeField]
        GameObject mySideLeftPanel;

        [SerializeField]
        Toggle myBoxesToggle;

        [SerializeField]
        GameObject rewardWindow;

        [SerializeField]
        GameObject buySkinPanel;

        [SerializeField]
        Text skinBuyInfoText;

        [SerializeField]
        Text msgTxt;


        [SerializeField]
        Toggle[] myButtons;

    [SerializeField]
    private GameObject rateAppPanel;

    [SerializeField]
    private GameObject exitPanel;

    [SerializeField]
    private GameObject newsGO;

    [SerializeField]
    private Text newsText;

    [SerializeField]
    private GameObject boxesWithGifts;

    [SerializeField]
    private GameObject massageGifts;

    [SerializeField]
    private Button linkBtn;


    /// <summary>
    /// Returns the RectTransform of the toggle at _id in myButtons; _id must lie within that array.
    /// </summary>
    public RectTransform GetBtnRect(int _id)
        {
            return myButtons[_id].GetComponent<RectTransform>();
        }

        public Text logText;
        public Gun_Controller currentGun;
        /// <summary>
        /// Cached reference to Core.myData, taken in Start. Every purchase and reward handler below
        /// reads and changes this same object, so a handler called before Start would meet a null
        /// field.
        /// </summary>
        SaveDataClass myCoreData;
    /// <summary>
    /// True while SmoothSwitchPosition runs, and afterwards whenever it parks the camera at a
    /// position other than 0; Update skips its orbit while this is set.
    /// </summary>
    public bool onPosition = false;
    /// <summary>
    /// Set when a touch begins on a collider tagged Wheel and cleared when no finger is down; while
    /// it is set, horizontal drags orbit the camera instead of the slow auto-spin.
    /// </summary>
    public bool clicked = false;
    /// <summary>
    /// Degrees of orbit per pixel of horizontal drag; with 1, a 12-pixel drag in one frame turns
    /// the camera 12 degrees around targetTR.
    /// </summary>
    [SerializeField]
    float Sense = 1f;
        float oldPosition;

        /// <summary>
        /// Axis for RotateAround, so all orbiting turns around world up through targetTR.
        /// </summary>
        Vector3 dir = Vector3.up;

        /// <summary>
        /// Handle of the running SmoothSwitchPosition, kept so SwitchToSide can stop it before
        /// starting another and two moves never fight over the transform.
        /// </summary>
        Coroutine myMoveCor;


        private void Awake()
        {
             init = this;
        }

        private void LoadTutorialOrNot()
        {

            

        }

        void Start()
        {
                    
            // Marks are set before any preview exists, since UpdateMarks reads only the save data.
            myCoreData = Core.myData;

                UpdateMarks();
            // Spawns the currently selected gun as the preview; this path enables its
            // Gun_Controller explicitly, which SelectGun does not do.
            GameObject go =  Instantiate(myGuns[myCoreData.currentGun]);
                go.GetComponent<Gun_Controller>().enabled = true;
          
                // Player_Controller is stripped so the preview cannot be driven, and the sphere
                // collider is switched on with the preview at the world origin.
                Destroy(go.GetComponent<Player_Controller>());
                go.GetComponent<SphereCollider>().enabled = true;
                go.transform.position = Vector3.zero;
                currentGun = go.GetComponent<Gun_Controller>();
   


            // Starts the intro flight; readyToMove stays false until it ends, so Update ignores
            // touches during the flight.
            StartCoroutine(StartGameCameraMove());
         
            
            // The "#,0" format adds group separators, so 1234567 shows as 1,234,567 in an
            // invariant-style culture, and 7 shows as 7.
            moneyTxt.text = myCoreData.myMoney.ToString("#,0");
            goldTxt.text = myCoreData.myGold.ToString("#,0");
            boxTxt.text = myCoreData.myBoxes.ToString("#,0");
            // Colour snapshots used by ErrorBuyPlayerPanelAnimation.
            moneyColor = moneyTxt.color;
            goldColor = goldTxt.color;
         
            // FindObjectOfType returns the first active RewardSystem it finds, and only that one
            // is activated.
            FindObjectOfType<RewardSystem>().ActivateRS();

            // Walks four parents up from the gold text and hides the Text at index 7 among that
            // subtree's Text components; the index follows hierarchy order, so reordering UI
            // children changes which text is hidden.
            goldTxt.transform.parent.parent.parent.parent.GetComponentsInChildren<Text>()[7].gameObject.SetActive(false);
            // GameObject.Find only finds active objects, so this line throws if PlayerConn is
            // missing or already inactive.
            GameObject.Find("PlayerConn").SetActive(false);
        }

    /// <summary>
    /// Fetches a status reply, and only if it is exactly "ok" fetches the news for
    /// Localization.langCode. The news is shown only when its text differs from the copy stored
    /// under PrevNews, and that copy is then overwritten, so the same news appears once.
    /// </summary>
    private IEnumerator loadNews()
    {
        WWW test = new WWW("http://news.example/OneWarrior2/News/Info.php");
        yield return test;
        Debug.Log(test.text);
        if (test.text == "ok")
        {
            Debug.Log("Current Language = " + Localization.langCode);
            WWW request = new WWW("http://news.example/OneWarrior2/News/" + Localization.langCode + "/News.php");
            yield return request;

            if (PlayerPrefs.GetString("PrevNews") != request.text)
            {
                newsGO.SetActive(true);
                string[] subParts;
                // Parts are split on ^ with empty parts kept. The first part becomes the visible
                // text, and each non-empty part adds its own click listener to linkBtn, so one
                // click runs OpenUrl once per such part.
                subParts = request.text.Split(new string[] { "^" }, System.StringSplitOptions.None);
                foreach (var element in subParts)
                {                    
                    if (element.Length > 0)
                    {                        
                        linkBtn.gameObject.SetActive(true);
                        Debug.Log(element);
                        linkBtn.onClick.AddListener(() => OpenUrl(element));
                    }
                }
                newsText.text = subParts[0];
                PlayerPrefs.SetString("PrevNews", request.text);
            }
        }
    }

    public void OpenUrl(string _value)
    {
    }

    /// <summary>
    /// Pops msgTxt up, holds it, then shrinks it away. Each grow frame lerps the current scale
    /// toward one by mTime, which rises by three times the frame time, so the pop ends within about
    /// a third of a second. After two seconds, the shrink lerps toward zero by 1-mTime over about
    /// one second.
    /// </summary>
    IEnumerator ShowMsg(string _msg)
        {
             msgTxt.text = _msg;
            float mTime=0;
        
            while (mTime < 1)
            {
                msgTxt.gameObject.transform.localScale = Vector3.Lerp(msgTxt.gameObject.transform.localScale, Vector3.one, mTime);
                mTime += Time.deltaTime * 3;
                yield return null;
            }
            yield return new WaitForSeconds(2);
             mTime = 1;
            while (mTime > 0)
            {
                msgTxt.gameObject.transform.localScale = Vector3.Lerp(msgTxt.gameObject.transform.localScale, Vector3.zero, 1-mTime);
                mTime -= Time.deltaTime;
                yield return null;
            }

        }

        /// <summary>
        /// Entry point for a successful change. oldMoney is the value before the change, and _num
        /// picks the counter: 0 for money, 1 for gold, 2 for boxes. The coroutine reads the new
        /// value from myCoreData, so the data must be updated before this call.
        /// </summary>
        public void SuccesfullBuy(int oldMoney,int _num)
        {
            StartCoroutine(UpdatePlayerAnimation(oldMoney,_num));
        }

        /// <summary>
        /// Entry point for a failed buy; _num 0 flashes the money counter and 1 the gold counter,
        /// and any other value shows nothing.
        /// </summary>
        public void ErrorBuy(int _num)
        {
            StartCoroutine(ErrorBuyPlayerPanelAnimation(_num)); 

        }

        /// <summary>
        /// Each branch plays the scale clip, waits 0.1 s, then for 0.5 s moves the shown number
        /// toward the saved value by a growing fraction each frame, and finally snaps to the exact
        /// value. For example, going from 1000 toward 2000, a frame at mTime 0.1 shows 1100, and a
        /// later frame at 0.3 shows 1370. oldMoney is a float, so the format rounds what is shown.
        /// </summary>
        IEnumerator UpdatePlayerAnimation(float oldMoney, int _num)
        {
         
            if (_num == 0)
            {
            moneyAnimation.Play("AnimateScale");
                yield return new WaitForSeconds(0.1f);
                float mTime = 0;
                 while (mTime < 0.5f)
                {
                    oldMoney = Mathf.Lerp(oldMoney, myCoreData.myMoney, mTime);
                    moneyTxt.text = oldMoney.ToString("#,0");
                    mTime += Time.deltaTime;
                    yield return null;
                }
                oldMoney = myCoreData.myMoney;
                moneyTxt.text = oldMoney.ToString("#,0");

            }
            if (_num == 1)
            {
                goldAnimation.Play("AnimateScale");
                yield return new WaitForSeconds(0.1f);
                float mTime = 0;
                while (mTime < 0.5f)
                {
                    oldMoney = Mathf.Lerp(oldMoney, myCoreData.myGold, mTime);
                    goldTxt.text = oldMoney.ToString("#,0");
                    mTime += Time.deltaTime;
                    yield return null;
                }
                oldMoney = myCoreData.myGold;
                goldTxt.text = oldMoney.ToString("#,0");
            }
            if (_num == 2)
            {
                boxAnimation.Play("AnimateScale");
                yield return new WaitForSeconds(0.1f);
                float mTime = 0;
                while (mTime < 0.5f)
                {
                    oldMoney = Mathf.Lerp(oldMoney, myCoreData.myBoxes, mTime);
                    // Boxes use the plain "0" format, without group separators.
                    boxTxt.text = oldMoney.ToString("0");
                    mTime += Time.deltaTime;
                    yield return null;
                }
                oldMoney = myCoreData.myBoxes;
                boxTxt.text = oldMoney.ToString("0");
            }
        }
        // The counters' own colours, kept at Start, so a blink that starts during another never
        // takes red for them.
        Color moneyColor, goldColor;
        /// <summary>
        /// Plays the rotate clip and blinks the counter for ten steps of 0.1 s, one second in all.
        /// Even steps are red and odd steps use the stored colour; the last step (9) is odd, so the
        /// text always ends in its own colour.
        /// </summary>
        IEnumerator ErrorBuyPlayerPanelAnimation(int _num)
        {
            Color mColor = new Color();

        if (_num == 0)
        {
            mColor = moneyColor;

            moneyAnimation.Play("AnimateRotate");
            for (int i = 0; i < 10; i++)
            {
                if (i % 2 == 0)
                {
                    moneyTxt.color = Color.red;

                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    moneyTxt.color = (mColor);

                    yield return new WaitForSeconds(0.1f);
                }
            
            }
            mColor = new Color();


        }
        if (_num == 1)
        {
            mColor = goldColor;

            goldAnimation.Play("AnimateRotate");
            for (int i = 0; i < 10; i++)
            {
                if (i % 2 == 0)
                {
                    goldTxt.color = Color.red;

                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    goldTxt.color = (mColor);

                    yield return new WaitForSeconds(0.1f);
                }
              
              
            }

                mColor = new Color();

            }
        }

        /// <summary>
        /// Switches between box mode (true) and gun mode (false). StopAllCoroutines ends every
        /// coroutine on this component, including the intro flight, a camera move, counter
        /// animations and a pending box reward, which is why the next line restarts that reward.
        /// </summary>
        public void SwitchCanToBoxe(bool value)
        {
            StopAllCoroutines();
            // A box opened but not yet rewarded gets its reward now, as its delay was just stopped.
            if (openingBoxStage && !rewardWindow.activeSelf) StartCoroutine(BoxAnimationDelay(0));
            // The component's own Animation cross-fades to the clip named for the mode.
            string animation = value ? "Box": "Gun";
                GetComponent<Animation>().CrossFade(animation);

                // Touch orbit is off in box mode and back on in gun mode.
                readyToMove = !value;
                if (!value)
                {
                    if (boxGo != null)
                    {
                        Destroy(boxGo);
                    }
                }
                else {
                    // With no boxes left, box mode opens with no box object, and OpenBoxBtn then
                    // does nothing.
                    if (myCoreData.myBoxes <= 0) return;
                    // The box comes from pool 3000, placed at a fixed spot facing -90 degrees
                    // around y; SpawnNewBox uses the same spot.
                    boxGo = FastPoolManager.GetPool(3000).FastInstantiate();
                    boxGo.transform.position = new Vector3(-7.818f,0, -3.428f);
                boxGo.transform.eulerAngles = Vector3.up * -90;

        }
        }

        public void ResetTutorial()
        {
            // Writing 0 makes StartGameCameraMove start the tutorial the next time the intro ends,
            // because it checks Tut < 1.
            PlayerPrefs.SetInt("Tut", 0);
        }

        /// <summary>
        /// Refused while no box is shown or one is already opening. The box count drops and is
        /// saved before any reward, and the counter animates from the old count (myBoxes+1). The
        /// reward is rolled after 2.3 s, which matches the box's own animation.
        /// </summary>
        public void OpenBoxBtn()
        {
            if (boxGo == null || openingBoxStage) return;
            openingBoxStage = true;
      
            myCoreData.myBoxes--;
            Core.SaveData();
            SuccesfullBuy(myCoreData.myBoxes+1, 2);
           boxGo.GetComponent<Animation>().Play();
        
            StartCoroutine(BoxAnimationDelay(2.3f));
        }

        /// <summary>
        /// Ends the opening stage so OpenBoxBtn accepts input again, removes the opened box, and
        /// shows a new one only while boxes remain.
        /// </summary>
        public void SpawnNewBox()
        {
            openingBoxStage = false;
            Destroy(boxGo);
            if (myCoreData.myBoxes > 0)
            {
            boxGo = FastPoolManager.GetPool(3000).FastInstantiate();
                boxGo.transform.position = new Vector3(-7.818f, 0, -3.428f);
                boxGo.transform.eulerAngles = Vector3.up * -90;
            }
        }

        /// <summary>
        /// Rolls the box reward. roll lies in [0,100), which gives about: money 31%, gold 25%, item
        /// 0, item 1 and item 2 10% each, a skin 4%, item 3 10%. reward is the index passed to the
        /// reward window and amount is how many are given.
        /// </summary>
        IEnumerator BoxAnimationDelay(float _t)
        {
            // reward and amount get random starting values, but every roll branch below overwrites
            // both, since the bands cover all of [0,100).
            yield return new WaitForSeconds(_t);
            float roll = Random.Range(0, 100f);

            int reward = Random.Range(0, 10);
            float amount = Random.Range(0, 100);
            bool canBuyGold = false;
            string getMsg = string.Empty;
            // With float bounds, each band runs from just above the previous limit up to its own
            // limit inclusive; for example, roll 56.0 gives gold and 56.01 gives item 0.
            if (roll <= 31)
            {
                reward = 0;
                int mMoney = myCoreData.myMoney;
                // Integer Random.Range excludes its upper bound, so money is 2000 to 19999.
                // Likewise gold is 2 to 19, items 0 and 1 are 3 to 29, and items 2 and 3 are 2 to
                // 19.
                amount = Random.Range(2000, 20000);
                myCoreData.myMoney += (int)amount;
                // Money and gold rewards animate their counters from the value before the reward;
                // item rewards touch no counter.
                SuccesfullBuy(mMoney, 0);
                getMsg = Localization.getLocalizedString("get_money");
            }
            else if (roll > 31 && roll <= 56)
            {
                reward = 1;
                int mGold =myCoreData.myGold;
                amount = Random.Range(2, 20);
                myCoreData.myGold += (int)amount;
                SuccesfullBuy(mGold, 1);
                getMsg = Localization.getLocalizedString("get_gold");
            }
            else if (roll > 56 && roll <= 66)
            {
                reward = 2;
                amount = Random.Range(3, 30);
                myCoreData.myItems[0] += (int)amount;
                getMsg = Localization.getLocalizedString("get_as");
            }
            else if (roll > 66 && roll <= 76)
            {
                reward = 3;
                amount = Random.Range(3, 30);
                myCoreData.myItems[1] += (int)amount;
               getMsg = Localization.getLocalizedString("get_tank");
            }
            else if (roll > 76 && roll <= 86)
            {
                reward = 4;
                amount = Random.Range(2, 20);
                myCoreData.myItems[2] += (int)amount;
                getMsg = Localization.getLocalizedString("get_kat");
            }
            else if (roll > 86 && roll <= 90)
            {
                amount = 0;
                // type 0–3 picks the gun and skinSlot 1–4 picks the skin slot, so reward = 5 +
                // type*4 + (skinSlot-1); for example type 2 and slot 3 give 15. Slot 0 is never rolled.
                int type = Random.Range(0, 4);
                int skinSlot = Random.Range(1, 5);
                if (type == 0&&skinSlot==1)
                {
                    reward = 5;
                    getMsg = Localization.getLocalizedString("get_skin_45") + "1";
                }
                if (type == 0 && skinSlot == 2)
                {
                    reward = 6;
                    getMsg = Localization.getLocalizedString("get_skin_45") + "2";
                }
                if (type == 0 && skinSlot == 3)
                {
                    reward = 7;
                    getMsg = Localization.getLocalizedString("get_skin_45") + "3";
                }
                if (type == 0 && skinSlot == 4)
                {
                    reward = 8;
                    getMsg = Localization.getLocalizedString("get_skin_45") + "4";
                }


                if (type == 1 && skinSlot == 1)
                {
                    reward = 9;
                    getMsg = Localization.getLocalizedString("get_skin_zis2") + "1";
                }
                if (type == 1 && skinSlot == 2)
                {
                    reward = 10;
                    getMsg = Localization.getLocalizedString("get_skin_zis2") + "2";
                }
                if (type == 1 && skinSlot == 3)
                {
                    reward = 11;
                    getMsg = Localization.getLocalizedString("get_skin_zis2") + "3";
                }
                if (type == 1 && skinSlot == 4)
                {
                    reward = 12;
                    getMsg = Localization.getLocalizedString("get_skin_zis2") + "4";
                }

                if (type == 2 && skinSlot == 1)
                {
                    reward = 13;
                    getMsg = Localization.getLocalizedString("get_skin_zis3") + "1";
                }
                if (type == 2 && skinSlot == 2)
                {
                    reward = 14;
                    getMsg = Localization.getLocalizedString("get_skin_zis3") + "2";
                }
                if (type == 2 && skinSlot == 3)
                {
                    reward = 15;
                    getMsg = Localization.getLocalizedString("get_skin_zis3") + "3";
                }
                if (type == 2 && skinSlot == 4)
                {
                    reward = 16;
                    getMsg = Localization.getLocalizedString("get_skin_zis3") + "4";
                }

                if (type == 3 && skinSlot == 1)
                {
                    reward = 17;
                    getMsg = Localization.getLocalizedString("get_skin_bs3") + "1";
                }
                if (type == 3 && skinSlot == 2)
                {
                    reward = 18;
                    getMsg = Localization.getLocalizedString("get_skin_bs3") + "2";
                }
                if (type == 3 && skinSlot == 3)
                {
                    reward = 19;
                    getMsg = Localization.getLocalizedString("get_skin_bs3") + "3";
                }
                if (type == 3 && skinSlot == 4)
                {
                    reward = 20;
                    getMsg = Localization.getLocalizedString("get_skin_bs3") + "4";
                }

                // A skin value above zero means the slot is owned (1) or equipped (2). A duplicate
                // keeps the skin state, replaces the message with the duplicate text, and pays 20
                // gold instead, with canBuyGold telling the reward window.
                if (myCoreData.myGunSkins[type, skinSlot] > 0)
                {
                    getMsg = Localization.getLocalizedString("dublicat");
                    int mGold = myCoreData.myGold;
                    myCoreData.myGold += 20;
                    SuccesfullBuy(mGold, 1);
                    canBuyGold = true;
                }
                else
                {
                    // A newly won skin is marked owned but not equipped.
                    myCoreData.myGunSkins[type, skinSlot] = 1;
                }




            }
            else if (roll > 90)
            {
                reward = 21;
                amount = Random.Range(2, 20);
                myCoreData.myItems[3] += (int)amount;
                getMsg = Localization.getLocalizedString("get_mine");

            }
            // Every branch reaches this single save, and only then does the reward window open
            // with the index, the whole amount and the message.
            Core.SaveData();

            rewardWindow.SetActive(true);
            rewardWindow.GetComponent<BoxRewardWindow>().LoadRewardWindow(reward, (int)amount, canBuyGold, getMsg);
        }

        /// <summary>
        /// Buys the selected skin for gold and equips it. mGold is the gold before the buy,
        /// for the gold counter's animation (index 1).
        /// </summary>
        public void BuySkin()
        {
            // The index comes from selectedSkin, which SelectSkin sets before it shows the buy
            // panel. Gold is snapshotted first so the counter can animate down from it, and
            // Core.BuyGold decides whether enough gold exists.
            int buyPrice = (int)currentGun.skinPrices[selectedSkin];
            int mGold = myCoreData.myGold;
            if (Core.BuyGold(buyPrice))
            {
                // Skin states per gun are 0 not owned, 1 owned and 2 equipped. Any equipped skin
                // among the five slots is demoted to owned, so after this buy only the bought slot
                // holds 2.
                for (int i = 0; i < 5; i++)
                {
                    if (myCoreData.myGunSkins[(int)currentGun.ID, i] == 2)
                    {
                        myCoreData.myGunSkins[(int)currentGun.ID, i] = 1;
                    }
                }
                myCoreData.myGunSkins[(int)currentGun.ID, selectedSkin] = 2;
                Core.SaveData();
                SuccesfullBuy(mGold,1);
                buySkinPanel.SetActive(false);
                // Camuflage_Controller refreshes itself from the new skin state.
                FindObjectOfType<Camuflage_Controller>().UpdInfo();
            }
            else
            {
                // ErrorBuy(1) flashes the gold counter.
                ErrorBuy(1);
            }

        }

        /// <summary>
        /// Items 0 to 3 cost 1500, 2000, 3000 and 1000 money, and the item index equals _num; case
        /// 4 trades 20 gold for one box and animates both counters. Any other _num does nothing.
        /// Each success saves before animating, and each failure flashes the counter of the
        /// currency that fell short; for example, with 2500 money, item 1 leaves 500 but item 2
        /// fails.
        /// </summary>
        public void BuyItem(int _num)
        {
            int mMoney;
            switch (_num)
            {
                case 0:
                    if (myCoreData.myMoney >= 1500)
                    {
                mMoney = myCoreData.myMoney;
                myCoreData.myMoney -= 1500;
                        myCoreData.myItems[_num]++;
                        Core.SaveData();
                SuccesfullBuy(mMoney,0);
            }
                    else
                    {
                        ErrorBuy(0);
                    }
                    break;

                case 1:
                    if (myCoreData.myMoney >= 2000)
                    {
                             mMoney = myCoreData.myMoney;
                        myCoreData.myMoney -= 2000;
                        myCoreData.myItems[_num]++;
                        Core.SaveData();
                        SuccesfullBuy(mMoney,0);
                    }
                    else
                    {
                        ErrorBuy(0);
                    }
                    break;
                    
                case 2:
                    if (myCoreData.myMoney >= 3000)
                    {
                    mMoney =myCoreData.myMoney;

                        myCoreData.myMoney -= 3000;
                        myCoreData.myItems[_num]++;
                        Core.SaveData();
                        SuccesfullBuy(mMoney,0);
                    }
                    else
                    {
                        ErrorBuy(0);
                    }
                    break;

                case 3:
                    if (myCoreData.myMoney >= 1000)
                    {
                    mMoney = myCoreData.myMoney;

                    myCoreData.myMoney -= 1000;
                        myCoreData.myItems[_num]++;
                        Core.SaveData();
                        SuccesfullBuy(mMoney,0);
                    }
                    else
                    {
                        ErrorBuy(0);
                    }
                    break;
                case 4:
                    if (myCoreData.myGold >= 20)
                    {
                    mMoney = myCoreData.myGold;
                    int mBoxes = myCoreData.myBoxes;

                    myCoreData.myGold -= 20;
                        myCoreData.myBoxes++;
                        Core.SaveData();
                        SuccesfullBuy(mMoney, 1);
                        SuccesfullBuy(mBoxes, 2);
                    }
                    else
                    {
                        ErrorBuy(1);
                    }
                    break; 
            }
        }

        /// <summary>
        /// Stores the language in settings, switches Localization, then has Lacolizator reload its
        /// texts, in that order so the reload reads the new code.
        /// </summary>
        public void SelectLanguage(string _lang)
        {
            myCoreData.settings.languageSelected = _lang;
            Localization.setLanguageCode(_lang);
            Lacolizator.init.LoadLocalization();
        }

    /// <summary>
    /// Flies the camera along its forward axis at 5 units per second in three phases: up to z =
    /// -30, then through the doors while they slide apart at one unit per second until the left
    /// door's local x is at most -0.02, then on to z = -5. Throughout, the outside boxes spin at 20
    /// degrees per second in a direction chosen anew each frame. Random.Range(-1,1) exceeds 0.5
    /// only a quarter of the time, so the spin drifts mostly negative.
    /// </summary>
    IEnumerator StartGameCameraMove()
    {

        while(transform.position.z < -30)
        {
      
            transform.Translate(Vector3.forward*Time.deltaTime*5);
           outsideBoxes.transform.Rotate(Vector3.up * Time.deltaTime * 20 * (Random.Range(-1f, 1f) > 0.5f ? 1 : -1), Space.Self);
            yield return null;
        }
        leftDoor.GetComponent<AudioSource>().Play();
        while (leftDoor.localPosition.x > -0.02f)
        {
            leftDoor.Translate(Vector3.left*Time.deltaTime, Space.Self);
            rightDoor.Translate(Vector3.right*Time.deltaTime, Space.Self);
            transform.Translate(Vector3.forward * Time.deltaTime * 5);
            outsideBoxes.transform.Rotate(Vector3.up * Time.deltaTime * 20 * (Random.Range(-1f, 1f) > 0.5f ? 1 : -1), Space.Self);
            yield return null;
        }
        // Once the doors are open, both are placed at the world origin.
        rightDoor.position = leftDoor.position = Vector3.zero;

        while (transform.position.z < -5)
        {

            transform.Translate(Vector3.forward * Time.deltaTime * 5);
            outsideBoxes.transform.Rotate(Vector3.up * Time.deltaTime * 20 * (Random.Range(-1f, 1f) > 0.5f ? 1 : -1), Space.Self);
            yield return null;
        }
        // Only from here does Update accept touches. The tutorial starts here while Tut is below
        // 1, and the outside boxes stay hidden for the rest of the scene.
        readyToMove = true;
        if (PlayerPrefs.GetInt("Tut") < 1)
        {
            Tutorial.init.TutStage(1);

            Debug.Log("Start TUturial");
        }
        outsideBoxes.SetActive(false);
    }

    /// <summary>
    /// The part above readyToMove runs every frame, even during the intro. The side panels follow
    /// the boxes toggle. Escape either asks the Android activity to show its exit message or closes
    /// the exit panel if it is shown. Holding Home or Menu saves on every frame the key is held.
    /// </summary>
    void Update()
    {
        mySidePanel.SetActive(!myBoxesToggle.isOn);
        mySideLeftPanel.SetActive(!myBoxesToggle.isOn);
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!exitPanel.activeSelf)
            {
                new AndroidJavaClass("com.bratelio.zspbmn.MainActivity").CallStatic("ShowMsg", "exit");
            }
            else
            {
                exitPanel.SetActive(false);
            }
        }
        if (Input.GetKey(KeyCode.Home))
        {
            Core.SaveData();
        }
        if (Input.GetKey(KeyCode.Menu))
        {
            Core.SaveData();
        }
        // Everything below needs readyToMove, which the intro and box mode control.
        if (!readyToMove) return;

        if (Input.touchCount > 0)
        {
            RaycastHit hit;
            // Only the first frame of the first touch is raycast from this camera.
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                if (Physics.Raycast(GetComponent<Camera>().ScreenPointToRay(Input.GetTouch(0).position), out hit))
                {
                    if (hit.collider.tag == "Wheel")
                    {
                        clicked = true;
                    }
                    else if (hit.collider.tag == "House")
                    {
                        // The first tap on the object tagged House, while the GettedGift
                        // preference has never been written, gives 3 boxes, 50 gold and 10000
                        // money, saves once, and records the gift so it is not given again. Every
                        // such tap also plays the house's tween and disables its collider, so the
                        // house reacts once per scene.
                        if (PlayerPrefs.GetString("GettedGift") == string.Empty)
                        {
                            int oldValue = myCoreData.myBoxes;
                            myCoreData.myBoxes += 3;
                            SuccesfullBuy(oldValue, 2);
                            oldValue = myCoreData.myGold;
                            myCoreData.myGold += 50;
                            SuccesfullBuy(oldValue, 1);
                            oldValue = myCoreData.myMoney;
                            myCoreData.myMoney += 10000;
                            Core.SaveData();
                            SuccesfullBuy(oldValue, 0);
                            PlayerPrefs.SetString("GettedGift", "Getted");
                        }
                        hit.collider.GetComponent<DOTweenAnimation>().DOPlay();
                        hit.collider.enabled = false;
                    }
                }
            }
        }
        else
        {
            // Lifting every finger ends a drag.
            clicked = false;
        }

        // Without a drag, the camera auto-orbits targetTR at one degree per second. With a drag,
        // each frame in which the finger moves turns the camera by the finger's x delta times
        // Sense.
        if (!onPosition)
        {
            if (!clicked)
            {
                transform.RotateAround(targetTR.position, dir, Time.deltaTime);
            }
            else if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                transform.RotateAround(targetTR.position, dir, Input.touches[0].deltaPosition.x * Sense);
            }
        }
    }

    /// <summary>
    /// readyToMove gates touch input in Update. openingBoxStage is true from OpenBoxBtn until
    /// SpawnNewBox and blocks a second opening.
    /// </summary>
    bool readyToMove;
    bool openingBoxStage;

    /// <summary>
    /// Scales a box up from 1 to 2 over about 0.1 s, then down from 2 to 0 over about 0.2 s, at ten
    /// units of scale per second.
    /// </summary>
    IEnumerator UseBoxes(Transform _box)
    {
        float zoomBox = 1;
        while (zoomBox < 2)
        {
            _box.localScale = Vector3.one * zoomBox;
            zoomBox += Time.deltaTime * 10;
            yield return null;
        }
       
        zoomBox = 2;
        while (zoomBox > 0)
        {
            _box.localScale = Vector3.one * zoomBox;
            zoomBox -= Time.deltaTime * 10;
            yield return null;
        }
        
    }

    /// <summary>
    /// Skin slot last chosen in SelectSkin, used as the index by BuySkin.
    /// </summary>
    int selectedSkin;

    [SerializeField]
    Transform boxCameraPoint;

    /// <summary>
    /// Pooled tank shown by ShowTank; SelectGun and ShowTank return it to its pool before showing
    /// anything else.
    /// </summary>
    GameObject tempTankShow;

    Vector3 gunPos = new Vector3(0, 2, -5);

    Quaternion gunRot = new Quaternion(0, 0, 0, 1);






    /// <summary>
    /// Rebuilds the preview for gun _n. Any shown tank goes back to its pool first, and nothing
    /// else happens while a box object exists. 99 closes the modules menu. The upgrade, skin and
    /// ammo toggles are enabled only for owned guns, those whose guns entry is not 0.
    /// </summary>
    public void SelectGun(int _n)
        {
        if (tempTankShow != null)
        {
            FastPoolManager.GetPool(tempTankShow).FastDestroy(tempTankShow);
            tempTankShow = null;
        }
        if (boxGo != null) return;

        if (_n == 99)
            {
                modulsMenu.SetActive(false);
            }
            if (_n > myGuns.Length)
                return;
        if (myCoreData.guns[_n] == 0)
        {
            updToggle.interactable = false;
            skinToggle.interactable = false;
            amoToggle.interactable = false;
        }
        else
        {
            updToggle.interactable = true;
            skinToggle.interactable = true;
            amoToggle.interactable = true;

        }
        
        

            if (currentGun != null)
            {
            // The old preview's baked mesh is cleared before its object is destroyed.
            currentGun.GetComponent<BakeToOnce>().ClearMesh();
                Destroy(currentGun.gameObject);
            }

            // The new preview loses Player_Controller and gets its sphere collider at the origin.
            // The camera then returns to position 0, and the orbit resumes when it arrives.
            GameObject go = Instantiate(myGuns[_n]);
            Destroy(go.GetComponent<Player_Controller>());
            go.GetComponent<SphereCollider>().enabled = true;
            go.transform.position = Vector3.zero;

            currentGun = go.GetComponent<Gun_Controller>();
            modulsMenu.SetActive(true);
            
           
            UpdateGui();
        SwitchToSide(0);
        }



        /// <summary>
        /// 99 only closes the buy panel. Any other slot is previewed on the gun at once, owned or
        /// not. A slot that is not owned (0) shows the buy panel with the localized label and
        /// price; an owned slot (1) is equipped, demoting the previously equipped slot; an equipped
        /// slot (2) changes nothing else.
        /// </summary>
        public void SelectSkin(int _num)
        {
        if (_num == 99)
        {
            buySkinPanel.SetActive(false);

            return;
        }
            selectedSkin = _num;
            currentGun.gameObject.GetComponent<BakeToOnce>().SwitchTexture(_num);
        if (myCoreData.myGunSkins[(int)currentGun.ID, _num] == 0)
        {
            buySkinPanel.SetActive(true);
            skinBuyInfoText.text = Localization.getLocalizedString("bFor") + currentGun.skinPrices[_num];
            return;
        }
        else if (myCoreData.myGunSkins[(int)currentGun.ID, _num] == 1)
        {

            for (int i = 0; i < 5; i++)
            {
                if (myCoreData.myGunSkins[(int)currentGun.ID, i] == 2)
                {
                    myCoreData.myGunSkins[(int)currentGun.ID, i] = 1;
                }
            }
            myCoreData.myGunSkins[(int)currentGun.ID, _num] = 2;
            FindObjectOfType<Camuflage_Controller>().UpdInfo();
            buySkinPanel.SetActive(false);
        }

        }

        /// <summary>
        /// Fills the stat panel with three labels followed by the name, damage and HP. It turns off
        /// the upgrade and ammo toggles if their panels are open, pushes the ammo counts for slots
        /// 1 to 3, and passes the gun's ownership value to LoadDATA.
        /// </summary>
        void UpdateGui()
        {
            string[] statData = { "Name: ", "Dmg: ", "HP: ", currentGun.gName, currentGun.dmg.ToString(), currentGun.hp.ToString() };
            if (updatePanel.activeSelf)
            {
                updToggle.isOn = false;
            }
            if (ammoPanel.activeSelf)
            {
                amoToggle.isOn = false;
            }
             string[] shellData = { Core.myData.myGunsAmmo[(int)currentGun.ID,1].ToString(), Core.myData.myGunsAmmo[(int)currentGun.ID,2].ToString(), Core.myData.myGunsAmmo[(int)currentGun.ID,3].ToString() };
             myPanel.UpdateShellPanel(shellData);
            myPanel.LoadDATA(myCoreData.guns[(int)currentGun.ID], statData);
        }

        public void OpenBuyWindow()
        {
            buyWindow.gameObject.SetActive(true);
            buyWindow.LoadData();
        }
        /// <summary>
        /// Clears all selected marks and marks the selected gun; for the first four guns, a second
        /// mark shows while the gun is not owned. The two arrows take arrowColors[1] while guns 1
        /// and 2 respectively are not owned, and arrowColors[0] otherwise.
        /// </summary>
        void UpdateMarks()
        {
            foreach(GunMark item in marks)
            {
                item.ShowHideSelectedMark(false);
            }
            marks[myCoreData.currentGun].ShowHideSelectedMark(true);

            for(int i=0; i<4; i++)
            {
                marks[i].ShowHideBuyedMark(false);
                if (myCoreData.guns[i] == 0)
                {
                    marks[i].ShowHideBuyedMark(true);
                }
            }
            arrows[0].color = myCoreData.guns[1] < 1 ? arrowColors[1] : arrowColors[0];
            arrows[1].color = myCoreData.guns[2] < 1 ? arrowColors[1] : arrowColors[0];
        }




        /// <summary>
        /// Does nothing for an owned gun, and refuses with a message unless the gun with the
        /// previous ID is owned, so guns are bought in order. Core.Buy decides whether money
        /// suffices. On success, the parameterless SelectGun makes this the active gun and
        /// refreshes the marks; SelectGun with the ID then rebuilds the preview with its toggles
        /// enabled, and the money counter animates from the snapshot.
        /// </summary>
        public void BuyGun()
        {
            if (myCoreData.guns[(int)currentGun.ID] > 0)
                return;
       
            int mMoney = myCoreData.myMoney;

            if (myCoreData.guns[(int)currentGun.ID - 1] <= 0)
            {
                StartCoroutine(ShowMsg(Localization.getLocalizedString("buyPrev")));
                return;
            }
            if (Core.Buy((int)currentGun.price))
            {
                myCoreData.guns[(int)currentGun.ID] = 1;
                SelectGun();
                buyWindow.Succesfull();
                SelectGun((int)currentGun.ID);
                SuccesfullBuy(mMoney, 0);
                UpdateMarks();
            }
            else
            {
                buyWindow.Error();
                ErrorBuy(0);
            }
        }


        /// <summary>
        /// Spends one free point of the current gun on skill _n. It refuses with a message when no
        /// points remain or the skill is already at 20; both checks run before any change, and the
        /// data is saved after the panel starts its animation.
        /// </summary>
        public void UpgradeSkill(int _n)
        {
            if (myCoreData.myGunsFreePoints[(int)currentGun.ID] <= 0 )
            {
               
            StartCoroutine(ShowMsg(Localization.getLocalizedString("noFreeP")));
            return;
            }
            if (myCoreData.myGunsUpgrades[(int)currentGun.ID, _n] >= 20)
            {
                StartCoroutine(ShowMsg(Localization.getLocalizedString("skilCap")));
                return;
            }

            myCoreData.myGunsUpgrades[(int)currentGun.ID, _n]++;
            myCoreData.myGunsFreePoints[(int)currentGun.ID]--;
            updatePanel.GetComponent<UpgradesPanel>().Activate(false);
            updatePanel.GetComponent<UpgradesPanel>().AnimateOneSkill(_n);
            Core.SaveData();

        }

        /// <summary>
        /// The window's id is set before the window is shown, and the window is moved onto the
        /// clicked button's screen position.
        /// </summary>
        public void OpenAmmoBuyWindow(int _n)
        {
            Vector2 newPos = btnsRectPos[_n].position;
            ammoBuyWindow.GetComponent<AmmunitionPanel>().id = _n;
            ammoBuyWindow.SetActive(true);
            ammoBuyWindow.GetComponent<RectTransform>().position = newPos;
        }

        /// <summary>
        /// _shellNum arrives 0-based and is moved to ammo slots 1–3. Price = (slot+1)*100*count;
        /// for example button 0 with 10 shells gives slot 1 and 2*100*10 = 2000. tier maps 10 to 1,
        /// 100 to 2 and any other count to 0 for the panel's feedback.
        /// </summary>
        public void BuyAmmunition(int _shellNum, int _count)
        {
            _shellNum = _shellNum + 1;
            int tier = 0;
            if (_count == 10)
            {
                tier = 1;
            }
            if (_count == 100)
            {
                tier = 2;
            }
            int mMoney = myCoreData.myMoney;
            if (Core.Buy((_shellNum + 1) * 100 * _count))
            {
                // Ammo is added to the current gun's slot only after Core.Buy succeeds, and the
                // save follows the start of the counter animation.
                myCoreData.myGunsAmmo[(int)currentGun.ID, _shellNum] += _count;
                ammoBuyWindow.GetComponent<AmmunitionPanel>().SuccesfulBuy(tier, _shellNum);
                SuccesfullBuy(mMoney, 0);
                Core.SaveData();
            }
            else
            {
                ammoBuyWindow.GetComponent<AmmunitionPanel>().ErrorBuy(tier);
                ErrorBuy(0);
            }
        }

        /// <summary>
        /// Sends slots 1, 2 and 3 of the current gun's ammo to the panel one at a time, as entries
        /// 0, 1 and 2.
        /// </summary>
        public void UpdateShellPanel(int _id)
        {
            string[] shellData = { myCoreData.myGunsAmmo[(int)currentGun.ID, 1].ToString(), myCoreData.myGunsAmmo[(int)currentGun.ID, 2].ToString(), myCoreData.myGunsAmmo[(int)currentGun.ID, 3].ToString() };
            for (int i = 0; i < shellData.Length; i++)
            {
                myPanel.UpdateShellPanel(shellData[i], i);
            }
        }

    
        /// <summary>
        /// Records the current gun as the selected one in Core, then refreshes the ammo, the stats
        /// and the marks.
        /// </summary>
        public void SelectGun()
        {
            Core.SelectGun((int)currentGun.ID);
            UpdateShellPanel(0);
            UpdateGui();
            UpdateMarks();
        }

        /// <summary>
        /// Cross-fades the side panel clips; true opens the panel and false closes it.
        /// </summary>
        public void ShowHideSidePanel(bool value)
        {
            string mAnimation = !value ? "SidePanleClose" : "SidePanleOpen";
            mySidePanelAnim.CrossFade(mAnimation);
        }

        public void ShowHideSidePanelLeft(bool value)
        {
            string mAnimation = !value ? "LeftPanelClose" : "LeftPanelOpen";
            myLeftSidePanel.CrossFade(mAnimation);
        }

    public void SwitchToSide(int _position)
    {
        if (myMoveCor != null)
        {
            StopCoroutine(myMoveCor);
        }
        myMoveCor = StartCoroutine(SmoothSwitchPosition(_position));
    }

    /// <summary>
    /// Holds onPosition true so the orbit in Update stops. For position 0, the camera first moves
    /// to a point 5 units behind the current gun along its own forward direction, at height 3,
    /// pitching to 25 degrees. For any position, it then moves at 5 units per second to
    /// positions[_pos] while slerping its rotation, and keeps turning until within one degree. Only
    /// position 0 clears onPosition at the end, so other positions leave the camera parked without
    /// orbit.
    /// </summary>
    public IEnumerator SmoothSwitchPosition(int _pos)
    {
        onPosition = true;

        if (_pos == 0)
        {
            Vector3 tempPos;
            Vector3 tempRot;
            // For example, with the gun at the origin and the camera facing +z, this gives
            // (0,0,-5), which the next line lifts to (0,3,-5).
            tempPos = currentGun.transform.position + transform.forward * -5;
            tempPos.y = 3;



            tempRot = transform.eulerAngles;
            tempRot.x = 25;
            while (Mathf.Abs((transform.position - tempPos).magnitude) > 0.01f)
            {
                transform.position = Vector3.MoveTowards(transform.position, tempPos, Time.deltaTime * 5);
                transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(tempRot), Time.deltaTime * 5);
                yield return null;
            }
        }



        while (Mathf.Abs((transform.position - positions[_pos].position).magnitude) > 0.01f)
        {
            transform.position = Vector3.MoveTowards(transform.position, positions[_pos].position, Time.deltaTime * 5);
            transform.rotation = Quaternion.Slerp(transform.rotation, positions[_pos].rotation, Time.deltaTime * 5);
            yield return null;
        }

        while (Quaternion.Angle(transform.rotation, positions[_pos].rotation) > 1)
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, positions[_pos].rotation, Time.deltaTime * 5);

            yield return null;
        }

        if (_pos == 0)
            {
               
               onPosition = false;
            }
    }


    /// <summary>
    /// Both methods request a rewarded ad from Ads_Controller, one for gold and one for a quest.
    /// </summary>
    public void ShowRewardedVideo()
    {
        Ads_Controller.init.ShowRewardedAd(Ads_Controller.RType.gold);
    }
    public void ShowRewardedVideoAddQuest()
    {
        Ads_Controller.init.ShowRewardedAd(Ads_Controller.RType.quest);
    }

    public void ShowVideo()
    {
    }

    /// <summary>
    /// Account, default-account and token requests go straight to the Google Play singletons.
    /// </summary>
    public void GetAccs()
    {

        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.RetrieveDeviceGoogleAccounts();
    }
    public void clearDefaultAccount()
    {
        SA.Common.Pattern.Singleton<GooglePlusAPI>.Instance.ClearDefaultAccount();
    }
    public void RetrieveToken()
    {
        SA.Common.Pattern.Singleton<GooglePlayManager>.Instance.LoadToken();
    }

    /// <summary>
    /// The saved-game actions are passed on to GPS_Controller.
    /// </summary>
    public void CreateNewSnapshot()
    {
        GPS_Controller.init.CreateNewSnapshot();
    }

    public void ShowSavedGamesUI()
    {
        GPS_Controller.init.ShowSavedGamesUI();
    }


    public void LoadSavedGames()
    {
        GPS_Controller.init.LoadSavedGames();
    }


    /// <summary>
    /// Saves before quitting; OnApplicationQuit saves again on any quit.
    /// </summary>
    public void Exit()
    {
        Core.SaveData();
        Application.Quit();
    }

    private void OnApplicationQuit()
    {
        Core.SaveData();
    }
    /// <summary>
    /// Returns any shown tank to its pool, and 100 means show the gun again. Any other id spawns
    /// that pool's tank at the origin and hides the gun. The camera is then placed forward along z
    /// by the tank's GetBounds() value and 3 units up, looking at (0,1,0).
    /// </summary>
    public void ShowTank(int _id)
    {
        if (tempTankShow != null)
        {
            FastPoolManager.GetPool(tempTankShow).FastDestroy(tempTankShow);
            tempTankShow = null;
        }
        if (_id == 100)
        {
            currentGun.gameObject.GetComponent<BakeToOnce>().ShowGUN(true);
            return;
        }

        tempTankShow = FastPoolManager.GetPool(_id).FastInstantiate();
        tempTankShow.transform.position = Vector3.zero;
        tempTankShow.transform.rotation = Quaternion.identity;
        currentGun.gameObject.GetComponent<BakeToOnce>().ShowGUN(false);

        transform.position = tempTankShow.transform.position - Vector3.back* tempTankShow.GetComponent<HungarTank_Controller>().GetBounds() + Vector3.up * 3;
        transform.LookAt(Vector3.up);
    }

    public void OpenLink(string _link)
    {
    }

}
