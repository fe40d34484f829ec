/*
 * Slides a UI element on Awake from moveFrom back to its authored anchored position.
 */
using UnityEngine;

public class MoveUIFrom : MonoBehaviour {
	RectTransform element;
	public Vector2 moveFrom;
	public float time;
	public string easeType = "easeInOutCubic";
	
	void Awake() {
		element = GetComponent<RectTransform>();
		
		// DropDown is called by name through iTween, so renaming it breaks the tween.
		iTween.ValueTo(gameObject, iTween.Hash("from", moveFrom, "to", element.anchoredPosition, "time", time, "easetype", easeType, "onupdatetarget", gameObject, "onupdate", "DropDown"));
	}
	
	void DropDown(Vector2 pos) {
		element.anchoredPosition = pos;
	}
}
