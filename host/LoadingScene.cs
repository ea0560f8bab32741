// The `Loading` scene: StartGame with its permission window, language panel and load bar, and Ads_Controller.
using UnityEngine;
using UnityEngine.UI;
using B = Build;

public static class LoadingScene
{
    /// <summary>
    /// The StartGame fields set at the end point at objects built in the lines above. So if an
    /// object is renamed or moved, the matching B.Set line must follow it.
    /// </summary>
    public static void Build()
    {
        B.Add<Ads_Controller>("Ads_Controller");
        Camera cam = B.Add<Camera>("Main Camera");
        // The MainCamera tag is what lets Unity's Camera.main find this camera.
        cam.tag = "MainCamera";
        cam.gameObject.AddComponent<AudioListener>();

        GameObject canvas = B.Obj("Canvas");
        canvas.AddComponent<Canvas>();
        // StartGame sits on the canvas itself. The later panels are children of the same canvas,
        // and StartGame reaches them only through the fields set below.
        StartGame start = canvas.AddComponent<StartGame>();
        B.Image("Background", canvas.transform);

        GameObject bar = B.Obj("LoadingBar", canvas.transform);
        B.Image("BarBack", bar.transform);
        Image fill = B.Image("LoadBar", bar.transform);
        // The load bar starts empty.
        fill.fillAmount = 0;
        Text loadingText = B.Text("LoadingText", bar.transform);
        Text toolTip = B.Text("ToolTip", canvas.transform);

        Transform icons = B.Obj("Icons", canvas.transform).transform;
        // Three icons, each given its own Animation. They are handed to StartGame as one array in
        // myAnimationIcon.
        Animation[] iconAnims = B.Many(3, i =>
        {
            Image icon = B.Image("Icon" + i, icons);
            return icon.gameObject.AddComponent<Animation>();
        });

        GameObject lang = B.Obj("LanguageSelect", canvas.transform);
        Text langText = B.Text("SelectLangText", lang.transform, "选择语言");
        // Each pass of the loop captures its own code. So the zh, en and ru buttons each call
        // SelectLanguage with their own code, which is also their label.
        foreach (string code in new[] { "zh", "en", "ru" })
            B.Text("Label", B.Button("Lang_" + code, lang.transform, () => start.SelectLanguage(code)).transform, code);

        // The permission window: its allow button asks for the permission and closes the window.
        GameObject window = B.Obj("PermissionWindow", canvas.transform, false);
        B.Text("PermissionText", window.transform, "游戏需要存储权限来保存进度");
        // GetWrite runs before the window closes. If GetWrite throws, Program.Click logs the
        // exception and the window stays open.
        Button allow = B.Button("AllowBtn", window.transform, () => { start.GetWrite(); window.SetActive(false); });
        B.Text("Label", allow.transform, "允许");

        GameObject oldSave = B.Obj("LoadOldSave", canvas.transform, false);
        B.Text("LoadOldSaveText", oldSave.transform, "加载旧存档?");

        // The field names go in as strings, so renaming a StartGame field also means changing the
        // string here. Note that "LoadBar" and "LoadingText" are capitalised, unlike the rest.
        B.Set(start, "LoadBar", fill);
        B.Set(start, "LoadingText", loadingText);
        B.Set(start, "languageSelect", lang);
        B.Set(start, "loadingBar", bar);
        B.Set(start, "selectLangText", langText);
        B.Set(start, "toolTip", toolTip);
        B.Set(start, "myAnimationIcon", iconAnims);
        B.Set(start, "window", window);
        B.Set(start, "loadOldSave", oldSave);
    }
}
