// Stand-in for the Unity engine's UnityEngine.Animator and its controller asset (named states, parameters, transitions, StateMachineBehaviours).
//
// Building a controller (the asset the editor would make), e.g.:
//     var c = new AnimatorController("Crossbow");
//     c.AddParameter("Aim", AnimatorControllerParameterType.Bool);
//     c.AddParameter("Shoot Reload", AnimatorControllerParameterType.Int, -6);       // optional default value
//     c.AddState("hidden", 0.5f);                                                    // the first state added is the default state
//     c.AddState("aim", 0.3f);
//     c.AddState("aiming", 1f);
//     c.defaultState = "hidden";                                                     // or pick another one
//     c.AddTransition("hidden", "aim", false, AnimatorCondition.If("Aim"));          // on parameters only
//     c.AddTransition("aim", "aiming", true);                                        // after aim's length (exit time 1)
//     c.AddTransition("aiming", "hidden", false, AnimatorCondition.IfNot("Aim"), AnimatorCondition.Greater("Shoot Reload", -1));
//     c.AddTransition(AnimatorController.AnyState, "hidden", false, AnimatorCondition.If("Reset"));
//     c.AddBehaviour("shoot", ScriptableObject.CreateInstance<WeaponAnimatorInformer>());
//     animator.runtimeAnimatorController = c;
// API:
//     AnimatorController(string name = "AnimatorController")
//     AnimatorControllerParameter AddParameter(string name, AnimatorControllerParameterType type, float defaultValue = 0)
//     AnimatorState AddState(string name, float length = 1f)                          (state.speed, state.tag can be set)
//     string defaultState { get; set; }
//     AnimatorStateTransition AddTransition(string from, string to, bool hasExitTime, params AnimatorCondition[] conditions)
//         (from may be AnimatorController.AnyState; the result has exitTime = 1 and canTransitionToSelf = true to change)
//     T AddBehaviour<T>(string state, T behaviour) where T : StateMachineBehaviour   (returns the behaviour)
//     AnimatorCondition.If(p) / IfNot(p) (bools, triggers), Greater(p, x) / Less(p, x) / Equal(p, x) / NotEqual(p, x) (ints, floats)
// At each update the animator advances its state's time, then takes at most one transition: the first matching
// "Any State" transition, else the first matching transition of the current state in the order added. A transition with
// an exit time waits until the state's normalized time reaches it; a transition with neither exit time nor conditions
// never fires. Triggers stay set until a transition uses them (or ResetTrigger). On a change the old state's behaviours
// get OnStateExit, then the new state's get OnStateEnter. Behaviour instances are shared by every animator using the
// controller.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public enum AnimatorConditionMode
    {
        If = 1,
        IfNot = 2,
        Greater = 3,
        Less = 4,
        Equals = 6,
        NotEqual = 7
    }

    public partial struct AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public string parameter;
        public float threshold;

        public AnimatorCondition(AnimatorConditionMode mode, string parameter, float threshold = 0f)
        {
            this.mode = mode;
            this.parameter = parameter;
            this.threshold = threshold;
        }

        public static AnimatorCondition If(string parameter) { return new AnimatorCondition(AnimatorConditionMode.If, parameter); }
        public static AnimatorCondition IfNot(string parameter) { return new AnimatorCondition(AnimatorConditionMode.IfNot, parameter); }
        public static AnimatorCondition Greater(string parameter, float threshold) { return new AnimatorCondition(AnimatorConditionMode.Greater, parameter, threshold); }
        public static AnimatorCondition Less(string parameter, float threshold) { return new AnimatorCondition(AnimatorConditionMode.Less, parameter, threshold); }
        public static AnimatorCondition Equal(string parameter, float threshold) { return new AnimatorCondition(AnimatorConditionMode.Equals, parameter, threshold); }
        public static AnimatorCondition NotEqual(string parameter, float threshold) { return new AnimatorCondition(AnimatorConditionMode.NotEqual, parameter, threshold); }

        internal bool Holds(float value)
        {
            switch (mode)
            {
                case AnimatorConditionMode.If: return value != 0f;
                case AnimatorConditionMode.IfNot: return value == 0f;
                case AnimatorConditionMode.Greater: return value > threshold;
                case AnimatorConditionMode.Less: return value < threshold;
                case AnimatorConditionMode.Equals: return value == threshold;
                case AnimatorConditionMode.NotEqual: return value != threshold;
            }
            return false;
        }
    }

    public partial class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultValue;
    }

    public partial class AnimatorState
    {
        public string name;
        public string tag = "";
        public float length = 1f;
        public float speed = 1f;
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public readonly List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();
    }

    public partial class AnimatorStateTransition
    {
        public string destination;
        public bool hasExitTime;
        public float exitTime = 1f;
        public bool canTransitionToSelf = true;
        public readonly List<AnimatorCondition> conditions = new List<AnimatorCondition>();
    }

    public partial class RuntimeAnimatorController : Object
    {
    }

    public partial class AnimatorController : RuntimeAnimatorController
    {
        public const string AnyState = "Any State";

        public readonly List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public readonly List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();
        public string defaultState;

        public AnimatorController(string name = "AnimatorController")
        {
            this.name = name;
        }

        public AnimatorControllerParameter AddParameter(string name, AnimatorControllerParameterType type, float defaultValue = 0f)
        {
            var parameter = new AnimatorControllerParameter { name = name, type = type, defaultValue = defaultValue };
            parameters.RemoveAll(p => p.name == name);
            parameters.Add(parameter);
            return parameter;
        }

        public AnimatorState AddState(string name, float length = 1f)
        {
            var state = new AnimatorState { name = name, length = length };
            states.Add(state);
            if (defaultState == null) defaultState = name;
            return state;
        }

        public AnimatorStateTransition AddTransition(string from, string to, bool hasExitTime, params AnimatorCondition[] conditions)
        {
            if (GetState(to) == null) throw new System.ArgumentException("No state named " + to + " in " + name);
            var transition = new AnimatorStateTransition { destination = to, hasExitTime = hasExitTime };
            transition.conditions.AddRange(conditions);
            if (from == AnyState)
            {
                anyStateTransitions.Add(transition);
            }
            else
            {
                var state = GetState(from);
                if (state == null) throw new System.ArgumentException("No state named " + from + " in " + name);
                state.transitions.Add(transition);
            }
            return transition;
        }

        public T AddBehaviour<T>(string state, T behaviour) where T : StateMachineBehaviour
        {
            var s = GetState(state);
            if (s == null) throw new System.ArgumentException("No state named " + state + " in " + name);
            s.behaviours.Add(behaviour);
            return behaviour;
        }

        public AnimatorState GetState(string name)
        {
            return states.Find(s => s.name == name);
        }

        internal AnimatorControllerParameter GetParameter(string name)
        {
            return parameters.Find(p => p.name == name);
        }
    }

    public partial class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public partial struct AnimatorStateInfo
    {
        private string m_Name;
        private string m_Tag;
        private float m_NormalizedTime;
        private float m_Length;
        private float m_Speed;

        internal AnimatorStateInfo(AnimatorState state, float time)
        {
            m_Name = state.name;
            m_Tag = state.tag;
            m_Length = state.length;
            m_Speed = state.speed;
            m_NormalizedTime = state.length > 0f ? time / state.length : 1f;
        }

        public bool IsName(string name)
        {
            return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name);
        }

        public bool IsTag(string tag) { return m_Name != null && tag == m_Tag; }
        public float normalizedTime { get { return m_NormalizedTime; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return false; } }
        public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_Name); } }
        public int tagHash { get { return Animator.StringToHash(m_Tag ?? ""); } }
    }

    public partial class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;

        private Dictionary<string, float> values;
        private AnimatorState current;
        private float stateTime;
        private bool entered;
        private string pendingPlay;
        private float pendingPlayTime;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                values = null;
                current = null;
                entered = false;
            }
        }

        public float speed { get { return m_Speed; } set { m_Speed = value; } }
        public bool isInitialized { get { return controller != null; } }
        public int layerCount { get { return 1; } }

        private AnimatorController controller { get { return m_Controller as AnimatorController; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char ch in name) hash = (hash ^ ch) * 16777619;
                return (int)hash;
            }
        }

        private bool Init()
        {
            var c = controller;
            if (c == null) return false;
            if (values == null)
            {
                values = new Dictionary<string, float>();
                foreach (var p in c.parameters) values[p.name] = p.defaultValue;
                current = c.defaultState != null ? c.GetState(c.defaultState) : null;
                stateTime = 0f;
                entered = false;
            }
            return true;
        }

        private void Set(string name, float value)
        {
            if (!Init()) return;
            if (!values.ContainsKey(name))
            {
                Debug.LogWarning("Parameter '" + name + "' does not exist.");
                return;
            }
            values[name] = value;
        }

        private float Get(string name)
        {
            float value;
            return Init() && values.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f); }
        public bool GetBool(string name) { return Get(name) != 0f; }
        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) { return (int)Get(name); }
        public void SetFloat(string name, float value) { Set(name, value); }
        public float GetFloat(string name) { return Get(name); }
        public void SetTrigger(string name) { Set(name, 1f); }
        public void ResetTrigger(string name) { Set(name, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return Init() && current != null ? new AnimatorStateInfo(current, stateTime) : default(AnimatorStateInfo);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
        public bool IsInTransition(int layerIndex) { return false; }

        /// <summary>
        /// Jumps to the named state at the next update.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            pendingPlay = stateName;
            pendingPlayTime = normalizedTime;
        }

        internal override void EngineUpdate()
        {
            Update(Time.deltaTime);
        }

        public void Update(float deltaTime)
        {
            if (!Init() || current == null) return;
            if (!entered)
            {
                entered = true;
                Notify(current, true);
            }
            stateTime += deltaTime * m_Speed * current.speed;

            AnimatorState target = null;
            float targetTime = 0f;
            if (pendingPlay != null)
            {
                target = controller.GetState(pendingPlay);
                if (target != null) targetTime = pendingPlayTime * target.length;
                pendingPlay = null;
            }
            if (target == null)
            {
                var transition = FindTransition();
                if (transition != null)
                {
                    foreach (var condition in transition.conditions)
                    {
                        var p = controller.GetParameter(condition.parameter);
                        if (p != null && p.type == AnimatorControllerParameterType.Trigger) values[p.name] = 0f;
                    }
                    target = controller.GetState(transition.destination);
                }
            }

            if (target == null)
            {
                var info = new AnimatorStateInfo(current, stateTime);
                foreach (var b in current.behaviours.ToArray()) b.OnStateUpdate(this, info, 0);
                return;
            }
            Notify(current, false);
            current = target;
            stateTime = targetTime;
            Notify(current, true);
        }

        private void Notify(AnimatorState state, bool enter)
        {
            var info = new AnimatorStateInfo(state, stateTime);
            foreach (var b in state.behaviours.ToArray())
            {
                if (enter) b.OnStateEnter(this, info, 0);
                else b.OnStateExit(this, info, 0);
            }
        }

        private AnimatorStateTransition FindTransition()
        {
            foreach (var t in controller.anyStateTransitions)
            {
                if ((t.canTransitionToSelf || t.destination != current.name) && Matches(t)) return t;
            }
            foreach (var t in current.transitions)
            {
                if (Matches(t)) return t;
            }
            return null;
        }

        private bool Matches(AnimatorStateTransition t)
        {
            if (t.hasExitTime)
            {
                if (new AnimatorStateInfo(current, stateTime).normalizedTime < t.exitTime) return false;
            }
            else if (t.conditions.Count == 0)
            {
                return false;
            }
            foreach (var condition in t.conditions)
            {
                float value;
                if (!values.TryGetValue(condition.parameter, out value) || !condition.Holds(value)) return false;
            }
            return true;
        }
    }
}
