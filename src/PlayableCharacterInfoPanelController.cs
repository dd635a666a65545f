/*
 * Shows the details of the shop item that was selected and drives a single action button in one of
 * four states: character or costume, owned or not owned. ShopMenuController calls SetPanelState
 * whenever a character or costume is selected. That call records the state and the item, fills in
 * the title, description and button, and puts the right skin on the shared portrait.
 * OnButtonTapped then acts on whatever state and item were set last: it starts play with an owned
 * character, buys through a confirmation dialog, or equips an owned costume. Each action calls
 * SetPanelState again so the panel shows the new ownership or equipped skin, and then saves
 * game-play and character data.
 */
using I2.Loc;
using Rewired.ComponentControls;
using Spine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

/// <summary>
/// This class represents the shop menu info panel controller.
/// Contains all the logic for when to display buy/equip buttons, and also
/// handles the events for when any of the buttons is pressed on a certain state
/// </summary>
public class PlayableCharacterInfoPanelController : CustomMonoBehaviour
{
    /// <summary>
    /// The four states that SetPanelState can show; OnButtonTapped chooses its action from the one
    /// set last.
    /// </summary>
    public enum PanelState
    {
        CharacterOwned,
        CharacterUnowned,
        CostumeOwned,
        CostumeUnowned,
    }

    [Space]
    [SerializeField]
    private TextMeshProUGUI titleText;

    [SerializeField]
    private TextMeshProUGUI descriptionText;

    [SerializeField]
    private TouchButton button;

    [SerializeField]
    private Image buttonCoinIconImage;

    [SerializeField]
    private TextMeshProUGUI buttonText;

    [SerializeField]
    private PortraitContainerController portraitContainerController;

    /// <summary>
    /// Set by the first instance to wake; only that instance subscribes to the button.
    /// </summary>
    private static PlayableCharacterInfoPanelController instance;

    /// <summary>
    /// The state last passed to SetPanelState, always stored together with ItemController;
    /// OnButtonTapped reads both.
    /// </summary>
    private PlayableCharacterInfoPanelController.PanelState panelState;
    /// <summary>
    /// Determines which panel item controller is selected
    /// </summary>
    /// <value>
    /// A panel item controller reference
    /// </value>
    public PanelItemControllerBase ItemController
    {
        get;
        private set;
    }

    private AnimationState animationState;

    private void Awake()
    {
        // A second instance returns here without subscribing, so only the first instance responds
        // to taps.
        if (instance)
        { 
            return;
        }
        instance = this;
        button.ButtonUpEvent += OnButtonTapped;
    }

