/*
 * Syncs a UI Toggle with the creaseShading PlayerPrefs key, stored as 0 or 1. The key is loaded
 * into the toggle at Start and written and flushed when ChangeCreaseSetting runs. A missing key is
 * created as 0, so the effect starts off.
 */
using UnityEngine;
using UnityEngine.UI;

public class CreaseShadingController : MonoBehaviour {

    private Toggle creaseToggle;

	void Start ()
    {

        creaseToggle = GetComponent<Toggle>();

        Load();

	}
	
    public void ChangeCreaseSetting()
    {
        PlayerPrefs.SetInt("creaseShading", System.Convert.ToInt32(creaseToggle.isOn));

        Save();
    }

    void Save()
    {
        PlayerPrefs.Save();
    }

    void Load()
    {
        if (PlayerPrefs.HasKey("creaseShading"))
        {
            creaseToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("creaseShading"));
        }
        else
        {
            PlayerPrefs.SetInt("creaseShading", 0);
            Save();
        }
    }

}
