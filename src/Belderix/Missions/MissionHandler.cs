/*
 * Runs a mission as a sequence of inspector-set enemy waves. StartGame resets the counters and
 * calls ShowNext. ShowNext sets up the wave at currentWave according to its type: it spawns or
 * activates enemies, enables bomb objects with a timer subscription, or shows a message. It then
 * moves the indicator, may send the rescue vehicle, and advances currentWave. EnemyKilled counts
 * kills; when the total reaches nextWaveCount, it opens the next wave directly once the tutorial
 * is completed, or through the tutorial's move-to-point step otherwise. After the last wave,
 * ShowNext schedules an automatic mission completion 6 seconds later.
 */
using Belderix.Achievements;
using System.Collections.Generic;
using UnityEngine;
namespace Belderix.Missions
{
    public class MissionHandler : MonoBehaviour
    {
        [SerializeField]
        [Header("--------------Enemy-----------")]
        private GameObject indicator;
        [SerializeField]
        private int killedEnemies;
        [SerializeField]
        private int totalEnemies;
        [Header("--------------Start-----------")]
        [SerializeField]
        private Transform playerStartTransform;

        [SerializeField]
        [Header("--------------Mission Complete-----------")]
        private MissionRescueVehicle rescueVehicle;
        [SerializeField]
        private Transform vehicleStartPoint;
        [SerializeField]
        private Transform vehicleCompletePoint;
        [SerializeField]
        private bool OnLastWaveRescue;
        [SerializeField]
        [Header("--------------Enemy Waves-----------")]
        private List<Wave> waves;
        /// <summary>
        /// Index of the next wave to start. ShowNext increments it after setting up a wave.
        /// </summary>
        public int currentWave;
        /// <summary>
        /// Running kill threshold summed over the combat waves started so far. For example, Simple
        /// waves of 3 and then 4 enemies give 3 and then 7.
        /// </summary>
        public int nextWaveCount;
        public int maxWaves = 1;
        GamePlayUI UI;

        [System.Serializable]
        public class WaveEnemy
        {
            [SerializeField]
            string name;
            public Transform spawnPoint;
            public GameObject enemyPrefab;
        }

        GameBox.Parameters parameters;
        [System.Serializable]
        public class Wave
        {
            [SerializeField]
            string name;
            public WaveType currentType;
            public List<Transform> waveEnemies;
            public Transform indicatorPoint;
            public Transform wayPointParent;
            public GameObject enemyPrefab;
        }
        public enum WaveType
        {
            Simple,
            BombPlant,
            BombDefuse,
            Hostage,
            Escape,
            Sniper,
            RPG,
        }
        /// <summary>
        /// UI is assigned in StartGame, so that call must come first. For example, with 3 enemies
        /// in the first wave, the third kill reaches nextWaveCount and opens the next wave.
        /// </summary>
        public void EnemyKilled()
        {
            killedEnemies++;

            if (killedEnemies >= nextWaveCount)
            {
                if (GameController.Instance.IsTutorialCompleted)
                { ShowNext(); }
                else
                {
                    MoveToNextPoint();
                }
            }
            UI.ShowEnemyKill(killedEnemies, totalEnemies);
            //Achievements
            if (AchievementsManager.Instance)
            {
                AchievementsManager.Instance.UpdateAchievements(Type.EnemyKill, 1);
            }
        }
        public int KillCount { get { return killedEnemies; } }
        /// <summary>
        /// Tutorial path: marks the Fire step done and points the indicator at the wave already
        /// started. ReachedOnPoint then opens the next one.
        /// </summary>
        private void MoveToNextPoint()
        {
            GameController.Instance.TutorialCompleted(GameTutorial.StepType.Fire);
            // After the last wave there is no point to move to: the mission ends as it does out of
            // the tutorial.
            if (currentWave >= maxWaves)
            {
                ShowNext();
                return;
            }
            UI.ShowMessage("next", "move to target point", true);
            ShowWaveIndicator(waves[currentWave].indicatorPoint);
        }
        public void StartGame()
        {
            killedEnemies = 0;
            currentWave = 0;
            nextWaveCount = 0;
            totalEnemies = getMissionEnemies;
            // maxWaves always mirrors the wave list here, whatever the inspector set.
            maxWaves = waves.Count;
            UI = GameController.Instance.gameplayUI;
            if (UI != null) { UI.ShowEnemyKill(killedEnemies, totalEnemies); }
            ShowNext();
        }

