/*
 * A SizeBasedSpawner that adds no behaviour of its own; all spawning is inherited.
 */
using UnityEngine;

public class AboveWaterBackgroundSpawnerController : SizeBasedSpawner
{
    // Constructor
    public AboveWaterBackgroundSpawnerController()
    {

    }   
}
