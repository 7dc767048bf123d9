/*
 * Runs a revive countdown: enabling the object starts a coroutine that shows the seconds left in
 * Timer, and the button asks AdsManager for a rewarded video. A successful InventoryItem reward
 * sets IsWatchVideo, calls Respawn on the Health of GameController's inputControl and ends the
 * wait without failing the mission. If the time runs out first, GameController.OnMissionFailed is
 * called. Either way the object deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace Belderix
{
    public class GoingToDie : MonoBehaviour
    {
        [SerializeField] private Text Timer;
        [SerializeField] private Button watchVideo;
        /// <summary>
        /// Countdown length in seconds.
        /// </summary>
        [SerializeField] private float EndTime = 10;
        [SerializeField] private bool IsWatchVideo;
        private float startTime;
        private float currentTime;

        void OnEnable()
        {
            // Clearing first keeps repeated enables from stacking listeners, so one click requests
            // only one video.
            watchVideo.onClick.RemoveAllListeners();
            watchVideo.onClick.AddListener(() => { OnWatchVideo(); });
            StartCoroutine(Counter());
        }

        void OnDisable()
        {
            if (AdsManager.Instance)
            {
                AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
            }
        }

        IEnumerator Counter()
        {
            startTime = Time.time;
            IsWatchVideo = false;
            currentTime = .0f;
            GameController.Instance.IsAlertEnemy = false;
            // The || evaluates IsTimeEnd first on every frame, so the label keeps refreshing even
            // after a video succeeds.
            yield return new WaitUntil(() => IsTimeEnd || IsWatchVideo);
            if (!IsWatchVideo)
            {
                GameController.Instance.OnMissionFailed();
            }
            // Deactivating triggers OnDisable, which drops any ad handler still waiting for a
            // result.
            gameObject.SetActive(false);
            StopAllCoroutines();
        }

        bool IsTimeEnd
        {
            get
            {
                currentTime = Time.time - startTime;
                // With EndTime 10 and 3.4 seconds elapsed, 6.6 is shown as "7".
                Timer.text = (EndTime - currentTime).ToString("0");
                if(currentTime>=EndTime)
                {
                    return true;
                }
                return false;
            }
        }
        void OnWatchVideo()
        {
            

            if (AdsManager.Instance)
            {
                // One handler at a time; it detaches itself once a callback arrives, or when the
                // panel closes.
                AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.OnRewardedVideoCallBack += Instance_OnRewardedVideoCallBack;
                AdsManager.Instance.ShowRewardedVideo(RewardType.InventoryItem, 200);
                AdsManager.Instance.CustomEvent(GameController.Instance.missionNo, "ReviveVideoClick");

            }
        }

        void Instance_OnRewardedVideoCallBack(RewardVideoResults _result, RewardType _rewardType, int _valueOfReward)
        {
            AdsManager.Instance.OnRewardedVideoCallBack -= Instance_OnRewardedVideoCallBack;
            switch (_result)
            {
                case RewardVideoResults.Success:
                    if (_rewardType == RewardType.InventoryItem)
                    {
                        IsWatchVideo = true;
                        var health=GameController.Instance.inputControl.GetComponent<Health>();
                        if (health != null)
                            health.Respawn();
                            // This runs on every successful InventoryItem reward, because the if
                            // above guards only Respawn.
                            AdsManager.Instance.CustomEvent(GameController.Instance.missionNo, "ReviveVideoCompleted");


                    }
                    break;
                // Any result other than Success leaves IsWatchVideo false, so the countdown
                // continues and the button can be pressed again.
                case RewardVideoResults.Cancelled:
                    break;
                case RewardVideoResults.Failed:
                    break;
                case RewardVideoResults.Unknown:
                    break;
                case RewardVideoResults.NotReady:
                    break;
                case RewardVideoResults.Duplicated:
                    break;
                default:
                    break;
            }

        }
    }
}
