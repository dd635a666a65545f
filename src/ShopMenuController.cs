/*
 * Builds and runs the shop menu. On Start it spawns one item per playable character and one per
 * skin, wires them into two radio panels, opens the first tab and selects the active character. A
 * selection in either radio panel goes to the info panel's SetPanelState with an owned or unowned
 * state. When the costumes panel is shown, only the costumes of the character last shown in the
 * info panel stay active; they are collected into FilteredCostumeItemList and the equipped one is
 * selected. The back and options buttons save game-play and character data before leaving the
 * shop.
 */
using TMPro;
using UnityEngine;
using System.Collections.Generic;
using UniRx;

/// <summary>
/// Controls the whole shop menu.
/// </summary>
public class ShopMenuController : MenuBase
{
    [Header("References:")]
    [SerializeField]
    private RadioPanelController charactersPanelRadioController;

    [SerializeField]
    private RadioPanelController costumesPanelRadioController;

    [SerializeField]
    private TextMeshProUGUI coinsText;

    [SerializeField]
    private TabController tabController;

    [Space]
    [SerializeField]
    private GameObject characterPanelItemPrefab;

    [SerializeField]
    private GameObject costumePanelItemPrefab;

    private static ShopMenuController instance;

    private PlayableCharacterInfoPanelController playableCharacterInfoPanelController;

    private GameObject selectedCharacter;

    public ShopMenuController()
    {
        Menu = global::Menu.Shop;
    }

    public List<PanelItemControllerBase> CharacterItemList
    {
        get;
        private set;
    }

    public List<PanelItemControllerBase> CostumeItemList
    {
        get;
        private set;
    }

    /// <summary>
    /// Each costume item's Initialize stores a reference to this list, so the list is cleared and
    /// refilled but never replaced.
    /// </summary>
    public List<PanelItemControllerBase> FilteredCostumeItemList
    {
        get;
        private set;
    }

    private void Awake()
    {
        // A duplicate destroys only this component and skips all wiring.
        if (instance)
        {
            Destroy(this);
            return;
        }
        instance = this;

        playableCharacterInfoPanelController = GetComponentInChildren<PlayableCharacterInfoPanelController>();

        charactersPanelRadioController.PanelActivated += OnCharactersPanelActivated;
        costumesPanelRadioController.PanelActivated += OnCostumesPanelActivated;
        charactersPanelRadioController.SelectionChanged += OnSelectedCharacterChange;
        costumesPanelRadioController.SelectionChanged += OnSelectedCostumeChange;

        // Keeps the coin label in step with the coin count.
        GamePlayObserver.Instance.Coins.SubscribeToText(coinsText);
    }

    private void Start()
    {
        // Created before CreatePanelItems because each costume item's Initialize stores this list
        // reference.
        FilteredCostumeItemList = new List<PanelItemControllerBase>();

        CreatePanelItems();
        // Opens the first tab without a tap sound.
        tabController.tabInfoList[0].OnHeaderTapped(false);

        // Clicking the button of the active character selects it in the radio panel and fills the
        // info panel.
        var activeCharacterButton = charactersPanelRadioController.Buttons.Find(x => x.GetComponent<CharacterPanelItemController>().IsActive);
        activeCharacterButton.onClick.Invoke();
    }

