// Stand-in of the Unity engine: the coroutine scheduler. A coroutine runs at once up to its first yield,
// then resumes after Update (null, WaitForSeconds in scaled time, an AsyncOperation until isDone, any
// other value next frame; a yielded Coroutine: as soon as that one ends) or at the end of the frame
// (WaitForEndOfFrame). A yielded IEnumerator (so also a CustomYieldInstruction, WaitUntil, WaitWhile,
// WaitForSecondsRealtime) runs nested, at once, and the outer one goes on when it ends.
// Coroutines stop when their MonoBehaviour is destroyed or its GameObject deactivated.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class Coroutines
    {
        private static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static void Reset() { s_All.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("StartCoroutine: routine is null");
                return null;
            }
            GameObject go = owner.gameObject;
            if (owner.m_Destroyed || go == null || !go.IsLive || !go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine();
            co.m_Owner = owner;
            co.m_Routine = routine;
            co.m_Stack.Add(routine);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        private static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                IEnumerator top = co.m_Stack[co.m_Stack.Count - 1];
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e, co.m_Owner);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;
                if (!moved)
                {
                    co.m_Stack.RemoveAt(co.m_Stack.Count - 1);
                    if (co.m_Stack.Count == 0)
                    {
                        Finish(co);
                        ResumeWaiters(co);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                co.m_WaitFrame = Time.s_FrameCount;
                IEnumerator nested = y as IEnumerator;
                if (nested != null)
                {
                    co.m_Wait = null;
                    co.m_Stack.Add(nested);
                    continue;
                }
                co.m_Wait = y;
                WaitForSeconds ws = y as WaitForSeconds;
                if (ws != null) co.m_WaitUntil = Time.Now + ws.m_Seconds;
                return;
            }
        }

        // Coroutines that yielded this one go on at once when it ends.
        private static void ResumeWaiters(Coroutine done)
        {
            foreach (Coroutine w in s_All.ToArray())
            {
                if (w.m_Done || !ReferenceEquals(w.m_Wait, done)) continue;
                if (OwnerAlive(w)) Advance(w);
                else Finish(w);
            }
        }

        private static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            co.m_Wait = null;
        }

        private static bool OwnerAlive(Coroutine co)
        {
            MonoBehaviour o = co.m_Owner;
            return !o.m_Destroyed && o.gameObject != null && !o.gameObject.m_Destroyed && o.gameObject.activeInHierarchy;
        }

        private static bool Ready(Coroutine co, bool endOfFrame)
        {
            object w = co.m_Wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.s_FrameCount > co.m_WaitFrame && Time.s_Time >= co.m_WaitUntil;
            Coroutine other = w as Coroutine;
            if (other != null) return other.m_Done;
            AsyncOperation op = w as AsyncOperation;
            if (op != null) return op.m_IsDone;
            return Time.s_FrameCount > co.m_WaitFrame;
        }

        // Resumes the coroutines whose wait is over (after Update, or at the end of the frame).
        internal static void Resume(bool endOfFrame)
        {
            int n = s_All.Count;
            for (int i = 0; i < n; i++)
            {
                Coroutine co = s_All[i];
                if (co.m_Done) continue;
                if (!OwnerAlive(co))
                {
                    Finish(co);
                    continue;
                }
                if (Ready(co, endOfFrame)) Advance(co);
            }
        }

        internal static void Compact() { s_All.RemoveAll(c => c.m_Done); }

        internal static void Stop(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine co in s_All)
                if (co.m_Owner == owner && co.m_Routine == routine && !co.m_Done) Finish(co);
        }

        internal static void Stop(MonoBehaviour owner, Coroutine routine)
        {
            if (routine != null && routine.m_Owner == owner) Finish(routine);
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in s_All)
                if (co.m_Owner == owner && !co.m_Done) Finish(co);
        }
    }
}
