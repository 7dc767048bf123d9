/*
 * Shows a paused purchase panel for one inventory item and runs its in-app purchase. Show fills
 * the panel from the Details, remembers whether the inventory was open and sets the time scale to
 * zero. PositveButtonClick asks AdsManager to buy the item's SKU. A successful result for that
 * same SKU marks the item purchased and closes the panel through NegativeButtonClick, which
 * restores time and decides where to return.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    public class CustomPurchase : MonoBehaviour
    {
        [SerializeField]
        private Text Name;

        [SerializeField]
        private Text type;

        [SerializeField]
        private Text detail;

        [SerializeField]
        private Image icon;

        [SerializeField]
        private Image iconSmall;

        [SerializeField]
        private Text amountName;

        [SerializeField]
        private Text amountValue;

        [SerializeField]
        private System.Collections.Generic.List<InventoryUpgrade> upgradeList;


        Details ivDetail;

        public void Show(Details _ivDetail, bool isOpenIV = false)
        {
            gameObject.SetActive(true);

            ivDetail = _ivDetail;
            SetDetail();
            IsOpenInventory = isOpenIV;
            Time.timeScale = 0f;
        }

        void SetDetail()
        {
            // A null detail leaves the texts and icons of the previously shown item in place.
            if (ivDetail == null)
            {
                return;
            }  

            Name.text = ivDetail.name;
            type.text = ivDetail.uiGroup.ToString();
            detail.text = ivDetail.weaponShortDetails;
            icon.sprite = ivDetail.ivSprite;
            iconSmall.sprite = ivDetail.ivSprite;
            amountName.text = ivDetail.amountTitle;
            // Uses a two-digit format, so a pick amount of 5 shows as "05".
            amountValue.text = ivDetail.pickAmount.ToString("00");
            if (ivDetail.IsUpgrade)
            {
                // Each row shows one upgrade: with three rows and an item holding two upgrades,
                // rows 0 and 1 show them and row 2 is hidden.
                for (int i = 0; i < upgradeList.Count; i++)
                {
                    if (ivDetail.upgradeList.Count > i)
                    {
                        upgradeList[i].gameObject.SetActive(true);
                        upgradeList[i].SetItem(ivDetail.upgradeList[i]);
                    }
                    else
                    {
                        upgradeList[i].gameObject.SetActive(false);
                    }
                }
            }          
            else
            {
                // An item without upgrades shows none of the rows left from an earlier item.
                foreach (InventoryUpgrade row in upgradeList)
                {
                    row.gameObject.SetActive(false);
                }
            }
        }

        public void PositveButtonClick()
        {
            if (AdsManager.Instance)
            {
                // The handler is attached for this purchase only and removes itself on the first
                // result, whether it succeeds or fails; without an AdsManager the click does
                // nothing.
                AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
                AdsManager.Instance.PurchaseProduct(ivDetail.inappSKU);
            }
        }
        
        private void Instance_OnItemPurchased(bool _result, string _productID)
        {
            AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
            if (_result && _productID == ivDetail.inappSKU)
            {
                ivDetail.Purchased();
                NegativeButtonClick();               
            }
        }

        bool IsOpenInventory;

        public void NegativeButtonClick()
        {
            Time.timeScale = 1f;
            // Mission selection comes first: when it exists, the inventory is not reopened even if
            // the panel was opened from it.
            if (MissionSelection.Instance)
            {
                MissionSelection.Instance.LoadGamePlay();
            }
            else if(IsOpenInventory)
            {
                if(InventorySystem.Instance)
                {
                    InventorySystem.Instance.ShowPlayerInventory();
                }               
            }
            
            gameObject.SetActive(false);
        }

    }
}
