// Stand-in for the Unity engine's UnityEngine.MonoBehaviour, ScriptableObject, coroutines and WaitForSeconds.
using System;
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Coroutines are records in Engine.coroutines that Engine steps. StartCoroutine runs the first
    /// step at once, and StopAllCoroutines only flags this behaviour's records as done.
    /// </summary>
    public sealed class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int yieldFrame;
        internal double waitUntil = -1;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (destroyed || owner == null || !owner.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = this, routine = routine };
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines)
            {
                if (ReferenceEquals(co.owner, this)) co.done = true;
            }
        }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Activator.CreateInstance(typeof(T), true);
            Engine.SendSimple(so, "Awake");
            Engine.SendSimple(so, "OnEnable");
            return so;
        }
    }
}
