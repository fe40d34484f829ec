/*
 * Animates the level's world in on load and out on exit, with a sound each time. Each move picks x
 * or z at random, plus an offset of 35 or -35.
 */
using UnityEngine;

public class World : MonoBehaviour {
	AudioSource sfxSource;
	public AudioClip[] worldMove;

	void Awake() {
		sfxSource = GetComponent<AudioSource>();
		WorldEnter();
	}
	
	void WorldEnter() {
		//move in
		string[] axis = {"x", "z"};
		float[] offset = {35f, -35f};

		GameManager.instance.audioManager.playFromSource(sfxSource, worldMove, 0, true, 0.75f, 1.25f);
		// MoveFrom starts the world at the chosen offset and eases it back to its placed position
		// over 0.5 seconds.
		iTween.MoveFrom(gameObject, iTween.Hash(axis[Random.Range(0, axis.Length)], offset[Random.Range(0, offset.Length)], "time", 0.5f, "easetype", "easeInQuad"));
	}

	public void WorldExit() {
		//move out
		string[] axis = {"x", "z"};
		float[] offset = {35f, -35f};

		GameManager.instance.audioManager.playFromSource(sfxSource, worldMove, 0, true, 0.75f, 1.25f);
		// Moves to that coordinate over 0.35 seconds, faster than the entry.
		iTween.MoveTo(gameObject, iTween.Hash(axis[Random.Range(0, axis.Length)], offset[Random.Range(0, offset.Length)], "time",  0.35f, "easetype", "easeInQuad"));
	}

	public void WorldDestroy() {
		GameObject pegs = GameObject.Find("PEGS");
		// Parents PEGS under the world so the pegs leave with it.
		pegs.transform.SetParent(transform);
		WorldExit();
	}
	
}
