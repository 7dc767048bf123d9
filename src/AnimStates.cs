using UnityEngine;




/// <summary>
/// Holds the player's action flags. The offline or owning player pushes them to the Animator; other
/// networked copies read them back from it.
/// </summary>
public class AnimStates : MonoBehaviour 
{

	Animator anim;		// This needs to access the animator.

	[HideInInspector] public CameraRig CamRig;						// This needs to access the camera rig.
	ParkourDetecter PD_S;	// This needs to access the parkour detector.

	CharacterController controller;	// This is where we get the reference to the character controller.

	AnimatorStateInfo stateInfo;	// This allows us to get the current state information of the character.

	public bool
	RHS;						// Right hand shouldering.
	[Header("Animation States")] // These are header marks that appear in the inspector.
	public bool
	allowFire = true;			// This is just a toggle to allow or disable fire.

	public float 
	Speed,						// The global forward speed.
	Direction,					// The global horizontal direction.
	Turn,						// The global turning position.

	gravity = 14;				// This is the character gravity.


	// As mentioned above they are just toggle sets for their associated player actions.
	public bool 
	Sprint,
	ToggleRun,
	Aiming,
	Zooming,
	Firing,
	Fighting,
	Aggressive,
	Falling,
	Vaulting,
	Climbing,
	GetUp,
	InCover,
	Scoped,
	Taunting;

	[Header("Jump Settings")]
	public float verticalVelocity;
	[HideInInspector]
	public float jumpForce = 4.0f;
	public float jumpForceDouble = 5;
	public float jumpForceNormal = 4;

	// These are variables for the Vault mechanics. 
	Vector3 m_Target = new Vector3 ();

	const float m_VaultMatchTargetStart = 0.05f; 
	const float m_VaultMatchTargetStop = 0.2f; 

	// These are variables for the Climb mechanics. 
	const float m_ClimbMatchTargetStart = 0.05f; 
	const float m_ClimbMatchTargetStop = 0.2f; 

	void Start () 
	{
		anim = GetComponent<Animator> ();
		PD_S = GetComponent<ParkourDetecter> ();
		controller = GetComponent<CharacterController>(); // Get the reference to the character controller.

		// With no PhotonView the game counts as offline. Copies owned by another player get no
		// CamRig, and Update never uses it for them.
		if (!GetComponent<PhotonView> ()) { // Offline
			CamRig = GetComponent<GlobalVars>().cam.GetComponent<CameraRig>();
		}
		else if (GetComponent<PhotonView> ().isMine) { // Online
			CamRig = GetComponent<GlobalVars>().cam.GetComponent<CameraRig>();
		}
	}


	void Update () 
	{
		// The offline and owned branches are identical; only unowned copies take the read-back
		// path.
		if (!GetComponent<PhotonView> ()) {
			ProcessMatchTarget (); // This is called at the top of the Update() function.
			JumpManager ();

			// If the camera is on the left shoulder turn off right hand shouldering.
			if (CamRig.shoulder == CameraRig.Shoulder.Left)
				RHS = false;
			else
				RHS = true;


			// Check to see if the player is not grounded...
			if (!controller.isGrounded) {
				anim.SetBool ("Fall", Falling); // Update the 'Fall' Boolean.
			}
			else {
				// When grounded this always writes false, so Falling only matters while airborne.
				anim.SetBool("Fall", !controller.isGrounded); // Otherwise keep it updated as it moves.
			}

			ParkourStates (); // Call the parkour function.
			AssignStates ();
		} else if (GetComponent<PhotonView> ().isMine) {
			ProcessMatchTarget (); // This is called at the top of the Update() function.
			JumpManager ();

			// If the camera is on the left shoulder turn off right hand shouldering.
			if (CamRig.shoulder == CameraRig.Shoulder.Left)
				RHS = false;
			else
				RHS = true;
			
			// Check to see if the player is not grounded...
			if (!controller.isGrounded) {
				anim.SetBool ("Fall", Falling); // Update the 'Fall' Boolean.
			}
			else {
				anim.SetBool("Fall", !controller.isGrounded); // Otherwise keep it updated as it moves.
			}

			ParkourStates (); // Call the parkour function.
			AssignStates ();
		} else {			
			ResignStates ();
		}




	}

	void AssignStates ()
	{
		// This is where we set all the states to that of the animator. They are all quite self explainatory.
		anim.SetFloat ("SPD", Speed, 0.1f, Time.deltaTime);
		anim.SetFloat ("DIR", Direction, 0.1f, Time.deltaTime);
		anim.SetFloat ("Turn", Turn, 0.5f, Time.deltaTime);

		anim.SetBool ("Sprint", Sprint);
		anim.SetBool ("RHS", RHS);
		anim.SetBool ("Aim", Aiming);
		anim.SetBool ("Aggressive", Aggressive);
		// allowFire off forces Fire false whatever Firing holds.
		if (allowFire)
			anim.SetBool ("Fire", Firing);
		else
			anim.SetBool ("Fire", false);
		anim.SetBool ("Vault", Vaulting);
		anim.SetBool ("Climb", Climbing);
		anim.SetBool ("GetUp", GetUp);
		anim.SetBool ("InCover", InCover);
		anim.SetBool ("Melee", Fighting);
		anim.SetBool ("Taunt", Taunting);
	}

