// Stand-in for the Unity engine's UnityEngine.AI.NavMeshAgent, kept in UnityEngine as the game names it: walks straight at its destination, no navigation mesh.
namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;

        private Vector3 destination;
        private bool hasPath;

        /// <summary>
        /// This stub always reports false, unlike Unity's agent, which reports true while a path is
        /// still being computed.
        /// </summary>
        public bool pathPending => false;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, destination) : 0f;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            hasPath = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            if (!hasPath) return;
            Vector3 position = transform.position;
            Vector3 toTarget = destination - position;
            float distance = toTarget.magnitude;
            if (distance <= 0f) return;
            Vector3 direction = toTarget / distance;
            transform.position = position + direction * Mathf.Min(speed * Time.deltaTime, distance);
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
