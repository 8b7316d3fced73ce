/*
 * Keeps one persistent audio manager that plays clips by name from three inspector lists on three
 * AudioSources and stores sound and music on/off switches in PlayerPrefs. Awake caches the "SFX"
 * and "BGM" mixer groups and applies the saved switches, muting both the source volumes and the
 * exposed mixer parameter at -80 dB. The setters write the preference and apply it at once; the
 * play methods scan their list for every clip whose name matches.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// Assigned in Awake, so it points at whichever instance woke last.
    /// </summary>
    public static SoundManager instance;
    public AudioMixer mixer;

    /// <summary>
    /// Filled from the mixer in Awake, which is why it is hidden from the inspector.
    /// </summary>
    [HideInInspector]
    public AudioMixerGroup mixerGroupSFX;

    [HideInInspector]
    public AudioMixerGroup mixerGroupBGM;

    public List<AudioClip> listSoundUI;
    public List<AudioClip> listSoundFx;
    public List<AudioClip> listMusic;

    public AudioSource fxSource;
    public AudioSource musicSource;
    public AudioSource uiSource;

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(this.gameObject);

        // The mixer must contain a group matching this path; an empty result makes indexing [0]
        // throw.
        mixerGroupSFX = mixer.FindMatchingGroups("SFX")[0];
        mixerGroupBGM = mixer.FindMatchingGroups("BGM")[0];

        // Startup only mutes; an enabled preference leaves volumes as configured in the scene.
        if (GetSoundPref() == 0)
        {
            fxSource.volume = 0;
            uiSource.volume = 0;
            mixer.SetFloat("SFX_Volume", -80f);
        }

        if (GetMusicPref() == 0)
        {
            musicSource.volume = 0;
            mixer.SetFloat("BGM_Volume", -80f);
        }
    }

    public int GetSoundPref()
    {
        // A missing key defaults to 1, so sound is on for a first run.
        int enable = PlayerPrefs.GetInt("Sound", 1);

        return enable;
    }

    public void SetSoundPref(int value)
    {
        PlayerPrefs.SetInt("Sound", value);

        // Any nonzero value counts as on and restores volume 1 and a 0 dB mixer level.
        if (value == 0)
        {
            fxSource.volume = 0;
            uiSource.volume = 0;
            mixer.SetFloat("SFX_Volume", -80f);
        }
        else
        {
            fxSource.volume = 1;
            uiSource.volume = 1;
            mixer.SetFloat("SFX_Volume", 0f);
        }
    }

    public int GetMusicPref()
    {
        int enable = PlayerPrefs.GetInt("Music", 1);

        return enable;
    }

    public void SetMusicPref(int value)
    {
        PlayerPrefs.SetInt("Music", value);

        if (value == 0)
        {
            musicSource.volume = 0;
            mixer.SetFloat("BGM_Volume", -80f);
        }
        else
        {
            musicSource.volume = 1;
            mixer.SetFloat("BGM_Volume", 0f);
        }
        PlayerPrefs.Save();
    }

    public void PlayMusic(string clipName, bool isLoop = true)
    {
        // The loop does not stop at a match, so with duplicate names the last matching clip ends
        // up playing; no match leaves the current music untouched.
        for (int i = 0; i < listMusic.Count; i++)
        {
            if (clipName == listMusic[i].name)
            {
                musicSource.clip = listMusic[i];
                musicSource.loop = isLoop;
                musicSource.Play();
            }
        }
    }

    public void StopMusic()
    {
        musicSource.Stop();
    }

    public void PlaySoundFx(string clipName)
    {
        for (int i = 0; i < listSoundFx.Count; i++)
        {
            if (clipName == listSoundFx[i].name)
            {
                // PlayOneShot overlaps sounds already playing, so every clip with a matching name
                // plays together.
                fxSource.PlayOneShot(listSoundFx[i]);
            }
        }
    }

    public void StopSoundFx()
    {
        fxSource.loop = false;
        fxSource.Stop();
    }

    public void PlaySoundUI(string clipName, bool isLoop = false)
    {
        for (int i = 0; i < listSoundUI.Count; i++)
        {
            if (clipName == listSoundUI[i].name)
            {
                uiSource.clip = listSoundUI[i];
                uiSource.loop = isLoop;
                uiSource.Play();
            }
        }
    }

    public void StopSoundUI()
    {
        uiSource.loop = false;
        uiSource.Stop();
    }

    /// <summary>
    /// Stops playback only; the saved preferences and volumes are unchanged.
    /// </summary>
    public void StopAllSound()
    {
        fxSource.Stop();
        uiSource.Stop();
        musicSource.Stop();
    }

}
