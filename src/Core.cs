using System;
using System.IO;
using CodeStage.AntiCheat.ObscuredTypes;
using Newtonsoft.Json;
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

/// <summary>
/// Everything the game saves to data.dat. A new instance is a new game: gun 0 owned, all else zero.
/// Skin states are 0 not owned, 1 owned, 2 equipped; empty quest slots are null.
/// </summary>
[System.Serializable]
public class SaveDataClass
{
    public GameSettings settings = new GameSettings { Volume = 1, controllersScale = 150 };
    public int myMoney, myGold, myBoxes, currentGun, dayCountPlay;
    public int[] guns = { 1, 0, 0, 0 };
    public int[] myItems = new int[4];
    public int[,] myGunSkins = new int[4, 5];
    public int[,] myGunsAmmo = new int[4, 4];
    public int[,] myGunsUpgrades = new int[4, 8];
    public int[] myGunsFreePoints = new int[4];
    public int[] myGunsProgress = new int[4];
    public Quest[] myActiveQuests = new Quest[5];
    public bool[] achivementsBase = new bool[20];
    public int[] shareInfo = new int[5];
}

public static class Core
{
    public static SaveDataClass myData;
    /// <summary>
    /// Rounds played since the last interstitial ad; an ad shows at 4.
    /// </summary>
    public static int playCountAds;
    public static bool rewardSystemLoaded;

    /// <summary>
    /// FastPool ids of the world-canvas pools; 501 is the bomb effect's pool.
    /// </summary>
    public enum eFast_members_ID
    {
        canvas_hp_activate = 500,
        attack_icon = 502,
        repear_icon = 503
    }

    static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings { Converters = { new ObscuredIntConverter() } };

    /// <summary>
    /// Reads data.dat, or starts a new game when there is none.
    /// </summary>
    public static void LoadData()
    {
        string path = Application.persistentDataPath + "/data.dat";
        if (File.Exists(path))
            myData = JsonConvert.DeserializeObject<SaveDataClass>(File.ReadAllText(path), jsonSettings);
        else
            myData = new SaveDataClass();
    }

    public static void SaveData()
    {
        if (myData == null)
            return;
        Directory.CreateDirectory(Application.persistentDataPath);
        File.WriteAllText(Application.persistentDataPath + "/data.dat", JsonConvert.SerializeObject(myData, jsonSettings));
    }

    public static bool Buy(int _price)
    {
        if (myData.myMoney < _price)
            return false;
        myData.myMoney -= _price;
        return true;
    }

    public static bool BuyGold(int _price)
    {
        if (myData.myGold < _price)
            return false;
        myData.myGold -= _price;
        return true;
    }

    public static void SelectGun(int _id)
    {
        myData.currentGun = _id;
        SaveData();
    }

    public static int GetActiveGun()
    {
        return myData.currentGun;
    }

    /// <summary>
    /// The equipped skin slot (state 2) of the gun, 0 when none is equipped.
    /// </summary>
    public static int GetActiveSkin(int _gun)
    {
        for (int i = 0; i < 5; i++)
        {
            if (myData.myGunSkins[_gun, i] == 2)
                return i;
        }
        return 0;
    }

    /// <summary>
    /// Reads the decimal digits of the string, skipping anything else.
    /// </summary>
    public static int IntParseFast(string _value)
    {
        int result = 0;
        foreach (char c in _value)
        {
            if (c >= '0' && c <= '9')
                result = result * 10 + (c - '0');
        }
        return result;
    }

    /// <summary>
    /// Saves an ObscuredInt (Quest's counters) as its plain number.
    /// </summary>
    class ObscuredIntConverter : JsonConverter
    {
        public override bool CanConvert(Type _type)
        {
            return _type == typeof(ObscuredInt);
        }

        public override void WriteJson(JsonWriter _writer, object _value, JsonSerializer _serializer)
        {
            _writer.WriteValue((int)(ObscuredInt)_value);
        }

        public override object ReadJson(JsonReader _reader, Type _type, object _existing, JsonSerializer _serializer)
        {
            return (ObscuredInt)Convert.ToInt32(_reader.Value);
        }
    }
}
