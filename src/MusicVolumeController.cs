/*
 * Drives background music volume from a slider on a 0–100 scale and persists it as a 0–1 fraction
 * under "bgmVolume".
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicVolumeController : MonoBehaviour {
	Slider slider;
	public GameObject bgmVolumeDisplay;
	Text display;

	// Use this for initialization
	void Start () {
		slider = GetComponent<Slider>();
		// The saved fraction maps directly to the slider's normalized position.
		slider.normalizedValue = PlayerPrefs.GetFloat("bgmVolume", GameManager.instance.audioManager.maxBgmVolume / 100);
		display = bgmVolumeDisplay.GetComponent<Text>();
		display.text = DisplayText();
	}
	
	public void SetBgmVolume(float newVolume) {
		display = bgmVolumeDisplay.GetComponent<Text>();

		// Example: 50 gives a source volume of 0.5, and 0.5 is saved.
		GameManager.instance.audioManager.musicSource.volume = newVolume / 100f;
		GameManager.instance.audioManager.maxBgmVolume = newVolume;
		display.text = DisplayText();
		PlayerPrefs.SetFloat("bgmVolume", newVolume / 100f);
		PlayerPrefs.Save();
	}
	
	string DisplayText() {
		// Rounded for display, e.g. 49.6 shows "50".
		return "" + Mathf.Round(GameManager.instance.audioManager.maxBgmVolume);
	}
}
