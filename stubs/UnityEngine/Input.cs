// Stand-in for the Unity engine's UnityEngine.Input (mouse fed by the host through Engine.SetMouse) and UnityEngine.Screen.
namespace UnityEngine
{
    public static partial class Input
    {
        public static Vector3 mousePosition => new Vector3(Engine.mousePosition.x, Engine.mousePosition.y, 0f);
        public static bool GetMouseButton(int button) => button == 0 && Engine.mouseHeld;
        public static bool GetMouseButtonDown(int button) => button == 0 && Engine.mouseDown;
        public static bool GetMouseButtonUp(int button) => button == 0 && Engine.mouseUp;
        public static int touchCount => 0;
    }

    public static partial class Screen
    {
        public static int width => Engine.screenWidth;
        public static int height => Engine.screenHeight;
    }
}
