using I2.Loc;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Language buttons (CustomSetLanguage with a CheckIconController, children of this menu) and a
/// pair of step buttons for each of the music and effects volumes; every change is saved.
/// </summary>
public class OptionsMenuController : MenuBase
{
    private const float VOLUME_STEP = 25f;

    [Space]
    [SerializeField]
    private TextMeshProUGUI musicVolumeText;

    [SerializeField]
    private TextMeshProUGUI effectsVolumeText;

    private static OptionsMenuController instance;

    public static OptionsMenuController Instance => instance;

    public OptionsMenuController()
    {
        Menu = Menu.Options;
    }

    private void Awake()
    {
        if (instance)
        {
            return;
        }
        instance = this;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        ShowVolumes();
    }

    /// <summary>
    /// Called once the language of the tapped button is applied.
    /// </summary>
    public void ChangeCheckImage(Image checkImage)
    {
        SoundFxManager.Instance.PlayButtonTap();

        foreach (var image in GetComponentsInChildren<CheckIconController>(true).Select(x => x.GetComponent<Image>()))
        {
            image.enabled = image == checkImage;
        }

        // The achievement slots are filled by code, so they are refilled in the new language.
        if (AchievementsController.Instance)
        {
            AchievementsController.Instance.SetCurrentLanguageTermAndSpriteForAchievements();
        }

        GamePlayObserver.Instance.CurrentLanguage.Value = LocalizationManager.CurrentLanguage;
        SaveManager.SaveSettings();
    }

    public void OnBackButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();

        MenuManager.Instance.DeactivateMenu();
    }

    public void OnMusicUpButtonTapped()
    {
        StepVolume(true, VOLUME_STEP);
    }

    public void OnMusicDownButtonTapped()
    {
        StepVolume(true, -VOLUME_STEP);
    }

    public void OnEffectsUpButtonTapped()
    {
        StepVolume(false, VOLUME_STEP);
    }

    public void OnEffectsDownButtonTapped()
    {
        StepVolume(false, -VOLUME_STEP);
    }

    /// <summary>
    /// Volumes are percentages from 0 to 100.
    /// </summary>
    private void StepVolume(bool isMusic, float step)
    {
        SoundFxManager.Instance.PlayButtonTap();

        var audioManager = AudioManager.Instance;
        if (isMusic)
        {
            audioManager.SoundTrackVolume = Mathf.Clamp(Mathf.Round(audioManager.SoundTrackVolume) + step, 0f, 100f);
        }
        else
        {
            audioManager.SfxVolume = Mathf.Clamp(Mathf.Round(audioManager.SfxVolume) + step, 0f, 100f);
        }

        ShowVolumes();
        SaveManager.SaveSettings();
    }

    private void ShowVolumes()
    {
        musicVolumeText.text = Mathf.RoundToInt(AudioManager.Instance.SoundTrackVolume).ToString();
        effectsVolumeText.text = Mathf.RoundToInt(AudioManager.Instance.SfxVolume).ToString();
    }
}
