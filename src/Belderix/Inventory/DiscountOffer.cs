/*
 * Rotates a banner of discount offers for items not yet purchased. Start builds one hidden
 * DiscountItem for each unpurchased item flagged hasDiscountOffer. ShowItem then loops, sliding a
 * randomly chosen banner in every ten seconds. PurchasedItem removes a bought banner from the
 * rotation and hides the whole offer once none remain.
 */
using Belderix.Enum;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix.Inventory
{
    public class DiscountOffer : MonoBehaviour
    {
        public static DiscountOffer Instance;
        [SerializeField]
        private DiscountItem discountItemPrefab;

        [SerializeField]
        private CanvasRenderer canvasParent;

        InventoryDetail ivDetail;

        List<DiscountItem> itemsList;

        DiscountItem currentItem;
        bool hasItem = false;

        void Start()
        {
            Instance = this;
            ivDetail = Generic.Instance.ivDetail;
            Create();
        }

        void Create()
        {
            itemsList = new List<DiscountItem>();
            foreach(Details item in ivDetail.ivList)
            {
                if(!item.purchased && item.hasDiscountOffer)
                {
                    currentItem = Instantiate(discountItemPrefab, canvasParent.transform);                   
                    currentItem.transform.localScale = Vector3.one;
                    itemsList.Add(currentItem);
                    currentItem.myDetail = item;
                    currentItem.SetDetail();
                    currentItem.gameObject.SetActive(false);
                    hasItem = true;
                }
            }
            ShowItems();            
         }

        /// <summary>
        /// Does nothing when Create found no offers.
        /// </summary>
        void ShowItems()
        {
            if(hasItem)
            {
                StopCoroutine("ShowItem");
                StartCoroutine("ShowItem");
            }
            else
            {
                
            }
        }

        IEnumerator ShowItem()
        {
            if(currentItem)
            {
                currentItem.gameObject.SetActive(false);
            }
            // Random.Range with int bounds leaves out the upper one, so with three offers the
            // index is 0, 1 or 2; the same banner can be picked twice in a row.
            currentItem = itemsList[Random.Range(0, itemsList.Count)];
            if(currentItem)
            {
                currentItem.gameObject.SetActive(true);
                // Each banner starts 500 units to the left and eases into its slot over half a
                // second with a slight overshoot.
                currentItem.transform.localPosition = new Vector3(-500f, 0f, 0f);
                LeanTween.move(currentItem.gameObject.GetComponent<RectTransform>(), Vector3.zero, 0.5f).setEase(LeanTweenType.easeOutBack);
            }            
            // After ten seconds the routine starts a fresh copy of itself, which keeps the
            // rotation going.
            yield return new WaitForSeconds(10f);
            StopCoroutine("ShowItem");
            StartCoroutine(ShowItem());
        }

        void OnEnable()
        {
            // Unity calls OnEnable before Start on the first activation, when hasItem is still
            // false. This call therefore matters only when the object is enabled again and its
            // coroutines need restarting.
            ShowItems();        
        }

        public void PurchasedItem(DiscountItem  _item)
        {
            _item.gameObject.SetActive(false);
            itemsList.Remove(_item);
            if(itemsList.Count.Equals(0))
            {
                gameObject.SetActive(false);
            }
            else
            {
                ShowItems();
            }
        }
           
            

    }
}
