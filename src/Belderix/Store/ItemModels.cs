/*
 * Maps an inventory group and type to a preview GameObject set up in the inspector, and hides the
 * previously returned model whenever a new one is requested. Each ItemGroupHandler shares this
 * component through InventoryStore and sets currentModel before each lookup.
 */
using Belderix.Enum; 
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix.Store
{
    public class ItemModels : MonoBehaviour
    {
        [Serializable]
        public class ModelGroup
        {
            [SerializeField]private string name;
            public InventoryGroup groupType;
            public List<Model> models;
        }
        [Serializable]
        public class Model
        {
            [SerializeField] private string name;
            public InventoryType type;
            public GameObject model;
        }
        public List<ModelGroup> groups;
        internal GameObject currentModel;
        /// <summary>
        /// Deactivates currentModel first, then returns the first model whose group and type match
        /// and stores it as currentModel. The caller activates the model it gets back.
        /// </summary>
        public GameObject GetModel(InventoryGroup groupType, InventoryType type)
        {
            if (currentModel)
            {
                currentModel.SetActive(false);
            }

            foreach (var group in groups)
            {
                if (group.groupType == groupType)
                {
                    foreach (var item in group.models)
                    {
                        if (item.type == type)
                        {
                            currentModel = item.model;
                            return currentModel;
                        }
                    }
                }
            }
            // On a miss it returns null, and currentModel still points at the model that was just
            // deactivated.
            Debug.Log("No Model found in " + groupType.ToString() + " :" + type.ToString());
            return null;
        }
    } 
}
