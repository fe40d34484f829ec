/*
 * Rewrites the moves counter from GameManager.instance every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovesDisplayUI : MonoBehaviour {
    Text display;

    void Awake() {
        display = GetComponent<Text>();
    }

    void Update() {
        display.text = "MOVES: " + GameManager.instance.moves.ToString();
    }
}
