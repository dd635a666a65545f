using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using static Build;

// What the project keeps as asset files: prefabs, the pool list, the themes, the characters with
// their skins, sound clips. Sprites and clips are blank placeholders of a size or a length.
static class Assets
{
    public static PoolInfoScriptableObject Pools;
    public static List<PlayableCharacterInfo> Characters;
    public static List<ThemeInfoAsset> Themes;
    public static SpawnInfoAsset CoinGroups, Bonuses;
    public static GameObject CharacterItem, CostumeItem, AchievementSlot, LeaderboardRow, Heart, Sparkle, SmallFish;
    public static AudioClip MainMenuTheme;
    static GameObject splash, splashV2, boardBroken, coin;
    static readonly List<PoolInfo> pools = new List<PoolInfo>();

    public static Dictionary<string, AudioClip> Sounds;

    static readonly (string field, float length)[] effects =
    {
        ("buttonTap", 0.2f), ("achievementUnlocked", 1.5f), ("shopItemBought", 1f), ("crabAttack", 0.5f),
        ("increaseBonusMultiplier", 0.8f), ("playerCoinPickup", 0.3f), ("playerDied", 10f), ("playerGetDamage", 0.5f),
        ("playerHeartPickup", 0.6f), ("playerWaterBoardDown", 0.8f), ("pufferfishInflate", 0.7f), ("steamShipHorn", 2f)
    };

    public static void Build()
    {
        pools.Clear();
        using (Engine.BuildingAssets())
        {
            MainMenuTheme = AudioClip.Blank("Main Menu Theme", 95f);
            Sounds = effects.ToDictionary(e => e.field, e => AudioClip.Blank(e.field, e.length));
            Effect("WaterSplash", typeof(WaterSplashEffectController), 0.5f, 4, out splash);
            Effect("WaterSplashV2", typeof(WaterSplashV2EffectController), 0.6f, 2, out splashV2);
            Effect("WaterBoardBroken", typeof(WaterSplashEffectController), 0.8f, 1, out boardBroken);
            Sparkle = Pooled(Go("Sparkle"), 10);
            Sparkle.Add<SparkleParticleEffectController>();
            var sparkles = Sparkle.Add<ParticleSystem>().main;
            sparkles.playOnAwake = sparkles.loop = false;
            sparkles.duration = sparkles.startLifetime = 0.5f;
            SmallFish = Pooled(Go("SmallFish"), 10);
            SmallFish.Sr(0.4f, 0.2f);
            SmallFish.Add<SmallFishController>();

            Collectibles();
            Characters = Enum.GetValues(typeof(PlayableCharacter)).Cast<PlayableCharacter>().Select(Character).ToList();
            Obstacles();
            ships = new[] { Ship("Ferry"), Ship("SailBoat"), Ship("PirateShip") }.ToDictionary(x => x.name);
            Themes = Enum.GetValues(typeof(Theme)).Cast<Theme>().Select(ThemeInfo).ToList();
            Ui();
        }
        Pools = ScriptableObject.CreateInstance<PoolInfoScriptableObject>();
        Set(Pools, "poolInfos", pools.ToList());
    }

    static GameObject Pooled(GameObject prefab, int size)
    {
        pools.Add(new PoolInfo { name = prefab.name, prefab = prefab, size = size });
        return prefab;
    }

    static void Effect(string name, Type controller, float length, int pool, out GameObject prefab)
    {
        prefab = Pooled(Go(name), pool);
        prefab.Sr(1.2f, 0.6f);
        prefab.AddComponent(controller);
        prefab.Plays(length, false, (length, "OnAnimationFinished"));
    }

    static SpawnInfoAsset Spawns<T>(params (GameObject prefab, float weight)[] infos) where T : SpawnInfoAsset
    {
        var asset = ScriptableObject.CreateInstance<T>();
        asset.spawnInfos = infos.Select(x => new SpawnInfoAsset.SpawnInfo { prefab = x.prefab, weight = x.weight }).ToList();
        return asset;
    }

