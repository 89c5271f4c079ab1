// Stand-in for the Unity engine's UnityEngine.Animator and its controller asset (named states, parameters, transitions, StateMachineBehaviours).
// At each update the animator advances its state's time, then takes at most one transition: the first matching
// "Any State" transition, else the first matching transition of the current state in the order added. A transition
// with an exit time waits until the state's normalized time reaches 1; one with neither exit time nor conditions never
// fires. Triggers stay set until a transition uses them. On a change the old state's behaviours get OnStateExit, then
// the new state's get OnStateEnter.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity also has a Float parameter type; this stub has none, so float parameters can't be
    /// declared or set.
    /// </summary>
    public enum AnimatorControllerParameterType
    {
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    /// <summary>
    /// Unity adds the Greater, Less, Equals and NotEqual modes; here a condition only tests whether
    /// a parameter is nonzero or zero.
    /// </summary>
    public enum AnimatorConditionMode
    {
        If = 1,
        IfNot = 2
    }

    public struct AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public string parameter;

        public static AnimatorCondition If(string parameter) => new AnimatorCondition { mode = AnimatorConditionMode.If, parameter = parameter };
        public static AnimatorCondition IfNot(string parameter) => new AnimatorCondition { mode = AnimatorConditionMode.IfNot, parameter = parameter };
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultValue;
    }

    public class AnimatorState
    {
        public string name;
        /// <summary>
        /// Unity's AnimatorState has no length field and takes its duration from its motion; here
        /// normalized time is stateTime divided by this value.
        /// </summary>
        public float length = 1f;
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public readonly List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();
    }

    public class AnimatorStateTransition
    {
        public string destination;
        public bool hasExitTime;
        public bool canTransitionToSelf = true;
        public readonly List<AnimatorCondition> conditions = new List<AnimatorCondition>();
    }

    public class RuntimeAnimatorController : Object
    {
    }

    /// <summary>
    /// Unity keeps AnimatorController in UnityEditor.Animations for editor use only; this stub puts
    /// it in UnityEngine so it can be built at run time.
    /// </summary>
    public class AnimatorController : RuntimeAnimatorController
    {
        public const string AnyState = "Any State";

        public readonly List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public readonly List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();
        // The first state added unless set.
        public string defaultState;

        public AnimatorController(string name) { this.name = name; }

        public void AddParameter(string name, AnimatorControllerParameterType type, float defaultValue = 0f)
        {
            parameters.Add(new AnimatorControllerParameter { name = name, type = type, defaultValue = defaultValue });
        }

        public void AddState(string name, float length)
        {
            states.Add(new AnimatorState { name = name, length = length });
            if (defaultState == null) defaultState = name;
        }

        // from may be AnyState; a transition with an exit time leaves at the end of the state.
        public AnimatorStateTransition AddTransition(string from, string to, bool hasExitTime, params AnimatorCondition[] conditions)
        {
            var transition = new AnimatorStateTransition { destination = to, hasExitTime = hasExitTime };
            transition.conditions.AddRange(conditions);
            (from == AnyState ? anyStateTransitions : GetState(from).transitions).Add(transition);
            return transition;
        }

        public void AddBehaviour(string state, StateMachineBehaviour behaviour) { GetState(state).behaviours.Add(behaviour); }

        public AnimatorState GetState(string name) => states.Find(s => s.name == name);
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public struct AnimatorStateInfo
    {
        private string name;

        internal AnimatorStateInfo(AnimatorState state, float time)
        {
            name = state.name;
            normalizedTime = state.length > 0f ? time / state.length : 1f;
        }

        public float normalizedTime { get; }

        public bool IsName(string name) => this.name != null && (name == this.name || name == "Base Layer." + this.name);
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;

        private Dictionary<string, float> values;
        private AnimatorState current;
        private float stateTime;
        private bool entered;

        /// <summary>
        /// Write-only here; Unity's property can also be read.
        /// </summary>
        public RuntimeAnimatorController runtimeAnimatorController
        {
            set
            {
                m_Controller = value;
                values = null;
            }
        }

        private AnimatorController controller => m_Controller as AnimatorController;

        private bool Init()
        {
            if (controller == null) return false;
            if (values == null)
            {
                values = new Dictionary<string, float>();
                foreach (var p in controller.parameters) values[p.name] = p.defaultValue;
                current = controller.GetState(controller.defaultState);
                stateTime = 0f;
                entered = false;
            }
            return true;
        }

        private void Set(string name, float value)
        {
            if (!Init()) return;
            if (values.ContainsKey(name)) values[name] = value;
            else Debug.LogWarning("Parameter '" + name + "' does not exist.");
        }

        private float Get(string name) => Init() && values.TryGetValue(name, out float value) ? value : 0f;

        public void SetBool(string name, bool value) { Set(name, value ? 1f : 0f); }
        public bool GetBool(string name) => Get(name) != 0f;
        public void SetInteger(string name, int value) { Set(name, value); }
        public int GetInteger(string name) => (int)Get(name);
        public void SetTrigger(string name) { Set(name, 1f); }

        /// <summary>
        /// layerIndex is ignored because this stub has a single layer, while Unity reads the layer
        /// given.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            Init() && current != null ? new AnimatorStateInfo(current, stateTime) : default;

        /// <summary>
        /// Unity blends over a transition duration and lets the exit time be set; here the state
        /// switches within one update, with no blend.
        /// </summary>
        internal override void EngineUpdate()
        {
            if (!Init() || current == null) return;
            if (!entered)
            {
                entered = true;
                Notify(true);
            }
            stateTime += Time.deltaTime;

            var transition = FindTransition();
            if (transition == null) return;
            foreach (var condition in transition.conditions)
            {
                var p = controller.parameters.Find(x => x.name == condition.parameter);
                if (p != null && p.type == AnimatorControllerParameterType.Trigger) values[p.name] = 0f;
            }
            Notify(false);
            current = controller.GetState(transition.destination);
            stateTime = 0f;
            Notify(true);
        }

        private void Notify(bool enter)
        {
            var info = new AnimatorStateInfo(current, stateTime);
            foreach (var b in current.behaviours.ToArray())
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
            return current.transitions.Find(Matches);
        }

        private bool Matches(AnimatorStateTransition t)
        {
            if (t.hasExitTime ? new AnimatorStateInfo(current, stateTime).normalizedTime < 1f : t.conditions.Count == 0) return false;
            foreach (var condition in t.conditions)
            {
                if (!values.TryGetValue(condition.parameter, out float value)) return false;
                if ((condition.mode == AnimatorConditionMode.If) != (value != 0f)) return false;
            }
            return true;
        }
    }
}
