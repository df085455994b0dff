/*
 * Drives a single-axis scrollbar handle. It keeps three linked values: a normalized position
 * clamped to 0..1, an axis coordinate interpolated between two configured handle positions, and an
 * optional discrete step index. Callers set the position by value, by delta or by step, and
 * pointer drags set it by the raw axis coordinate. Every path goes through SetPosition(float,
 * bool), which moves the handle's anchoredPosition along the chosen axis and raises the change
 * callbacks. Awake must run first: it records the handle size, registers the pointer entries on
 * the handle's EventTrigger, and finds the raycaster and canvas scaler. With the gamepad hint
 * enabled, an icon is inserted at the track start and the handle range is shortened while a
 * gamepad is active.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Gui.Scroll
{
    public class Scrollbar : MonoBehaviour
    {
        public enum Navigation
        {
            Vertical,
            Horizontal
        }

        /// <summary>
        /// Arguments are the normalized position (0..1), the axis coordinate in the handle's
        /// anchored space, and the current step index, which stays 0 when steps are unlimited.
        /// </summary>
        public delegate void OnScrollPositionChanged(float normalizedPosition, float position, int step);

        public delegate void OnDrag();

        /// <summary>
        /// Kept as a reference object so RefreshHintImage can shift the stored coordinate in place.
        /// </summary>
        [Serializable]
        public class HandlePosition
        {
            public float pos;
        }

        private enum GamepadHintType
        {
            LeftStick,
            RightStick
        }

        [SerializeField]
        private RectTransform m_lineRect;

        [SerializeField]
        private RectTransform m_handleRect;

        [SerializeField]
        private Navigation m_navigation;

        /// <summary>
        /// Normalized 0 maps to this anchored coordinate and 1 maps to m_handleLastPosition. First
        /// may be greater than last, which reverses the direction of travel.
        /// </summary>
        [SerializeField]
        private HandlePosition m_handleFirstPosition;

        [SerializeField]
        private HandlePosition m_handleLastPosition;

        /// <summary>
        /// With N steps there are N+1 grid points at i/N. Negative values are raised to 0 in Awake.
        /// </summary>
        [SerializeField]
        [Tooltip("0 for unlimited")]
        private int m_stepsCount;

        /// <summary>
        /// Multiplied component-wise with the original sizeDelta while the pointer hovers over the
        /// handle and no drag is in progress.
        /// </summary>
        [SerializeField]
        private Vector2 m_handlePointerOverScale = new Vector2(1.2f, 1.2f);

        /// <summary>
        /// When SetVisible(false) is called, the whole scrollbar object is deactivated only if this
        /// is set. The handle is deactivated only if m_hideScrollbarHandle is set.
        /// </summary>
        [Header("If has enough space")]
        [SerializeField]
        private bool m_hideScrollbar;

        [SerializeField]
        [ShowWhen("m_hideScrollbar", ShowWhenAttribute.Condition.Equals, false)]
        private bool m_hideScrollbarHandle = true;

        [Header("Gamepad Hint")]
        [SerializeField]
        [Tooltip("Show left/right stick icon if using gamepad")]
        [RuntimeReadOnly]
        private bool m_useGamepadHint;

        [SerializeField]
        [ShowWhen("m_useGamepadHint", ShowWhenAttribute.Condition.Equals, true)]
        private GamepadHintType m_hintType;

        [SerializeField]
        [ShowWhen("m_useGamepadHint", ShowWhenAttribute.Condition.Equals, true)]
        private float m_hintImagePadding;

        [SerializeField]
        [ShowWhen("m_useGamepadHint", ShowWhenAttribute.Condition.Equals, true)]
        private float m_hintSpacing;

        private float m_normalizedPosition;

        private float m_position;
        /// <summary>
        /// Overwritten in Awake with the handle's authored size, so hover scaling always starts
        /// from the real size.
        /// </summary>
        private Vector2 m_originalHandleSizeDelta = new Vector2(1, 1);

        private GraphicRaycaster m_handleRaycaster;
        private bool m_pointerOver;
        private bool m_dragging;

        /// <summary>
        /// Updated only by SetPosition(int), SetStepsCount, and the closest-step check in
        /// SetPosition(float) when stepsCount is above 0.
        /// </summary>
        private int m_step;

        /// <summary>
        /// Starts false, so the SetInteractable(true) call in Awake passes its change check and
        /// enables the raycaster.
        /// </summary>
        private bool m_interactable;
        private bool m_visible;

        private Image m_hintImage;
        private bool m_isShowingHint;

        private CanvasScaler m_scaler;

        public OnScrollPositionChanged OnPositionChanged;
        public OnScrollPositionChanged OnPositionChangedByPointer;
        public OnScrollPositionChanged OnPositionChangedByChangingStepsCount;
        public OnScrollPositionChanged OnStepChanged;
        public OnScrollPositionChanged OnStepChangedByPointer;
        public OnDrag OnBeginDrag;
        public OnDrag OnEndDrag;

        public Navigation navigation
        {
            get { return m_navigation; }
        }

        public float normalizedPosition
        {
            get { return m_normalizedPosition; }
        }

        public int stepsCount
        {
            get { return m_stepsCount; }
        }

        public bool IsInteractable
        {
            get { return m_interactable; }
        }

        private void Awake()
        {
            // Captured before any hover scaling can change sizeDelta.
            m_originalHandleSizeDelta = m_handleRect.sizeDelta;

            if (m_stepsCount < 0)
            {
                m_stepsCount = 0;
            }

            AddTriggers();

            // The handle's own raycaster is toggled by SetInteractable so the handle can stop
            // receiving pointer events.
            m_handleRaycaster = m_handleRect.GetComponent<GraphicRaycaster>();
            if (!m_handleRaycaster)
            {
                m_handleRaycaster = m_handleRect.gameObject.AddComponent<GraphicRaycaster>();
            }

            // Used in DragHandle to scale the pointer offset into the handle's units.
            m_scaler = GetComponentInParent<CanvasScaler>();

            SetInteractable(true);
        }

        private void OnDestroy()
        {
            if (m_hintImage)
            {
                Destroy(m_hintImage.gameObject);
            }
        }

        /// <summary>
        /// Unsubscribing first keeps a repeated enable from registering the handler twice.
        /// </summary>
        private void OnEnable()
        {
            VInput.onInputDeviceChanged -= DeviceChanged;
            VInput.onInputDeviceChanged += DeviceChanged;

            InitHintImage();
            RefreshHintImage();
        }

        private void OnDisable()
        {
            VInput.onInputDeviceChanged -= DeviceChanged;
        }

        /// <summary>
        /// AdjustPositions updates both position fields before the handle is moved, and only the
        /// navigation axis of anchoredPosition changes. OnPositionChanged fires before the step is
        /// recomputed, so its step argument is the one from before this move. Example with 4 steps:
        /// normalized 0.6 resolves to step 2 (grid point 0.5), and OnStepChanged fires only if that
        /// differs from the stored step.
        /// </summary>
        public void SetPosition(float position, bool isNormalizedPosition = true)
        {
            AdjustPositions(position, isNormalizedPosition);

            var anchoredPosition = m_handleRect.anchoredPosition;
            var newAnchoredPositionX = m_navigation == Navigation.Horizontal ? m_position : anchoredPosition.x;
            var newAnchoredPositionY = m_navigation == Navigation.Vertical ? m_position : anchoredPosition.y;
            m_handleRect.anchoredPosition = new Vector2(newAnchoredPositionX, newAnchoredPositionY);

            if (OnPositionChanged != null)
            {
                OnPositionChanged(m_normalizedPosition, m_position, m_step);
            }

            if (m_stepsCount > 0)
            {
                var step = CalculateClosestStep(m_normalizedPosition);
                if (step != m_step)
                {
                    m_step = step;

                    if (OnStepChanged != null)
                    {
                        OnStepChanged(m_normalizedPosition, m_position, m_step);
                    }
                }
            }
        }

        /// <summary>
        /// A zero delta returns before SetPosition, so no callbacks are raised. Otherwise the delta
        /// is added in the chosen unit space and clamped later. For example, 0.9 + 0.3 becomes 1.2,
        /// which AdjustPositions clamps to 1.
        /// </summary>
        public void IncreasePosition(float position, bool isNormalizedPosition = true)
        {
            if (position == 0)
            {
                return;
            }

            position += isNormalizedPosition ? m_normalizedPosition : m_position;
            SetPosition(position, isNormalizedPosition);
        }

        /// <summary>
        /// With unlimited steps, the step is clamped to 0 or 1 and used as a normalized position,
        /// so any positive step jumps to the end. Otherwise m_step is set before the move. The
        /// closest step then computes to the same value, so OnStepChanged is not raised on this
        /// path. Example: with 4 steps, step 3 gives position 0.75.
        /// </summary>
        public void SetPosition(int step)
        {
            if (m_stepsCount < 1)
            {
                SetPosition((float)Mathf.Clamp(step, 0, 1));
                return;
            }

            if (step == m_step)
            {
                return;
            }

            // The early return above compares the unclamped step. An out-of-range request that
            // clamps to the current step still moves the handle and raises OnPositionChanged.
            m_step = Mathf.Clamp(step, 0, m_stepsCount);
            SetPosition((1f / m_stepsCount) * m_step);
        }

        public void IncreasePosition(int steps)
        {
            if (steps == 0)
            {
                return;
            }

            // Relative to the stored step. Out-of-range results are clamped by SetPosition(int).
            steps += m_step;
            SetPosition(steps);
        }

        public void SetStepsCount(int count)
        {
            if (m_stepsCount == count)
            {
                return;
            }

            // A positive count keeps the current normalized position and only recomputes the step.
            // That raises the usual position and step callbacks, then
            // OnPositionChangedByChangingStepsCount. A count of 0 or below resets the step without
            // any callback.
            m_stepsCount = count;
            if (m_stepsCount > 0)
            {
                SetPosition(m_normalizedPosition);
                if (OnPositionChangedByChangingStepsCount != null)
                {
                    OnPositionChangedByChangingStepsCount(m_normalizedPosition, m_position, m_step);
                }
            }
            else
            {
                m_step = 0;
            }
        }

        /// <summary>
        /// Visibility follows interactability. The hint is refreshed because its visibility depends
        /// on m_interactable.
        /// </summary>
        public void SetInteractable(bool interactable)
        {
            if (m_interactable != interactable)
            {
                m_handleRaycaster.enabled = interactable;
                SetVisible(interactable);
                m_interactable = interactable;

                RefreshHintImage();
            }
        }

        /// <summary>
        /// Showing reactivates both objects; hiding respects the two hide flags. m_visible records
        /// the request even when a flag leaves the objects active.
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (m_visible != visible)
            {
                if (visible)
                {
                    if (!gameObject.activeSelf)
                    {
                        gameObject.SetActive(true);
                    }

                    if (m_handleRect && !m_handleRect.gameObject.activeSelf)
                    {
                        m_handleRect.gameObject.SetActive(true);
                    }
                }
                else
                {
                    if (gameObject.activeSelf && m_hideScrollbar)
                    {
                        gameObject.SetActive(false);
                    }

                    if (m_handleRect && m_handleRect.gameObject.activeSelf && m_hideScrollbarHandle)
                    {
                        m_handleRect.gameObject.SetActive(false);
                    }
                }
            }

            m_visible = visible;
        }

        /// <summary>
        /// Offset of the content along the scroll axis. For example, viewport 100, content 400 and
        /// normalized 0.5 give (400 - 100) * 0.5 = 150.
        /// </summary>
        public float CalculateContentPosition(float scrollSize, float contentSize)
        {
            return (contentSize - scrollSize) * m_normalizedPosition;
        }

        /// <summary>
        /// The normalized path clamps to 0..1 and interpolates. For example, first 10, last 210 and
        /// 0.25 give 10 + 200 * 0.25 = 60. The raw path clamps between the smaller and larger end
        /// so reversed ranges work, then inverts the interpolation. For example, first 210, last 10
        /// and coordinate 60 give -1/200 * (60 - 210) = 0.75.
        /// </summary>
        private void AdjustPositions(float position, bool isNormalizedPosition)
        {
            var first = m_handleFirstPosition.pos;
            var second = m_handleLastPosition.pos;
            var difference = second - first;

            if (isNormalizedPosition)
            {
                position = Mathf.Clamp(position, 0, 1);
                m_normalizedPosition = position;
                m_position = first + difference * m_normalizedPosition;
            }
            else
            {
                var min = Mathf.Min(first, second);
                var max = Mathf.Max(first, second);

                m_position = Mathf.Clamp(position, min, max);
                m_normalizedPosition = 1f / difference * (m_position - first);
            }
        }

        /// <summary>
        /// Walks the grid points in order while their distance shrinks. The first point that is
        /// farther than its predecessor means the predecessor was closest. The start value 1.1
        /// exceeds any possible distance, so the first iteration never returns. On a tie the later
        /// point wins. For example, with 2 steps and 0.25, the distances are 0.25, 0.25, 0.75, so
        /// the result is 1.
        /// </summary>
        private int CalculateClosestStep(float normalizedPosition)
        {
            if (m_stepsCount < 1)
            {
                return 0;
            }

            // Spacing between adjacent grid points.
            var magic = 1f / m_stepsCount;

            var shortestDistance = 1.1f;
            for (var i = 0; i <= m_stepsCount; i++)
            {
                var gridPosition = i * magic;
                var offset = Mathf.Abs(normalizedPosition - gridPosition);

                if (offset > shortestDistance)
                {
                    return i - 1;
                }

                shortestDistance = offset;
            }

            return m_stepsCount;
        }

        private void AddTriggers()
        {
            // An existing EventTrigger on the handle is reused. The entries are added only from
            // Awake, so once per instance.
            var trigger = m_handleRect.GetComponent<EventTrigger>();
            if (!trigger)
            {
                trigger = m_handleRect.gameObject.AddComponent<EventTrigger>();
            }

            UtilsGui.AddEntry(trigger, EventTriggerType.PointerEnter, PointerEnterHandle);
            UtilsGui.AddEntry(trigger, EventTriggerType.PointerExit, PointerExitHandle);
            UtilsGui.AddEntry(trigger, EventTriggerType.PointerDown, PointerDownHandle);
            UtilsGui.AddEntry(trigger, EventTriggerType.PointerUp, PointerUpHandle);
            UtilsGui.AddEntry(trigger, EventTriggerType.EndDrag, EndDragHandle);
            UtilsGui.AddEntry(trigger, EventTriggerType.Drag, DragHandle);
        }

        /// <summary>
        /// Picks the component that lies along the navigation axis.
        /// </summary>
        private float GetByNav(Vector2 vec)
        {
            return m_navigation == Navigation.Horizontal ? vec.x : vec.y;
        }

        private float GetByNav(float x, float y)
        {
            return m_navigation == Navigation.Horizontal ? x : y;
        }

        /// <summary>
        /// The icon is created once and only when the hint is enabled and an icon exists. It starts
        /// inactive, and RefreshHintImage turns it on. It does not take raycasts, so it cannot
        /// intercept pointer events. SetNativeSize gives it the sprite's size, which
        /// RefreshHintImage later uses as the layout offset.
        /// </summary>
        private void InitHintImage()
        {
            if (!m_useGamepadHint || m_hintImage)
            {
                return;
            }

            var icon = GetHintIcon();
            if (!icon)
            {
                return;
            }

            m_hintImage = new GameObject("_hint_image").AddComponent<Image>();
            m_hintImage.transform.SetParent(transform);
            m_hintImage.raycastTarget = false;
            m_hintImage.sprite = icon;
            m_hintImage.SetNativeSize();
            m_hintImage.transform.localScale = new Vector3(1, 1, 1);
            m_hintImage.gameObject.SetActive(false);
        }

        /// <summary>
        /// The hint is shown while the last active device is a gamepad and the bar is interactable.
        /// The block runs only on a change of that state, because it shifts m_handleFirstPosition
        /// and the line edge additively. Showing adds the offset and hiding subtracts the same
        /// amount, which restores the layout as long as the icon size and spacing are unchanged.
        /// </summary>
        private void RefreshHintImage()
        {
            if (!m_useGamepadHint || !m_hintImage)
            {
                return;
            }

            var device = VInput.lastActiveDevice == VInput.InputDevice.Gamepad && m_interactable;
            if (m_isShowingHint != device)
            {
                m_isShowingHint = device;
                m_hintImage.gameObject.SetActive(m_isShowingHint);

                // True when travel goes toward increasing coordinates on either axis, not only
                // horizontally.
                var moveToRight = m_handleFirstPosition.pos < m_handleLastPosition.pos;

                var hintRectTransform = m_hintImage.rectTransform;
                // The pivot sits on the icon edge facing the track start, so the icon grows toward
                // the track. The cross axis is centred.
                var hintPivot = moveToRight ? 0f : 1f;
                hintRectTransform.pivot = new Vector2(GetByNav(hintPivot, 0.5f), GetByNav(0.5f, hintPivot));

                // For example, with first 0, padding 5 and increasing travel, the icon edge is at
                // -5. The cross-axis coordinate is copied from the handle.
                var pos = m_handleFirstPosition.pos - (moveToRight ? m_hintImagePadding : -m_hintImagePadding);
                hintRectTransform.anchoredPosition =
                    new Vector2(GetByNav(pos, m_handleRect.anchoredPosition.x),
                                GetByNav(m_handleRect.anchoredPosition.y, pos));

                // Icon length along the axis plus spacing, signed toward the direction of travel
                // and negated when hiding. For example, width 40 and spacing 8 give +48 on show
                // and -48 on hide.
                var offset = GetByNav(m_hintImage.rectTransform.sizeDelta) + m_hintSpacing;
                if (!moveToRight)
                {
                    offset = -offset;
                }

                if (!m_isShowingHint)
                {
                    offset = -offset;
                }

                m_handleFirstPosition.pos += offset;

                // The line's start edge moves by the same offset so the track begins after the
                // icon. That edge is offsetMin for increasing travel and offsetMax otherwise.
                if (m_navigation == Navigation.Horizontal)
                {
                    if (moveToRight)
                    {
                        m_lineRect.offsetMin = new Vector2(m_lineRect.offsetMin.x + offset,
                                                           m_lineRect.offsetMin.y);
                    }
                    else
                    {
                        m_lineRect.offsetMax = new Vector2(m_lineRect.offsetMax.x + offset,
                                                           m_lineRect.offsetMax.y);
                    }
                }
                else
                {
                    if (moveToRight)
                    {
                        m_lineRect.offsetMin = new Vector2(m_lineRect.offsetMin.x,
                                                           m_lineRect.offsetMin.y + offset);
                    }
                    else
                    {
                        m_lineRect.offsetMax = new Vector2(m_lineRect.offsetMax.x,
                                                           m_lineRect.offsetMax.y + offset);
                    }
                }

                // Re-applies the normalized position so the handle is placed within the shifted
                // range.
                SetPosition(m_normalizedPosition);
            }
        }

        /// <summary>
        /// A null icon makes InitHintImage skip creating the hint.
        /// </summary>
        private Sprite GetHintIcon()
        {
            if (m_hintType == GamepadHintType.LeftStick)
            {
                return GamepadButton.GetButtonIcon(GamepadButton.ButtonType.LS);
            }

            if (m_hintType == GamepadHintType.RightStick)
            {
                return GamepadButton.GetButtonIcon(GamepadButton.ButtonType.RS);
            }

            return null;
        }

        /// <summary>
        /// Hover scaling is skipped during a drag so the handle keeps its size while dragged.
        /// </summary>
        private void PointerEnterHandle(BaseEventData eventData)
        {
            m_pointerOver = true;

            if (!m_dragging)
            {
                m_handleRect.sizeDelta = Vector2.Scale(m_originalHandleSizeDelta, m_handlePointerOverScale);
            }
        }

        /// <summary>
        /// While dragging, restoring the size is left to EndDragHandle.
        /// </summary>
        private void PointerExitHandle(BaseEventData eventData)
        {
            m_pointerOver = false;

            if (!m_dragging)
            {
                m_handleRect.sizeDelta = m_originalHandleSizeDelta;
            }
        }

        private void PointerDownHandle(BaseEventData eventData)
        {
            var data = eventData as PointerEventData;
            if (data.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            // A drag starts only when a left press lands while the pointer is over the handle.
            if (m_pointerOver)
            {
                m_dragging = true;
            }

            if (m_dragging && OnBeginDrag != null)
            {
                OnBeginDrag();
            }
        }

        private void PointerUpHandle(BaseEventData eventData)
        {
            var data = eventData as PointerEventData;
            if (data.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            // Both PointerUp and EndDrag clear the dragging flag. Whichever runs first raises
            // OnEndDrag, and the other sees false, so it fires once per drag.
            var invoke = m_dragging;
            m_dragging = false;

            if (invoke && OnEndDrag != null)
            {
                OnEndDrag();
            }
        }

        private void EndDragHandle(BaseEventData eventData)
        {
            var data = eventData as PointerEventData;
            if (data.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            var invoke = m_dragging;
            m_dragging = false;

            // PointerUp does not restore the size, so a drag that ended off the handle shrinks it
            // back here.
            if (!m_pointerOver)
            {
                m_handleRect.sizeDelta = m_originalHandleSizeDelta;
            }

            if (invoke && OnEndDrag != null)
            {
                OnEndDrag();
            }
        }

        private void DragHandle(BaseEventData eventData)
        {
            if (!m_dragging)
            {
                return;
            }

            var data = eventData as PointerEventData;
            if (data.button != PointerEventData.InputButton.Left)
            {
                return;
            }

            // The pointer coordinate minus the handle parent's position along the axis gives a raw
            // offset. It is scaled by the canvas scaler factor and passed as a non-normalized
            // position.
            var mousePos = GetByNav(data.position);
            var handleParnetPos = GetByNav(m_handleRect.parent.position);
            var position = mousePos - handleParnetPos;
            position *= GetByNav(UtilsGui.GetScalerFactor(m_scaler));

            // SetPosition updates m_step, so the old value is kept to detect a step change caused
            // by the pointer. Such a change raises both OnStepChanged and OnStepChangedByPointer.
            var oldStep = m_step;
            SetPosition(position, false);

            if (OnPositionChangedByPointer != null)
            {
                OnPositionChangedByPointer(m_normalizedPosition, m_position, m_step);
            }

            if (m_stepsCount > 0 && m_step != oldStep && OnStepChangedByPointer != null)
            {
                OnStepChangedByPointer(m_normalizedPosition, m_position, m_step);
            }
        }

        /// <summary>
        /// Switching to a non-keyboard/mouse device cancels hover and drag, restores the handle
        /// size, and raises OnEndDrag if a drag was in progress. The hint is refreshed for every
        /// device change.
        /// </summary>
        private void DeviceChanged(VInput.InputDevice newDevice)
        {
            if (newDevice != VInput.InputDevice.KeyboardMouse)
            {
                m_handleRect.sizeDelta = m_originalHandleSizeDelta;
                var isPressed = m_dragging;

                m_dragging = false;
                m_pointerOver = false;

                //Notify
                if (isPressed && OnEndDrag != null)
                {
                    OnEndDrag();
                }
            }

            RefreshHintImage();
        }

        #region TEST
        /// <summary>
        /// Returns the handle's anchored coordinate on the navigation axis, or 0 without a handle.
        /// </summary>
        public float _GetHandlePosition()
        {
            if (m_handleRect == null)
            {
                return 0;
            }

            return GetByNav(m_handleRect.anchoredPosition); 
        }
        #endregion
    }
}
