using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base/main class that handles the buying/selecting character and costumes
/// </summary>
public abstract class PanelItemControllerBase : CustomMonoBehaviour
{
    [Space]
    [SerializeField]
    protected Image coinIconImage;

    [SerializeField]
    protected Image checkIconImage;

    [Space]
    [SerializeField]
    protected PortraitContainerController portraitContainerController;

    /// <summary>
    /// Sibling items that Activate deselects; subclasses fill it in Initialize.
    /// </summary>
    protected List<PanelItemControllerBase> itemList;

    protected TextMeshProUGUI priceText;

    protected PlayableCharacterInfo playableCharacterInfo;

    protected bool isOwned;

    protected bool isActive;

    /// <summary>
    /// The playable character info this panel item controller carries
    /// </summary>
    /// <returns> The playable character info </returns>
    /// <value> The playable character info </value>
    public abstract PlayableCharacterInfo PlayableCharacterInfo
    {
        get;
        set;
    }

    /// <summary>
    /// Determines if the character is owned
    /// </summary>
    /// <returns> Is the character owned </returns>
    /// <value> Is the character owned </value>
    public abstract bool IsOwned
    {
        get;
        set;
    }

    /// <summary>
    /// The controller that owns this <see cref ="PanelItemControllerBase"/>
    /// </summary>
    /// <value></value>
    public ShopMenuController Owner
    {
        get;
        set;
    }

    /// <summary>
    /// The represented playable character
    /// </summary>
    /// <returns> The playable character </returns>
    /// <value> The playable character </value>
    public PlayableCharacter PlayableCharacter
    {
        get;
        protected set;
    }

    /// <summary>
    /// The name of the character or costume
    /// </summary>
    /// <returns> The name of the character or costume </returns>
    /// <value> The name of the character or costume </value>
    public string Name
    {
        get;
        protected set;
    }

    /// <summary>
    /// The price of the character or costume
    /// </summary>
    /// <returns> The price of the character or costume </returns>
    /// <value> The price of the character or costume </value>
    public int Price
    {
        get;
        protected set;
    }

    /// <summary>
    /// The playable character skin info this panel item carries
    /// </summary>
    public virtual PlayableCharacterSkinInfo PlayableCharacterSkinInfo
    { 
        get;
        set;
    }

    public bool IsActive
    {
        get
        {
            return isActive;
        }
        set
        {
            isActive = value;
            Activate();
        }
    }

    public PortraitContainerController PortraitContainerController
    {
        get
        {
            return portraitContainerController;
        }
    }
    public Button Button
    {
        get;
        private set;
    }
    public List<PanelItemControllerBase> ItemList
    {
        get
        {
            return itemList;
        }
    }

    private void Awake()
    {
        // Takes the first TextMeshProUGUI found under this item, so the price text must be the
        // first one in the hierarchy.
        priceText = GetComponentInChildren<TextMeshProUGUI>();
        Button = GetComponent<Button>();
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    public abstract void Initialize();

    protected virtual void HandlePriceVisibility()
    {
        // Used by character items, where ownership lives on the character info.
        if (!playableCharacterInfo.isOwned)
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

    /// <summary>
    /// Keeps at most one item in itemList marked active: turning this one on clears the check icon
    /// and isActive of every sibling.
    /// </summary>
    protected virtual void Activate()
    {
        if (isActive)
        {
            var costumeItemCount = itemList.Count;

            for (int i = 0; i < costumeItemCount; i++)
            {
                var panelItem = itemList[i];

                if (panelItem == this)
                {
                    checkIconImage.enabled = true;
                    priceText.enabled = false;
                    coinIconImage.enabled = false;
                }
                else
                {
                    panelItem.checkIconImage.enabled = false;
                    // Checks this item's ownership, not the sibling's, so a sibling's price only
                    // reappears when this item is unowned.
                    if (!IsOwned)
                    {
                        panelItem.priceText.enabled = true;
                        panelItem.coinIconImage.enabled = true;
                    }
                    // Writes the field directly rather than the IsActive property, so siblings do
                    // not run Activate recursively.
                    panelItem.isActive = false;
                }
            }
        }
        else
        {
            checkIconImage.enabled = false;
            if (!IsOwned)
            {
                priceText.enabled = true;
                coinIconImage.enabled = true;
            }
        }
    }
}
