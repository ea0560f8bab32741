// Stand-in for Android Native plug-in (dialogs and sharing): AndroidMessage and AndroidSocialGate log what would be shown and record the shares.
using System.Collections.Generic;
using UnityEngine;

public static class AndroidMessage
{
    public static void Create(string title, string message)
    {
        Debug.Log("AndroidMessage: " + title + ": " + message);
    }
}

public static class AndroidSocialGate
{
    public static readonly List<string> shares = new List<string>();

    public static void StartShareIntent(string caption, string message, Texture2D texture, string packageNamePattern)
    {
        Record("share intent [" + packageNamePattern + "] " + caption + ": " + message);
    }

    public static void StartGooglePlusShare(string text, Texture2D texture)
    {
        Record("Google+ share: " + text);
    }

    static void Record(string share)
    {
        shares.Add(share);
        Debug.Log("AndroidSocialGate: " + share);
    }
}
