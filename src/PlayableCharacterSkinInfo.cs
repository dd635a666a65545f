/*
 * Serializable data for one character skin: its skin string, display name, price, and owned and
 * active flags.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayableCharacterSkinInfo
{
    public string skin;

    public string name;

    public int price;

    public bool isOwned;

    public bool isActive;

    public PlayableCharacterSkinInfo()
    {

    }
}
