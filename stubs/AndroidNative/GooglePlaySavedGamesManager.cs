// Stand-in for Android Native plug-in (Google Play saved games): GooglePlaySavedGamesManager, snapshots kept as files under persistentDataPath/Snapshots.
using System;
using System.IO;
using System.Linq;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlaySavedGamesManager : Singleton<GooglePlaySavedGamesManager>
{
    static string Folder { get { return Path.Combine(Application.persistentDataPath, "Snapshots"); } }

    public void CreateNewSnapshot(string name, string description, Texture2D coverImage, byte[] data, long playedTime)
    {
        Directory.CreateDirectory(Folder);
        // A local file here, not a Google Play cloud save. A snapshot with the same name is
        // overwritten.
        File.WriteAllBytes(Path.Combine(Folder, name), data);
        Debug.Log("SavedGames: snapshot " + name + " (" + description + ", " + data.Length + " bytes, played " + playedTime + ")");
    }

    public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow)
    {
        string[] names = GetSnapshotNames();
        // Only logs the names; unlike the plug-in, no picker appears.
        Debug.Log("SavedGames: " + title + ": " + string.Join(", ", names.Take(Math.Max(0, maxNumberOfSavedGamesToShow))));
    }

    // Oldest first.
    public string[] GetSnapshotNames()
    {
        if (!Directory.Exists(Folder)) return new string[0];
        return new DirectoryInfo(Folder).GetFiles().OrderBy(f => f.LastWriteTimeUtc).ThenBy(f => f.Name, StringComparer.Ordinal)
            .Select(f => f.Name).ToArray();
    }

    public byte[] LoadSnapshot(string name)
    {
        string file = Path.Combine(Folder, name);
        return File.Exists(file) ? File.ReadAllBytes(file) : null;
    }
}
