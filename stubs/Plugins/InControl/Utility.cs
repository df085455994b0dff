// Stand-in of the InControl input library: Utility.VectorToAngle.
using UnityEngine;

namespace InControl
{
    public static class Utility
    {
        /// <summary>
        /// The direction of a stick vector in degrees, clockwise from up: up 0, right 90, down 180,
        /// left 270. A zero vector gives 0.
        /// </summary>
        public static float VectorToAngle(Vector2 vector)
        {
            if (vector.x == 0f && vector.y == 0f)
            {
                return 0f;
            }
            float angle = Mathf.Atan2(vector.x, vector.y) * Mathf.Rad2Deg;
            return angle < 0f ? angle + 360f : angle;
        }
    }
}
