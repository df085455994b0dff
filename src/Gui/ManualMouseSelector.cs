/*
 * Turns Unity event-system pointer callbacks into hover, click, hold and left-button drag
 * notifications exposed as delegate fields, all gated by Interactable. Hover is tracked in
 * m_pointerOver and drag in m_isDragging. The private PointerEnter, PointerExit, BeginDrag and
 * EndDrag helpers fire delegates only when those flags actually change. Switching interaction off,
 * or disabling the component, ends any drag first and then any hover. Switching it on, or
 * enabling, works out hover again from the current mouse position: an optional immediate
 * screen-rect test, then a raycast through this object's GraphicRaycaster on the next Update.
 */
using UnityEngine.EventSystems;

namespace Gui
{
    [UnityEngine.RequireComponent(typeof(UnityEngine.RectTransform))]
    [UnityEngine.RequireComponent(typeof(UnityEngine.UI.Image))]
    [UnityEngine.RequireComponent(typeof(UnityEngine.UI.GraphicRaycaster))]
    public class ManualMouseSelector : UnityEngine.MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public delegate void OnEventDelegate();
        public delegate void OnClickEventDelegate(PointerEventData.InputButton buttonPressed);

        public bool Interactable
        {
            get { return m_interactable; }
            // Switching off fires OnEndDrag and then OnPointerExit, but only for states that were
            // active. Switching on schedules a fresh hover check instead of waiting for the next
            // pointer-enter event.
            set
            {
                if (m_interactable == value)
                    return;

                m_interactable = value;

                if (!m_interactable)
                {
                    EndDrag();
                    PointerExit();
                }

                if (m_interactable)
                    CheckPointerOver();
            }
        }

        public bool IsPointerOver { get { return m_pointerOver; } }

        public OnEventDelegate OnPointerEnter;
        public OnEventDelegate OnPointerExit;
        public OnEventDelegate OnBeginDrag;
        public OnEventDelegate OnDrag;
        public OnEventDelegate OnEndDrag;
        public OnClickEventDelegate OnClick;
        public OnClickEventDelegate OnHold;
        /// <summary>
        /// When true, CheckPointerOver sets hover at once from the rect test, and the raycast on
        /// the next Update can then correct it.
        /// </summary>
        [UnityEngine.SerializeField]
        private bool m_checkRectFirst = true;
        [UnityEngine.SerializeField]
        private bool m_interactable = false;
        [RuntimeOnlyReadOnly]
        [UnityEngine.SerializeField]
        private bool m_pointerOver;
        [RuntimeOnlyReadOnly]
        [UnityEngine.SerializeField]
        private bool m_isDragging;
        private UnityEngine.RectTransform m_selectorRectTransform;
        private UnityEngine.UI.GraphicRaycaster m_raycaster;
        private UnityEngine.Rect m_selectorRect = new UnityEngine.Rect();
        /// <summary>
        /// CheckPointerOver sets this and Update consumes it once. Update runs only while enabled,
        /// so a request made while disabled waits until the component is enabled again.
        /// </summary>
        private bool m_checkPointerRaycastOnUpdate = false;
        /// <summary>
        /// Before Awake the RectTransform and raycaster aren't cached yet, so CheckPointerOver
        /// returns early rather than let RefreshSelectorRect use a null transform.
        /// </summary>
        private bool m_isAwake;

        private void Awake()
        {
            m_isAwake = true;

            m_selectorRectTransform = transform as UnityEngine.RectTransform;
            m_raycaster = GetComponent<UnityEngine.UI.GraphicRaycaster>();
        }

        private void OnEnable()
        {
            if (!m_interactable)
                return;

            CheckPointerOver();
        }

        private void OnDisable()
        {
            if (!m_interactable)
                return;

            EndDrag();
            PointerExit();
        }

        private void Update()
        {
            if (m_checkPointerRaycastOnUpdate)
            {
                CheckPointerRaycast();
                m_checkPointerRaycastOnUpdate = false;
            }
        }

