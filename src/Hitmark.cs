using UnityEngine;

/// <summary>
/// Sits on a body-part collider and routes hits to a shared Health with a per-part damage scale.
/// </summary>
public class Hitmark : MonoBehaviour {

	public Health HealthScript;
	public float DamageMultiplier;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
