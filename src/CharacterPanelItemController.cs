/*
 * Fills a shop panel entry from a playable character's info: the info setter copies name, price
 * and ownership, shows the matching portrait and marks the entry when it is the active character.
 * IsOwned writes ownership back into the same info object. Initialize binds the entry to its
 * owner's character item list.
 */
using UnityEngine;

public class CharacterPanelItemController : PanelItemControllerBase
{
    public override PlayableCharacterInfo PlayableCharacterInfo
    {
        get => playableCharacterInfo;
        set
        {
            playableCharacterInfo = value;
            // The character comes from the info's player controller, so every later step,
            // including the active check below, compares against that same controller's character.
            PlayableCharacter = playableCharacterInfo.playerController.playableCharacter;
            Name = playableCharacterInfo.name;
            portraitContainerController.ActivatePortrait(PlayableCharacter);
            Price = playableCharacterInfo.price;
            isOwned = playableCharacterInfo.isOwned;
            // The price visibility is set first and the active branch below then overrides it, so
            // an active character shows only the check icon.
            HandlePriceVisibility();
            isActive = GameManager.Instance.ActiveCharacter == playableCharacterInfo.playerController.playableCharacter;

            if (isActive)
            {
                checkIconImage.enabled = true;
                priceText.enabled = false;
                coinIconImage.enabled = false;
            }
        }
    }

    public override bool IsOwned
    {
        get => isOwned;
        set
        {
            isOwned = value;
            // Writing through to the shared info keeps the setter above and any other reader of
            // that info in agreement.
            playableCharacterInfo.isOwned = isOwned;
            HandlePriceVisibility();
        }
    }

    public override void Initialize()
    {
        itemList = Owner.CharacterItemList;
    }
}
