using Spine;
using UnityEngine;

/// <summary>
/// The behaviour of costume item inside the shop panel, inherits from the <see cref="PanelItemControllerBase"/>
/// main abstract class.
/// </summary>
public class CostumePanelItemController : PanelItemControllerBase
{
    private PlayableCharacterSkinInfo playableCharacterSkinInfo;

    private PortraitController portraitController;

    /// <summary>
    /// The playable character info this costume item controller carries
    /// </summary>
    /// <returns> The playable character info </returns>
    /// <value> The playable character info </value>
    public override PlayableCharacterInfo PlayableCharacterInfo
    {
        get
        {
            return playableCharacterInfo;
        }
        set
        {
            playableCharacterInfo = value;
            // Requires playerController to be set on the info; this also makes the portrait for
            // this character the container's ActivePortrait, which the skin setter reads.
            PlayableCharacter = playableCharacterInfo.playerController.playableCharacter;
            portraitContainerController.ActivatePortrait(PlayableCharacter);
        }
    }

    /// <summary>
    /// The playable character shop info this costume item controller carries
    /// </summary>
    /// <returns> The playable character shop info </returns>
    /// <value> The playable character shop info </value>
    public override PlayableCharacterSkinInfo PlayableCharacterSkinInfo
    {
        get
        {
            return playableCharacterSkinInfo;
        }
        set
        {
            playableCharacterSkinInfo = value;
            // Depends on PlayableCharacterInfo being assigned first, since that call picks which
            // portrait is active.
            portraitController = portraitContainerController.ActivePortrait;
            portraitController.SkeletonGraphic.Skeleton.SetSkin(playableCharacterSkinInfo.skin);
            // Freezing keeps the item's portrait static once the skin is applied.
            portraitController.SkeletonGraphic.freeze = true;
            Name = playableCharacterSkinInfo.name;
            Price = playableCharacterSkinInfo.price;
            isOwned = playableCharacterSkinInfo.isOwned;
            HandlePriceVisibility();
            // Skins are compared by reference, so only the costume whose skin object is the
            // character's ActiveSkin shows the check icon.
            isActive = (playableCharacterInfo.ActiveSkin == playableCharacterSkinInfo.skin);
            if (isActive)
            {
                checkIconImage.enabled = true;
                priceText.enabled = false;
                coinIconImage.enabled = false;
            }
        }
    }

    /// <summary>
    /// Determines if the character is owned
    /// </summary>
    /// <returns> Is the character owned </returns>
    /// <value> Is the character owned </value>
    public override bool IsOwned
    {
        get
        {
            return isOwned;
        }
        set
        {
            isOwned = value;
            // Writes through to the shared skin info so ownership survives outside this panel item
            // and is picked up by saving.
            playableCharacterSkinInfo.isOwned = isOwned;
            HandlePriceVisibility();
        }
    }

    public override void Initialize()
    {
        // Shares the owner's filtered list by reference, so Activate always walks whatever
        // costumes that list holds at the time.
        itemList = Owner.FilteredCostumeItemList;
    }

    protected override void HandlePriceVisibility()
    {
        // Reads ownership from the skin info rather than the character info, unlike the base
        // version.
        if (!playableCharacterSkinInfo.isOwned)
        {
            priceText.text = Price.ToString();
            priceText.enabled = true;
            coinIconImage.enabled = true;
        }
        else
        {
            priceText.enabled = false;
            coinIconImage.enabled = false;
        }
    }
}
