/*
 * Makes sure the GameManager singleton exists in every scene, then unlocks play, counts the pegs,
 * sets the menu flag and initializes the level.
 */
using UnityEngine;

public class Loader : MonoBehaviour {

    public GameObject gameManager;
    public bool menu;

    void Awake()
    {
        if (GameManager.instance == null)
        {
            GameObject gmInstance = Instantiate(gameManager);
            gmInstance.name = "GAME MANAGER";
        }

        // Instantiate runs the new manager's Awake at once, so instance is already set before
        // these calls.
        GameManager.instance.gameLock = false;

        GameManager.instance.getPegCount();

        GameManager.instance.inMenu = menu;

        GameManager.instance.initLevel();
    }

}
