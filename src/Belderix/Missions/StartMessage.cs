/*
 * Shows a mission intro panel by filling in its title and detail, plus the icon when one is given,
 * and tweening it into place. StartMission tweens the panel away, starts the game through
 * GameController and deactivates the panel half a second later.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Belderix.Missions {
	public class StartMessage : MonoBehaviour {

		[SerializeField]
		private RectTransform animRectTransfrom;
		[SerializeField]
		private Text detail;
		[SerializeField]
		private Text title;
		[SerializeField]
		private Image Icon;

		public void Show(string _title,string _detail, Sprite _icon) {
			gameObject.SetActive(true);
			title.text = _title;
			detail.text = _detail;
			// A null icon keeps whatever sprite the Image already has.
			if (_icon != null) {
				Icon.sprite = _icon;
			}
			if (animRectTransfrom==null) {
				animRectTransfrom = GetComponent<RectTransform>();
			}
			LeanTween.move(animRectTransfrom, new Vector3(0, 80, 0), 0.5f).setEase(LeanTweenType.easeInOutBack);
		}

		public void StartMission() {
			// Uses the RectTransform that is serialized or was found in Show; the 0.25 s tween
			// finishes before Close runs at 0.5 s.
			LeanTween.move(animRectTransfrom, new Vector3(0, -200, 0), 0.25f).setEase(LeanTweenType.easeInOutBack);
			GameController.Instance.StartGame();
			Invoke("Close", .5f);
		}

		void Close() {
			CancelInvoke("Close");
			gameObject.SetActive(false);
		}
	}
}
