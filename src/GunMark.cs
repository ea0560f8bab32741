/*
 * Toggles two assigned marker objects independently: a selection mark and a not-bought mark.
 */
using UnityEngine;

public class GunMark : MonoBehaviour
{
    [SerializeField] private GameObject selecedMark, notBuyedMark;

    public void ShowHideSelectedMark(bool _sh)
    {
        selecedMark.SetActive(_sh);
    }

    public void ShowHideBuyedMark(bool _sh)
    {
        notBuyedMark.SetActive(_sh);
    }
}