    static void Collectibles()
    {
        coin = Pooled(Go("Coin", null, 0, 0, "Coin"), 60);
        coin.Sr(0.5f, 0.5f);
        coin.Add<CircleCollider2D>().isTrigger = true;
        coin.Add<CoinCollectibleController>();

        var groups = new[]
        {
            ("CoinLine", Enumerable.Range(0, 6).Select(i => new Vector2(i * 0.8f, 0))),
            ("CoinArc", Enumerable.Range(0, 7).Select(i => new Vector2(i * 0.8f, 1.6f * Mathf.Sin(i * Mathf.PI / 6)))),
            ("CoinBlock", Enumerable.Range(0, 9).Select(i => new Vector2(i % 3 * 0.8f, i / 3 * 0.8f)))
        };
        CoinGroups = Spawns<SpawnInfoAsset>(groups.Select(g =>
        {
            var group = Pooled(Go(g.Item1), 3);
            Set(group.Add<CoinGroupController>(), "coinPrefab", coin);
            int n = 0;
            foreach (var p in g.Item2) Go("Coin" + n++, group.transform, p.x, p.y).Sr(0.5f, 0.5f);
            return (group, 1f);
        }).ToArray());

        var none = Go("NoBonus", null, 0, 0, "Dummy");
        Bonuses = Spawns<SpawnInfoAsset>((Pickup<HeartCollectibleController>("HeartPickup"), 1), (Pickup<MagnetCollectibleController>("MagnetPickup"), 1),
            (Pickup<WaterBoardCollectibleController>("WaterBoardPickup"), 1), (none, 1));
    }

    static GameObject Pickup<T>(string name) where T : BonusCollectibleBase
    {
        var pickup = Pooled(Go(name), 2);
        pickup.Sr(0.8f, 0.8f);
        pickup.Add<CircleCollider2D>().radius = 0.4f;
        pickup.GetComponent<CircleCollider2D>().isTrigger = true;
        pickup.Add<T>();
        return pickup;
    }

    // The player prefab of a character: body, controllers, skeleton, colliders and bonus children.
    static PlayableCharacterInfo Character(PlayableCharacter character, int index)
    {
        var player = Go("Player" + character, null, 0, 0, "Player");
        var body = player.Body(false);
        body.drag = 1.5f;
        body.freezeRotation = true;
        player.Box(1.4f, 0.9f, false);
        var controller = player.Add<PlayerController>();
        controller.playableCharacter = character;
        player.Add<PlayerInputController>();
        player.Add<PlayerMovementController>();
        player.Add<PlayerLivesController>();
        player.Add<PlayerCollectibleController>();
        player.Add<PlayerUnderwaterCurrentMovementController>();
        player.Add<PlayerSkinController>();
        Set(player.Add<PlayerWaterSplashEffectController>(), "waterSplashPrefab", splash);

        var skeleton = Go("Skeleton", player.transform);
        skeleton.Anim(("Jump", null), ("GetDamage", null), ("EyeBlink", null));
        skeleton.Add<MeshRenderer>();
        skeleton.Add<SkeletonAnimation>().initialSkinName = "00";
        Set(controller, "bubbleParticles", Particles(player.transform, "Bubbles"));
        Set(controller, "rotatingStarsAnimation", Go("RotatingStars", player.transform, 0, 0.8f, null, false));

        var damage = Go("DamageCollider", player.transform, 0, 0, "PlayerDamage");
        damage.Body();
        damage.Box(1f, 0.6f);
        damage.Add<PlayerDamageController>();
        var magnet = Go("MagnetCollider", player.transform);
        magnet.Body();
        var field = magnet.Add<CircleCollider2D>();
        field.radius = 4f;
        field.isTrigger = true;
        magnet.Add<PlayerMagnetColliderController>();

        var bonuses = Go("Bonuses", player.transform);
        bonuses.Add<PlayerBonusController>();
        Go("Heart", bonuses.transform).Add<HeartBonusController>();
        Go("Magnet", bonuses.transform).Add<MagnetBonusController>().duration = 10f;
        var board = Go("WaterBoard", bonuses.transform, 0, -0.5f);
        board.Sr(1.6f, 0.3f);
        var boardBonus = board.Add<WaterBoardBonusController>();
        boardBonus.duration = 20f;
        Set(boardBonus, "waterBoardBrokenPrefab", boardBroken);
        Set(boardBonus, "waterSplashV2Prefab", splashV2);
        Particles(board.transform, "Bubbles", false);
        var shield = Go("BubbleShield", bonuses.transform);
        shield.Sr(1.8f, 1.8f);
        shield.Add<BubbleShieldBonusController>();

        return new PlayableCharacterInfo
        {
            name = character.ToString(),
            isOwned = index == 0,
            price = index * 500,
            playerController = controller,
            portrait = Sprite.Blank(character + "Portrait", 2, 2),
            skinInfos = new[] { "Classic", "Sailor", "Diver" }.Take(index == 0 ? 3 : 2).Select((name, i) => new PlayableCharacterSkinInfo
            {
                skin = i.ToString("00"), name = name, price = i * 300, isOwned = i == 0
            }).ToList()
        };
    }