	/// <summary>
	/// Only the bools are read back; Speed, Direction and Turn are left unchanged on these copies.
	/// </summary>
	void ResignStates () {
		Sprint = anim.GetBool ("Sprint");
		RHS = anim.GetBool ("RHS"); 
		Aiming = anim.GetBool ("Aim");
		Aggressive = anim.GetBool ("Aggressive");
		Firing = anim.GetBool ("Fire");
		Vaulting = anim.GetBool ("Vault");
		Climbing = anim.GetBool ("Climb");
		GetUp = anim.GetBool ("GetUp");
		InCover = anim.GetBool ("InCover");
		Fighting = anim.GetBool ("Melee");
		Taunting = anim.GetBool ("Taunt");
	}

	public void JumpManager()
	{

		// Sprinting picks the larger jump force; nothing in this method applies jumpForce.
		if (Sprint) {
			jumpForce = jumpForceDouble;
		} else {

			jumpForce = jumpForceNormal;	
		}


		Vector3 velocity = Vector3.zero;
		// Gravity
		if (controller.isGrounded) {
			// A small downward push each grounded frame keeps the controller touching the ground:
			// gravity 14 at deltaTime 0.02 gives -0.28.
			verticalVelocity = -gravity * Time.deltaTime;
		} else {
			// In the air the speed keeps growing, reaching about -14 after one second.
			verticalVelocity -= (gravity * Time.deltaTime);
		}
			     
		velocity.y = verticalVelocity;	

		// Movement is skipped while ParkourState is nonzero, leaving the parkour animation to
		// place the character.
		if (anim.GetFloat ("ParkourState") == 0) {
			controller.Move (velocity * Time.deltaTime); 
		}
	}

	void ParkourStates ()
	{
		GetUp = PD_S.PDense; // Get Up anim sets to the same as "PDense".

		// This checks that the current 'StateTime' is less a certain value. The value represents a percentage of time.
		if (anim.GetFloat ("ParkourState") < m_VaultMatchTargetStart) {
			if (PD_S.PLow && !PD_S.PHigh) { // Check the bools from the "ParkourDetecter" script to see if vault is ready to go.

				m_Target = PD_S.VaultHit.point; // Update the IK from the "PD_S.VaultHit".
				// Target height is collider half-height plus object y plus 0.1: extents 0.5 at y 1
				// gives 1.6.
				m_Target.y = PD_S.VaultHit.collider.bounds.extents.y + PD_S.VaultHit.transform.position.y + 0.1f;

				Vaulting = true;
				Climbing = false;
			}
			// PHigh without PLow matches none of these checks, leaving both flags as they were.
			if (PD_S.PLow && PD_S.PHigh) { // Same for the climb.
				m_Target = PD_S.ClimbHit.point;
				m_Target.y = PD_S.ClimbHit.collider.bounds.extents.y + PD_S.ClimbHit.transform.position.y + 0.1f;

				Vaulting = false;
				Climbing = true;
			}
			if (!PD_S.PLow && !PD_S.PHigh) { // Just a security measure to make sure none is set to true when they are not needed.
				Vaulting = false;
				Climbing = false;
			}
		} else {
			Vaulting = false;
			Climbing = false;
		} 
	}

	void ProcessMatchTarget()
	{if (anim.IsInTransition (0)) { // Had to put this just in case when starting the game.
			return;
		}

		stateInfo = anim.GetCurrentAnimatorStateInfo (0); // This is where we get the information of the current state.

		// These are a series of checks for the current state and then we use matchtarget to update it.
		if (stateInfo.IsName("Vault1")) { 
			// Only position is matched (rotation weight 0), moving the left hand to m_Target
			// between 5% and 20% of the clip.
			anim.MatchTarget (m_Target, default(Quaternion), AvatarTarget.LeftHand, new MatchTargetWeightMask (Vector3.one, 0f), m_VaultMatchTargetStart, m_VaultMatchTargetStop);
		}
			
		if (stateInfo.IsName("GetUp")) {
			anim.MatchTarget (m_Target, default(Quaternion), AvatarTarget.LeftHand, new MatchTargetWeightMask (Vector3.one, 0f), m_VaultMatchTargetStart, m_VaultMatchTargetStop);
		}

		if (stateInfo.IsName ("Climb")) {
			anim.MatchTarget (m_Target, default(Quaternion), AvatarTarget.LeftHand, new MatchTargetWeightMask (Vector3.one, 0f), m_ClimbMatchTargetStart, m_ClimbMatchTargetStop);
		}

	}

	public void Pick () {
		// anim is set in Start, so a Pick before then does nothing.
		if (anim) {
			anim.SetTrigger ("Pick");
		}
	}
}
