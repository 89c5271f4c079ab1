// Stand-in for the Unity engine's UnityEngine.Rigidbody, ForceMode, Collision and ContactPoint (point-mass bodies that sweep into colliders).
namespace UnityEngine
{
    /// <summary>
    /// Unity's ForceMode also has VelocityChange, which this enum lacks.
    /// </summary>
    public enum ForceMode
    {
        Force = 0,
        Acceleration = 5,
        Impulse = 1
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    // What OnCollisionEnter receives: the collider hit, its object and the first contact.
    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public ContactPoint[] contacts { get; internal set; }
    }

    public class Rigidbody : Component
    {
        // Kept this far in front of a surface after a contact, so the next sweep starts outside it.
        private const float ContactOffset = 0.001f;
        private const float AngularDrag = 0.05f;
        private const float MaxAngularVelocity = 7f;

        public float mass = 1f;

        private Vector3 m_Velocity;
        private Vector3 m_AngularVelocity;
        private Vector3 pendingVelocityChange;
        private Vector3 pendingAcceleration;
        private Vector3 pendingAngularVelocityChange;
        private Collider touching;

        public Vector3 velocity { get => m_Velocity; set => m_Velocity = value; }
        public Vector3 angularVelocity { get => m_AngularVelocity; set => m_AngularVelocity = value; }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            if (mode == ForceMode.Impulse) pendingVelocityChange += force / mass;
            else pendingAcceleration += mode == ForceMode.Force ? force / mass : force;
        }

        // The force plus the torque it makes about the body's position (unit inertia per unit of mass).
        public void AddForceAtPosition(Vector3 force, Vector3 position, ForceMode mode = ForceMode.Force)
        {
            AddForce(force, mode);
            Vector3 torque = Vector3.Cross(position - transform.position, force);
            float dt = Time.fixedDeltaTime;
            if (mode == ForceMode.Impulse) pendingAngularVelocityChange += torque / mass;
            else pendingAngularVelocityChange += mode == ForceMode.Force ? torque / mass * dt : torque * dt;
        }

        internal override void EngineFixedUpdate()
        {
            float dt = Time.fixedDeltaTime;
            // Gravity is always added here, while Unity skips it when useGravity is off or the
            // body is kinematic, and this class has neither setting.
            m_Velocity += pendingVelocityChange + (pendingAcceleration + Physics.gravity) * dt;
            m_AngularVelocity += pendingAngularVelocityChange;
            m_AngularVelocity *= Mathf.Clamp01(1f - AngularDrag * dt);
            if (m_AngularVelocity.magnitude > MaxAngularVelocity) m_AngularVelocity = m_AngularVelocity.normalized * MaxAngularVelocity;
            pendingVelocityChange = pendingAcceleration = pendingAngularVelocityChange = Vector3.zero;

            if (m_AngularVelocity != Vector3.zero)
            {
                float degrees = m_AngularVelocity.magnitude * Mathf.Rad2Deg * dt;
                transform.rotation = Quaternion.AngleAxis(degrees, m_AngularVelocity.normalized) * transform.rotation;
            }

            Vector3 from = transform.position;
            Vector3 step = m_Velocity * dt;
            float length = step.magnitude;
            if (length <= 0f) return;

            if (!Physics.Cast(from, step / length, length, ~0, transform, out RaycastHit hit))
            {
                transform.position = from + step;
                touching = null;
                return;
            }

            transform.position = hit.point + hit.normal * ContactOffset;
            float into = Vector3.Dot(m_Velocity, hit.normal);
            // Only the part of the velocity that points into the surface is removed, so the body
            // slides on with no friction or bounce, while Unity's default physics material has
            // friction that slows the slide.
            if (into < 0f) m_Velocity -= hit.normal * into;

            bool isNew = touching != hit.collider;
            touching = hit.collider;
            // Only OnCollisionEnter is sent, and only when the collider touched differs from the
            // one touched on the last step, while Unity also sends OnCollisionStay and
            // OnCollisionExit.
            if (isNew) SendCollisions(hit);
        }

        // OnCollisionEnter to this body's object, then to the object hit and to the other body's object.
        private void SendCollisions(RaycastHit hit)
        {
            GameObject other = hit.collider.gameObject;
            Rigidbody otherBody = hit.collider.attachedRigidbody;
            var mine = new Collision { collider = hit.collider, gameObject = other, contacts = new[] { new ContactPoint { point = hit.point, normal = hit.normal } } };
            var theirs = new Collision { collider = GetComponent<Collider>(), gameObject = gameObject, contacts = new[] { new ContactPoint { point = hit.point, normal = hit.normal * -1f } } };
            gameObject.SendMessage("OnCollisionEnter", mine, SendMessageOptions.DontRequireReceiver);
            if (other != gameObject) other.SendMessage("OnCollisionEnter", theirs, SendMessageOptions.DontRequireReceiver);
            if (otherBody != null && otherBody.gameObject != gameObject && otherBody.gameObject != other)
            {
                otherBody.gameObject.SendMessage("OnCollisionEnter", theirs, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
