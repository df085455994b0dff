/*
 * Tracks hover and mouse buttons for a RectTransform by polling each frame instead of using
 * event-system callbacks. Hover requires the last active input device to be keyboard-and-mouse and
 * the mouse to lie inside the transform's screen rect, which is rebuilt every Update. While
 * hovered and interactable, Update fires OnClick on the frame a button is pressed and OnHold on
 * every frame it is held. Handling pauses, and the hover state stays frozen, while a message box,
 * dropdown menu or tutorial message is visible, unless the matching m_interactBehind flag allows
 * it.
 */
namespace Gui
{
    [UnityEngine.RequireComponent(typeof(UnityEngine.RectTransform))]
    public class ManualMouseSelectorNoRay : UnityEngine.MonoBehaviour
    {
        public delegate void OnEventDelegate();
        public delegate void OnClickEventDelegate(UnityEngine.EventSystems.PointerEventData.InputButton buttonPressed);

        public bool Interactable
        {
            get { return m_interactable; }
            set
            {
                if (m_interactable == value)
                    return;

                m_interactable = value;

                // Only activeSelf is checked. When the object itself is inactive, the new value is
                // stored but hover isn't updated.
                if (!gameObject.activeSelf)
                    return;

                // Switching on fires OnPointerEnter at once if the mouse is already inside.
                // Switching off fires OnPointerExit only if hover was set.
                if (m_interactable && m_isAwake)
                {
                    RefreshSelectorRect();
                    if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && m_selectorRect.Contains(UnityEngine.Input.mousePosition))
                        PointerEnter();
                }
                else if (!m_interactable && m_pointerOver)
                    PointerExit();
            }
        }

        public OnEventDelegate OnPointerEnter;
        public OnEventDelegate OnPointerExit;
        public OnClickEventDelegate OnClick;
        public OnClickEventDelegate OnHold;
        [UnityEngine.SerializeField]
        private bool m_interactable = false;
        [RuntimeOnlyReadOnly]
        [UnityEngine.SerializeField]
        private bool m_pointerOver;
        /// <summary>
        /// Each flag lets this selector keep working while the named overlay is visible. When a
        /// flag is false, that overlay pauses OnEnable, OnDisable and Update handling.
        /// </summary>
        [UnityEngine.Space]
        [UnityEngine.SerializeField]
        private bool m_interactBehindMessageBox;
        [UnityEngine.SerializeField]
        private bool m_interactBehindDropDown;
        [UnityEngine.SerializeField]
        private bool m_interactBehindTutorial;
        private UnityEngine.RectTransform m_selectorRectTransform;
        private UnityEngine.Rect m_selectorRect = new UnityEngine.Rect();
        private bool m_isAwake;

        private void Awake()
        {
            m_isAwake = true;

            m_selectorRectTransform = transform as UnityEngine.RectTransform;
        }

        private void OnEnable()
        {
            if (!m_interactable)
                return;

            if (!m_interactBehindMessageBox && MessageBox.visible)
                return;

            if (!m_interactBehindDropDown && DropdownMenu.IsVisible)
                return;

            if (!m_interactBehindTutorial && TutorialMessage.visible)
                return;

            // Awake caches the RectTransform, and RefreshSelectorRect needs it.
            if (!m_isAwake)
                return;

            RefreshSelectorRect();
            if (!m_pointerOver && VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && m_selectorRect.Contains(UnityEngine.Input.mousePosition))
                PointerEnter();
        }

        private void OnDisable()
        {
            if (!m_interactable)
                return;

            if (!m_interactBehindMessageBox && MessageBox.visible)
                return;

            if (!m_interactBehindDropDown && DropdownMenu.IsVisible)
                return;

            if (!m_interactBehindTutorial && TutorialMessage.visible)
                return;

            // On disable, hover is cleared only if the mouse has left the rect or the device has
            // changed. If the mouse is still inside, m_pointerOver stays true and no exit fires.
            RefreshSelectorRect();
            if (m_pointerOver)
            {
                if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && m_selectorRect.Contains(UnityEngine.Input.mousePosition))
                {
                    // Don't do anything
                }
                else
                {
                    if (m_pointerOver)
                        PointerExit();
                }
            }
        }

        /// <summary>
        /// These helpers don't check the current state themselves, so each caller tests
        /// m_pointerOver before calling to avoid duplicate callbacks.
        /// </summary>
        private void PointerEnter()
        {
            if (OnPointerEnter != null)
                OnPointerEnter();
            m_pointerOver = true;
        }

        private void PointerExit()
        {
            if (OnPointerExit != null)
                OnPointerExit();
            m_pointerOver = false;
        }

        private void Update()
        {
            if (!m_interactable)
                return;

            if (!m_interactBehindMessageBox && MessageBox.visible)
                return;

            if (!m_interactBehindDropDown && DropdownMenu.IsVisible)
                return;

            if (!m_interactBehindTutorial && TutorialMessage.visible)
                return;

            RefreshSelectorRect();
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && m_selectorRect.Contains(UnityEngine.Input.mousePosition))
            {
                if (!m_pointerOver)
                    PointerEnter();
            }
            else if (m_pointerOver)
            {
                PointerExit();
            }

            // Buttons are read after hover is refreshed, so a press on the very frame the mouse
            // enters still counts.
            if (m_pointerOver)
            {
                if (OnClick != null)
                {
                    // At most one OnClick fires per frame, checked in the order left, right,
                    // middle. Pressing left and right on the same frame reports only left.
                    if (UnityEngine.Input.GetMouseButtonDown(0))
                    {
                        OnClick(UnityEngine.EventSystems.PointerEventData.InputButton.Left);
                    }
                    else if (UnityEngine.Input.GetMouseButtonDown(1))
                    {
                        OnClick(UnityEngine.EventSystems.PointerEventData.InputButton.Right);
                    }
                    else if (UnityEngine.Input.GetMouseButtonDown(2))
                    {
                        OnClick(UnityEngine.EventSystems.PointerEventData.InputButton.Middle);
                    }
                }

                // The hold checks are independent, so two held buttons produce two OnHold calls
                // each frame.
                if (OnHold != null)
                {
                    if (UnityEngine.Input.GetMouseButton(0))
                        OnHold(UnityEngine.EventSystems.PointerEventData.InputButton.Left);
                    if (UnityEngine.Input.GetMouseButton(1))
                        OnHold(UnityEngine.EventSystems.PointerEventData.InputButton.Right);
                    if (UnityEngine.Input.GetMouseButton(2))
                        OnHold(UnityEngine.EventSystems.PointerEventData.InputButton.Middle);
                }
            }
        }

        /// <summary>
        /// The rect is built from world corners 0 (bottom-left) and 2 (top-right), and the Contains
        /// tests compare it with screen-pixel mouse coordinates.
        /// </summary>
        private void RefreshSelectorRect()
        {
            var worldCorners = new UnityEngine.Vector3[4];
            m_selectorRectTransform.GetWorldCorners(worldCorners);
            m_selectorRect.position = worldCorners[0];
            m_selectorRect.width = worldCorners[2].x - m_selectorRect.x;
            m_selectorRect.height = worldCorners[2].y - m_selectorRect.y;
        }
    }
}
