/*
 * Fills an opponent's flag icon, name and health bar, and passes that icon and name to the
 * gameplay UI when the opponent joins.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.BattleRoyal
{
	public class AIFlag : MonoBehaviour
	{
		[SerializeField]
		private Image Icon;

		[SerializeField]
		private Image healthFiller;

		[SerializeField]
		private Text Name;

		public void SetInfo(Sprite flag, string name)
		{
			Icon.sprite = flag;
			Name.text = name;
			healthFiller.fillAmount = 1f;
		}

		public void UpdateHealthBar(float max, float health)
		{
			float fill = health / max;
			healthFiller.fillAmount = fill;
			// Example: 0 health of 100 max gives a fill of 0, which hides the whole flag.
			if (fill <= 0f)
			{
				base.gameObject.SetActive(false);
			}
		}

		public void OnJoined()
		{
			GameController.Instance.gameplayUI.ShowPVPJoined(Icon.sprite, Name.text);
		}
	}
}
