/*
 * Hides every module, then shows the one at the given index and plays the "Play" clip.
 */
using UnityEngine;

public class HitModule : MonoBehaviour
{
    [SerializeField] private GameObject[] modules;
    [SerializeField] private Animation myAnim;

    public void Hit(int _k)
    {
        foreach (var mod in modules)
            mod.SetActive(false);
        modules[_k].SetActive(true);
        myAnim.Play("Play");
    }
}
