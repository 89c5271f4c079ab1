// Stand-in for the Unity engine's UnityEngine.Collision and ContactPoint (what OnCollisionEnter receives).
namespace UnityEngine
{
    public partial struct ContactPoint
    {
        internal Vector3 m_Point;
        internal Vector3 m_Normal;
        internal Collider m_ThisCollider;
        internal Collider m_OtherCollider;

        public Vector3 point { get { return m_Point; } }
        public Vector3 normal { get { return m_Normal; } }
        public Collider thisCollider { get { return m_ThisCollider; } }
        public Collider otherCollider { get { return m_OtherCollider; } }
        public float separation { get { return 0f; } }
    }

    public partial class Collision
    {
        internal Collider m_Collider;
        internal Rigidbody m_Rigidbody;
        internal GameObject m_GameObject;
        internal ContactPoint[] m_Contacts = new ContactPoint[0];
        internal Vector3 m_RelativeVelocity;
        internal Vector3 m_Impulse;

        /// <summary>
        /// The object hit: the collider's object, or the other body's object when the other side has no collider.
        /// </summary>
        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject != null ? m_GameObject.transform : null; } }
        public Collider collider { get { return m_Collider; } }
        public Rigidbody rigidbody { get { return m_Rigidbody; } }
        public ContactPoint[] contacts { get { return m_Contacts; } }
        public int contactCount { get { return m_Contacts.Length; } }
        public Vector3 relativeVelocity { get { return m_RelativeVelocity; } }
        public Vector3 impulse { get { return m_Impulse; } }

        public ContactPoint GetContact(int index)
        {
            return m_Contacts[index];
        }
    }
}
