/*
 * Runs the dive as a state machine in currentState: Dive resets to Idle and starts the plane,
 * JumpButton moves Idle to Jump, Update turns Jump into FreeFall on the next frame,
 * ParachuteButton moves FreeFall to OpenParachute, and openParachuteTime later it becomes
 * Parachute. Fall ends every falling state by calling Land, which sets Ground, and Skip reaches
 * Land directly. ChangeState passes each change to uiController, so airplaneControls and
 * uiController must be registered before Dive runs.
 */
using System;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace Belderix.SkyDiver
{
    /// <summary>
    /// The sky dive before the battle: the diver jumps from the plane, falls at verticalSpeed, opens
    /// the parachute to slow down, steers with the input axes and, on reaching the ground, hands
    /// over to the player and starts the game.
    /// </summary>
    public class SkyDiver : MonoBehaviour
    {
        public static SkyDiver Instance;

        public enum States
        {
            Idle,
            Jump,
            FreeFall,
            OpenParachute,
            Parachute,
            Ground
        }

        // These register themselves when they wake.
        [NonSerialized] public AirplaneController airplaneControls;
        [NonSerialized] public SkyDiverUI uiController;

        [Header("--------------Fall-----------")]
        public float verticalSpeed = 20f;
        public float verticalSpeedMin = 10f;
        public float verticalSpeedMax = 40f;
        [SerializeField, Range(0.05f, 1f)] private float parachuteDrag = 0.25f;
        /// <summary>
        /// Seconds spent in OpenParachute before Parachute; a landing inside them is never perfect.
        /// </summary>
        [SerializeField] private float openParachuteTime = 1f;
        [SerializeField] private float moveSpeed = 8f;

        [Header("--------------Diver-----------")]
        [SerializeField] private States currentState = States.Idle;
        [SerializeField] private Transform diver;
        [SerializeField] private GameObject parachute;
        [SerializeField] private Transform diverCameraPoint;
        [SerializeField] private Transform skyCamera;

        [Header("--------------Landing-----------")]
        [SerializeField] private GroundTarget groundTarget;
        [SerializeField] private float perfectLandingDistance = 5f;

        /// <summary>
        /// Time.time at which OpenParachute turns into Parachute.
        /// </summary>
        private float openTime;

        public bool IsLanded
        {
            get
            {
                return currentState == States.Ground;
            }
        }

        private void Awake()
        {
            Instance = this;
            diver.gameObject.SetActive(false);
            parachute.SetActive(false);
            skyCamera.gameObject.SetActive(false);
        }

        /// <summary>
        /// Puts the player aside and sends the plane off, with the camera on board.
        /// </summary>
        public void Dive()
        {
            // Land turns the player and main camera back on and moves the player to where the
            // diver landed.
            GameController.Instance.mainPlayer.SetActive(false);
            GameController.Instance.mainCamera.SetActive(false);
            skyCamera.gameObject.SetActive(true);
            ChangeState(States.Idle);
            airplaneControls.Fly();
        }

        public void ChangeCamerPosition(Transform point)
        {
            skyCamera.SetParent(point);
            skyCamera.localPosition = Vector3.zero;
            skyCamera.localRotation = Quaternion.identity;
        }

        /// <summary>
        /// Only the first jump counts; the plane forces one near its target.
        /// </summary>
        public void JumpButton()
        {
            // Any call after the first finds a state other than Idle and does nothing.
            if (currentState != States.Idle) return;
            ChangeState(States.Jump);
            diver.position = airplaneControls.transform.position;
            diver.gameObject.SetActive(true);
            airplaneControls.Jump();
            ChangeCamerPosition(diverCameraPoint);
        }

        public void ParachuteButton()
        {
            // Only a free-falling diver can open the parachute; later presses are ignored.
            if (currentState != States.FreeFall) return;
            ChangeState(States.OpenParachute);
            parachute.SetActive(true);
            openTime = Time.time + openParachuteTime;
        }

        /// <summary>
        /// Skipping (on the fader's Switch) drops the diver on the target at once.
        /// </summary>
        public void Skip()
        {
            // Removing itself first keeps a later fade's Switch from dropping the diver again.
            ScreenFader.Switch -= Skip;
            airplaneControls.gameObject.SetActive(false);
            diver.gameObject.SetActive(true);
            diver.position = groundTarget.transform.position;
            // Land still reads the current state, so a skip taken under the open parachute puts
            // the diver on the target at zero distance and counts as perfect; from any other state
            // it does not.
            Land();
        }

        private void Update()
        {
            switch (currentState)
            {
                case States.Jump:
                    // Jump lasts exactly one frame, so the UI sees Jump before FreeFall.
                    ChangeState(States.FreeFall);
                    break;
                case States.FreeFall:
                    Fall(verticalSpeed);
                    break;
                case States.OpenParachute:
                    // The opening stage already falls at the slowed speed.
                    Fall(verticalSpeed * parachuteDrag);
                    if (Time.time >= openTime)
                    {
                        ChangeState(States.Parachute);
                    }
                    break;
                case States.Parachute:
                    Fall(verticalSpeed * parachuteDrag);
                    break;
                default:
                    break;
            }
        }

        private void Fall(float speed)
        {
            Vector3 move = new Vector3(CrossPlatformInputManager.GetAxis("Horizontal"), 0, CrossPlatformInputManager.GetAxis("Vertical")) * moveSpeed;
            // Steering moves the diver sideways at moveSpeed, however fast the diver falls.
            diver.position += (move + Vector3.down * speed) * Time.deltaTime;
            // Ground is reached by height alone, anywhere across the map; the diver is snapped
            // back to the target's height, where the player is then placed.
            if (diver.position.y <= groundTarget.transform.position.y)
            {
                diver.position = new Vector3(diver.position.x, groundTarget.transform.position.y, diver.position.z);
                Land();
            }
        }

        /// <summary>
        /// A landing under the open parachute near the GroundTarget is a perfect one. The player
        /// takes over where the diver came down.
        /// </summary>
        private void Land()
        {
            Vector3 offset = diver.position - groundTarget.transform.position;
            // Only horizontal distance counts: a diver at (103, 0, 104) and a target at (100, 0,
            // 100) give 5, which is perfect with the default perfectLandingDistance of 5.
            offset.y = 0;
            bool isPerfect = currentState == States.Parachute && offset.magnitude <= perfectLandingDistance;
            // Set without ChangeState; Update then does nothing further, and the UI is told of
            // Ground below once the player is back.
            currentState = States.Ground;
            parachute.SetActive(false);
            diver.gameObject.SetActive(false);
            skyCamera.gameObject.SetActive(false);
            GameController.Instance.mainPlayer.transform.position = diver.position;
            GameController.Instance.mainPlayer.SetActive(true);
            GameController.Instance.mainCamera.SetActive(true);
            // The achievement counts only when an AchievementsManager exists.
            if (Achievements.AchievementsManager.Instance)
            {
                Achievements.AchievementsManager.Instance.UpdateAchievements(Achievements.Type.SkyDive, 1);
            }
            uiController.ChangeUI(States.Ground);
            if (isPerfect)
            {
                uiController.PerfectLand();
            }
            GameController.Instance.StartGame();
        }

        private void ChangeState(States state)
        {
            currentState = state;
            uiController.ChangeUI(state);
        }
    }
}
