/*
 * Moves a friendly NavMeshAgent through a serialized list of routes, driven by
 * GameController.WaveIndex while the component is enabled. Each wave index picks a route. The
 * Movement coroutine sets the destination and switches to the route's move animation. It then
 * waits until the agent is within stopping distance plus 0.2, stops it and applies the route's
 * wait pose. ApplyAnimation writes the animator parameters and the agent speed together. Once
 * TakeDamage brings Health to zero or below, the friend plays Die and ignores later waves.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;



namespace Belderix.Mission { 
	public class PlayerFriend : MonoBehaviour {

		public enum MovementType { Walk, Run, Crouch };
		public enum WaitType { Idle, Cover, Crouch };
		[System.Serializable]
		public class Route {
			[SerializeField]
			private string name;
			public Transform target;
			public MovementType movementType;
			public WaitType waitType;
		}


		[SerializeField]
		private float moveSpeed = 2f;
		
		[SerializeField]
		private System.Collections.Generic.List<Route> routes;

		private Animator anim;
		private NavMeshAgent agent;
		private Outline[] outLines;
		private int routeIndex = 0;
		private Route currentRoute;
		private float horizontalSpeed=0;
		private bool IsCover;
		private bool IsCrouch;

		[Header("........Health......")]
		[Space(2)]
		[SerializeField]
		private float Health=100f;

		[SerializeField][Header("........Canvas......")][Space(2)]
		Transform _Canvas;
		Transform mainPlayer;
		Transform targetPoint;
		float tempDistance;

		// Use this for initialization
		void Awake() {
			agent = GetComponent<NavMeshAgent>();
			anim = GetComponent<Animator>();
			outLines = GetComponentsInChildren<Outline>();
			// Holds the last route's target, or null when there are no routes.
			targetPoint = routes.Count > 0 ? routes[routes.Count - 1].target : null;

			// GameController.Instance and its mainPlayer must already exist when this Awake runs.
			mainPlayer = GameController.Instance.mainPlayer.transform;



		}

		private void OnEnable() {
			GameController.WaveIndex += NextWay;
		}
		private void OnDisable() {
			GameController.WaveIndex -= NextWay;
		}

		public void NextWay(int index) {
			// The wave index sets the route directly, so wave 3 runs routes[3] and leaves
			// routeIndex at 4.
			routeIndex = index;
			NextWay();
		}
        public void NextWay() {
			// Waves beyond the last route are ignored, and so are all waves once the friend is dead,
			// so the friend stays where it is.
			if (routeIndex>=routes.Count || Health <= 0) {
				return;
			}
			currentRoute = routes[routeIndex];
			// Cancels any walk still in progress, so a new wave redirects the friend mid-route.
			StopAllCoroutines();
			StartCoroutine(Movement());
			// Incremented after starting, so a parameterless NextWay call moves on to the
			// following route.
			routeIndex++;
		}
		private void DestroyOutLines() {
			for (int i = 0; i < outLines.Length; i++) {
				if (outLines[i] != null) {
					Destroy(outLines[i]);
				}
			}
		}
		IEnumerator Movement() {
			agent.isStopped = false;
			agent.SetDestination(currentRoute.target.position);
			// Gives the agent a moment to compute its path before remainingDistance is polled.
			yield return new WaitForSeconds(.1f);
			SetMoveAnimation();
			yield return new WaitUntil(()=>IsAgentReach());
			agent.isStopped = true;
			SetWaitAnimation();
			StopCoroutine(Movement());
		}
		bool IsAgentReach() {
			// With a stoppingDistance of 1, arrival counts once fewer than 1.2 units remain. While
			// still walking, the canvas is turned toward the player every frame.
			if (agent.remainingDistance < (agent.stoppingDistance)+0.2f) {
				return true;
			} else {
				FaceCanvasToPlayer();
				return false;
			}
		}
		void SetMoveAnimation() {
			IsCover = false;
			// Run gives 2 and Walk or Crouch give 1; with moveSpeed 2, that is an agent speed of 4
			// or 2.
			horizontalSpeed = currentRoute.movementType == MovementType.Run ? 2 : 1;
			IsCrouch = currentRoute.movementType == MovementType.Crouch ? true : false;
			ApplyAnimation();
		}
		void SetWaitAnimation() {
			// A speed of zero also sets the agent speed to zero in ApplyAnimation.
			horizontalSpeed = 0;
			IsCrouch = currentRoute.waitType == WaitType.Crouch ? true : false;
			IsCover = currentRoute.waitType == WaitType.Cover ? true : false;
			ApplyAnimation();
		}
		void ApplyAnimation() {
			anim.SetFloat("Horizontal", horizontalSpeed);
			anim.SetBool("Crouch", IsCrouch);
			anim.SetBool("Cover", IsCover);
			agent.speed = horizontalSpeed * moveSpeed;
		}

		public void TakeDamage(float damage) {
			// Damage after death is ignored, so Die is triggered only once.
			if (Health > 0) {
				Health -= damage;
				if (Health <= 0) {
					anim.SetTrigger("Die");
					agent.isStopped = true;
					agent.speed = 0;
				}
			}
		}

		void FaceCanvasToPlayer() {
        if (mainPlayer!=null) {
				_Canvas.transform.LookAt(mainPlayer);
            }
        }



    }
}