    private void OnButtonTapped()
    {
        // Acts on the state and item from the most recent SetPanelState call.
        switch (panelState)
        {
            case PanelState.CharacterOwned:
                SoundFxManager.Instance.PlayButtonTap();
                // Marking the item active also clears the check marks on the other items in its
                // list. Calling SetPanelState again then refreshes the panel before the data is
                // saved.
                GameManager.Instance.ActiveCharacter = ItemController.PlayableCharacter;
                ItemController.IsActive = true;
                SetPanelState(PanelState.CharacterOwned, ItemController);
                SaveManager.SaveGamePlayData();
                SaveManager.SaveCharacterData();
                // The new game starts only in the subscription callback, which runs after the
                // one-second fade-out coroutine finishes. The menu is closed first, so no menu is
                // shown when gameplay begins.
                Observable.FromCoroutine(_ => FadeScreenEffectController.Instance.FadeOutScreenCoroutine(fadeDuration: 1))
                    .Subscribe(_ =>
                    {
                        MenuManager.Instance.ActivateMenu(Menu.None);
                        GameManager.Instance.NewGame();
                    });
                break;

            case PanelState.CharacterUnowned:
                SoundFxManager.Instance.PlayButtonTap();
                // Buying waits for confirmation: the purchase lambda is passed as the dialog's
                // positive action, so coins are taken only if the positive button is pressed.
                PromptDialogController.Instance.Show($"{ScriptLocalization.UI_PromptDialog.AreYouSure}?", 
                    DialogType.Question, 
                    () =>
                    {
                        SoundFxManager.Instance.PlayShopItemBought();
                        // SetPanelState makes this button interactable only when the coins cover
                        // the price; for example, 150 coins buying a 100-coin character leaves 50.
                        GamePlayObserver.Instance.Coins.Value -= ItemController.Price;
                        ItemController.IsOwned = true;
                        SetPanelState(PanelState.CharacterOwned, ItemController);
                        SaveManager.SaveGamePlayData();
                        SaveManager.SaveCharacterData();
                    });
                break;

            case PanelState.CostumeOwned:
                SoundFxManager.Instance.PlayButtonTap();
                // Equipping sets the character's active skin to this costume. The check in
                // SetPanelState then finds the two skins equal and disables the Equip button.
                ItemController.PlayableCharacterInfo.ActiveSkin = ItemController.PlayableCharacterSkinInfo.skin;
                ItemController.IsActive = true;
                SetPanelState(PanelState.CostumeOwned, ItemController);
                SaveManager.SaveGamePlayData();
                SaveManager.SaveCharacterData();
                break;

            case PanelState.CostumeUnowned:
                SoundFxManager.Instance.PlayButtonTap();
                PromptDialogController.Instance.Show($"{ScriptLocalization.UI_PromptDialog.AreYouSure}?",
                     DialogType.Question,
                     () =>
                     {
                         SoundFxManager.Instance.PlayShopItemBought();
                         GamePlayObserver.Instance.Coins.Value -= ItemController.Price;
                         // Only costume purchases raise the owned-costume counter; character
                         // purchases do not.
                         GamePlayObserver.Instance.TotalOwnedCostumeCount.Value += 1;
                         ItemController.IsOwned = true;
                         SetPanelState(PanelState.CostumeOwned, ItemController);
                         SaveManager.SaveGamePlayData();
                         SaveManager.SaveCharacterData();
                     }); 
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Must be called before any tap is handled, because it sets the state and the item that
    /// OnButtonTapped uses.
    /// </summary>
    public void SetPanelState(PanelState panelState, PanelItemControllerBase panelItemControllerBase)
    {
        this.panelState = panelState;
        ItemController = panelItemControllerBase;

        switch (this.panelState)
        {
            case PanelState.CharacterOwned:
                titleText.text = ItemController.Name;
                // The portrait is switched to this character before its skin is set, because
                // ActivatePortrait is what updates ActivePortrait.
                portraitContainerController.ActivatePortrait(ItemController.PlayableCharacter);
                portraitContainerController.ActivePortrait.SkeletonGraphic.Skeleton.SetSkin(ItemController.PlayableCharacterInfo.ActiveSkin);
                // Gives every item in the selected item's list its character's current active
                // skin, for example after a costume was equipped.
                SyncPanelItemActiveSkins();
                descriptionText.text = string.Empty;
                buttonText.text = ScriptLocalization.UI_Menus_ShopMenu.Play;
                SetButtonVisibility(isButtonVisible: true, isCoinVisible: false);
                break;

            case PanelState.CharacterUnowned:
                titleText.text = ItemController.Name;
                portraitContainerController.ActivatePortrait(ItemController.PlayableCharacter);
                portraitContainerController.ActivePortrait.SkeletonGraphic.Skeleton.SetSkin(ItemController.PlayableCharacterInfo.ActiveSkin);
                SyncPanelItemActiveSkins();
                descriptionText.text = $"{ScriptLocalization.UI_Menus_ShopMenu.BuyCharacterFor}:";
                buttonText.text = ItemController.Price.ToString();
                buttonCoinIconImage.enabled = true;
                // The buy button is interactable only when the coins reach the price: 99 coins
                // against a price of 100 leaves it disabled, and 100 coins enables it.
                bool isInteractable = GamePlayObserver.Instance.Coins.Value >= ItemController.Price;
                SetButtonVisibility(isButtonVisible: isInteractable, isCoinVisible: true);
                break;

            // The costume states leave the title and the active portrait as they were. They only
            // change the skin of the portrait that the last character selection activated, to
            // preview the costume.
            case PanelState.CostumeOwned:
                descriptionText.text = string.Empty;
                buttonText.text = ScriptLocalization.UI_Menus_ShopMenu.Equip;
                portraitContainerController.ActivePortrait.SkeletonGraphic.Skeleton.SetSkin(ItemController.PlayableCharacterSkinInfo.skin);
                // Equip is offered only while this costume is not already the active skin.
                bool isEquipButtonInteractable = ItemController.PlayableCharacterInfo.ActiveSkin != ItemController.PlayableCharacterSkinInfo.skin;
                SetButtonVisibility(isButtonVisible: isEquipButtonInteractable, isCoinVisible: false);
                break;

            case PanelState.CostumeUnowned:
                descriptionText.text = $"{ScriptLocalization.UI_Menus_ShopMenu.BuyCostumeFor}:";
                buttonText.text = ItemController.Price.ToString();
                portraitContainerController.ActivePortrait.SkeletonGraphic.Skeleton.SetSkin(ItemController.PlayableCharacterSkinInfo.skin);
                // A costume can be bought only if its character is owned and the coins cover the
                // price.
                bool isInteractableCostume = ItemController.PlayableCharacterInfo.isOwned && GamePlayObserver.Instance.Coins.Value >= ItemController.Price;
                SetButtonVisibility(isButtonVisible: isInteractableCostume, isCoinVisible: true);
                break;
        }
    }

    private void SyncPanelItemActiveSkins()
    {
        // This is the list that the selected item's Initialize assigned.
        var itemList = ItemController.ItemList;
        int itemCount = itemList.Count;

        for (int i = 0; i < itemCount; i++)
        {
            var panelItemController = itemList[i];
            panelItemController.PortraitContainerController.ActivePortrait.SkeletonGraphic.Skeleton.SetSkin
                (panelItemController.PlayableCharacterInfo.ActiveSkin);
        }
    }

    /// <summary>
    /// Both branches end with the button interactable exactly when isButtonVisible is true, and
    /// with the coin icon enabled exactly when isCoinVisible is true.
    /// </summary>
    private void SetButtonVisibility(bool isButtonVisible, bool isCoinVisible)
    {
        if (isCoinVisible)
        {
            button.interactable = !isButtonVisible;
            buttonCoinIconImage.enabled = isCoinVisible;
            button.interactable = isButtonVisible;
        }
        else
        {
            button.interactable = !isButtonVisible;
            button.interactable = isButtonVisible;
            buttonCoinIconImage.enabled = isCoinVisible;
        }
    }
}
