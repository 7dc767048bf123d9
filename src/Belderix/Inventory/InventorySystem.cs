using System;
using Belderix.Enum;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    /// <summary>
    /// The player's inventory: builds one InventoryItem per item of the InventoryDetail, hands
    /// picks, uses and purchases on to the InventoryDetail, and reports every use through ItemUse
    /// (PlayerInventoryAction applies it to the player).
    /// </summary>
    public class InventorySystem : MonoBehaviour
    {
        public static InventorySystem Instance;

        /// <summary>
        /// Raised with the type and amount of every item used.
        /// </summary>
        public static event Action<InventoryType, float> ItemUse;

        /// <summary>
        /// The panel that shows the selected item (buy, select, upgrades).
        /// </summary>
        public InventorySelected SelectedInventory;

        [SerializeField] private GameObject inventoryPanel;
        [SerializeField] private InventoryItem itemPrefab;
        [SerializeField] private CanvasRenderer itemsGroup;
        [SerializeField] private Transform selector;
        [SerializeField] private Text totalCashText;

        InventoryDetail ivDetail;

        void Awake()
        {
            Instance = this;
        }

        void Start()
        {
            ivDetail = Generic.Instance.ivDetail;
            foreach (Details detail in ivDetail.ivList)
            {
                InventoryItem item = Instantiate(itemPrefab, itemsGroup.transform);
                item.name = detail.type.ToString();
                item.transform.localScale = Vector3.one;
                // Linked both ways, so the InventoryDetail refreshes this button on pick and use.
                detail.inventoryItem = item;
                item.SetDetail(detail);
                // Only owned or picked items show in the inventory.
                item.gameObject.SetActive(detail.picked);
            }
            UpdateTotalCash();
        }

        /// <summary>
        /// Uses the item: its button is refreshed and the use is reported through ItemUse.
        /// </summary>
        public void OnInventoryItemUse(InventoryType type, float amount)
        {
            ivDetail.UseItem(type, amount);
            if (ItemUse != null)
            {
                ItemUse(type, amount);
            }
        }

        public void OnInventoryItemPick(InventoryType type, float amount)
        {
            ivDetail.PickItem(type, amount);
        }

        /// <summary>
        /// A purchased item (already marked purchased with its amount) shows in the inventory.
        /// </summary>
        public void OnInventoryPurchase(InventoryType type, float amount)
        {
            // Picking nothing shows and refreshes the item's button without adding to its amount.
            ivDetail.PickItem(type, 0);
        }

        /// <summary>
        /// Uses an item at once instead of keeping it. With onlyDirectApply the item is used only
        /// when it is a direct-apply item.
        /// </summary>
        public void DirectUse(InventoryType type, float amount, bool onlyDirectApply)
        {
            Details detail = ivDetail.getCurrentDetail(type);
            if (detail != null && (!onlyDirectApply || detail.isDirectApply))
            {
                OnInventoryItemUse(type, amount);
            }
        }

        public void SelectedItem(Details detail)
        {
            SelectedInventory.Select(detail);
        }

        /// <summary>
        /// Moves the selection marker onto the selected item.
        /// </summary>
        public void SetSelector(Transform target)
        {
            selector.gameObject.SetActive(true);
            selector.position = target.position;
        }

        /// <summary>
        /// Opens the inventory: owned items and items in stock are shown, the others dropped.
        /// </summary>
        public void ShowPlayerInventory()
        {
            inventoryPanel.SetActive(true);
            foreach (Details detail in ivDetail.ivList)
            {
                if (detail.purchased || detail.amount > 0)
                {
                    ivDetail.PickItem(detail.type, 0);
                }
                else
                {
                    ivDetail.DropItem(detail.type);
                }
            }
        }

        public void UpdateTotalCash()
        {
            totalCashText.text = Generic.Instance.Cash.ToString();
            MainMenuController.ShowCash();
        }
    }
}