    static GameObject Obstacle<T>(string name, float width, float height, string tag = "Obstacle") where T : ObstacleController
    {
        var o = Pooled(Go(name, null, 0, 0, tag), 3);
        o.Sr(width, height);
        o.Body();
        o.Box(width * 0.8f, height * 0.8f);
        o.Add<T>();
        return o;
    }

    static GameObject Range<T>(GameObject o, float radius) where T : Component
    {
        var range = Go("Range", o.transform);
        var c = range.Add<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = true;
        range.Add<T>();
        return o;
    }

    static Dictionary<string, GameObject> obstacles;

    static void Obstacles()
    {
        var crab = Range<CrabColliderController>(Obstacle<CrabController>("Crab", 1.2f, 0.8f), 2.5f);
        var attack = Events((0, "OnAnimationAttackStart"), (0.2f, "OnAttack"), (0.6f, "OnAnimationAttackFinish"));
        crab.Anim(("HorizontalAttack", attack), ("VerticalAttack", attack));

        var jelly = Obstacle<JellyFishObstacleController>("JellyFish", 0.8f, 1.2f);
        jelly.Plays(2f, true, (0.8f, "OnAnimationBoostSpeedEvent"), (1.2f, "OnAniamationNormalSpeedEvent"));

        var puffer = Range<PuffColliderController>(Obstacle<PufferFishController>("PufferFish", 1f, 1f), 2f);
        Particles(puffer.transform, "Bubbles", false);
        puffer.Anim(("Puff", Event(0.1f, "OnAnimationPuffEvent")));

        var diver = Obstacle<ScubaDiverController>("ScubaDiver", 1f, 1.6f);
        diver.GetComponent<ScubaDiverController>().footParticleSystem = Particles(diver.transform);
        diver.Plays(1f, true, (0.5f, "OnAnimationBurstParticleEmissionRate"));

        var gull = Obstacle<SeagullController>("Seagull", 1f, 0.6f);
        var gullBody = gull.GetComponent<Rigidbody2D>();
        gullBody.isKinematic = false;
        gullBody.gravityScale = 0;
        gullBody.drag = 4;
        gull.Anim(("Fly", null), ("Swim", null));
        Particles(gull.transform, "Bubbles", false);

        var shell = Obstacle<ShellController>("Shell", 1f, 0.8f);
        shell.GetComponent<ShellController>().particleBubbles = Particles(shell.transform);
        shell.Plays(3f, true, (1f, "OnAnimationOpenMouth"), (2f, "OnAnimationCloseMouth"));

        obstacles = new[]
        {
            Obstacle<BarrelOnWaterSurfaceController>("Barrel", 1f, 1f), crab, jelly, puffer, diver, gull, shell,
            Obstacle<SnakeFishController>("SnakeFish", 1.6f, 0.5f), Obstacle<StingrayController>("Stingray", 1.6f, 0.8f),
            Obstacle<OtherObstaclesController>("Rock", 1.5f, 1.2f), Obstacle<ObstacleController>("Current", 6f, 1.5f, "UnderwaterCurrent")
        }.ToDictionary(o => o.name);
    }

