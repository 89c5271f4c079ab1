// Stand-in for the Unity engine's UnityEngine.MonoBehaviour, coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class YieldInstruction { }

    public sealed partial class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed partial class WaitForEndOfFrame : YieldInstruction { }

    public sealed partial class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal int yieldFrame;
        internal double waitUntil = -1;
        internal bool endOfFrame;
        internal Coroutine waitFor;

        internal Coroutine() { }
    }

    public partial class MonoBehaviour : Behaviour
    {
        internal bool started;

        public bool useGUILayout { get; set; } = true;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (destroyed || owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == this) routine.done = true;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine co in Engine.coroutines)
            {
                if (co.owner == this && co.routine == routine) co.done = true;
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
            {
                if (ReferenceEquals(co.owner, this)) co.done = true;
            }
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

        public void CancelInvoke() { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this)); }

        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName); }

        public bool IsInvoking() => Engine.invokes.Exists(i => ReferenceEquals(i.owner, this));

        public bool IsInvoking(string methodName) => Engine.invokes.Exists(i => ReferenceEquals(i.owner, this) && i.method == methodName);
    }

    public partial class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Engine.SendSimple(so, "Awake");
            Engine.SendSimple(so, "OnEnable");
            return so;
        }

        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }
}
