/*
 * Shows a camera-facing health bar while TurnONGUI is set and the character is alive, hiding it
 * three seconds after the flag clears or at once on death.
 */
using UnityEngine;
using UnityEngine.UI;

public class AIGUI : MonoBehaviour {

	public Transform HeadGUI;

	[HideInInspector]
	public bool TurnONGUI;

	public Slider healthbar;

	public Health health;

	void Start () {
	
		healthbar.maxValue = health.health;

	}
	
	// Update is called once per frame
	void Update () {

		if (health.alive) {

			if (TurnONGUI) {
				HeadGUI.gameObject.SetActive (true);

				HeadGUI.LookAt (Camera.main.transform.position);

				healthbar.value = health.health;

				// Cancelling pending hides keeps the bar visible while the flag stays on.
				CancelInvoke ("TurnOffGUI");
			}  

			else {
				Invoke ("TurnOffGUI", 3);
			}
		} 

		else {

			HeadGUI.gameObject.SetActive (false);

			CancelInvoke ("TurnOffGUI");

		}

	}

	void TurnOffGUI(){

		HeadGUI.gameObject.SetActive (false);

	}

}
