using UnityEngine;

using UnityEngine.Audio;

public class AudioManager : CustomMonoBehaviour
{

    [Space]
    [SerializeField]
    private AudioMixer audioMixer;

    private static AudioManager instance;

    public static AudioManager Instance => instance;


    /// <summary>Volume of the master channel.</summary>
    public float MasterVolume
    {
        get => GetVolume("MasterVolume");
        set => SetVolume("MasterVolume", value);
    }

    /// <summary>Volume of the sound track channel.</summary>
    public float SoundTrackVolume
    {
        get => GetVolume("SoundTrackVolume");
        set => SetVolume("SoundTrackVolume", value);
    }

    /// <summary>Volume of the sfx channel.</summary>
    public float SfxVolume
    {
        get => GetVolume("SfxVolume");
        set => SetVolume("SfxVolume", value);
    }

    /// <summary>Performs any initialization on instance load.</summary>
    private void Awake()
    {
        // Only the first instance survives. Later copies destroy their whole GameObject so scene
        // loads do not duplicate it.
        if (instance)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>Gets a volume from a channel name.</summary>
    private float GetVolume(string name)
    {
        audioMixer.GetFloat(name, out float dbValue);
        // This converts mixer decibels to a percentage. For example, -6 dB becomes 10^(-0.3) ≈
        // 0.501, or about 50.1.
        float value = Mathf.Pow(10.0f, dbValue / 20.0f);
        return value * 100.0f;
    }

    /// <summary>Sets a volume to a channel name with a specified value.</summary>
    private void SetVolume(string name, float value)
    {
        // Zero maps to -144 dB because Log10(0) is negative infinity. For example, 50 becomes
        // 20·log10(0.5) ≈ -6.02 dB.
        float actualValue = value != 0 ? 20.0f * Mathf.Log10(value / 100.0f) : -144.0f;
        audioMixer.SetFloat(name, actualValue);
    }

}
