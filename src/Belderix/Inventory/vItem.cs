/*
 * One row of the vehicle list, showing the name, icon and lock state, linked to a Vehicle so its
 * detail can refresh the row after purchases. Show selects that vehicle on the selection screen
 * and highlights this row.
 */
using Belderix.Enum;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    public class vItem : MonoBehaviour
    {

        Vehicle myVehicle;
        [SerializeField] VehicleType type;
        [SerializeField] Text name;
        [SerializeField] Image icon;
        [SerializeField] GameObject locked;
        [SerializeField] GameObject unlocked;
        [SerializeField] Image selector;

        public void SetVehicle(Vehicle v)
        {
            myVehicle = v;
            UpdateValue();
        }

        public void UpdateValue()
        {
            if (myVehicle == null)
            {
                return;
            }

            type = myVehicle.vDetail.type;
            // This back-link lets the Detail's Purchased and watchVideo setters call UpdateValue
            // on this row.
            myVehicle.vDetail.item = this;
            name.text = myVehicle.vDetail.name;
            icon.sprite = myVehicle.vDetail.icon;
            locked.SetActive(!myVehicle.vDetail.Purchased);
            unlocked.SetActive(myVehicle.vDetail.Purchased);
        }

        public void Show()
        {
            VehicleSelection.Instance.SetDetail(myVehicle);
            VehicleSelection.Instance.SelectedItem(this);
        }

        public void Selector(bool isActive)
        {
            if (selector != null)
            {
                selector.gameObject.SetActive(isActive);
            }
        }

        /// <summary>
        /// Fills the row from a detail alone: no vehicle is stored and no back-link is set, so
        /// later changes to the detail do not redraw this row.
        /// </summary>
        public void SetVehicle(Vehicle.Detail detail)
        {
            if (detail == null)
            {
                return;
            }

            type = detail.type;
            name.text = detail.name;
            icon.sprite = detail.icon;
            locked.SetActive(!detail.Purchased);
            unlocked.SetActive(detail.Purchased);

        }

        public void Use()
        {
            print("teleport vehicle");
            // Moving the row to last sibling places it at the end of its parent's children.
            transform.SetAsLastSibling();
        }
    }
}
