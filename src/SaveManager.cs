/*
 * Reads and writes saved state through PlayerPrefs in three separate groups, each with its own
 * load and save. Settings hold the language and two volumes. Game-play data holds the integer
 * counters from GamePlayValues plus the active character's name. Character data holds, for each
 * character, its ownership and active skin, and ownership for each of its skins. Every save ends
 * with PlayerPrefs.Save.
 */
using I2.Loc;
using System;
using UniRx;
using UnityEngine;

/// <summary>
/// Keeps settings, game-play data and character data in PlayerPrefs; a missing key leaves the
/// current (inspector) value.
/// </summary>
public static class SaveManager
{
    private const string LANGUAGE = "Language";
    private const string SOUND_TRACK_VOLUME = "SoundTrackVolume";
    private const string SFX_VOLUME = "SfxVolume";
    private const string ACTIVE_CHARACTER = "ActiveCharacter";

    public static void LoadSettings()
    {
        // An unknown stored language is ignored, and the observer still receives the language
        // actually in use.
        var language = PlayerPrefs.GetString(LANGUAGE, LocalizationManager.CurrentLanguage);
        if (LocalizationManager.HasLanguage(language))
        {
            LocalizationManager.CurrentLanguage = language;
        }
        GamePlayObserver.Instance.CurrentLanguage.Value = LocalizationManager.CurrentLanguage;

        // Each read defaults to the current volume, so a missing key leaves it unchanged.
        AudioManager.Instance.SoundTrackVolume = PlayerPrefs.GetFloat(SOUND_TRACK_VOLUME, AudioManager.Instance.SoundTrackVolume);
        AudioManager.Instance.SfxVolume = PlayerPrefs.GetFloat(SFX_VOLUME, AudioManager.Instance.SfxVolume);
    }

    public static void SaveSettings()
    {
        // The observer's language is what gets saved, so callers set it first.
        PlayerPrefs.SetString(LANGUAGE, GamePlayObserver.Instance.CurrentLanguage.Value);
        PlayerPrefs.SetFloat(SOUND_TRACK_VOLUME, AudioManager.Instance.SoundTrackVolume);
        PlayerPrefs.SetFloat(SFX_VOLUME, AudioManager.Instance.SfxVolume);
        PlayerPrefs.Save();
    }

    public static void LoadGamePlayData()
    {
        foreach (var (key, value) in GamePlayValues())
        {
            // Each key defaults to the value already held, so a fresh install keeps the observer's
            // starting values.
            value.Value = PlayerPrefs.GetInt(key, value.Value);
        }

        // An empty or unknown name fails to parse and leaves the active character unchanged.
        if (Enum.TryParse(PlayerPrefs.GetString(ACTIVE_CHARACTER, string.Empty), out PlayableCharacter activeCharacter))
        {
            GameManager.Instance.ActiveCharacter = activeCharacter;
        }
    }

    public static void SaveGamePlayData()
    {
        foreach (var (key, value) in GamePlayValues())
        {
            PlayerPrefs.SetInt(key, value.Value);
        }
        // The character is stored by name, so renaming an enum member loses the saved choice.
        PlayerPrefs.SetString(ACTIVE_CHARACTER, GameManager.Instance.ActiveCharacter.ToString());
        PlayerPrefs.Save();
    }

    public static void LoadCharacterData()
    {
        foreach (var info in GameManager.Instance.playableCharacterInfos)
        {
            // For a character named X, the keys are X/IsOwned, X/ActiveSkin and X/skin/IsOwned.
            // Booleans are stored as 1 or 0.
            info.isOwned = PlayerPrefs.GetInt(info.name + "/IsOwned", info.isOwned ? 1 : 0) == 1;
            info.ActiveSkin = PlayerPrefs.GetString(info.name + "/ActiveSkin", info.ActiveSkin);
            foreach (var skinInfo in info.skinInfos)
            {
                // Skin keys include the character's name, so skins with the same name on two
                // characters stay apart.
                skinInfo.isOwned = PlayerPrefs.GetInt(info.name + "/" + skinInfo.skin + "/IsOwned", skinInfo.isOwned ? 1 : 0) == 1;
            }
        }
    }

    public static void SaveCharacterData()
    {
        foreach (var info in GameManager.Instance.playableCharacterInfos)
        {
            PlayerPrefs.SetInt(info.name + "/IsOwned", info.isOwned ? 1 : 0);
            PlayerPrefs.SetString(info.name + "/ActiveSkin", info.ActiveSkin);
            foreach (var skinInfo in info.skinInfos)
            {
                PlayerPrefs.SetInt(info.name + "/" + skinInfo.skin + "/IsOwned", skinInfo.isOwned ? 1 : 0);
            }
        }
        PlayerPrefs.Save();
    }

    /// <summary>
    /// The coins, high score and lifetime totals, by key.
    /// </summary>
    private static (string, ReactiveProperty<int>)[] GamePlayValues()
    {
        var observer = GamePlayObserver.Instance;
        // Load and save share this one list, so a counter added here is saved and loaded under the
        // same key.
        return new[]
        {
            ("Coins", observer.Coins),
            ("HighScore", observer.HighScore),
            ("TotalCoinsCollected", observer.TotalCoinsCollected),
            ("TotalOwnedCostumeCount", observer.TotalOwnedCostumeCount),
            ("TotalInGameTime", observer.TotalInGameTime),
            ("TotalUnderwaterCurrentUsageCount", observer.TotalUnderwaterCurrentUsageCount),
            ("TotalCoinsCollectedUsingMagnet", observer.TotalCoinsCollectedUsingMagnet),
        };
    }
}
