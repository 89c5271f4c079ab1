/*
 * Holds a gizmo color and lazily caches the Camera that RequireComponent guarantees sits on the
 * same object.
 */
using UnityEngine;

namespace Behaviours {
  [RequireComponent(typeof(Camera))]
  public class PermanentCameraGizmo : MonoBehaviour {
    private Camera cam;
    /// <summary>
    /// The first call fetches the Camera and later calls reuse the cached reference.
    /// </summary>
    public Camera GetCamera() {
      if (cam == null) {
        cam = GetComponent<Camera>();
      }
      return cam;
    }
    public Color color = Color.white;
  }
}
