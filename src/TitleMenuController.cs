/*
 * Runs the title screen's buttons. Only one of the settings and controls panels is open at a time,
 * tracked by two flags and passed to each panel's InitMove to slide it in or out.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TitleMenuController : MonoBehaviour {
	public GameObject settingsPanel; //Settings Panel
	public GameObject controlsPanel; //Controls Panel
	bool settingsPanelOpen, controlsPanelOpen;

	public GameObject playButton;
	Text playButtonText;

	// Use this for initialization
	void Start () {
		playButtonText = playButton.GetComponentInChildren<Text>();

		// Above 1 means a level scene index was saved.
		if(GameManager.instance.curLevel > 1) playButtonText.text = "CONTINUE";
	}
	
	public void PlayGame() {
		settingsPanelOpen = false;
		settingsPanel.SetActive(false);

		// 0 means no saved progress; it maps to scene 2, the first level.
		if(GameManager.instance.curLevel == 0) {
			GameManager.instance.curLevel = 2;
			SceneManager.LoadScene(GameManager.instance.curLevel);
		}else {
			SceneManager.LoadScene(GameManager.instance.curLevel);
		}
	}

	public void LevelSelect() {
		settingsPanelOpen = false;
		// Both panels are slid shut and flagged closed before the level-select scene loads.
		settingsPanel.GetComponent<SettingsPanelController>().InitMove(settingsPanelOpen);
		controlsPanelOpen = false;
		controlsPanel.GetComponent<ControlsPanelController>().InitMove(controlsPanelOpen);
		SceneManager.LoadScene(1);
	}

	public void Settings() {
		// Toggles settings and always closes controls, so opening one panel shuts the other.
		settingsPanelOpen = !settingsPanelOpen;
		controlsPanelOpen = false;
		controlsPanel.GetComponent<ControlsPanelController>().InitMove(controlsPanelOpen);
		settingsPanel.GetComponent<SettingsPanelController>().InitMove(settingsPanelOpen);
	}

	public void Controls() {
		// Mirrors Settings with the roles swapped.
		controlsPanelOpen = !controlsPanelOpen;
		settingsPanelOpen = false;
		settingsPanel.GetComponent<SettingsPanelController>().InitMove(settingsPanelOpen);
		controlsPanel.GetComponent<ControlsPanelController>().InitMove(controlsPanelOpen);
	}
	
	public void QuitGame() {
		Application.Quit();
	}
}
