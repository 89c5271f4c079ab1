// Stand-in for the Unity engine's UnityEngine.Canvas (screen-space overlay, scale factor 1).
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay = 0,
        ScreenSpaceCamera = 1,
        WorldSpace = 2
    }

    public sealed partial class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
        public int sortingOrder { get; set; }
        public bool isRootCanvas => transform.parent == null || transform.parent.GetComponentInParent<Canvas>() == null;
    }
}
