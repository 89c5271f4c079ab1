// Stand-in for the Unity engine's UnityEngine.Camera (perspective projection math, no rendering).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public float aspect => (float)Screen.width / Screen.height;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (var camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera")) return camera;
                }
                return null;
            }
        }

        private float tanHalfFov => Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Viewport (0..1) x and y; z is the distance along the camera's forward.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float depth = Mathf.Abs(local.z) < 1e-7f ? (local.z < 0f ? -1e-7f : 1e-7f) : local.z;
            float x = local.x / (depth * tanHalfFov * aspect);
            float y = local.y / (depth * tanHalfFov);
            return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
        }

        // A ray through the screen position; only its direction is known.
        public Ray ScreenPointToRay(Vector3 position)
        {
            float x = position.x / Screen.width * 2f - 1f, y = position.y / Screen.height * 2f - 1f;
            Vector3 d = new Vector3(x * tanHalfFov * aspect, y * tanHalfFov, 1f);
            return new Ray(transform.rotation * d);
        }
    }
}
