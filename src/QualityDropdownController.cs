/*
 * Fills a dropdown with the project's quality level names and persists the chosen level under
 * "qualityLevel".
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class QualityDropdownController : MonoBehaviour {
	Dropdown dropdown;
	List<string> qualityLevels = new List<string>();

	// Use this for initialization
	void Start () {
		dropdown = GetComponent<Dropdown>();

		dropdown.ClearOptions();
		// Options follow QualitySettings.names order, so dropdown index equals quality level
		// index.
		foreach(string q in QualitySettings.names) qualityLevels.Add(q);
		dropdown.AddOptions(qualityLevels);

		LoadQuality();
	}

	public void ChangeQuality() {
		QualitySettings.SetQualityLevel(dropdown.value, true);
		
		SaveQuality();
	}

	void SaveQuality() {
		PlayerPrefs.SetInt("qualityLevel", QualitySettings.GetQualityLevel());
		PlayerPrefs.Save();
	}

	void LoadQuality() {
		// A saved level is shown and applied, which also re-saves it.
		if(PlayerPrefs.HasKey("qualityLevel")) {
			dropdown.value = PlayerPrefs.GetInt("qualityLevel");
			dropdown.RefreshShownValue();
			ChangeQuality();
		}else {
			// First run stores the current quality as the default.
			SaveQuality();
		}
	}
}
