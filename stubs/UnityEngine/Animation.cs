// Stand-in for UnityEngine's Animation, AnimationState, AnimationClip and WrapMode, written for this project.
// Nothing is posed, but a playing state's time runs with the game clock (Time.time, times its speed), wraps or
// stops by its wrap mode, as the engine's does: the game reads normalizedTime and isPlaying back.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum WrapMode
    {
        Default = 0,
        Once = 1,
        Clamp = 1,
        Loop = 2,
        PingPong = 4,
        ClampForever = 8,
    }

    public class AnimationClip : Object
    {
        internal float m_Length;
        public WrapMode wrapMode;

        public AnimationClip() : this(1f) { }

        // stand-in only: a blank clip of the given length in seconds
        public AnimationClip(float length) { name = ""; m_Length = length; }

        public float length { get { return m_Length; } }
    }

    public class AnimationState
    {
        internal Animation m_Owner;
        internal AnimationClip m_Clip;
        internal string m_Name;
        internal bool m_Playing;
        float m_Time;        // seconds into the clip at m_Stamp
        float m_Stamp;       // Time.time when m_Time was last brought up to date
        float m_Speed = 1f;
        WrapMode m_WrapMode;

        internal AnimationState(Animation owner, string name, AnimationClip clip)
        {
            m_Owner = owner;
            m_Name = name;
            m_Clip = clip;
            m_Stamp = Time.time;
        }

        internal AnimationState CopyFor(Animation owner)
        {
            var s = (AnimationState)MemberwiseClone();
            s.m_Owner = owner;
            return s;
        }

        float Length { get { return m_Clip != null && m_Clip.length > 0f ? m_Clip.length : 0f; } }

        WrapMode Mode
        {
            get
            {
                WrapMode w = m_WrapMode;
                if (w == WrapMode.Default && m_Clip != null) w = m_Clip.wrapMode;
                if (w == WrapMode.Default && m_Owner != null) w = m_Owner.wrapMode;
                return w;
            }
        }

        // bring the time up to the present frame
        internal void Sync()
        {
            float now = Time.time;
            if (!m_Playing) { m_Stamp = now; return; }
            float dt = now - m_Stamp;
            if (dt <= 0f) return;   // (FixedUpdate reads an earlier clock; time never runs back)
            m_Stamp = now;
            m_Time += dt * m_Speed;
            float len = Length;
            switch (Mode)
            {
                case WrapMode.Loop:
                    break;  // the time keeps counting up (normalizedTime passes 1, 2, ...)
                case WrapMode.PingPong:
                    break;
                case WrapMode.ClampForever:
                    if (m_Time > len) m_Time = len;
                    if (m_Time < 0f) m_Time = 0f;
                    break;
                default:
                    // played through (forward past the end or backward past the start): stop and rewind
                    if (m_Time > len || m_Time < 0f)
                    {
                        m_Playing = false;
                        m_Time = 0f;
                    }
                    break;
            }
        }

        public string name { get { return m_Name; } }
        public AnimationClip clip { get { return m_Clip; } }
        public bool enabled { get { Sync(); return m_Playing; } set { Sync(); m_Playing = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { Sync(); m_WrapMode = value; } }
        public float speed { get { return m_Speed; } set { Sync(); m_Speed = value; } }
        public float length { get { return Length; } }

        public float time { get { Sync(); return m_Time; } set { Sync(); m_Time = value; } }

        public float normalizedTime
        {
            get { Sync(); float len = Length; return len > 0f ? m_Time / len : 0f; }
            set { Sync(); m_Time = value * Length; }
        }
    }

    public class Animation : Behaviour
    {
        // the states by name, with the Animation they belong to (so a copy made by Instantiate gets its own)
        class StateTable
        {
            public Animation owner;
            public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        }

        public AnimationClip clip;
        public WrapMode wrapMode;
        StateTable m_Table;

        public Animation() { }

        Dictionary<string, AnimationState> States
        {
            get
            {
                if (m_Table == null || !ReferenceEquals(m_Table.owner, this))
                {
                    var t = new StateTable { owner = this };
                    if (m_Table != null)
                        foreach (var kv in m_Table.states) t.states[kv.Key] = kv.Value.CopyFor(this);
                    m_Table = t;
                }
                return m_Table.states;
            }
        }

        // stand-in for the clips set up in the editor: a state is made for any name asked for, with a blank clip
        public AnimationState this[string name]
        {
            get
            {
                var states = States;
                AnimationState s;
                if (!states.TryGetValue(name, out s))
                {
                    AnimationClip c = clip != null && clip.name == name ? clip : new AnimationClip();
                    if (c.name == "") c.name = name;
                    s = new AnimationState(this, name, c);
                    states[name] = s;
                }
                return s;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            States[newName] = new AnimationState(this, newName, clip);
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in States.Values)
                    if (s.enabled) return true;
                return false;
            }
        }

        // plays the named state and stops the others
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            foreach (AnimationState s in States.Values)
                if (s != target) s.enabled = false;
            target.enabled = true;
            return true;
        }

        // nothing is blended here, so a cross-fade is a Play
        public void CrossFade(string animation) { Play(animation); }
    }
}
