/*
 * One discount offer card. SetDetail fills the title and icon from myDetail and does nothing while
 * it is unset. Buy logs an event, subscribes to the purchase result and starts the purchase of the
 * discount sku. The handler unsubscribes on the first result. When that result succeeds for this
 * sku, it marks the detail purchased, logs, shows a popup and informs DiscountOffer.
 */
using UnityEngine;
using UnityEngine.UI;

namespace  Belderix.Inventory
{
    public class DiscountItem : MonoBehaviour
    {
        [SerializeField] private Text  title;
        [SerializeField] private Image icon;
        [HideInInspector] public Details    myDetail;

        public void SetDetail()
        {
            if (myDetail == null)
            {
                return;
            }

            title.text = myDetail.name;
            icon.sprite   = myDetail.ivSprite;
        }


        #region BUTTON SECTION

        public void Buy()
        {
            // Without AdsManager, Buy does nothing.
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEventWithParam("Discount Item", myDetail.discountSKU, 0);
                AdsManager.Instance.OnItemPurchased += HandleOnInappItemPurchase;
                AdsManager.Instance.PurchaseProduct(myDetail.discountSKU);
            }
        }

        private void HandleOnInappItemPurchase(bool _result, string _productID)
        {
            // Unsubscribing first means each Buy handles exactly one result, even one for a
            // different product.
            AdsManager.Instance.OnItemPurchased -= HandleOnInappItemPurchase;
            if (_result && _productID.Equals(myDetail.discountSKU))
            {
                myDetail.Purchased();
                AdsManager.Instance.SetEventWithParam("Discount Item", "Purchase " + myDetail.discountSKU, 0);
                AdsManager.Instance.ShowPopUp("Purchase", "Congratulation !", "OK", string.Empty, "You have successfuly purchased " + myDetail.type + " lets play th game", null);
                // The card passes itself so DiscountOffer can act on this purchased offer.
                DiscountOffer.Instance.PurchasedItem(this);
            }
        }

        #endregion
    }
}
