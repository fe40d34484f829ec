/*
 * Lets the player place a new peg after a Cross combo. PegController moves the spawner to the
 * broken peg's spot, sets spawnerActive and locks the game. While the spawner is active and the
 * game is locked, input steps the choice among four peg types, shown by toggling preview objects.
 * Fire1 or Jump then spawns the chosen peg and unlocks play.
 */
using UnityEngine;

public class PegSpawner : MonoBehaviour {

    private AudioSource sfxSource;
    private GameObject pegsObject;

    public bool spawnerActive = false;

    public AudioClip[] sfx_spawn;

	public GameObject[] pegs;
    public GameObject[] previews;

    public int curPegId = 0;

    private float selectTimer;

	void Start ()
    {
        sfxSource = GetComponent<AudioSource>();
        pegsObject = GameObject.Find("PEGS");
	}
	
	void Update ()
    {

        if (spawnerActive)
        {
            // Every action waits until 0.2 s have passed since the last selection step, which
            // keeps a held axis from racing through the types.
            if(selectTimer > 0.2f && GameManager.instance.gameLock)
            {
                CyclePegs();
            }

            selectTimer += 1 * Time.deltaTime;
        }
	}

    void CyclePegs()
    {
        if (Input.GetAxis("Vertical") > 0 || Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            selectTimer = 0;

            // curPegId is clamped to 0–3, so pegs and previews need at least four entries.
            if (curPegId < 3)
                curPegId += 1;

            SetPegPreview();
        }
        else if (Input.GetAxis("Vertical") < 0 || Input.GetAxis("Mouse ScrollWheel") < 0) {

            selectTimer = 0;

            if (curPegId > 0)
                curPegId -= 1;

            SetPegPreview();
        }

        if(Input.GetButtonUp("Fire1") || Input.GetButtonUp("Jump"))
        {
            SpawnPeg();
        }
    }

    void SpawnPeg()
    {
        GameManager.instance.audioManager.playFromSource(sfxSource, sfx_spawn, randomize: true, low: 0.75f, high: 1.25f);

        Vector3 particlePos = new Vector3(transform.position.x, 0.5f, transform.position.z);

        Quaternion particleRotation = Quaternion.Euler(-90, 0, 0);

        Instantiate(GameManager.instance.particleManager.spawnPeg, particlePos, particleRotation);

        SetPreviewsOff();

        GameObject newPeg = Instantiate(pegs[curPegId], transform.position, Quaternion.identity);

        newPeg.transform.SetParent(pegsObject.transform);

        GameManager.instance.gameLock = false;
        spawnerActive = false;

        // Parks the spawner back at (0, 1, 0) until the next Cross combo moves it.
        transform.position = new Vector3(0, 1, 0);

        GameManager.instance.getPegCount();

    }

    public void SetPegPreview()
    {

        SetPreviewsOff();

        previews[curPegId].SetActive(true);

    }

    private void SetPreviewsOff()
    {
        foreach(GameObject preview in previews)
        {
            preview.SetActive(false);
        }
    }
}
