// Stand-in for the Unity engine's legacy animation: UnityEngine.Animation, AnimationState, AnimationClip, AnimationEvent.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class AnimationEvent
    {
        public string stringParameter { get; set; } = "";
        public float floatParameter { get; set; }
        public int intParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
        public string functionName { get; set; } = "";
        public float time { get; set; }
        public SendMessageOptions messageOptions { get; set; } = SendMessageOptions.DontRequireReceiver;
        public AnimationState animationState { get; internal set; }
    }

    public partial class AnimationClip : Object
    {
        private readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();

        /// <summary>
        /// Set by whoever makes the clip (there are no curves to measure it from).
        /// </summary>
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 60f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; } = true;

        public AnimationEvent[] events
        {
            get { return m_Events.ToArray(); }
            set { m_Events.Clear(); if (value != null) m_Events.AddRange(value); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            m_Events.Add(evt);
        }
    }

    public partial class AnimationState
    {
        public string name { get; set; }
        public AnimationClip clip { get; internal set; }
        public float speed { get; set; } = 1f;
        public float time { get; set; }
        public float weight { get; set; } = 1f;
        public bool enabled { get; set; }
        public WrapMode wrapMode { get; set; }
        public float length { get { return clip != null ? clip.length : 0f; } }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }
    }

    public enum PlayMode
    {
        StopSameLayer = 0,
        StopAll = 4
    }

    public partial class Animation : Behaviour, IEnumerable
    {
        [SerializeField] private AnimationClip m_Animation;
        [SerializeField] private bool m_PlayAutomatically = true;
        [SerializeField] private WrapMode m_WrapMode;
        [SerializeField] private List<AnimationClip> m_Clips = new List<AnimationClip>();
        [SerializeField] private List<string> m_ClipNames = new List<string>();

        private List<AnimationState> states;
        private bool started;

        public AnimationClip clip { get { return m_Animation; } set { m_Animation = value; } }
        public bool playAutomatically { get { return m_PlayAutomatically; } set { m_PlayAutomatically = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }

        private List<AnimationState> States
        {
            get
            {
                if (states == null)
                {
                    states = new List<AnimationState>();
                    for (int i = 0; i < m_Clips.Count; i++)
                    {
                        states.Add(new AnimationState { name = m_ClipNames[i], clip = m_Clips[i] });
                    }
                }
                return states;
            }
        }

        public AnimationState this[string name]
        {
            get { return States.Find(s => s.name == name); }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_Clips.Add(clip);
            m_ClipNames.Add(newName);
            States.RemoveAll(s => s.name == newName);
            States.Add(new AnimationState { name = newName, clip = clip });
        }

        public AnimationClip GetClip(string name)
        {
            var state = this[name];
            return state != null ? state.clip : null;
        }

        public int GetClipCount() { return States.Count; }

        public bool isPlaying { get { return States.Exists(s => s.enabled); } }

        public bool IsPlaying(string name)
        {
            var state = this[name];
            return state != null && state.enabled;
        }

        public bool Play(PlayMode mode = PlayMode.StopSameLayer)
        {
            if (m_Animation == null) return false;
            if (this[m_Animation.name] == null) AddClip(m_Animation, m_Animation.name);
            return Play(m_Animation.name, mode);
        }

        /// <summary>
        /// Plays the named state from its current time; the other states stop and rewind.
        /// </summary>
        public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
        {
            started = true;
            var state = this[animation];
            if (state == null)
            {
                Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
                return false;
            }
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

        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            Play(animation, mode);
        }

        public void Stop()
        {
            foreach (var state in States)
            {
                state.enabled = false;
                state.time = 0f;
            }
        }

        public void Stop(string name)
        {
            var state = this[name];
            if (state == null) return;
            state.enabled = false;
            state.time = 0f;
        }

        public void Rewind()
        {
            foreach (var state in States) state.time = 0f;
        }

        public void Rewind(string name)
        {
            var state = this[name];
            if (state != null) state.time = 0f;
        }

        public IEnumerator GetEnumerator()
        {
            return States.ToArray().GetEnumerator();
        }

        /// <summary>
        /// Advances the playing states; a Once/Default clip stops and rewinds at its end (or at 0 when
        /// running backwards), ClampForever holds its end, Loop wraps. Events passed are sent to the object.
        /// </summary>
        internal override void EngineUpdate()
        {
            if (!started)
            {
                started = true;
                if (m_PlayAutomatically && m_Animation != null) Play();
            }
            float dt = Time.deltaTime;
            foreach (var state in States.ToArray())
            {
                if (!state.enabled || state.speed == 0f) continue;
                float from = state.time;
                float to = from + dt * state.speed;
                float length = state.length;
                FireEvents(state, from, Mathf.Clamp(to, 0f, length));
                WrapMode wrap = state.wrapMode != WrapMode.Default ? state.wrapMode
                    : (m_WrapMode != WrapMode.Default ? m_WrapMode : (state.clip != null ? state.clip.wrapMode : WrapMode.Default));
                bool ended = state.speed > 0f ? to >= length : to <= 0f;
                if (!ended)
                {
                    state.time = to;
                }
                else if (wrap == WrapMode.Loop && length > 0f)
                {
                    state.time = to - Mathf.Floor(to / length) * length;
                }
                else if (wrap == WrapMode.ClampForever)
                {
                    state.time = Mathf.Clamp(to, 0f, length);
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
            if (state.clip == null) return;
            foreach (var evt in state.clip.events)
            {
                bool passed = to > from ? (evt.time > from || from == 0f && evt.time == 0f) && evt.time <= to : evt.time < from && evt.time >= to;
                if (!passed || string.IsNullOrEmpty(evt.functionName)) continue;
                evt.animationState = state;
                gameObject.SendMessage(evt.functionName, evt, evt.messageOptions);
            }
        }
    }
}
