using Belderix;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Enemy AI: walks its waypoints (the children of waypointParent, in order) with its NavMeshAgent.
/// With a target (set by AISight) it stops, turns to it, aims and fires at the target's Health at
/// fireRate. AIAnimStates copies the movement values and modes to the model's Animator. At death it
/// stops and reports the kill to the mission.
/// </summary>
[RequireComponent(typeof(NavMeshAgent))]
public class TDKAI_Brain : MonoBehaviour
{
	public GameObject Player;		// The model that holds the AI's Animator.
	public Transform Target;
	public Transform waypoint;
	public Transform waypointParent;

	public bool hasTarget;

	public float instantaneousSpeed;
	public float Turn;				// Degrees turned this frame.
	public float Angle;				// Signed angle from the facing to the target or waypoint, left negative.
	public float AngleY;			// Up/down angle to the target.

	public bool aimMode;
	public bool fireMode;
	public bool crouchMode;

	[SerializeField] private float damage = 10f;
	[SerializeField] private float fireRate = 0.5f;	// Seconds between two shots.
	[SerializeField] private float turnSpeed = 5f;
	[SerializeField] private float fireAngle = 10f;	// Fires only when facing the target within this angle.

	NavMeshAgent agent;
	Health health;
	int waypointIndex;
	float nextFire;
	Vector3 lastPosition;
	float lastYaw;
	bool reported;

	void Start()
	{
		agent = GetComponent<NavMeshAgent>();
		health = GetComponent<Health>();
		lastPosition = transform.position;
		lastYaw = transform.eulerAngles.y;
	}

	void Update()
	{
		if (!health.alive)
		{
			agent.isStopped = true;
			aimMode = false;
			fireMode = false;
			if (!reported)
			{
				reported = true;
				if (GameController.Instance.missionHandler) GameController.Instance.missionHandler.EnemyKilled();
			}
		}
		else if (hasTarget && Target != null)
		{
			agent.isStopped = true;
			Engage();
		}
		else
		{
			aimMode = false;
			fireMode = false;
			Patrol();
		}

		instantaneousSpeed = Vector3.Distance(transform.position, lastPosition) / Time.deltaTime;
		lastPosition = transform.position;
		Turn = Mathf.DeltaAngle(lastYaw, transform.eulerAngles.y);
		lastYaw = transform.eulerAngles.y;
	}

	void Patrol()
	{
		if (waypoint == null)
		{
			Angle = 0;
			return;
		}
		agent.isStopped = false;
		agent.SetDestination(waypoint.position);
		Angle = SignedAngle(waypoint.position - transform.position);
		AngleY = 0;
		if (agent.remainingDistance <= agent.stoppingDistance + 0.1f)
		{
			SetWayPoint();
		}
	}

	void Engage()
	{
		Vector3 to = Target.position - transform.position;
		Vector3 flat = new Vector3(to.x, 0f, to.z);
		if (flat.sqrMagnitude > 0f)
		{
			transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.LookRotation(flat), Time.deltaTime * turnSpeed);
		}
		Angle = SignedAngle(to);
		AngleY = Mathf.Atan2(to.y, flat.magnitude) * Mathf.Rad2Deg;
		aimMode = true;

		Health targetHealth = Target.GetComponentInParent<Health>();
		fireMode = targetHealth != null && targetHealth.alive && Mathf.Abs(Angle) <= fireAngle;
		if (fireMode && Time.time >= nextFire)
		{
			nextFire = Time.time + fireRate;
			targetHealth.Takedamage(damage);
		}
	}

	float SignedAngle(Vector3 direction)
	{
		direction.y = 0f;
		float angle = Vector3.Angle(transform.forward, direction);
		return Vector3.Cross(transform.forward, direction).y < 0 ? -angle : angle;
	}

	/// <summary>
	/// Moves on to the next child of waypointParent, back to the first after the last.
	/// </summary>
	public void SetWayPoint()
	{
		if (waypointParent == null || waypointParent.childCount == 0)
		{
			waypoint = null;
			return;
		}
		waypointIndex = (waypointIndex + 1) % waypointParent.childCount;
		waypoint = waypointParent.GetChild(waypointIndex);
	}

	public void SetWaypointIndex(int index)
	{
		waypointIndex = index;
	}
}
