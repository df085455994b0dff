// Stand-in of the Unity engine: Behaviour (enabled, isActiveAndEnabled). Every Behaviour, the game's
// scripts and the stand-in's own, gets the player loop's messages (Awake, OnEnable, Start, Update...).
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        internal bool m_Enabled = true;
        // Player loop state: Awake called, Start called, OnEnable called (and no OnDisable since).
        internal bool m_Awoken;
        internal bool m_Started;
        internal bool m_EnabledCalled;

        public Behaviour() { }

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                PlayerLoop.OnEnabledChanged(this);
            }
        }

        // True once OnEnable has run and until OnDisable, as in the engine.
        public bool isActiveAndEnabled { get { return m_EnabledCalled && !m_Destroyed; } }
    }
}
