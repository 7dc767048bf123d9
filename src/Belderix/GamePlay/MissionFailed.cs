/*
 * Drives the mission-failed panel that appears when this component is enabled. OnEnable wires the
 * home and replay buttons, plays the failure sounds and notifies the ads manager. It then starts
 * two coroutines: one reveals the listed objects one after another, and one fills in the mission
 * number, an animated enemy count and the mission and elapsed times. Ten seconds after the details
 * are shown, the game is frozen by setting the time scale to zero. Both buttons go through
 * DeActive, which restores the time scale and hides the panel before a scene is loaded.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Belderix.GamePlay
{
    public class MissionFailed:MonoBehaviour
    {

        [SerializeField]
        Button homeButton;
        [SerializeField]
        Button replayButton;


        [Header(".....Detail.........")]
        [SerializeField]
        Text missionNO;
        [SerializeField]
        Text totalEnemies;
        [SerializeField]
        Text xp;
        [SerializeField]
        Text cash;
        [SerializeField]
        Text bonusCash;
        [SerializeField]
        Text time;
        [SerializeField]
        Text completionTime;
        [SerializeField]
        List<AnimatedObject> animatedList;

        /// <summary>
        /// Runs on every activation. The listeners are added here without removing earlier ones, so
        /// each activation adds another pair of handlers.
        /// </summary>
        private void OnEnable()
        {
            if (homeButton)
            {
                homeButton.onClick.AddListener(() =>
                {
                    OnHomeButtonClick();
                });
            }
            if (replayButton)
            {
                replayButton.onClick.AddListener(() =>
                {
                    OnReplayButtonClick();
                });
            }
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            StopCoroutine(SetDetail());
            StartCoroutine(SetDetail());
            StartCoroutine(ObjectAnimation());
            SoundController.Instance.PlayMusic(SoundController.SoundType.MissionFailed);
            AdsManager.Instance.OnGameFail();
        }
        /// <summary>
        /// Show objects one by one
        /// </summary>
        /// <returns></returns>
        IEnumerator ObjectAnimation()
        {
            // Every entry is hidden first so that the reveal always starts from a blank panel.
            foreach(AnimatedObject item in animatedList)
            {
                item.Obj.SetActive(false);
            }
            foreach (AnimatedObject item in animatedList)
            {
                // The delays add up because they run one after another. With delays of 0.5 and 1,
                // the second object appears 1.5 seconds after the coroutine starts.
                yield return new WaitForSeconds(item.timeDelay);
                item.Obj.SetActive(true);
            }
            yield return null;
            StopCoroutine(ObjectAnimation());
        }
        /// <summary>
        /// One entry of the reveal sequence: the object to show and how long to wait before showing
        /// it.
        /// </summary>
        [System.Serializable]
        public class AnimatedObject
        {
            [SerializeField]
            string name;
            public GameObject Obj;
            public float timeDelay;
        }
        IEnumerator SetDetail()
        {
            MissionDetail.Mission mission = Generic.Instance.gameData.SelectedMission;
            // The "00" format pads to two digits, so mission 7 shows as "07".
            missionNO.text = mission.No.ToString("00");
            AdsManager.Instance.SetLevelEndEvent(mission.No);
            AdsManager.Instance.SetEvent("Game Failed NO :" + mission.No.ToString());
            // This WaitForSeconds counts in scaled time, so it completes only while the time scale
            // is above zero.
            yield return new WaitForSeconds(2);
            // Sets up the counter that IsNumberCompleted advances, running from 0 to the mission's
            // enemy count.
            AnimatedData(totalEnemies, 0, mission.Enemy);
            // WaitUntil reads IsNumberCompleted once per frame. Each read moves the counter
            // forward, so the count animates until it reaches the maximum.
            yield return new WaitUntil(() => IsNumberCompleted);
            System.TimeSpan missionTime = System.TimeSpan.FromSeconds(mission.Time);
            // Only the Minutes and Seconds parts of the TimeSpan are shown and hours are dropped.
            // For example, 3725 seconds is 1h 2m 5s and displays as "02:05".
            this.time.text = string.Format("{0:D2}:{1:D2}", missionTime.Minutes, missionTime.Seconds);

            // Elapsed play time is measured from the start time recorded by GameController, using
            // scaled Time.time.
            System.TimeSpan completionTime = System.TimeSpan.FromSeconds(Time.time - GameController.Instance.startTime);
            this.completionTime.text = string.Format("{0:D2}:{1:D2}", completionTime.Minutes, completionTime.Seconds);
            yield return new WaitForSeconds(10);
            // Freezes gameplay once the details have been displayed. DeActive sets the time scale
            // back to 1.
            Time.timeScale = 0;
            StopCoroutine(SetDetail());
        }
        /// <summary>
        /// Stores the target text and range in fields, so that only one animated number can run at
        /// a time.
        /// </summary>
        private void AnimatedData(Text _text, float _min, float _max)
        {
            showText = _text;
            minNumber = _min;
            maxNumber = _max;
        }
        private float maxNumber = 10;
        private float minNumber = 0;
        Text showText;
        /// <summary>
        /// This getter has a side effect: each read advances minNumber and rewrites the text.
        /// </summary>
        private bool IsNumberCompleted
        {
            get
            {
                // Adds 300 units per second of frame time. At 60 fps that is about 5 per frame, so
                // a count of 20 finishes in roughly 4 frames.
                minNumber += Time.deltaTime * 300;
                showText.text = minNumber.ToString("00");
                if (minNumber >= maxNumber)
                {
                    // Writes the exact maximum so that an overshoot such as 21.3 for a target of
                    // 20 is never left on screen.
                    showText.text = maxNumber.ToString("00");
                    return true;
                }
                else
                    return false;
            }
        }
        /// <summary>
        /// Replay level
        /// </summary>
        private void OnReplayButtonClick()
        {
            // If no AdsManager exists, the panel is only hidden and no scene is loaded.
            DeActive();
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnReplayButton();
                AdsManager.Instance.LoadScene("Gameplay");
            }
        }
        /// <summary>
        /// goto main menu
        /// </summary>
        private void OnHomeButtonClick()
        {
            DeActive();
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnHomeButton();
                AdsManager.Instance.LoadScene("MainMenu");
            }
        }

        private void DeActive()
        {
            // The time scale must go back to 1 before leaving, because SetDetail may have set it
            // to zero.
            Time.timeScale = 1;
            SoundController.Instance.PlaySound(SoundController.SoundType.Click);
            this.gameObject.SetActive(false);
        }

    }
}
