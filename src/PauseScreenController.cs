/*
 * Shows or hides the pause overlay to match GameManager.instance.gameIsPaused, setting gameLock
 * alongside it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseScreenController : MonoBehaviour {
	CanvasRenderer cr;

	// Use this for initialization
	void Start () {
		cr = GetComponent<CanvasRenderer>();
		// Starts hidden.
		gameObject.SetActive(false);
	}

	public void PauseScreenStart() {
		if(GameManager.instance.gameIsPaused) {
			gameObject.SetActive(true);
			GameManager.instance.gameLock = true;
		}else {
			gameObject.SetActive(false);
			GameManager.instance.gameLock = false;
		}
	}

	public void PauseScreenEnter() {}

	public void PauseScreenExit() {}

	public void Restart() {
		// Each exit path clears gameIsPaused first so the next scene doesn't start paused.
		GameManager.instance.gameIsPaused = false;
		gameObject.SetActive(false);
		// Hides the overlay before GameOver restarts the level after 0.5 seconds.
		GameManager.instance.GameOver(0.5f, false);
	}

	public void LevelSelect() {
		GameManager.instance.gameIsPaused = false;
		SceneManager.LoadScene(1);
	}

	public void QuitGame() {
		GameManager.instance.gameIsPaused = false;
		Application.Quit();
	}
}
