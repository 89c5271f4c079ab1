// Stand-in for the Unity engine's UnityEngine.Rigidbody and ForceMode (point-mass bodies that sweep into colliders).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1,
        VelocityChange = 2
    }

    public partial class Rigidbody : Component
    {
        // Kept this far in front of a surface after a contact, so the next sweep starts outside it.
        private const float ContactOffset = 0.001f;

        [SerializeField] private float m_Mass = 1f;
        [SerializeField] private float m_Drag;
        [SerializeField] private float m_AngularDrag = 0.05f;
        [SerializeField] private bool m_UseGravity = true;
        [SerializeField] private bool m_IsKinematic;
        [SerializeField] private bool m_FreezeRotation;

        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;
        private Vector3 pendingVelocityChange;
        private Vector3 pendingAcceleration;
        private Vector3 pendingAngularVelocityChange;
        private HashSet<Collider> touching = new HashSet<Collider>();

        public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(value, 1e-7f); } }
        public float drag { get { return m_Drag; } set { m_Drag = value; } }
        public float angularDrag { get { return m_AngularDrag; } set { m_AngularDrag = value; } }
        public bool useGravity { get { return m_UseGravity; } set { m_UseGravity = value; } }
        public bool isKinematic { get { return m_IsKinematic; } set { m_IsKinematic = value; } }
        public bool freezeRotation { get { return m_FreezeRotation; } set { m_FreezeRotation = value; } }
        public float maxAngularVelocity = 7f;

        public Vector3 velocity { get { return m_Velocity; } set { m_Velocity = value; } }
        public Vector3 angularVelocity { get { return m_AngularVelocity; } set { m_AngularVelocity = value; } }

        public Vector3 position { get { return transform.position; } set { transform.position = value; } }
        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
        public Vector3 worldCenterOfMass { get { return transform.position; } }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }

        public void MoveRotation(Quaternion rot)
        {
            transform.rotation = rot;
        }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            switch (mode)
            {
                case ForceMode.Force: pendingAcceleration += force / m_Mass; break;
                case ForceMode.Acceleration: pendingAcceleration += force; break;
                case ForceMode.Impulse: pendingVelocityChange += force / m_Mass; break;
                case ForceMode.VelocityChange: pendingVelocityChange += force; break;
            }
        }

        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force)
        {
            AddForce(new Vector3(x, y, z), mode);
        }

        /// <summary>
        /// The force plus the torque it makes about the body's position (unit inertia per unit of mass).
        /// </summary>
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            AddTorque(Vector3.Cross(position - worldCenterOfMass, force), mode);
        }

        public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            float dt = Time.fixedDeltaTime;
            switch (mode)
            {
                case ForceMode.Force: pendingAngularVelocityChange += torque / m_Mass * dt; break;
                case ForceMode.Acceleration: pendingAngularVelocityChange += torque * dt; break;
                case ForceMode.Impulse: pendingAngularVelocityChange += torque / m_Mass; break;
                case ForceMode.VelocityChange: pendingAngularVelocityChange += torque; break;
            }
        }

        public void Sleep() { m_Velocity = Vector3.zero; m_AngularVelocity = Vector3.zero; }
        public void WakeUp() { }

        internal override void EngineFixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            if (m_IsKinematic)
            {
                pendingVelocityChange = pendingAcceleration = pendingAngularVelocityChange = Vector3.zero;
                return;
            }

            Vector3 acceleration = pendingAcceleration + (m_UseGravity ? Physics.gravity : Vector3.zero);
            m_Velocity += pendingVelocityChange + acceleration * dt;
            m_Velocity *= Mathf.Clamp01(1f - m_Drag * dt);
            m_AngularVelocity += pendingAngularVelocityChange;
            m_AngularVelocity *= Mathf.Clamp01(1f - m_AngularDrag * dt);
            if (m_AngularVelocity.magnitude > maxAngularVelocity)
            {
                m_AngularVelocity = m_AngularVelocity.normalized * maxAngularVelocity;
            }
            pendingVelocityChange = pendingAcceleration = pendingAngularVelocityChange = Vector3.zero;

            if (!m_FreezeRotation && m_AngularVelocity != Vector3.zero)
            {
                float degrees = m_AngularVelocity.magnitude * Mathf.Rad2Deg * dt;
                transform.rotation = Quaternion.AngleAxis(degrees, m_AngularVelocity.normalized) * transform.rotation;
            }

            Vector3 from = transform.position;
            Vector3 step = m_Velocity * dt;
            float length = step.magnitude;
            if (length <= 0f) return;

            RaycastHit hit;
            if (!Physics.Cast(from, step / length, length, Physics.AllLayers, false, transform, out hit))
            {
                transform.position = from + step;
                touching.Clear();
                return;
            }

            transform.position = hit.point + hit.normal * ContactOffset;
            Vector3 velocityBefore = m_Velocity;
            float into = Vector3.Dot(m_Velocity, hit.normal);
            if (into < 0f) m_Velocity -= hit.normal * into;

            bool isNew = !touching.Contains(hit.collider);
            touching.Clear();
            touching.Add(hit.collider);
            if (isNew)
            {
                SendCollisions(hit, velocityBefore);
            }
        }

        private void SendCollisions(RaycastHit hit, Vector3 velocityBefore)
        {
            Collider other = hit.collider;
            Rigidbody otherBody = other.attachedRigidbody;
            Vector3 otherVelocity = otherBody != null ? otherBody.velocity : Vector3.zero;
            Collider own = GetComponent<Collider>();

            var mine = new Collision
            {
                m_Collider = other,
                m_Rigidbody = otherBody,
                m_GameObject = other.gameObject,
                m_RelativeVelocity = otherVelocity - velocityBefore,
                m_Impulse = (m_Velocity - velocityBefore) * m_Mass,
                m_Contacts = new[] { new ContactPoint { m_Point = hit.point, m_Normal = hit.normal, m_ThisCollider = own, m_OtherCollider = other } }
            };
            var theirs = new Collision
            {
                m_Collider = own,
                m_Rigidbody = this,
                m_GameObject = gameObject,
                m_RelativeVelocity = velocityBefore - otherVelocity,
                m_Impulse = mine.m_Impulse * -1f,
                m_Contacts = new[] { new ContactPoint { m_Point = hit.point, m_Normal = hit.normal * -1f, m_ThisCollider = other, m_OtherCollider = own } }
            };

            GameObject self = gameObject;
            self.SendMessage("OnCollisionEnter", mine, SendMessageOptions.DontRequireReceiver);
            if (other != null && other.gameObject != self)
            {
                other.gameObject.SendMessage("OnCollisionEnter", theirs, SendMessageOptions.DontRequireReceiver);
            }
            if (otherBody != null && otherBody.gameObject != self && otherBody.gameObject != other.gameObject)
            {
                otherBody.gameObject.SendMessage("OnCollisionEnter", theirs, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
