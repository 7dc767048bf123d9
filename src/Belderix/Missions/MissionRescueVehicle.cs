/*
 * Drives a rescue vehicle from a start point to a target on the nav mesh once RescueMission is
 * called; later calls are ignored. A siren plays while it drives. Within its last rotationDistance
 * units it takes rotation away from the agent and turns toward the target's rotation. On arrival
 * it shows the indicator, plays the help clip and swaps the agent for a NavMeshObstacle.
 * MissionComplete and ShowEscapeHint are separate public entry points.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace Belderix.Missions
{
    public class MissionRescueVehicle : MonoBehaviour
    {
        [SerializeField]
        private GameObject indicatorPoint;

        [Header("----Sounds--")]
        [SerializeField]
        private AudioSource audioSource;
        [SerializeField]
        private AudioClip siren;
        [SerializeField]
        private AudioClip help;

        [SerializeField]
        private bool isTest;
        [SerializeField]
        [Range(3, 20)]
        private float speed = 10;
        [SerializeField]
        private Transform targetPoint;
        [SerializeField]
        private Transform startPoint;
        [SerializeField]
        [Range(1, 20)]
        private float rotationDistance = 5;

        [SerializeField]
        private GameObject escapeHint;
        private NavMeshAgent agent;
        private NavMeshObstacle agentObstacle;
        private bool IsRescue;
        private bool isHintShow;

        private void Start()
        {
        }

        IEnumerator ReachOnTarget()
        {
            // The obstacle is disabled before the agent is enabled, and the order is reversed on
            // arrival, so the vehicle is never agent and obstacle at the same time.
            agent = GetComponent<NavMeshAgent>();
            agentObstacle = GetComponent<NavMeshObstacle>();
            agent.speed = speed;
            indicatorPoint.SetActive(false);
            agentObstacle.enabled = false;
            agent.enabled = true;
            agent.updateRotation = true;
            agent.SetDestination(targetPoint.position);
            audioSource.PlayOneShot(siren);
            // Polled once per frame; the poll also handles the final turn.
            yield return new WaitUntil(() => { return IsReached; });
            indicatorPoint.SetActive(true);
            audioSource.PlayOneShot(help);
            agent.enabled = false;
            agentObstacle.enabled = true;
            StopCoroutine("ReachOnTarget");
        }

        /// <summary>
        /// The hasPath checks keep a missing path from counting as arrival. Arrival is accepted
        /// within 1 unit beyond the stopping distance. Inside rotationDistance the turn factor
        /// grows as the distance shrinks. For example, at speed 10 and 60 fps it is about 0.04 at 4
        /// units and about 0.17 at 1 unit. Agent rotation stays off from then on.
        /// </summary>
        bool IsReached
        {
            get
            {
                if (agent.hasPath && agent.remainingDistance < agent.stoppingDistance + 1) { return true; }
                if (agent.hasPath && agent.remainingDistance < rotationDistance)
                {
                    transform.rotation = Quaternion.Slerp(transform.rotation, targetPoint.rotation, Time.deltaTime * speed / agent.remainingDistance);
                    agent.updateRotation = false;
                }
                return false;
            }
        }

        public void RescueMission(Transform start, Transform target)
        {
            if (!IsRescue)
            {
                IsRescue = true;
                startPoint = start;
                targetPoint = target;
                // The transform is placed at the start before ReachOnTarget enables the agent.
                transform.position = startPoint.position;
                StartCoroutine(ReachOnTarget());
            }

        }

        /// <summary>
        /// Does nothing once the game has ended, so a repeat call cannot complete the mission
        /// twice.
        /// </summary>
        public void MissionComplete()
        {
            if (!GameController.Instance.IsGameEnd)
            {
                GameController.Instance.OnMissionCompleted();
                AdsManager.Instance.CustomEvent(Generic.Instance.gameData.SelectedMission.No, "Escaped");
            }
        }

        public void ShowEscapeHint()
        {
            // While the hint is visible, repeat calls are ignored. Any pending hide is cancelled
            // before a new one is scheduled 3 seconds out.
            if (!isHintShow)
            {
                isHintShow = true;
                escapeHint.SetActive(isHintShow);
                CancelInvoke("HideEscapeHint");
                Invoke("HideEscapeHint", 3);
            }
        }

        private void HideEscapeHint()
        {
            isHintShow = false;
            escapeHint.SetActive(isHintShow);
        }
    }
}
