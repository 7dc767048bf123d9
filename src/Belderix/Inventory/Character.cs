/*
 * One selectable character on the inventory screen. Its Detail lives on a CharacterAsset reached
 * through CharacterProps and carries stats, price, store sku, a purchase flag backed by
 * PlayerPrefs, and the inventory slots. AddItems creates one CharacterItem button per slot under a
 * panel the first time it is called; later calls only show them again. Apply and Remove route a
 * slot type to the matching InventoryProps and record it in selectedInventory. On apply, any
 * selected item of the similarType is switched off by clicking its button, so that button's state
 * stays in step. SetTexture copies a material's properties into this character's material.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix.Inventory
{
    public class Character : MonoBehaviour
    {
        /// <summary>
        /// Created in AddItems, so ShowItem needs AddItems to have run first.
        /// </summary>
        List<CharacterItem> itemsList;
        CharacterItem       currentItem;

        /// <summary>
        /// Set on the first AddItems; later calls only show the existing buttons.
        /// </summary>
        private bool hasItem;

        [SerializeField] private CharacterProps      props;
        /// <summary>
        /// Changed in place by SetTexture; every renderer that uses this material shows the change.
        /// </summary>
        [SerializeField] private Material            myMaterial;
        [SerializeField] private List<Material>      materialList;

        /// <summary>
        /// Detail is read from the asset, so anything else that references the same asset sees the
        /// same selection and purchase state.
        /// </summary>
        internal Detail myDetail => props.asset.detail;

        [Serializable]
        public class Detail
        {
            public PlayerType playerType;
            public string name = "gangster";
            public float price = 1.99f;
            public string       sku = "player";
            [SerializeField] private bool isPurchased;


            /// <summary>
            /// The getter reads PlayerPrefs only while the cached flag is false, so a true result
            /// is kept and a false one is read again on each call. The setter stores 1 or 0 under
            /// the sku key.
            /// </summary>
            public bool Purchase
            {
                get
                {
                    if (!isPurchased)
                    {
                        isPurchased = PlayerPrefs.GetInt(sku, 0) > 0 ? true : false;
                    }

                    return isPurchased;
                }
                set
                {
                    isPurchased = value;
                    PlayerPrefs.SetInt(sku, isPurchased ? 1 : 0);
                }
            }

            /// <summary>
            /// Stats range from 0 to 100 and are shown as fill fractions by dividing by 100.
            /// </summary>
            [Range(0, 100)] public int   health = 100;
            [Range(0, 100)] public int   energy = 100;
            [Range(0, 100)] public int   power  = 100;
            [Range(0, 100)] public int   shield = 100;
            [Range(0, 100)] public int   speed  = 100;

            public CharacterItem                   itemPrefab;
            public List<UI_Inventory>              inventories;
            /// <summary>
            /// Inventory types currently applied to this character.
            /// </summary>
            public List<global::Belderix.Enum.InventoryType> selectedInventory;

            /// <summary>
            /// When Apply changed ,it checks the older same type item and remove it
            /// </summary>
            /// <param name="type"></param>
            public void RemoveSimillarInventory(global::Belderix.Enum.InventoryType type)
            {
                // Only a selected type is removed. It clicks the first slot button of that type,
                // which runs CharacterItem.Remove and then Character.Remove, so the list, the
                // props and the button's flag change together.
                if (selectedInventory.Contains(type))
                {
                    foreach (var item in inventories)
                    {
                        if (item.type == type && item.uiItem != null)
                        {
                            item.uiItem.OnItemClick();

                            return;
                        }
                    }
                }
            }

            [Serializable]
            public class UI_Inventory
            {
                [SerializeField] private string                    name;
                public                   global::Belderix.Enum.InventoryType type;
                public                   Sprite                    icon;
                /// <summary>
                /// Set in AddItems; until then it is null and RemoveSimillarInventory skips the
                /// slot.
                /// </summary>
                internal                 CharacterItem             uiItem;
            }
        }

        public void AddItems(CanvasRenderer canvasObject)
        {
            if (hasItem)
            {
                ShowItem(true);
                return;
            }

            hasItem   = true;
            itemsList = new List<CharacterItem>();
            // The selection lives on the asset, so it is cleared whenever the buttons are built,
            // and each build starts with nothing applied.
            myDetail.selectedInventory.Clear();

            foreach (var item in myDetail.inventories)
            {
                currentItem = Instantiate(myDetail.itemPrefab, canvasObject.transform);
                currentItem.SetDetail(item.type, item.icon);
                currentItem.transform.localScale = Vector3.one;
                itemsList.Add(currentItem);

                // Links the slot to its button so RemoveSimillarInventory can click it later.
                item.uiItem         = currentItem;

                currentItem.name    = item.type.ToString();
                currentItem.gameObject.SetActive(true);
            }
        }

        public void ShowItem(bool isActive)
        {
            foreach (var item in itemsList)
            {
                item.gameObject.SetActive(isActive);
            }
        }

        #region INVENTORY PART

        /// <summary>
        /// Add the inventory
        /// </summary>
        /// <param name="_type"></param>
        public void Apply(global::Belderix.Enum.InventoryType _type)
        {
            // The order matters. Example: applying B whose similarType is A while A is selected
            // adds B, clicks A off (hiding A's objects), then activates B last, so objects shared
            // with A end in B's state.
            foreach (var item in props.list)
            {
                if (item.type == _type)
                {
                    // List.Add accepts duplicates; Remove drops only one occurrence per call.
                    myDetail.selectedInventory.Add(_type);
                    myDetail.RemoveSimillarInventory(item.similarType);
                    item.Active();
                    break;
                }
            }
        }

        /// <summary>
        /// Remove the inventory
        /// </summary>
        /// <param name="_type"></param>
        public void Remove(global::Belderix.Enum.InventoryType _type)
        {
            foreach (var item in props.list)
            {
                if (item.type == _type)
                {
                    item.Deactive();
                    myDetail.selectedInventory.Remove(_type);
                    break;
                }
            }
        }

        #endregion

        #region TEXTURE SECTION

        public void SetTexture(int id)
        {
            // id must index materialList.
            myMaterial.CopyPropertiesFromMaterial(materialList[id]);
        }

        #endregion
    }
}
