using System;
using Belderix.BattleRoyal;
using Belderix.GamePlay;
using UnityEngine;
using UnityEngine.UI;

namespace Belderix
{
    /// <summary>
    /// The in-game HUD: one panel at a time (ActiveUI), the message box, the kill and battle counts,
    /// the mission timer and the battle's kill feed.
    /// </summary>
    public class GamePlayUI : MonoBehaviour
    {
        public enum Type { Player, GameEnd, Intro, Paused, MissionFailed, GoingToDie }

        /// <summary>
        /// Completed: the timer reached zero. Stop: it was stopped. Next: it was stopped to move the
        /// wave on.
        /// </summary>
        public enum TimerState { Completed, Stop, Next }

        public static event Action<TimerState> TimerEvent;

        [Header("--------------Panels-----------")]
        [SerializeField] private GameObject playerUI;
        [SerializeField] private GameObject gameEndUI;
        [SerializeField] private GameObject introUI;
        [SerializeField] private Paused pausedUI;
        [SerializeField] private MissionFailed missionFailedUI;
        [SerializeField] private GoingToDie goingToDieUI;
        [SerializeField] private Button pauseButton;
        [SerializeField] private Button homeButton;

        [Header("--------------Message-----------")]
        [SerializeField] private GameObject messageBox;
        [SerializeField] private Text messageTitle;
        [SerializeField] private Text messageText;
        [SerializeField] private float messageTime = 3f;

        [Header("--------------Counts-----------")]
        [SerializeField] private Text enemyKillText;
        [SerializeField] private Text killedText;
        [SerializeField] private Text aliveText;
        [SerializeField] private Text timerText;

        [Header("--------------Battle-----------")]
        [SerializeField] private HealthBar playerBar;
        [SerializeField] private pvpKilled killFeedPrefab;
        [SerializeField] private Transform killFeedList;
        [SerializeField] private float killFeedTime = 4f;
        [SerializeField] private GameObject joinedBox;
        [SerializeField] private Image joinedFlag;
        [SerializeField] private Text joinedText;

        private bool isTimer;
        private float timerSeconds;

        private void Awake()
        {
            // The scene starts on the intro; every other panel stays hidden until it is asked for.
            ActiveUI(Type.Intro);
            messageBox.SetActive(false);
            joinedBox.SetActive(false);
            ShowTimerText(0);
            pauseButton.onClick.AddListener(() => { OnPauseButtonClick(); });
            homeButton.onClick.AddListener(() => { OnHomeButtonClick(); });
        }

        private void Start()
        {
            playerBar.SetDetail(Generic.Instance.gameData.playerInfo);
        }

        private void OnDestroy()
        {
            // The event belongs to this scene's HUD; handlers left from it must not hear the next one.
            TimerEvent = null;
        }

        public void ActiveUI(Type type)
        {
            playerUI.SetActive(type == Type.Player);
            gameEndUI.SetActive(type == Type.GameEnd);
            introUI.SetActive(type == Type.Intro);
            pausedUI.gameObject.SetActive(type == Type.Paused);
            missionFailedUI.gameObject.SetActive(type == Type.MissionFailed);
            goingToDieUI.gameObject.SetActive(type == Type.GoingToDie);
        }

        /// <summary>
        /// Shows the message box. An auto-hidden message closes after messageTime seconds; any other
        /// stays until the next message replaces it.
        /// </summary>
        public void ShowMessage(string title, string text, bool isAutoHide = false)
        {
            messageBox.SetActive(true);
            messageTitle.text = title;
            messageText.text = text;
            CancelInvoke("HideMessage");
            if (isAutoHide)
            {
                Invoke("HideMessage", messageTime);
            }
        }

        private void HideMessage()
        {
            messageBox.SetActive(false);
        }

        public void ShowEnemyKill(int killed, int total)
        {
            enemyKillText.text = killed.ToString("00") + "/" + total.ToString("00");
        }

        public void ShowKilledAndAlive(int kills, int alive)
        {
            killedText.text = kills.ToString();
            aliveText.text = alive.ToString();
        }

        /// <summary>
        /// Shows the seconds left as mm:ss, rounded up; zero or less hides the timer.
        /// </summary>
        public void ShowTimerText(float seconds)
        {
            timerText.gameObject.SetActive(seconds > 0);
            if (seconds > 0)
            {
                TimeSpan time = TimeSpan.FromSeconds(Mathf.CeilToInt(seconds));
                timerText.text = string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds);
            }
        }

        /// <summary>
        /// Counts down over the frames; at zero it raises TimerEvent with Completed.
        /// </summary>
        public void StartTimer(float seconds)
        {
            timerSeconds = seconds;
            isTimer = true;
            ShowTimerText(timerSeconds);
        }

        /// <summary>
        /// Halts the countdown and raises TimerEvent with Stop, or with Next when the wave moves on.
        /// </summary>
        public void StopTimer(TimerState state = TimerState.Stop)
        {
            isTimer = false;
            ShowTimerText(0);
            RaiseTimer(state);
        }

        private void Update()
        {
            if (!isTimer) return;
            timerSeconds -= Time.deltaTime;
            ShowTimerText(timerSeconds);
            if (timerSeconds <= 0)
            {
                isTimer = false;
                RaiseTimer(TimerState.Completed);
            }
        }

        private void RaiseTimer(TimerState state)
        {
            if (TimerEvent != null)
            {
                TimerEvent(state);
            }
        }

        /// <summary>
        /// Adds a row to the kill feed; it is removed again after killFeedTime seconds.
        /// </summary>
        public void ShowPVPKilled(pvpKilled.Data data)
        {
            pvpKilled row = Instantiate(killFeedPrefab, killFeedList);
            row.Show(data);
            row.gameObject.SetActive(true);
            Destroy(row.gameObject, killFeedTime);
        }

        public void ShowPVPJoined(Sprite flag, string name)
        {
            joinedBox.SetActive(true);
            joinedFlag.sprite = flag;
            joinedText.text = name + " joined";
            CancelInvoke("HideJoined");
            Invoke("HideJoined", messageTime);
        }

        private void HideJoined()
        {
            joinedBox.SetActive(false);
        }

        public void OnPauseButtonClick()
        {
            ActiveUI(Type.Paused);
            // Runs on the pause panel, so resuming within its short delay cancels the freeze.
            pausedUI.StartCoroutine(pausedUI.Action());
        }

        public void OnHomeButtonClick()
        {
            Time.timeScale = 1;
            AdsManager.Instance.OnHomeButton();
            AdsManager.Instance.LoadScene("MainMenu");
        }
    }
}
