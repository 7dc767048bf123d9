/*
 * Shows one inventory slot and turns its button presses into calls to InventorySystem, or into the
 * InstantPurchase prompt when the item cannot be used. The slot keeps its UI references and its
 * Details record together in the serialized ItemDetail, which draws itself either as an owned item
 * or as a pickup. Use and Select treat the item as available when it is purchased or picked, and
 * as usable when it has stock or is reusable. QuickUse checks stock only. Add consumes a pickup
 * and destroys the slot's object.
 */
using UnityEngine;
using UnityEngine.UI;
using Belderix.Enum;
using UnityEngine.Events;

namespace Belderix.Inventory
{
	public class InventoryItem : MonoBehaviour 
	{
		[SerializeField]private ItemDetail itemDetail;

		// This will call from button 
		public void Use()
		{
			SoundController.Instance.PlaySound(SoundController.SoundType.Click);
			if (IsAvailable ()) {
				// An available item needs a positive amount unless it is reusable. An unavailable
				// item does nothing here, with no prompt.
				if (getTotalAmount () > 0 || isReuse ()) {
					InventorySystem.Instance.OnInventoryItemUse (getType (), getUseAmount ());
				}
				else{
					InstantPurchase.Instance.Show(itemDetail.detail);
				}
			}
		}

		// this will use without select
		public void QuickUse()
		{
			// Unlike Use, there is no availability, reuse or click-sound check, so a reusable item
			// with zero amount opens the purchase prompt here.
			if (getTotalAmount () > 0) {
				InventorySystem.Instance.OnInventoryItemUse (getType (), getUseAmount ());
			}
			else{
				InstantPurchase.Instance.Show(itemDetail.detail);
			}
		}

		public void Select()
		{
			InventorySystem.Instance.SelectedItem (itemDetail.detail);
			InventorySystem.Instance.SetSelector(this.transform);
			// Selection and the selector move happen first. The prompt then opens when the item is
			// neither purchased nor picked, or is empty and not reusable.
			if (!IsAvailable () || (getTotalAmount () <= 0 && !isReuse ())) {
				InstantPurchase.Instance.Show (itemDetail.detail);
			}
		}

		public Text GetAmountText{
			get{
				return itemDetail.ammountText;
			}
		}

		public Text GetAmountTitleText{
			get{
				return itemDetail.ammountTitleText;
			}
		}

		public void Add()
		{
			SoundController.Instance.PlaySound(SoundController.SoundType.ItemPick);
			InventorySystem.Instance.OnInventoryItemPick (getType (),itemDetail.detail.pickAmount);
			// The pick is recorded before the direct use, and the third argument is the inverse of
			// isDirectApply. The object is destroyed afterwards, so this component must not be
			// used after Add.
			InventorySystem.Instance.DirectUse (getType (), itemDetail.detail.pickAmount, !isDirectApply());
			Destroy(this.gameObject);
		}

		public InventoryType getType()
		{
			return itemDetail.detail.type;
		}

		public Details getDetail()
		{
			return itemDetail.detail;
		}

		public void SetDetail( Details detail)
		{
			itemDetail.detail = detail;
			itemDetail.SetDetail ();
		}
		public void UpdateDetail()
		{
			itemDetail.SetDetail ();
			if (itemDetail.detail.purchased) {
				// Only purchased items turn white. Nothing here resets the colour for an
				// unpurchased detail.
				this.GetComponent<Image>().color = Color.white;
			}
		}
		public void SetPickDetail( Details detail)
		{
			itemDetail.detail = detail;
			itemDetail.SetPickUpDetail ();
		}

		private bool IsAvailable()
		{
			if (itemDetail.detail.purchased) {
				return true;
			}
			return itemDetail.detail.picked;
		}

		public bool IsPurchased{
			get{
				return itemDetail.detail.purchased;
			}
		}

		private bool isReuse(){
			return itemDetail.detail.isReuse;
		}

		private bool isDirectApply(){
			return itemDetail.detail.isDirectApply;
		}

		private float getUseAmount()
		{
			// Use amount is the smaller of amount and pickAmount: amount 3 with pickAmount 5 gives
			// 3; amount 10 gives 5.
			if (getTotalAmount () < itemDetail.detail.pickAmount) {
				return getTotalAmount ();
			}
			return itemDetail.detail.pickAmount;
		}

		private float getTotalAmount(){
			return itemDetail.detail.amount;
		}
		private string getSKU()
		{
			return itemDetail.detail.inappSKU;
		}


		[System.Serializable] [SerializeField]
		private class ItemDetail
		{
			public Text titleText;
			public Text ammountText;
			public Text ammountTitleText;

			public Image iconImage;
			public Details detail;

			public void SetDetail()
			{
				// A null detail leaves the UI as it was. SetPickUpDetail has no such check.
				if (detail == null) {
					return;
				}
				titleText.text = detail.name;
				// Purchased items show pickAmount and others show amount, padded to two digits (7
				// becomes "07"). A negative amount hides both the count and its title.
				ammountText.text = (detail.purchased)?detail.pickAmount.ToString("00"):detail.amount.ToString("00");
				ammountTitleText.text = detail.amountTitle;
				iconImage.sprite = detail.ivSprite;
				if (detail.amount < 0) {
					ammountText.gameObject.SetActive (false);
					ammountTitleText.gameObject.SetActive (false);
				}else{
					ammountText.gameObject.SetActive (true);
					ammountTitleText.gameObject.SetActive (true);
				}
			}
			public void SetPickUpDetail()
			{
				titleText.text = detail.name;
				ammountText.text = detail.pickAmount.ToString("00");
				ammountTitleText.text = detail.amountTitle;
				iconImage.sprite = detail.ivSprite;
				// Pickups hide the count when pickAmount is zero or less.
				if (detail.pickAmount <= 0) {
					ammountText.gameObject.SetActive (false);
					ammountTitleText.gameObject.SetActive (false);
				}else{
					ammountText.gameObject.SetActive (true);
					ammountTitleText.gameObject.SetActive (true);
				}
			}
		}

	}
}
