/*
 * Pops a damage label: it scales up to about 0.2, holds for 0.4 s, then shrinks toward zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DmgText_Controller : MonoBehaviour {
    Text showText;

    public void ShowText(string _txt)
    {
        // Cached on first use so that later calls reuse the same Text.
        if (showText == null)
            showText = GetComponent<Text>();
        showText.text = _txt;
        StartCoroutine(AnimateText());
    }

    IEnumerator AnimateText()
    {
        Vector3 transV = showText.rectTransform.localScale;
        float textScale = transV.x;
        // Growth starts from the current x. From 0 it takes ten steps of 0.02, and a start of 0.2
        // or more skips growth entirely.
        while (textScale < 0.2f)
        {
            transV.x = transV.y = textScale;
            showText.rectTransform.localScale = transV;
            textScale += 0.02f;
            yield return new WaitForSeconds(0.005f);
        }

        yield return new WaitForSeconds(0.4f);
        float scaleMin = transV.x;
        while (scaleMin > 0)
        {
            transV.x = transV.y = scaleMin;
            showText.rectTransform.localScale = transV;
            scaleMin -= 0.02f;
            yield return new WaitForSeconds(0.005f);
        }
    }
}
