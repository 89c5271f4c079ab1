// Stand-in for Unity's UnityEngine.Events (UnityAction and UnityEvent with runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        // Listeners added at run time are not serialized: a copy has none.
        [NonSerialized]
        private List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call)
        {
            calls.Add(call);
        }

        public void Invoke()
        {
            foreach (var call in calls.ToArray())
            {
                call();
            }
        }
    }
}
