/*
 * Grants a daily login reward and fills menu captions. ActivateRS starts getTime once per session.
 * getTime takes a year and day of year from a web response or the local clock and compares them
 * with the pair saved in PlayerPrefs. It then extends the streak, resets it or leaves it, and
 * saves data whenever it pays out. MovePanel then animates the reward panel if it is shown.
 * Lacolizator publishes itself on Start and writes fixed captions into its Text arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RewardSystem : MonoBehaviour {

    private bool nDay;
    [SerializeField]
    private GameObject rewardPanel;
    [SerializeField]
    private Sprite[] rewards;
    [SerializeField]
    private Animation[] animatedElements;
    [SerializeField]
    private RectTransform panelToMove;
    [SerializeField]
    private float delayAnimation;
    [SerializeField]
    private Animation[] days;

    /// <summary>
    /// The flag is static, so every later call removes only this component, not its GameObject.
    /// </summary>
    public void ActivateRS() {
        if (!Core.rewardSystemLoaded) {
            StartCoroutine(getTime());
            Core.rewardSystemLoaded = true;
        } else {
            Destroy(this);
        }
    }

    IEnumerator getTime() {
        WWW w = new WWW("http://api.hostip.info/get_html.php?");
        yield return w;
        int[] myInts = new int[2];
        // Only a response that splits into exactly three parts on ':' is used, with its first two
        // parts read as year and day; anything else, such as empty text, falls back to the local
        // clock.
        string[] strs = w.text.Split(':');
        if (strs.Length == 3) {
            for (int i = 0; i < strs.Length-1; i++)
                myInts[i] = Core.IntParseFast(strs[i]);
        } else {
            myInts[0] = System.DateTime.Now.Year;
            myInts[1] = System.DateTime.Now.DayOfYear;
        }
        
        yield return new WaitForSeconds(1f);
        // GetInt gives 0 for a missing key, so the first run takes the reset branch.
        int lastDay = PlayerPrefs.GetInt("H");
        int lastYear = PlayerPrefs.GetInt("Y");
        // The day is saved after this +1, so both sides of each comparison carry it.
        myInts[1]++;
        // Across a year boundary, the last day of a non-leap year (365) was stored as 366, and the
        // new year's first day becomes 2, which matches the second condition of the next branch. A
        // stored day later than today only logs.
        if (myInts[1] == lastDay && myInts[0] == lastYear) {
            rewardPanel.SetActive(false);
            
            Debug.Log("Same Day");
        }else  if (myInts[1] == lastDay + 1 && myInts[0] == lastYear
            || myInts[1] == 2 && myInts[0] == lastYear + 1 && lastDay == new System.DateTime(lastYear, 12, 31).DayOfYear + 1) {
            int goldBeforeAdding = Core.myData.myGold;
            
            Debug.Log("Next Day: " + Core.myData.dayCountPlay);
            // Each next-day reward adds three missions.
            for(int i=0;i<3;i++)
                {
                Mission_Controller.init.AddMission();
                Debug.Log("Quest Added: " + i);

            }
            Hungar_Camera.init.SuccesfullBuy(goldBeforeAdding, 1);
            rewardPanel.SetActive(true);
            // At the cap the bonus stays at (7 + 1) * 5 = 40 gold.
            Core.myData.dayCountPlay = Mathf.Min(Core.myData.dayCountPlay + 1, 7);
            // The bonus grows with the streak: dayCountPlay going from 2 to 3 gives (3 + 1) * 5 =
            // 20 gold; the streak stops at 7.
            Core.myData.myGold += (Core.myData.dayCountPlay + 1) * 5;

            PlayerPrefs.SetInt("Y", myInts[0]);
            PlayerPrefs.SetInt("H",myInts[1]);
            Core.SaveData();
        } else if (myInts[1] > lastDay+1 || myInts[0]>lastYear) {
            int goldBeforeAdding = Core.myData.myGold;
            Debug.Log("More Than One Day");
            
            Hungar_Camera.init.SuccesfullBuy(goldBeforeAdding, 1);
            rewardPanel.SetActive(true);
            // A reset still pays (0 + 1) * 5 = 5 gold.
            Core.myData.dayCountPlay = 0;
            Core.myData.myGold += (Core.myData.dayCountPlay + 1) * 5;
            PlayerPrefs.SetInt("Y", myInts[0]);
            PlayerPrefs.SetInt("H", myInts[1]);
            Core.myData.settings.rated = false;
            Core.SaveData();
        }else {
            Debug.Log("qcs");

        }
        // The streak is capped at 7; a larger count can only come from an older save.
        if (Core.myData.dayCountPlay > 7) {
            Core.myData.dayCountPlay = 7;
        }
        // Both reward branches activate the panel, so the animation follows a payout.
        if (rewardPanel.activeSelf) {
            StartCoroutine(MovePanel());
        }
    }
    IEnumerator MovePanel() {
        yield return new WaitForSeconds(1);
        foreach (Animation a in animatedElements) {
            a.Play("AnimateScale");
            yield return new WaitForSeconds(delayAnimation);
        }
        // Slots are 129 units apart, and the strip moves 3 units per frame; with dayCountPlay 3
        // the slide stops once x is -258 or less.
        while (panelToMove.anchoredPosition.x > (Core.myData.dayCountPlay - 1) * -129) {
            panelToMove.anchoredPosition += Vector2.left * 3;
            yield return null;
        }
        yield return new WaitForSeconds(.5f);
        int day = Core.myData.dayCountPlay-1;
        // After a reset the count is 0, which clamps to the first day's entry.
        day = Mathf.Clamp(day, 0, 7);
        days[day].Play("AnimateScale");
        Debug.Log(day);
        yield return new WaitForSeconds(1.5f);
        rewardPanel.SetActive(false);
    }
}
public class Lacolizator : MonoBehaviour {
    public static Lacolizator init;
    [SerializeField]
    private Text[] texts;
    [SerializeField]
    private Text[] buyBtns;
    /// <summary>
    /// The language code is set before captions are filled, so the Localization lookup uses the
    /// saved choice.
    /// </summary>
    void Start() {
        init = this;
        Localization.setLanguageCode(Core.myData.settings.languageSelected);
        LoadLocalization();
    }

    /// <summary>
    /// Captions are written by index, so texts needs at least 84 entries. Indices 3, 22, 23 and 28
    /// keep their existing text, and only texts[41] is looked up through Localization.
    /// </summary>
    public void LoadLocalization() {
        for (int i = 0; i < buyBtns.Length; i++) {
            buyBtns[i].text = "购买";
        }
        texts[0].text = "开始战斗";
        texts[1].text = "火炮";
        texts[2].text = "升级";
        texts[4].text = "标准伪装";
        texts[5].text = "增加所有属性 5%";
        texts[6].text = "增加所有属性 10%";
        texts[7].text = "增加所有属性 15%";
        texts[8].text = "增加所有属性 20%";
        texts[9].text = "敌军";
        texts[10].text = "无尽模式";
        texts[25].text = texts[26].text= "时间模式";
        texts[27].text = "消息";
        texts[11].text = "购买40根金条";
        texts[12].text = "购买100根金条";
        texts[13].text = "购买600根金条";
        texts[14].text = texts[18].text = "弹药";
        texts[15].text = texts[17].text = "伪装";
        texts[16].text = "升级";
        texts[19].text = "商店";
        texts[20].text = "选择";
        texts[21].text = "使用";
        texts[24].text = "返回";
        texts[29].text = "每日奖励";
        texts[30].text = "每天进入游戏，都将获得奖励.";
        texts[31].text = "第1天";
        texts[32].text = "第2天";
        texts[33].text = "第3天";
        texts[34].text = "第4天";
        texts[35].text = "第5天";
        texts[36].text = "第6天";
        texts[37].text = "第7天";
        texts[38].text = "你的奖励";
        texts[39].text = "退出游戏?";
        texts[40].text = "保存到云端/从云端加载";
        texts[41].text = Localization.getLocalizedString("java");
        texts[42].text = "商店";
        texts[43].text = "购买空中支援. ";
        texts[44].text = "购买坦克支援. ";
        texts[45].text = "购买榴弹炮支援. ";
        texts[46].text = "购买地雷. ";
        texts[47].text = "购买箱子. ";
        texts[48].text = "1500金币";
        texts[49].text = "2000金币";
        texts[50].text = "3000金币";
        texts[51].text = "1000金币";
        texts[52].text = "20金条";
        texts[53].text = "将黄金兑换成金币";
        texts[54].text = "转换";
        texts[55].text = "返回";
        texts[56].text = "打开";
        texts[57].text = "返回";
        texts[58].text = "任务";
        texts[59].text = "设置";
        texts[60].text = "设置控制器";
        texts[61].text = "   圆环颜色";
        texts[62].text = "   圆环尺寸";
        texts[63].text = "设置声音";
        texts[64].text = " 音量";
        texts[65].text = "设置图像";
        texts[66].text = " 图像";
        texts[67].text = "设置定位";
        texts[68].text = "选择语言";
        texts[69].text = "重置新手指南";
        texts[70].text = "重置";
        texts[71].text = "观看广告获得金条";
        texts[72].text = "观看广告获得金条";
        texts[73].text = "观看广告获得金条";
        texts[74].text = "观看广告获得金条";
        texts[75].text = "观看广告获得金条";
        texts[76].text = "观看广告获得金条";
        texts[77].text = "选择地图";
        texts[78].text = "购买花费:";
        for (int i = 79; i < 84; i++)
            texts[i].text = "观看广告，开启新的任务!";
    }
}
