/*
 * Fills one quest panel with an icon, a localized description ending in the target count, the
 * reward, and a progress bar with its text.
 */
using UnityEngine;
using UnityEngine.UI;
public class QuestGUI_Controller : MonoBehaviour {
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text description, rewartCount;
    [SerializeField]
	private Sprite[] mySprites;
	[SerializeField]
	private Image progressBarImg;
	[SerializeField]
	private Text progressBarTxt;
	public void LoadData(Quest _q)
	{
		// mySprites must follow TypeQuest order; for example killMoto (3) uses mySprites[3] and
		// the key "quest_3".
		icon.sprite = mySprites[(int)_q.myQType];
        description.text = Localization.getLocalizedString("quest_" + (int)_q.myQType) + _q.count;
        rewartCount.text = _q.reward.ToString();
        // The float casts avoid integer division: progress 3 of count 10 gives a fill of 0.3.
        float _progress = ((float)(int)_q.progress) / ((float)(int)_q.count);
        progressBarImg.fillAmount = _progress;
        progressBarTxt.text = _q.progress.ToString()+ " / "+ _q.count.ToString();
	}
}
