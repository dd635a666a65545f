/*
 * A singleton spawner for the main obstacles. Spawn picks a random prefab, spawns it under this
 * transform, and chooses heights from the obstacle's SpawnLocation. Above-water and surface
 * obstacles get the above-water bottom and top limits. Bottom obstacles get the underwater bottom
 * height alone. Every other location gets the underwater bottom and top limits.
 */
using UnityEngine;

// Places each obstacle between the limits of its SpawnLocation.
public class ObstacleManager : DistanceBasedSpawner
{
    private static ObstacleManager instance;

    public static ObstacleManager Instance
    {
        get { return instance; }
    }

    [Space]
    [Header("References:")]
    public Transform spawnTopLimitAboveWater;
    public Transform spawnBottomLimitAboveWater;
    public Transform spawnTopLimitUnderWater;
    public Transform spawnBottomLimitUnderWater;

    protected override void Awake()
    {
        if (instance)
        {
            return;
        }

        instance = this;

        base.Awake();
    }

    protected override void Spawn()
    {
        GameObject prefab = GetRandomPrefab();
        if (!prefab)
        {
            return;
        }

        ObstacleController obstacle = prefab.Spawn(transform).GetComponent<ObstacleController>();
        obstacle.Owner = this;

        switch (obstacle.SpawnLocation)
        {
            case SpawnLocation.AboveWater:
            case SpawnLocation.WaterSurface:
                // The above-water bottom limit is the water surface line.
                obstacle.Initialize(spawnBottomLimitAboveWater.position.y, spawnTopLimitAboveWater.position.y, 0f);
                break;
            case SpawnLocation.BottomUnderWater:
                obstacle.Initialize(spawnBottomLimitUnderWater.position.y, 0f);
                break;
            default:
                obstacle.Initialize(spawnBottomLimitUnderWater.position.y, spawnTopLimitUnderWater.position.y, 0f);
                break;
        }
    }
}
