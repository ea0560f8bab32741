using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Cloud saves: data.dat kept as Google Play saved-game snapshots.
/// </summary>
public class GPS_Controller : MonoBehaviour
{
    public static GPS_Controller init;

    void Awake()
    {
        init = this;
    }

    public void CreateNewSnapshot()
    {
        Core.SaveData();
        byte[] data = File.ReadAllBytes(Application.persistentDataPath + "/data.dat");
        long playedTime = Ads_Controller.init != null ? (long)(Ads_Controller.init.playTime * 1000) : 0;
        Texture2D cover = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        GooglePlaySavedGamesManager.Instance.CreateNewSnapshot("save_" + DateTime.Now.Ticks, "存档 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), cover, data, playedTime);
    }

    public void ShowSavedGamesUI()
    {
        GooglePlaySavedGamesManager.Instance.ShowSavedGamesUI("存档", 5);
    }

    /// <summary>
    /// Restores the newest snapshot into data.dat and Core.myData, then reloads the scene so every
    /// panel shows the restored data.
    /// </summary>
    public void LoadSavedGames()
    {
        string[] names = GooglePlaySavedGamesManager.Instance.GetSnapshotNames();
        if (names.Length == 0)
            return;
        File.WriteAllBytes(Application.persistentDataPath + "/data.dat", GooglePlaySavedGamesManager.Instance.LoadSnapshot(names[names.Length - 1]));
        Core.LoadData();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
