/*
 * Drives whole runs through the host's command script and checks them from outside. Each test
 * starts a run, advances frames with tap, hold, release and wait commands, then inspects scene
 * objects, singletons and the Screen text dump. Watch is the core: it hooks a per-frame callback
 * onto Engine.Updated and swaps Console.Error for a buffer, so any error the engine writes during
 * the commands fails the test. StartRun and Play build on Watch, and Live gathers active
 * components from every root so callbacks can sample spawned objects frame by frame. Several tests
 * set singletons' values directly to skip ahead or force a case before letting frames run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// A run (Play, swimming, the world, coins, themes) driven through the host's scenes.
public class RunTests : GameTest
{
    // Runs host commands, calling look after each frame's Updates; fails on any exception the engine logged.
    void Watch(Action look, params string[] commands)
    {
        // The old error writer is kept so the finally block can restore it even when a command
        // throws; otherwise output from later tests would keep landing in this buffer.
        var old = Console.Error;
        var log = new StringWriter();
        Console.SetError(log);
        Engine.Updated += look;
        // The callback is unsubscribed before the error writer is restored, so look never runs
        // during a later Watch or Play.
        try { Run(commands); } finally { Engine.Updated -= look; Console.SetError(old); }
        // Any text written to the error stream during the commands makes this comparison fail, and
        // the message shows what was logged.
        Assert.Equal("", log.ToString());
    }

    void Play(params string[] commands) => Watch(null, commands);

    // Past the countdown and the speed ramp; the swimmer takes no damage.
    void StartRun()
    {
        Play("tap PlayButton", "wait 5.5");
        // Damage is switched off once the run is live, so obstacles met during the test's later
        // waits cannot end it.
        Player.IsDamageEnabled.SetState(false, CallReason.None);
    }

    /// <summary>
    /// Every root is searched, and only components whose GameObject is active in the hierarchy are
    /// kept, so switched-off pooled objects are left out.
    /// </summary>
    static List<T> Live<T>() where T : Component =>
        Engine.Roots.SelectMany(r => r.GetComponentsInChildren<T>()).Where(c => c.gameObject.activeInHierarchy).ToList();

    /// <summary>
    /// Inactive children are included and then filtered on the gradient's own active flag; the
    /// tests expect two during a crossfade and one once a theme has settled.
    /// </summary>
    static List<SpriteRenderer> Skies => ThemeController.Instance.GetComponentsInChildren<SpriteRenderer>(true)
        .Where(r => r.name.StartsWith("BackgroundGradient") && r.gameObject.activeSelf).ToList();

    [Fact]
    public void PlayFadesIntoACountedRunThatSpeedsUp()
    {
        // The character and skin are chosen before Play so the screen dump's player line can be
        // checked at the end.
        GameManager.Instance.ActiveCharacter = PlayableCharacter.Deniz;
        GameManager.Instance.playableCharacterInfos[1].ActiveSkin = "01";
        var canvas = GameManager.Instance.transform.Find("Canvas");
        var curtain = canvas.Find("Fade/Curtain").GetComponent<Image>();
        var countText = canvas.Find("CountDown/CountDownText").GetComponent<TextMeshProUGUI>();
        Play("tap PlayButton", "wait 0.3");
        Assert.True(curtain.enabled && curtain.color.a > 0.4f);

        var counts = new List<string>();
        var speeds = new List<float>();
        Watch(() =>
        {
            // A count is recorded only when the shown text changes, so a number held over many
            // frames appears once and the list reads 3, 2, 1.
            if (countText.gameObject.activeInHierarchy && (counts.Count == 0 || counts[^1] != countText.text)) counts.Add(countText.text);
            // Speed is sampled from the first frame the game scene controller exists, so speeds[0]
            // is taken before the ramp starts.
            if (GameSceneController.Instance) speeds.Add(GameSceneController.Instance.Speed.Value);
            // No StartRun is used here, so damage is switched off on every frame once a player
            // exists.
            if (GameManager.Instance.PlayerInfo != null) Player.IsDamageEnabled.SetState(false, CallReason.None);
        }, "wait 15");

        Assert.Equal((GameManager.GAME_SCENE, GameState.InGame), (SceneManager.GetActiveScene().name, GameManager.Instance.CurrentGameState.Value));
        Assert.Equal(new[] { "3", "2", "1" }, counts);
        // The first sample is zero, some sample lies mid-ramp, and the last falls in a narrow
        // band, so the ramp both ran and levelled off.
        Assert.Equal(0f, speeds[0]);
        Assert.Contains(speeds, s => s > 1 && s < 9);
        Assert.InRange(speeds[^1], 10.3f, 10.7f);
        Assert.True(ObstacleManager.Instance.spawnDistance < 20 && GroundObstacleSpawner.Instance.spawnDistance < 35);

        var stats = GamePlayObserver.Instance;
        Assert.True(stats.DistanceTravelled.Value > 90);
        // No multiplier is set, so the score grows one to one with distance, to six decimal
        // places.
        Assert.Equal(stats.DistanceTravelled.Value, stats.Score.Value, 6);
        Assert.InRange(stats.TotalInGameTime.Value, 10, 11); // InGame from the countdown's end
        var screen = Screen;
        Assert.Contains("player: Deniz (skin 01)", screen);
        Assert.Contains("ScoreText: " + (int)stats.Score.Value, screen);
        Assert.Contains("CoinsText: 0", screen);
        // Splitting on the heart marker and subtracting one counts how often it occurs: three
        // hearts are shown.
        Assert.Equal(3, screen.Split("Heart: <3").Length - 1);
    }

    [Fact]
    public void HoldSwimsUpThroughTheSurfaceAndReleaseSinks()
    {
        StartRun();
        var player = Player;
        var water = player.PlayerWaterSplashEffectController.IsPlayerOutsideOfTheWater;
        int jumps = 0;
        // The animator's Jump trigger handler is replaced with a counter, so each firing of the
        // jump animation is counted.
        player.GetComponentInChildren<Animator>().runtimeAnimatorController.triggers["Jump"] = _ => jumps++;
        // min and max start beyond any reachable height, so the first frame sets both.
        float startY = player.transform.position.y, min = 99, max = -99;
        var outside = new List<bool> { water.Value };
        bool splashed = false;
        Action look = () =>
        {
            min = Mathf.Min(min, player.transform.position.y);
            max = Mathf.Max(max, player.transform.position.y);
            // Only changes are appended, so outside becomes the sequence of inside/outside
            // transitions.
            if (outside[^1] != water.Value) outside.Add(water.Value);
            // A live splash effect at the surface height of 2.5 counts as the splash of crossing
            // the surface.
            splashed |= Live<WaterSplashEffectController>().Any(s => Mathf.Abs(s.transform.position.y - 2.5f) < 0.01f);
        };
        Watch(look, "hold", "wait 0.5");
        Assert.True(player.transform.position.y > startY + 1);
        // With the first Watch this makes two seconds of holding; the swimmer is then released and
        // given three seconds to sink.
        Watch(look, "wait 1.5", "release", "wait 3");

        // One continuous hold fires the jump animation exactly once.
        Assert.Equal(1, jumps);
        // The peak must clear the surface at 2.5 without passing 5, the same ceiling that is
        // checked at the end.
        Assert.True(max > 2.5f && max <= 5f);
        Assert.True(min > -5.1f); // put back on the physics step after it passes the bottom
        // After the release the swimmer rests at the ground height of -5, to two decimals.
        Assert.Equal(-5f, player.transform.position.y, 2);
        // The first transitions must be inside, out through the surface, and back in; whatever
        // follows, the last state must be inside.
        Assert.Equal(new[] { false, true, false }, outside.Take(3));
        Assert.False(outside[^1]);
        Assert.True(splashed);
        // The body is placed far above the ceiling, and after a short wait its height must be
        // clamped back near 5.
        player.Body.position = new Vector2(player.Body.position.x, 9);
        Play("wait 0.05");
        Assert.Equal(5, player.transform.position.y, 0.2f);
    }

    [Fact]
    public void TheWorldScrollsLeftWithTheSpeedAndIsRecycledIntoItsPools()
    {
        StartRun();
        // Half the camera width: -edge and edge serve as the left and right screen borders in the
        // checks below.
        float edge = CameraHelper.CameraWidth / 2f;
        // The host's limits: ground -5, under water -4.6 to 2, the surface 2.5.
        bool Placed(ObstacleController o, Bounds b) => o.transform.parent.name == "GroundObstacleSpawner" ? b.min.y <= -4.99f && b.max.y > -5
            : o.SpawnLocation == SpawnLocation.WaterSurface ? Mathf.Abs(b.center.y - 2.5f) < 0.01f
            : o.SpawnLocation == SpawnLocation.AboveWater ? b.min.y >= 2.5f
            : o.SpawnLocation == SpawnLocation.BottomUnderWater ? Mathf.Abs(b.min.y + 4.6f) < 0.01f
            : b.min.y >= -4.61f && b.max.y <= 2.01f;
        // seen collects the parent names of everything scrolled, last holds each scrollable's x
        // from the previous frame, and gone holds objects that left, so a later reappearance
        // counts as reuse.
        var seen = new HashSet<string>();
        var last = new Dictionary<ScrollableBase, float>();
        var gone = new HashSet<GameObject>();
        var wrong = new List<string>();
        int reused = 0;
        bool horn = false;
        Watch(() =>
        {
            // Only scrollables with an Owner are checked, because the Owner supplies the speed for
            // the per-frame distance check.
            var live = Live<ScrollableBase>().Where(s => s.Owner != null).ToList();
            foreach (var s in live)
            {
                float x = s.transform.localPosition.x;
                seen.Add(s.transform.parent ? s.transform.parent.name : "");
                // A new entry, or an x that jumped right, means the object was just placed
                // (spawned or reused), so its placement is checked instead of its speed.
                if (!last.TryGetValue(s, out var was) || x > was)
                {
                    // An object that earlier left the live set and now reappears has been handed
                    // back out by the pool.
                    if (gone.Remove(s.gameObject)) reused++;
                    if (s is ObstacleController o && !Placed(o, o.SpriteRenderer.bounds)) wrong.Add("placed " + o.name);
                }
                else if (!s.GetComponent<Rigidbody2D>() && x > -edge && Mathf.Abs(was - x - s.Owner.Speed.Value * s.Owner.speedRatio * s.speedRatio * Time.deltaTime) > 1e-3f)
                    wrong.Add("speed " + s.name);
                last[s] = x;
            }
            // Anything tracked last frame but not live now has left. It must have been past the
            // left edge, be switched off, and sit under the ObjectPool root.
            foreach (var s in last.Keys.Where(s => !live.Contains(s)).ToList())
            {
                if (last[s] > -edge) wrong.Add("recycled early");
                // The bare s tests use Unity's destroyed-object check; destroyed objects skip the
                // pool checks and are only dropped from last.
                if (s && (s.gameObject.activeSelf || s.transform.root.name != "ObjectPool")) wrong.Add("not pooled " + s.name);
                if (s) gone.Add(s.gameObject);
                last.Remove(s);
            }
            // Small fish are recorded by type rather than by parent name, under the name their
            // spawner has in the superset check.
            if (Live<SmallFishController>().Any()) seen.Add("SmallFishSpawner");
            // A ship whose child audio source is playing counts as its horn being heard.
            horn |= Live<ShipController>().Any(s => s.GetComponentInChildren<AudioSource>().isPlaying);
        }, "wait 30");

        Assert.Empty(wrong);
        // seen must contain each listed name; other parent names may appear as well.
        Assert.Superset(new HashSet<string> { "AboveWaterBackground", "AboveWaterStructures", "Ships", "ObstacleManager", "GroundObstacleSpawner", "SmallFishSpawner" }, seen);
        Assert.True(horn);
        Assert.True(reused > 0);
        // The above-water background pieces, ordered left to right, must cover the screen from one
        // edge to the other.
        var strip = Live<AboveWaterBackgroundController>().Select(p => p.GetComponent<SpriteRenderer>().bounds).OrderBy(b => b.min.x).ToList();
        Assert.True(strip[0].min.x <= -edge && strip[^1].max.x >= edge - 0.1f);
        // Each piece must start no later than the previous piece's right end and no earlier than
        // 98% of its width in, minus 0.01, so there is never a gap. Example: a piece from 0 to 10
        // lets the next one start between 9.79 and 10.
        Assert.All(strip.Zip(strip.Skip(1)), p => Assert.InRange(p.Second.min.x, p.First.min.x + p.First.size.x * 0.98f - 0.01f, p.First.max.x));
    }

    [Fact]
    public void TouchingACoinCountsItWithSparklesAndTheSound()
    {
        StartRun();
        var spawner = CoinSpawnerController.Instance;
        var outside = new List<Bounds>();
        // On every frame, any live coin whose sprite reaches below the spawner's bottom limit or
        // above its top limit is recorded.
        Watch(() => outside.AddRange(Live<CoinCollectibleController>().Select(c => c.GetComponent<SpriteRenderer>().bounds)
            .Where(b => b.min.y < spawner.spawnBottomLimit.position.y || b.max.y > spawner.spawnTopLimit.position.y)), "wait 4");
        Assert.Empty(outside);

        var sfx = GameManager.Instance.transform.Find("Managers/SoundFxManager").GetComponent<AudioSource>();
        // The coin is taken from more than two units ahead of the swimmer, so it has not been
        // collected already.
        var coin = Live<CoinCollectibleController>().First(c => c.transform.position.x > Player.transform.position.x + 2);
        // Neither the effects sound nor a sparkle may be live before the pickup, so what follows
        // is caused by it.
        Assert.False(sfx.isPlaying || Live<SparkleParticleEffectController>().Any());
        // Moving the coin onto the swimmer lets the short wait that follows process the pickup.
        coin.transform.position = Player.transform.position;
        Play("wait 0.05");
        Assert.Equal(1, GamePlayObserver.Instance.CoinsCollectedInSession.Value);
        Assert.Contains("CoinsText: 1", Screen);
        // The collected coin is switched off, which is the state the pool expects.
        Assert.False(coin.gameObject.activeSelf);
        Assert.True(sfx.isPlaying);
        Assert.Single(Live<SparkleParticleEffectController>());
    }

    [Fact]
    public void ThemesChangeWithDistanceAndOthersAreNotRepeatedUntilAllAreUsed()
    {
        StartRun();
        var themes = ThemeController.Instance;
        // The Istanbul variants in the order the run's fifth change is checked against; the first
        // theme of a run must be one of them.
        var istanbul = new[] { Theme.Istanbul, Theme.IstanbulEvening, Theme.IstanbulNight, Theme.IstanbulEvening, Theme.IstanbulWinter };
        var first = themes.CurrentTheme;
        Assert.Contains(first, istanbul);
        Assert.Contains("music: " + first + " Theme", Screen);
        var overlay = Engine.Roots.Single(g => g.name == "SciFiOverlay").GetComponent<SpriteRenderer>();
        var picked = new List<Theme>();
        // Five distance jumps of 1000 each cause five theme changes. Each is checked mid-crossfade
        // after 0.5 s and again after 5 s, once it has settled.
        for (int i = 0; i < 5; i++)
        {
            GamePlayObserver.Instance.DistanceTravelled.Value += 1000;
            Play("wait 0.5");
            var theme = themes.CurrentTheme;
            var info = themes.ThemeInfoAsset;
            picked.Add(theme);
            Assert.Equal(2, Skies.Count);
            // Mid-crossfade the incoming gradient is partly transparent.
            Assert.InRange(Skies.Single(s => s.sprite == info.backgroundGradient).color.a, 0.01f, 0.99f);
            // Each theme also swaps the obstacle, ground obstacle and ship spawners onto its own
            // assets.
            Assert.Equal(new SpawnInfoAsset[] { info.obstacles, info.groundObstacles, info.ships },
                new[] { ObstacleManager.Instance.spawnInfoAsset, GroundObstacleSpawner.Instance.spawnInfoAsset, ShipSpawnerController.Instance.spawnInfoAsset });
            Assert.Contains("music: " + theme + " Theme", Screen);
            Play("wait 5");
            // The overlay is enabled only for SciFi.
            Assert.Equal(theme == Theme.SciFi, overlay.enabled);
            Assert.Equal(1f, Skies.Single().color.a);
        }
        // The first four changes use each non-Istanbul theme once, in any order, before any of
        // them repeats.
        Assert.Equal(new[] { Theme.Islands, Theme.Jungle, Theme.Pirates, Theme.SciFi }, picked.Take(4).OrderBy(t => t));
        // The fifth change returns to Istanbul, to the variant after the run's first one, with % 5
        // wrapping from the last entry to the first. Every position holding the first theme is
        // considered, and the entry after any of them is accepted.
        Assert.Contains(picked[4], Enumerable.Range(0, 5).Where(i => istanbul[i] == first).Select(i => istanbul[(i + 1) % 5]));

        // After i calls to CycleTheme the theme must be cycle[i % length], so a full turn ends
        // back at the first entry.
        var cycle = istanbul.Concat(new[] { Theme.Jungle, Theme.Islands, Theme.Pirates, Theme.SciFi }).ToArray();
        for (int i = 1; i <= cycle.Length; i++)
        {
            themes.CycleTheme();
            Assert.Equal(cycle[i % cycle.Length], themes.CurrentTheme);
            // Cycling swaps the gradient at once, with no crossfade, leaving a single sky.
            Assert.Same(themes.ThemeInfoAsset.backgroundGradient, Skies.Single().sprite);
        }

        // A distance-triggered crossfade is left running, and CycleTheme must cut it short to one
        // fully opaque sky.
        GamePlayObserver.Instance.DistanceTravelled.Value += 1000;
        Play("wait 0.5");
        Assert.Equal(2, Skies.Count);
        themes.CycleTheme();
        Assert.Same(themes.ThemeInfoAsset.backgroundGradient, Skies.Single().sprite);
        Assert.Equal(1f, Skies.Single().color.a);
    }

    [Fact]
    public void DifficultyCapsAndPauseSpawnerPicksScoreAndWholeSeconds()
    {
        StartRun();
        var speed = GameSceneController.Instance.Speed;
        var m = ObstacleManager.Instance;
        var stats = GamePlayObserver.Instance;
        // Each value is set just past its cap; one second of play must clamp them to exactly 18,
        // 10 and 20.
        speed.Value = 17.999f;
        m.spawnDistance = 10.001f;
        GroundObstacleSpawner.Instance.spawnDistance = 20.001f;
        double distance = stats.DistanceTravelled.Value, score = stats.Score.Value;
        stats.ScoreMultiplier.Value = 3;
        Play("wait 1");
        Assert.Equal((18f, 10f, 20f), (speed.Value, m.spawnDistance, GroundObstacleSpawner.Instance.spawnDistance));
        // With a multiplier of 3, the score gained over that second is three times the distance
        // gained.
        Assert.Equal(3 * (stats.DistanceTravelled.Value - distance), stats.Score.Value - score, 6);

        // Paused, speed and spawn distance hold while the obstacle spawner picks from weights.
        speed.Value = 12;
        m.spawnDistance = 15;
        // Pausing the difficulty freezes speed and spawn distance while the run goes on.
        DifficultyController.Instance.IsPaused = true;
        // A fresh asset with two entries, both of weight zero, so at first nothing should spawn.
        var asset = ScriptableObject.CreateInstance<ObstacleSpawnInfoAsset>();
        asset.spawnInfos = new[] { "Barrel", "JellyFish" }.Select(name => new SpawnInfoAsset.SpawnInfo
            { prefab = ObjectManager.PoolInfo.PoolInfos.First(p => p.name == name).prefab, weight = 0 }).ToList();
        m.spawnInfoAsset = asset;
        // shown starts with the obstacles already live, so only new spawns are recorded.
        var shown = Live<ObstacleController>();
        var spawned = new List<string>();
        Action look = () =>
        {
            var live = Live<ObstacleController>().Where(o => o.transform.parent == m.transform).ToList();
            // Except finds obstacles under the manager that were not in the previous frame's list.
            spawned.AddRange(live.Except(shown).Select(o => o.name));
            shown = live;
        };
        Watch(look, "wait 2");
        Assert.Empty(spawned);
        // Giving the second entry weight 1 makes it the only one that can be picked.
        asset.spawnInfos[1].weight = 1;
        distance = stats.DistanceTravelled.Value;
        Watch(look, "wait 10");
        Assert.Equal((12f, 15f), (speed.Value, m.spawnDistance));
        // One spawn is expected per 15 units of distance; 150 units travelled gives 10, and one
        // either way is allowed for where counting starts and stops.
        int expected = (int)((stats.DistanceTravelled.Value - distance) / 15);
        Assert.InRange(spawned.Count, expected - 1, expected + 1);
        Assert.All(spawned, name => Assert.Equal("JellyFish(Clone)", name));

        DifficultyController.Instance.IsPaused = false;
        int seconds = stats.TotalInGameTime.Value;
        // With time stopped, a one-second wait adds no in-game time.
        Time.timeScale = 0;
        Play("wait 1");
        Assert.Equal(seconds, stats.TotalInGameTime.Value);
        Time.timeScale = 45; // 0.75 s a frame: four frames make three whole seconds only with the carry
        for (int i = 0; i < 4; i++) Engine.Frame();
        Time.timeScale = 1;
        Assert.Equal(seconds + 3, stats.TotalInGameTime.Value);
        // With the difficulty unpaused, those frames also raise the speed and shorten the spawn
        // distance.
        Assert.True(speed.Value > 12 && m.spawnDistance < 15);
    }
}
