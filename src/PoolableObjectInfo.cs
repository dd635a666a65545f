/*
 * Component carrying one public integer size, set per object in the Inspector.
 */
using UnityEngine;

public class PoolableObjectInfo : CustomMonoBehaviour
{
    public int size;
}
