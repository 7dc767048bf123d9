/*
 * Shows one loot card's title, amount line and icon, and when collected adds its pick amount to
 * the shared inventory detail.
 */
using Belderix.Enum;


using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    public class LootsItem : MonoBehaviour
    {
        [SerializeField] Text Title;
        [SerializeField] Text Amount;
        [SerializeField] Image Icon;
        [SerializeField] GameObject collect;

        Details ivDetail;

        public void ShowDetail(InventoryType type)
        {
            ivDetail = Generic.Instance.ivDetail.getCurrentDetail(type);

            if (ivDetail != null)
            {
                // A pickAmount of 5 shows as "05", while larger values keep all their digits.
                ShowDetail(ivDetail.name, ivDetail.amountTitle + " : " + ivDetail.pickAmount.ToString("00"), ivDetail.ivSprite);
            }
        }

        public void ShowDetail(string title, string description, Sprite icon)
        {
            Title.text = title;
            Amount.text = description;
            Icon.sprite = icon;
        }


        public void OnButtonClick()
        {
            GetComponent<Animator>().enabled = true;

            // Only the InventoryType overload of ShowDetail sets ivDetail, so a card filled from
            // plain text adds nothing here.
            if (ivDetail != null)
            {
                ivDetail.amount += ivDetail.pickAmount;
            }
        }

        public void Collected()
        {
            collect.gameObject.SetActive(true);
        }
    }
}
