// Test helper: a fresh save folder per test, the host's start, and its typed commands.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Harness : IDisposable
{
    protected readonly string dataPath;

    protected Harness()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "tankgame-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath);
        Engine.Reset();
        Scenes.Register();
        Core.myData = null;
        Core.rewardSystemLoaded = false;
    }

    /// <summary>Loads a scene through the host's builder, as a scene load does.</summary>
    protected void Load(string scene) { Engine.LoadScene(scene); }

    /// <summary>A typed command of the host: wait, call, click, touch, key, axis, screen.</summary>
    protected void Do(string command) { Program.Command(command); }

    protected static T Find<T>() where T : UnityEngine.Object { return UnityEngine.Object.FindObjectOfType<T>(); }

    protected static GameObject Obj(string name) { return GameObject.Find(name); }

    /// <summary>The tank that Spawner_Controller.SpawnTankByID takes from pool id, as its typed call does.</summary>
    protected static Tank_Controller SpawnTank(int id)
    {
        Tank_Controller[] before = UnityEngine.Object.FindObjectsOfType<Tank_Controller>();
        Program.Command("call Spawner_Controller SpawnTankByID " + id);
        return UnityEngine.Object.FindObjectsOfType<Tank_Controller>().Except(before).Single();
    }

    /// <summary>The text an active Text object shows.</summary>
    protected static string Shown(string name) { return Obj(name).GetComponent<UnityEngine.UI.Text>().text; }

    public void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
