/*
 * Keeps a helicopter parked, with its animator frozen and its health in god mode, until Fly is
 * called. Fly makes the helicopter vulnerable, seats and hides the pilot, and starts Move. Move
 * climbs takeOffDistance along the helicopter's up axis at takeOffSpeed. If a target is set, it
 * then flies there at flySpeed while turning to face it. When the flight ends, or earlier once
 * Death sets IsDestroy, the mission completes if the helicopter was destroyed and fails otherwise.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix.Mission
{
    public class HelicopterRemoter : MonoBehaviour
    {
        [SerializeField]
        private bool IsTest;
        public GameObject pilot;
        [SerializeField]
        private Transform pilotSeat;
        [SerializeField]
        [Range(0, 20)]
        private float flySpeed = 6;
        [SerializeField]
        [Range(1,10)]
        private float takeOffSpeed = 3;
        [SerializeField]
        [Range(5, 20)]
        private float takeOffDistance = 10;
        [SerializeField]
        private Transform target;
        [SerializeField]
        private GameObject destroyEffect;
        private float speed;
        private Animator animator;
        private bool IsDestroy;
        private Vector3 goalPosition;
        private Quaternion goalRotation;
        private ObjectHealth health;
        private void Start()
        {
            animator = GetComponent<Animator>();
            // An animator speed of 0 freezes the helicopter's animation until Fly sets it back to
            // 1.
            animator.speed = 0;
            health = GetComponent<ObjectHealth>();
            health.godMode = true;
        }
        private void Death()
        {
            IsDestroy = true;
            destroyEffect.SetActive(true);
            GetComponent<Rigidbody>().useGravity = true;
            // Gravity makes the wreck fall, and the object is removed 10 seconds later.
            Destroy(this.gameObject, 10f);
        }
        public void Fly()
        {
            health.godMode = false;
            animator.speed = 1;
            pilot.transform.SetParent(pilotSeat);
            pilot.transform.localPosition = Vector3.zero;
            pilot.transform.localRotation =Quaternion.identity;
            // The pilot is hidden only after being parented to the seat, so it travels with the
            // helicopter.
            pilot.SetActive(false);
            StartCoroutine(Move());
        }

        IEnumerator Move()
        {
            speed = takeOffSpeed;
            goalPosition = transform.position + transform.up * takeOffDistance;
            // Take-off keeps the current rotation; only the cruise leg turns toward the target.
            goalRotation = transform.localRotation;
            yield return new WaitUntil(() =>
            {
                return IsReached;
            });
            if (target)
            {
                speed = flySpeed;
                goalPosition = target.position;
                goalRotation = Quaternion.LookRotation((target.position - transform.position).normalized);
                yield return new WaitUntil(() =>
                {
                    return IsReached;
                });
            }
            // Waits one more frame before the mission result is decided.
            yield return null;
            if (IsDestroy)
            {
                GameController.Instance.OnMissionCompleted();
            }
            else
            {
                GameController.Instance.OnMissionFailed();
                AdsManager.Instance.SetLevelFailedProblem(Generic.Instance.gameData.SelectedMission.No, "Enemy Escape On Helicopter");
            }
            StopAllCoroutines();
        }

        /// <summary>
        /// Moves the helicopter on every poll as a side effect. Dividing by the remaining distance
        /// gives a roughly constant speed. For example, at speed 3 and 60 fps, 10 units away, the
        /// factor is 0.005 and the step is 0.05 units, about 3 units per second. Near the goal the
        /// factor passes 1 and Lerp lands exactly on the goal.
        /// </summary>
        bool IsReached
        {
            get
            {
                float dist = Vector3.Distance(transform.position, goalPosition);
                transform.position = Vector3.Lerp(transform.position, goalPosition, (Time.deltaTime * speed /dist));
                transform.rotation = Quaternion.Slerp(transform.rotation, goalRotation, (Time.deltaTime * speed /5));
                // IsDestroy ends both waits at once, so a destroyed helicopter reaches the result
                // check without finishing its flight.
                if (transform.position == goalPosition || IsDestroy) { return true; }
                return false;
            }
        }
    }
}
