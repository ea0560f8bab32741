/*
 * Flashes the attached Light once on Start. Every 0.03 s the intensity rises 0.1, 1.1, 2.1, then
 * falls by 0.5 per step from 2.1 to 0.1, where the loop ends.
 */
using UnityEngine;
using System.Collections;

public class LightControll : MonoBehaviour {
    private Light myL;

    void Start() {
        if (myL == null) {
            myL = GetComponent<Light>();
        }
        StartCoroutine(LightControllFunction());
    }
    IEnumerator LightControllFunction() {
        myL.intensity = 0.1f;
        float intens = myL.intensity;
        while (intens < 3) {
            myL.intensity = intens;
            yield return new WaitForSeconds(0.03f);
            intens++;
        }
        for (float f = myL.intensity; f > 0; f -= 0.5f) {
            myL.intensity = f;
            yield return new WaitForSeconds(0.03f);
        }
    }
}
