/*
 * Plays the game's sound effects from clips set in the Inspector, through one singleton instance.
 * Most effects use PlayOneShot on the shared source, so they can overlap and none cuts off
 * another. The death sound and the ship horn go through Play instead, which sets a source's clip
 * and volume and restarts it. Because the ship passes in its own source, each ship's horn can run
 * and end apart from every other sound.
 */
using UnityEngine;

/// <summary>
/// One-shot effects play on the shared source; the death sound has its own source so it can be
/// stopped on its own.
/// </summary>
public class SoundFxManager : CustomMonoBehaviour
{
    /// <summary>
    /// Shared by every one-shot effect; its own volume is never set here.
    /// </summary>
    [Space]
    [SerializeField]
    private AudioSource audioSource;

    /// <summary>
    /// Used only by PlayPlayerDied and StopPlayerDied.
    /// </summary>
    [SerializeField]
    private AudioSource playerDiedAudioSource;

    [Space]
    [SerializeField]
    private AudioClip buttonTap;

    [SerializeField]
    private AudioClip achievementUnlocked;

    [SerializeField]
    private AudioClip shopItemBought;

    [SerializeField]
    private AudioClip crabAttack;

    [SerializeField]
    private AudioClip increaseBonusMultiplier;

    [SerializeField]
    private AudioClip playerCoinPickup;

    [SerializeField]
    private AudioClip playerDied;

    [SerializeField]
    private AudioClip playerGetDamage;

    [SerializeField]
    private AudioClip playerHeartPickup;

    [SerializeField]
    private AudioClip playerWaterBoardDown;

    [SerializeField]
    private AudioClip pufferfishInflate;

    [SerializeField]
    private AudioClip steamShipHorn;

    private static SoundFxManager instance;

    public static SoundFxManager Instance => instance;

    private void Awake()
    {
        // A later copy keeps the first instance and is not destroyed.
        if (instance)
        {
            return;
        }
        instance = this;
    }

    public void PlayButtonTap() => audioSource.PlayOneShot(buttonTap);

    public void PlayAchievementUnlocked() => audioSource.PlayOneShot(achievementUnlocked);

    public void PlayShopItemBought() => audioSource.PlayOneShot(shopItemBought);

    /// <summary>
    /// This volume is PlayOneShot's scale, multiplied by the shared source's own volume, so 0.5
    /// plays at half of whatever that source is set to.
    /// </summary>
    public void PlayCrabAttack(float volume) => audioSource.PlayOneShot(crabAttack, volume);

    public void PlayIncreaseBonusMultiplier(float volume) => audioSource.PlayOneShot(increaseBonusMultiplier, volume);

    public void PlayPlayerCoinPickup(float volume) => audioSource.PlayOneShot(playerCoinPickup, volume);

    public void PlayPlayerGetDamage(float volume) => audioSource.PlayOneShot(playerGetDamage, volume);

    public void PlayPlayerHeartPickup(float volume) => audioSource.PlayOneShot(playerHeartPickup, volume);

    public void PlayPlayerWaterBoardDown(float volume) => audioSource.PlayOneShot(playerWaterBoardDown, volume);

    public void PlayPufferfishInflate(float volume) => audioSource.PlayOneShot(pufferfishInflate, volume);

    public void PlayPlayerDied(float volume) => Play(playerDiedAudioSource, playerDied, volume);

    /// <summary>
    /// Stops only the death source; one-shots on the shared source keep playing.
    /// </summary>
    public void StopPlayerDied() => playerDiedAudioSource.Stop();

    /// <summary>
    /// Plays on the ship's own source, which the ship watches to know when the horn has ended.
    /// </summary>
    public void PlaySteamShipHorn(AudioSource source, float volume) => Play(source, steamShipHorn, volume);

    /// <summary>
    /// Assigning the clip and calling Play stops whatever the source was playing and starts the new
    /// clip from its beginning; the volume stays set on the source afterwards, unlike a one-shot's
    /// scale.
    /// </summary>
    private void Play(AudioSource source, AudioClip clip, float volume)
    {
        source.clip = clip;
        source.volume = volume;
        source.Play();
    }
}
