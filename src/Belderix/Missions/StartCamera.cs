/*
 * Plays an intro fly-through before the mission. Action places demoCamera at startPoint, swaps it
 * in for mainCamera, shows the Intro UI and restarts ActionStart. Each frame, IsCameraReached
 * eases the camera toward endPoint. Near the end it starts a screen fade, and the fader's Switch
 * callback restores the main camera and sets IsReached, which ends the wait. Then startMessage
 * shows the selected mission's title and detail, or tutorial text when there is no missionHandler.
 */
using System.Collections;
using UnityEngine;

namespace Belderix.Missions {
	public class StartCamera : MonoBehaviour {
		[SerializeField]
		private GameObject mainCamera;
		[SerializeField]
		private GameObject demoCamera;
		[SerializeField]
		private GameObject mainPlayer;

		[SerializeField]
		private Transform startPoint;
		[SerializeField]
		private Transform endPoint;
		[SerializeField]
		private StartMessage startMessage;

		[Range(1, 50)]
		[SerializeField]
		float cameraSpeed = 2f;
		float distanceToEnd;
		bool IsControlSwitch = false;
		bool IsReached = false;

		// Use this for initialization
		void Start() {
			Action();
		}

		public void Action() {
			IsControlSwitch = IsReached= false;
			demoCamera.transform.position = startPoint.position;
			demoCamera.transform.localRotation = startPoint.localRotation;
			mainCamera.gameObject.SetActive(false);
			demoCamera.gameObject.SetActive(true);
			GameController.Instance.gameplayUI.ActiveUI(GamePlayUI.Type.Intro);
			// The coroutine is started by name so that this by-name stop can cancel an earlier run
			// when Action is called again.
			StopCoroutine("ActionStart");
			StartCoroutine("ActionStart");
		}

		IEnumerator ActionStart() {
			yield return new WaitUntil(() => IsCameraReached());
			if (GameController.Instance.missionHandler) {
				startMessage.Show(Generic.Instance.gameData.SelectedMission.Title, Generic.Instance.gameData.SelectedMission.Detail,null);
			} else {
				startMessage.Show("Tutorial", "lets start and try to learn how to play this game", null);
			}
			
			StopCoroutine("ActionStart");
		}

		bool IsCameraReached() {
			
			demoCamera.transform.LookAt(endPoint.position);
			distanceToEnd = Vector3.Distance(demoCamera.transform.position, endPoint.position);
			// Dividing by the distance gives a roughly constant speed. At distance 20, speed 2 and
			// deltaTime 0.02, t is 0.002 and the step is 0.04 units, which is 2 units per second.
			demoCamera.transform.position = Vector3.Lerp(demoCamera.transform.position, endPoint.position, Time.deltaTime * cameraSpeed / distanceToEnd);
			
			// The flag makes the fade and the subscription happen once per Action, even though
			// this check runs every frame.
			if (distanceToEnd < cameraSpeed && !IsControlSwitch) {
				IsControlSwitch = true;
				ScreenFader.Switch += ScreenFader_Switch;
                ScreenFader.Instance.Fade(0);
			}
			return IsReached;
		}

		private void ScreenFader_Switch() {
            // Unsubscribing keeps later fades from switching cameras again.
            ScreenFader.Switch -= ScreenFader_Switch;
            IsReached = true;
			mainCamera.gameObject.SetActive(true);
			demoCamera.gameObject.SetActive(false);
		}
	}
}
