/*
 * Feeds movement, turning, aim, fire and crouch values from the assigned brain into Animator
 * parameters every frame, only for the owning client when a PhotonView exists.
 */
using UnityEngine;

public class AIAnimStates : MonoBehaviour {

    [Tooltip("Assign the parential User Input Script")]
	public TDKAI_Brain UserIP_Script;

	Animator anim;

	void Start () {
		anim = GetComponent<Animator>();
	}
	
	// Update is called once per frame
	void Update () {

		// Objects without a PhotonView are treated as local.
		if (GetComponent<PhotonView> ()) {
			if (GetComponent<PhotonView> ().isMine) {
				UpdateAnimatorParameters ();
			}
		} 

		else 
			UpdateAnimatorParameters ();

	}

	void UpdateAnimatorParameters(){

		anim.SetFloat("Speed", UserIP_Script.instantaneousSpeed);
		anim.SetFloat("Angle", UserIP_Script.Turn);
		//smooth the turning speed
		anim.SetFloat ("Turn", UserIP_Script.Angle, 0.1f, Time.deltaTime);
		// Also damped over 0.1 seconds, so the parameter eases toward AngleY rather than jumping.
		anim.SetFloat ("TurnY", UserIP_Script.AngleY, 0.1f, Time.deltaTime);
		anim.SetBool("Aim", UserIP_Script.aimMode);
		anim.SetBool("Fire", UserIP_Script.fireMode);
		anim.SetBool("Crouch", UserIP_Script.crouchMode);

	}

}
