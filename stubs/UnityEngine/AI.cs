// Engine stand-in: UnityEngine.AI. A NavMeshAgent moves its transform straight toward its
// destination at speed each frame (no navigation mesh), stopping within stoppingDistance.
namespace UnityEngine.AI
{
    public sealed class NavMeshAgent : Behaviour
    {
        Vector3 destination;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool isStopped { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool hasPath { get; private set; }
        /// <summary>
        /// Straight-line distance here, where Unity measures along the computed path.
        /// </summary>
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            // Always true here; Unity returns false when the request fails.
            return true;
        }

        internal void Move(float dt)
        {
            if (!hasPath || isStopped) return;
            var to = destination - transform.position;
            if (to.magnitude <= stoppingDistance) return;
            float step = Mathf.Min(speed * dt, to.magnitude - stoppingDistance);
            if (updateRotation && to.sqrMagnitude > 0f) transform.rotation = Quaternion.LookRotation(new Vector3(to.x, 0f, to.z).sqrMagnitude > 0f ? new Vector3(to.x, 0f, to.z) : to);
            transform.position += to.normalized * step;
        }
    }

    public sealed class NavMeshObstacle : Behaviour { }
}
