using UnityEngine;

// A scrolling pickup; the player's bonus controller of the same BonusType takes it.
public class BonusCollectibleBase : ScrollableBase
{
    public BonusType BonusType { get; protected set; }

    public SpriteRenderer SpriteRenderer
    {
        get { return spriteRenderer; }
    }
}
