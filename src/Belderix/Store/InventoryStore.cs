using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Store
{
    /// <summary>
    /// Inventory Store screen: the parent of the group tabs (ItemGroupHandler), showing the cash,
    /// the 3D models of the items and the panel shown when the cash is too little.
    /// </summary>
    public class InventoryStore : MonoBehaviour
    {
        public static InventoryStore Instance;

        public GameObject noCashPanel;
        public ItemModels itemModels;
        [SerializeField] private Text cashText;

        void Awake()
        {
            Instance = this;
        }

        void OnEnable()
        {
            UpdateCash();
        }

        public void UpdateCash()
        {
            cashText.text = Generic.Instance.Cash.ToString();
        }
    }
}
