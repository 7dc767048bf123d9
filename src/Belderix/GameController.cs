using System;
using Belderix.Achievements;
using Belderix.Enum;
using Belderix.Inventory;
using Belderix.Missions;
using UnityEngine;

namespace Belderix
{
    /// <summary>
    /// The Gameplay scene's hub: holds the scene's parts, starts the selected mission's mode and
    /// ends the game once, completed or failed.
    /// </summary>
    public class GameController : MonoBehaviour
    {
        public static GameController Instance;

        /// <summary>
        /// Raised with the index of each wave MissionHandler starts (PlayerFriend follows it).
        /// </summary>
        public static event Action<int> WaveIndex;

        [Header("--------------Scene-----------")]
        public GameObject mainPlayer;
        public GameObject mainCamera;
        public GamePlayUI gameplayUI;
        public MissionHandler missionHandler;
        [SerializeField] private BattleMission battleMission;
        public GameBox gameBox;
        public CustomPurchase cPurchase;
        public OffScreenIndicator offScreenIndicator;

        // These register themselves when they wake.
        [NonSerialized] public InputControl inputControl;
        [NonSerialized] public GameTutorial gameTutorial;
        [NonSerialized] public PlayerInventoryAction ivAction;

        [Header("--------------State-----------")]
        public bool IsGameEnd;
        public bool IsAlertEnemy;
        public int missionNo;
        public float startTime;
        private bool IsPlayerDown;

        private const string TutorialKey = "IsTutorialCompleted";

        private void Awake()
        {
            Instance = this;
            missionNo = gameData.SelectedMission.No;
        }

        private void OnDestroy()
        {
            // The event belongs to this scene; handlers left from it must not hear the next one.
            WaveIndex = null;
        }

        private GameData gameData
        {
            get
            {
                return Generic.Instance.gameData;
            }
        }

        public bool IsMissionMode
        {
            get
            {
                return gameData.gameType == GameType.Mission;
            }
        }

        /// <summary>
        /// Kept in GameData and, so it outlasts the run, in PlayerPrefs.
        /// </summary>
        public bool IsTutorialCompleted
        {
            get
            {
                return gameData.IsTutorialCompleted || PlayerPrefs.GetInt(TutorialKey, 0) == 1;
            }
            set
            {
                gameData.IsTutorialCompleted = value;
                PlayerPrefs.SetInt(TutorialKey, value ? 1 : 0);
            }
        }

        /// <summary>
        /// Starts the selected mode. With a sky dive in the scene, the dive comes first and its
        /// landing calls this again.
        /// </summary>
        public void StartGame()
        {
            if (SkyDiver.SkyDiver.Instance && !SkyDiver.SkyDiver.Instance.IsLanded)
            {
                SkyDiver.SkyDiver.Instance.Dive();
                return;
            }
            startTime = Time.time;
            IsGameEnd = false;
            IsAlertEnemy = true;
            gameData.UpdateStatistics(Statistics.Type.MissionsPlayed, 1);
            if (IsMissionMode)
            {
                gameplayUI.ActiveUI(GamePlayUI.Type.Player);
                missionHandler.StartGame();
                if (!IsTutorialCompleted && gameTutorial)
                {
                    gameTutorial.StartTutorial();
                }
            }
            else
            {
                // Reading TotalEnemy sets the battle's count, so StartBattle shows the alive count full.
                _ = battleMission.TotalEnemy;
                battleMission.StartBattle();
            }
        }

        private void Update()
        {
            if (IsGameEnd || !inputControl) return;
            // The player's death brings up the revive countdown; a revive brings the HUD back.
            if (inputControl.Health_Script.alive == IsPlayerDown)
            {
                IsPlayerDown = !IsPlayerDown;
                IsAlertEnemy = !IsPlayerDown;
                gameplayUI.ActiveUI(IsPlayerDown ? GamePlayUI.Type.GoingToDie : GamePlayUI.Type.Player);
            }
        }

        public void OnWaveIndex(int index)
        {
            if (WaveIndex != null)
            {
                WaveIndex(index);
            }
        }

        public void TutorialCompleted(GameTutorial.StepType type)
        {
            if (gameTutorial)
            {
                gameTutorial.CompleteStep(type);
            }
        }

        public void OnMissionCompleted()
        {
            if (IsGameEnd) return;
            EndGame(Statistics.Type.MissionsCompleted);
            gameData.MissionCompleted(missionNo);
            if (AchievementsManager.Instance)
            {
                AchievementsManager.Instance.UpdateAchievements(Achievements.Type.MissionCompleted, 1);
            }
            gameplayUI.ActiveUI(GamePlayUI.Type.GameEnd);
            AdsManager.Instance.SetLevelEndEvent(missionNo);
            AdsManager.Instance.OnGameComplete();
        }

        public void OnMissionFailed()
        {
            if (IsGameEnd) return;
            EndGame(Statistics.Type.MissionsFailed);
            gameplayUI.ActiveUI(GamePlayUI.Type.MissionFailed);
        }

        private void EndGame(Statistics.Type result)
        {
            IsGameEnd = true;
            IsAlertEnemy = false;
            if (inputControl)
            {
                inputControl.ControlsPaused();
            }
            gameData.UpdateStatistics(result, 1);
            gameData.UpdateStatistics(Statistics.Type.PlayTime, (int)(Time.time - startTime));
            if (missionHandler)
            {
                gameData.UpdateStatistics(Statistics.Type.EnemyKills, missionHandler.KillCount);
            }
        }
    }
}
