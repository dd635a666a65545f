/*
 * A DistanceBasedSpawner exposed through a static Instance; Awake keeps the first copy and returns
 * early on any later one, so base setup runs only for the first.
 */
using UnityEngine;
using PathologicalGames;

public class AboveWaterStructureSpawner : DistanceBasedSpawner
{
    private static AboveWaterStructureSpawner instance;

    public static AboveWaterStructureSpawner Instance
    {
        get
        {
            return instance;
        }
    }

    //    Awake
    protected override void Awake()
    {
        if (instance)
        {
            return;
        }

        instance = this;

        base.Awake();
    }
}
