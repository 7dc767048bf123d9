/*
 * Builds the character customization panel and passes its clicks on to the character. Show runs
 * once. For each item in each group it creates a hidden entry from the prefab and wires the group
 * button and the item buttons. OnMainButtonClick then switches currentGroup, hiding the old
 * group's entries and showing the new group's. A buy request goes to AdsManager through a one-shot
 * event subscription; a successful purchase is saved by sku in PlayerPrefs and refreshes the view.
 * Item and colour choices pass an id and the group's purchase flag to the character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomCharacterUI : MonoBehaviour
{
    [SerializeField]
    private CustomCharacter character;
    [SerializeField]
    private Customization customization;
    [Space(5),Header("........Items..."), SerializeField]
    private CustomItem prefab;
    [SerializeField]
    private CanvasRenderer prefabCanvas;
    [SerializeField]
    private GameObject colorBox;
    [SerializeField]
    private Button buyButton;
    [SerializeField]
    private Button selectButton;
    [SerializeField]
    private Button PlayButton;
    /// <summary>
    /// The group being displayed. It stays null until the first OnMainButtonClick finds a match,
    /// and every method that reads it checks for null.
    /// </summary>
    private Customization.Group currentGroup;

    #region Customize Class
    [Serializable]
    public class Customization
    {
        public List<Group> groups;

        public enum GroupType
        {
            Face,
            Top,
            Bottom,
            Attachment,
        }
        [Serializable]
        public class Item
        {
            public string Name;
            public int Id;
            public Sprite Icon;
        }
        [Serializable]
        public class Group
        {
            public string sku;
            public Button button;
            public bool IsPurchased;
            public GroupType type;
            public List<Item> items;
            internal List<CustomItem> UIList;
            CustomItem currentItem;
            /// <summary>
            /// Reading returns true when either the field or the PlayerPrefs entry under sku is 1,
            /// so a purchase survives restarts. Writing updates both.
            /// </summary>
            internal bool Purchase
            {
                set
                {
                    PlayerPrefs.SetInt(sku, value ? 1 : 0);
                    IsPurchased = value;
                }
                get
                {
                    return IsPurchased || PlayerPrefs.GetInt(sku, 0) == 1;
                }
            }
            
            /// <summary>
            /// Child 0 of an item entry is its highlight marker. Turning off the previous entry's
            /// marker keeps only one item per group lit.
            /// </summary>
            public void OnItemClick(CustomItem _item)
            {
                if(currentItem != null)
                {
                    currentItem.transform.GetChild(0).gameObject.SetActive(false);
                }
                currentItem = _item;
                _item.transform.GetChild(0).gameObject.SetActive(true);
            }
        }
    }
    #endregion

    // Use this for initialization
    void Start ()
    {
        buyButton.onClick.RemoveAllListeners();
        buyButton.onClick.AddListener(() => {
            BuyButtonClick();
        });

        // Show must run first because it builds the UIList that ClickAction walks. Face is then
        // opened as the starting group.
        Show();
        OnMainButtonClick(Customization.GroupType.Face);
        PlayButton.onClick.AddListener(() => OnPlayButtonClick());
        MainMenuController.Instance.OnInfoChangeClcik(false);

    }
    private void OnEnable()
    {
        // Read on every enable, so the Play button follows the static flag each time the panel
        // opens.
        PlayButton.gameObject.SetActive(MainMenuController.IsPlayButton);
    }
    void OnMainButtonClick(Customization.GroupType type)
    {
        print("Click On" + type.ToString());
        // Hides the old group's marker and entries before currentGroup changes. On the first call
        // currentGroup is null and nothing happens.
        ClickAction(false);
        // If several groups share a type, the last one wins. If none matches, the previous group
        // is shown again.
        foreach (var item in customization.groups)
        {
            if (item.type == type)
            {
                currentGroup = item;
            }
        }
        // Colour only applies to Top and Bottom, so the colour box is hidden for faces and
        // attachments.
        colorBox.gameObject.SetActive((type == Customization.GroupType.Face || type == Customization.GroupType.Attachment) ? false : true);
        ClickAction(true);
    }
    void ClickAction(bool value)
    {
        // Groups with no items are skipped, so their button marker is never toggled.
        if (currentGroup != null && currentGroup.items.Count > 0)
        {
            currentGroup.button.transform.GetChild(0).gameObject.SetActive(value);
            foreach (var item in currentGroup.UIList)
            {
                item.gameObject.SetActive(value);
            }
        }
    }
    void BuyButtonClick()
    {
        print("Buy Button Click");
        if (AdsManager.Instance && currentGroup != null)
        {
            // The handler is added just before the request. It removes itself on its first call,
            // whether or not the purchase succeeded.
            AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct(currentGroup.sku);
        }
    }

    private void Instance_OnItemPurchased(bool _result, string _productID)
    {
        AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
        if (_result)
        {
            currentGroup.Purchase = true;
            // Re-running the switch for the same type hides and then reshows the group, which
            // refreshes its view after the purchase.
            OnMainButtonClick(currentGroup.type);
        }
    }

    void OnPlayButtonClick()
    {
        MainMenuController.Instance.OnInventoryButtonClick(true);
    }
    void Show()
    {
        foreach (var group in customization.groups)
        {
            group.UIList = new List<CustomItem>();
            // Copies the saved state into the field once. The click lambdas below read IsPurchased
            // when clicked, so they also see later purchases.
            group.IsPurchased = group.Purchase;
            group.button.onClick.RemoveAllListeners();
            group.button.onClick.AddListener(() =>
            {
                OnMainButtonClick(group.type);
            });
            Generic.Instance.AddSKU(group.sku);
            foreach (var item in group.items)
            {
                CustomItem customItem = Instantiate(prefab, prefabCanvas.transform);
                customItem.Show(item);
                customItem.gameObject.name = @group.type.ToString()+item.Name;
                customItem.transform.localScale = Vector3.one;
                customItem.gameObject.SetActive(false);
                group.UIList.Add(customItem);
                customItem.ItemButton.onClick.RemoveAllListeners();
                // These lambdas capture this iteration's group, item and customItem. The first listener
                // moves the highlight and the second applies the choice to the character.
                customItem.ItemButton.onClick.AddListener(() =>
                {
                    group.OnItemClick(customItem); 
                });
                switch(group.type)
                {
                    case Customization.GroupType.Face:
                        customItem.ItemButton.onClick.AddListener(() =>
                        {
                            character.CheckFace(item.Id, group.IsPurchased);
                        });
                        break;
                    case Customization.GroupType.Top:
                        customItem.ItemButton.onClick.AddListener(() =>
                        {
                            character.CheckTop(item.Id, group.IsPurchased);
                        });
                        break;
                    case Customization.GroupType.Bottom:
                        customItem.ItemButton.onClick.AddListener(() =>
                        {
                            character.CheckBottom(item.Id, group.IsPurchased);
                        });
                        break;
                    case Customization.GroupType.Attachment:
                        customItem.ItemButton.onClick.AddListener(() =>
                        {
                            character.CheckAttachments(item.Id, group.IsPurchased);
                        });
                        break;
                }
            }
            // The first item of each group starts highlighted, but its click listeners are not
            // invoked, so the character is not changed here.
            if (group.UIList.Count > 0)
            {
                group.OnItemClick(group.UIList[0]);
            }
        }
    }
    public void ChangeColor(int ColorId)
    {
        if (currentGroup != null)
        {

            // Only Top and Bottom take a colour. Face and Attachment ignore it, just as the colour
            // box is hidden for them.
            switch (currentGroup.type)
            {
                case Customization.GroupType.Face:
                    break;
                case Customization.GroupType.Top:
                    character.CheckTopMaterial(ColorId, currentGroup.IsPurchased);
                    break;
                case Customization.GroupType.Bottom:
                    character.CheckBottomMaterial(ColorId, currentGroup.IsPurchased);
                    break;
                case Customization.GroupType.Attachment:
                    break;
            }
        }
    }
    public void OnBackButtonClick()
    {
        MainMenuController.Instance.OnMenuButtonClick();
    }
}
