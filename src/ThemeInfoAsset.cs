/*
 * Holds the data for one theme. ThemeController.SetTheme finds the asset whose theme field matches
 * and copies its sprites, spawn assets, prefab lists and soundtracks into the scene's spawners and
 * renderer groups, so each Theme needs its own asset.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "ThemeInfoData", menuName = "Ralratra/ThemeInfo")]
public class ThemeInfoAsset : ScriptableObject
{
    [Space]
    public Theme theme;

    /// <summary>
    /// Each sprite goes to the renderer group whose owner has the same name, e.g. waterSurface2 to
    /// WaterSurface2.
    /// </summary>
    [Header("Visual Assets:")]
    public Sprite backgroundGradient;
    public Sprite clouds;
    public Sprite waterSurface1;
    public Sprite waterSurface2;
    public Sprite waterSurface3;
    public Sprite underwater;
    public Sprite underwaterBackgroundGradient;

    public SpawnInfoAsset abovewaterBackgroundStructures;
    public SpawnInfoAsset ships;

    public ObstacleSpawnInfoAsset obstacles;
    public GroundObstacleSpawnInfoAsset groundObstacles;

    public Color splashEffectColor;

    [Reorderable]
    public List<GameObject> abovewaterBackgroundPrefabs;
    [Reorderable]
    public List<GameObject> underwaterBackgroundPrefabs;
    [Reorderable]
    public List<GameObject> underwaterBackgroundFarPrefabs;
    [Reorderable]
    public List<GameObject> underwaterBackgroundForegroundPrefabs;

    /// <summary>
    /// Copied to the above-water background spawner's spawnedObjectWidthFactor on every theme
    /// change; it is 0.98 unless set in the Inspector.
    /// </summary>
    public float abovewaterBackgroundWidthFactor = 0.98f;

    [Header("Audio Assets:"), Reorderable]
    public List<AudioClip> soundTracks;
}
