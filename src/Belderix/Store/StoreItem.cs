/*
 * Shows one inventory entry in the store list. SetData stores the owning group handler and the
 * entry's details, then copies the name and icon into the UI. A click reports the item to the
 * group handler and turns on its own selection marker, which Selected switches on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using Belderix.Inventory;

namespace Belderix.Store
{
    /// <summary>
    /// Store item.
    /// describes attributes handling of single item of inventory in Inventory Store.
    /// </summary>
    public class StoreItem : MonoBehaviour
    {
        ItemGroupHandler groupHandler;
        internal Details myDetail;

        [SerializeField] Text name;
        [SerializeField] Image Icon;
        [SerializeField] Image selector;

        public void SetData(ItemGroupHandler group, Details detail)
        {
            groupHandler = group;
            myDetail = detail;
            UpdateDetail();
        }

        public void UpdateDetail()
        {
            if (myDetail != null)
            {
                name.text = myDetail.name;
                Icon.sprite = myDetail.ivSprite;
            }
        }
        public void Selected(bool value)
        {
            selector.gameObject.SetActive(value);
        }

        public void OnItemClick()
        {
            if (groupHandler != null)
            {
                // Without a group handler (SetData not yet called), a click does nothing, not even
                // the highlight.
                groupHandler.OnSelectItem(this);
                Selected(true);
               } 
               }
    }
}
