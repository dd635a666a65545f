/*
 * Places a water-surface obstacle on the bottom limit, shifted right by the safety offset; the top
 * limit goes unused and z is set to zero.
 */
using UnityEngine;

public class BarrelOnWaterSurfaceController : ObstacleController
{
    public BarrelOnWaterSurfaceController()
    {
        this.SpawnLocation = global::SpawnLocation.WaterSurface;
    }

    public override void Initialize(float bottomSpawnLimitY, float topSpawnLimitY, float spawnSafetyOffsetX)
    {
        this.transform.position = new Vector3(this.transform.position.x + spawnSafetyOffsetX, bottomSpawnLimitY);
    }
}
