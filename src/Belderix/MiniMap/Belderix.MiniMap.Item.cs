/*
 * Describes one serializable minimap entry: its type, prefab, icon, info text, size and icon
 * color.
 */
using UnityEngine;
using System;

namespace Belderix.MiniMap
{
    [Serializable]
    public class Item
    {
        [SerializeField] private string name;
        public ItemType Type;
        public GameObject GraphicPrefab;
        public Sprite Icon;
        public string Info;
        [Range(1, 100)]
        public float Size = 20;
        public Color IconColor = new Color(1f, 1f, 1f, 0.9f);

        /// <summary>
        /// Runs after the field initializers, so IconColor ends fully opaque and name takes
        /// ItemType's zero value.
        /// </summary>
        private Item()
        {
            this.name = this.Type.ToString();
            IconColor = new Color(1f, 1f, 1f, 1f);
        }
    }
}
