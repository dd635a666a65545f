using System.Collections.Generic;
using UnityEngine;
using static Build;

// The scene "Game": the sea and every spawner of the world, all scrolling under a fixed camera
// whose view is 19.2 x 10.8 around the origin.
static partial class Scenes
{
    const float Surface = 2.5f, Bottom = -5f;

    static T Spawner<T>(string name, float spawnDistance, float speedRatio = 1f) where T : DistanceBasedSpawner
    {
        var spawner = Go(name).Add<T>();
        spawner.spawnDistance = spawnDistance;
        spawner.speedRatio = speedRatio;
        return spawner;
    }

    static Transform Limit(Component owner, string name, float y) => Go(name, owner.transform, 0, y).transform;

    static T Layer<T>(string name, float speedRatio) where T : SizeBasedSpawner
    {
        var layer = Go(name).Add<T>();
        layer.speedRatio = speedRatio;
        return layer;
    }

    public static void Game()
    {
        Go("GameScene").Add<GameSceneController>();
        Go("SeaSurface", null, 0, Surface, "WaterSurface").Sr(19.2f, 0.2f);
        Go("SeaBottom", null, 0, Bottom - 0.3f).Sr(19.2f, 0.6f);

        var obstacles = Spawner<ObstacleManager>("ObstacleManager", 20f);
        obstacles.spawnTopLimitAboveWater = Limit(obstacles, "TopLimitAboveWater", 5f);
        obstacles.spawnBottomLimitAboveWater = Limit(obstacles, "BottomLimitAboveWater", Surface);
        obstacles.spawnTopLimitUnderWater = Limit(obstacles, "TopLimitUnderWater", Surface - 0.5f);
        obstacles.spawnBottomLimitUnderWater = Limit(obstacles, "BottomLimitUnderWater", Bottom + 0.4f);
        var ground = Spawner<GroundObstacleSpawner>("GroundObstacleSpawner", 35f);
        ground.spawnGroundUnderWaterPoint = Limit(ground, "GroundPoint", Bottom);

        var coins = Spawner<CoinSpawnerController>("CoinSpawner", 16f);
        coins.spawnInfoAsset = Assets.CoinGroups;
        coins.spawnTopLimit = Limit(coins, "TopLimit", Surface - 0.8f);
        coins.spawnBottomLimit = Limit(coins, "BottomLimit", Bottom + 1f);
        var bonuses = Spawner<BonusItemSpawnerController>("BonusItemSpawner", 70f);
        bonuses.spawnInfoAsset = Assets.Bonuses;
        bonuses.spawnTopLimit = Limit(bonuses, "TopLimit", Surface - 0.8f);
        bonuses.spawnBottomLimit = Limit(bonuses, "BottomLimit", Bottom + 1f);

        var fish = Go("SmallFishSpawner").Add<SmallFishSpawnerController>();
        Set(fish, "smallFishPrefab", Assets.SmallFish);
        Set(fish, "spawnTopLimit", Limit(fish, "TopLimit", Surface - 1.5f));
        Set(fish, "spawnBottomLimit", Limit(fish, "BottomLimit", Bottom + 1.5f));
        Set(Go("Sparkles").Add<SparkleParticleEffectManager>(), "sparkleEffectPrefab", Assets.Sparkle);

        var sciFi = Go("SciFiOverlay", null, 0, -1.5f);
        sciFi.Sr(38.4f, 8f).enabled = false;
        var overlay = sciFi.Add<ScrollAnimationControllerSciFi>();

        var theme = Go("Theme").Add<ThemeController>();
        Set(theme, "themeInfos", Assets.Themes);
        var renderers = new List<ThemeController.SpriteRenderersInfo>();
        foreach (var (owner, y, height) in new[]
        {
            (SpriteRenderersOwner.BackgroundGradient, 4f, 3f), (SpriteRenderersOwner.Clouds, 4.5f, 1.5f),
            (SpriteRenderersOwner.WaterSurface1, Surface, 0.4f), (SpriteRenderersOwner.WaterSurface2, Surface - 0.2f, 0.4f),
            (SpriteRenderersOwner.WaterSurface3, Surface - 0.4f, 0.4f), (SpriteRenderersOwner.Underwater, -1.5f, 8f),
            (SpriteRenderersOwner.UnderwaterBackgroundGradient, -1.5f, 8f)
        })
        {
            var pair = new List<SpriteRenderer>();
            for (int i = 0; i < 2; i++) pair.Add(Go(owner + "" + i, theme.transform, 0, y, null, i == 0).Sr(19.2f, height));
            renderers.Add(new ThemeController.SpriteRenderersInfo { owner = owner, spriteRenderers = pair });
        }
        Set(theme, "spriteRenderersInfos", renderers);
        Set(theme, "abovewaterBackground", Layer<AboveWaterBackgroundSpawnerController>("AboveWaterBackground", 0.3f));
        Set(theme, "aboveWaterStructure", Spawner<AboveWaterStructureSpawner>("AboveWaterStructures", 45f, 0.4f));
        Set(theme, "shipSpawnerController", Spawner<ShipSpawnerController>("Ships", 60f, 0.8f));
        Set(theme, "underwaterBackgroundFar", Layer<UnderWaterBackgroundSpawner>("UnderwaterBackgroundFar", 0.2f));
        Set(theme, "underwaterBackground", Layer<UnderWaterBackgroundSpawner>("UnderwaterBackground", 0.5f));
        Set(theme, "underwaterForeground", Layer<UnderWaterBackgroundSpawner>("UnderwaterForeground", 1.2f));
        Set(theme, "obstacleManager", obstacles);
        Set(theme, "groundObstacleSpawner", ground);
        Set(theme, "underwaterBackgroundSciFi", overlay);
    }
}