        private void CheckPointerOver()
        {
            if (!m_isAwake)
                return;

            if (m_checkRectFirst)
                CheckPointerRect();

            m_checkPointerRaycastOnUpdate = true;
        }

        private void CheckPointerRaycast()
        {
            if (!m_raycaster)
                return;

            // The event sits at the current mouse position, and only this object's raycaster is
            // queried.
            var data = new PointerEventData(EventSystem.current);
            data.position = UnityEngine.Input.mousePosition;

            var results = new System.Collections.Generic.List<RaycastResult>();
            m_raycaster.Raycast(data, results);

            // GraphicRaycaster returns hits sorted front to back, so hover needs this object's own
            // graphic to be the topmost hit. If a child graphic lies on top, the first result is
            // the child and hover exits.
            var raycastPressed = results.Count > 0 && results[0].gameObject == gameObject;
            if (raycastPressed)
                PointerEnter();
            else
                PointerExit();
        }

        private void RefreshSelectorRect()
        {
            // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so corners 0
            // and 2 span the rect. For example, corners (100,50) and (300,150) give x 100, y 50,
            // width 200 and height 100.
            var worldCorners = new UnityEngine.Vector3[4];
            m_selectorRectTransform.GetWorldCorners(worldCorners);
            m_selectorRect.position = worldCorners[0];
            m_selectorRect.width = worldCorners[2].x - m_selectorRect.x;
            m_selectorRect.height = worldCorners[2].y - m_selectorRect.y;
        }

        private void CheckPointerRect()
        {
            RefreshSelectorRect();
            // Input.mousePosition is in screen pixels, so this test matches only when the world
            // corners are screen pixels too, as on a screen-space overlay canvas.
            var rectPressed = m_selectorRect.Contains(UnityEngine.Input.mousePosition);

            if (rectPressed)
                PointerEnter();
            else
                PointerExit();
        }

        /// <summary>
        /// Each helper fires its delegate before it updates the flag, so during OnPointerEnter
        /// IsPointerOver still reads false. A repeated call in the same state fires nothing.
        /// </summary>
        private void PointerEnter()
        {
            if (m_pointerOver)
                return;

            if (OnPointerEnter != null)
                OnPointerEnter();
            m_pointerOver = true;
        }

        private void PointerExit()
        {
            if (!m_pointerOver)
                return;

            if (OnPointerExit != null)
                OnPointerExit();
            m_pointerOver = false;
        }

        private void BeginDrag()
        {
            if (m_isDragging)
                return;

            if (OnBeginDrag != null)
                OnBeginDrag();
            m_isDragging = true;
        }

        private void EndDrag()
        {
            if (!m_isDragging)
                return;

            if (OnEndDrag != null)
                OnEndDrag();
            m_isDragging = false;
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            if (!m_interactable)
                return;

            PointerEnter();
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            if (!m_interactable)
                return;

            PointerExit();
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (!m_interactable)
                return;

            if (OnClick != null)
                OnClick(eventData.button); 
        }

        /// <summary>
        /// OnHold fires once per press, at pointer down. OnClick, by contrast, comes after press
        /// and release on the same object.
        /// </summary>
        void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
        {
            if (!m_interactable)
                return;

            if (OnHold != null)
                OnHold(eventData.button);
        }

        void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
        {
            // Drag state follows only the left button. Releasing it also ends a drag, so
            // m_isDragging clears on release even if no end-drag event arrives.
            if (!m_interactable || eventData.button != PointerEventData.InputButton.Left)
                return;

            EndDrag();
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            if (!m_interactable || eventData.button != PointerEventData.InputButton.Left)
                return;

            BeginDrag();
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (!m_interactable || eventData.button != PointerEventData.InputButton.Left)
                return;

            if (OnDrag != null)
                OnDrag();
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            if (!m_interactable || eventData.button != PointerEventData.InputButton.Left)
                return;

            EndDrag();
        }
    }
}
