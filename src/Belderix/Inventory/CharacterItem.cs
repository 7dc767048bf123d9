/*
 * Toggle button for one inventory slot. SetDetail gives it an icon and a type. Each click flips
 * between Apply and Remove, which forward the type to the character held by CharacterSelection,
 * log an analytics event and play a pick sound. isApply alone decides which branch the next click
 * takes.
 */
using UnityEngine;
using UnityEngine.UI;

namespace  Belderix.Inventory
{
    /// <summary>
    /// UI item on inventory
    /// </summary>
    public class CharacterItem : MonoBehaviour
    {
        [SerializeField] private Image        icon;
        [SerializeField] private CanvasRenderer apply;
        [SerializeField] private CanvasRenderer remove;
        /// <summary>
        /// Set by Apply and cleared by Remove; OnItemClick reads it to choose the branch.
        /// </summary>
        private bool isApply;

        private Belderix.Enum.InventoryType myType;

        public void SetDetail(Belderix.Enum.InventoryType  type, Sprite icon)
        {
            this.icon.sprite = icon;
            myType              = type;
        }


        /// <summary>
        /// when applied
        /// </summary>
        private void Apply()
        {
            isApply = true;
            // apply is a UnityEngine.Object used as a bool, so when it is assigned this hides the
            // apply marker and shows the remove marker.
            apply.gameObject.SetActive(!apply);
            remove.gameObject.SetActive(apply);
            // Needs CharacterSelection.Instance, AdsManager.Instance and SoundController.Instance
            // to exist; none is checked for null here.
            CharacterSelection.Instance.selectedPlayer.Apply(myType);
            AdsManager.Instance.SetEventWithParam("Character Selection", myType.ToString(), 1);
            SoundController.Instance.PlaySound(SoundController.SoundType.ItemPick);
        }

        /// <summary>
        /// remove it by default
        /// </summary>
        private void Remove()
        {
            // The reverse of Apply: with apply assigned, the apply marker shows and the remove
            // marker hides.
            apply.gameObject.SetActive(apply);
            remove.gameObject.SetActive(!apply);
            isApply = false;
            CharacterSelection.Instance.selectedPlayer.Remove(myType);
            AdsManager.Instance.SetEventWithParam("Character Selection", "Remove " + myType.ToString(), 1);
            SoundController.Instance.PlaySound(SoundController.SoundType.ItemPick);
        }

        /// <summary>
        /// toggles between apply and remove
        /// </summary>
        public void OnItemClick()
        {
            if (isApply)
                Remove();
            else
            {
                Apply();
            }
        }
    }
}
