/*
 * Holds a prompt's texts and accept button; Reset removes earlier accept handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class Context_Controller : MonoBehaviour {
    public Text topText, infoText, aceptBtnTxt, declineBtnTxt;
    public Button acceptBtn;

    public void Reset()
    {
        acceptBtn.onClick.RemoveAllListeners();
    }
}
