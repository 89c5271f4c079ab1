// Stand-in for the Unity engine's script life cycle: messages, activation, coroutines, Invoke, Destroy and object lookup.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        internal sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
            internal int frame;
        }

        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        private static readonly Dictionary<(Type, string, Type), MethodInfo> messageCache = new Dictionary<(Type, string, Type), MethodInfo>();

        // Waits are given as float seconds; this absorbs their rounding against the double clock.
        private const double TimeTolerance = 1e-5;

        // A message method by name on the type or its script base classes (any access level);
        // argType null means a method without parameters.
        internal static MethodInfo FindMessage(Type type, string name, Type argType)
        {
            var key = (type, name, argType);
            if (messageCache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    ParameterInfo[] ps = m.Name == name ? m.GetParameters() : null;
                    if (ps != null && (argType == null ? ps.Length == 0 : ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(argType)))
                    {
                        found = m;
                        break;
                    }
                }
            }
            return messageCache[key] = found;
        }

        internal static void Call(Object target, MethodInfo method, object[] args)
        {
            try
            {
                object result = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine && target is MonoBehaviour mb && !mb.destroyed) mb.StartCoroutine(routine);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void SendSimple(Object target, string message)
        {
            MethodInfo method = FindMessage(target.GetType(), message, null);
            if (method != null) Call(target, method, null);
        }

        private static List<Component> ActiveComponents()
        {
            var list = new List<Component>();
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy || go.InPrefab) continue;
                list.AddRange(go.components.FindAll(c => !c.destroyed));
            }
            return list;
        }

        private static void SendToAll(string message)
        {
            foreach (Component c in ActiveComponents())
            {
                if (c is MonoBehaviour mb && mb.live && mb.started && !mb.destroyed) SendSimple(mb, message);
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 16; pass++)
            {
                bool any = false;
                foreach (Component c in ActiveComponents())
                {
                    if (!(c is MonoBehaviour mb) || mb.started || !mb.live || mb.destroyed) continue;
                    mb.started = true;
                    any = true;
                    SendSimple(mb, "Start");
                }
                if (!any) return;
            }
        }

        // Brings Awake/OnEnable/OnDisable up to date for the given objects (in the given order):
        // first every pending Awake, then every enable change.
        internal static void Sync(IList<GameObject> gos)
        {
            if (loadDepth > 0 || cloneDepth > 0) return;
            foreach (GameObject go in gos)
            {
                if (go.destroyed || go.InPrefab || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || c.awoken) continue;
                    c.awoken = true;
                    if (c is MonoBehaviour) SendSimple(c, "Awake");
                }
            }
            foreach (GameObject go in gos)
            {
                if (go.destroyed) continue;
                bool active = !go.InPrefab && go.activeInHierarchy;
                foreach (Component c in go.components.ToArray())
                {
                    if (c.destroyed || !c.awoken) continue;
                    bool want = active && c.EngineEnabled;
                    if (want == c.live) continue;
                    c.live = want;
                    if (!(c is MonoBehaviour mb)) continue;
                    if (!active) mb.StopAllCoroutines();
                    SendSimple(mb, want ? "OnEnable" : "OnDisable");
                }
            }
        }

        internal static List<GameObject> Subtree(GameObject root)
        {
            var list = new List<GameObject> { root };
            foreach (Transform child in root.transform.children.ToArray()) list.AddRange(Subtree(child.gameObject));
            return list;
        }

        // Creation order, but every parent before its children.
        private static List<GameObject> ParentFirst(List<GameObject> gos)
        {
            var result = new List<GameObject>();
            var seen = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);
            foreach (GameObject go in gos.ToArray()) Visit(go, result, seen);
            return result;
        }

        private static void Visit(GameObject go, List<GameObject> result, HashSet<GameObject> seen)
        {
            if (!seen.Add(go)) return;
            Transform parent = go.transform.parentTransform;
            if (parent != null) Visit(parent.gameObject, result, seen);
            result.Add(go);
        }

        internal static IEnumerable<Object> FindObjects(Type type)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.InPrefab || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.destroyed && type.IsInstanceOfType(c)) yield return c;
                }
            }
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits scaled time.
        internal static void Step(Coroutine co)
        {
            try
            {
                if (!co.routine.MoveNext()) co.done = true;
            }
            catch (Exception e)
            {
                co.done = true;
                Debug.LogException(e);
            }
            if (co.done) return;
            co.yieldFrame = frameCount;
            // Any yielded value other than null or WaitForSeconds, including a yielded Coroutine
            // or IEnumerator, only waits one frame in this stub, whereas Unity waits for a yielded
            // coroutine to finish.
            if (co.routine.Current is WaitForSeconds wait) co.waitUntil = CurrentTime + wait.seconds;
        }

        private static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (Object.IsNull(co.owner) || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                }
                else if (frameCount > co.yieldFrame && (co.waitUntil < 0 || time >= co.waitUntil - TimeTolerance))
                {
                    co.waitUntil = -1;
                    Step(co);
                }
            }
            coroutines.RemoveAll(co => co.done);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new InvokeEntry { owner = owner, method = method, due = CurrentTime + delay, frame = frameCount });
        }

        private static void RunInvokes()
        {
            foreach (InvokeEntry entry in invokes.ToArray())
            {
                if (!invokes.Contains(entry)) continue;
                if (Object.IsNull(entry.owner))
                {
                    invokes.Remove(entry);
                }
                else if (entry.frame < frameCount && time >= entry.due - TimeTolerance)
                {
                    invokes.Remove(entry);
                    MethodInfo method = FindMessage(entry.owner.GetType(), entry.method, null);
                    if (method == null) Debug.LogError("Trying to Invoke method: " + entry.owner.GetType().Name + "." + entry.method + " couldn't be called.");
                    else Call(entry.owner, method, null);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, double>(obj, CurrentTime + Math.Max(0f, delay)));
        }

        // Destroy takes effect at the end of the frame (or once its delay has passed).
        private static void RunDestroys()
        {
            for (int i = 0; i < pendingDestroys.Count;)
            {
                KeyValuePair<Object, double> entry = pendingDestroys[i];
                if (!Object.IsNull(entry.Key) && entry.Value > time + TimeTolerance)
                {
                    i++;
                    continue;
                }
                pendingDestroys.RemoveAt(i);
                DestroyNow(entry.Key);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Subtree(go);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) Disable(c);
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray()) Teardown(c);
                }
                go.transform.parentTransform?.children.Remove(go.transform);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
            }
            else if (obj is Component component)
            {
                Disable(component);
                Teardown(component);
                component.destroyed = true;
                component.owner.components.Remove(component);
            }
            else
            {
                // Objects other than GameObjects and Components, such as a ScriptableObject, are
                // only marked destroyed in this stub; Unity also sends them OnDisable and
                // OnDestroy.
                obj.destroyed = true;
            }
        }

        private static void Disable(Component c)
        {
            if (c.destroyed || !c.live) return;
            c.live = false;
            if (c is MonoBehaviour mb) SendSimple(mb, "OnDisable");
        }

        private static void Teardown(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
                if (mb.awoken) SendSimple(mb, "OnDestroy");
            }
            Guard(c.EngineOnDestroy);
        }
    }
}
