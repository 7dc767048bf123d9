/*
 * Drives an airplane through a state machine stepped in FixedUpdate once Fly sets isStart. Idle
 * snaps the plane to startPoint facing targetPoint, points the camera at cameraPoint and hands off
 * to Target, which glides toward targetPoint at roughly speed units per second. Near the target it
 * keeps asking the SkyDiver singleton for the jump button until Jump is called, and on arrival it
 * hides the route line and deactivates itself. The climb states reach Target through a one-shot
 * ScreenFader.Switch subscription to SwitchControl. Wing transforms spin every physics step
 * whether or not isStart is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Belderix.SkyDiver
{
    public class AirplaneController : MonoBehaviour
    {
        #region [Value Region]
        /// <summary>
        /// Gate for the state machine; set by Fly and cleared on arrival, after which only wing
        /// rotation runs.
        /// </summary>
        [SerializeField] private bool isStart;
        /// <summary>
        /// Set by Jump and reset by Idle; while false, Target requests the jump button on every
        /// step within 10 units of the target.
        /// </summary>
        [SerializeField] private bool isJumped;
        [SerializeField] private States currentState = States.Idle;
        public enum States
        {
            Idle,
            RunWay,
            Up,
            Fly,
            Target,
            Jump,
        }

        #region [Camera Region]
        [SerializeField] private Transform cameraPoint;
        #endregion

        #region [Point Region]
        [SerializeField] private Transform targetPoint;
        [SerializeField] private Transform startPoint;
        #endregion

        #region [Speed Region]
        /// <summary>
        /// Approximate travel in units per second, because each moving state divides the step by
        /// the remaining distance.
        /// </summary>
        [SerializeField, Range(1, 100)] private float speed = 6f;
        private float currentSpeed = 0f;
        #endregion

        #region [Wings]
        [SerializeField] private bool hasWings;
        [SerializeField] private List<Wings> wings = new List<Wings>();

        [System.Serializable]
        public class Wings
        {
            public string name = "wing";
            public Transform wingTransform;
            /// <summary>
            /// Euler angles in degrees per second, scaled by the step time in WingsRotation.
            /// </summary>
            public Vector3 rotation;
        }
        #endregion

        #region [Height Region]
        [SerializeField, Range(1, 100)] private float runWayLenght = 10f;
        private Vector3 upPosition;
        /// <summary>
        /// Used in Up as the remaining distance to upPosition that starts the fade, not as an
        /// altitude.
        /// </summary>
        [SerializeField, Range(1, 80)] private float flyingHeight = 10f;
        private Vector3 flyPosition;
        #endregion

        #region [MoveToTransform]
        private Vector3 startPos;
        private Vector3 endPos;
        private Vector3 forward;
        private Vector3 targetDir;
        private Vector3 newDir;
        private Quaternion lookRotation;
        private float lerpStep = 0f;
        private float distance = 0f;
        /// <summary>
        /// Keeps Up from subscribing SwitchControl and starting the fade more than once.
        /// </summary>
        private bool isDone = false;

        #endregion
        #region [Lines]
        [SerializeField] private LineRenderer lineRenderer;
        #endregion
        #endregion
        #region [Mono Region]
        private void Awake()
        {
            // Registers this controller on the SkyDiver singleton.
            SkyDiver.Instance.airplaneControls = this;
        }
        private void FixedUpdate()
        {
            if (hasWings) WingsRotation();

            if (!isStart) return;

            switch (currentState)
            {
                case States.Idle:
                    {
                        ShowLine(true);
                        isJumped = false;
                        transform.position = startPoint.position;
                        transform.localRotation = startPoint.localRotation;
                        // The facing is computed after the snap, so it points from startPoint to
                        // the target; it is also kept in lookRotation.
                        lookRotation = transform.rotation = Quaternion.LookRotation((targetPoint.position - transform.position).normalized);
                        print("map icon");

                        SkyDiver.Instance.ChangeCamerPosition(cameraPoint);
                        // Idle goes straight to Target, so a Fly call gives a single straight pass
                        // from startPoint.
                        currentState = States.Target;
                        break;
                    }
                case States.RunWay:
                    {
                        distance = Vector3.Distance(transform.localPosition, forward);
                        lerpStep = (Time.deltaTime * speed) / distance;

                        transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, lerpStep);
                        if (distance <= 1)
                        {
                            endPos = upPosition;
                            lookRotation = Quaternion.LookRotation((upPosition - transform.localPosition).normalized);
                            currentState = States.Up;
                        }
                        break;
                    }
                case States.Up:
                    {
                        distance = Vector3.Distance(transform.localPosition, upPosition);
                        lerpStep = (Time.deltaTime * speed) / distance;

                        transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, lerpStep);
                        transform.localRotation = Quaternion.Lerp(transform.localRotation, lookRotation, lerpStep);
                        // Up only leaves for Target through SwitchControl, once the fader raises
                        // Switch.
                        if (distance <= flyingHeight && !isDone)
                        {
                            isDone = true;
                            ScreenFader.Switch += SwitchControl;
                            ScreenFader.Instance.Fade(0.1f);
                        }
                        break;
                    }
                case States.Fly:
                    {
                        distance = Vector3.Distance(transform.localPosition, flyPosition);
                        lerpStep = (Time.deltaTime * speed) / distance;

                        transform.localPosition = Vector3.Lerp(transform.localPosition, endPos, lerpStep);
                        transform.localRotation = Quaternion.Lerp(transform.localRotation, lookRotation, lerpStep);
                        if (distance <= 1)
                        {
                            endPos = targetPoint.localPosition;
                            ScreenFader.Instance.Fade(0);
                            lookRotation = Quaternion.LookRotation((targetPoint.localPosition - transform.localPosition).normalized);
                            currentState = States.Target;
                        }
                        break;
                    }
                case States.Target:
                    {
                        distance = Vector3.Distance(transform.localPosition, targetPoint.localPosition);
                        // Dividing by distance makes each step cover about speed times the step
                        // time; for example speed 6, step 0.02 and distance 30 give lerpStep
                        // 0.004, moving 0.12 units.
                        lerpStep = (Time.deltaTime * speed) / distance;

                        transform.localPosition = Vector3.Lerp(transform.localPosition, targetPoint.localPosition, lerpStep);
                        // Arrival within 1 unit ends the flight; otherwise, within 10 units and
                        // before Jump, the jump button is requested again on each step.
                        if (distance <= 1)
                        {
                            // Clearing isStart stops further steps, and deactivating the object
                            // stops FixedUpdate entirely, wings included.
                            isStart = false;
                            ShowLine(false);
                            currentState = States.Jump;
                            gameObject.SetActive(false);
                        }
                        else
                            if (!isJumped && distance < 10)
                                SkyDiver.Instance.JumpButton();
                        break;
                    }
                default:
                    break;
            }
        }
        #endregion

        #region [Switch]
        private void SwitchControl()
        {
            // Unsubscribes first so a later Switch event does not rerun this handoff.
            ScreenFader.Switch -= SwitchControl;
            endPos = targetPoint.localPosition;
            // Snaps to the target's height while keeping x and z, so Target then closes in level.
            transform.localPosition = new Vector3(transform.localPosition.x, endPos.y, transform.localPosition.z);
            lookRotation = Quaternion.LookRotation((targetPoint.localPosition - transform.localPosition).normalized);
            transform.localRotation = lookRotation;
            currentState = States.Target;
        }
        #endregion

        #region [Movement]
        public void Fly()
        {
            isStart = true;
        }
        public void Jump()
        {
            isJumped = true;
            // Passes false, hiding the route line once jumped.
            ShowLine(!isJumped);
        }
        #endregion

        private void WingsRotation()
        {
            for (int i = 0; i < wings.Count; i++)
            {
                // Null entries are skipped; inside FixedUpdate, Time.deltaTime returns the fixed
                // step.
                if (wings[i].wingTransform != null)
                    wings[i].wingTransform.Rotate(wings[i].rotation * Time.deltaTime);
            }
        }

        private void ShowLine(bool show)
        {
            if (lineRenderer)
            {
                if (show)
                {
                    // Expects the line object to have at least two children, used as start and end
                    // markers.
                    GameObject startMarker = lineRenderer.transform.GetChild(0).gameObject;
                    GameObject endMarker = lineRenderer.transform.GetChild(1).gameObject;

                    if (startMarker)
                    {
                        // Markers take the x and z of startPoint and targetPoint but keep their
                        // own height, and the line endpoints follow them.
                        startMarker.transform.position = new Vector3(startPoint.position.x, startMarker.transform.position.y, startPoint.position.z);
                        lineRenderer.SetPosition(0, startMarker.transform.position);
                    }

                    if (endMarker)
                    {
                        endMarker.transform.position = new Vector3(targetPoint.position.x, endMarker.transform.position.y, targetPoint.position.z);
                        lineRenderer.SetPosition(1, endMarker.transform.position);
                    }
                }
                lineRenderer.gameObject.SetActive(show);
            }
        }
    }
}
