/*
 * A singleton spawner for ground obstacles. Spawn takes a random prefab, spawns it under this
 * transform, and initializes it with the bottom point's height and 0.
 */
using UnityEngine;

// Spawns ground obstacles standing on the sea bottom point.
public class GroundObstacleSpawner : DistanceBasedSpawner
{
    private static GroundObstacleSpawner instance;

    public static GroundObstacleSpawner Instance
    {
        get { return instance; }
    }

    [Space]
    [Header("References:")]
    public Transform spawnGroundUnderWaterPoint;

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
        // A null prefab skips this spawn.
        if (!prefab)
        {
            return;
        }

        ObstacleController obstacle = prefab.Spawn(transform).GetComponent<ObstacleController>();
        obstacle.Owner = this;
        obstacle.Initialize(spawnGroundUnderWaterPoint.position.y, 0f);
    }
}
