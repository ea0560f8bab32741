/*
 * Flashes a light while the object is enabled. The intensity climbs to amountLight in about 0.2 s,
 * then fades toward zero in about 0.33 s.
 */
using UnityEngine;
using System.Collections;
using SA.Common.Pattern;
using DG.Tweening;

public class Explosion_Controller : MonoBehaviour
{
    [SerializeField]
    private Light myLight;
    [SerializeField]
    private float amountLight = 1;

    void OnEnable()
    {
        StartCoroutine(ShowLight());
    }
    void OnDisable()
    {
        // Stopping here means each later enable restarts the flash from zero.
        StopAllCoroutines();
    }


    private IEnumerator ShowLight()
    {
        float dIntencity = 0;
        while (dIntencity < 1)
        {
            myLight.intensity = dIntencity * amountLight;
            dIntencity += Time.deltaTime * 5;
            yield return null;
        }
        dIntencity = 1;
        while (dIntencity > 0)
        {
            myLight.intensity = dIntencity * amountLight;
            dIntencity -= Time.deltaTime * 3;
            yield return null;
        }
    }
}
