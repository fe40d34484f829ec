/*
 * Slides the settings panel in or out horizontally and handles clearing saved progress.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.IO;

public class SettingsPanelController : MonoBehaviour {
	RectTransform element;
	Vector2 moveTo;
	public float time;
	public GameObject clearDataPanel;

	// Use this for initialization
	void Start () {
		element = GetComponent<RectTransform>();
	}
	
	public void Move() {
		// moveTo must be set first through InitMove; otherwise it is still Vector2.zero.
		iTween.ValueTo(gameObject, iTween.Hash("from", element.anchoredPosition, "to", moveTo, "time", time, "easetype", "easeInOutCubic", "onupdatetarget", gameObject, "onupdate", "Moving"));
	}

	public void InitMove(bool active) {
		if(!active) {
			// Closed: slides to x = -425, keeping y unchanged.
			moveTo = new Vector2(-425f, element.anchoredPosition.y);
		}else {
			moveTo = new Vector2(0f, element.anchoredPosition.y);
		}
		Move();
	}

	public void ConfirmDataClear() {
		clearDataPanel.SetActive(true);
	}
	
	public void DataClear() {
		// Does nothing when no save file exists.
		if(File.Exists(Application.persistentDataPath + "/playerInfo.json")) {
			File.Delete(Application.persistentDataPath + "/playerInfo.json");
			GameManager.instance.curLevel = 0;
			// Resets in-memory progress to match the deleted file.
			foreach(GameManager.LevelData l in GameManager.instance.levelData) {
				l.complete = false;
				l.active = false;
			}
			// Reloads the current scene so the UI reflects the cleared data.
			SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
		}
	}

	public void CancelClear() {
		clearDataPanel.SetActive(false);
	}

	void Moving(Vector2 pos) {
		element.anchoredPosition = pos;
	}
}
