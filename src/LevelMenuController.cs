/*
 * Builds the level-select grid by spawning one button per entry in GameManager.instance.levelData
 * under this object. Scene indices 0 and 1 are the title and level-select screens, so each level's
 * scene index is its id plus 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelMenuController : MonoBehaviour {
    public GameObject buttonPrefab;

    void Start() {
        List<GameManager.LevelData> levelDataList = GameManager.instance.levelData;

        levelDataList.ForEach(level => {
            GameObject button = Instantiate(buttonPrefab);
            button.transform.SetParent(this.transform);

            Button bttn = button.GetComponent<Button>();
            Text txt = button.GetComponentInChildren<Text>();
            Image[] imgs = button.GetComponentsInChildren<Image>();

            // Level id 0 maps to scene 2 and is labelled "LEVEL 1".
            bttn.GetComponent<LevelButtonController>().id = level.id + 2;
            txt.text = "LEVEL " + (level.id + 1);
            // GetComponentsInChildren includes the root itself, so index 1 is the second Image
            // found.
            imgs[1].sprite = Resources.Load<Sprite>(level.image);

            if (!level.active) bttn.interactable = false;
            // Highlights the button for the level last played.
            if (level.id + 2 == GameManager.instance.curLevel) bttn.Select();
        });
    }

    public void Back() {
        SceneManager.LoadScene(0);
    }
}
