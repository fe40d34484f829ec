/*
 * Loads the build scene whose index is this button's id, recording it as the current level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelButtonController : MonoBehaviour {
    public int id;

    public void GoToLevel() {
        GameManager.instance.curLevel = id;
        SceneManager.LoadScene(id);
    }
}
