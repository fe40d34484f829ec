/*
 * Shows GameManager.instance.version in this object's Text once at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionLabel : MonoBehaviour {
	Text text;

	void Start () {
		text = GetComponent<Text>();
		text.text = GameManager.instance.version;
	}
}
