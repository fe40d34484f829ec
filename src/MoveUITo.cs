/*
 * Tweens a UI element from wherever it sits when Move is called to moveTo.
 */
using UnityEngine;

public class MoveUITo : MonoBehaviour {
	RectTransform element;
	public Vector2 moveTo;
	public float time;
	
	public void Move() {
		element = GetComponent<RectTransform>();
		
		// Moving is called by name on each update.
		iTween.ValueTo(gameObject, iTween.Hash("from", element.anchoredPosition, "to", moveTo, "time", time, "easetype", "easeInOutCubic", "onupdatetarget", gameObject, "onupdate", "Moving"));
	}
	
	void Moving(Vector2 pos) {
		element.anchoredPosition = pos;
	}
}
