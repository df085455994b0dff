// Stand-in of the Unity engine: YieldInstruction, Coroutine, WaitForSeconds (scaled time), WaitForEndOfFrame.
// The coroutine scheduler (UnityEngine.StandIn.Coroutines) reads them.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        // Nested enumerators being run (top = innermost).
        internal readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
        internal bool m_Done;
        // What the coroutine waits for, and the frame it started waiting in.
        internal object m_Wait;
        internal double m_WaitUntil;
        internal int m_WaitFrame;

        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
        public WaitForEndOfFrame() { }
    }
}
