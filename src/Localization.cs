using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Texts by key from Localization/&lt;code&gt;.txt beside the program (one "key TAB text" a line).
/// A language without its own file uses the Chinese one; an unknown key comes back as itself.
/// </summary>
public static class Localization
{
    public static string langCode = "zh";
    const string defaultCode = "zh";
    static Dictionary<string, string> texts;

    public static void setLanguageCode(string _code)
    {
        langCode = string.IsNullOrEmpty(_code) ? defaultCode : _code;
        string dir = Path.Combine(AppContext.BaseDirectory, "Localization");
        string path = Path.Combine(dir, langCode + ".txt");
        if (!File.Exists(path))
            path = Path.Combine(dir, defaultCode + ".txt");
        texts = new Dictionary<string, string>();
        foreach (string line in File.ReadAllLines(path))
        {
            int tab = line.IndexOf('\t');
            if (tab > 0)
                texts[line.Substring(0, tab)] = line.Substring(tab + 1);
        }
    }

    public static string getLocalizedString(string _key)
    {
        if (texts == null)
            setLanguageCode(langCode);
        string text;
        return texts.TryGetValue(_key, out text) ? text : _key;
    }
}
