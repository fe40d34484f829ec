/*
 * Plays sound effects and background music through two AudioSource fields, picking a random clip
 * from each array passed in and, if asked, a random pitch. Start loads the saved music volume, a
 * 0–1 value, and keeps maxBgmVolume as the same value on a 0–100 scale. startMusic chooses the
 * main theme or a random level track by scene build index and starts fadeIn. GameManager sets
 * fadeState and runs fadeOut when a level ends. Both fade coroutines scale volume by a factor each
 * frame and set fadeState back to None when they reach their limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioManager : MonoBehaviour {

    public AudioSource sfxSource;
    public AudioSource musicSource;
    public AudioClip mainTheme;
    public AudioClip[] bgms;

    public bgmFadeState fadeState = bgmFadeState.None;

    private const float lowPitchRange = 0.75f;
    private const float highPitchRange = 1.25f;

    /// <summary>
    /// Percent scale. It is divided by 100 wherever it meets AudioSource.volume, and Start
    /// overwrites it with the saved value times 100.
    /// </summary>
    public float maxBgmVolume = 80f;

    public enum bgmFadeState {FadeIn, FadeOut, None}
    
    private void Start()
    {
        // A missing bgmVolume key reads as the inspector's maxBgmVolume.
        musicSource.volume = PlayerPrefs.GetFloat("bgmVolume", maxBgmVolume / 100);
        maxBgmVolume = PlayerPrefs.GetFloat("bgmVolume", maxBgmVolume / 100) * 100;
    }

    public void play(AudioClip[] clips, float delay = 0, bool randomize = true, float low = lowPitchRange, float high = highPitchRange)
    {

        // Random.Range with ints excludes the upper bound, so any index of clips can come up, and
        // clips must hold at least one clip. Without randomize, the pitch stays at whatever the
        // last randomized call left.
        int rndClip = Random.Range(0, clips.Length);


        if (randomize)
        {
            float pitch = Random.Range(low, high);

            sfxSource.pitch = pitch;

        }


        sfxSource.clip = clips[rndClip];

        sfxSource.PlayDelayed(delay);

    }

    public void playFromSource(AudioSource source, AudioClip[] clips, float delay = 0, bool randomize = true, float low = lowPitchRange, float high = highPitchRange)
    {

        int rndClip = Random.Range(0, clips.Length);


        if (randomize)
        {
            float pitch = Random.Range(low, high);

            source.pitch = pitch;

        }

        source.clip = clips[rndClip];

        source.PlayDelayed(delay);

    }

    public void startMusic()
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex < 2 && !musicSource.isPlaying)
        {
            // Ensure main theme plays when launching a level first as Unity doesnt run awake properly
            musicSource.clip = mainTheme;
            musicSource.Play();
        }
        else if(UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex >= 2)
        {
            fadeState = bgmFadeState.FadeIn;

            // Fading starts from 0.01 rather than 0 because fadeIn grows the volume in proportion
            // to itself and could never rise from zero.
            musicSource.volume = 0.01f;

            if (maxBgmVolume > 1)
                StartCoroutine(fadeIn(0.25f));

            int rndBgm = Random.Range(0, bgms.Length);

            musicSource.clip = bgms[rndBgm];
            musicSource.Play();
        }
    }

    public IEnumerator fadeOut(float fadeTime)
    {
        while (musicSource.volume > 0.01f)
        { 
            Debug.Log("Fading out...");
            // Each frame cuts the volume by the fraction deltaTime/fadeTime. With fadeTime 0.25 at
            // 60 fps that is about 6.4% per frame, so 0.8 reaches 0.01 in roughly 66 frames, about
            // 1.1 s.
            musicSource.volume -= musicSource.volume * Time.deltaTime / fadeTime;

            yield return null;
        }

        if(musicSource.volume <= 0.01f)
        {
            musicSource.volume = 0.01f;
            fadeState = bgmFadeState.None;

            yield return false;
        }
    }

    public IEnumerator fadeIn(float fadeTime)
    {
        while (musicSource.volume < maxBgmVolume / 100)
        {
            Debug.Log("Fading in...");
            musicSource.volume += musicSource.volume * Time.deltaTime / fadeTime;

            yield return null;
        }

        if (musicSource.volume >= maxBgmVolume / 100)
        {
            musicSource.volume = maxBgmVolume / 100;
            fadeState = bgmFadeState.None;

            yield return false;
        }
    }

}
