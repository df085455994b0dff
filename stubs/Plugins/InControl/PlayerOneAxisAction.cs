// Stand-in of the InControl input library: PlayerOneAxisAction, an axis made of a negative and a
// positive PlayerAction (value = positive - negative, within -1..1).
using UnityEngine;

namespace InControl
{
    public class PlayerOneAxisAction
    {
        readonly PlayerAction m_negative;
        readonly PlayerAction m_positive;

        internal PlayerOneAxisAction(PlayerAction negativeAction, PlayerAction positiveAction)
        {
            m_negative = negativeAction;
            m_positive = positiveAction;
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public float Value
        {
            get { return Enabled ? Mathf.Clamp(m_positive.Value - m_negative.Value, -1f, 1f) : 0f; }
        }

        public static implicit operator float(PlayerOneAxisAction action)
        {
            return action.Value;
        }
    }
}
