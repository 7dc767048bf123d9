/*
 * Drives the character choice screen: it shows one Character from the list at a time with its
 * stats and slot buttons, and handles buying. SetPlayer hides the previous character and its
 * buttons, selects by index, updates the icon highlight and stat panel, and builds or shows the
 * slot buttons. The select button either stores the player type in the global game data and leaves
 * the inventory, or starts an in-app purchase. The purchase callback is subscribed before buying
 * and unsubscribed on the first result. Instance is set in Start, so other components can use it
 * only after that.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using Belderix.Inventory;
using Character = Belderix.Inventory.Character;

namespace  Belderix.Inventory
{
    public class CharacterSelection : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Start, not Awake; CharacterItem reaches the selected character through it.
        /// </summary>
        public static CharacterSelection Instance;

        [SerializeField]             private CanvasRenderer       itemsPanel;
        [SerializeField]             private List<Character> characters;
        [SerializeField]             private Properties           properties;

        /// <summary>
        /// null until SetPlayer finds a character; it is null again if the list entry at an index
        /// is empty.
        /// </summary>
        internal Character selectedPlayer;

        /// <summary>
        /// The last requested index, sent with purchase events; it is stored even when the index is
        /// out of range.
        /// </summary>
        int tempIndex;

        private void Start()
        {
            Instance = this;
            // Opens with the first character.
            SetPlayer(0);
        }

        /// <summary>
        /// Manuplate All characters
        /// </summary>
        /// <param name="index"></param>
        public void SetPlayer(int index)
        {
            // Only the upper bound is checked; a negative index passes and would throw at the list
            // lookup.
            tempIndex = index;
            // out of range
            if (index >= characters.Count)
            {
                return;
            }

            // disable all items
            if (selectedPlayer != null)
            {
                print("player");
                // Hides the previous character's slot buttons and model before switching.
                selectedPlayer.ShowItem(false);
                selectedPlayer.gameObject.SetActive(false);
            }

            // Change character based on index
            // and set properties
            selectedPlayer = characters[index];
            // The icon highlight changes even when the list entry is empty.
            properties.CharacterIcon(index);
            if (selectedPlayer)
            {
                selectedPlayer.gameObject.SetActive(true);
                properties.SetDetail(selectedPlayer.myDetail);
                // Builds the buttons on the first visit; later visits only show them again.
                selectedPlayer.AddItems(itemsPanel);
            }
        }

        public void SetColor(int id)
        {
            if (selectedPlayer)
            {
                selectedPlayer.SetTexture(id);
            }

            // Logged even with no character selected; AdsManager.Instance is used without a null
            // check.
            AdsManager.Instance.SetEventWithParam("Character Selection", "Change Texture", id);
        }

        #region BUTTON SECTION

        public void OnSelectButtonClick()
        {
            if (selectedPlayer == null)
            {
                return;
            }

            // An owned character is stored as the game's player type, and the inventory closes.
            if (selectedPlayer.myDetail.Purchase)
            {
                Generic.Instance.gameData.playerType = selectedPlayer.myDetail.playerType;
                MainMenuController.Instance.OnInventoryButtonClick(false);
                return;
            }

            // Subscribed before the purchase starts, so the result cannot arrive unheard.
            AdsManager.Instance.OnItemPurchased += AdsManager_Instance_OnItemPurchased;
            AdsManager.Instance.PurchaseProduct(selectedPlayer.myDetail.sku);
            AdsManager.Instance.SetEventWithParam("Character Selection", "Purchase Click", tempIndex);
        }

        private void AdsManager_Instance_OnItemPurchased(bool _result, string _productID)
        {
            // Unsubscribes on the first result, whatever its product. A result arriving after the
            // player switched characters fails the sku check and is not recorded here.
            AdsManager.Instance.OnItemPurchased -= AdsManager_Instance_OnItemPurchased;
            if (_result && selectedPlayer != null && _productID == selectedPlayer.myDetail.sku)
            {
                // The Purchase setter writes the flag to PlayerPrefs under the sku.
                selectedPlayer.myDetail.Purchase = true;
                // Refreshes the panel, so the button text turns to "select".
                properties.SetDetail(selectedPlayer.myDetail);
                AdsManager.Instance.ShowPopUp("InApp", "Congratulation", "OK", string.Empty, "You successfuly purachased " + selectedPlayer.myDetail.name, null);
                AdsManager.Instance.SetEventWithParam("Character Selection", "Purchased Success", tempIndex);
            }
        }

        #endregion

        #region CLASS

        [Serializable]
        private class Properties
        {
            [SerializeField] private Text  name;
            [SerializeField] private Text  buttonText;

            [Header("...Filler...")] [SerializeField] private Image health;
            [SerializeField]         private Image energy;
            [SerializeField]         private Image power;
            [SerializeField]         private Image shield;
            [SerializeField]         private Image speed;

            [Header("...Selector...")] [SerializeField] private Sprite selectedIcon;
            [SerializeField] private Sprite normalIcon;
            private int prevIndex;
            [SerializeField] private List<Image> characterIconList;

            public void SetDetail(Character.Detail myDetail)
            {
                name.text = myDetail.name;
                // Example: an unowned character priced 1.99 shows "purchase $1.99".
                buttonText.text = myDetail.Purchase ? "select" : "purchase $" + myDetail.price;
                // Example: health 75 fills 0.75.
                health.fillAmount = myDetail.health / 100f;
                energy.fillAmount = myDetail.energy / 100f;
                power.fillAmount = myDetail.power / 100f;
                shield.fillAmount = myDetail.shield / 100f;
                speed.fillAmount = myDetail.speed / 100f;
            }

            /// <summary>
            /// we can choose the player in the form of icon
            /// By default we choose first on start
            /// </summary>
            /// <param name="currentIndex"></param>
            public void CharacterIcon(int currentIndex)
            {
                // prevIndex starts at 0, so the first call resets icon 0 and then highlights the
                // current one.
                if (currentIndex >= characterIconList.Count)
                {
                    return;
                }

                // Resetting before highlighting means a repeat of the same index still ends
                // selected.
                characterIconList[prevIndex].sprite = normalIcon;
                characterIconList[currentIndex].sprite = selectedIcon;
                prevIndex = currentIndex;
            }
        }

        #endregion
    }
}
