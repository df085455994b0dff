// Stand-in of the LeanPool library: runs delayed despawns from the engine's frame loop (a hidden
// object made on the first delayed Despawn; game time, so it waits while the game is paused).
using System.Collections.Generic;
using UnityEngine;

namespace Lean
{
    internal sealed class LeanPoolDespawner : MonoBehaviour
    {
        struct Pending
        {
            public GameObject clone;
            public float dueTime;
            public bool destroyUnpooled;
        }

        static LeanPoolDespawner s_instance;
        readonly List<Pending> m_pending = new List<Pending>();

        internal static void Schedule(GameObject clone, float delay, bool destroyUnpooled)
        {
            if (s_instance == null)
            {
                s_instance = new GameObject("LeanPool Despawner").AddComponent<LeanPoolDespawner>();
            }
            Cancel(clone);
            Pending pending;
            pending.clone = clone;
            pending.dueTime = Time.time + delay;
            pending.destroyUnpooled = destroyUnpooled;
            s_instance.m_pending.Add(pending);
        }

        internal static void Cancel(GameObject clone)
        {
            if (s_instance != null)
            {
                s_instance.m_pending.RemoveAll(p => p.clone == clone);
            }
        }

        internal static void CancelAll()
        {
            if (s_instance != null)
            {
                s_instance.m_pending.Clear();
            }
        }

        void Update()
        {
            List<Pending> due = m_pending.FindAll(p => Time.time >= p.dueTime);
            m_pending.RemoveAll(p => Time.time >= p.dueTime);
            foreach (Pending pending in due)
            {
                if (pending.clone != null)
                {
                    LeanPool.Despawn(pending.clone, 0f, pending.destroyUnpooled);
                }
            }
        }
    }
}
