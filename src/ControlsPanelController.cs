/*
 * Slides a UI panel sideways by tweening its anchoredPosition with iTween. InitMove picks the
 * target x, 0 when active and -425 otherwise, and keeps the current y. Move then tweens from the
 * current position over time seconds.
 */
using UnityEngine;

public class ControlsPanelController : MonoBehaviour {

    private RectTransform element;

    private Vector2 moveTo;

    public float time;

    void Start ()
    {

        element = GetComponent<RectTransform>();
		
	}

    public void Move()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", element.anchoredPosition,
                                                    "to", moveTo,
                                                    "time", time,
                                                    "easetype", "easeInOutCubic",
                                                    "onupdatetarget", this.gameObject,
                                                    "onupdate", "Moving"));
    }

    public void InitMove(bool active)
    {

        if (!active)
            moveTo = new Vector2(-425, element.anchoredPosition.y);
        else
            moveTo = new Vector2(0, element.anchoredPosition.y);

        Move();
    }

    /// <summary>
    /// Receives each interpolated value from iTween's onupdate callback, so the method name must
    /// match the string passed in Move.
    /// </summary>
    void Moving(Vector2 pos)
    {
        element.anchoredPosition = pos;
    }

}
