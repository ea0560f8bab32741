using UnityEngine;

/// <summary>
/// The tutorial canvas: the helper and its dialog, the hint windows (one shown at a time) and the
/// panels the tutorial steps show.
/// </summary>
public class TutCanvas_Controller : MonoBehaviour
{
    public static TutCanvas_Controller init;
    /// <summary>
    /// The helper's Dialog_Controller; myDialog is the same one.
    /// </summary>
    public Dialog_Controller dCon;
    public GameObject helper;
    public GameObject nextStageBtn;
    public GameObject skipBtn;
    [SerializeField]
    private GameObject[] windows;
    [SerializeField]
    private GameObject[] panels;

    public Dialog_Controller myDialog
    {
        get { return dCon; }
    }

    void Awake()
    {
        init = this;
    }

    public void HidePanels(bool _hide)
    {
        foreach (GameObject p in panels)
            p.SetActive(!_hide);
    }

    /// <summary>
    /// Sets panel _n to _show and the others to the opposite.
    /// </summary>
    public void ShowHidePanels(bool _show, int _n)
    {
        for (int i = 0; i < panels.Length; i++)
            panels[i].SetActive(i == _n ? _show : !_show);
    }

    public void SwitchWindow(int _n)
    {
        for (int i = 0; i < windows.Length; i++)
            windows[i].SetActive(i == _n);
    }

    public void HideWindows()
    {
        foreach (GameObject w in windows)
            w.SetActive(false);
    }
}
