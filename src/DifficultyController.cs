/*
 * Raises game speed and shortens both obstacle spawn distances every frame while active, each
 * clamped at a fixed limit. Activate resets speed to 10 and both spawn distances to their
 * defaults, then starts the ramp coroutine; Deactivate stops it and clears IsPaused. While
 * IsPaused is set the coroutine keeps running but changes nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx;

public class DifficultyController : CustomMonoBehaviour
{
    private static DifficultyController instance;

    const float SPEED_TOP_LIMIT = 18;
    const float OBSTACLE_MANAGER_LOWEST_SPAWN_DISTANCE = 10;
    const float GROUND_OBSTACLE_SPAWNER_LOWEST_SPAWN_DISTANCE = 20;
    /// <summary>
    /// Units per second used for all three ramps: speed climbs from 10 to the limit of 18 in 8 /
    /// 0.05 = 160 seconds of unpaused play.
    /// </summary>
    const float SPEED_UP_FACTOR = 0.05f; 

    public bool IsPaused { get; set; }

    /// <summary>
    /// Get-only.
    /// </summary>
    /// <value>The instance.</value>
    public static DifficultyController Instance
    {
        get
        {
            return instance;
        }
    }

    //	Awake
    void Awake()
    {
        //	This gameObject is root.
        if (instance)
        {
            return;
        }

        instance = this;
    }

    public void Activate()
    {
        // Stopping first means repeated Activate calls never run two ramps at once.
        StopAllCoroutines();

        //	Game speed starts from 10
        GameSceneController.Instance.Speed.Value = 10;
        ObstacleManager.Instance.spawnDistance = ObstacleManager.Instance.DefaultSpawnDistance;

        GroundObstacleSpawner.Instance.spawnDistance = GroundObstacleSpawner.Instance.DefaultSpawnDistance;

        StartCoroutine(IncreaseSpeedOverTimeCoroutine());
    }

    public void Deactivate()
    {
        StopAllCoroutines();

        IsPaused = false;
    }

    IEnumerator IncreaseSpeedOverTimeCoroutine()
    {
        while (true)
        {
            if (!IsPaused)
            {
                if (GameSceneController.Instance.Speed.Value < SPEED_TOP_LIMIT)
                {
                    // The clamp that follows keeps speed from overshooting the limit when a large
                    // deltaTime carries it past.
                    GameSceneController.Instance.Speed.Value += SPEED_UP_FACTOR * Time.deltaTime;

                    if (GameSceneController.Instance.Speed.Value > SPEED_TOP_LIMIT)
                    {
                        GameSceneController.Instance.Speed.Value = SPEED_TOP_LIMIT;
                    }
                }

                //	Decrease spawn distance to increase difficulty.
                if (ObstacleManager.Instance.spawnDistance > OBSTACLE_MANAGER_LOWEST_SPAWN_DISTANCE)
                {
                    // Spawn distance falls by the same 0.05 per second; how long it takes to reach
                    // 10 depends on DefaultSpawnDistance.
                    ObstacleManager.Instance.spawnDistance -= SPEED_UP_FACTOR * Time.deltaTime;

                    if (ObstacleManager.Instance.spawnDistance < OBSTACLE_MANAGER_LOWEST_SPAWN_DISTANCE)
                    {
                        ObstacleManager.Instance.spawnDistance = OBSTACLE_MANAGER_LOWEST_SPAWN_DISTANCE;
                    }
                }

                if (GroundObstacleSpawner.Instance.spawnDistance > GROUND_OBSTACLE_SPAWNER_LOWEST_SPAWN_DISTANCE)
                {
                    GroundObstacleSpawner.Instance.spawnDistance -= SPEED_UP_FACTOR * Time.deltaTime;

                    if (GroundObstacleSpawner.Instance.spawnDistance < GROUND_OBSTACLE_SPAWNER_LOWEST_SPAWN_DISTANCE)
                    {
                        GroundObstacleSpawner.Instance.spawnDistance = GROUND_OBSTACLE_SPAWNER_LOWEST_SPAWN_DISTANCE;
                    }
                }
            }

            // Yielding null resumes the loop once per frame, so scaling by Time.deltaTime makes
            // each change per second rather than per frame.
            yield return null;
        }
    }
}
