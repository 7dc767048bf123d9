/*
 * Detail panel for one chosen inventory item, showing its text, icon, upgrade slots and select,
 * buy and cash-purchase buttons. Start wires the buttons, shows the current Pistol detail and
 * marks it as already selected. The public Select replaces the shown Details and redraws it, while
 * the button's Select equips it through InventorySystem. BuyWithCash checks cash, marks the item
 * purchased, redraws and reports the purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using Belderix.Enum;
using System.Collections.Generic;

namespace Belderix.Inventory
{
	public class InventorySelected : MonoBehaviour 
	{
		[Header("....Detail...")]
		[SerializeField]private Text title;
		[SerializeField]private Text description;
		[SerializeField]private Text amountName;
		[SerializeField]private Text amount;
		[SerializeField]private Image icon;
		[SerializeField]private Button selectButton;
		[SerializeField]private Button buyButton;
		[SerializeField]private GameObject selectedText;
		[SerializeField]private List<InventoryUpgrade> upgradeList;

		[SerializeField]private Details itemDetail; 

		[Header("....Buy With Cash...")]
		[SerializeField][Space]private Button buyCashButton;
		[SerializeField]private Text buyCashText;


		void Start()
		{
			// Clearing first means each button click runs only the handler added here.
			selectButton.onClick.RemoveAllListeners();
			selectButton.onClick.AddListener (()=> { Select ();});
			buyButton.onClick.RemoveAllListeners();
			buyButton.onClick.AddListener (()=> {Buy();});
			buyCashButton.onClick.RemoveAllListeners();
			buyCashButton.onClick.AddListener (()=> {BuyWithCash();});

			Select(Generic.Instance.ivDetail.getCurrentDetail(InventoryType.Pistol));
			// SetDetail hides the selected label and shows the select button for owned items, so
			// these lines override it to present the starting pistol as equipped.
			selectedText.gameObject.SetActive (true);
			selectButton.gameObject.SetActive (false);
		}

		public void SetDetail()
		{
			if (itemDetail != null) {
				title.text = itemDetail.name;
				description.text = itemDetail.weaponShortDetails;
				amountName.text = itemDetail.amountTitle;
				amount.text = itemDetail.amount.ToString("00");
				icon.sprite = itemDetail.ivSprite;
				// Buy and select are mutually exclusive: unowned items show buy, and purchased or
				// picked items show select.
				buyButton.gameObject.SetActive ((itemDetail.purchased || itemDetail.picked)? false : true);
				selectButton.gameObject.SetActive ((itemDetail.purchased || itemDetail.picked)? true:false);

				// Hiding the cash button still rewrites its price text from itemDetail.
				BuyCashButton (false);
				selectedText.SetActive (false);
				if (itemDetail.IsUpgrade) {
					// Slots fill in order: with 3 slots and 2 upgrades, slots 0–1 show and slot 2
					// hides. When IsUpgrade is false, the slots keep whatever the previous item
					// set.
					for (int i = 0; i < upgradeList.Count; i++) {
						if (itemDetail.upgradeList.Count > i){
							upgradeList [i].gameObject.SetActive (true);
							upgradeList [i].SetItem (itemDetail.upgradeList [i]);
						}else{
							upgradeList [i].gameObject.SetActive (false);
						}
					}
				}
			}

		}

		public void Select( Details detail)
		{
			itemDetail = detail;
			SetDetail ();
		}

		private void Buy()
		{
			InstantPurchase.Instance.Show (itemDetail);
		}

		private void Select()
		{
			selectedText.gameObject.SetActive (true);
			selectButton.gameObject.SetActive (false);
			// Passes the full amount, unlike InventoryItem, which caps it at pickAmount.
			InventorySystem.Instance.OnInventoryItemUse(itemDetail.type, itemDetail.amount);
			InventorySystem.Instance.ShowPlayerInventory ();
		}
		public void PlayButton()
		{
		}

		private  void BuyWithCash()
		{
			int totalCash = Generic.Instance.Cash;
			// When cash is short, only the message changes and nothing is bought.
			if (totalCash < itemDetail.priceInCash) {
				buyCashText.text = "Not Enough Cash";
				return;
			}
			Generic.Instance.Cash = -itemDetail.priceInCash;
			// After purchase, the redraw swaps buy for select and hides the cash button. Then the
			// purchase is reported with pickAmount.
			itemDetail.Purchased ();
			InventorySystem.Instance.UpdateTotalCash();
			SetDetail ();
			InventorySystem.Instance.OnInventoryPurchase (itemDetail.type, itemDetail.pickAmount);
		}

		public void BuyCashButton( bool isActive)
		{
			buyCashButton.gameObject.SetActive (isActive);
			buyCashText.text = "Cash :"+itemDetail.priceInCash;
		}
	}
}
