/*
 * Displays one upgrade as a row with a title, a numeric value and a fill bar, and runs its
 * purchase flow through the shared GameBox dialog. SetItem stores the upgrade and redraws the row.
 * A click subscribes this row to GameBox's static Exit, Positive and Negative events and opens the
 * dialog. A positive answer buys the next level when cash covers the price and otherwise reopens
 * the dialog with a shortfall message; each path that closes the dialog unsubscribes and hides it.
 */
using Belderix.Enum;
using UnityEngine;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

namespace Belderix.Inventory
{
    public class InventoryUpgrade : MonoBehaviour
    {

        public Button upgradeButton;

        [SerializeField] private Text _TiteText;
        [SerializeField] private Text _ValueText;
        [SerializeField] private Image _Filler;

        private Details.Upgrade upgradeItem;

        private InventoryType ivType;
        private Store.StoreItem storeItem;
        private GameBox.Parameters parameters;

        private void SetDetail()
        {
            if (upgradeItem != null)
            {
                _TiteText.text = upgradeItem.type.ToString();
                _ValueText.text = upgradeItem.Value.ToString();
                // The bar assumes values on a 0–100 scale: a Value of 40 fills 0.4 of the image.
                _Filler.fillAmount = upgradeItem.Value / 100f;

                if (upgradeButton != null)
                {
                    upgradeButton.GetComponent<Image>().sprite = upgradeItem.Icon;
                    // Clearing first keeps repeated redraws, such as the one after each purchase,
                    // from stacking extra click handlers on the button.
                    upgradeButton.onClick.RemoveAllListeners();
                    upgradeButton.onClick.AddListener(() =>
                    {
                        OnItemClick();
                    });

                }
            }


        }

        public void SetItem(Details.Upgrade _item, InventoryType type, Store.StoreItem _storeItem)
        {
            upgradeItem = _item;
            storeItem = _storeItem;
            ivType = type;
            SetDetail();
        }

        /// <summary>
        /// Leaves ivType and storeItem unchanged, so a later purchase advances the upgrade with the
        /// type an earlier call set, or the enum default.
        /// </summary>
        public void SetItem(Details.Upgrade _item)
        {
            upgradeItem = _item;
            SetDetail();
        }
        private void OnItemClick()
        {
            EventRegistor(true);
            // Kept in a field so the positive handler can change Detail and show the same dialog
            // again.
            parameters = new GameBox.Parameters()
            {
                Title = upgradeItem.type.ToString(),
                TopBar = "upgrade item",
                Positive = "purchase",
                Negative = "watch video",
                Icon = upgradeItem.Icon,
                Detail = "upgrade item by click on purchase through cash or watch video to get advance feature "
            };
            MainMenuController.Instance.gameBox.Show(parameters);
        }

        private void GameBox_NegativeClick()
        {
            EventRegistor(false);
        }

        private void GameBox_PositiveClick()
        {
            if (Generic.Instance.Cash >= upgradeItem.getUpgradePrice)
            {
                Generic.Instance.Cash = -upgradeItem.getUpgradePrice;
                MainMenuController.ShowCash();
                upgradeItem.Next(ivType);
                SetDetail();
                EventRegistor(false);
            }
            else
            {
                // The dialog is reshown while the handlers stay subscribed, so the player can
                // still answer it.
                parameters.Detail = "You have not enough cash . watch video to upgrade  your cash =" + Generic.Instance.Cash.ToString() + "  and upgrade price is :" + upgradeItem.getUpgradePrice.ToString();
                MainMenuController.Instance.gameBox.Show(parameters);
            }
        }

        private void GameBox_ExitClick()
        {
            EventRegistor(false);
        }

        /// <summary>
        /// GameBox's events are static and shared by every row, so each add must be matched by a
        /// removal; otherwise a closed row's handlers would react to later dialogs opened by other
        /// rows.
        /// </summary>
        private void EventRegistor(bool value)
        {
            if (value)
            {
                GameBox.ExitClick += GameBox_ExitClick;
                GameBox.PositiveClick += GameBox_PositiveClick;
                GameBox.NegativeClick += GameBox_NegativeClick;
            }
            else
            {
                GameBox.ExitClick -= GameBox_ExitClick;
                GameBox.PositiveClick -= GameBox_PositiveClick;
                GameBox.NegativeClick -= GameBox_NegativeClick;
                MainMenuController.Instance.gameBox.gameObject.SetActive(false);
            }
        }
    }
}
