/*
 * Renders the main camera into a temporary render texture, copies the pixels into a new texture,
 * and can write them out as a PNG file.
 */
using System.IO;
using UnityEngine;
using EasyButtons;

public class ScreenCapture : MonoBehaviour {
    public string ssName;

    public Texture2D TakeScreenShot() {
        return Screenshot();
    }
    private Texture2D Screenshot() {
        int width = Camera.main.pixelWidth;
        int height = Camera.main.pixelHeight;

        Camera camera = Camera.main;
        RenderTexture rt = new RenderTexture(width, height, 32);
        camera.targetTexture = rt;

        Texture2D screenShot = new Texture2D(width, height, TextureFormat.ARGB32, false);
        camera.Render();

        // ReadPixels reads from the active render texture, so rt must be active here. Resetting
        // targetTexture and active afterwards returns the camera to screen rendering before rt is
        // destroyed.
        RenderTexture.active = rt;

        screenShot.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        screenShot.Apply();

        camera.targetTexture = null;
        RenderTexture.active = null;
        Destroy(rt);

        return screenShot;
    }

    public Texture2D SaveScreenshotToFile(string fileName) {
        Texture2D screenShot = Screenshot();
        byte[] bytes = screenShot.EncodeToPNG();

        File.WriteAllBytes(fileName, bytes);
        Debug.Log(fileName);
        return screenShot;
    }

    [Button(ButtonMode.AlwaysEnabled)]
    public void SaveSS() {
        SaveScreenshotToFile(ssName + ".png");
    }
}
