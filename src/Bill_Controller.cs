/*
 * Handles purchase results. AddGold credits the bought amount to the saved gold balance, saves,
 * passes the old balance to the camera object and shows a localized message. ErrorBuy only shows a
 * failure message.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
public class Bill_Controller : MonoBehaviour
{
    public void AddGold(int _count)
    {

        // The balance is read before adding so SuccesfullBuy receives the pre-purchase value.
        int p = Core.myData.myGold;
        Core.myData.myGold += _count;
        Core.SaveData();
        // 1 is the gold counter.
        Hungar_Camera.init.SuccesfullBuy(p, 1);
		AndroidMessage.Create(Localization.getLocalizedString("Bres"), Localization.getLocalizedString("Sbuy")+" "+ _count.ToString("0") +" "+ Localization.getLocalizedString("Gb"));

    }

    public void ErrorBuy()
    {
		AndroidMessage.Create(Localization.getLocalizedString("Bres"), Localization.getLocalizedString("Berr"));
    }
}