        /// <summary>
        /// Adds up each wave's waveEnemies entries whatever its type, so any wave with entries
        /// counts toward the displayed total.
        /// </summary>
        int getMissionEnemies
        {
            get
            {
                int count = 0;
                foreach (Wave w in waves)
                {
                    count += w.waveEnemies.Count;
                }
                return count;
            }
        }

        private void RescueVehicle()
        {
            // currentWave is checked before ShowNext increments it. For example, with 3 waves and
            // OnLastWaveRescue set, the vehicle leaves as wave index 2 starts. Otherwise it leaves
            // only after all waves. RescueMission ignores repeat calls.
            if ((OnLastWaveRescue && (currentWave + 1) == maxWaves) || currentWave >= maxWaves)
            {
                rescueVehicle.gameObject.SetActive(true);
                rescueVehicle.RescueMission(vehicleStartPoint, vehicleCompletePoint);
            }
        }

        /// <summary>
        /// Run by name through Invoke 6 seconds after the last wave. It does nothing if the game
        /// has already ended.
        /// </summary>
        private void AutoMissionComplete()
        {
            if (!GameController.Instance.IsGameEnd)
            {
                AdsManager.Instance.CustomEvent(Generic.Instance.gameData.SelectedMission.No, "AutoGameOver");
                GameController.Instance.OnMissionCompleted();
            }
        }

        private void ShowNext()
        {
            GameController.Instance.OnWaveIndex(currentWave);
            if (currentWave >= maxWaves)
            {
                // Only a final wave of type Simple, Sniper or RPG shows the message and sends the
                // vehicle. Other types end with just the automatic completion.
                switch (waves[currentWave - 1].currentType)
                {
                    case WaveType.Simple:
                        UI.ShowMessage("Well Done ", " Freind  reached for your help in SUV");
                        RescueVehicle();
                        break;
                    case WaveType.Sniper:
                        UI.ShowMessage("Well Done ", " Freind  reached for your help in SUV");
                        RescueVehicle();
                        break;
                    case WaveType.RPG:
                        UI.ShowMessage("Well Done ", " Freind  reached for your help in SUV");
                        RescueVehicle();
                        break;
                    default:
                        break;
                }
                Invoke("AutoMissionComplete", 6);
                indicator.gameObject.SetActive(false);
                return;
            }
            switch (waves[currentWave].currentType)
            {
                case WaveType.Simple:
                    // Simple waves raise the kill threshold by their spawn-point count and
                    // instantiate one enemy per point. The move message appears only for waves
                    // after the first.
                    nextWaveCount += waves[currentWave].waveEnemies.Count;
                    ShowWaveEnemy();
                    if (currentWave > 0)
                    {
                        UI.ShowMessage("next", "move to target point", true);
                    }
                    break;
                case WaveType.BombPlant:
                    parameters = new GameBox.Parameters
                    {
                        Title = "Bomb",
                        TopBar = "Bomb Plant",
                        Positive = null,
                        Negative = null,
                        Icon = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.Bomb).ivSprite,
                        Detail = "Plant bomb on target point wiht in 45 seconds "
                    };
                    waves[currentWave].enemyPrefab.gameObject.SetActive(true);
                    GameController.Instance.gameBox.Show(parameters);
                    // Timer outcomes decide this wave: Completed fails the mission, while Stop or
                    // Next opens the next wave. A BombPlant wave adds nothing to nextWaveCount.
                    GamePlayUI.TimerEvent += GamePlayUI_TimerEvent;
                    UI.StartTimer(60);
                    break;
                case WaveType.BombDefuse:
                    parameters = new GameBox.Parameters
                    {
                        Title = "Defuse Kit",
                        TopBar = "Defuse Enemy Bomb",
                        Positive = null,
                        Negative = null,
                        Icon = Generic.Instance.ivDetail.getCurrentDetail(Belderix.Enum.InventoryType.DefuseKit).ivSprite,
                        Detail = "defuse enemy bomb befor it blast "
                    };
                    GameController.Instance.gameBox.Show(parameters);
                    // The defuse (TimerEvent Stop) moves the wave on; the enemy bomb arms itself
                    // when it is enabled.
                    GamePlayUI.TimerEvent += GamePlayUI_TimerEvent;
                    waves[currentWave].enemyPrefab.gameObject.SetActive(true);
                    break;
                case WaveType.Hostage:
                    // Hostage adds nothing to nextWaveCount and subscribes no timer. This class
                    // moves past it only on a later EnemyKilled or ReachedOnPoint call.
                    UI.ShowMessage("Hostage", " Rescue civilian before time out..", true);
                    break;
                case WaveType.Sniper:
                    UI.ShowMessage("Sniper", "Kill sniper Enemy Befor you reach at target point", true);
                    nextWaveCount += waves[currentWave].waveEnemies.Count;
                    // Sniper and RPG waves activate objects already in the scene instead of
                    // instantiating a prefab.
                    foreach (Transform s in waves[currentWave].waveEnemies)
                    {
                        if (s != null) { s.gameObject.SetActive(true); }
                    }
                    break;
                case WaveType.RPG:
                    UI.ShowMessage("Rocket", "Kill Rocket launcher Enemy Befor you reach at target point", true);
                    nextWaveCount += waves[currentWave].waveEnemies.Count;
                    foreach (Transform s in waves[currentWave].waveEnemies)
                    {
                        if (s != null) { s.gameObject.SetActive(true); }
                    }
                    break; 
				default:
                    break;
            }
            // Uses the wave just set up. The indicator stays hidden while currentWave is still 0,
            // which is the first wave.
            ShowWaveIndicator(waves[currentWave].indicatorPoint);
            RescueVehicle();
            // Incremented last, so every step above refers to the wave being started.
            currentWave++;
        }

