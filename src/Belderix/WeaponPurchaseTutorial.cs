using System.Collections.Generic;
using UnityEngine;
using Belderix.Inventory;
using Belderix.Store;

namespace Belderix {
	public class WeaponPurchaseTutorial : MonoBehaviour {
		[System.Serializable]
		public class TutorialUI {
			public Belderix.Enum.InventoryType type;
			public ItemGroupHandler groupHandler;
			public int groupHandlerIndex=1;
			public List<GameObject> masks;
		}
		[SerializeField]
		private bool IsCompleted = false;


		[SerializeField]
		TutorialUI tutorialUI;

		[SerializeField]
		private int mission = 2;

		// Use this for initialization
		void Awake() {
			// Completion is stored per mission, e.g. key "WeaponTutorail2" for mission 2.
			IsCompleted = PlayerPrefs.GetInt("WeaponTutorail"+mission.ToString(),0) > 0 ? true : false;

			StartTutorial();

			MainMenuController.Instance.weaponTutorial = this;
		}

		void StartTutorial() {
			// Runs only while unfinished and when the unlocked mission is this one. It grants the
			// weapon by marking it purchased and saving it under its type, then shows the masks.
			if (!IsCompleted && Generic.Instance.gameData.UnlockedMission == mission) {
				Details details = Generic.Instance.ivDetail.getCurrentDetail(tutorialUI.type);
				if (details!=null) {
					details.purchased = true;
					PlayerPrefs.SetInt(details.type.ToString(), 1);
				}
				foreach (GameObject mask in tutorialUI.masks) {
					if (mask) {
						mask.SetActive(true);
					}
				}
			}
		}

		public void TutorialCompleted() {
			// Completion is recorded only when the selected mission matches this tutorial's
			// mission.
			if (mission == Generic.Instance.gameData.SelectedMission.No) {
				IsCompleted = true;
				PlayerPrefs.SetInt("WeaponTutorail"+mission.ToString(), 1);
				foreach (GameObject mask in tutorialUI.masks) {
					if (mask) {
						mask.SetActive(false);
					}
				}
			}
		}
	}
}