    static GameObject Piece<T>(string name, float width, float height, float y) where T : ScrollableBase
    {
        var piece = Go(name, null, 0, y);
        piece.Sr(width, height);
        piece.Add<T>();
        return piece;
    }

    static Dictionary<string, GameObject> ships;

    static GameObject Ship(string name)
    {
        var ship = Piece<ShipController>(name, 3f, 1.5f, 3.1f);
        ship.GetComponent<ShipController>().speedRatio = 0.6f;
        Go("Horn", ship.transform).Add<AudioSource>().playOnAwake = false;
        return ship;
    }

    // Obstacle weights per theme, in the order Barrel, JellyFish, PufferFish, Seagull, Shell, SnakeFish, Stingray, Current.
    static readonly float[][] obstacleWeights =
    {
        new float[] { 2, 1, 1, 2, 1, 1, 1, 1 }, new float[] { 2, 1, 1, 2, 1, 1, 1, 1 }, new float[] { 1, 2, 1, 1, 1, 1, 1, 1 },
        new float[] { 2, 1, 1, 1, 1, 1, 1, 1 }, new float[] { 1, 1, 2, 2, 2, 1, 1, 1 }, new float[] { 1, 1, 1, 1, 1, 2, 2, 1 },
        new float[] { 3, 1, 1, 2, 1, 1, 1, 1 }, new float[] { 0, 3, 1, 0, 1, 2, 1, 2 }
    };

    static ThemeInfoAsset ThemeInfo(Theme theme, int index)
    {
        bool istanbul = theme.ToString().StartsWith("Istanbul");
        string look = istanbul ? "Istanbul" : theme.ToString();
        var info = ScriptableObject.CreateInstance<ThemeInfoAsset>();
        info.name = theme + "ThemeInfo";
        info.theme = theme;
        info.backgroundGradient = Sprite.Blank(theme + "Sky", 19.2f, 3f);
        info.clouds = Sprite.Blank(theme + "Clouds", 19.2f, 1.5f);
        info.waterSurface1 = Sprite.Blank(theme + "WaterSurface1", 19.2f, 0.4f);
        info.waterSurface2 = Sprite.Blank(theme + "WaterSurface2", 19.2f, 0.4f);
        info.waterSurface3 = Sprite.Blank(theme + "WaterSurface3", 19.2f, 0.4f);
        info.underwater = Sprite.Blank(theme + "Underwater", 19.2f, 8f);
        info.underwaterBackgroundGradient = Sprite.Blank(theme + "UnderwaterGradient", 19.2f, 8f);
        info.splashEffectColor = theme == Theme.SciFi ? new Color(0.6f, 1f, 0.8f) : Color.white;
        info.abovewaterBackgroundPrefabs = new List<GameObject> { Piece<AboveWaterBackgroundController>(look + "Skyline1", 7f, 2f, 3.6f), Piece<AboveWaterBackgroundController>(look + "Skyline2", 5f, 1.6f, 3.4f) };
        info.underwaterBackgroundPrefabs = new List<GameObject> { Piece<ScrollableBase>(look + "Reef", 8f, 3f, -3.5f) };
        info.underwaterBackgroundFarPrefabs = new List<GameObject> { Piece<ScrollableBase>(look + "FarReef", 10f, 4f, -2.5f) };
        info.underwaterBackgroundForegroundPrefabs = new List<GameObject> { Piece<ScrollableBase>(look + "Seaweed", 6f, 1.5f, -4.6f) };
        info.abovewaterBackgroundStructures = Spawns<SpawnInfoAsset>(istanbul
            ? new[] { (Piece<GirlTowerController>(theme + "GirlTower", 1.5f, 3f, 3.8f), 1f), (Piece<BosphorusController>(theme + "Bosphorus", 12f, 1.5f, 0), 1f) }
            : new[] { (Piece<GirlTowerController>(theme + "Landmark", 3f, 2.5f, 3.6f), 1f) });
        info.ships = Spawns<SpawnInfoAsset>(istanbul ? new[] { (ships["Ferry"], 2f), (ships["SailBoat"], 1f) }
            : theme == Theme.Pirates ? new[] { (ships["PirateShip"], 2f), (ships["SailBoat"], 1f) } : new[] { (ships["SailBoat"], 1f) });
        var kinds = new[] { "Barrel", "JellyFish", "PufferFish", "Seagull", "Shell", "SnakeFish", "Stingray", "Current" };
        info.obstacles = (ObstacleSpawnInfoAsset)Spawns<ObstacleSpawnInfoAsset>(kinds.Select((k, i) => (obstacles[k], obstacleWeights[index][i])).ToArray());
        info.groundObstacles = (GroundObstacleSpawnInfoAsset)Spawns<GroundObstacleSpawnInfoAsset>((obstacles["Crab"], 2), (obstacles["Rock"], 2), (obstacles["ScubaDiver"], 1));
        info.soundTracks = new List<AudioClip> { AudioClip.Blank(theme + " Theme", 120f) };
        return info;
    }

