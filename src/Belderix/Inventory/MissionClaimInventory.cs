/*
 * Offers a one-time reward popup tied to the player's unlocked mission. CheckClaimInventory picks
 * the first configured entry for that mission that is not yet claimed, activates the panel and
 * fills it from the inventory detail looked up by the entry's type, adding one row per upgrade
 * when the detail has upgrades. OnClaimButton marks the detail purchased and the entry claimed in
 * PlayerPrefs, then hides the panel, so later checks skip that entry.
 */
using Belderix.Enum;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    public class MissionClaimInventory : MonoBehaviour
    {

        /// <summary>
        /// One reward entry configured in the inspector: the inventory type granted and the mission
        /// number that unlocks it.
        /// </summary>
        [Serializable]
        public class ClaimInventory
        {
            public InventoryType type;
            [SerializeField]
            string name = "ivClaim";

            public int missionNo = 1;

            public bool Claimed
            {
                get
                {
                    // The key joins the type name and the mission number, e.g. type Grenade with
                    // missionNo 2 reads the int at "Grenade2"; any nonzero value counts as
                    // claimed.
                    return PlayerPrefs.GetInt(type.ToString() + missionNo.ToString(), 0) == 0 ? false : true;
                }
                set
                {
                    PlayerPrefs.SetInt(type.ToString() + missionNo.ToString(), value == true ? 1 : 0);
                }
            }
        }

        [SerializeField]
        private List<ClaimInventory> claimInventories;
        private ClaimInventory currentInventory;
        private Details currentDetail;

        //this is only for detail//
        [Header(".....Detail...")]
        [SerializeField]
        private Text name;
        [SerializeField]
        private Text detail;
        [SerializeField]
        private Text price;
        [SerializeField]
        private Text amountTitle;
        [SerializeField]
        private Text amount;
        [SerializeField]
        private Image icon;

        [Header("...Upgrade....")]
        [SerializeField]
        private CanvasRenderer upgradeGroup;
        [SerializeField]
        private InventoryUpgrade upgradePrefab;

        public void CheckClaimInventory()
        {
            int missionNo = Generic.Instance.gameData.UnlockedMission;

            foreach (var item in claimInventories)
            {
                // When no entry matches, or every matching one is claimed, the panel is not
                // activated and nothing is shown.
                if (item.missionNo.Equals(missionNo) && !item.Claimed)
                {
                    currentInventory = item;
                    gameObject.SetActive(true);
                    ShowItem();
                    return;

                }
            }
        }

        private void ShowItem()
        {
            if (currentInventory != null)
            {
                currentDetail = Generic.Instance.ivDetail.getCurrentDetail(currentInventory.type);
                // A type with no detail leaves the texts and upgrade rows as an earlier reward
                // left them.
                if (currentDetail != null)
                {
                    ShowText();
                    ShowUpgradeItem();
                }
            }
        }

        private void ShowText()
        {
            name.text = currentDetail.name;
            detail.text = currentDetail.weaponShortDetails;
            price.text = currentDetail.priceInCash.ToString();
            amountTitle.text = currentDetail.amountTitle;
            // The "00" format pads to two digits, so an amount of 5 shows as "05".
            amount.text = currentDetail.pickAmount.ToString("00");
            icon.sprite = currentDetail.ivSprite;
            SoundController.Instance.PlaySound(SoundController.SoundType.PopUp);
        }

        private void ShowUpgradeItem()
        {
            if (currentDetail.IsUpgrade)
            {
                InventoryUpgrade upgradeRow;
                // Rows from an earlier reward are removed, then one row is added per upgrade.
                for (int i = 0; i < upgradeGroup.transform.childCount; i++)
                {
                    // Destroy takes effect at the end of the frame, so childCount stays fixed
                    // during this loop and each index still points at a child.
                    Destroy(upgradeGroup.transform.GetChild(i).gameObject);
                }
                foreach (Details.Upgrade item in currentDetail.upgradeList)
                {
                    upgradeRow = Instantiate(upgradePrefab, upgradeGroup.transform);
                    if (upgradeRow)
                    {
                        upgradeRow.gameObject.SetActive(true);
                        upgradeRow.transform.localScale = Vector3.one;
                        // The one-argument SetItem is used, so these rows carry no inventory type
                        // or store item.
                        upgradeRow.SetItem(item);
                    }
                }
            }
        }

        /// <summary>
        /// Assumes ShowItem found an inventory; a reward without a detail entry is only marked
        /// claimed.
        /// </summary>
        public void OnClaimButton()
        {
            if (currentDetail != null)
            {
                currentDetail.purchased = true;
                // Ownership is stored under the bare type name, a different key from the claim
                // flag, which appends the mission number.
                PlayerPrefs.SetInt(currentDetail.type.ToString(), 1);
            }
            currentInventory.Claimed = true;
            gameObject.SetActive(false);
        }
    }
}
