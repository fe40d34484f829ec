/*
 * When drop is set, makes the object fall into place as the scene wakes. iTween starts it at y 25
 * and eases it down to its placed height after a random 0.6–1 s delay, over 0.2–0.8 s, then calls
 * DropInFX on the first child.
 */
using UnityEngine;

public class DropIn : MonoBehaviour {

    public bool drop;

    private void Awake()
    {
        if(drop)
            iTween.MoveFrom(this.gameObject, iTween.Hash("y", 25,
                                                    "delay", Random.Range(0.6f, 1f),
                                                    "time", Random.Range(0.2f, 0.8f), 
                                                    "easetype", "easeInQuad",
                                                    "oncompletetarget", transform.GetChild(0).gameObject,
                                                    "oncomplete", "DropInFX"));
    }

}