    // Each character's portrait under a container, with its name written beside it.
    public static PortraitContainerController Portraits(Transform parent)
    {
        var container = Go("Portraits", parent).Add<PortraitContainerController>();
        foreach (PlayableCharacter character in Enum.GetValues(typeof(PlayableCharacter)))
        {
            var portrait = Go(character.ToString(), container.transform, 0, 0, null, false);
            portrait.Add<SkeletonGraphic>().initialSkinName = "00";
            var controller = portrait.Add<PortraitController>();
            controller.playableCharacter = character;
            Set(controller, "blinkAnimation", "blink");
            Text(portrait.transform, "Name", character.ToString());
        }
        return container;
    }

    static GameObject ShopItem<T>(string name) where T : PanelItemControllerBase
    {
        var item = Go(name);
        item.Add<Button>();
        var controller = item.Add<T>();
        Text(item.transform, "PriceText");
        Set(controller, "coinIconImage", Image(item.transform, "CoinIcon"));
        Set(controller, "checkIconImage", Image(item.transform, "CheckIcon", false));
        Set(controller, "portraitContainerController", Portraits(item.transform));
        return item;
    }

    public static List<AchievementsController.AchievementIcons> AchievementIcons() =>
        typeof(AchievementsController.AchievementID).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Select(f => new AchievementsController.AchievementIcons { achievementID = (string)f.GetValue(null), achievementIcon = Sprite.Blank(f.Name, 1, 1) }).ToList();

    static void Ui()
    {
        CharacterItem = ShopItem<CharacterPanelItemController>("CharacterItem");
        CostumeItem = ShopItem<CostumePanelItemController>("CostumeItem");

        AchievementSlot = Go("AchievementSlot");
        var slot = AchievementSlot.Add<AchievementSlotController>();
        slot.achievementBackgroundImage = Image(AchievementSlot.transform, "Background");
        slot.achievementIcon = Image(AchievementSlot.transform, "Icon");
        slot.achievementTitle = Text(AchievementSlot.transform, "Title");
        slot.unachievedDescription = Text(AchievementSlot.transform, "Description");

        LeaderboardRow = Go("Row");
        foreach (var column in new[] { "Rank", "Name", "Score" }) Text(LeaderboardRow.transform, column);

        Heart = Go("Heart");
        Heart.Add<Image>();
        Heart.Add<HeartUiController>();
        Heart.Anim(("GainALife", null), ("LooseALife", Event(0.5f, "OnLooseAHeartAnimFinished")));
        Text(Heart.transform, "Heart", "<3");
    }
}
