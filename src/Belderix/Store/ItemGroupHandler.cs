/*
 * Runs one store tab. It creates a StoreItem for every inventory Details entry whose uiGroup
 * equals ivGroup, tracks which entry is selected and its 3D model, and fills the detail panel, buy
 * buttons and upgrade slots from that entry. Start wires the buttons, finds the parent
 * InventoryStore, then builds the list and selects the entry at itemIndex. Selection goes through
 * OnSelectItem, which swaps models through the shared ItemModels and refreshes the panel. Cash
 * purchases and add-item refills check Generic.Instance.Cash first, while in-app purchases go
 * through AdsManager and finish in a callback.
 */
using Belderix.Enum;
using Belderix.Inventory;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Store
{
    public class ItemGroupHandler : MonoBehaviour
    {
         
            public InventoryGroup ivGroup;
        public InventoryStore ivStore;
        /// <summary>
        /// Position in Items of the entry that ShowItems selects at startup.
        /// </summary>
        internal int itemIndex; 
        [Header("Item Details"), SerializeField]
        private Text nameText;
        [SerializeField]
        private Text detailText;
        [SerializeField]
        private Text amountTitleText;
        [SerializeField]
        private Text amounText;
        [SerializeField]
        private Button addItemButton;
        [SerializeField]
        private Text addItemPriceText;
        [SerializeField]
        private Text addAmountText;
        [SerializeField]
        private Text cashPrice;
        [SerializeField]
        private Text localizedPrice; 
        [Header("Required Buttons")]
        [Space(10)]
        public GameObject selectedText;
        public GameObject buyViaCash;
        public GameObject buyViaInApp; 
        private bool dataFetched;

        [Header(".....Items...."), SerializeField] private StoreItem ItemPrefab;
        [SerializeField] private CanvasRenderer canvasGroup;
        /// <summary>
        /// Filled by ShowItems and never cleared, so a second ShowItems call would append duplicate
        /// entries.
        /// </summary>
        public List<StoreItem> Items;
        internal StoreItem currentItem;
        internal GameObject currentModel;
        [Header("...Upgrade...."), SerializeField] private List<InventoryUpgrade> ivUpgradeList;

        /// <summary>
        /// Keeps the selected item's 3D model visible only while this tab is enabled.
        /// </summary>
        private void OnEnable()
        {
            if (currentModel)
            {
                currentModel.gameObject.SetActive(true);
            }
        }
        private void OnDisable()
        {
            if (currentModel)
            {
                currentModel.gameObject.SetActive(false);
            }
        }
        void Start()
        {
            buyViaCash.GetComponent<Button>().onClick.AddListener(() =>
            {
                PurchaseViaCash();
            });

            buyViaInApp.GetComponent<Button>().onClick.AddListener(() =>
            {
                PurchaseViaInApp();
            });
            addItemButton.onClick.AddListener(() =>
            {
                OnAddItemClick();
            });

            // This replaces any inspector value. It runs before ShowItems because OnSelectItem
            // reads ivStore.itemModels.
            ivStore = GetComponentInParent<InventoryStore>();
            ShowItems();
        }
        void ShowItems()
        {
            foreach (Details detail in Generic.Instance.ivDetail.ivList)
            {
                if (detail.uiGroup == ivGroup)
                {
                    StoreItem item = Instantiate(ItemPrefab, canvasGroup.transform);
                    item.name = detail.name;
                    item.SetData(this, detail);
                    // Resets the scale after parenting to the layout so entries keep their prefab
                    // size.
                    item.transform.localScale = Vector3.one;
                    item.gameObject.SetActive(true);
                    Items.Add(item);
                }
            }
            // Needs at least itemIndex + 1 matching details. With zero matches, or itemIndex at or
            // past the count, this indexer throws.
            Items[itemIndex].OnItemClick();
        }
        public void OnSelectItem(StoreItem item)
        {
            if (currentItem != null)
            {
                currentItem.Selected(false);
            }
            currentItem = item; 
            // Passing our previous model to ItemModels first means GetModel deactivates it before
            // it looks up the new one. Swapping these two lines would leave the old model showing.
            ivStore.itemModels.currentModel = currentModel;
            currentModel = ivStore.itemModels.GetModel(ivGroup, currentItem.myDetail.type);
            if (currentModel)
            {
                currentModel.gameObject.SetActive(true);
            }
            SelectedItemDetail();
        }
        /// <summary>
        /// Does nothing when no item is selected. Otherwise it copies the selected Details into the
        /// panel and then refreshes the upgrade slots.
        /// </summary>
        void SelectedItemDetail()
        {
            if (currentItem == null)
                return;
            nameText.text = currentItem.myDetail.name;
            detailText.text = currentItem.myDetail.weaponShortDetails;
            // The price, amount and add-amount texts are optional. When addItemPriceText is
            // unassigned, all four of these assignments are skipped.
            if (addItemPriceText)
            {
                // The "000" format pads to three digits, so a price of 5 shows as "005". The "00"
                // formats turn an amount of 7 into "07".
                addItemPriceText.text = currentItem.myDetail.priceInCash.ToString("000");
                amounText.text = currentItem.myDetail.amount.ToString("00");
                amountTitleText.text = currentItem.myDetail.amountTitle;
                addAmountText.text = currentItem.myDetail.pickAmount.ToString("00");
            }
            
            cashPrice.text = currentItem.myDetail.priceInCash.ToString();
            // Reusable items are bought with the buy buttons. Other items are refilled through the
            // add-item button and the amount panel, which is the parent of amountTitleText.
            if (currentItem.myDetail.isReuse)
            {
                buyViaCash.SetActive(true);
                buyViaInApp.SetActive(true);
            }
            else
            {
                buyViaCash.SetActive(false);
                buyViaInApp.SetActive(false);
            }
            
            addItemButton.gameObject.SetActive(currentItem.myDetail.isReuse?false:true);
            amountTitleText.transform.parent.gameObject.SetActive(currentItem.myDetail.isReuse?false:true);

            // A purchased flag overrides the reuse branch above: the buy buttons are hidden and
            // the selected marker is shown.
            if (currentItem.myDetail.purchased)
            {
                buyViaCash.SetActive(false);
                buyViaInApp.SetActive(false);
                selectedText.SetActive(true);
            }
            else
            {
                
                selectedText.SetActive(false);
            }
            ShowUpgradeItem();
        }
        void ShowUpgradeItem()
        {
            // Slot i is shown only when the item has upgrades and upgradeList has an entry i. With
            // four slots and two upgrades, slots 0 and 1 are filled and slots 2 and 3 are hidden.
            // Upgrades beyond the slot count are not shown.
            for (int i = 0; i < ivUpgradeList.Count; i++)
            {
                if (currentItem.myDetail.IsUpgrade && i < currentItem.myDetail.upgradeList.Count)
                {
                    ivUpgradeList[i].gameObject.SetActive(true);
                    ivUpgradeList[i].upgradeButton.gameObject.SetActive(true);
                    ivUpgradeList[i].SetItem(currentItem.myDetail.upgradeList[i], currentItem.myDetail.type, currentItem);
                }
                else
                {
                    ivUpgradeList[i].gameObject.SetActive(false);
                    ivUpgradeList[i].upgradeButton.gameObject.SetActive(false);
                }
            }
        }

        void OnAddItemClick()
        {
            int temp = Generic.Instance.Cash;
            // With too little cash, the no-cash panel opens, the item models are hidden and the
            // current cash is logged, and nothing else changes.
            if (temp < currentItem.myDetail.priceInCash)
            {
                InventoryStore.Instance.noCashPanel.SetActive(true);
                InventoryStore.Instance.itemModels.gameObject.SetActive(false);
                AdsManager.Instance.SetEventWithParam("Inventory Store", "Nont enough cash", temp);
            }
            else
            {
                
                print("Add Item");
                currentItem.myDetail.picked = true;
                // Each click adds pickAmount to the stored amount. For example, an amount of 3
                // with a pickAmount of 5 becomes 8 and is shown as "08".
                currentItem.myDetail.amount += currentItem.myDetail.pickAmount;
                amounText.text = currentItem.myDetail.amount.ToString("00");
                // Cash is assigned the negated price. The menu's dollar text, the spend particles
                // and the store's cash display are refreshed afterwards.
                Generic.Instance.Cash = -currentItem.myDetail.priceInCash;
                MainMenuController.Instance.updateDollarsText();
                MainMenuController.Instance.showSpendCurrencyParticles();
                InventoryStore.Instance.UpdateCash();
        
            }
        }
        public void PurchaseViaCash()
        {
            int temp = Generic.Instance.Cash;
            if (temp < currentItem.myDetail.priceInCash)
            {
                InventoryStore.Instance.noCashPanel.SetActive(true);
                InventoryStore.Instance.itemModels.gameObject.SetActive(false);
                AdsManager.Instance.SetEventWithParam("Inventory Store", "Nont enough cash", temp);
            }
            else
            {
                print("purchase Gun");
                 // The item is marked purchased and the UI is switched before the cash change and
                 // the display refreshes.
                 OnPurchaseAction();
                Generic.Instance.Cash = -currentItem.myDetail.priceInCash;
                MainMenuController.Instance.updateDollarsText();
                MainMenuController.Instance.showSpendCurrencyParticles();
                InventoryStore.Instance.UpdateCash();
            }

        }
        public void PurchaseViaInApp()
        {
            if (AdsManager.Instance)
            {
                // The callback is subscribed before PurchaseProduct so that a result raised during
                // the call is still received. Nothing happens when no AdsManager instance exists.
                AdsManager.Instance.OnItemPurchased += Instance_OnItemPurchased;
                AdsManager.Instance.PurchaseProduct(currentItem.myDetail.inappSKU);
                AdsManager.Instance.SetEventWithParam("Inventory Store", "Purchase Click " + currentItem.myDetail.name, 0);
            }
           
        }

        private void Instance_OnItemPurchased(bool _result, string _productID)
        {
            if (_result)
            {
                OnPurchaseAction();
                AdsManager.Instance.SetEventWithParam("Inventory Store", "Purchase Success:" + _productID, 0);
            }
            
            // The handler removes itself after the first result, whether it succeeded or failed.
            AdsManager.Instance.OnItemPurchased -= Instance_OnItemPurchased;
        }

        void OnPurchaseAction()
        {
            // Marks the Details as bought and sets the same button state that SelectedItemDetail
            // uses for purchased items, then plays the click sound.
            currentItem.myDetail.Purchased();
            selectedText.SetActive(true); 
            buyViaCash.SetActive(false);
            buyViaInApp.SetActive(false);
            selectedText.gameObject.SetActive(true);
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
        } 
    }
}
