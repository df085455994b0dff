// Stand-in of Unity's UI: Selectable (interactable state, selection through the EventSystem, navigation between selectables).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Automatic navigation here measures from transform positions, whereas Unity measures from the
    /// point where the move direction leaves this rect and aims at each candidate's rect centre, so
    /// large or off-centre rects can pick a different target.
    /// </summary>
    public class Selectable : UIBehaviour,
        IMoveHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        private static readonly List<Selectable> s_Selectables = new List<Selectable>();

        [SerializeField] private Navigation m_Navigation = Navigation.defaultNavigation;
        [SerializeField] private SpriteState m_SpriteState;
        [SerializeField] private bool m_Interactable = true;

        public Navigation navigation { get { return m_Navigation; } set { m_Navigation = value; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        // Interactable when its own flag is set and no CanvasGroup above it (up to one that ignores
        // its parents) turns interaction off.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable)
                return false;
            Transform t = transform;
            while (t != null)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.enabled)
                        continue;
                    if (!g.interactable)
                        return false;
                    if (g.ignoreParentGroups)
                        return true;
                }
                t = t.parent;
            }
            return true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Selectables.Add(this);
        }

        protected override void OnDisable()
        {
            s_Selectables.Remove(this);
            base.OnDisable();
        }

        public virtual void Select()
        {
            EventSystem es = EventSystem.current;
            if (es == null || es.alreadySelecting)
                return;
            es.SetSelectedGameObject(gameObject);
        }

        // Nothing is drawn, so the selection and hover states change no look.
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        public virtual void OnPointerEnter(PointerEventData eventData) { }
        public virtual void OnPointerExit(PointerEventData eventData) { }

        // The best selectable in a world direction: ahead of this one, preferring those that are
        // near and in line (score = dot / squared distance).
        private Selectable FindSelectable(Vector3 dir)
        {
            dir = dir.normalized;
            // The pivot's world position is the starting point, and each candidate's own position
            // is the target. For example, moving right from (0,0) with candidates at (10,0) and
            // (10,10) scores 10/100 = 0.1 against 10/200 = 0.05, so the first is chosen.
            Vector3 from = transform.position;
            Selectable best = null;
            float bestScore = 0f;
            foreach (Selectable sel in s_Selectables)
            {
                if (sel == this || sel == null || !sel.IsInteractable() || sel.navigation.mode == Navigation.Mode.None)
                    continue;
                Vector3 v = sel.transform.position - from;
                float dot = Vector3.Dot(dir, v);
                if (dot <= 0f)
                    continue;
                float score = dot / v.sqrMagnitude;
                if (score > bestScore)
                {
                    bestScore = score;
                    best = sel;
                }
            }
            return best;
        }

        private Selectable FindOn(Selectable explicitTarget, Vector3 dir, bool horizontal)
        {
            Navigation.Mode m = m_Navigation.mode;
            if (m == Navigation.Mode.Explicit)
                return explicitTarget;
            if (m == Navigation.Mode.Automatic
                || (horizontal && m == Navigation.Mode.Horizontal)
                || (!horizontal && m == Navigation.Mode.Vertical))
                return FindSelectable(transform.rotation * dir);
            return null;
        }

        /// <summary>
        /// These four lookups and FindSelectable are private here, while Unity's are public and can
        /// be overridden.
        /// </summary>
        private Selectable FindSelectableOnLeft() { return FindOn(m_Navigation.selectOnLeft, Vector3.left, true); }
        private Selectable FindSelectableOnRight() { return FindOn(m_Navigation.selectOnRight, Vector3.right, true); }
        private Selectable FindSelectableOnUp() { return FindOn(m_Navigation.selectOnUp, Vector3.up, false); }
        private Selectable FindSelectableOnDown() { return FindOn(m_Navigation.selectOnDown, Vector3.down, false); }

        // A move event selects the selectable in that direction, if any.
        public virtual void OnMove(AxisEventData eventData)
        {
            Selectable target = null;
            switch (eventData.moveDir)
            {
                case MoveDirection.Left: target = FindSelectableOnLeft(); break;
                case MoveDirection.Right: target = FindSelectableOnRight(); break;
                case MoveDirection.Up: target = FindSelectableOnUp(); break;
                case MoveDirection.Down: target = FindSelectableOnDown(); break;
            }
            if (target != null && target.IsActive())
                eventData.selectedObject = target.gameObject;
        }
    }
}
