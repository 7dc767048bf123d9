using UnityEngine;

namespace Belderix.Inventory
{
    /// <summary>
    /// A key point: its action button shows while the player stands at it.
    /// </summary>
    public class KeySystem : MonoBehaviour
    {
        [SerializeField] private GameObject actionButton;

        private void Awake()
        {
            actionButton.SetActive(false);
        }

        public void ShowButton(bool isShow)
        {
            actionButton.SetActive(isShow);
        }
    }
}
