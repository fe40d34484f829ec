/*
 * Holds a level-cleared prefab slot and a LevelCleared entry point for UI events.
 */
using UnityEngine;

public class GUIEvents : MonoBehaviour {

    public GameObject levelClearedPrefab;

    public void LevelCleared()
    {
    }

}
