// Stand-in for Unity's UnityEngine.Resources and its image assets: a load gets what the host registered under the path, else null.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            Object found;
            return registered.TryGetValue(path, out found) ? found as T : null;
        }
    }

    public class Texture : Object { }

    public sealed class Sprite : Object { }
}
