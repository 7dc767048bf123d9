/*
 * The view for the instant-purchase pop-up. Show copies an ItemDetail's texts and icon into the UI
 * and logs an analytics event, and the two buttons pass their clicks to InstantPurchase.Instance.
 * It also sells the unlock_all product, which on success sets cash and buys every weapon in the
 * catalogue.
 */
using Belderix.Enum;
using UnityEngine;
using UnityEngine.UI;
namespace Belderix.Inventory
{
    public class InstantPurchaseItem : MonoBehaviour
    {
        [SerializeField]
        private Text title;

        [SerializeField]
        private Text name;

        [SerializeField]
        private Text detail;

        [SerializeField]
        private Image icon;

        [SerializeField]
        private Text postiveButtonText;

        [SerializeField]
        private Text negativeButtonText;

        public void Show(ItemDetail item)
        {
            title.text = item.title;
            name.text = item.name;
            detail.text = item.detail;
            icon.sprite = item.icon;
            postiveButtonText.text = item.postiveButtonText;
            negativeButtonText.text = item.negativeButtonText;
            if (AdsManager.Instance)
            {
                // The event uses the dialog title and the item name, so the buy offer and the
                // video offer log under different titles.
                AdsManager.Instance.SetEventWithParam(item.title, item.name, 0);
            }
        }

        public void PositveButtonClick()
        {
            InstantPurchase.Instance.PostiveButtonClick();
        }
        public void NegativeButtonClick()
        {
            InstantPurchase.Instance.NegativeButtonClick();
        }

        public void PurchaseUnlockAll()
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
                // The handler is attached for each attempt and detaches at the end of handling its
                // first result.
                AdsManager.Instance.PurchaseProduct("unlock_all");
            }
        }

        private void Instance_OnItemPurchased(bool _result, string _productID)
        {
            if (_result && _productID == "unlock_all")
            {
                // Cash is set to 100000, not added to.
                Generic.Instance.Cash = 100000;
                foreach (Details item in Generic.Instance.ivDetail.ivList)
                {
                    if (item.uiGroup.Equals(InventoryGroup.Weapon))
                    {
                        // Purchased adds pickAmount every time, so a weapon already owned gains
                        // another pickAmount of amount.
                        item.Purchased();
                        if(InventorySystem.Instance)
                        {
                            InventorySystem.Instance.OnInventoryPurchase(item.type, item.amount);
                        }
                    }
                }
                AdsManager.Instance.ShowPopUp("UnlockAll", "Everything is unlocked", "Done", string.Empty, "Enjoy good shooting with 15 different weapons in all intense action packed missions", null);

            }
            // Unsubscribing here, on success and failure alike, leaves the next click to attach a
            // fresh handler.
            AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;       
        }

        /// <summary>
        /// Plain data that InstantPurchase fills and Show copies into the UI.
        /// </summary>
        public class ItemDetail
        {
            public string title;
            public string name;
            public string detail;
            public Sprite icon;
            public string postiveButtonText;
            public string negativeButtonText;
        }
    }
}
