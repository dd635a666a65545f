/*
 * Checks the options menu, settings restored after a restart, mixer decibels, the localization
 * library's language buttons, dropdowns and parameters, the culture switch, script terms in both
 * languages, and the FPS display. Several tests build bare components with Make and call them
 * directly instead of going through menus. They then read results from LocalizationManager,
 * component fields or the screen dump, and read private fields by reflection through Field.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

public class OptionsAndLocalizationTests : GameTest
{
    class GlobalCoins : RegisterGlobalParameters
    {
        /// <summary>
        /// Answers only the coins parameter, always with "9"; any other name gets null.
        /// </summary>
        public override string GetParameterValue(string name) => name == "coins" ? "9" : null;
    }

    /// <summary>
    /// Adds the component to the given object, or to a new object named Test when none is given.
    /// </summary>
    static T Make<T>(GameObject go = null) where T : Component => (go ? go : new GameObject("Test")).AddComponent<T>();

    /// <summary>
    /// Reads a private instance field by name; a wrong name makes GetField return null and the call
    /// throw.
    /// </summary>
    static object Field(object target, string name) =>
        target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

    /// <summary>
    /// Finds the language's check icon by its CustomSetLanguage, inactive icons included; the
    /// language counts as checked when that icon's Image is enabled. Single throws unless exactly
    /// one icon matches.
    /// </summary>
    static bool Checked(string language) => GameManager.Instance.GetComponentsInChildren<CheckIconController>(true)
        .Single(c => c.GetComponent<CustomSetLanguage>()._Language == language).GetComponent<Image>().enabled;

    [Fact]
    public void OptionsMenuSwitchesLanguageAndVolumesThenCloses()
    {
        GamePlayObserver.Instance.Coins.Value = 1000;
        Run("tap OptionsButton", "wait 1");
        Assert.True(Checked("English"));
        // Volumes move in steps of 25: one music step takes 100 to 75, and two effects steps take
        // 100 to 50.
        Run("tap TurkishButton", "wait 1", "tap MusicDownButton", "tap EffectsDownButton", "tap EffectsDownButton", "wait 1");
        var screen = Screen;
        Assert.Contains("Title: Ayarlar", screen);
        Assert.Contains("MusicVolumeText: 75", screen);
        Assert.Contains("EffectsVolumeText: 50", screen);
        Assert.True(Checked("Turkish"));
        Assert.False(Checked("English"));
        Assert.Equal(75f, AudioManager.Instance.SoundTrackVolume, 2);
        Assert.Equal(50f, AudioManager.Instance.SfxVolume, 2);

        Run("tap BackButton", "wait 1");
        screen = Screen;
        Assert.DoesNotContain("OptionsMenu", screen);
        Assert.Contains("[PlayButton] Oyna", screen);
        Run("tap AchievementsButton", "wait 2");
        Assert.Contains("Tek oyunda 1.000 altın topla", Screen);
        Run("tap BackButton", "wait 2", "tap ShopButton", "wait 1", "tap CharacterItem", "wait 1", "tap ActionButton", "wait 1");
        screen = Screen;
        Assert.Contains("Emin misin?", screen);
        Assert.Contains("[YesButton] Evet", screen);
    }

    [Fact]
    public void SettingsAreSavedAndComeBackAfterARestartWithVolumesKeptInRange()
    {
        // Music up from 100 stays at 100, and five effects steps down from 100 stop at 0 instead
        // of -25.
        Run("tap OptionsButton", "wait 1", "tap TurkishButton", "tap MusicUpButton", "tap EffectsDownButton",
            "tap EffectsDownButton", "tap EffectsDownButton", "tap EffectsDownButton", "tap EffectsDownButton", "wait 1");
        Assert.Contains("MusicVolumeText: 100", Screen);
        Assert.Contains("EffectsVolumeText: 0", Screen);

        Restart();
        Assert.Equal("Turkish", LocalizationManager.CurrentLanguage);
        Assert.Contains("[PlayButton] Oyna", Screen);
        Assert.Equal(100f, AudioManager.Instance.SoundTrackVolume, 2);
        Assert.Equal(0f, AudioManager.Instance.SfxVolume, 2);
        Run("tap OptionsButton", "wait 1");
        Assert.True(Checked("Turkish"));
        Assert.False(Checked("English"));
        Run("tap EnglishButton", "wait 1");
        Assert.Contains("Title: Options", Screen);
        Assert.True(Checked("English"));
    }

    [Theory]
    [InlineData(50f, -6.0206f)]
    [InlineData(0f, -144f)]
    public void AudioManagerSendsPercentToTheMixerInDecibels(float percent, float decibels)
    {
        var mixer = (AudioMixer)Field(AudioManager.Instance, "audioMixer");
        AudioManager.Instance.SfxVolume = percent;
        AudioManager.Instance.SoundTrackVolume = 100 - percent;
        mixer.GetFloat("SfxVolume", out float db);
        Assert.Equal(decibels, db, 3);
        Assert.Equal(percent, AudioManager.Instance.SfxVolume, 3);
        Assert.Equal(100 - percent, AudioManager.Instance.SoundTrackVolume, 3);
    }

    [Fact]
    public void SetLanguageButtonsSwitchOnlyToKnownLanguages()
    {
        var set = Make<SetLanguage>();
        // An unknown language is ignored, and English stays current.
        set._Language = "Klingon";
        set.ApplyLanguage();
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        set._Language = "Turkish";
        set.ApplyLanguage();
        Assert.Equal("Turkish", LocalizationManager.CurrentLanguage);
        Assert.Contains("[PlayButton] Oyna", Screen);

        var custom = Make<CustomSetLanguage>();
        int changed = 0;
        custom.LanguageChanged += () => changed++;
        custom._Language = "Klingon";
        custom.ApplyLanguage();
        // LanguageChanged fires only for a switch that happened: Klingon leaves Turkish with the
        // count at 0, and English raises it to 1.
        Assert.Equal(("Turkish", 0), (LocalizationManager.CurrentLanguage, changed));
        custom._Language = "English";
        custom.ApplyLanguage();
        Assert.Equal(("English", 1), (LocalizationManager.CurrentLanguage, changed));
        Assert.Contains("[PlayButton] Play", Screen);
    }

    [Fact]
    public void LanguageDropdownListsSelectsAndSetsTheLanguage()
    {
        LocalizationManager.CurrentLanguage = "Turkish";
        var dropdown = Make<Dropdown>();
        // Adding the controller fills the options with the known languages and selects the current
        // one, Turkish at index 1. Choosing index 0 switches the language.
        Make<SetLanguageDropdown>(dropdown.gameObject);
        Assert.Equal(new[] { "English", "Turkish" }, dropdown.options.Select(o => o.text));
        Assert.Equal(1, dropdown.value);
        dropdown.value = 0;
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
        dropdown.gameObject.SetActive(false);
        LocalizationManager.CurrentLanguage = "Turkish";
        // Re-enabling the object selects the now current language again, index 1, and leaves it
        // current.
        dropdown.gameObject.SetActive(true);
        Assert.Equal(1, dropdown.value);
        Assert.Equal("Turkish", LocalizationManager.CurrentLanguage);
    }

    [Fact]
    public void LocalizeDropdownTranslatesItsTermsAgainOnEachLanguageChange()
    {
        var dropdown = Make<Dropdown>();
        dropdown.options.Add(new Dropdown.OptionData("editor"));
        Make<LocalizeDropdown>(dropdown.gameObject)._Terms = new List<string> { "UI/PromptDialog/Yes", "UI/PromptDialog/No" };
        Run("wait 1");
        Assert.Equal(new[] { "Yes", "No" }, dropdown.options.Select(o => o.text));
        // The options are translated again as soon as the language changes, with no wait.
        LocalizationManager.CurrentLanguage = "Turkish";
        Assert.Equal(new[] { "Evet", "Hayır" }, dropdown.options.Select(o => o.text));
    }

    [Fact]
    public void ParametersComeFromTheLocalManagerThenTheGlobalOnes()
    {
        var text = Make<TextMeshProUGUI>();
        var local = Make<LocalizationParamsManager>(text.gameObject);
        Make<Localize>(text.gameObject).SetTerm("UI/GameOverPromptDialog/PromptText");
        // With no value for coins, the placeholder stays in the text.
        Assert.Equal("Continue for {[coins]} coins?", text.text);

        // A global source fills it at once. A local value then wins, and setting coins again
        // replaces the entry instead of adding one.
        var global = Make<GlobalCoins>();
        Assert.Equal("Continue for 9 coins?", text.text);
        local.SetParameterValue("coins", "5");
        Assert.Equal("Continue for 5 coins?", text.text);
        local.SetParameterValue("coins", "7");
        Assert.Single(local._Params);
        LocalizationManager.CurrentLanguage = "Turkish";
        Assert.Equal("7 altınla devam etmek ister misin?", text.text);

        // A LocalizedString turned into text takes the global value, and loses it once that
        // source's object is inactive.
        LocalizedString prompt = "UI/ScoreMenu/RewardPrompt";
        Assert.Equal("9 ekstra altın kazandın!", (string)prompt);
        global.gameObject.SetActive(false);
        Assert.Equal("{[coins]} ekstra altın kazandın!", (string)prompt);
    }

    [Fact]
    public void CultureFollowsTheLanguageUntilTheEngineResets()
    {
        var before = CultureInfo.CurrentCulture.Name;
        // The culture follows the language, en-US for English and tr-TR for Turkish. Booting again
        // resets the engine, restoring the culture from before the test and English.
        Make<AutoChangeCultureInfo>();
        Run("wait 1");
        Assert.Equal("en-US", CultureInfo.CurrentCulture.Name);
        LocalizationManager.CurrentLanguage = "Turkish";
        Assert.Equal("tr-TR", CultureInfo.CurrentCulture.Name);
        Boot();
        Assert.Equal(before, CultureInfo.CurrentCulture.Name);
        Assert.Equal("English", LocalizationManager.CurrentLanguage);
    }

    [Fact]
    public void EveryScriptTermHasATextInEachLanguage()
    {
        // Collects the static term properties of ScriptLocalization and its nested types; the
        // assertion message names any term left empty in a language.
        var terms = typeof(ScriptLocalization).GetNestedTypes().SelectMany(t => t.GetProperties())
            .Concat(typeof(ScriptLocalization).GetProperties()).ToList();
        foreach (var language in new[] { "English", "Turkish" })
        {
            LocalizationManager.CurrentLanguage = language;
            Assert.All(terms, p => Assert.False(string.IsNullOrEmpty((string)p.GetValue(null)), p.DeclaringType.Name + "." + p.Name));
        }
        Assert.Equal("Ayarlar", ScriptLocalization.OptionsMenu.Options);
        Assert.Equal("Onuncu Saat", ScriptLocalization.AchievementsTitle._10thHour);
    }

    [Fact]
    public void FpsDisplayAveragesFramesWhileOnAndDropsItsSamplesWhenOff()
    {
        var fps = FpsDisplayController.Instance;
        Assert.True(fps.ShowFPS);
        Assert.Contains("gui: " + 60f.ToString("F1"), Screen);
        var samples = (Queue<float>)Field(fps, "queue");
        // Turning the display off empties its sample queue and hides its line. One second of play
        // then refills the queue with 60 samples.
        fps.ShowFPS = false;
        Run("wait 0.1");
        Assert.Empty(samples);
        Assert.DoesNotContain("gui:", Screen);
        fps.ShowFPS = true;
        Run("tap PlayButton", "wait 1");
        Assert.Equal(60, samples.Count);
        Assert.Contains("gui: " + 60f.ToString("F1"), Screen);
    }
}
