using UnityEngine;

// FPS Demo Reactivator
// This script is to Reactivate a GameObject periodically.
// Example usages: Enemy Zombie AI, recurring events

public class FPSDemoReactivator : MonoBehaviour
{

	public float StartDelay; // Delay the first call
	/// <summary>
	/// With StartDelay 0 and the default 3, Reactivate runs at 0, 3, 6 seconds and so on.
	/// </summary>
	public float TimeDelayToReactivate = 3; // Control the time delay when to call again the Reactivate function

	// Start is called before the first frame update
	void Start()
	{
		// Start calling the first call to Reactivate when the start delay time
		// Calls the Reactivate function again in a given period
		InvokeRepeating("Reactivate", StartDelay, TimeDelayToReactivate);
	}
	/// <summary>
	/// Switching the object off and on again fires OnDisable and OnEnable on its components, for
	/// example rerolling FPSRandomRotateAngle.
	/// </summary>
	void Reactivate()
	{
		// Deactivate the Gameobject
		gameObject.SetActive(false);
		// Reactivate the gameobject
		gameObject.SetActive(true);
	}
}
