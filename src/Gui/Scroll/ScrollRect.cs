/*
 * Scrolls a content RectTransform inside this object's rect, with a Scrollbar holding the
 * normalized position, where 0 is the top. Each Update checks whether the content is taller than
 * the viewport, moves a target position from gamepad, mouse-wheel or keyboard input, clamps it to
 * 0..1 and eases the scrollbar toward it. The scrollbar's change event then places the content.
 * Dragging the scrollbar sets the target directly, so easing doesn't pull it back. A static
 * counter shared by all instances records how many currently accept wheel input, exposed as
 * IsPointerOverScrollArea.
 */
using UnityEngine.EventSystems;

namespace Gui.Scroll
{
    [UnityEngine.RequireComponent(typeof(UnityEngine.RectTransform))]
    [UnityEngine.RequireComponent(typeof(UnityEngine.UI.GraphicRaycaster))]
    [UnityEngine.RequireComponent(typeof(UnityEngine.UI.Image))]
    public class ScrollRect : UnityEngine.MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public delegate void OnIsScrollableChanged(bool isScrollable);

        [System.Serializable]
        private class Scrolling
        {
            public bool enabled = true;
            public bool reverse;
            [UnityEngine.Range(0.01f, 10f)]
            public float speed = 1f;
        }

        [System.Serializable]
        private class MouseScrolling : Scrolling
        {
            public bool ifPointerOver = true;
        }

        /// <summary>
        /// Incremented when an instance starts accepting wheel input, and decremented when it
        /// stops, becomes unscrollable or is disabled. The &gt; 0 checks keep it from going
        /// negative.
        /// </summary>
        private static int m_pointerOverScrollNum = 0;

        /// <summary> Ректтранс прокрутки. </summary>
        [UnityEngine.Tooltip("Rect to be scrolled")]
        [UnityEngine.SerializeField]
        private UnityEngine.RectTransform contentRect = null;
        [UnityEngine.SerializeField]
        private Scrollbar m_scrollbar = null;

        [UnityEngine.Header("Scrolling")]
        [UnityEngine.Range(0.01f, 10f)]
        public float globalSpeed = 1f;
        [UnityEngine.Range(0f, 1f)]
        [UnityEngine.SerializeField]
        private float m_scrollSpeed = 0.4f;
        [UnityEngine.Tooltip("Scrolling with gamepad stick")]
        [UnityEngine.SerializeField]
        private Scrolling gamepadScrolling;
        [UnityEngine.Tooltip("Scrolling with mouse wheel")]
        [UnityEngine.SerializeField]
        private MouseScrolling mouseScrolling;
        [UnityEngine.Tooltip("Scrolling with keyboard arrows")]
        [UnityEngine.SerializeField]
        private Scrolling keyboardScrolling;

        /// <summary>
        /// The desired normalized position, kept in 0..1 at the end of each Update. Input moves it
        /// and the scrollbar eases toward it.
        /// </summary>
        private float m_targetScrollPosition;
        private UnityEngine.RectTransform m_scrollRect;
        private bool m_pointerInside;
        private bool m_canScrollByMouse;
        private bool m_wasScrollable;

        public OnIsScrollableChanged OnIsScrollableChangedDelegate;

        private void Awake()
        {
            m_scrollRect = GetComponent<UnityEngine.RectTransform>();

            ResetScroll();

            // The scrollbar starts non-interactable, and Update enables it once the content
            // exceeds the viewport.
            m_scrollbar.SetInteractable(false);
        }

        private void OnEnable()
        {
            // Removing each handler before adding it keeps exactly one subscription per handler.
            m_scrollbar.OnPositionChanged -= OnScrollPositionChanged;
            m_scrollbar.OnPositionChanged += OnScrollPositionChanged;

            m_scrollbar.OnPositionChangedByPointer -= OnScrollPositionChangedByPointer;
            m_scrollbar.OnPositionChangedByPointer += OnScrollPositionChangedByPointer;
        }

