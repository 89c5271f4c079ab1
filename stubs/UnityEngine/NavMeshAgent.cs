// Stand-in for the Unity engine's UnityEngine.AI.NavMeshAgent, kept in UnityEngine as the game names it: walks straight at its destination, no navigation mesh.
namespace UnityEngine
{
    public partial class NavMeshAgent : Behaviour
    {
        [SerializeField] private float m_Speed = 3.5f;
        [SerializeField] private float m_StoppingDistance;
        [SerializeField] private bool m_UpdatePosition = true;
        [SerializeField] private bool m_UpdateRotation = true;

        private Vector3 m_Destination;
        private bool m_HasPath;
        private bool m_IsStopped;
        private Vector3 m_Velocity;

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public float stoppingDistance { get { return m_StoppingDistance; } set { m_StoppingDistance = value; } }
        public bool updatePosition { get { return m_UpdatePosition; } set { m_UpdatePosition = value; } }
        public bool updateRotation { get { return m_UpdateRotation; } set { m_UpdateRotation = value; } }
        public bool isStopped { get { return m_IsStopped; } set { m_IsStopped = value; } }
        public bool pathPending { get { return false; } }
        public bool hasPath { get { return m_HasPath; } }
        public bool isOnNavMesh { get { return true; } }
        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 nextPosition { get { return transform.position; } set { transform.position = value; } }

        public Vector3 destination
        {
            get { return m_HasPath ? m_Destination : transform.position; }
            set { SetDestination(value); }
        }

        public float remainingDistance
        {
            get { return m_HasPath ? Vector3.Distance(transform.position, m_Destination) : 0f; }
        }

        public bool SetDestination(Vector3 target)
        {
            m_Destination = target;
            m_HasPath = true;
            return true;
        }

        public void ResetPath()
        {
            m_HasPath = false;
            m_Velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            return true;
        }

        public void Stop() { m_IsStopped = true; }
        public void Resume() { m_IsStopped = false; }

        internal override void EngineUpdate()
        {
            m_Velocity = Vector3.zero;
            if (!m_HasPath || m_IsStopped) return;
            Vector3 position = transform.position;
            Vector3 toTarget = m_Destination - position;
            float distance = toTarget.magnitude;
            if (distance <= m_StoppingDistance || distance <= 0f) return;
            float step = Mathf.Min(m_Speed * Time.deltaTime, distance - m_StoppingDistance);
            Vector3 direction = toTarget / distance;
            m_Velocity = direction * m_Speed;
            if (m_UpdatePosition) transform.position = position + direction * step;
            Vector3 flat = new Vector3(direction.x, 0f, direction.z);
            if (m_UpdateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
