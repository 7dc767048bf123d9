using UnityEngine;
using Belderix;
using Belderix.Missions;

/// <summary>
/// Eases the rig's shoulder offsets toward normal, aim or zoom positions, runs the intro pivot move
/// and the firing recoil, and picks the shoulder while in cover.
/// </summary>
public class CamReposition : MonoBehaviour
	{

	CameraRig Cam_script;		// This needs to access the camera rig.
	AnimStates AS_script;		// This needs to access the animator states.
	bool recall;			// Just a bool that I need to check if it should call "AS_script" again.

	public Vector3 noramlPostion;	// The position to reposition the camera to when not aiming.
	public Vector3 aimPostion;		// The position to reposition the camera to when looking down the sights.
	public Vector3 zoomPostion;	// The position to reposition the camera to when zooming.
	public float repositionSpeed = 5;	// How fast the camera should reposition when either aiming/zooming or not.
	public float Ydefault;		// This holds the default height of the camera.
	public float Zdefault;			// This holds the default depth of the camera.
	public float Yaim;				// This is the height of the camera when looking down the sights.
	public float Zaim;				// This is the depth of the camera when looking down the sights.
	public float Sensitivity;		// The sensitivity of the mouse scroll zoom.
	public float smoothness;		// How smooth the zoom is.


	[SerializeField, Header("............Start Camera Move.............")]
	private Transform CameraPivot;
	[SerializeField] private Vector3 endPoint;
	[SerializeField] private StartMessage startMessage;

	[SerializeField,Range(1,50f)] private float cameraSpeed = 2;

	private bool IsIntroMoving = false;
	private float targetDistance = 0f;

	private bool IsFire;
	private bool isBack;



	private Vector3 recoilTarget;
	private Vector3 startPos;
	private bool IsZoom;

	void Start()
	{
		Cam_script = GetComponent<CameraRig> ();
		if (Cam_script.target != null) {
			AS_script = Cam_script.target.GetComponent<AnimStates> ();			
			recall = false;	
		}
		else {
			// The rig had no target yet, so LateUpdate keeps looking up AnimStates every frame the
			// rig has one.
			recall = true;
		}

		startPos = CameraPivot.localPosition;

		if (GameController.Instance.IsMissionMode) {
			SetCameraPositon ();
		}
	}

	void LerpCamera () {
		targetDistance = Vector3.Distance (CameraPivot.localPosition,endPoint);

		// Dividing by the distance gives a near-constant step: cameraSpeed 2, deltaTime 0.02,
		// distance 10 gives t 0.004, a 0.04-unit move. Once t reaches 1, Lerp clamps and lands
		// exactly on endPoint.
		CameraPivot.localPosition =  Vector3.Lerp (CameraPivot.localPosition, endPoint, Time.deltaTime * cameraSpeed/targetDistance);

		// Clearing IsIntroMoving ends the intro move, so the start message is shown once.
		if (targetDistance == 0 || CameraPivot.localPosition == endPoint) {
			IsIntroMoving = false;

			if (GameController.Instance.missionHandler) {
				startMessage.Show (Generic.Instance.gameData.SelectedMission.Title, Generic.Instance.gameData.SelectedMission.Detail, null);
			} else {
				startMessage.Show ("Tutorial", "lets start and try to learn how to play this game", null);
			}
		}	
	}

	void SetCameraPositon () {

		GameController.Instance.gameplayUI.ActiveUI (GamePlayUI.Type.Intro);
		// The intro starts 10 units back along the pivot's forward axis and moves to endPoint.
		CameraPivot.transform.localPosition = startPos + (CameraPivot.forward * -10);
		IsIntroMoving = true;
	}

	float effectSpeed {
		get {
			return IsZoom ? 5 : 0.1f;
		}
	}

	float effectDistance {
		get {
			return IsZoom ? -0.5f : 0.01f;
		}
	}

	public void Fire (bool isZoom = false) {
		IsZoom = isZoom;
		isBack = false;
		IsFire = true;

		// The recoil target is measured from startPos, not from the current pivot position.
		recoilTarget = startPos + (CameraPivot.forward * effectDistance);
	}

	void FireCameraEffect () {
		targetDistance = Vector3.Distance (CameraPivot.localPosition,recoilTarget);

		CameraPivot.localPosition =  Vector3.Lerp (CameraPivot.localPosition, recoilTarget, Time.deltaTime * effectSpeed/targetDistance);

		// The first arrival swaps the target back to startPos; the second ends the effect.
		if (CameraPivot.localPosition == recoilTarget) {
			if (!isBack) {
				recoilTarget = startPos;
				isBack = true;
			} else {
				IsFire = false;
			}
		}	
	}

	void LateUpdate()
	{
		// The intro move takes priority; a Fire call made during it waits until the intro
		// finishes.
		if (IsIntroMoving) {
			LerpCamera ();
		} else if (IsFire) {
			FireCameraEffect ();
		}

		if (recall && Cam_script.target != null) {
			AS_script = Cam_script.target.GetComponent<AnimStates> ();			
		}




		if (AS_script != null) {
				

			// If the player is aiming.
			if (AS_script.Aiming) {


				// And the player is zoomed in, move the camera to the zoom position.
				if (AS_script.Zooming) {

					Cam_script.cameraSettings.camPositionOffsetRight =  Vector3.Lerp (Cam_script.cameraSettings.camPositionOffsetRight, zoomPostion, Time.deltaTime * repositionSpeed);
					// The left-shoulder offset is the same target shifted one unit along negative
					// X.
					Cam_script.cameraSettings.camPositionOffsetLeft = Vector3.Lerp (Cam_script.cameraSettings.camPositionOffsetLeft, zoomPostion + Vector3.left, Time.deltaTime * repositionSpeed);
				}

				// Or simply move the camera to the aim position.
				else { 

					// With repositionSpeed 5 at 60 fps, each frame closes about 8% of the
					// remaining gap.
					Cam_script.cameraSettings.camPositionOffsetRight = Vector3.Lerp (Cam_script.cameraSettings.camPositionOffsetRight, aimPostion, Time.deltaTime * repositionSpeed);
					Cam_script.cameraSettings.camPositionOffsetLeft = Vector3.Lerp (Cam_script.cameraSettings.camPositionOffsetLeft, aimPostion + Vector3.left, Time.deltaTime * repositionSpeed); 

				}
			}

			// Otherwise move the camera to the normal position.
			else {


				Cam_script.cameraSettings.camPositionOffsetRight = Vector3.Lerp (Cam_script.cameraSettings.camPositionOffsetRight, noramlPostion, Time.deltaTime * repositionSpeed);
				Cam_script.cameraSettings.camPositionOffsetLeft =  Vector3.Lerp (Cam_script.cameraSettings.camPositionOffsetLeft, noramlPostion + Vector3.left, Time.deltaTime * repositionSpeed); 




			}

			// If player is in cover...
			if (AS_script.InCover) {

				// Left if the direction is less than zero. Right is the direction is greater than zero.
				if (AS_script.Direction > 0F) 
					Cam_script.shoulder = CameraRig.Shoulder.Right;

				// A Direction of exactly zero keeps whichever shoulder is already set.
				if (AS_script.Direction < 0F) 
					Cam_script.shoulder = CameraRig.Shoulder.Left;

			} else {

				// Otherwise...move the camera to right shoulder.
				Cam_script.shoulder = CameraRig.Shoulder.Right;

			}
		}
	}

}
