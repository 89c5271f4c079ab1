// Stand-in for the Unity engine's UnityEngine.Camera (perspective and orthographic projection math, no rendering).
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Camera : Behaviour
    {
        [SerializeField] private float m_FieldOfView = 60f;
        [SerializeField] private float m_NearClipPlane = 0.3f;
        [SerializeField] private float m_FarClipPlane = 1000f;
        [SerializeField] private bool m_Orthographic;
        [SerializeField] private float m_OrthographicSize = 5f;
        [SerializeField] private float m_Aspect = -1f;
        [SerializeField] private float m_Depth;
        [SerializeField] private int m_CullingMask = -1;
        [SerializeField] private Color m_BackgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);

        public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
        public float nearClipPlane { get { return m_NearClipPlane; } set { m_NearClipPlane = value; } }
        public float farClipPlane { get { return m_FarClipPlane; } set { m_FarClipPlane = value; } }
        public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
        public float depth { get { return m_Depth; } set { m_Depth = value; } }
        public int cullingMask { get { return m_CullingMask; } set { m_CullingMask = value; } }
        public Color backgroundColor { get { return m_BackgroundColor; } set { m_BackgroundColor = value; } }

        /// <summary>
        /// Screen width over height unless set (ResetAspect goes back to that).
        /// </summary>
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; }
            set { m_Aspect = value; }
        }

        public void ResetAspect() { m_Aspect = -1f; }

        public int pixelWidth { get { return Screen.width; } }
        public int pixelHeight { get { return Screen.height; } }

        /// <summary>
        /// The first enabled camera tagged "MainCamera" on an active object.
        /// </summary>
        public static Camera main
        {
            get
            {
                foreach (var camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get
            {
                var cameras = new List<Camera>();
                foreach (var camera in Object.FindObjectsOfType<Camera>())
                {
                    if (camera != null && camera.enabled && camera.gameObject.activeInHierarchy) cameras.Add(camera);
                }
                return cameras.ToArray();
            }
        }

        public static int allCamerasCount { get { return allCameras.Length; } }

        private float tanHalfFov { get { return Mathf.Tan(m_FieldOfView * 0.5f * Mathf.Deg2Rad); } }

        /// <summary>
        /// Viewport (0..1) x and y; z is the distance along the camera's forward.
        /// </summary>
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float x, y;
            if (m_Orthographic)
            {
                x = local.x / (m_OrthographicSize * aspect);
                y = local.y / m_OrthographicSize;
            }
            else
            {
                float depth = Mathf.Abs(local.z) < 1e-7f ? (local.z < 0f ? -1e-7f : 1e-7f) : local.z;
                x = local.x / (depth * tanHalfFov * aspect);
                y = local.y / (depth * tanHalfFov);
            }
            return new Vector3(x * 0.5f + 0.5f, y * 0.5f + 0.5f, local.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return ViewportToScreenPoint(WorldToViewportPoint(position));
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x * pixelWidth, position.y * pixelHeight, position.z);
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            return new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z);
        }

        /// <summary>
        /// The camera-space point through the viewport position, at depth 1 (perspective) or 0 (orthographic).
        /// </summary>
        private Vector3 ViewportDirection(Vector3 viewport)
        {
            float x = viewport.x * 2f - 1f, y = viewport.y * 2f - 1f;
            if (m_Orthographic) return new Vector3(x * m_OrthographicSize * aspect, y * m_OrthographicSize, 0f);
            return new Vector3(x * tanHalfFov * aspect, y * tanHalfFov, 1f);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            Vector3 d = ViewportDirection(position);
            Vector3 local = m_Orthographic ? new Vector3(d.x, d.y, position.z) : d * position.z;
            return transform.position + transform.rotation * local;
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(ScreenToViewportPoint(position));
        }

        /// <summary>
        /// A ray from the near plane through the viewport position.
        /// </summary>
        public Ray ViewportPointToRay(Vector3 position)
        {
            Vector3 d = ViewportDirection(position);
            Quaternion rot = transform.rotation;
            if (m_Orthographic)
            {
                return new Ray(transform.position + rot * new Vector3(d.x, d.y, m_NearClipPlane), rot * Vector3.forward);
            }
            return new Ray(transform.position + rot * (d * m_NearClipPlane), rot * d);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return ViewportPointToRay(ScreenToViewportPoint(position));
        }
    }
}
