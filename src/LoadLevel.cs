/*
 * Loads the scene named by levelName asynchronously, replacing every loaded scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class LoadLevel : MonoBehaviour {

    public string levelName;

    public void LoadLevelFunc() {
        SceneManager.LoadSceneAsync(levelName, LoadSceneMode.Single);
    }
}
