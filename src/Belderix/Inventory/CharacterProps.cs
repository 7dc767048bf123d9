/*
 * Maps inventory types to groups of scene objects for one character. Activating an InventoryProps
 * hides its disableObjects, then shows its enableObjects; Deactive does the reverse.
 * ActiveSelected reapplies every type in the asset's selectedInventory. Apply and Remove here drop
 * the similar type directly, not through a slot button. Selection state lives in the asset's
 * Detail, which Character also uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace  Belderix.Inventory
{
    /// <summary>
    /// All about props related in inventory
    /// grouping one with other
    /// </summary>
    public class CharacterProps : MonoBehaviour
    {
        public CharacterAsset asset;
        public List<InventoryProps> list;

        public void ActiveSelected()
        {
            // Walks the whole list without a break, so every entry of a selected type is
            // activated. Later selections override earlier ones on shared objects.
            foreach (var type in asset.detail.selectedInventory)
            {
                foreach (var item in list)
                {
                    if (item.type == type)
                        item.Active();
                }
            }
        }

        /// <summary>
        /// Add the inventory
        /// </summary>
        /// <param name="_type"></param>
        public void Apply(Belderix.Enum.InventoryType _type)
        {
            foreach (var item in list)
            {
                if (item.type == _type)
                {
                    asset.detail.selectedInventory.Add(_type);
                    // Called whether or not similarType is selected; if nothing matches, it
                    // changes nothing.
                    Remove(item.similarType);
                    item.Active();
                    break;
                }
            }
        }

        /// <summary>
        /// Remove the inventory
        /// </summary>
        /// <param name="_type"></param>
        public void Remove(Belderix.Enum.InventoryType _type)
        {
            foreach (var item in list)
            {
                if (item.type == _type)
                {
                    item.Deactive();
                    asset.detail.selectedInventory.Remove(_type);
                    break;
                }
            }
        }

        #region CLASS

        [Serializable]
        public class InventoryProps
        {
            [SerializeField]             private string              name;
            public                              Belderix.Enum.InventoryType type;
            [SerializeField]             private List<GameObject> enableObjects;
            [SerializeField]             private List<GameObject> disableObjects;
            /// <summary>
            /// The type this item replaces when it is applied.
            /// </summary>
            [SerializeField]             public  Belderix.Enum.InventoryType similarType;

            /// <summary>
            /// Activate the enable and disable objects based on apply
            /// </summary>
            public void Active()
            {
                // Disabling first and enabling second means an object in both lists ends active.
                foreach (var item in disableObjects)
                {
                    item.SetActive(false);
                }

                foreach (var item in enableObjects)
                {
                    item.SetActive(true);
                }
            }

            /// <summary>
            /// Reset the objects back to normal
            /// </summary>
            public void Deactive()
            {
                // Here the order is reversed, so an object in both lists ends inactive.
                foreach (var item in disableObjects)
                {
                    item.SetActive(true);
                }

                foreach (var item in enableObjects)
                {
                    item.SetActive(false);
                }
            }
        }

        #endregion
    }
}
