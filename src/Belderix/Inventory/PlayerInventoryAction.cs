/*
 * Applies inventory items to the player when InventorySystem raises ItemUse. The component
 * subscribes while enabled, unsubscribes when disabled, and registers itself as GameController's
 * inventory action handler if none is set yet. Each item type is routed to the matching player
 * system: weapons to the weapon script, grenades to the ThrowGrenade child, drinks to stamina and
 * health to the health-pack display, while the other types do nothing here.
 */
using Belderix.Enum;
using UnityEngine;

namespace Belderix.Inventory
{
    public class PlayerInventoryAction : MonoBehaviour
    {
        [SerializeField]
        GameObject drinkModel;

        private void OnEnable()
        {

            // An already registered handler is kept, so another instance enabled later does not
            // replace it.
            if (GameController.Instance.ivAction == null)
            {
                GameController.Instance.ivAction = this;
            }


            InventorySystem.ItemUse += InventoryAction;
        }


        private void OnDisable()
        {
            InventorySystem.ItemUse -= InventoryAction;
        }



        private void InventoryAction(InventoryType type, float amount)
        {
            print("Action :" + type.ToString() + " / " + amount.ToString());
            switch (type)
            {
                case InventoryType.Knife:

                    break;

                case InventoryType.Revolver:
                case InventoryType.Pistol:
                case InventoryType.MP5:
                case InventoryType.AK47:
                case InventoryType.M4:
                case InventoryType.Famas:
                case InventoryType.KrissVector:
                case InventoryType.M249:
                case InventoryType.AR:
                case InventoryType.AWP48:
                case InventoryType.AWP:
                case InventoryType.BenelliM4:
                case InventoryType.Remington870:
                case InventoryType.M107:
                case InventoryType.RPG:
                    // All weapons share one path: the weapon script gets the enum's hash code as
                    // an identifier and the amount truncated to int, so 2.7 becomes 2.
                    GameController.Instance.inputControl.Weap_Script.InventoryAction(type.GetHashCode(), (int)amount);
                    break;

                case InventoryType.Grenade:
                    GameController.Instance.inputControl.GetComponentInChildren<ThrowGrenade>().AddItem(amount);
                    break;

                case InventoryType.Drinks:
                    GameController.Instance.inputControl.StaminaAdd(amount);

                    break;

                case InventoryType.Foods:
                    break;

                case InventoryType.Shield:

                    break;

                case InventoryType.Health:
                    GameController.Instance.inputControl.ShowHealthPack();
                    break;

                case InventoryType.Bomb:
                    break;

                case InventoryType.DefuseKit:
                    break;

                case InventoryType.Cash:
                    break;

                default:
                    break;
            }
        }



        /// <summary>
        /// Toggles the drink model, doing nothing when none is assigned in the inspector.
        /// </summary>
        public void OnPlayerDrinkModel(bool isActive)
        {
            if (drinkModel)
            {
                drinkModel.SetActive(isActive);
            }
        }
    }
}
