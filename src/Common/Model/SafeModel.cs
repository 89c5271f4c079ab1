/*
 * StartDownloadFromServer runs a coroutine on the given MonoBehaviour. The coroutine requests
 * homeURL followed by settings/ and gameName on a worker task and waits for the answer. Read then
 * copies each usable value over settings, and onDone is called whether the download worked or not.
 * Content that is not JSON, and values that cannot be read, are logged as warnings and skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using UnityEngine;

namespace Common.Model
{
    /// <summary>
    /// Settings described by a ModelDescription and downloaded from the server. Until a download
    /// succeeds, and for every key it lacks or cannot read as its default's type, the default is
    /// kept.
    /// </summary>
    public class SafeModel
    {
        public enum Mode
        {
            GET_CONTENT
        }

        public class Settings
        {
            /// <summary>
            /// Holds the same keys as the defaults, and each value always has its default's type,
            /// because Read only stores values that TryRead built to match that type.
            /// </summary>
            internal readonly Dictionary<string, object> values;

            internal Settings(Dictionary<string, object> defaults)
            {
                values = new Dictionary<string, object>(defaults);
            }

            /// <summary>
            /// Each getter unboxes the stored value. A key missing from the defaults throws
            /// KeyNotFoundException, and the wrong getter, such as GetFloat on an int default,
            /// throws InvalidCastException.
            /// </summary>
            public string GetString(string key)
            {
                return (string)values[key];
            }

            public int GetInt(string key)
            {
                return (int)values[key];
            }

            public float GetFloat(string key)
            {
                return (float)values[key];
            }
        }

        private const float DOWNLOAD_TIMEOUT = 5f;

        /// <summary>
        /// Shared by every instance; its Timeout cancels a request after DOWNLOAD_TIMEOUT seconds,
        /// and that is what bounds the wait in Download.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(DOWNLOAD_TIMEOUT) };

        private readonly string gameName;
        private readonly string homeURL;
        private readonly ModelDescription description;

        public Settings settings { get; private set; }

        public SafeModel(string gameName, string homeURL, ModelDescription description, Mode mode)
        {
            this.gameName = gameName;
            this.homeURL = homeURL;
            this.description = description;
            this.settings = new Settings(description.defaults);
        }

        public void StartDownloadFromServer(MonoBehaviour owner, Action onDone)
        {
            // If owner is destroyed, or its GameObject is deactivated, before the coroutine ends,
            // onDone is never called.
            owner.StartCoroutine(Download(onDone));
        }

        private IEnumerator Download(Action onDone)
        {
            var url = homeURL + "settings/" + gameName;
            var task = Task.Run(() => client.GetStringAsync(url));
            // Yields one frame; the wait below then blocks the main thread until the task ends.
            yield return null;

            // Frames may run faster than the network answers, so the answer is awaited here, up to
            // the client's timeout.
            ((IAsyncResult)task).AsyncWaitHandle.WaitOne();

            // A timeout leaves the task canceled with no Exception, hence the fallback reason.
            if (task.IsFaulted || task.IsCanceled)
            {
                var reason = task.Exception != null ? task.Exception.GetBaseException().Message : "timed out";
                Debug.LogWarning("Model download from " + url + " failed (" + reason + "); defaults are kept.");
            }
            else
            {
                Read(task.Result);
            }

            onDone();
        }

        private void Read(string json)
        {
            JsonDocument document;
            try
            {
                document = JsonDocument.Parse(json);
            }
            catch (JsonException e)
            {
                Debug.LogWarning("Model content of " + gameName + " is not JSON (" + e.Message + "); defaults are kept.");
                return;
            }

            using (document)
            {
                var root = document.RootElement;
                if (root.ValueKind != JsonValueKind.Object)
                {
                    Debug.LogWarning("Model content of " + gameName + " is not a JSON object; defaults are kept.");
                    return;
                }

                // The loop walks the defaults rather than the JSON, so keys the server sends that
                // have no default are ignored.
                foreach (var pair in description.defaults)
                {
                    JsonElement element;
                    if (!root.TryGetProperty(pair.Key, out element))
                    {
                        continue;
                    }

                    object value;
                    if (TryRead(element, pair.Value, out value))
                    {
                        settings.values[pair.Key] = value;
                    }
                    else
                    {
                        Debug.LogWarning("Model value of " + pair.Key + " is unreadable; its default is kept.");
                    }
                }
            }
        }

        /// <summary>
        /// The reading is chosen from the default's runtime type. A JSON kind that does not fit,
        /// such as a string for an int default, or a default of any other type, leaves value null
        /// and returns false.
        /// </summary>
        private static bool TryRead(JsonElement element, object defaultValue, out object value)
        {
            value = null;
            if (defaultValue is string && element.ValueKind == JsonValueKind.String)
            {
                value = element.GetString();
            }
            else if (defaultValue is int && element.ValueKind == JsonValueKind.Number)
            {
                int number;
                // TryGetInt32 fails for fractions and for numbers out of int range, such as 2.5 or
                // 3000000000, so these keep the default.
                if (element.TryGetInt32(out number))
                {
                    value = number;
                }
            }
            else if (defaultValue is float && element.ValueKind == JsonValueKind.Number)
            {
                float number;
                // TryGetSingle gives infinity for numbers beyond float range, such as 1e39, so
                // such a value is refused here.
                if (element.TryGetSingle(out number) && !float.IsInfinity(number))
                {
                    value = number;
                }
            }

            return value != null;
        }
    }
}
