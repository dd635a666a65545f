using System.Collections.Generic;
using UnityEngine;

public class SoundTrackManager : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip mainMenuTheme;

    private List<AudioClip> soundTracks;

    /// <summary>
    /// Set by the theme in play; while a run's music plays, a new theme switches to its tracks.
    /// </summary>
    public List<AudioClip> inGameSoundTracks
    {
        get { return soundTracks; }
        set
        {
            soundTracks = value;
            if (audioSource.clip != mainMenuTheme)
            {
                PlaySceneMainTheme();
            }
        }
    }

    private static SoundTrackManager instance;

    public static SoundTrackManager Instance => instance;

    private void Awake()
    {
        if (instance)
        {
            return;
        }
        instance = this;
    }

    public void PlayMainMenuTheme()
    {
        Play(mainMenuTheme);
    }

    /// <summary>
    /// Picks one of the theme's tracks at random.
    /// </summary>
    public void PlaySceneMainTheme()
    {
        if (inGameSoundTracks != null && inGameSoundTracks.Count > 0)
        {
            Play(inGameSoundTracks[Random.Range(0, inGameSoundTracks.Count)]);
        }
    }

    /// <summary>
    /// A track already playing goes on rather than restarting.
    /// </summary>
    private void Play(AudioClip clip)
    {
        if (audioSource.clip == clip && audioSource.isPlaying)
        {
            return;
        }

        audioSource.clip = clip;
        audioSource.loop = true;
        audioSource.Play();
    }
}
