/*
 * Holds the inventory catalogue as a ScriptableObject and keeps each item's state in PlayerPrefs.
 * OnEnable loads purchased flags, amounts and upgrade levels into the list through PlayerPref, and
 * OnDisable writes them back the same way. PickItem, DropItem and UseItem find an item by its
 * InventoryType and refresh its InventoryItem button. Details.Purchased and Upgrade.Next write
 * their own keys as soon as they change. The purchased flag is stored under the type name, the
 * amount under the item name plus amountTitle, and an upgrade level under the type name plus the
 * upgrade type.
 */
using System.Collections.Generic;
using UnityEngine;
using Belderix.Enum;

namespace Belderix.Inventory
{
    [CreateAssetMenu(fileName = "InventoryDetail", menuName = "InventoryDetail", order = 5)]
    public class InventoryDetail : ScriptableObject
    {
        public List<Details> ivList;

        void OnEnable()
        {
            PlayerPref(false);
        }

        void OnDisable()
        {
            PlayerPref(true);
        }       

        public void PickItem(InventoryType type, float amount)
        {
            Details detail = getCurrentDetail(type);

            if (detail != null)
            {
                // Amounts add up: an item holding 10 that picks up 5 ends at 15.
                detail.picked = true;
                detail.amount += amount;
                if (detail.inventoryItem)
                {
                    var _button = detail.inventoryItem.GetComponent<UnityEngine.UI.Button>();
                    if (_button)
                    {
                        detail.inventoryItem.gameObject.SetActive(detail.picked);//bool detail.picked
                        _button.interactable = detail.picked;//bool detail.picked
                        // A picked item moves to the front of its parent so it is listed first,
                        // and its image is reset to white.
                        _button.gameObject.transform.SetAsFirstSibling();
                        _button.GetComponent<UnityEngine.UI.Image>().color = Color.white;
                    }
                    detail.inventoryItem.SetDetail(detail);
                }
            }
        }

        public void DropItem(InventoryType type)
        {
            Details detail = getCurrentDetail(type);
            if (detail != null)
            {
                detail.picked = false;
                if (detail.inventoryItem)
                {
                    detail.inventoryItem.gameObject.SetActive(false);
                }
            }
        }

        public void UseItem(InventoryType type, float amount)
        {
            Details detail = getCurrentDetail(type);
            if (detail != null)
            {
                if (detail.inventoryItem)
                {
                    // Clamps a negative amount back to zero before the button is redrawn, and only
                    // when the item has a button.
                    if (detail.amount < 0)
                    {
                        detail.amount = 0;
                    }
                    detail.inventoryItem.SetDetail(detail);
                }
            }
        }

        public Details getCurrentDetail(InventoryType _type)
        {
            // Returns the first item of that type, so a duplicate type further down the list is
            // never found; returns null when none matches.
            for (int i = 0; i < ivList.Count; i++)
            {
                if (ivList[i].type == _type)
                {
                    return ivList[i];
                }
            }
            return null;
        }

        public void PlayerPref(bool isSet)
        {
            foreach (Details detail in ivList)
            {
                string the_type = detail.type.ToString();
                string amount_type = detail.name + detail.amountTitle;
                if (isSet)
                {
                    // Once the flag key exists, the saved flag is true for a purchased or default
                    // item, and the amount is saved truncated to int, so 12.7 is stored as 12.
                    if (PlayerPrefs.HasKey(the_type))
                    {
                        PlayerPrefs.SetInt(the_type, (detail.purchased || detail.IsDefault) ? 1 : 0);
                        PlayerPrefs.SetInt(amount_type, (int)detail.amount);
                    }
                    else
                    {
                        // On the first save, only default items are marked owned; weapons get a
                        // stored amount of 0, while other items keep their current amount.
                        PlayerPrefs.SetInt(the_type, detail.IsDefault ? 1 : 0);
                        PlayerPrefs.SetInt(amount_type, (detail.uiGroup == InventoryGroup.Weapon) ? 0 : (int)detail.amount);
                    }
                }
                else
                {
                    if (PlayerPrefs.HasKey(the_type))
                    {
                        detail.purchased = (PlayerPrefs.GetInt(the_type, 0) == 1) ? true : false;//bool detail.purchased
                        // If the amount key is missing, the amount falls back to pickAmount.
                        detail.amount = PlayerPrefs.GetInt(amount_type, (int)detail.pickAmount);
                    }
                    else
                    {
                        detail.purchased = (detail.IsDefault) ? true : false;
                        // Without a flag key, ownership comes from IsDefault, and a weapon's
                        // amount defaults to 0 unless an amount key was saved.
                        detail.amount = PlayerPrefs.GetInt(amount_type, (detail.uiGroup == InventoryGroup.Weapon) ? 0 : (int)detail.amount);
                    }
                    // An item counts as picked when it has any amount left or is owned.
                    detail.picked = (detail.amount > 0 || detail.purchased) ? true : false;
                    // Each upgrade climbs back to its stored level one level at a time, as Next
                    // reached it, so its value comes back as it was bought.
                    foreach (Details.Upgrade upgrade in detail.upgradeList)
                    {
                        int level = PlayerPrefs.GetInt(detail.type.ToString() + upgrade.type.ToString(), 0);
                        // With StartValue 2, Factor 1 and a stored level of 2, the first Next adds
                        // 2 × 1 and the second adds 2 × 2, so Value ends 6 above where it started.
                        while (upgrade.Index < level)
                        {
                            upgrade.Next(detail.type);
                        }
                    }
                }
            }
        }
    }

