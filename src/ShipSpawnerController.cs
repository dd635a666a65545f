/*
 * A DistanceBasedSpawner exposed through a static Instance; only the first copy runs base.Awake,
 * since any later one returns early.
 */
using UnityEngine;

public class ShipSpawnerController : DistanceBasedSpawner
{
    private static ShipSpawnerController instance;

    public static ShipSpawnerController Instance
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
