/*
 * Registers this transform with the GameController's off-screen indicator while enabled and
 * removes it again when disabled.
 */
using UnityEngine;

namespace Belderix.Bomb
{
    public class BombPlantingPoint : MonoBehaviour
    {
        /// <summary>
        /// Passed along with the transform when the indicator is added.
        /// </summary>
        [SerializeField] private int offScreenIndex;

        private void OnEnable()
        {
            // Registration is skipped when no GameController instance exists.
            if (GameController.Instance)
            {
                GameController.Instance.offScreenIndicator.AddIndicator(transform, offScreenIndex);
            }
        }

        private void OnDisable()
        {
            if (GameController.Instance)
            {
                GameController.Instance.offScreenIndicator.RemoveIndicator(transform);
            }
        }
    }
}
