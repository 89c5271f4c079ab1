// Stand-in for the Unity engine's reset of its physics, animation and rendering registries between worlds.
namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void ResetPhysics()
        {
            Physics.gravity = Physics.DefaultGravity;
            Physics.queriesHitTriggers = true;
            Shader.ClearFound();
        }
    }
}
