/*
 * Editor-created asset listing the prefabs a spawner may create, each with a weight that defaults
 * to 1.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SpawnInfoAsset", menuName = "Ralratra/SpawnInfo")]
public class SpawnInfoAsset : ScriptableObject
{
    [Serializable]
    public class SpawnInfo
    {
        public GameObject prefab;
        public float weight = 1f;
    }

    [Reorderable]
    public List<SpawnInfo> spawnInfos;
}