    private void CreatePanelItems()
    {
        var playableCharacterInfoCount = GameManager.Instance.playableCharacterInfos.Count;
        CharacterItemList = new List<PanelItemControllerBase>(playableCharacterInfoCount);
        CostumeItemList = new List<PanelItemControllerBase>();
        for (int i = 0; i < playableCharacterInfoCount; i++)
        {
            var playableCharacterInfo = GameManager.Instance.playableCharacterInfos[i];
            var characterItemGameObject = characterPanelItemPrefab.Spawn(charactersPanelRadioController.transform);
            var characterPanelItemController = characterItemGameObject.GetComponent<CharacterPanelItemController>();
            characterPanelItemController.Owner = this;
            // Owner is set first because Initialize reads it.
            characterPanelItemController.Initialize();
            characterPanelItemController.PlayableCharacterInfo = playableCharacterInfo;
            CharacterItemList.Add(characterPanelItemController);

            var skinInfoCount = playableCharacterInfo.skinInfos.Count;
            for (int j = 0; j < skinInfoCount; j++)
            {
                var skinInfo = playableCharacterInfo.skinInfos[j];
                var costumeItemGameObject = costumePanelItemPrefab.Spawn(costumesPanelRadioController.transform);
                var costumePanelItemController = costumeItemGameObject.GetComponent<CostumePanelItemController>();
                costumePanelItemController.Owner = this;
                costumePanelItemController.Initialize();
                // PlayableCharacterInfo must be set before PlayableCharacterSkinInfo. Its setter
                // activates the portrait and stores the info that the skin setter reads for the
                // active portrait and active skin.
                costumePanelItemController.PlayableCharacterInfo = playableCharacterInfo;
                costumePanelItemController.PlayableCharacterSkinInfo = skinInfo;
                CostumeItemList.Add(costumePanelItemController);
            }
        }

        // The radio panels are initialized only after all items are spawned, so their button lists
        // include every item. Each panel selects its first button, which already calls
        // SetPanelState.
        charactersPanelRadioController.Initialize();
        costumesPanelRadioController.Initialize();
    }

    private void OnCharactersPanelActivated()
    {
        // Selecting the remembered character again refreshes the info panel when this panel is
        // re-enabled.
        if (selectedCharacter)
        {
            OnSelectedCharacterChange(selectedCharacter);
        }
    }

    private void OnCostumesPanelActivated()
    {
        FilteredCostumeItemList.Clear();

        var costumeItemCount = CostumeItemList.Count;

        for (int i = 0; i < costumeItemCount; i++)
        {
            var costumeItemController = CostumeItemList[i];
            // Costumes are matched by character against the item last passed to SetPanelState,
            // which can be a character item or a costume item.
            var isCurrentPlayableCharacter = (costumeItemController.PlayableCharacter == 
                playableCharacterInfoPanelController.ItemController.PlayableCharacter);

            // SetActive is called only when the active state actually changes.
            if (costumeItemController.gameObject.activeSelf != isCurrentPlayableCharacter)
            {
                costumeItemController.gameObject.SetActive(isCurrentPlayableCharacter);
            }
            
            if (isCurrentPlayableCharacter)
            {
                FilteredCostumeItemList.Add(costumeItemController);
            }
        }

        // The equipped costume is the item marked active. Clicking it selects it in the radio
        // panel and shows it in the info panel.
        var activeItemCostumeButton = FilteredCostumeItemList.Find(x => x.IsActive);
        activeItemCostumeButton.Button.onClick.Invoke();
    }

    private void OnSelectedCharacterChange(GameObject selectedCharacter)
    {
        this.selectedCharacter = selectedCharacter;
        var characterPanelItemController = selectedCharacter.GetComponent<CharacterPanelItemController>();
        // Owned characters get the Play state; other characters get the buy state.
        playableCharacterInfoPanelController.SetPanelState(characterPanelItemController.IsOwned ? 
            PlayableCharacterInfoPanelController.PanelState.CharacterOwned : 
            PlayableCharacterInfoPanelController.PanelState.CharacterUnowned, 
            characterPanelItemController);
    }

    private void OnSelectedCostumeChange(GameObject selectedCostume)
    {
        var costumePanelItemController = selectedCostume.GetComponent<CostumePanelItemController>();
        playableCharacterInfoPanelController.SetPanelState(costumePanelItemController.IsOwned ? 
            PlayableCharacterInfoPanelController.PanelState.CostumeOwned : 
            PlayableCharacterInfoPanelController.PanelState.CostumeUnowned,
            costumePanelItemController);
    }

    /// <summary>
    /// Data is saved before the menu closes, and the same is done before switching to options.
    /// </summary>
    public void OnBackButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();
        SaveManager.SaveGamePlayData();
        SaveManager.SaveCharacterData();
        MenuManager.Instance.DeactivateMenu();
    }

    public void OnOptionsButtonTapped()
    {
        SoundFxManager.Instance.PlayButtonTap();
        SaveManager.SaveGamePlayData();
        SaveManager.SaveCharacterData();
        MenuManager.Instance.ActivateMenu(global::Menu.Options);
    }
}
