/*
 * Spawns coin groups from pooled prefabs at a random height that keeps the whole group between two
 * limit transforms, and draws those limits as gizmos in the editor. Only the first instance
 * becomes the static Instance and runs base setup. Each spawned group gets this spawner as its
 * owner before Initialize receives the chosen height.
 */
using UnityEngine;
using PathologicalGames;

public class CoinSpawnerController : DistanceBasedSpawner
{
    private static CoinSpawnerController instance;

    [Space]
    [Header("References:")]
    public Transform spawnTopLimit;
    public Transform spawnBottomLimit;

    /// <summary>
    /// Get-only.
    /// </summary>
    /// <value>The instance.</value>
    public static CoinSpawnerController Instance
    {
        get
        {
            return instance;
        }
    }

    //	Awake
    protected override void Awake()
    {
        //	This gameObject is root.
        if (instance)
        {
            return;
        }

        instance = this;

        base.Awake();
    }

    //    Spawn()
    protected override void Spawn()
    {
        GameObject prefab = GetRandomPrefab();
        if (prefab)
        {
            //  Mine sweep (fake).
            GameObject clone = prefab.Spawn(Vector3.zero);

            //	CoinGroup works as a mine sweep with Left-Bottom as offset.
            CoinGroupController controller = clone.transform.GetComponentInChildren<CoinGroupController>();
            controller.Owner = this;
            // The range keeps the group's bottom-left point at or above the bottom limit and its
            // top-right point at or below the top limit, both offset by the clone's local y.
            float spawnY = Random.Range(spawnBottomLimit.transform.position.y - clone.transform.localPosition.y - controller.LeftBottomLocalPoint.y,
                spawnTopLimit.transform.position.y - (clone.transform.localPosition.y + controller.RightTopLocalPoint.y));

            controller.Initialize(spawnY);
        }
        else
        {
            Debug.LogError("Spawn() --> Zero possibility!");
        }
    }

    void OnDrawGizmos()
    {
        if (!spawnBottomLimit || !spawnTopLimit)
        {
            return;
        }

        // Each limit is drawn as a line one camera width long, centred on the limit's position.
        float halfCameraWidth = CameraHelper.CameraWidth / 2;
        Gizmos.color = Color.green;
        Gizmos.DrawLine(spawnTopLimit.position - halfCameraWidth * Vector3.right, spawnTopLimit.position + halfCameraWidth * Vector3.right);
        Gizmos.DrawLine(spawnBottomLimit.position - halfCameraWidth * Vector3.right, spawnBottomLimit.position + halfCameraWidth * Vector3.right);
    }
}
