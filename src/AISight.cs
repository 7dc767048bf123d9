/*
 * Tracks a single object tagged Player through this object's trigger sphere and reports it to the
 * brain: entering sets the brain's target and, if empty, its waypoint; leaving clears the sight
 * flags and may restore patrol. Update mirrors AllowShoot into the brain's hasTarget each frame.
 */
using UnityEngine;

public class AISight : MonoBehaviour {
	
	public float fieldOfView = 110f;
	public float waitingTime = 10f;
	public bool playerInSight;
	public bool Alerted;
	public bool AllowShoot;
	
	Vector3 previousSighting;
	Vector3 personalLastSighting;
	public UnityEngine.AI.NavMeshAgent nav;
	public Transform Actor;
	
	public TDKAI_Brain TDK_BMain;
	
	SphereCollider col;
	GameObject player;
	Health otherHealth;
	
	
	void Start ()
	{
		col = GetComponent<SphereCollider> ();
	}
	
	
	void Update ()
	{

		TDK_BMain.hasTarget = AllowShoot;

	}
	
	void LoseSight (){
		TDK_BMain.Target = null;
		AllowShoot = false;
	}
	
	void LosePlayer ()
	{

		AllowShoot = false;
		
		playerInSight = false;

		Alerted = false;

		// Patrol resumes when no waypoint is left or the waypoint was the lost player.
		if (TDK_BMain.waypoint == null || TDK_BMain.waypoint.gameObject == player) {
			TDK_BMain.SetWayPoint();
		}

		player = null;

	}
	
	void OnTriggerStay (Collider other)
	{
	
	}

	void FollowPlayer(Collider other){

		player = other.gameObject;
		
		Alerted = true;

		AllowShoot = true;

		playerInSight = true;
		
		personalLastSighting = player.transform.position;
		
		if (TDK_BMain.waypoint == null) {
			TDK_BMain.waypoint = player.transform;
		}

		if (TDK_BMain.Target == null) {
			TDK_BMain.Target = player.transform;
		}

	}
	
	void OnTriggerExit(Collider other){
		// Exits by other colliders are ignored, so only the followed player's departure resets
		// state.
		if (other.gameObject == player) {
			LosePlayer();
		}
	}
	
	void OnTriggerEnter(Collider other){
		
		// Only one player is followed at a time; later arrivals are ignored until the current one
		// leaves.
		if (player == null && other.tag.Equals ("Player")) {
	
			FollowPlayer(other);
		
		}
		
	}
	
}
