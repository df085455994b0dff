/*
 * Holds per-source scroll toggles and turns the current input into scroll queries: a scaled
 * mouse-wheel amount and four directional booleans. A stick direction counts once its axis value
 * exceeds 0.5, and the d-pad counts through VInput's boolean directions.
 */
namespace Gui.Scroll
{
    [System.Serializable]
    public class ScrollInput
    {
        [System.Serializable]
        public class MouseScrolling
        {
            public bool enabled = true;
            public bool ifPointerOver = true;
            public float speed = 100f;
        }

        public bool leftStick = true;
        public bool rightStick;
        public bool dPad = true;
        public MouseScrolling mouseScrolling;

        public float GetMouseInput(bool isPointerOver)
        {
            if (mouseScrolling.enabled)
            {
                // With ifPointerOver false the wheel works anywhere. One notch up (delta y of 1)
                // at speed 100 returns 100.
                if (!mouseScrolling.ifPointerOver || isPointerOver)
                    return UnityEngine.Input.mouseScrollDelta.y * mouseScrolling.speed;
            }

            return 0f;
        }

        public bool IsInputLeft()
        {
            // && binds tighter than ||, so each source is gated only by its own toggle.
            return leftStick && VInput.GuiLSLeft > 0.5f || rightStick && VInput.GuiRSLeft > 0.5f || dPad && VInput.GuiLeft;
        }

        public bool IsInputRight()
        {
            return leftStick && VInput.GuiLSRight > 0.5f || rightStick && VInput.GuiRSRight > 0.5f || dPad && VInput.GuiRight;
        }

        public bool IsInputUp()
        {
            return leftStick && VInput.GuiLSUp > 0.5f || rightStick && VInput.GuiRSUp > 0.5f || dPad && VInput.GuiUp;
        }

        public bool IsInputDown()
        {
            return leftStick && VInput.GuiLSDown > 0.5f || rightStick && VInput.GuiRSDown > 0.5f || dPad && VInput.GuiDown;
        }
    }
}
