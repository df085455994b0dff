/*
 * Makes a UI element a drag source for the shared DragAndDrop session, driven by begin-drag and
 * end-drag events from a ManualMouseSelector. Dragging is allowed only while keyboard and mouse is
 * the last active input device, and it switches on or off when the device changes. The dragged
 * content comes from a callback registered through OnDrag. Ending a drag runs the registered end
 * action and then drops.
 */
using System;
using UnityEngine;

namespace Gui
{
    public class DragAndDropObject : MonoBehaviour
    {
        [SerializeField]
        private ManualMouseSelector m_mouseSelector;
        [SerializeField]
        private UnityEngine.UI.Image m_imageToDrag;

        private Func<object> m_contentFunc;
        private Action m_endDragAction;
        private bool m_isDraggable = true;

        public bool IsDraggable
        {
            get { return m_isDraggable; }
            set
            {
                // OnEndDrag must run before the flag is cleared, because it returns early when
                // dragging is off. This ends any drag in progress, but the end action also runs
                // when no drag is in progress.
                if (!value && m_isDraggable)
                {
                    OnEndDrag();
                }

                m_isDraggable = value;
            }
        }

        private void OnEnable()
        {
            // Removing the handler before adding it keeps exactly one subscription.
            VInput.onInputDeviceChanged -= DeviceChanged;
            VInput.onInputDeviceChanged += DeviceChanged;

            m_mouseSelector.OnBeginDrag -= OnBeginDrag;
            m_mouseSelector.OnBeginDrag += OnBeginDrag;
            m_mouseSelector.OnEndDrag -= OnEndDrag;
            m_mouseSelector.OnEndDrag += OnEndDrag;

            m_mouseSelector.Interactable = VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse;
            IsDraggable = VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse;
        }

        private void OnDisable()
        {
            VInput.onInputDeviceChanged -= DeviceChanged;

            m_mouseSelector.OnBeginDrag -= OnBeginDrag;
            m_mouseSelector.OnEndDrag -= OnEndDrag;
        }

        public void OnDrag(Func<object> makeContentFunc)
        {
            m_contentFunc = makeContentFunc;
        }

        public void OnEndDrag(Action action)
        {
            m_endDragAction = action;
        }

        private void OnBeginDrag()
        {
            if (!m_isDraggable)
            {
                return;
            }

            // A missing callback or null content starts no drag.
            var content = m_contentFunc != null ? m_contentFunc() : null;
            if (content == null)
            {
                return;
            }

            Gui.DragAndDrop.Drag(content, m_imageToDrag);
        }

        private void OnEndDrag()
        {
            if (!m_isDraggable)
            {
                return;
            }

            if (m_endDragAction != null)
            {
                m_endDragAction();
            }

            Gui.DragAndDrop.Drop();
        }

        private void DeviceChanged(VInput.InputDevice newInputDevice)
        {
            var isMouseActive = newInputDevice == VInput.InputDevice.KeyboardMouse;
            IsDraggable = isMouseActive;
            m_mouseSelector.Interactable = isMouseActive;
        }
    }
}
