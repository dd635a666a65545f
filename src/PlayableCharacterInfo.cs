using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Inspector data for one playable character: its prefab, skins, price and ownership.
/// </summary>
[Serializable]
public class PlayableCharacterInfo
{
    public string name;

    /// <summary>
    /// First in the list equals to skin default.
    /// </summary>
    [Space]
    [Reorderable]
    public List<PlayableCharacterSkinInfo> skinInfos;

    public bool isOwned;

    public PlayerController playerController;

    /// <summary>
    /// Display in character selection screen.
    /// </summary>
    public Sprite portrait;

    public int price;

    /// <summary>
    /// Default is skinInfos[0].skin
    /// </summary>
    public string ActiveSkin { get; set; }

    /// <summary>
    /// ActiveSkin has no initialiser, so it is always null here and starts as "00".
    /// </summary>
    public PlayableCharacterInfo()
    {
        if (ActiveSkin == null)
        {
            ActiveSkin = "00";
        }
    }
}
