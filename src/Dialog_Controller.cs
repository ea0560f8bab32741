/*
 * Drives a helper character: its walk, idle and talk animations, and a speech bubble that grows in
 * and then types its text one character per frame. dialogSide, set by the walk methods, mirrors
 * the bubble and the text.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dialog_Controller : MonoBehaviour {
    [SerializeField] Transform dialogTr;
    [SerializeField] Text dialogTxt;
    [SerializeField] GameObject nextStageBtn;

    Coroutine myCor;

    Animation myAnim;
    int dialogSide = 1;

    /// <summary>
    /// Needs myAnim, which only ActivateHelper or DeactivateHelper fetch, so one of them must run
    /// first.
    /// </summary>
    public void DialogAtivate(string _t)
    {
        dialogTr.localScale = Vector3.zero;
        dialogTxt.text = string.Empty;
        myAnim.Play("Helper_Talk");
        Invoke("SwitchToIdle", 2f);

        // Stops any running dialog so that two loops never type into the same text.
        if (myCor != null)
            StopCoroutine(myCor);

        myCor = StartCoroutine(Dialog(_t));
    }

    public void SwitchToIdle()
    {
        Debug.Log("Play Idle Animation");
        myAnim.CrossFade("Helper_Idle",0.1f);
    }

    public void SwitchToRight()
    {
        myAnim.Play("Helper_Walk_Right");
        dialogSide = -1;
    }

    public void SwitchToLeft()
    {
        myAnim.Play("Helper_Walk_Left");
        dialogSide = 1;
    }

    public void ActivateHelper()
    {
        if (myAnim == null)
            myAnim = GetComponent<Animation>();
        myAnim.Play("Helper_GoIn");
        Invoke("SwitchToIdle", 2f);
        // From here on, idle and talk play at 0.3 speed.
        myAnim["Helper_Idle"].speed = 0.3f;
        myAnim["Helper_Talk"].speed = 0.3f;
        nextStageBtn.SetActive(true);

    }
    
    public void DeactivateHelper()
    {
        if (myAnim == null)
            myAnim = GetComponent<Animation>();
        myAnim.Play("Helper_GoOut");
    }

    IEnumerator Dialog(string _text)
    {
        // Lerp only approaches the 1.4 target and never reaches it, so the loop stops at 1.3
        // instead.
        while (dialogTr.localScale.y < 1.3f)
        {
            dialogTr.localScale = Vector3.Lerp(dialogTr.localScale, new Vector3(-1.4f*dialogSide, 1.4f, 1.4f), Time.deltaTime * 7);
            yield return null;
        }

        Vector3 textScale = dialogTxt.transform.localScale;
        // With dialogSide 1, the bubble heads to x -1.4 and the text gets x -1; with -1, they get
        // 1.4 and 1.
        textScale.x = -dialogSide;
        dialogTxt.transform.localScale = textScale;
 
        char[] chars = _text.ToCharArray();
        for (var i = 0; i < chars.Length; i++)
        {
            dialogTxt.text += chars[i];
            yield return null;
        }
    }
}
