// Stand-in for UniAndroidPermission (Android runtime permissions): nothing is permitted until requested, then granted and remembered in persistentDataPath.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public enum AndroidPermission
{
    WRITE_EXTERNAL_STORAGE
}

public static class UniAndroidPermission
{
    // Grants live with the app's data, as on a device, so a fresh data folder asks again.
    static string GrantFile { get { return Path.Combine(Application.persistentDataPath, "permissions.txt"); } }

    public static bool IsPermitted(AndroidPermission permission)
    {
        return File.Exists(GrantFile) && File.ReadAllLines(GrantFile).Contains(permission.ToString());
    }

    public static void RequestPermission(AndroidPermission permission, Action onAllow, Action onDeny, Action onDenyAndNeverAskAgain)
    {
        if (!IsPermitted(permission))
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.AppendAllLines(GrantFile, new[] { permission.ToString() });
        }
        Debug.Log("UniAndroidPermission: granted " + permission);
        if (onAllow != null) onAllow();
    }
}
