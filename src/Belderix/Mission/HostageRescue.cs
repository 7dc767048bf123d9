/*
 * Runs a hostage character: Start begins the mission countdown and listens to the static timer
 * event. Reaching Completed fails the mission, and Stop completes it. Both states unsubscribe
 * first. Rescue runs once, and when a target point is set it runs the Run coroutine. That
 * coroutine stops the timer and walks the agent to the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Belderix.Mission
{
    public class HostageRescue : MonoBehaviour
    {
        [SerializeField] private bool isRescue;
        [Range(0, 10)]
        [SerializeField] private int animationIndex;
        [SerializeField] private Transform targetPoint;
        private Animator anim;
        private NavMeshAgent agent;
        [SerializeField]float rescueTime = 100;
       
        private void Start()
        {
            agent = GetComponent<NavMeshAgent>();
            anim = GetComponent<Animator>();
            // Overrides any inspector value so every run begins unrescued.
            isRescue = false;
            anim.SetBool("IsRescue", isRescue);
            anim.SetFloat("Blend", animationIndex);
            GamePlayUI.TimerEvent += GamePlayUI_TimerEvent;
            GameController.Instance.gameplayUI.StartTimer(rescueTime);
        }

        private void GamePlayUI_TimerEvent(GamePlayUI.TimerState type)
        {
            switch (type)
            {
                case GamePlayUI.TimerState.Completed:
                    GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
                    // The failure reason is reported before OnMissionFailed.
                    AdsManager.Instance.SetLevelFailedProblem(Generic.Instance.gameData.SelectedMission.No, "Hostage Rescue Time Out");
                    GameController.Instance.OnMissionFailed();
                    break;
                case GamePlayUI.TimerState.Stop:
                    GamePlayUI.TimerEvent -= GamePlayUI_TimerEvent;
                    GameController.Instance.OnMissionCompleted();
                    break;
                default:
                    break;
            }
        }

        public void Rescue()
        {
            // Repeated rescue attempts are ignored after the first.
            if (isRescue)
                return;

            isRescue = true;
            anim.SetBool("IsRescue", isRescue);
            GameController.Instance.gameplayUI.ShowMessage("Rescue", "Thanks You Commandor for helping me.", true);
            if(Achievements.AchievementsManager.Instance)
            {
                Achievements.AchievementsManager.Instance.UpdateAchievements(Achievements.Type.RescueMission, 1);
            }
            // Detaching from the parent lets the agent move freely of the former parent's
            // transform.
            this.gameObject.transform.parent = null;
            // Without a target point, Run never starts, so StopTimer is not called from here.
            if (targetPoint != null)
            {
                StartCoroutine(Run());
            }
        }
        void DeActive()
        {
            gameObject.SetActive(false);
        }
        IEnumerator Run()
        {
            GameController.Instance.gameplayUI.StopTimer();
            // Waits one second before moving, then 0.1 seconds more before starting the run
            // animation.
            yield return new WaitForSeconds(1f);
            agent.SetDestination(targetPoint.position);
            yield return new WaitForSeconds(0.1f);
            anim.SetBool("Run", true);
            yield return new WaitUntil(() => IsAgentReach());
            anim.SetBool("Run", false);
            agent.isStopped = true;
            StopCoroutine(Run());
        }
        bool IsAgentReach()
        {
            // Counts as arrived inside stopping distance plus 0.2. For example, a stopping
            // distance of 0.5 means less than 0.7 remaining.
            if (agent.remainingDistance < (agent.stoppingDistance + 0.2f))
            {
                return true;
            }
            return false;
        }
    }
}
