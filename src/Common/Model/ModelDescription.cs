using System.Collections.Generic;

namespace Common.Model
{
    /// <summary>
    /// The keys a model reads, each with its default value, whose type (string, int or float) is
    /// the type the key is read as.
    /// </summary>
    public class ModelDescription
    {
        public int version { get; private set; }

        internal readonly Dictionary<string, object> defaults = new Dictionary<string, object>();

        public ModelDescription(int version)
        {
            this.version = version;
        }

        public void AddDescription(string key, string defaultValue)
        {
            defaults[key] = defaultValue;
        }

        public void AddDescription(string key, int defaultValue)
        {
            defaults[key] = defaultValue;
        }

        public void AddDescription(string key, float defaultValue)
        {
            defaults[key] = defaultValue;
        }
    }
}
