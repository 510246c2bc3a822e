// Stand-in for UnityEngine's MonoBehaviour, YieldInstruction, WaitForSeconds and Coroutine, written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal Engine.Messages m_Messages;
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnabledState;     // OnEnable was sent and OnDisable not yet
        internal bool m_HasCoroutines;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { Frame, Seconds, Routine }

        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal Wait m_Wait;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal Coroutine m_WaitFor;
        internal List<Coroutine> m_Waiters;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }
}
