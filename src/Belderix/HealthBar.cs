/*
 * Shows a character's flag and name from CharacterDB.Info; SetDetail leaves the health text and
 * filler unchanged.
 */
using UnityEngine;
using UnityEngine.UI;
using Belderix.BattleRoyal;
namespace Belderix
{
    public class HealthBar : MonoBehaviour
    {
        [SerializeField]
        private Text nameText , healthText;

        [SerializeField]
        private Image healthFiller , flagIcon;

        public void SetDetail(CharacterDB.Info info)
        {
            flagIcon.sprite = info.flag;
            nameText.text = info.name;
        }
    }
}
