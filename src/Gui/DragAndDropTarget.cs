/*
 * Turns a UI element into a drop target for the shared DragAndDrop session. It reacts to pointer
 * enter and exit from a ManualMouseSelector, but only while a drag is running. Callbacks
 * registered through OnEnter, OnExit, OnDrop and OnImageArrive decide whether the dragged image
 * flies onto this target's image, whether a drop is accepted, and what happens when the image
 * arrives.
 */
using System;
using UnityEngine;

namespace Gui
{
    public class DragAndDropTarget : MonoBehaviour
    {
        [SerializeField]
        private ManualMouseSelector m_mouseSelector;
        [SerializeField]
        private UnityEngine.UI.Image m_imageWhereDrop;

        private Func<object, bool> m_onEnterAction;
        private Action m_onExitAction;
        private Func<object, bool> m_onDropAction;
        private Action<object> m_onImageArriveAction;

        private void OnEnable()
        {
            m_mouseSelector.OnPointerEnter -= OnPointerEnter;
            m_mouseSelector.OnPointerEnter += OnPointerEnter;
            m_mouseSelector.OnPointerExit -= OnPointerExit;
            m_mouseSelector.OnPointerExit += OnPointerExit;
        }

        private void OnDisable()
        {
            m_mouseSelector.OnPointerEnter -= OnPointerEnter;
            m_mouseSelector.OnPointerExit -= OnPointerExit;
        }

        public void OnEnter(Func<object, bool> action)
        {
            m_onEnterAction = action;
        }

        public void OnExit(Action action)
        {
            m_onExitAction = action;
        }

        public void OnImageArrive(Action<object> action)
        {
            m_onImageArriveAction = action;
        }

        public void OnDrop(Func<object, bool> action)
        {
            m_onDropAction = action;
        }

        private void OnPointerEnter()
        {
            if (!DragAndDrop.IsDragging)
            {
                return;
            }

            // The answer from OnEnter only chooses whether the clone flies to m_imageWhereDrop;
            // with no enter callback the clone keeps following the cursor. The drop lambda reads
            // m_onDropAction at drop time, so a handler set later still applies, and a missing
            // handler rejects the drop.
            var showImage = m_onEnterAction != null && m_onEnterAction(Gui.DragAndDrop.DraggedObject);
            Gui.DragAndDrop.TargetEnter(content => m_onDropAction != null && m_onDropAction(content), showImage ? m_imageWhereDrop : null, () =>
            {
                if (m_onImageArriveAction != null)
                {
                    m_onImageArriveAction(Gui.DragAndDrop.DraggedObject);
                }
            });
        }

        private void OnPointerExit()
        {
            if (!DragAndDrop.IsDragging)
            {
                return;
            }

            // The session is told first, so the clone is already heading back to the cursor when
            // the exit callback runs.
            Gui.DragAndDrop.TargetExit();
            if(m_onExitAction != null)
            {
                m_onExitAction();
            }
        }
    }
}
