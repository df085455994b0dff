/*
 * Defines pooled scroller list items that can have a row of sub-elements, with real selection, a
 * separate "fake" selection and clicks passed up to listeners. AScrollerElement is filled from an
 * AScroller.ElementHolder by _Set, which also gives each of its row elements the matching row
 * holder by index. The owner drives state through _Select, _Deselect, _FakeSelect and
 * _FakeDeselect; the real and fake states are kept exclusive at both levels. Row element events
 * come up through delegates wired in Awake and are raised again with the row's index and the
 * parent holder. An optional CanvasGroup fades new items in and can stand in for activation while
 * pooled.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Gui.Scroll
{
    /// <summary>
    /// Event payload pairing an element holder with an index; the four structs below are immutable
    /// values built fresh for each event.
    /// </summary>
    public struct ElementInfo
    {
        private AScroller.ElementHolder m_holder;
        private int m_index;

        public ElementInfo(AScroller.ElementHolder holder, int index)
        {
            m_holder = holder;
            m_index = index;
        }

        public AScroller.ElementHolder Holder { get { return m_holder; } }
        public int Index { get { return m_index; } }
    }

    public struct ClickedElementInfo
    {
        private AScroller.ElementHolder m_holder;
        private int m_index;
        private PointerEventData.InputButton m_buttonPressed;

        public ClickedElementInfo(AScroller.ElementHolder holder, int index, PointerEventData.InputButton buttonPressed)
        {
            m_holder = holder;
            m_index = index;
            m_buttonPressed = buttonPressed;
        }

        public AScroller.ElementHolder Holder { get { return m_holder; } }
        public int Index { get { return m_index; } }
        public PointerEventData.InputButton ButtonPressed { get { return m_buttonPressed; } }
    }

    public struct RowElementInfo
    {
        private AScroller.RowElementHolder m_holder;
        private int m_index;

        public RowElementInfo(AScroller.RowElementHolder holder, int index)
        {
            m_holder = holder;
            m_index = index;
        }

        public AScroller.RowElementHolder Holder { get { return m_holder; } }
        public int Index { get { return m_index; } }
    }

    /// <summary>
    /// Like RowElementInfo but also carries which pointer button caused the click.
    /// </summary>
    public struct ClickedRowElementInfo
    {
        private AScroller.RowElementHolder m_holder;
        private int m_index;
        private PointerEventData.InputButton m_buttonPressed;

        public ClickedRowElementInfo(AScroller.RowElementHolder holder, int index, PointerEventData.InputButton buttonPressed)
        {
            m_holder = holder;
            m_index = index;
            m_buttonPressed = buttonPressed;
        }

        public AScroller.RowElementHolder Holder { get { return m_holder; } }
        public int Index { get { return m_index; } }
        public PointerEventData.InputButton ButtonPressed { get { return m_buttonPressed; } }
    }

    /// <summary>
    /// Base for one visible scroller item; subclasses implement OnSet, OnSelect and OnDeselect and
    /// may override the fake-selection, click and row hooks.
    /// </summary>
    public abstract class AScrollerElement : APoolableObject
    {
        /// <summary>
        /// Public row events for outside listeners; each fires after the matching protected
        /// OnRowElement* hook and before the internal _onRow* delegate.
        /// </summary>
        public delegate void OnRowElement(RowElementInfo rowElementInfo);
        public OnRowElement OnRowElementSelectedDelegate;
        public OnRowElement OnRowElementDeselectedDelegate;
        public OnRowElement OnRowElementFakeSelectedDelegate;
        public OnRowElement OnRowElementFakeDeselectedDelegate;
        public delegate void OnRowElementClick(ClickedRowElementInfo rowElementInfo);
        public OnRowElementClick OnRowElementClickedDelegate;

        // Internal use
        public delegate void _onElementDelegate(AScroller.ElementHolder elementHolder);
        public delegate void _onElementClickDelegate(AScroller.ElementHolder elementHolder, PointerEventData.InputButton buttonPressed);
        public delegate void _onRowElementDelegate(AScroller.ElementHolder elementHolder, AScroller.RowElementHolder rowElementHolder, int rowElementIndex);
        public delegate void _onRowElementClickDelegate(AScroller.ElementHolder elementHolder, AScroller.RowElementHolder rowElementHolder, int rowElementIndex, PointerEventData.InputButton buttonPressed);
        /// <summary>
        /// Each element-level delegate passes this element's Holder so one listener can serve every
        /// pooled element.
        /// </summary>
        public _onElementDelegate _onPointerEnterDelegate;
        public _onElementDelegate _onPointerExitDelegate;
        public _onElementDelegate _onSelectDelegate;
        public _onElementDelegate _onDeselectDelegate;
        public _onElementDelegate _onFakeSelectDelegate;
        public _onElementDelegate _onFakeDeselectDelegate;
        public _onElementClickDelegate _onClickDelegate;
        /// <summary>
        /// Row-level internal delegates also pass the parent Holder and the row's position in
        /// m_rowElements, or -1 if the row holder isn't found there.
        /// </summary>
        public _onRowElementDelegate _onRowPointerEnterDelegate;
        public _onRowElementDelegate _onRowPointerExitDelegate;
        public _onRowElementDelegate _onRowSelectDelegate;
        public _onRowElementDelegate _onRowDeselectDelegate;
        public _onRowElementDelegate _onRowFakeSelectDelegate;
        public _onRowElementDelegate _onRowFakeDeselectDelegate;
        public _onRowElementClickDelegate _onRowClickDelegate;

        [SerializeField]
        private ManualMouseSelector m_mouseSelector;
        /// <summary>
        /// When true and a canvas group is set, pooling toggles only alpha and mouse interactivity
        /// instead of the base activation handling.
        /// </summary>
        [SerializeField]
        private bool m_optimizeActivation;
        [Tooltip("Alpha of canvas group will be used for optimizated activation and/or fading element on spawn")]
        [SerializeField]
        private CanvasGroup m_canvasGroup;

        private AScroller.ElementHolder m_holder;
        private bool m_interactable;
        private bool m_isSelected;
        private bool m_isFakeSelected;
        private bool m_clickEventsBlocked;

        /// <summary>
        /// Row elements are matched to holder.RowHolders by position in _Set, so list order must
        /// follow the holder order.
        /// </summary>
        [SerializeField]
        private List<AScrollerRowElement> m_rowElements = new List<AScrollerRowElement>();
        /// <summary>
        /// -1 means no row element selected; other values index m_rowElements and are range-checked
        /// again by SelectedRowElementIndex.
        /// </summary>
        private int m_selectedRowElementIndex = -1;
        private int m_fakeSelectedRowElementIndex = -1;

        /// <summary>
        /// A negative start time means no fade is running; Update only animates while it is 0 or
        /// more.
        /// </summary>
        private float m_fadeStartTime = -1f;
        private float m_fadeDuration = 0.5f;

        protected AScrollerElement() { }

        /// <summary>
        /// Wiring happens once, so row elements added to m_rowElements after Awake get no callbacks
        /// and their events never reach this element.
        /// </summary>
        protected virtual void Awake()
        {
            if (m_mouseSelector)
            {
                m_mouseSelector.OnClick = _Click;
                m_mouseSelector.OnPointerEnter = _PointerEnter;
                m_mouseSelector.OnPointerExit = _PointerExit;
            }

            // Each row element reports to this element, which looks up the row's index and raises
            // its own row events.
            foreach (AScrollerRowElement rowElement in m_rowElements)
            {
                rowElement._onPointerEnterDelegate = RowElementPointerEnter;
                rowElement._onPointerExitDelegate = RowElementPointerExit;
                rowElement._onSelectDelegate = RowElementSelected;
                rowElement._onDeselectDelegate = RowElementDeselected;
                rowElement._onFakeSelectDelegate = RowElementFakeSelected;
                rowElement._onFakeDeselectDelegate = RowElementFakeDeselected;
                rowElement._onClickDelegate = RowElementClicked;
            }
        }

        /// <summary>
        /// Alpha rises linearly from 0 to 1 over m_fadeDuration using unscaled time, so a paused
        /// timescale still fades. With duration 0.5 and 0.2 seconds elapsed, alpha is 1 / 0.5 * 0.2
        /// = 0.4.
        /// </summary>
        protected virtual void Update()
        {
            // Handle Fade in
            if (m_canvasGroup && m_fadeStartTime >= 0f)
            {
                float fadeElapsedTime = Time.unscaledTime - m_fadeStartTime;
                // Once the duration is reached the fade is ended and alpha set to exactly 1,
                // instead of leaving it at the last clamped step.
                if (fadeElapsedTime >= m_fadeDuration)
                {
                    m_fadeStartTime = -1f;
                    m_canvasGroup.alpha = 1f;
                }
                else m_canvasGroup.alpha = Mathf.Clamp(1f / m_fadeDuration * fadeElapsedTime, 0f, 1f);
            }
        }

        /// <summary>
        /// Rebinds a pooled element to a new holder and resets selection, fake selection and click
        /// blocking. A fadeInDuration of 0 or less shows the element at full alpha with no fade,
        /// which also keeps Update from dividing by a zero duration.
        /// </summary>
        public void _Set(AScroller.ElementHolder holder, float fadeInDuration = 0f)
        {
            m_holder = holder;
            m_isSelected = false;
            m_isFakeSelected = false;
            m_clickEventsBlocked = false;
            m_fadeStartTime = fadeInDuration > 0f ? Time.unscaledTime : -1f;
            m_fadeDuration = fadeInDuration;
            if (m_canvasGroup) m_canvasGroup.alpha = fadeInDuration > 0f ? 0f : 1f;
            // Must come after m_holder is set, because the setter reads Holder and makes the
            // element non-interactable when the holder is missing or Excluded.
            _Interactable = true;
            // OnSet runs before the row elements get their new holders, so a subclass reading
            // RowElements here still sees the previous bindings.
            OnSet();

            // Set row elements
            ReadOnlyCollection<AScroller.RowElementHolder> rowHolders = holder.RowHolders;
            if (rowHolders != null)
            {
                // Only the first min(RowHolders.Count, m_rowElements.Count) pairs are bound; extra
                // row elements keep their previous holders, and null entries are skipped.
                for (int i = 0; i < rowHolders.Count && i < m_rowElements.Count; i++)
                {
                    if (m_rowElements[i]) m_rowElements[i]._Set(rowHolders[i]);
                }
            }
        }

        /// <summary>
        /// Selects this element and optionally one of its row elements; pass -1 to select the
        /// element with no row element. Callbacks for the element itself fire only on the change
        /// from unselected, so calling again with another index only moves the row selection.
        /// </summary>
        public void _Select(int rowElementIndex)
        {
            // First deselect fake selection if any
            _FakeDeselect();

            // Then select element if it wasn't selected before
            if (!m_isSelected)
            {
                m_isSelected = true;
                OnSelect();
                if (_onSelectDelegate != null) _onSelectDelegate(Holder);
            }

            // Then select universal row element if it fits requirements
            if (RowElementsCount > 0)
            {
                // Deselect previously selected row element
                if (m_selectedRowElementIndex != -1 && m_selectedRowElementIndex != rowElementIndex) m_rowElements[m_selectedRowElementIndex]._Deselect();

                // Select new row element
                m_selectedRowElementIndex = rowElementIndex == -1 ? -1 : GetClosestIncludedRowElementIndex(rowElementIndex);
                if (m_selectedRowElementIndex != -1) m_rowElements[m_selectedRowElementIndex]._Select();
            }
        }

        /// <summary>
        /// Returns after clearing any fake selection if the element wasn't selected, so the
        /// row-element and element callbacks don't fire twice.
        /// </summary>
        public void _Deselect()
        {
            // First deselect fake selection if any
            _FakeDeselect();

            // Then deselect element if it was selected before
            if (!m_isSelected) return;
            m_isSelected = false;

            // First deselect universal row element if any
            if (m_selectedRowElementIndex >= 0 && m_selectedRowElementIndex < RowElementsCount) m_rowElements[m_selectedRowElementIndex]._Deselect();
            m_selectedRowElementIndex = -1;

            // Then deselect element
            OnDeselect();
            if (_onDeselectDelegate != null) _onDeselectDelegate(Holder);
        }

        /// <summary>
        /// Fake selection is a second highlight state that replaces real selection: entering it
        /// first runs _Deselect, which clears the real selected row element too. Row index handling
        /// is the same as in _Select, but kept in m_fakeSelectedRowElementIndex.
        /// </summary>
        public void _FakeSelect(int rowElementIndex)
        {
            if (!m_isFakeSelected)
            {
                // First deselect actual selection if any
                _Deselect();

                // Then enable fake selection if it wasn't selected before
                m_isFakeSelected = true;
                OnFakeSelect();
                if (_onFakeSelectDelegate != null) _onFakeSelectDelegate(Holder);
            }

            // Then select universal row element if it fits requirements
            if (RowElementsCount > 0)
            {
                // Deselect previously selected fake row element call
                if (m_fakeSelectedRowElementIndex != -1 && m_fakeSelectedRowElementIndex != rowElementIndex) m_rowElements[m_fakeSelectedRowElementIndex]._FakeDeselect();

                // Select new fake row element call
                m_fakeSelectedRowElementIndex = rowElementIndex == -1 ? -1 : GetClosestIncludedRowElementIndex(rowElementIndex);
                if (m_fakeSelectedRowElementIndex != -1) m_rowElements[m_fakeSelectedRowElementIndex]._FakeSelect();
            }
        }

        /// <summary>
        /// Clears only the fake state and leaves a real selection untouched; it runs at the start
        /// of _Select and _Deselect so the two states never overlap.
        /// </summary>
        public void _FakeDeselect()
        {
            // First check if element wasn't deselected before
            if (!m_isFakeSelected) return;
            m_isFakeSelected = false;

            // Then deselect fake universal row element if any
            if (m_fakeSelectedRowElementIndex >= 0 && m_fakeSelectedRowElementIndex < RowElementsCount) m_rowElements[m_fakeSelectedRowElementIndex]._Deselect();
            m_fakeSelectedRowElementIndex = -1;

            // Then deselect fake element
            OnFakeDeselect();
            if (_onFakeDeselectDelegate != null) _onFakeDeselectDelegate(Holder);
        }

        private void _PointerEnter() { if (_onPointerEnterDelegate != null) _onPointerEnterDelegate(Holder); }
        private void _PointerExit() { if (_onPointerExitDelegate != null) _onPointerExitDelegate(Holder); }
        /// <summary>
        /// Clicks on an element that isn't selected, or while a subclass has set
        /// ClickEventsBlocked, are dropped before OnClick and the click delegate.
        /// </summary>
        private void _Click(PointerEventData.InputButton buttonPressed)
        {
            if (!m_isSelected) return;
            if (m_clickEventsBlocked) return;
            OnClick(buttonPressed);
            if (_onClickDelegate != null) _onClickDelegate(Holder, buttonPressed);
        }

        protected abstract void OnSet();
        protected abstract void OnSelect();
        protected abstract void OnDeselect();
        protected virtual void OnFakeSelect() { }
        protected virtual void OnFakeDeselect() { }
        protected virtual void OnClick(PointerEventData.InputButton buttonPressed) { }
        /// <summary>
        /// Row hooks for subclasses; they run before the public and internal row delegates for the
        /// same event.
        /// </summary>
        protected virtual void OnRowElementSelected(RowElementInfo selectedRowElementInfo) { }
        protected virtual void OnRowElementDeselected(RowElementInfo deselectedRowElementInfo) { }
        protected virtual void OnRowElementFakeSelected(RowElementInfo fakeSelectedRowElementInfo) { }
        protected virtual void OnRowElementFakeDeselected(RowElementInfo fakeDeselectedRowElementInfo) { }
        protected virtual void OnRowElementClicked(ClickedRowElementInfo clickedRowElementInfo) { }

        /// <summary>
        /// The row handlers below all resolve the row's index from its holder, so a row element
        /// whose holder wasn't bound in _Set is reported with index -1.
        /// </summary>
        private void RowElementPointerEnter(AScroller.RowElementHolder rowElementHolder)
        {
            int rowElementIndex = GetRowElementIndex(rowElementHolder);
            if (_onRowPointerEnterDelegate != null) _onRowPointerEnterDelegate(Holder, rowElementHolder, rowElementIndex);
        }

        private void RowElementPointerExit(AScroller.RowElementHolder rowElementHolder)
        {
            int rowElementIndex = GetRowElementIndex(rowElementHolder);
            if (_onRowPointerExitDelegate != null) _onRowPointerExitDelegate(Holder, rowElementHolder, rowElementIndex);
        }

        private void RowElementSelected(AScroller.RowElementHolder rowElementHolder)
        {
            int rowElementIndex = GetRowElementIndex(rowElementHolder);

            OnRowElementSelected(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (OnRowElementSelectedDelegate != null) OnRowElementSelectedDelegate(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (_onRowSelectDelegate != null) _onRowSelectDelegate(Holder, rowElementHolder, rowElementIndex);
        }

        private void RowElementDeselected(AScroller.RowElementHolder rowElementHolder)
        {
            int rowElementIndex = GetRowElementIndex(rowElementHolder);

            OnRowElementDeselected(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (OnRowElementDeselectedDelegate != null) OnRowElementDeselectedDelegate(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (_onRowDeselectDelegate != null) _onRowDeselectDelegate(Holder, rowElementHolder, rowElementIndex);
        }

        private void RowElementFakeSelected(AScroller.RowElementHolder rowElementHolder)
        {
            int rowElementIndex = GetRowElementIndex(rowElementHolder);

            OnRowElementFakeSelected(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (OnRowElementFakeSelectedDelegate != null) OnRowElementFakeSelectedDelegate(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (_onRowFakeSelectDelegate != null) _onRowFakeSelectDelegate(Holder, rowElementHolder, rowElementIndex);
        }

        private void RowElementFakeDeselected(AScroller.RowElementHolder rowElementHolder)
        {
            int rowElementIndex = GetRowElementIndex(rowElementHolder);

            OnRowElementFakeDeselected(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (OnRowElementFakeDeselectedDelegate != null) OnRowElementFakeDeselectedDelegate(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (_onRowFakeDeselectDelegate != null) _onRowFakeDeselectDelegate(Holder, rowElementHolder, rowElementIndex);
        }

        private void RowElementClicked(AScroller.RowElementHolder rowElementHolder, PointerEventData.InputButton buttonPressed)
        {
            int rowElementIndex = GetRowElementIndex(rowElementHolder);

            OnRowElementClicked(new ClickedRowElementInfo(rowElementHolder, rowElementIndex, buttonPressed));
            if (OnRowElementClickedDelegate != null) OnRowElementClickedDelegate(new ClickedRowElementInfo(rowElementHolder, rowElementIndex, buttonPressed));
            if (_onRowClickDelegate != null) _onRowClickDelegate(Holder, rowElementHolder, rowElementIndex, buttonPressed);
        }

        /// <summary>
        /// Re-enabling keeps alpha at 0 if a fade was started, so Update can animate it from there;
        /// otherwise alpha returns to 1.
        /// </summary>
        protected override void OnPoolableEnabled()
        {
            // Handle Fade in
            if (m_canvasGroup) m_canvasGroup.alpha = m_fadeStartTime >= 0f ? 0f : 1f;

            // Handle activation
            if (m_optimizeActivation && m_canvasGroup)
            {
                if (m_mouseSelector) m_mouseSelector.Interactable = true;
                return;
            }

            base.OnPoolableEnabled();
        }

        /// <summary>
        /// Alpha drops to 0 and any running fade stops, so a reused element doesn't resume an old
        /// fade.
        /// </summary>
        protected override void OnPoolableDisabled()
        {
            // Handle Fade in
            if (m_canvasGroup)
            {
                m_canvasGroup.alpha = 0f;

                // Stop fading if any
                m_fadeStartTime = -1f;
            }

            // Handle deactivation
            if (m_optimizeActivation && m_canvasGroup)
            {
                if (m_mouseSelector) m_mouseSelector.Interactable = false;
                return;
            }

            base.OnPoolableDisabled();
        }

        /// <summary>
        /// The casts to object force reference equality, so an overloaded == on the holder type
        /// can't affect which row matches. Returns -1 when no row element holds this holder.
        /// </summary>
        private int GetRowElementIndex(AScroller.RowElementHolder holder)
        {
            if (m_rowElements == null) return -1;
            for (int i = 0; i < m_rowElements.Count; i++)
            {
                if ((object)m_rowElements[i].Holder == (object)holder) return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns the nearest row element whose holder isn't Excluded, trying the lower neighbour
        /// before the higher one at each distance. With 5 rows, a request of 2 and rows 1 and 2
        /// excluded, it checks 2, then 1, then 3, and returns 3. Returns -1 when there are no rows
        /// or all are excluded.
        /// </summary>
        private int GetClosestIncludedRowElementIndex(int rowElementIndex)
        {
            int rowElementCount = RowElementsCount;
            if (rowElementCount == 0) return -1;
            rowElementIndex = Mathf.Clamp(rowElementIndex, 0, rowElementCount - 1);
            if (!m_rowElements[rowElementIndex].Holder.Excluded) return rowElementIndex;
            for (int i = 1; i < rowElementCount; i++)
            {
                int index = rowElementIndex - i;
                if (index >= 0 && index < rowElementCount && !m_rowElements[index].Holder.Excluded) return index;
                index = rowElementIndex + i;
                if (index >= 0 && index < rowElementCount && !m_rowElements[index].Holder.Excluded) return index;
            }
            return -1;
        }

        /// <summary>
        /// The stored value is true only if true was assigned, Holder tests true and Holder isn't
        /// Excluded; the result is pushed to the mouse selector and to every row element.
        /// </summary>
        public bool _Interactable
        {
            get { return m_interactable; }
            set
            {
                m_interactable = value && Holder && !Holder.Excluded;
                if (m_mouseSelector) m_mouseSelector.Interactable = m_interactable;
                foreach (AScrollerRowElement rowElement in m_rowElements) rowElement._Interactable = m_interactable;
            }
        }
        public AScroller.ElementHolder Holder { get { return m_holder; } }
        public object HolderContent { get { return Holder ? Holder.Content : null; } }
        /// <summary>
        /// Returns a read-only wrapper, so callers can read the row elements but can't add or
        /// remove them.
        /// </summary>
        public ReadOnlyCollection<AScrollerRowElement> RowElements { get { return m_rowElements != null ? m_rowElements.AsReadOnly() : null; } }
        public AScrollerRowElement SelectedRowElement { get { int index = SelectedRowElementIndex;  return index >= 0 ? m_rowElements[index] : null; } }
        public AScroller.RowElementHolder SelectedRowElementHolder { get { AScrollerRowElement rowElement = SelectedRowElement; return rowElement ? rowElement.Holder : null; } }
        public object SelectedRowElementHolderContent { get { AScroller.RowElementHolder rowHolder = SelectedRowElementHolder; return rowHolder ? rowHolder.Content : null; } }
        /// <summary>
        /// Returns -1 instead of a stale index if the row element list has shrunk below the stored
        /// index.
        /// </summary>
        public int SelectedRowElementIndex { get { return m_selectedRowElementIndex >= 0 && m_selectedRowElementIndex < RowElementsCount ? m_selectedRowElementIndex : -1; } }
        public int RowElementsCount { get { return m_rowElements != null ? m_rowElements.Count : 0; } }
        public bool IsSelected { get { return m_isSelected; } }
        /// <summary>
        /// Subclasses can set this to suppress _Click; _Set clears it each time the element is
        /// rebound.
        /// </summary>
        protected bool ClickEventsBlocked { get { return m_clickEventsBlocked; } set { m_clickEventsBlocked = value; } }
    }

    /// <summary>
    /// One sub-item in an element's row. It keeps the same selected and fake-selected states as its
    /// parent but reports every change upward through the underscore delegates, which its owning
    /// AScrollerElement assigns in Awake.
    /// </summary>
    public abstract class AScrollerRowElement : MonoBehaviour
    {
        public delegate void _onRowElementDelegate(AScroller.RowElementHolder rowElementHolder);
        public delegate void _onRowElemenetClickDelegate(AScroller.RowElementHolder rowElementHolder, PointerEventData.InputButton buttonPressed);
        public _onRowElementDelegate _onPointerEnterDelegate;
        public _onRowElementDelegate _onPointerExitDelegate;
        public _onRowElementDelegate _onSelectDelegate;
        public _onRowElementDelegate _onDeselectDelegate;
        public _onRowElementDelegate _onFakeSelectDelegate;
        public _onRowElementDelegate _onFakeDeselectDelegate;
        public _onRowElemenetClickDelegate _onClickDelegate;

        [SerializeField]
        private ManualMouseSelector m_mouseSelector;

        private AScroller.RowElementHolder m_holder;
        private bool m_interactable;
        private bool m_isSelected;
        private bool m_isFakeSelected;

        protected AScrollerRowElement() { }

        protected virtual void Awake()
        {
            // Setup mouse selector
            if (m_mouseSelector)
            {
                m_mouseSelector.OnClick = _Click;
                m_mouseSelector.OnPointerEnter = _PointerEnter;
                m_mouseSelector.OnPointerExit = _PointerExit;
            }
        }

        /// <summary>
        /// Rebinding always clears both selection states without firing deselect callbacks, and
        /// makes the row element interactable again.
        /// </summary>
        public void _Set(AScroller.RowElementHolder holder)
        {
            m_holder = holder;
            m_isSelected = false;
            m_isFakeSelected = false;
            _Interactable = true;

            OnSet();
        }
        /// <summary>
        /// Clears any fake selection first, then selects at most once; a repeated call fires
        /// nothing.
        /// </summary>
        public void _Select()
        {
            // First deselect fake selection if any
            _FakeDeselect();

            // Then select row element if it wasn't selected before
            if (m_isSelected) return;

            m_isSelected = true;
            OnSelect();
            if (_onSelectDelegate != null) _onSelectDelegate(Holder);
        }
        public void _Deselect()
        {
            // First deselect fake selection if any
            _FakeDeselect();

            // Then deselect row element if it was selected before
            if (!m_isSelected) return;

            m_isSelected = false;
            OnDeselect();
            if (_onDeselectDelegate != null) _onDeselectDelegate(Holder);
        }
        /// <summary>
        /// Already fake-selected row elements return at once, so _Deselect runs only on the change
        /// into fake selection.
        /// </summary>
        public void _FakeSelect()
        {
            if (m_isFakeSelected) return;

            // First deselect actual selection if any
            _Deselect();

            // Then enable fake selection is it wasn't selected before
            m_isFakeSelected = true;
            OnFakeSelect();
            if (_onFakeSelectDelegate != null) _onFakeSelectDelegate(Holder);
        }
        public void _FakeDeselect()
        {
            // First check if element wasn't deselected before
            if (!m_isFakeSelected) return;

            m_isFakeSelected = false;
            OnFakeDeselect();
            if (_onFakeDeselectDelegate != null) _onFakeDeselectDelegate(Holder);
        }

        private void _PointerEnter() { if (_onPointerEnterDelegate != null) _onPointerEnterDelegate(Holder); }
        private void _PointerExit() { if (_onPointerExitDelegate != null) _onPointerExitDelegate(Holder); }
        /// <summary>
        /// As with the parent element, a click is passed on only while this row element is
        /// selected.
        /// </summary>
        private void _Click(PointerEventData.InputButton buttonPressed)
        {
            if (!m_isSelected) return;
            OnClick(buttonPressed);
            if (_onClickDelegate != null) _onClickDelegate(Holder, buttonPressed);
        }

        protected abstract void OnSet();
        protected abstract void OnSelect();
        protected abstract void OnDeselect();
        protected virtual void OnFakeSelect() { }
        protected virtual void OnFakeDeselect() { }
        protected virtual void OnClick(PointerEventData.InputButton buttonPressed) { }

        /// <summary>
        /// Unlike the parent element's setter, this one doesn't look at the holder's Excluded flag;
        /// the parent passes its own combined value down.
        /// </summary>
        public bool _Interactable
        {
            get { return m_interactable; }
            set
            {
                m_interactable = value;
                if (m_mouseSelector) m_mouseSelector.Interactable = m_interactable;
            }
        }
        public AScroller.RowElementHolder Holder { get { return m_holder; } }
        public object HolderContent { get { return Holder ? Holder.Content : null; } }
        /// <summary>
        /// Reads the parent through the row holder rather than through the owning AScrollerElement,
        /// so it is null when no holder is bound.
        /// </summary>
        public AScroller.ElementHolder ParentHolder { get { return Holder ? Holder.ParentHolder : null; } }
        public object ParentHolderContent { get { return ParentHolder ? ParentHolder.Content : null; } }
    }
}