		/// <summary>
		/// Each handled state unsubscribes before acting, so a subscription made for one bomb wave
		/// fires only once.
		/// </summary>
		private void GamePlayUI_TimerEvent(GamePlayUI.TimerState type)
        {
            print("tIMER cALL" + type);
            switch (type)
            {
                case GamePlayUI.TimerState.Completed:
                    GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
                    AdsManager.Instance.SetLevelFailedProblem(Generic.Instance.gameData.SelectedMission.No, "Bomb Planting Time Over");
                    GameController.Instance.OnMissionFailed();
                    break;
                case GamePlayUI.TimerState.Stop:
                    GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
                    ShowNext();
                    break;
                case GamePlayUI.TimerState.Next:
                    GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
                    ShowNext();
                    break;
                default:
                    break;
            }
        }
        public void ReachedOnPoint()
        {
            // Outside the tutorial, reaching a point does nothing here.
            if (!GameController.Instance.IsTutorialCompleted)
            {
                GameController.Instance.TutorialCompleted(GameTutorial.StepType.Next);
                ShowNext();
            }
        }
        public void ShowWaveIndicator(Transform target)
        {
            indicator.transform.position = target.position;
            indicator.transform.localRotation = target.localRotation;
            // Copies the target's position and local rotation. The indicator shows only when
            // currentWave is above 0.
            indicator.SetActive(currentWave > 0 ? true : false);
        }
        /// <summary>
        /// Spawn point i gets the i-th child of wayPointParent as its waypoint and index, so
        /// wayPointParent needs at least as many children as there are spawn points. Enemies spawn
        /// with identity rotation.
        /// </summary>
        void ShowWaveEnemy()
        {
            for (int i = 0; i < waves[currentWave].waveEnemies.Count; i++)
            {
                GameObject enemy = Instantiate(waves[currentWave].enemyPrefab, waves[currentWave].waveEnemies[i].position, Quaternion.identity);
                enemy.GetComponent<TDKAI_Brain>().waypoint = waves[currentWave].wayPointParent.GetChild(i);
                enemy.GetComponent<TDKAI_Brain>().waypointParent = waves[currentWave].wayPointParent;
                enemy.GetComponent<TDKAI_Brain>().SetWaypointIndex(i);
                enemy.SetActive(true);
            }
        }

        /// <summary>
        /// Moves the player and camera rig to the start transform. The camera root's local rotation
        /// is then zeroed. Its first child's world position and rotation are saved first and
        /// restored afterwards, so the view keeps the start rotation while the root stays level.
        /// </summary>
        public void SetPlayer(Transform player, Transform camera)
        {
            player.position = playerStartTransform.position;
            player.localRotation = playerStartTransform.localRotation;
            camera.position = playerStartTransform.position;
            camera.localRotation = playerStartTransform.localRotation;
            Vector3 childPosition = camera.GetChild(0).position;
            Quaternion childRotation = camera.GetChild(0).rotation;
            camera.transform.localEulerAngles = Vector3.zero;
            camera.GetChild(0).position = childPosition;
            camera.GetChild(0).rotation = childRotation;
        }

    }
}
