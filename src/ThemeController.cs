/*
 * Chooses the scenery and music theme for a run and changes it as the player travels. Initialize
 * picks a random Istanbul variant without a fade. After that, each time the distance since the
 * last change reaches a random 500 to 999, Update draws one of the four other themes without
 * repeats; once all four are used it refills them and steps to the next Istanbul variant. SetTheme
 * finds the matching ThemeInfoAsset, gives its prefabs and spawn data to the spawners and the
 * soundtrack manager, and cross-fades each sprite renderer group to the theme's sprite.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public enum Theme
{
    Istanbul,
    IstanbulEvening,
    IstanbulNight,
    IstanbulWinter,
    Islands,
    Jungle,
    Pirates,
    SciFi
}

public enum SpriteRenderersOwner
{
    Clouds = 0,
    WaterSurface1 = 5,
    WaterSurface2 = 6,
    WaterSurface3 = 7,
    Underwater = 10,
    BackgroundGradient = 15,
    UnderwaterBackgroundGradient = 20
}

public class ThemeController : CustomMonoBehaviour
{
    private static ThemeController instance;
    public static ThemeController Instance
    {
        get { return instance; }
    }

    public Theme CurrentTheme { get; set; }

    [Space, Reorderable, SerializeField]
    private List<ThemeInfoAsset> themeInfos;

    [Header("References:"), SerializeField, Reorderable]
    private List<SpriteRenderersInfo> spriteRenderersInfos;
    [Space, SerializeField]
    private AboveWaterBackgroundSpawnerController abovewaterBackground;
    [SerializeField]
    private AboveWaterStructureSpawner aboveWaterStructure;
    [SerializeField]
    private ShipSpawnerController shipSpawnerController;
    [SerializeField]
    private UnderWaterBackgroundSpawner underwaterBackground;
    [SerializeField]
    private UnderWaterBackgroundSpawner underwaterBackgroundFar;
    [SerializeField]
    private UnderWaterBackgroundSpawner underwaterForeground;
    [SerializeField]
    private ObstacleManager obstacleManager;
    [SerializeField]
    private GroundObstacleSpawner groundObstacleSpawner;
    [SerializeField]
    private ScrollAnimationControllerSciFi underwaterBackgroundSciFi;

    private int themeIndex = 0;
    /// <summary>
    /// Read only by CycleTheme: the Istanbul variants, then the other themes, in a fixed order.
    /// </summary>
    private Theme[] themesToBeCycled = new Theme[]
    {
        Theme.Istanbul,
        Theme.IstanbulEvening,
        Theme.IstanbulNight,
        Theme.IstanbulEvening,
        Theme.IstanbulWinter,
        Theme.Jungle,
        Theme.Islands,
        Theme.Pirates,
        Theme.SciFi
    };

    /// <summary>
    /// IstanbulEvening appears twice, so stepping through gives day, evening, night, evening,
    /// winter.
    /// </summary>
    private Theme[] istanbulThemes = new Theme[]
    {
        Theme.Istanbul,
        Theme.IstanbulEvening,
        Theme.IstanbulNight,
        Theme.IstanbulEvening,
        Theme.IstanbulWinter
    };

    private Theme[] otherThemes = new Theme[]
    {
        Theme.Jungle,
        Theme.Islands,
        Theme.Pirates,
        Theme.SciFi
    };

    /// <summary>
    /// Other themes not yet shown in the current round; they are drawn without replacement.
    /// </summary>
    private List<Theme> availableOtherThemesList;
    private int istanbulThemeIndex;

    /// <summary>
    /// Distance travelled at the last theme change; Update measures the next change from here.
    /// </summary>
    private double latestPosition;
    private double themeChangeDistance;

    private ThemeInfoAsset themeInfoAsset;
    public ThemeInfoAsset ThemeInfoAsset
    {
        get
        {
            return themeInfoAsset;
        }
    }

    private Color transparentColor = new Color(1, 1, 1, 0);
    private Color opaqueColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// One group of sprite renderers per owner; spriteToSwitch and coroutine are runtime state that
    /// Unity doesn't save.
    /// </summary>
    [Serializable]
    public class SpriteRenderersInfo
    {
        public SpriteRenderersOwner owner;
        [Space, Reorderable]
        public List<SpriteRenderer> spriteRenderers;
        [NonSerialized]
        public Sprite spriteToSwitch;
        [NonSerialized]
        public Coroutine coroutine;
    }

    private void Awake()
    {
        // Only the first instance registers; a later one returns before building its theme list.
        if (instance)
        {
            return;
        }

        instance = this;

        // Starts full, so the first change by distance draws from all four other themes.
        availableOtherThemesList = new List<Theme>(otherThemes.Length);
        FillTheAvailableOtherThemesList();
    }

    private void Update()
    {
        if (GameManager.Instance.CurrentGameState.Value == GameState.InGame)
        {
            var diff = GamePlayObserver.Instance.DistanceTravelled.Value - latestPosition;
            // Before Initialize, themeChangeDistance is 0 and any distance starts a change.
            if (diff >= themeChangeDistance)
            {
                RandomizeThemeChangeDistance();
                
                latestPosition = GamePlayObserver.Instance.DistanceTravelled.Value;
                
                var availableOtherThemesCount = availableOtherThemesList.Count;
                // From a full list the pattern is an Istanbul variant, the four others in random
                // order, then the next variant, e.g. IstanbulNight, Pirates, Jungle, SciFi,
                // Islands, IstanbulEvening.
                if (availableOtherThemesCount > 0)
                {
                    // The integer Range excludes its maximum, so the index stays inside the list.
                    int availableOtherThemeIndex = UnityEngine.Random.Range(0, availableOtherThemesCount);
                    var theme = availableOtherThemesList[availableOtherThemeIndex];
                    availableOtherThemesList.Remove(theme);
                    SetTheme(theme);
                }
                else
                {
                    FillTheAvailableOtherThemesList();

                    ++istanbulThemeIndex;
                    // Wraps from the last slot back to 0: index 4 becomes 5, then 0.
                    istanbulThemeIndex %= istanbulThemes.Length;
                    var theme = istanbulThemes[istanbulThemeIndex];
                    SetTheme(theme);
                }
            }
        }
    }

    /// <summary>
    /// Must run before play so Update has a distance to compare against; counting starts from
    /// distance 0 and the first theme shows without fading.
    /// </summary>
    public void Initialize()
    {
        RandomizeThemeChangeDistance();

        latestPosition = 0;

        // Any of the five slots, 0 to 4.
        istanbulThemeIndex = UnityEngine.Random.Range(0, istanbulThemes.Length);
        var theme = istanbulThemes[istanbulThemeIndex];
        SetTheme(theme, true);
    }

    private void RandomizeThemeChangeDistance()
    {
        // The integer Range excludes its maximum, giving a whole number from 500 to 999.
        themeChangeDistance = UnityEngine.Random.Range(500, 1000);
    }

    private void FillTheAvailableOtherThemesList()
    {
        availableOtherThemesList.Clear();
        availableOtherThemesList.AddRange(otherThemes);
    }

    public void SetTheme(Theme theme, bool noFade = false)
    {
        CurrentTheme = theme;

        // themeInfos needs an asset for this theme, since Find returns null and the following
        // lines dereference the result.
        themeInfoAsset = themeInfos.Find(x => x.theme == theme);
        
        abovewaterBackground.spawnedObjectWidthFactor = themeInfoAsset.abovewaterBackgroundWidthFactor;
        abovewaterBackground.SetTheme(themeInfoAsset.abovewaterBackgroundPrefabs);

        underwaterBackground.SetTheme(themeInfoAsset.underwaterBackgroundPrefabs);
        underwaterBackgroundFar.SetTheme(themeInfoAsset.underwaterBackgroundFarPrefabs);
        underwaterForeground.SetTheme(themeInfoAsset.underwaterBackgroundForegroundPrefabs);

        aboveWaterStructure.spawnInfoAsset = themeInfoAsset.abovewaterBackgroundStructures;
        shipSpawnerController.spawnInfoAsset = themeInfoAsset.ships;
        obstacleManager.spawnInfoAsset = themeInfoAsset.obstacles;
        groundObstacleSpawner.spawnInfoAsset = themeInfoAsset.groundObstacles;

        SoundTrackManager.Instance.inGameSoundTracks = themeInfoAsset.soundTracks;

        // Sprites are only stored here for StartCrossFadeColorCoroutines to read below, so these
        // lines must come first; each owner needs an entry in spriteRenderersInfos.
        GetSpriteRenderersInfo(SpriteRenderersOwner.Clouds).spriteToSwitch = themeInfoAsset.clouds;
        GetSpriteRenderersInfo(SpriteRenderersOwner.WaterSurface1).spriteToSwitch = themeInfoAsset.waterSurface1;
        GetSpriteRenderersInfo(SpriteRenderersOwner.WaterSurface2).spriteToSwitch = themeInfoAsset.waterSurface2;
        GetSpriteRenderersInfo(SpriteRenderersOwner.WaterSurface3).spriteToSwitch = themeInfoAsset.waterSurface3;
        GetSpriteRenderersInfo(SpriteRenderersOwner.Underwater).spriteToSwitch = themeInfoAsset.underwater;
        GetSpriteRenderersInfo(SpriteRenderersOwner.BackgroundGradient).spriteToSwitch = themeInfoAsset.backgroundGradient;
        GetSpriteRenderersInfo(SpriteRenderersOwner.UnderwaterBackgroundGradient).spriteToSwitch = themeInfoAsset.underwaterBackgroundGradient;

        // FinalSpeed 9 gives 18 / 9 * 2.5 = 5 seconds; noFade makes it 0.
        var transitionDuration = noFade ? 0 : ( 18 / GameSceneController.Instance.FinalSpeed.Value) * 2.5f;
        StartCrossFadeColorCoroutines(transitionDuration);

        if (CurrentTheme == Theme.SciFi)
        {
            underwaterBackgroundSciFi.Activate(noFade);
        }
        else
        {
            underwaterBackgroundSciFi.Deactivate(noFade);
        }
    }

    public void CycleTheme()
    {
        // Pre-increment: the first call from index 0 shows themesToBeCycled[1], IstanbulEvening.
        // This index is separate from Update's, and the change is instant.
        SetTheme(themesToBeCycled[++themeIndex % themesToBeCycled.Length], true);
    }

    /// <summary>
    /// Returns the first group whose owner matches, or null when none does.
    /// </summary>
    private SpriteRenderersInfo GetSpriteRenderersInfo(SpriteRenderersOwner owner)
    {
        return spriteRenderersInfos.Find(x => x.owner == owner);
    }

    private void StartCrossFadeColorCoroutines(float transitionDuration)
    {
        foreach (var spriteRenderersInfo in spriteRenderersInfos)
        {
            spriteRenderersInfo.coroutine.StopCoroutine(this);
            // The coroutine is kept on the group so the next SetTheme can reach it.
            spriteRenderersInfo.coroutine = StartCoroutine(CrossFadeColorCoroutine(spriteRenderersInfo.spriteRenderers, spriteRenderersInfo.spriteToSwitch, transitionDuration));
        }
    }

    /// <summary>
    /// Works on two renderers per group, one shown and one idle, that swap roles on each fade; it
    /// needs at least one of them active.
    /// </summary>
    private IEnumerator CrossFadeColorCoroutine(List<SpriteRenderer> spriteRenderers, Sprite spriteToSwitch, float duration)
    {
        // A fade stopped halfway leaves both renderers active: the more opaque one fades out.
        var sourceSpriteRenderer = spriteRenderers.Where(x => x.gameObject.activeSelf).OrderByDescending(x => x.color.a).First();
        // The first renderer that isn't the source; with two per group, this is the idle one.
        var targetSpriteRenderer = spriteRenderers.Find(x => x != sourceSpriteRenderer);
        targetSpriteRenderer.gameObject.SetActive(true);
        targetSpriteRenderer.sprite = spriteToSwitch;
        yield return LerpCoroutine(t =>
        {
            sourceSpriteRenderer.color = Color.Lerp(opaqueColor, transparentColor, t);
            targetSpriteRenderer.color = Color.Lerp(transparentColor, opaqueColor, t);
        },
        null, null, false, duration);
        // Only the target stays active, so the next call picks it as the source.
        sourceSpriteRenderer.gameObject.SetActive(false);
    }
}