    [System.Serializable]
    public class Details
    {
        public string name;
        public InventoryType type;

        [HideInInspector]
        public bool IsShowDetail;

        [Tooltip("In App Sku")]
        public string inappSKU;

        [Tooltip("Discount off sku")]
        public string discountSKU;

        public bool hasDiscountOffer;

        [Tooltip("Inventory item type.")]
        public string weaponShortDetails;
        public int priceInCash;

        [Tooltip("Inventory item  group :means yeh kis group ka item hai like :survival or Weapon  ")]
        public InventoryGroup uiGroup;

        [Tooltip("Inventory item  Picked :means yeh  us wakt true ho ga jub weapon purchase hai ya pick kia hai.. ")]
        public bool picked;

        [Tooltip("Inventory item  Purchased :means jb hum is ko true krain ge is yeh inventory men automatic add ho jae ga.. ")]
        public bool purchased;

        public bool IsDefault;
        public bool isReuse;
        public bool isDirectApply;

        [HideInInspector]
        public bool isAmount;

        public string amountTitle;

        [Range(0f, 100f)]
        public float amount;
        [Range(0f, 100f)]
        public float pickAmount;
        public Sprite ivSprite;

        [HideInInspector]
        public InventoryItem inventoryItem;
        [HideInInspector]
        public bool IsUpgrade;

        public List<Upgrade> upgradeList;
        [System.Serializable]
        public class Upgrade
        {
            public float Value;
            public InventoryUpgradeType type;

            public Sprite Icon;
            public float StartValue;
            public int Index;
            public int InitialPrice = 100;
            public float Factor = 1;

            public void SetValue(InventoryType ivType)
            {
                // Reads the saved level and adds StartValue × Index × Factor to Value, so each
                // call builds on the value already reached instead of recomputing it from a base.
                Index = PlayerPrefs.GetInt(ivType.ToString() + type.ToString(), 0);
                Value += (StartValue * Index) * Factor;
            }

            public void Next(InventoryType ivType)
            {
                Index = Index + 1;

                // The level is saved before SetValue runs, because SetValue reads it back from the
                // same key.
                PlayerPrefs.SetInt(ivType.ToString() + type.ToString(), Index);

                SetValue(ivType);
            }

            public float NextValue
            {
                get
                {
                    // Gives what the next Next would produce: with Value 6, StartValue 2, Index 2
                    // and Factor 1 this is 6 + 2 × 3 = 12.
                    return Value + (StartValue * (Index + 1)) * Factor;
                }
            }
            public int getUpgradePrice
            {
                get
                {
                    // The price grows in a straight line with the level: InitialPrice 100, Index 2
                    // and Factor 1 give 100 + 2 × 100 × 1 = 300, truncated to int.
                    return (int)(InitialPrice + (Index * InitialPrice * Factor));
                }

            }
        }


        public float getUpgardeValue(InventoryUpgradeType ugType)
        {

            foreach (Upgrade upgradeItem in upgradeList)
            {
                // The first upgrade of the requested type is returned; the result is 0 when the
                // item has none.
                if (upgradeItem.type.Equals(ugType))
                {
                    return upgradeItem.Value;
                }
            }
            return 0f;
        }
        public void Purchased()
        {
            // Saves the owned flag at once under the type name, the key PlayerPref reads; each
            // call also adds one more pickAmount to the amount.
            PlayerPrefs.SetInt(type.ToString(), 1);//bool purchased
            amount += pickAmount;
            purchased = true;
        }
    }
}
