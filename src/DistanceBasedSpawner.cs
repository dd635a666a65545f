using UnityEngine;

// While the scene is spawning, spawns one pick of spawnInfoAsset each spawnDistance scrolled.
public class DistanceBasedSpawner : ScrollerBase
{
    [Space]
    public float spawnDistance = 10f;
    public SpawnInfoAsset spawnInfoAsset;

    private float distanceSinceLastSpawn;

    public float DefaultSpawnDistance { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        DefaultSpawnDistance = spawnDistance;
    }

    private void Update()
    {
        Speed.Value = GameSceneController.Instance.FinalSpeed.Value;
        if (!GameSceneController.Instance.IsSpawning)
        {
            return;
        }

        distanceSinceLastSpawn += Speed.Value * speedRatio * Time.deltaTime;
        if (distanceSinceLastSpawn >= spawnDistance)
        {
            distanceSinceLastSpawn -= spawnDistance;
            Spawn();
        }
    }

    // Weighted pick; null when there is nothing to pick or every weight is 0.
    protected GameObject GetRandomPrefab()
    {
        if (spawnInfoAsset == null || spawnInfoAsset.spawnInfos == null)
        {
            return null;
        }

        float totalWeight = 0f;
        spawnInfoAsset.spawnInfos.ForEach(x => totalWeight += x.weight);
        if (totalWeight <= 0f)
        {
            return null;
        }

        float pick = Random.Range(0f, totalWeight);
        foreach (var spawnInfo in spawnInfoAsset.spawnInfos)
        {
            if (spawnInfo.weight > 0f && (pick -= spawnInfo.weight) < 0f)
            {
                return spawnInfo.prefab;
            }
        }

        // Only reached when the pick lands exactly on the total.
        return spawnInfoAsset.spawnInfos.FindLast(x => x.weight > 0f).prefab;
    }

    protected virtual void Spawn()
    {
        GameObject prefab = GetRandomPrefab();
        if (prefab)
        {
            prefab.Spawn(transform).GetComponent<ScrollableBase>().Owner = this;
        }
    }
}
