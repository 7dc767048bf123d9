/*
 * Drives a pop-up that offers one inventory item, first as an in-app purchase and then as a
 * rewarded video. A Show overload picks the item, cancels any pending dialog and, after a delay,
 * opens one of the two offers. purchaseType records which offer is on screen, and the item view's
 * buttons call PostiveButtonClick and NegativeButtonClick, which switch on it. The AdsManager
 * handlers attach just before each request and detach on the first result. A success updates the
 * item, tells InventorySystem and closes the dialog. Declining the purchase leads to the video
 * offer, and declining the video closes the dialog.
 */
using Belderix.Enum;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{   
    public class InstantPurchase : MonoBehaviour
    {
        /// <summary>
        /// Only the three-argument Show sets this; the other overloads keep whatever value is
        /// already here, including one set in the Inspector.
        /// </summary>
        [SerializeField]
        private bool IsGamePaused;
        public enum PurchaseType
        {
            Inapp,
            WatchVideo,
            Cash,
            Dialog

        }

        public static InstantPurchase Instance;

        [SerializeField]
        private InstantPurchaseItem instantItem;
        [SerializeField]
        private PurchaseType purchaseType;
        
        InventoryDetail ivDetail;
        /// <summary>
        /// Counts declined purchase offers for as long as this component exists; the count is not
        /// saved.
        /// </summary>
        int inappCancel;
        [SerializeField]
        [Range(1,20)]
        private int maxInappCancel=5;
        [Header(".........Dialog..........")]
        [Space]
        
        [SerializeField]
        [Range(0,2)]
        private float animationSpeed=0.5f;
        Details ivItemDetail;
        Animator PopUpAnimator;

        void Start()
        {
            Instance = this;
            PopUpAnimator = instantItem.GetComponent<Animator>();
            ivDetail = Generic.Instance.ivDetail;
        }

        public void Purchase()
        {
            if (ivItemDetail != null)
            {
                InstantPurchaseItem.ItemDetail _item = new InstantPurchaseItem.ItemDetail
                {
                    title = "Purchase " + ivItemDetail.name,
                    name = ivItemDetail.name,
                    detail = ivItemDetail.weaponShortDetails,
                    icon = ivItemDetail.ivSprite,
                    postiveButtonText = "BUY",
                    negativeButtonText = "No"

                };
                // Set before the dialog opens, because the button handlers switch on it.
                purchaseType = PurchaseType.Inapp;                
                StartCoroutine(DialogBox(true));
                instantItem.Show(_item);
            }
        }

        void WatchVideo()
        {
            if (ivItemDetail != null)
            {
                InstantPurchaseItem.ItemDetail _item = new InstantPurchaseItem.ItemDetail
                {
                    title = "Collect " + ivItemDetail.name,
                    name = ivItemDetail.name,
                    detail = ivItemDetail.weaponShortDetails,
                    icon = ivItemDetail.ivSprite,
                    postiveButtonText = "Watch Video",
                    negativeButtonText = "No"

                };
                purchaseType = PurchaseType.WatchVideo;                
                StartCoroutine(DialogBox(true));
                instantItem.Show(_item);
            }
        }

        public void Show(Details _detail)
        {
            // Cancels a pending delayed Show and any running dialog coroutine, so only the latest
            // request opens.
            StopAllCoroutines();
            ivItemDetail = _detail;
            if (ivItemDetail != null)
            {
                StartCoroutine(Show(0f));
            }

            if (AdsManager.Instance && ivItemDetail != null)
            {
                AdsManager.Instance.SetEventWithParam("Instant Purchase", ivItemDetail.type.ToString(), 0);
            }            
        }

        public void Show(InventoryType type, float wait)
        {
            StopAllCoroutines();
            // An unknown type leaves ivItemDetail null and no dialog opens, but the analytics
            // event is still sent.
            ivItemDetail = ivDetail.getCurrentDetail(type);
            if (ivItemDetail != null)
            {
                StartCoroutine(Show(wait));
            }
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEventWithParam("Instant Purchase", type.ToString(), 0);
            }
        }

        public void Show(InventoryType type, float wait, bool isPause)
        {
            IsGamePaused = isPause;
            StopAllCoroutines();
            ivItemDetail = ivDetail.getCurrentDetail(type);
            if (ivItemDetail != null)
            {
                StartCoroutine(Show(wait));
            }
            if (AdsManager.Instance)
            {
                AdsManager.Instance.SetEventWithParam("Instant Purchase", type.ToString(), 0);
            }
        }


        IEnumerator Show(float wait)
        {
            // WaitForSeconds uses scaled time, so the delay counts game time; the pause is applied
            // only after the dialog has opened.
            yield return new WaitForSeconds(wait);
            // The purchase is offered only for discounted items, and only until it has been
            // declined maxInappCancel times; with the default of 5, the sixth request goes
            // straight to the video offer.
            if (ivItemDetail.hasDiscountOffer && inappCancel<maxInappCancel)
            {
                Purchase();
            }
            else
            {
                WatchVideo();
            }
            if (IsGamePaused)
            {
                Time.timeScale = 0f;
            }
            StopCoroutine("Show");
        }

        IEnumerator DialogBox(bool isActive)
        {
            if (isActive)
            {
                instantItem.gameObject.SetActive(isActive);               
                PopUpAnimator.SetTrigger("In");
            }
            else
            {
                // Closing undoes a pause set by Show and clears the flag, so the next two-argument
                // Show does not pause.
                if (IsGamePaused)
                {
                    IsGamePaused = false;
                    Time.timeScale = 1f;
                }               
                PopUpAnimator.SetTrigger("Out");
                instantItem.gameObject.SetActive(isActive);
            } 
            yield return new WaitForSeconds(animationSpeed);
            StopCoroutine("DialogBox");
        }

        public void NegativeButtonClick()
        {
            switch (purchaseType)
            {
                case PurchaseType.Inapp:
                    // Each declined purchase counts toward maxInappCancel before the same item is
                    // offered as a video.
                    inappCancel++;    
                    instantItem.gameObject.SetActive(false);
                    WatchVideo();
                    break;
                // Dialog has no case here or in PostiveButtonClick, so its clicks do nothing.
                case PurchaseType.WatchVideo:
                case PurchaseType.Cash:
                    StopAllCoroutines();
                    StartCoroutine(DialogBox(false));
                    if(InventorySystem.Instance)
                    {
                        InventorySystem.Instance.SelectedInventory.BuyCashButton(true);
                    }
                    break;
            }

        }

        public void PostiveButtonClick()
        {           

            switch (purchaseType)
            {
                case PurchaseType.Inapp:
                    AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased; 
                    AdsManager.Instance.PurchaseProduct(ivItemDetail.inappSKU);
                    AdsManager.Instance.SetEventWithParam("Instant Purchase", "Inapp Click", 0);                   
                    break;
                case PurchaseType.WatchVideo:
                    AdsManager.Instance.OnRewardedVideoCallBack += AdsManager_Instance_OnRewardedVideoCallBack;
                    // The reward is requested as RewardType.InventoryItem, and the callback checks
                    // for that type before granting anything.
                    AdsManager.Instance.ShowRewardedVideo(RewardType.InventoryItem, 100);
                    AdsManager.Instance.SetEventWithParam("Instant Purchase", "Watch Video Click", 0);
                    break;
                case PurchaseType.Cash:
                    break;
            }
        }

        private void AdsManager_Instance_OnItemPurchased(bool _result, string _productID)
        {
            AdsManager.Instance.OnItemPurchased -= AdsManager_Instance_OnItemPurchased;
            if (_result && _productID == ivItemDetail.inappSKU)
            {
                // Purchased adds pickAmount to amount, so the inventory is told the new total.
                ivItemDetail.Purchased();
                StartCoroutine(DialogBox(false));
                AdsManager.Instance.SetEventWithParam("Instant Purchase", "Inapp Success "+ ivItemDetail.type.ToString(), 0);
                if (ivItemDetail.isDirectApply)
                {
                    // Direct-apply items are used at once with the amount just bought.
                    InventorySystem.Instance.DirectUse(ivItemDetail.type, ivItemDetail.pickAmount, true);
                }

                if (InventorySystem.Instance)
                {
                    InventorySystem.Instance.OnInventoryPurchase(ivItemDetail.type, ivItemDetail.amount);
                }
            }
        }

        private void AdsManager_Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= AdsManager_Instance_OnRewardedVideoCallBack;
            if (_result.Equals(RewardVideoResults.Success) && _rewardType.Equals(RewardType.InventoryItem))
            {
                // A watched video grants pickAmount through InventorySystem but does not mark the
                // item purchased, so PlayerPref does not save it as owned.
                ivItemDetail.picked = true;
                InventorySystem.Instance.OnInventoryItemPick(ivItemDetail.type, ivItemDetail.pickAmount);
                if (ivItemDetail.isDirectApply)
                {
                    InventorySystem.Instance.DirectUse(ivItemDetail.type, ivItemDetail.pickAmount, true);
                }
                AdsManager.Instance.SetEventWithParam("Instant Purchase", "Watch Video Success " + ivItemDetail.name, 0);
                StartCoroutine(DialogBox(false));                
            }
            // Sent on every callback, whether the video succeeded or not, with pickAmount
            // truncated to int.
            AdsManager.Instance.SetEventWithParam("Watch Video", ivItemDetail.name, (int)(ivItemDetail.pickAmount));
        }

    }
}
