/*
 * An asset type holding obstacle spawn info, created from the asset menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ObstacleSpawnInfoAsset", menuName = "Ralratra/ObstacleSpawnInfo")]
public class ObstacleSpawnInfoAsset : SpawnInfoAsset
{
}
