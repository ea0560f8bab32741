// The start: does Unity's part (builds the scenes, runs frames of 1/30 s, takes typed input) and no more.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;

public static class Program
{
    public const float FrameTime = 1f / 30f;

    public static void Main()
    {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.WriteLine("> " + line);
            Command(line);
        }
        Engine.Quit();
    }

    /// <summary>Registers the scenes and loads the first one, as the player's start does.</summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.LoadScene("Loading");
    }

    /// <summary>One typed command: wait, call, click, touch, key, axis, screen, bot, quit.</summary>
    public static void Command(string line)
    {
        string[] p = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return;
        switch (p[0])
        {
            case "wait": Engine.Run(Num(p[1])); break;
            case "call": Call(p[1], p[2], p.Skip(3).ToArray()); break;
            case "click": Click(p[1]); break;
            case "touch":
                Engine.SetTouch(Num(p[1]), Num(p[2]), p.Length > 3 ? Enum.Parse<TouchPhase>(p[3], true) : TouchPhase.Began);
                Engine.Frame(FrameTime);
                break;
            case "key":
                if (!Enum.TryParse(p[1], true, out KeyCode key)) { Console.WriteLine("unknown key: " + p[1]); break; }
                Engine.PressKey(key);
                Engine.Frame(FrameTime);
                break;
            case "axis": CrossPlatformInputManager.SetAxisValue(p[1], Num(p[2])); break;
            case "screen": Console.Write(Screen()); break;
            case "bot": BattleScene.AddBot(); break;
            case "quit": Engine.Quit(); break;
            default: Console.WriteLine("unknown command: " + p[0]); break;
        }
    }

    static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    /// <summary>What a UI event does: a public method on the first active component of that type.</summary>
    public static object Call(string typeName, string method, params string[] args)
    {
        Component target = UnityEngine.Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == typeName);
        if (target == null) { Console.WriteLine("no active " + typeName); return null; }
        MethodInfo m = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
        if (m == null) { Console.WriteLine("no method " + typeName + "." + method + " with " + args.Length + " arguments"); return null; }
        object[] values = m.GetParameters().Select((prm, i) => Convert(args[i], prm.ParameterType)).ToArray();
        object result;
        try { result = m.Invoke(target, values); }
        catch (TargetInvocationException e) { Engine.LogException(e.InnerException); return null; }
        if (result is System.Collections.IEnumerator routine && target is MonoBehaviour mb) mb.StartCoroutine(routine);
        return result;
    }

    static object Convert(string s, Type t)
    {
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (typeof(Component).IsAssignableFrom(t)) return GameObject.Find(s)?.GetComponent(t);
        if (t == typeof(Vector3))
        {
            float[] v = s.Split(',').Select(Num).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
    }

    /// <summary>A tap on an active, interactable Button (its onClick) or Toggle (flips it).</summary>
    public static void Click(string name)
    {
        Selectable s = UnityEngine.Object.FindObjectsOfType<Selectable>().FirstOrDefault(x => x.name == name && (x is Button || x is Toggle));
        if (s == null) Console.WriteLine("no active button " + name);
        else if (!s.interactable) Console.WriteLine("button " + name + " is not interactable");
        else
        {
            // As in Unity, an exception thrown by a listener is logged and the game goes on.
            try { if (s is Button b) b.onClick.Invoke(); else ((Toggle)s).isOn = !((Toggle)s).isOn; }
            catch (Exception e) { Engine.LogException(e); }
        }
    }

    /// <summary>Every active Text with its object path.</summary>
    public static string Screen()
    {
        return string.Concat(UnityEngine.Object.FindObjectsOfType<Text>().Select(t => Path(t.transform) + ": " + t.text + "\n"));
    }

    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
}
