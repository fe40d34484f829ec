/*
 * Mirrors a UI Toggle into the invertMovement PlayerPrefs key as 0 or 1 and back, and creates the
 * key as 0 when it is absent. GameManager.initLevel reads the key, and PlayerController uses it to
 * choose how the input axes map to movement.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvertMovementController : MonoBehaviour {

    private Toggle invertToggle;

	void Start ()
    {

        invertToggle = GetComponent<Toggle>();

        Load();

	}
	
    public void ChangeInvertSetting()
    {
        PlayerPrefs.SetInt("invertMovement", System.Convert.ToInt32(invertToggle.isOn));

        Save();
    }

    void Save()
    {
        PlayerPrefs.Save();
    }

    void Load()
    {
        if (PlayerPrefs.HasKey("invertMovement"))
        {
            invertToggle.isOn = System.Convert.ToBoolean(PlayerPrefs.GetInt("invertMovement"));
        }
        else
        {
            PlayerPrefs.SetInt("invertMovement", 0);
            Save();
        }
    }

}
