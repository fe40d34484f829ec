using UnityEngine;

public class PitTrigger : MonoBehaviour {
	public AudioClip[] sfx_fall;
	AudioSource sfxSource;

	void Awake() {
		sfxSource = GetComponent<AudioSource>();
	}

	void OnTriggerEnter(Collider other) {
		GameObject go = other.gameObject;

		// The player falling into a pit ends the level two seconds later.
		if(other.transform.tag == "Player") {
			Fall(go);
			GameManager.instance.GameOver(2f, true);
		}else if(other.transform.tag == "Peg") {
			PegController peg = go.GetComponent<PegController>();

			// Only cubes fill a pit; other pegs fall through and are destroyed after two seconds.
			if(peg.type != PegController.Type.Cube) {
				Fall(go);
				Destroy(go, 2f);
			}else {
				CubeFallIntoPlace(go);
			}
		}
	}

	void Fall(GameObject go) {
		GameManager.instance.audioManager.playFromSource(sfxSource, sfx_fall, 0.25f, true, 0.75f, 1.25f);
		// Rounds x and z up so the piece drops through the centre of the pit cell.
		iTween.MoveTo(go, iTween.Hash("y", -30f, "z", Mathf.Ceil(go.transform.position.z), "x", Mathf.Ceil(go.transform.position.x),"delay", 0.1f, "time", 0.6f, "easetype", "easeInCubic"));
	}

	void CubeFallIntoPlace(GameObject go) {
		//Set the object to sit inside the pit/hole
		iTween.MoveTo(go, iTween.Hash("y", 0f, "z", Mathf.Ceil(transform.position.z), "x", Mathf.Ceil(transform.position.x), "delay", 0.1f, "time", 0.1f, "easetype", "easeInCubic"));

		//When dropped in the pit, the cube is moved under the "WORLD" object, keeping its orientation
		ChildCubeToWorld(go.transform);
		// Removes this pit trigger so nothing else drops into the filled hole.
		Destroy(gameObject);
		// The filled hole is now tagged as floor.
		go.transform.tag = "Floor";

		//after moving, update the peg count in the game manager
		GameManager.instance.getPegCount();
	}

	void ChildCubeToWorld(Transform cube) {
		Transform world = GameObject.Find("WORLD").transform;
		cube.SetParent(world);
	}
}
