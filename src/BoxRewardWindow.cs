/*
 * Fills a reward popup by choosing a sprite by index and writing the info text.
 */
using UnityEngine;
using UnityEngine.UI;
public class BoxRewardWindow : MonoBehaviour
{
    [SerializeField]private Image myIcon;
    [SerializeField]private Text infoTxt;
    [SerializeField]private Sprite[] mySprites;

    public void LoadRewardWindow(int _iconID, int _count, bool _dub, string _info)
    {
        if (_iconID >= mySprites.Length)
        {
            Debug.Log("Error ID so big");
            return;
        }

        myIcon.sprite = mySprites[_iconID];

        // For example, _info "Coins: " with count 50 shows "Coins: 50". A count of zero or less
        // shows _info alone.
        if (_count > 0)
        {
            infoTxt.text = _info + _count.ToString();
        }
        else
        {
            infoTxt.text = _info;
        }
    }
}
