// Stand-in of Unity's event system: EventSystem (the current selection, the input module tick, UI raycasts that hit nothing).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        // Enabled event systems; the first is the current one.
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

        public static EventSystem current
        {
            get { return s_Systems.Count > 0 ? s_Systems[0] : null; }
            set
            {
                int i = s_Systems.IndexOf(value);
                if (i < 0) return;
                s_Systems.RemoveAt(i);
                s_Systems.Insert(0, value);
            }
        }

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        public bool alreadySelecting { get { return m_SelectionGuard; } }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Systems.Add(this);
        }

        protected override void OnDisable()
        {
            s_Systems.Remove(this);
            base.OnDisable();
        }

        // Sends deselect to the old selection and select to the new one.
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
                return;
            }
            if (selected == m_CurrentSelected)
                return;
            m_SelectionGuard = true;
            try
            {
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, new BaseEventData(this));
        }

        // Nothing is drawn, so the pointer is never over a UI object and UI raycasts hit nothing.
        public bool IsPointerOverGameObject() { return false; }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }

        // Each frame the current event system lets the first enabled input module on its object
        // process the input.
        protected virtual void Update()
        {
            if (current != this)
                return;
            foreach (BaseInputModule module in GetComponents<BaseInputModule>())
            {
                if (module.isActiveAndEnabled)
                {
                    module.Process();
                    return;
                }
            }
        }
    }
}
