// Helpers the scene builders share: objects, UI parts, prefabs and blank art placeholders.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Shared construction helpers; each returns the new component or object.
/// </summary>
public static class Build
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true, bool ui = false)
    {
        // UI objects get their RectTransform at creation instead of a plain Transform.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        // worldPositionStays false: the child keeps its zero local position, so it sits at the
        // parent's origin.
        if (parent != null) go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
    {
        // Text, Image, Button, Toggle and Slider live in UnityEngine.UI and so get a
        // RectTransform.
        return Obj(name, parent, active, typeof(T).Namespace == "UnityEngine.UI").AddComponent<T>();
    }

    public static Vector3 At(this GameObject go, float x, float y, float z)
    {
        go.transform.position = new Vector3(x, y, z);
        return go.transform.position;
    }

    /// <summary>A host-built prefab: kept out of the scene, cloned by Instantiate and the pools.</summary>
    public static GameObject Prefab(string name) { return Engine.MakePrefab(new GameObject(name)); }

    public static Text Text(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, bool active = true)
    {
        Image i = Add<Image>(name, parent, active);
        i.sprite = Sprite(name);
        return i;
    }

    public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
    {
        Button b = Add<Button>(name, parent, active);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(string name, Transform parent, bool isOn = false)
    {
        Toggle t = Add<Toggle>(name, parent);
        // Set before any caller attaches a listener, so the start value raises no callback.
        t.isOn = isOn;
        return t;
    }

    public static Slider Slider(string name, Transform parent, float min, float max, float value)
    {
        Slider s = Add<Slider>(name, parent);
        // The range is set before the value, or a value such as 40 would be clamped by the default
        // 0..1 range.
        s.minValue = min;
        s.maxValue = max;
        s.value = value;
        return s;
    }

    /// <summary>Blank art placeholder.</summary>
    public static Sprite Sprite(string name) { return new Sprite { name = name }; }

    /// <summary>A serialized field (public or [SerializeField] private) as the scene file holds it.</summary>
    public static void Set(object target, string field, object value)
    {
        // GetField with DeclaredOnly misses private fields of base classes, so each type up the
        // chain is tried. The most derived match wins.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            // An int given for an enum field is converted first; any other type mismatch makes
            // SetValue throw.
            if (f != null) { f.SetValue(target, f.FieldType.IsEnum && value is int ? Enum.ToObject(f.FieldType, value) : value); return; }
        }
        // A misspelled or removed field fails the build here instead of leaving a reference empty.
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }

    public static T[] Many<T>(int count, Func<int, T> make)
    {
        var items = new T[count];
        // make runs for 0..count−1 in order, so children created inside it get sibling index i. A
        // count of 0 gives an empty array.
        for (int i = 0; i < count; i++) items[i] = make(i);
        return items;
    }
}
