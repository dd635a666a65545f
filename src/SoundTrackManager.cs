using System.Collections.Generic;
using UnityEngine;

public class SoundTrackManager : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip mainMenuTheme;

    /// <summary>
    /// Set by the theme in play.
    /// </summary>
    public List<AudioClip> inGameSoundTracks;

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
