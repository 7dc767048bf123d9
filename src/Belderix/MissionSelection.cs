using UnityEngine;

namespace Belderix
{
    /// <summary>
    /// Level screen of the menu: starts the level the level buttons selected
    /// (Globals.currentLevelNumber).
    /// </summary>
    public class MissionSelection : MonoBehaviour
    {
        public static MissionSelection Instance;

        [SerializeField] private MissionDetail missionDetail;

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Makes the selected level the game's mission and loads the Gameplay scene.
        /// </summary>
        public void LoadGamePlay()
        {
            foreach (MissionDetail.Mission mission in missionDetail.missions)
            {
                if (mission.No == Globals.currentLevelNumber)
                {
                    Generic.Instance.gameData.SelectedMission = mission;
                }
            }
            Generic.Instance.gameData.gameType = Belderix.Enum.GameType.Mission;
            // Starting the weapon tutorial's mission completes the tutorial.
            if (MainMenuController.Instance.weaponTutorial)
            {
                MainMenuController.Instance.weaponTutorial.TutorialCompleted();
            }
            AdsManager.Instance.LoadScene("Gameplay");
        }
    }
}
