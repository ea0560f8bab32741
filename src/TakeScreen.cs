/*
 * Saves a PNG of this object's camera view at resWidth x resHeight. A shot is requested either by
 * a call to TakeHiResShot or by pressing K. It is taken in LateUpdate, and the file is named with
 * the size and a timestamp to the second.
 */
using UnityEngine;
using System.IO;

public class TakeScreen : MonoBehaviour {

    bool takeHiResShot = false;

    public int resWidth = 1024; 
    public int resHeight = 1024;

    public static string ScreenShotName(int width, int height) {
        return string.Format("{0}/screen_{1}x{2}_{3}.png",
            Application.dataPath,
            width, height,
            System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss"));
    }

    public void TakeHiResShot() {
        takeHiResShot = true;
    }

    void LateUpdate() {

        // The OR keeps a request from TakeHiResShot even on frames without the key press.
        takeHiResShot |= Input.GetKeyDown(KeyCode.K);
        if (takeHiResShot) {
            RenderTexture rt = new RenderTexture(resWidth, resHeight, 24);
            // The camera renders once into the off-screen texture, so the size is set by resWidth
            // and resHeight rather than by the screen.
            GetComponent<Camera>().targetTexture = rt;
            Texture2D screenShot = new Texture2D(resWidth, resHeight, TextureFormat.RGB24, false);
            GetComponent<Camera>().Render();
            // ReadPixels copies from the active render texture, so it must be set before the read.
            // It is then cleared, along with the camera target, so that normal rendering resumes.
            RenderTexture.active = rt;
            screenShot.ReadPixels(new Rect(0, 0, resWidth, resHeight), 0, 0);
            GetComponent<Camera>().targetTexture = null;
            RenderTexture.active = null;
            Destroy(rt);
            byte[] bytes = screenShot.EncodeToPNG();
            string filename = ScreenShotName(resWidth, resHeight);
            System.IO.File.WriteAllBytes(filename, bytes);
            Destroy(screenShot);
            Debug.Log(string.Format("Took screenshot to: {0}", filename));
            takeHiResShot = false;
        }
    }
}
