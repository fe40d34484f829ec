/*
 * Keeps a UI Toggle and the bloom PlayerPrefs key in step as 0 or 1. Start reads the stored value
 * into the toggle, and ChangeBloomSetting writes the toggle back and flushes it to disk.
 * GameManager.SetPostProcessing reads the same key when a level starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class BloomSettingController : MonoBehaviour {

    private Toggle bloomToggle;

	void Start ()
    {

        bloomToggle = GetComponent<Toggle>();

        Load();

	}
	
    public void ChangeBloomSetting()
    {
        PlayerPrefs.SetInt("bloom", System.Convert.ToInt32(bloomToggle.isOn));

        Save();
    }

    void Save()
    {
        PlayerPrefs.Save();
    }

    void Load()
    {
        if (PlayerPrefs.HasKey("bloom"))
        {
            bloomToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("bloom"));
        }
        else
        {
            PlayerPrefs.SetInt("bloom", 0);
            Save();
        }
    }

}
