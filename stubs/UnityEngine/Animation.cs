// Stand-in for the Unity engine's legacy animation: UnityEngine.Animation, AnimationState, AnimationClip, AnimationEvent.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public Object objectReferenceParameter;
        public string functionName = "";
        public float time;
    }

    public class AnimationClip : Object
    {
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

        // Set by whoever makes the clip (there are no curves to measure it from).
        public float length { get; set; } = 1f;

        public void AddEvent(AnimationEvent evt) { events.Add(evt); }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1f;
        public float time;
        public bool enabled;
    }

    public class Animation : Behaviour
    {
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] private List<string> m_ClipNames = new List<string>();

        private List<AnimationState> states;
        private bool started;

        public AnimationClip clip;
        public bool playAutomatically = true;

        private List<AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new List<AnimationState>();
                    for (int i = 0; i < m_Clips.Count; i++) states.Add(new AnimationState { name = m_ClipNames[i], clip = m_Clips[i] });
                }
                return states;
            }
        }

        public AnimationState this[string name] => States.Find(s => s.name == name);

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips.Add(clip);
            m_ClipNames.Add(newName);
            States.RemoveAll(s => s.name == newName);
            States.Add(new AnimationState { name = newName, clip = clip });
        }

        // Plays the default clip's state from its current time; the other states stop and rewind.
        public bool Play()
        {
            if (clip == null) return false;
            if (this[clip.name] == null) AddClip(clip, clip.name);
            started = true;
            var state = this[clip.name];
            foreach (var other in States)
            {
                if (other != state && other.enabled)
                {
                    other.enabled = false;
                    other.time = 0f;
                }
            }
            state.enabled = true;
            return true;
        }

        // Advances the playing states; a clip stops and rewinds at its end (or at 0 when running backwards).
        // Events passed are sent to the object.
        internal override void EngineUpdate()
        {
            if (!started)
            {
                started = true;
                if (playAutomatically) Play();
            }
            foreach (var state in States.ToArray())
            {
                if (!state.enabled || state.speed == 0f) continue;
                float from = state.time;
                float to = from + Time.deltaTime * state.speed;
                float length = state.clip.length;
                FireEvents(state, from, Mathf.Clamp(to, 0f, length));
                if (state.speed > 0f ? to < length : to > 0f)
                {
                    state.time = to;
                }
                else
                {
                    state.enabled = false;
                    state.time = 0f;
                }
            }
        }

        private void FireEvents(AnimationState state, float from, float to)
        {
            foreach (var evt in state.clip.events)
            {
                bool passed = to > from ? (evt.time > from || from == 0f && evt.time == 0f) && evt.time <= to : evt.time < from && evt.time >= to;
                // Unity logs an error for an event with no function name or no receiver; this stub
                // skips both silently.
                if (passed && evt.functionName != "") gameObject.SendMessage(evt.functionName, evt, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
