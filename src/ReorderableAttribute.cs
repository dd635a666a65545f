using UnityEngine;

/// <summary>
/// Unity property attribute carrying four display flags, each defaulting to true.
/// </summary>
public class ReorderableAttribute : PropertyAttribute {

    public bool showAdd = true;
    public bool showDelete = true;
    public bool showOrder = true;
    public bool showBox = true;
	
}
