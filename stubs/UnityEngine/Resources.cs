// Stand-in for the Unity engine's UnityEngine.Resources (what the host registered under a path, else null).
using System;

namespace UnityEngine
{
    public static partial class Resources
    {
        public static Object Load(string path) => Engine.resources.TryGetValue(path, out Object obj) && !Object.IsNull(obj) ? obj : null;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Object obj = Load(path);
            return obj != null && systemTypeInstance.IsInstanceOfType(obj) ? obj : null;
        }

        public static T Load<T>(string path) where T : Object => Load(path) as T;
    }
}
