using System.Collections.Generic;
using Belderix.Enum;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Inventory
{
    /// <summary>
    /// Items lying on the ground. Its pick-up button shows while the player stands at it; picking
    /// adds every item to the inventory and removes the pick-up.
    /// </summary>
    public class PickUpItem : MonoBehaviour
    {
        /// <summary>
        /// Which model the pick-up shows; None keeps the plain one.
        /// </summary>
        public enum ModelType
        {
            None,
            Weapon,
            Ammo,
            Health
        }

        [System.Serializable]
        public class Model
        {
            public ModelType type;
            public GameObject model;
        }

        [SerializeField] private List<InventoryType> items;
        [SerializeField] private ModelType modelType;
        [SerializeField] private List<Model> models;
        [SerializeField] private Button pickUpButton;

        private void Awake()
        {
            pickUpButton.onClick.AddListener(() => { PickUp(); });
            pickUpButton.gameObject.SetActive(false);
            ShowModel();
        }

        public void SetPickUpItem(List<InventoryType> _items, ModelType _modelType)
        {
            items = new List<InventoryType>(_items);
            modelType = _modelType;
            ShowModel();
        }

        public void PickUpItemUI(bool isShow)
        {
            pickUpButton.gameObject.SetActive(isShow);
        }

        private void ShowModel()
        {
            foreach (Model m in models)
            {
                m.model.SetActive(m.type == modelType);
            }
        }

        /// <summary>
        /// Each item is added by its pick amount.
        /// </summary>
        public void PickUp()
        {
            foreach (InventoryType type in items)
            {
                Details detail = Generic.Instance.ivDetail.getCurrentDetail(type);
                Generic.Instance.ivDetail.PickItem(type, detail.pickAmount);
            }
            items.Clear();
            PickUpItemUI(false);
            Destroy(gameObject);
        }
    }
}
