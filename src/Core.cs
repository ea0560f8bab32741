using UnityEngine;

/// <summary>
/// Serializable so these settings can be stored with Unity's serializer.
/// </summary>
[System.Serializable]
public class GameSettings
{
    public int GraphicQuality;
    public int ScreenOrientation;
    public float Volume;
    public float controllersColor;
    public float controllersScale;
    public float contollerSense;
    public bool tutorialFinished;
    public string languageSelected;
    public bool rated;
}

[System.Serializable]
public class LastGameStats
{
    /// <summary>
    /// hitPersents is stored as a float ratio or percentage as computed elsewhere.
    /// </summary>
    public float hitPersents;

    public int tankKilledOverAll;
    public int[] tankKilledByTypes;

    public double timeLived;
}
