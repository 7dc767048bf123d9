using UnityEngine;

/// <summary>
/// Third-person camera rig: follows its target, turns left and right (the rig) and up and down (the
/// pivot) by the touch pad's drag (UI_Aim) scaled by the sensitivity, and eases the pivot to the
/// offset of the current shoulder (CamReposition moves those offsets for aim and zoom).
/// </summary>
public class CameraRig : MonoBehaviour
{
	public Transform target;

	public enum Shoulder
	{
		Right,
		Left
	}
	public Shoulder shoulder;

	[System.Serializable]
	public class CameraSettings
	{
		public Vector3 camPositionOffsetRight = new Vector3(0.5f, 1.6f, 0f);
		public Vector3 camPositionOffsetLeft = new Vector3(-0.5f, 1.6f, 0f);
		public float minAngle = -30f;
		public float maxAngle = 60f;
		public float offsetSpeed = 10f;
	}
	public CameraSettings cameraSettings;

	[SerializeField] private Transform pivot = null;	// Child that carries the up/down turn and the shoulder offset.
	[SerializeField] private float sensitivity = 1f;

	float newX;	// Up/down angle of the pivot.

	public void SetSensitiviy(float value)
	{
		sensitivity = value;
	}

	void LateUpdate()
	{
		if (target == null) return;

		transform.position = target.position;

		if (UI_Aim.canMouseLook)
		{
			transform.rotation = Quaternion.Euler(0f, transform.eulerAngles.y + UI_Aim.xDelta * sensitivity, 0f);
			newX = Mathf.Clamp(newX + UI_Aim.yDelta * sensitivity, cameraSettings.minAngle, cameraSettings.maxAngle);
		}
		pivot.localRotation = Quaternion.Euler(newX, 0f, 0f);

		Vector3 offset = shoulder == Shoulder.Left ? cameraSettings.camPositionOffsetLeft : cameraSettings.camPositionOffsetRight;
		pivot.localPosition = Vector3.Lerp(pivot.localPosition, offset, Time.deltaTime * cameraSettings.offsetSpeed);
	}
}