        private void OnDisable()
        {
            m_scrollbar.OnPositionChanged -= OnScrollPositionChanged;
            m_scrollbar.OnPositionChangedByPointer -= OnScrollPositionChangedByPointer;

            // Releases this instance's share of the static counter, so a disabled area doesn't
            // keep IsPointerOverScrollArea true.
            if (m_canScrollByMouse)
            {
                m_canScrollByMouse = false;
                if (m_pointerOverScrollNum > 0)
                    m_pointerOverScrollNum--;
            }
        }

        private void Update()
        {
            // Content that fits needs no scrolling: snap to the top, report the change to
            // unscrollable only once, and release the wheel count.
            if (contentRect.rect.height <= m_scrollRect.rect.height)
            {
                m_scrollbar.SetInteractable(false);
                if (m_scrollbar.normalizedPosition > 0f)
                    m_scrollbar.SetPosition(0f, true);
                m_targetScrollPosition = 0;

                if (m_wasScrollable && OnIsScrollableChangedDelegate != null)
                    OnIsScrollableChangedDelegate(false);
                m_wasScrollable = false;
                if (m_canScrollByMouse)
                {
                    m_canScrollByMouse = false;
                    if (m_pointerOverScrollNum > 0)
                        m_pointerOverScrollNum--;
                }
                return;
            }

            m_scrollbar.SetInteractable(true);

            if (!m_wasScrollable && OnIsScrollableChangedDelegate != null)
                OnIsScrollableChangedDelegate(true);
            m_wasScrollable = true;

            // Recomputed every frame so the static counter follows pointer enter and exit.
            var canScrollByMouse = mouseScrolling.enabled && (!mouseScrolling.ifPointerOver || m_pointerInside);
            if (canScrollByMouse != m_canScrollByMouse)
            {
                if (canScrollByMouse)
                    m_pointerOverScrollNum++;
                else
                {
                    if (m_pointerOverScrollNum > 0)
                        m_pointerOverScrollNum--;
                }
                m_canScrollByMouse = canScrollByMouse;
            }

            // Вверх
            if (m_targetScrollPosition > 0)
            {
                // Sources are checked in the order gamepad, mouse, keyboard, and each match
                // overwrites inputValue, so when several are active the last one wins.
                float inputValue = 0f;

                if (gamepadScrolling.enabled)
                {
                    var isMoveUp = VInput.ScrollGamepad < -0.2f && !gamepadScrolling.reverse || VInput.ScrollGamepad > 0.2f && gamepadScrolling.reverse;
                    if (isMoveUp)
                    {
                        // Maps stick deflection past the 0.2 dead zone onto 0..1. A deflection of
                        // 0.6 gives (0.6−0.2)×1.25 = 0.5, and full deflection gives 1.
                        inputValue = (UnityEngine.Mathf.Abs(VInput.ScrollGamepad) - 0.2f) * 1.25f * gamepadScrolling.speed;
                    }
                }

                if (canScrollByMouse)
                {
                    var isMoveUp = VInput.ScrollMouse < 0f && !mouseScrolling.reverse || VInput.ScrollMouse > 0f && mouseScrolling.reverse;
                    if (isMoveUp)
                    {
                        // A wheel frame counts as a fixed step of 10 × speed, whatever the wheel
                        // amount.
                        inputValue = 10 * mouseScrolling.speed;
                    }
                }

                if (keyboardScrolling.enabled)
                {
                    var isMoveUp = VInput.ScrollKeyboard < 0f && !keyboardScrolling.reverse || VInput.ScrollKeyboard > 0f && keyboardScrolling.reverse;
                    if (isMoveUp)
                    {
                        inputValue = 1 * keyboardScrolling.speed;
                    }
                }

                if (inputValue > 0)
                {
                    m_targetScrollPosition -= GetSpeedByContent() * inputValue;
                }
            }

            // Вниз
            if (m_targetScrollPosition < 1)
            {
                float inputValue = 0f;

                if (gamepadScrolling.enabled)
                {
                    var isMoveDown = VInput.ScrollGamepad > 0.2f && !gamepadScrolling.reverse || VInput.ScrollGamepad < -0.2f && gamepadScrolling.reverse;
                    if (isMoveDown)
                    {
                        inputValue = (UnityEngine.Mathf.Abs(VInput.ScrollGamepad) - 0.2f) * 1.25f * gamepadScrolling.speed;
                    }
                }

                if (canScrollByMouse)
                {
                    var isMoveDown = VInput.ScrollMouse > 0f && !mouseScrolling.reverse || VInput.ScrollMouse < 0f && mouseScrolling.reverse;
                    if (isMoveDown)
                    {
                        inputValue = 10 * mouseScrolling.speed;
                    }
                }

                if (keyboardScrolling.enabled)
                {
                    var isMoveDown = VInput.ScrollKeyboard > 0f && !keyboardScrolling.reverse || VInput.ScrollKeyboard < 0f && keyboardScrolling.reverse;
                    if (isMoveDown)
                    {
                        inputValue = 1 * keyboardScrolling.speed;
                    }
                }

                inputValue = UnityEngine.Mathf.Abs(inputValue);

                if (inputValue > 0)
                {
                    m_targetScrollPosition += GetSpeedByContent() * inputValue;
                }
            }

            // Clamping keeps the target in range when an input step overshoots 0 or 1.
            m_targetScrollPosition = UnityEngine.Mathf.Clamp01(m_targetScrollPosition);
            // With m_scrollSpeed at 0.4, SmoothStep weights the target by −2(0.4)³+3(0.4)² =
            // 0.352, so each frame covers about 35% of the remaining distance. A value of 0 never
            // moves, and 1 jumps straight to the target.
            var normalizedPosition = UnityEngine.Mathf.SmoothStep(m_scrollbar.normalizedPosition, m_targetScrollPosition, m_scrollSpeed);
            m_scrollbar.SetPosition(normalizedPosition, true);
        }

