/*
 * Persists an SSAO toggle as 0 or 1 under "ssao".
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SSAOSettingController : MonoBehaviour {
	Toggle ssaoToggle;

	void Start(){
		ssaoToggle = GetComponent<Toggle>();
		Load();
	}
	
	public void ChangeSsaoSetting() {
		PlayerPrefs.SetInt("ssao", Convert.ToInt32(ssaoToggle.isOn));
		
		Save();
	}

	void Save() {
		PlayerPrefs.Save();
	}

	void Load() {
		if(PlayerPrefs.HasKey("ssao")) {
			// Only restores the toggle's state; the effect is applied elsewhere.
			ssaoToggle.isOn = Convert.ToBoolean(PlayerPrefs.GetInt("ssao"));
		}else {
			// First run defaults to off.
			PlayerPrefs.SetInt("ssao", 0);
			Save();
		}
	}
}
