// Stand-in for Unity's UnityEngine.Events (UnityAction delegates and UnityEvent with runtime listeners).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    public abstract partial class UnityEventBase
    {
        [NonSerialized]
        private List<Delegate> calls;

        private List<Delegate> Calls
        {
            get { return calls ?? (calls = new List<Delegate>()); }
        }

        protected void AddCall(Delegate call)
        {
            if (call != null)
            {
                Calls.Add(call);
            }
        }

        protected void RemoveCall(Delegate call)
        {
            Calls.Remove(call);
        }

        protected Delegate[] GetCalls()
        {
            return Calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        public int GetPersistentEventCount()
        {
            return 0;
        }
    }

    [Serializable]
    public partial class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (var call in GetCalls())
            {
                ((UnityAction)call)();
            }
        }
    }

    [Serializable]
    public partial class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var call in GetCalls())
            {
                ((UnityAction<T0>)call)(arg0);
            }
        }
    }
}
