/*
 * Converts gold to money at 2000 money per gold, chosen on a slider capped at the current gold.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConverteMoney_Controller : MonoBehaviour {

    [SerializeField] Slider mySlider;
    [SerializeField] Text goldTxt, moneyTxt;
    int countToConvert;

     void OnEnable()
    {
        mySlider.maxValue = Core.myData.myGold;
        mySlider.value = 0;
        goldTxt.text = Core.myData.myGold.ToString("#,0");
        moneyTxt.text = Core.myData.myMoney.ToString("#,0");
    }

    /// <summary>
    /// Only a preview; nothing changes until Converte runs. Choosing 3 shows gold minus 3 and money
    /// plus 6000.
    /// </summary>
    public void ChoiceCountGBToConvere(float value)
    {
        countToConvert = (int)value;
        goldTxt.text = (Core.myData.myGold - countToConvert).ToString("#,0");
        moneyTxt.text = (Core.myData.myMoney + countToConvert * 2000).ToString("#,0");
    }

    public void Converte()
    {
        // Converts nothing when the chosen amount is more than the current gold.
        if (Core.myData.myGold >= countToConvert)
        {
            int oldMoney = Core.myData.myMoney;
            int oldGold = Core.myData.myGold;
            Core.myData.myGold -= countToConvert;
            Core.myData.myMoney += countToConvert * 2000;

            Hungar_Camera.init.SuccesfullBuy(oldMoney, 0);
            Hungar_Camera.init.SuccesfullBuy(oldGold, 1);

            // Running OnEnable again resets the slider to 0 and shows the new balances before the
            // save.
            OnEnable();
            Core.SaveData();
        }
    }
}
