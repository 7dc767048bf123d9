/*
 * While Ragdoll is set, switches the character between animation and physics by Health.alive: on
 * death it disables the brain's Player animator and makes child bones non-kinematic with colliders
 * on; while alive it reverses that.
 */
using UnityEngine;

public class RagdollManager : MonoBehaviour {

	public bool Ragdoll;

	TDKAI_Brain AI_INP;

	public Rigidbody[] BoneRig;

	void Start () {
	
		BoneRig = GetComponentsInChildren<Rigidbody>();

		AI_INP = GetComponent<TDKAI_Brain>();

	}
	
	// Update is called once per frame
	void Update () {

		if (Ragdoll) {
	
			if (!GetComponent<Health> ().alive) {
				AI_INP.Player.GetComponent<Animator> ().enabled = false; 

				foreach (Rigidbody rig in BoneRig) {

					// The root's own Rigidbody is excluded from the toggle.
					if (rig != GetComponent<Rigidbody>()) {
						rig.isKinematic = false;
						rig.GetComponent<Collider>().enabled = true;
					}

				}
			}
			
			else {
				AI_INP.Player.GetComponent<Animator> ().enabled = true; 
				
				foreach (Rigidbody rig in BoneRig) {
					
					if (rig != GetComponent<Rigidbody>()) {
						rig.isKinematic = true;
						rig.GetComponent<Collider>().enabled = false;
					}
					
				}
				
			}
			
		}

	}

}
