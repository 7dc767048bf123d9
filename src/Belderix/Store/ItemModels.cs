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
        public GameObject GetModel(InventoryGroup groupType, InventoryType type)
        {
            if (currentModel)
            {
                currentModel.SetActive(false);
            }

            foreach (var itemgroups in groups)
            {
                if (itemgroups.groupType == groupType)
                {
                    foreach (var items in itemgroups.models)
                    {
                        if (items.type == type)
                        {
                            currentModel = items.model;
                            return currentModel;
                        }
                    }
                }
            }
            Debug.Log("No Model found in " + groupType.ToString() + " :" + type.ToString());
            return null;
        }
    } 
}
