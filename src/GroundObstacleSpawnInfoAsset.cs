/*
 * Gives ground-obstacle spawn data its own asset type, adding nothing to SpawnInfoAsset.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GroundObstacleSpawnInfoAsset", menuName = "Ralratra/GroundObstacleSpawnInfo")]
public class GroundObstacleSpawnInfoAsset : SpawnInfoAsset
{
}