        public void ResetScroll()
        {
            m_scrollbar.SetPosition(0f, true);
        }

        /// <summary>
        /// Скроллит контент.
        /// </summary>
        private void OnScrollPositionChanged(float normalizedPosition, float position, int step)
        {
            // The callback's arguments are unused. The offset comes from the scrollbar's current
            // state, and only y changes.
            UnityEngine.Vector3 pos = contentRect.anchoredPosition;
            var offsetY = m_scrollbar.CalculateContentPosition(m_scrollRect.rect.height, contentRect.rect.height);
            contentRect.anchoredPosition = new UnityEngine.Vector3(pos.x, offsetY, pos.z);
        }

        private void OnScrollPositionChangedByPointer(float normalizedPosition, float position, int step)
        {
            // Adopting the dragged position as the target stops the next Update from easing the
            // scrollbar back to the old target.
            m_targetScrollPosition = normalizedPosition;
        }

        private float GetSpeedByContent()
        {
            var height = contentRect.rect.height;
            var regionHeight = m_scrollRect.rect.height;
            // Converts one unit of content overflow into normalized terms. For example, content of
            // 1200 and a viewport of 400 give a range of 800, so globalSpeed 1 yields 1/800 × 10 =
            // 0.0125 per input unit, and one wheel frame (10) moves 0.125. Max with 1 keeps the
            // divisor at least 1.
            var scrollRange = UnityEngine.Mathf.Max(height - regionHeight, 1);

            var scrollStep = 1f / scrollRange;
            return scrollStep * globalSpeed * 10f;
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            m_pointerInside = true;
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            m_pointerInside = false;
        }

        public static bool IsPointerOverScrollArea
        {
            get { return m_pointerOverScrollNum > 0; }
        }

        public bool IsContentScrollable
        {
            // Reflects the interactability that Update set on its last run.
            get { return m_scrollbar.IsInteractable; }
        }
    }
}
