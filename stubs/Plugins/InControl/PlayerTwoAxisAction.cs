// Stand-in of the InControl input library: PlayerTwoAxisAction, a stick made of four PlayerActions
// (X = right - left, Y = up - down, each within -1..1).
using UnityEngine;

namespace InControl
{
    public class PlayerTwoAxisAction
    {
        readonly PlayerAction m_negativeX;
        readonly PlayerAction m_positiveX;
        readonly PlayerAction m_negativeY;
        readonly PlayerAction m_positiveY;

        internal PlayerTwoAxisAction(PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            m_negativeX = negativeX;
            m_positiveX = positiveX;
            m_negativeY = negativeY;
            m_positiveY = positiveY;
            Enabled = true;
        }

        public bool Enabled { get; set; }

        public float X
        {
            get { return Enabled ? Mathf.Clamp(m_positiveX.Value - m_negativeX.Value, -1f, 1f) : 0f; }
        }

        public float Y
        {
            get { return Enabled ? Mathf.Clamp(m_positiveY.Value - m_negativeY.Value, -1f, 1f) : 0f; }
        }

        public Vector2 Value
        {
            get { return new Vector2(X, Y); }
        }

        /// <summary>Degrees clockwise from up (see Utility.VectorToAngle).</summary>
        public float Angle
        {
            get { return Utility.VectorToAngle(Value); }
        }
    }
}
