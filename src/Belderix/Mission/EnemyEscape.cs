/*
 * Drives an escaping NPC through an inspector-set list of routes with a NavMeshAgent. On each leg
 * it walks, runs or crouches to the route's target, then holds an idle, cover or crouch pose for
 * the route's time before NextWay starts the next leg. The NPC stays in god mode until its final
 * leg begins; at that point its outlines are removed and it can be hurt. While it moves, a canvas
 * facing the player shows the distance to the last route's target. After the last leg it boards
 * the helicopter, which flies off. Then either the view switches to a demo camera when ScreenFader
 * raises Switch, or the player is told to destroy the helicopter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

namespace Belderix.Mission
{
    public class EnemyEscape : MonoBehaviour
    {
        [SerializeField]
        private List<Route> routes;
        private Animator anim;
        private NavMeshAgent agent;
        private bool IsDanger;
        private bool IsEscaped;
        private Outline[] outLines;
        private ObjectHealth health;
        [SerializeField]
        private int routeIndex;
        private Route currentRoute;
        private float horizontalSpeed;
        private bool IsCover;
        private bool IsCrouch;


        [Header("........Canvas......")]
        [SpaceAttribute(2)]
        [SerializeField] private Transform _Canvas;
        [SerializeField] private Text distanceText;
        private Transform mainPlayer;
        private Transform targetPoint;
        private float targetDistance;



        [SpaceAttribute(2)]
        [Header("........Helicopter......")]
        [SerializeField]
        private HelicopterRemoter helicopter;
        [SerializeField]
        private GameObject DemoCamera;

        private void Start()
        {
            health = GetComponent<ObjectHealth>();
            agent = GetComponent<NavMeshAgent>();
            anim = GetComponent<Animator>();
            outLines = GetComponentsInChildren<Outline>();
            IsEscaped = false;
            IsDanger = false;
            health.godMode = !IsDanger;
            // The final route's target is the reference for the distance display. With no routes
            // it is null, and SetDistance shows nothing.
            targetPoint = routes.Count > 0 ? routes[routes.Count - 1].target : null;
            mainPlayer = GameController.Instance.mainPlayer.transform;
            NextWay();
        }

        public enum MovementType
        {
            Walk,
            Run,
            Crouch,
        }
        public enum WaitType
        {
            Idle,
            Cover,
            Crouch,
        }

        [System.Serializable]
        public class Route
        {
            [SerializeField]
            string name;
            public MovementType movementType;
            public Transform target;
            public WaitType waitType;
            public float time;
        }

        /// <summary>
        /// Starts one leg per call. For example, with 3 routes, starting routes[2] makes routeIndex
        /// 3, which equals the count, so IsDanger is set and god mode is turned off. The call after
        /// that has no route left and hands off to HelicopterEscape.
        /// </summary>
        public void NextWay()
        {
            if (routeIndex >= routes.Count)
            {
                HelicopterEscape();
                return;
            }

            currentRoute = routes[routeIndex];
            routeIndex++;
            IsDanger = routeIndex == routes.Count ? true : false;
            if(IsDanger){health.godMode = IsDanger ? false : true; DestroyOutLines();}
            StopCoroutine(Movement());
            StartCoroutine(Movement());
        }

        private void DestroyOutLines()
        {
            for (int i = 0; i < outLines.Length; i++)
            {
                if (outLines[i] != null)
                {
                    Destroy(outLines[i]);
                }
            }
        }


        IEnumerator Movement()
        {
            agent.isStopped = false;
            agent.SetDestination(currentRoute.target.position);
            // The agent's speed is set only after this delay, in SetMoveAnimation. For these 0.1 s
            // it keeps the speed left by the previous wait pose, which is 0.
            yield return new WaitForSeconds(0.1f);
            SetMoveAnimation();
            // Polled once per frame until the agent arrives. Each poll also refreshes the distance
            // display.
            yield return new WaitUntil(() =>
            {
                return IsAgentReach();
            });
            agent.isStopped = true;
            SetWaitAnimation();
            yield return new WaitForSeconds(currentRoute.time);
            NextWay();
            StopCoroutine(Movement());
        }

        private bool IsAgentReach()
        {
      
            // Arrival is accepted within 0.2 units beyond the agent's stopping distance.
            if (agent.remainingDistance < agent.stoppingDistance + 0.2f) { return true; }
            SetDistance();
            return false;
        }

        private void SetMoveAnimation()
        {
            IsCover = false;
            // Run gives 2, Walk and Crouch give 1. ApplyAnimation doubles this into the agent
            // speed, so 4 or 2 units per second while moving and 0 while waiting.
            horizontalSpeed = currentRoute.movementType == MovementType.Run ? 2 : 1;
            IsCrouch = currentRoute.movementType == MovementType.Crouch ? true : false;
            ApplyAnimation();
        }
        private void SetWaitAnimation()
        {
            horizontalSpeed = 0;
            IsCrouch = currentRoute.waitType == WaitType.Crouch ? true : false;
            IsCover = currentRoute.waitType == WaitType.Cover ? true : false;
            ApplyAnimation();
        }

        private void ApplyAnimation()
        {
            anim.SetFloat("Horizontal", horizontalSpeed);
            anim.SetBool("Crouch", IsCrouch);
            anim.SetBool("Cover", IsCover);
            agent.speed = horizontalSpeed * 2;
        }

        /// <summary>
        /// Killing the escaping enemy stops it in place and completes the mission.
        /// </summary>
        private void Death()
        {
            anim.SetTrigger("Die");
            agent.isStopped = true;
            agent.speed = 0;
            GameController.Instance.OnMissionCompleted();
        }

        void SetDistance()
        {
            if (targetPoint != null)
            {
                targetDistance = Vector3.Distance(transform.position, targetPoint.position);
                // The "00" format rounds to a whole number and pads to two digits, so 7.6 shows as
                // "08".
                distanceText.text = targetDistance.ToString("00");
                if(mainPlayer!=null){_Canvas.transform.LookAt(mainPlayer);}
            }
        }
        private void HelicopterEscape()
        {
            // The IsEscaped guard makes the helicopter launch only once, even if NextWay is called
            // again after the routes run out.
            if (IsEscaped) { return; }
            IsEscaped = true;
            // With the agent disabled, it no longer positions the NPC, so Fly can reparent the NPC
            // into the helicopter's seat.
            agent.enabled = false;
            helicopter.pilot = this.gameObject;
            helicopter.Fly();
            if (DemoCamera)
            {
                // The handler is subscribed before the fade starts and removes itself when it
                // runs, so the camera switch happens once.
                ScreenFader.Switch += ScreenFader_Switch;
                ScreenFader.Instance.Fade(0);
            }
            else
            GameController.Instance.gameplayUI.ShowMessage("Destroy Helicopter", "Destroy Helicopter with Rocket Launcher");

        }
        private void ScreenFader_Switch()
        {
            ScreenFader.Switch -= ScreenFader_Switch;
            GameController.Instance.mainCamera.SetActive(false);
            DemoCamera.SetActive(true);
        }
    }
}
