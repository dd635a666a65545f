using UnityEngine;
using PathologicalGames;

/// <summary>
/// Spawns bonus items at a random height between two limits, off screen to the right.
/// </summary>
public class BonusItemSpawnerController : DistanceBasedSpawner
{
    private static BonusItemSpawnerController instance;

    // In X-Axis, bonus item spawning must be outside of the screen (camera viewport).
    float spawnSafetyOffsetX = 10;

    [Space]
    [Header("References:")]
    public Transform spawnTopLimit;
    public Transform spawnBottomLimit;

    /// <summary>
    /// Get-only.
    /// </summary>
    /// <value>The instance.</value>
    public static BonusItemSpawnerController Instance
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
            //	ObjectPool
            if (prefab.CompareTag("Dummy"))
            {
                return;
            }           

            GameObject clone = prefab.Spawn(Vector3.zero);

            //  Solved "floating object" problem
            BonusCollectibleBase bonusCollectibleBase = clone.transform.GetComponentInChildren<BonusCollectibleBase>();
            bonusCollectibleBase.Owner = this;
            
            // In Y-Axis, object will be randomly on the middle height of the sea area
            float cloneHeight = bonusCollectibleBase.SpriteRenderer.bounds.size.y;
            float cloneHalfHeight = cloneHeight / 2;
            // Half the item's height is kept inside each limit so the whole sprite fits between
            // them.
            float spawnY = Random.Range(spawnBottomLimit.transform.position.y + cloneHalfHeight, spawnTopLimit.transform.position.y - cloneHalfHeight);

            // Pushed ten units right so the item appears outside the camera view.
            clone.transform.position = new Vector3(clone.transform.position.x + spawnSafetyOffsetX, spawnY);
        }
        else
        {
            Debug.LogError("Spawn() --> Zero possibility!");
        }
    }
}
