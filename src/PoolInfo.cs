using System;
using UnityEngine;

[Serializable]
public class PoolInfo
{
    /// <summary>
    /// Serializable so PoolInfoScriptableObject can store a list of these.
    /// </summary>
    public string name;
    public GameObject prefab;
    public int size;
}
