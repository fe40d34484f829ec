/*
 * Rewrites the score label from GameManager.instance every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreDisplayUI : MonoBehaviour {
    Text display;

    void Awake() {
        display = GetComponent<Text>();
    }

    void Update() {
        display.text = "SCORE: " + GameManager.instance.score.ToString();
    }
}
