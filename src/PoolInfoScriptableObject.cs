/*
 * Asset holding a list of PoolInfo entries that is edited in the Inspector.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "PoolInfoAsset", menuName = "Ralratra/Pool Info Asset")]
public class PoolInfoScriptableObject : ScriptableObject
{
    [SerializeField, Reorderable]
    private List<PoolInfo> poolInfos;

    public List<PoolInfo> PoolInfos
    {
        get
        {
            // Created on first access when the asset has no list, so callers never get null.
            if (poolInfos == null)
            {
                poolInfos = new List<PoolInfo>();
            }

            return poolInfos;
        }
    }
}
