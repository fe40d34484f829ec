/*
 * Runs the game as one persistent singleton that tracks the current level, peg count, moves and
 * timer, and switches scenes on victory or game over. Loader creates or reuses it and calls
 * getPegCount and initLevel in each scene, and pegs and the player report back through
 * GameManager.instance. Update declares victory when pegCount falls to zero while play is unlocked
 * outside a menu. gameLock is the shared flag that blocks input and repeat victories. Level
 * progress and the current scene index are saved as JSON in the persistent data folder.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour {

    [System.Serializable]
    public class LevelData
    {

        public int id;
        public string image;
        public bool active;
        public bool complete;

    }

    public AudioManager audioManager;
    public ParticleManager particleManager;
    public AudioClip[] levelSuccessSfx;
    public AudioClip[] levelFailureSfx;

    private World world;
    private PlayerController player;
    private PauseScreenController pauseScreen;

    public GameObject floorTile;
    public GameObject solidBlock;

    public List<LevelData> levelData;

    public static GameManager instance = null;

    public bool gameLock = true;
    public bool inMenu;
    public bool gameIsPaused;

    public int curLevel;
    public int pegCount;

    public int score;
    private float levelTime;
    public bool levelTimer;
    public int moves;
    public int elimBonusCount;

    public bool invertMovement;

    public string version = "0.7.5";

    void Awake()
    {
        // A second copy created by a later scene load destroys itself, so only the first instance
        // survives. The copy still runs Load and the rest of Awake before the destruction takes
        // effect.
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);

        Load();

		// The first level is unlocked even when there is no save file or the save marks it
		// inactive.
		levelData[ 0 ].active = true;

        DontDestroyOnLoad(transform.gameObject);
    }

    private void Update()
    {
        if (levelTimer)
            levelTime += Time.deltaTime;

        // Victory sets gameLock, so this check fires only once per level.
        if (pegCount <= 0 && !gameLock && !inMenu)
            Victory();

        if (Input.GetKeyUp("escape") && pauseScreen)
        {
            gameIsPaused = !gameIsPaused;
            pauseScreen.PauseScreenStart();
        }

        // The v key forces an immediate victory while play is unlocked outside the menu.
        if (Input.GetKeyUp("v") && !gameLock && !inMenu)
            Victory();

    }

    public void initLevel()
    {
        moves = 0;
        score = 0;
        levelTime = 0;
        elimBonusCount = 0;

        if (GameObject.Find("WORLD"))
            world = GameObject.Find("WORLD").GetComponent<World>();

        if (GameObject.FindGameObjectWithTag("Player"))
            player = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();

        if(GameObject.FindGameObjectWithTag("PauseScreen"))
            pauseScreen = GameObject.FindGameObjectWithTag("PauseScreen").GetComponent<PauseScreenController>();

        audioManager.startMusic();

        SetPostProcessing();

        invertMovement = System.Convert.ToBoolean(PlayerPrefs.GetInt("invertMovement"));
        
    }

    public GameObject CreateWall(Vector3 pos)
    {

        GameObject blockObject = Instantiate(solidBlock, pos, Quaternion.identity);
        blockObject.transform.SetParent(world.transform);

        return blockObject;

    }

    public void getPegCount()
    {
        GameObject[] pegs = GameObject.FindGameObjectsWithTag("Peg");

        pegCount = pegs.Length;
    }

    private void calculateScore()
    {
        // The time bonus counts down from 120 whole seconds. A 45.7 s clear floors to 45, giving
        // 75 × 1000 = 75000, and 3 eliminations × 250 add 750, for 75750. At 120 s or more the
        // time part is 0.
        int timeBonus = (120 - (int)Mathf.Floor(levelTime));

        int timeScore = (timeBonus > 0) ? timeBonus * 1000 : 0;

        int pegScore = elimBonusCount * 250;

        score = timeScore + pegScore;
    }

    public void Victory()
    {
        levelTimer = false;
        gameLock = true;

        calculateScore();

        audioManager.play(levelSuccessSfx, randomize: false, low: 0.75f, high: 1.25f);
        StartCoroutine("StartLevelChange");
    }

    IEnumerator StartLevelChange()
    {

        // curLevel is a scene build index, so levelData[curLevel - 2] is the level just cleared
        // and levelData[curLevel - 1] is the next. For curLevel 3, entry 1 is marked complete and
        // entry 2 is unlocked.
        if(levelData.Count >= curLevel) { 
            levelData[curLevel - 2].complete = true;
            levelData[curLevel - 1].active = true;
        }

        audioManager.fadeState = AudioManager.bgmFadeState.FadeOut;
        audioManager.StartCoroutine(audioManager.fadeOut(0.25f));

        // Incremented before Save so that the file records the next scene to open.
        curLevel += 1;

        player.BlastOff();

        yield return new WaitForSeconds(1.5f);

        world.WorldExit();

        yield return new WaitForSeconds(1.5f);


        Save();

        SceneManager.LoadScene(curLevel);

        yield return false;
    }

    public void GameOver(float wait = 1f, bool falling = true)
    {
        gameLock = true;
        moves = 0;

        if (!falling)
        {
            player.BlastOffFX();
            Destroy(player.gameObject);
        }

        StartCoroutine("StartGameOver", wait);
        
    }

    IEnumerator StartGameOver(float wait)
    {

        yield return new WaitForSeconds(0.1f);

        audioManager.play(levelFailureSfx, randomize: false, low: 0.75f, high: 1.25f);
        audioManager.StartCoroutine(audioManager.fadeOut(0.25f));

        yield return new WaitForSeconds(1f);

        world.WorldDestroy();

        yield return new WaitForSeconds(wait);

        // Reloads the same scene for a retry, and Loader's Awake in that scene sets the level up
        // again.
        SceneManager.LoadScene(curLevel);

        gameLock = false;

        yield return false;
    }

    void SetPostProcessing()
    {

        // Missing keys read as 0, so each effect stays off until its toggle saves 1.
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = System.Convert.ToBoolean(PlayerPrefs.GetInt("bloom"));
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.ScreenSpaceAmbientOcclusion>().enabled = System.Convert.ToBoolean(PlayerPrefs.GetInt("ssao"));
        Camera.main.GetComponent<UnityStandardAssets.ImageEffects.CreaseShading>().enabled = System.Convert.ToBoolean(PlayerPrefs.GetInt("creaseShading"));

    }

    public void Save()
    {
        PlayerData data = new PlayerData();
        // PlayerData wraps the list because JsonUtility serializes objects, not a bare List.
        data.levelData = this.levelData;

        data.curLevel = this.curLevel;

        File.WriteAllText(Application.persistentDataPath + "/playerInfo.json", JsonUtility.ToJson(data));
    }

    public void Load()
    {
        // Without a save file, the levelData and curLevel set on the prefab stay in use.
        if (File.Exists(Application.persistentDataPath + "/playerInfo.json"))
        {
            Debug.Log(Application.persistentDataPath);

            PlayerData data = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Application.persistentDataPath + "/playerInfo.json"));
            levelData = data.levelData;
            curLevel = data.curLevel;
        }
    }
}

[System.Serializable]
class PlayerData
{
    public List<GameManager.LevelData> levelData;
    public int curLevel;
}
