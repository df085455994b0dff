/*
 * Lays out a list of holders along one axis and binds pooled views only to holders whose span
 * overlaps the visible window, so long lists need few live objects. A derived class passes
 * ElementHolder objects. Each frame, Update first replays list changes that were queued during the
 * previous element pass, then turns mouse or directional input into a target scroll position or a
 * pending selection request. LateUpdate then resolves that request into a selected index, eases
 * the content toward the target, and spawns, deselects or pools views. Pooled views report
 * pointer, selection and click events through callbacks wired once in Awake, which reach virtual
 * hooks first and public delegates second. Fake mode stops input and real selection and shows a
 * stored selection as fake-selected.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using UnityEngine;
using UnityEngine.EventSystems;

namespace Gui.Scroll
{
    /// <summary>
    /// Keeps one Element per holder in m_elements, in display order. Indexes into that list are the
    /// selection, event and queued-change indexes used throughout. Scroll values are in content
    /// units along the navigation axis, with 0 at the start of the content, and the usable range
    /// runs from 0 to ContentSize minus ScrollerSize.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(ScrollTimer))]
    public abstract class AScroller : MonoBehaviour
    {
        #region Enums & Structs

        /// <summary>
        /// Vertical reads and writes heights and anchoredPosition.y. Horizontal uses widths and the
        /// negated anchoredPosition.x, so in both cases a larger scroll position moves further into
        /// the content.
        /// </summary>
        public enum Navigation
        {
            Vertical,
            Horizontal
        }

        /// <summary>
        /// In the shown code only Immediately is handled differently: such holders still spawn
        /// after the per-frame spawning budget has run out, and they never fade in. Default and
        /// Medium are handled alike.
        /// </summary>
        public enum HolderSpawnPriority
        {
            Default,
            Immediately,
            Medium
        }

        /// <summary>
        /// Pending selection request, set by input, device changes and public calls.
        /// UpdateSelection consumes it once and resets it to None. Its numeric value is also passed
        /// to ScrollTimer.NextSelect.
        /// </summary>
        private enum NeedSelectHelper
        {
            None,
            FirstAvailable,
            Above,
            Below,
            RowElementOnLeft,
            RowElementOnRight,
            ClosestToCurrent
        }

        /// <summary>
        /// Layout record that pairs a holder with its pooled view. scrollerElement is null whenever
        /// the element has no spawned view, for example while it is outside the window.
        /// </summary>
        private class Element
        {
            public AScroller.ElementHolder holder;
            public AScrollerElement scrollerElement;
            /// <summary>
            /// Start of the element along the scroll axis, in content units. bottomPosition must be
            /// recomputed whenever this value or the holder size changes, as
            /// RecalculateElementsPositions does.
            /// </summary>
            public float position;
            public float bottomPosition;

            /// <summary>
            /// Spacing is not included. For example, position 110 and size 50 give 160, and the
            /// next element starts at 160 plus m_spacing.
            /// </summary>
            public void CalculateBottomPosition()
            {
                bottomPosition = position + holder.Size;
            }
        }

        // Helper for  remember some values to restore later
        private class RememberHelper
        {
            public float rememberedPosition;
            /// <summary>
            /// -1 means nothing is remembered. SetRememberedState resets both fields after it uses
            /// them.
            /// </summary>
            public int rememberedSelection = -1;
        }

        // Fake mode (for example using with pop-ups buttons scrollers like paginator etc... in fake mode input and positions controller only from scrollbar, selection management & visibility condition by center stay the same)
        private class FakeModeHelper
        {
            /// <summary>
            /// The indices hold the real selection captured when fake mode was turned on.
            /// UpdateElements shows that element as fake-selected. Turning fake mode off hands the
            /// indices back when the device is not keyboard and mouse.
            /// </summary>
            public bool isActive;
            public int selectedElementIndex = -1;
            public int selectedRowElementIndex = -1;
        }

        // Helper for safely call functions that modify scroller elements list while iteration in process
        private class ModifyElementsHelper
        {
            /// <summary>
            /// One deferred list change. elementIndex is taken as given at enqueue time and is
            /// applied unchanged to the list as it stands at replay, after all earlier queued
            /// changes have run.
            /// </summary>
            private class Container
            {
                public enum Type
                {
                    Add,
                    Remove,
                    Replace,
                }

                public Type type;
                public ElementHolder elementHolder;
                public int elementIndex = -1;

                public Container(Type type, int elementIndex, ElementHolder elementHolder)
                {
                    this.type = type;
                    this.elementIndex = elementIndex;
                    this.elementHolder = elementHolder;
                }
            }

            /// <summary>
            /// True only while UpdateElements walks m_elements. While it is set, the add, remove
            /// and replace methods enqueue instead of changing the list, so callbacks fired during
            /// the walk cannot shift indices under the loop.
            /// </summary>
            public bool isInElementsUpdate;
            private Queue<Container> queue = new Queue<Container>();

            public void EnqueueAddElement(int newElementIndex, ElementHolder newHolder)
            {
                queue.Enqueue(new Container(Container.Type.Add, newElementIndex, newHolder));
            }

            public void EnqueueRemoveElement(int elementIndex)
            {
                queue.Enqueue(new Container(Container.Type.Remove, elementIndex, null));
            }

            public void EnqueueReplaceElement(int elementIndex, ElementHolder newHolder)
            {
                queue.Enqueue(new Container(Container.Type.Replace, elementIndex, newHolder));
            }

            /// <summary>
            /// Drains the queue in FIFO order; an entry whose action is null is dequeued and
            /// dropped. When Update replays through the scroller's own methods, isInElementsUpdate
            /// is false, so they act at once rather than enqueueing again, and the loop ends.
            /// </summary>
            public void CallAllQueued(Action<int, ElementHolder> addAction, Action<int> removeAction, Action<int, ElementHolder> replaceAction)
            {
                while (queue.Count > 0)
                {
                    Container container = queue.Dequeue();

                    switch (container.type)
                    {
                        case Container.Type.Add:
                            if (addAction != null)
                            {
                                addAction(container.elementIndex, container.elementHolder);
                            }
                            break;
                        case Container.Type.Remove:
                            if (removeAction != null)
                            {
                                removeAction(container.elementIndex);
                            }
                            break;
                        case Container.Type.Replace:
                            if (replaceAction != null)
                            {
                                replaceAction(container.elementIndex, container.elementHolder);
                            }
                            break;
                    }
                }
            }
        }

        #endregion





        #region Content Holders

        // Holders is a help objects which containts user content that will bind with Element GameObject

        public abstract class Holder
        {
            private object m_content;
            private bool m_excluded;

            /// <summary>
            /// A holder with null content is always excluded, whatever the excluded argument says.
            /// Excluded holders are skipped by directional selection, and a mouse selection on one
            /// is cancelled.
            /// </summary>
            public Holder (object content, bool excluded = false)
            {
                m_content = content;
                m_excluded = (excluded || (content == null));
            }

            public object Content
            {
                get { return m_content; }
            }
            public bool Excluded
            {
                get { return m_excluded; }
            }

            /// <summary>
            /// Lets code write if (holder) and !holder as a null test. The comparison inside is a
            /// plain reference comparison, because Holder defines no equality operator.
            /// </summary>
            public static implicit operator bool (Holder exists)
            {
                return !(exists == null);
            }
        }

        /// <summary>
        /// Size 0 means the size is not known yet. SetElementHolders, AddElementHolder and
        /// ReplaceElementHolder then write the prefab size into this holder through _SetSize, so
        /// the holder object itself is changed.
        /// </summary>
        public class ElementHolder : Holder
        {
            private List<RowElementHolder> m_rowHolders;
            private HolderSpawnPriority m_holderSpawnPriority;
            private float m_size;

            public ElementHolder (object content, float size, bool excluded = false, HolderSpawnPriority holderSpawnPriority = HolderSpawnPriority.Default, List<RowElementHolder> rowHolders = null) : base(content, excluded)
            {
                m_size = size;
                m_holderSpawnPriority = holderSpawnPriority;
                m_rowHolders = rowHolders;

                // Each row holder learns its parent here. A RowElementHolder passed to two
                // ElementHolders therefore keeps only the later one as its parent.
                if (m_rowHolders != null)
                {
                    // set parent of all children!
                    foreach (RowElementHolder rowElement in m_rowHolders)
                    {
                        rowElement._SetParentHolder(this);
                    }
                }
            }

            // Size will calculate automatically later
            public ElementHolder (object content, bool excluded = false, HolderSpawnPriority holderSpawnPriority = HolderSpawnPriority.Default, List<RowElementHolder> rowHolders = null) : base(content, excluded)
            {
                m_size = 0f;
                m_holderSpawnPriority = holderSpawnPriority;
                m_rowHolders = rowHolders;

                if (m_rowHolders != null)
                {
                    // set parent of all children!
                    foreach (RowElementHolder rowElement in m_rowHolders)
                    {
                        rowElement._SetParentHolder(this);
                    }
                }
            }

            /// <summary>
            /// Returns null rather than an empty collection when no row holders were given.
            /// UpdateSelection tests for null before walking row indices.
            /// </summary>
            public ReadOnlyCollection<RowElementHolder> RowHolders
            {
                get { return (m_rowHolders != null) ? m_rowHolders.AsReadOnly() : null; }
            }
            public HolderSpawnPriority HolderSpawnPriority
            {
                get { return m_holderSpawnPriority; }
            }
            public float Size
            {
                get { return m_size; }
            }

            /// <summary>
            /// Changing the size here moves no element by itself. Positions follow only after
            /// RecalculateElementsPositions or a full SetElementHolders.
            /// </summary>
            public void _SetSize (float size)
            {
                m_size = size;
            }
        }

        /// <summary>
        /// A sub-item inside one element, navigated along the cross axis. Its parent is set through
        /// _SetParentHolder, which the ElementHolder constructors call for every row holder they
        /// receive.
        /// </summary>
        public class RowElementHolder : Holder
        {
            private ElementHolder m_parentHolder;

            public RowElementHolder (object content, bool excluded = false) : base(content, excluded)
            {

            }

            public ElementHolder ParentHolder
            {
                get { return m_parentHolder; }
            }

            public object ParentHolderContent
            {
                get { return (ParentHolder != null) ? ParentHolder.Content : null; }
            }

            public void _SetParentHolder (ElementHolder holder)
            {
                m_parentHolder = holder;
            }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// Signatures of the public event fields below. Each event builds its info object from the
        /// holder and the index that holder currently has in m_elements.
        /// </summary>
        public delegate void OnElement(ElementInfo elementInfo);
        public delegate void OnElementClick(ClickedElementInfo elementInfo);

        public delegate void OnRowElement(RowElementInfo rowElementInfo);
        public delegate void OnRowElementClick(ClickedRowElementInfo rowElementInfo);

#endregion



        
        #region Public Inspector Fields

        /// <summary>
        /// ScrollPosition moves this transform and ContentSize resizes it. It is also handed to the
        /// pool in Awake together with the prefab.
        /// </summary>
        [RuntimeReadOnly]
        [SerializeField] [Tooltip("Rect to be scrolled")]
        private RectTransform m_contentRectTransform;
        [RuntimeReadOnly]
        [SerializeField]
        private AScrollerElement m_elementPrefab;

        /// <summary>
        /// Every size and position conversion reads this. ElementPrefabSize caches its first
        /// measurement along this axis.
        /// </summary>
        [RuntimeReadOnly]
        [Space(8f)]
        [SerializeField]
        private Navigation m_navigation;
        /// <summary>
        /// Gap between consecutive elements, in content units. It is added after each element and
        /// then removed once from the total content size.
        /// </summary>
        [RuntimeReadOnly]
        [SerializeField]
        private float m_spacing;
        [SerializeField]
        private ScrollInput m_input;

        /// <summary>
        /// When false, every visible element without a view is spawned in the same frame, with no
        /// fade.
        /// </summary>
        [Space(8f)]
        [SerializeField] [Tooltip("Elements will be spawned during multiple frames. Default elements spawn priority is Medium. You can override it when creating element holders.")]
        private bool m_delayedElementsSpawning;
        /// <summary>
        /// Added to Time.realtimeSinceStartup in UpdateElements to form the deadline after which
        /// only Immediately holders are spawned in that frame.
        /// </summary>
        [ShowWhen("m_delayedElementsSpawning", ShowWhenAttribute.Condition.Equals, true)]
        [SerializeField] [Tooltip("Maximum time during one frame spended on spawning elements in millis")]
        private float m_timeForSpawning = 0.03333f;
        /// <summary>
        /// Passed to _Set only for elements spawned under the time budget. Elements spawned
        /// immediately, or spawned as the selection, get 0.
        /// </summary>
        [ShowWhen("m_delayedElementsSpawning", ShowWhenAttribute.Condition.Equals, true)]
        [SerializeField]
        private float m_delayedFadeInDuration;

        [Space(8f)]
        [RuntimeReadOnly]
        [SerializeField] [Tooltip("Scroller controls active state of scrollbar")]
        private Scrollbar m_scrollbar;
        /// <summary>
        /// When set, a scrollbar move jumps ScrollPosition straight to the new target instead of
        /// easing there through UpdatePosition.
        /// </summary>
        [SerializeField]
        private bool m_scrollbarReactsImmediately;

        [Space(8f)]
        [SerializeField]
        private ScrollerFadeController m_fadeController;
        /// <summary>
        /// The share of the normalized range, centred on 0.5, over which the fade value stays at
        /// 0.5; two equal bands at the ends ramp it toward 0 and 1. The 0.99 limit keeps
        /// endThreshold, which is (1 - this) / 2, above zero, since UpdatePosition divides by it.
        /// </summary>
        [ShowWhen("m_fadeController", ShowWhenAttribute.Condition.Equals, true)]
        [SerializeField,Range(0f, 0.99f)]
        private float m_fadeMiddleThreshold;

        /// <summary>
        /// When checked, UpdatePosition keeps this many units of margin around the selected
        /// element, and it writes the value back clamped to half the space the element leaves free.
        /// When unchecked, the neighbouring elements are kept in view instead.
        /// </summary>
        [Space(8f)]
        [SerializeField] [Tooltip("Make offset if selecting element on the edge of scroller. Disabled - make offset by size of element over/under.")]
        private TogglableFloat m_gamepadEdgeOffset = new TogglableFloat(false, 50f);
        /// <summary>
        /// Used as the t of Mathf.SmoothStep in each LateUpdate. A value of 0.4 moves 0.352 of the
        /// remaining distance per frame (3·0.16 − 2·0.064), 1 jumps straight to the target, and 0
        /// never moves.
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private float m_scrollSpeed = 0.4f;

        [SerializeField]
        private bool __EndInspectorArea__;

        #endregion





        #region Private Fields

        private ObjectPool<AScrollerElement> m_elementsPool;

        /// <summary>
        /// Kept in display order with positions increasing. Selection indices, event indices and
        /// queued changes all refer to slots in this list.
        /// </summary>
        private List<Element> m_elements = new List<Element>();
        /// <summary>
        /// -1 means no selection. Readers outside the layout code go through SelectedElementIndex,
        /// which also returns -1 for an index outside the list.
        /// </summary>
        private int m_selectedElementIndex = -1;
        private int m_selectedRowElementIndex = -1;
        /// <summary>
        /// Set at the end of UpdateElements from the current selection when that index is above 0.
        /// It keeps its value after the selection is cleared.
        /// </summary>
        private int m_lastSelectedElementIndex = -1;

        private bool m_interactable = true;

        /// <summary>
        /// -1 marks the prefab size as not yet measured. ElementPrefabSize fills it on first use.
        /// </summary>
        private float m_elementPrefabSize = -1f;
        private RectTransform m_scrollerRectTransfrom;
        /// <summary>
        /// Rebuilt by RefreshScrollerRect before each mouse containment test in UpdateInput.
        /// </summary>
        private Rect m_scrollerRect = new Rect();

        // Where we are headed?
        private float m_targetScrollPosition;
        /// <summary>
        /// The actual ScrollPosition from the previous UpdateElements. Comparing it with the
        /// current one picks the direction of the element walk.
        /// </summary>
        private float m_previousScrollPosition;

        /// <summary>
        /// Recomputed in every Update. Only changes to it adjust the shared
        /// m_pointerOverScrollerNum, so each scroller is counted at most once.
        /// </summary>
        private bool m_isPointerOver;
        private ScrollTimer m_scrollTimer;

        /// <summary>
        /// Set by RefreshAllElements and cleared at the end of the next UpdateElements. That pass
        /// returns every view to the pool and rebinds the visible ones.
        /// </summary>
        private bool m_needRefreshAll;
        private NeedSelectHelper m_needSelectHelper;

        private RememberHelper m_rememberHelper = new RememberHelper();
        private FakeModeHelper m_fakeModeHelper = new FakeModeHelper();
        private ModifyElementsHelper m_modifyElementsHelper = new ModifyElementsHelper();

        #endregion





        #region Public Delegate Fields

        /// <summary>
        /// Each is invoked after the matching protected virtual hook, so a derived class sees every
        /// event before outside subscribers do.
        /// </summary>
        public OnElement OnElementSelectedDelegate;
        public OnElement OnElementDeselectedDelegate;

        /// <summary>
        /// Raised when pooled views report a fake selection. UpdateElements requests one for the
        /// stored element while fake mode is on.
        /// </summary>
        public OnElement OnElementFakeSelectedDelegate;
        public OnElement OnElementFakeDeselectedDelegate;

        public OnElementClick OnElementClickedDelegate;

        public OnRowElement OnRowElementSelectedDelegate;
        public OnRowElement OnRowElementDeselectedDelegate;

        public OnRowElement OnRowElementFakeSelectedDelegate;
        public OnRowElement OnRowElementFakeDeselectedDelegate;

        public OnRowElementClick OnRowElementClickedDelegate;

        #endregion





        #region Public Static Properties

        /// <summary>
        /// Shared by all scrollers: the number of scrollers currently reporting the pointer over
        /// them. Update and OnDisable never take it below 0.
        /// </summary>
        private static int m_pointerOverScrollerNum = 0;
        public static bool IsPointerOverScrollArea
        {
            get { return (m_pointerOverScrollerNum > 0); }
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Null when there is no valid selection or when the selected Element currently has no view
        /// bound.
        /// </summary>
        public AScrollerElement SelectedElement
        {
            get
            {
                int selectedIndex = SelectedElementIndex;
                return (selectedIndex >= 0) ? m_elements[selectedIndex].scrollerElement : null;
            }
        }
        public ElementHolder SelectedElementHolder
        {
            get
            {
                int selectedIndex = SelectedElementIndex;
                return (selectedIndex >= 0) ? m_elements[selectedIndex].holder : null;
            }
        }
        public object SelectedElementContent
        {
            get
            {
                ElementHolder holder = SelectedElementHolder;
                return (holder != null) ? holder.Content : null;
            }
        }

        /// <summary>
        /// Checked against the current list length, so it gives null once that slot has been
        /// removed.
        /// </summary>
        public AScrollerElement LastSelectedElement
        {
            get
            {
                int lastSelectedIndex = m_lastSelectedElementIndex;
                return (lastSelectedIndex >= 0 && lastSelectedIndex < m_elements.Count) ? m_elements[lastSelectedIndex].scrollerElement : null;
            }
        }

        /// <summary>
        /// Row state lives on the pooled view, so these properties read through SelectedElement and
        /// give null or -1 when there is no selected view.
        /// </summary>
        public AScrollerRowElement SelectedRowElement
        {
            get
            {
                AScrollerElement selectedElement = SelectedElement;
                return (selectedElement != null) ? selectedElement.SelectedRowElement : null;
            }
        }
        public RowElementHolder SelectedRowElementHolder
        {
            get
            {
                AScrollerElement selectedElement = SelectedElement;
                return (selectedElement != null) ? selectedElement.SelectedRowElementHolder : null;
            }
        }
        public object SelectedRowElementHolderContent
        {
            get
            {
                AScrollerElement selectedElement = SelectedElement;
                return (selectedElement != null) ? selectedElement.SelectedRowElementHolderContent : null;
            }
        }

        /// <summary>
        /// Any stored value outside 0..ElementsCount-1 reads as -1.
        /// </summary>
        public int SelectedElementIndex
        {
            get { return ((m_selectedElementIndex >= 0) && (m_selectedElementIndex < ElementsCount)) ? m_selectedElementIndex : -1; }
        }
        public int SelectedRowElementIndex
        {
            get
            {
                AScrollerElement selectedElement = SelectedElement;
                return (selectedElement != null) ? selectedElement.SelectedRowElementIndex : -1;
            }
        }

        public int ElementsCount
        {
            get { return (m_elements != null) ? m_elements.Count : 0; }
        }
        public Navigation NavigationType
        {
            get { return m_navigation; }
        }

        /// <summary>
        /// Horizontal negates x so the value grows as content slides left, matching the vertical
        /// case where a larger y moves content up. MakeScrollerElement places elements at -position
        /// on y and at +position on x.
        /// </summary>
        private float ScrollPosition
        {
            get
            {
                return (m_navigation == Navigation.Vertical) ? m_contentRectTransform.anchoredPosition.y : -m_contentRectTransform.anchoredPosition.x;
            }
            set
            {
                if (m_navigation == Navigation.Vertical)
                {
                    m_contentRectTransform.anchoredPosition = new Vector2(m_contentRectTransform.anchoredPosition.x, value);
                }
                else
                {
                    m_contentRectTransform.anchoredPosition = new Vector2(-value, m_contentRectTransform.anchoredPosition.y);
                }
            }
        }
        /// <summary>
        /// The getter maps the actual position into 0..1 over the scrollable range. The setter
        /// moves only the target: content 1000, window 400 and value 0.5 give a target of 300. It
        /// jumps there at once only if m_scrollbarReactsImmediately is set.
        /// </summary>
        private float ScrollPositionNormalized
        {
            get
            {
                return (ScrollPosition / (ContentSize - ScrollerSize));
            }
            set
            {
                m_targetScrollPosition = value * (ContentSize - ScrollerSize);

                if (m_scrollbarReactsImmediately)
                {
                    ScrollImmediately();
                }
            }
        }
        /// <summary>
        /// The layout total is stored in the content RectTransform's sizeDelta rather than in a
        /// field, so reads and writes go through the transform.
        /// </summary>
        private float ContentSize
        {
            get
            {
                return (m_navigation == Navigation.Vertical) ? m_contentRectTransform.sizeDelta.y : m_contentRectTransform.sizeDelta.x;
            }
            set
            {
                if (m_navigation == Navigation.Vertical)
                {
                    m_contentRectTransform.sizeDelta = new Vector2(m_contentRectTransform.sizeDelta.x, value);
                }
                else
                {
                    m_contentRectTransform.sizeDelta = new Vector2(value, m_contentRectTransform.sizeDelta.y);
                }
            }
        }
        /// <summary>
        /// Window length along the navigation axis, read from this object's sizeDelta.
        /// UpdatePosition compares it with ContentSize to decide whether scrolling is possible.
        /// </summary>
        private float ScrollerSize
        {
            get { return (m_navigation == Navigation.Vertical) ? m_scrollerRectTransfrom.sizeDelta.y : m_scrollerRectTransfrom.sizeDelta.x; }
        }

        /// <summary>
        /// Measured once from the prefab's rect along the navigation axis and then cached. With no
        /// prefab it caches 0, and that 0 becomes the size of every holder created with size 0.
        /// </summary>
        private float ElementPrefabSize
        {
            get
            {
                if (m_elementPrefabSize >= 0f)
                {
                    return m_elementPrefabSize;
                }

                if (m_elementPrefab)
                {
                    Rect rect = (m_elementPrefab.transform as RectTransform).rect;
                    m_elementPrefabSize = (m_navigation == Navigation.Vertical) ? rect.height : rect.width;
                }
                else
                {
                    m_elementPrefabSize = 0f;
                }

                return m_elementPrefabSize;
            }
        }

        /// <summary>
        /// Setting this pushes the flag to every spawned view. Turning it off clears both selection
        /// indices. Turning it on with a non-mouse device queues FirstAvailable, so UpdateSelection
        /// picks a selection again. Views spawned later get the flag from MakeScrollerElement.
        /// </summary>
        private bool Interactable
        {
            get { return m_interactable; }
            set
            {
                m_interactable = value;

                for (int i = 0; i < m_elements.Count; i++)
                {
                    Element element = m_elements[i];

                    if (element.scrollerElement)
                    {
                        element.scrollerElement._Interactable = m_interactable;
                    }
                }

                if (m_interactable)
                {
                    if (VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse)
                    {
                        m_needSelectHelper = NeedSelectHelper.FirstAvailable;
                    }
                }
                else
                {
                    m_selectedElementIndex = -1;
                    m_selectedRowElementIndex = -1;
                }
            }
        }

#endregion





        #region Public Methods

        protected AScroller()
        {
        }

        /// <summary>
        /// Replaces the whole list: all pooled views are disabled and fake mode is turned off, then
        /// positions are laid out from 0. With spacing 10 and sizes 100 and 50, positions are 0 and
        /// 110, bottoms are 100 and 160, and ContentSize is 170 − 10 = 160. Null holders are
        /// skipped without leaving a gap.
        /// </summary>
        protected void SetElementHolders (List<ElementHolder> holders)
        {
            m_elementsPool.DisableAll();
            m_elements.Clear();
            SetFakeModeActive(false, true);

            float prevPosition = 0f;

            foreach (ElementHolder holder in holders)
            {
                if (holder == null)
                {
                    continue;
                }

                Element element = new Element()
                {
                    holder = holder,
                    scrollerElement = null,
                    position = prevPosition
                };

                // size wasnt exactly given on creation...
                if (holder.Size == 0f)
                {
                    holder._SetSize(ElementPrefabSize);
                }
                element.CalculateBottomPosition();
                prevPosition += holder.Size;
                prevPosition += m_spacing;

                m_elements.Add(element);
            }

            // The spacing added after the last element is removed here. A selection past the new
            // end is pulled back to the last index, or to -1 for an empty list. The scroll target
            // is left for UpdatePosition to bring back into range.
            ContentSize = prevPosition - m_spacing;
            if (m_selectedElementIndex >= m_elements.Count)
            {
                m_selectedElementIndex = m_elements.Count - 1;
            }
        }

        /// <summary>
        /// Resets content size and both selection indices. The scroll target is untouched, and
        /// UpdatePosition pins it to 0 once ContentSize is below the window.
        /// </summary>
        public void ClearHolders()
        {
            m_elementsPool.DisableAll();
            m_elements.Clear();
            SetFakeModeActive(false, true);

            ContentSize = 0f;
            m_selectedElementIndex = -1;
            m_selectedRowElementIndex = -1;
        }

        /// <summary>
        /// Inserts one holder; an index below 0 or past the end appends instead. While
        /// UpdateElements is running, the call is queued and replayed at the start of the next
        /// Update.
        /// </summary>
        protected void AddElementHolder(int newElementIndex, ElementHolder newHolder)
        {
            if (!newHolder)
            {
                return;
            }

            if (m_modifyElementsHelper.isInElementsUpdate)
            {
                m_modifyElementsHelper.EnqueueAddElement(newElementIndex, newHolder);
                return;
            }

            if ((newElementIndex < 0) || (newElementIndex > m_elements.Count))
            {
                newElementIndex = m_elements.Count;
            }

            Element newElement = new Element()
            {
                holder = newHolder,
                scrollerElement = null
            };

            // size wasnt exactly given on creation...
            if (newElement.holder.Size == 0f)
            {
                newElement.holder._SetSize(ElementPrefabSize);
            }

            // RecalculateElementsPositions starts at the new slot and takes its start from the
            // previous element's bottom, so elements before it keep their positions.
            m_elements.Insert(newElementIndex, newElement);
            RecalculateElementsPositions(newElementIndex);
        }

        /// <summary>
        /// The view is returned to the pool before the entry is removed, and the elements after it
        /// shift back. With spacing 10 and elements at 0 (size 100), 110 (size 50) and 170 (size
        /// 80), removing index 1 moves the last element to 110, and ContentSize becomes 190.
        /// </summary>
        protected void RemoveElementHolder(int elementIndex)
        {
            if (m_modifyElementsHelper.isInElementsUpdate)
            {
                m_modifyElementsHelper.EnqueueRemoveElement(elementIndex);
                return;
            }

            // The range test runs at replay time too, so a queued removal whose index no longer
            // exists does nothing.
            if ((elementIndex < 0) || (elementIndex >= m_elements.Count))
            {
                return;
            }

            DisableScrollerElement(m_elements[elementIndex]);
            m_elements.RemoveAt(elementIndex);

            // Removing the selected last element moves the selection to the new last element, or
            // to -1 when the list becomes empty.
            if (m_selectedElementIndex >= m_elements.Count)
            {
                m_selectedElementIndex = m_elements.Count - 1;
            }

            RecalculateElementsPositions(elementIndex);
        }

        /// <summary>
        /// Finds the holder by reference and removes only the first match. The int overload handles
        /// queuing and repositioning.
        /// </summary>
        protected void RemoveElementHolder(ElementHolder elementHolder)
        {
            if (!elementHolder)
            {
                return;
            }

            for (int i = 0; i < m_elements.Count; i++)
            {
                Element element = m_elements[i];

                if (element.holder == elementHolder)
                {
                    RemoveElementHolder(i);
                    return;
                }
            }
        }

        /// <summary>
        /// Swaps the holder in place. The old view goes back to the pool, so UpdateElements binds a
        /// fresh view to the new holder when the element is visible. The size comparison happens
        /// after a zero size has been replaced by the prefab size.
        /// </summary>
        protected void ReplaceElementHolder(int elementIndex, ElementHolder newHolder)
        {
            if (!newHolder)
            {
                return;
            }

            if (m_modifyElementsHelper.isInElementsUpdate)
            {
                m_modifyElementsHelper.EnqueueReplaceElement(elementIndex, newHolder);
                return;
            }

            if ((elementIndex < 0) || (elementIndex >= m_elements.Count))
            {
                return;
            }

            Element element = m_elements[elementIndex];
            DisableScrollerElement(element);

            ElementHolder prevHolder = element.holder;
            element.holder = newHolder;
            if (element.holder.Size == 0f)
            {
                element.holder._SetSize(ElementPrefabSize);
            }

            // Positions are recomputed only when the size differs. With equal sizes the stored
            // position and bottom stay valid.
            if (prevHolder.Size != newHolder.Size)
            {
                RecalculateElementsPositions(elementIndex);
            }
        }

        /// <summary>
        /// With a non-mouse device this sets the selection, and UpdatePosition scrolls to it. With
        /// keyboard and mouse it only moves the target as far as needed: target 200 and window 400
        /// give 150 for an element starting at 150, give 300 for one ending at 700, and stay
        /// unchanged for one inside 200..600.
        /// </summary>
        public void SelectElement(int elementIndex)
        {
            if ((elementIndex < 0) || (elementIndex >= m_elements.Count))
            {
                return;
            }

            if (VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse)
            {
                m_selectedElementIndex = elementIndex;
            }
            else
            {
                Element element = m_elements[elementIndex];

                if (element.position < m_targetScrollPosition)
                {
                    m_targetScrollPosition = element.position;
                }
                else if (element.bottomPosition > m_targetScrollPosition + ScrollerSize)
                {
                    m_targetScrollPosition = element.bottomPosition - ScrollerSize;
                }
            }
        }
        /// <summary>
        /// Looks the holder up by reference. A holder not in the list gives -1, which the int
        /// overload ignores.
        /// </summary>
        public void SelectElement(ElementHolder elementHolder)
        {
            if (elementHolder == null)
            {
                return;
            }

            SelectElement(GetElementIndex(elementHolder));
        }
        /// <summary>
        /// Content is matched by reference equality, so a boxed value never matches a separately
        /// boxed equal value.
        /// </summary>
        public void SelectElement(object elementHolderContent)
        {
            if (elementHolderContent == null)
            {
                return;
            }

            SelectElement(GetElementIndex(elementHolderContent));
        }

        /// <summary>
        /// The refresh happens in the next UpdateElements rather than here.
        /// </summary>
        public void RefreshAllElements()
        {
            m_needRefreshAll = true;
        }

        // Function will give you any element bounded content without checking for visibility
        public void ForEachElementHolder (Func<int, ElementHolder, bool> func)
        {
            // The callback returns false to stop early. Indices are the holders' slots in
            // m_elements at the time of the call.
            if ((ElementsCount <= 0) || (func == null))
            {
                return;
            }

            for (int i = 0; i < m_elements.Count; i++)
            {
                if (!func(i, m_elements[i].holder))
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Sets the target to the start and requests FirstAvailable. UpdateSelection acts on that
        /// request only for non-mouse devices; with keyboard and mouse it clears the request.
        /// Without scrollImmediately, the content eases to the start over the following frames.
        /// </summary>
        public void GoToTop (bool scrollImmediately = false)
        {
            m_needSelectHelper = NeedSelectHelper.FirstAvailable;

            m_targetScrollPosition = 0f;
            if (scrollImmediately)
            {
                ScrollImmediately();
            }
        }

        /// <summary>
        /// Stores the raw selection index and the target, not the current eased position.
        /// </summary>
        public void RememberState()
        {
            m_rememberHelper.rememberedSelection = m_selectedElementIndex;
            m_rememberHelper.rememberedPosition = m_targetScrollPosition;
        }
        /// <summary>
        /// Restores the selection only if one was remembered and the device is not keyboard and
        /// mouse, clamped to the current list: remembered 7 with 5 elements gives 4. Both
        /// remembered values are then reset, so a second call restores position 0 and no selection.
        /// </summary>
        public void SetRememberedState (bool scrollImmediately = false)
        {
            if ((m_rememberHelper.rememberedSelection != -1) && (VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse))
            {
                m_selectedElementIndex = Mathf.Clamp(m_rememberHelper.rememberedSelection, 0, ElementsCount - 1);
            }
            m_rememberHelper.rememberedSelection = -1;

            m_targetScrollPosition = m_rememberHelper.rememberedPosition;
            m_rememberHelper.rememberedPosition = 0f;

            if (scrollImmediately)
            {
                ScrollImmediately();
            }
        }

        /// <summary>
        /// Bypasses the easing in UpdatePosition. The target is not clamped here; range limits
        /// apply from the next LateUpdate.
        /// </summary>
        public void ScrollImmediately()
        {
            ScrollPosition = m_targetScrollPosition;
        }

        /// <summary>
        /// Forwarded to the ScrollTimer that UpdateInput asks through NextSelect before it keeps a
        /// directional request.
        /// </summary>
        public void MakeScrollDelay (ScrollTimer.ScrollThreshold scrollThreshold)
        {
            m_scrollTimer.MakeDelay(scrollThreshold);
        }
        public void MakeScrollDelay (float delaySec)
        {
            m_scrollTimer.MakeDelay(delaySec);
        }

        /// <summary>
        /// Turning fake mode on stores the real selection and sets Interactable false, which clears
        /// the real indices. Turning it off first sets Interactable true, which may queue
        /// FirstAvailable. Only then are the stored indices restored for non-mouse devices, and the
        /// request is replaced with None when an element index was stored. Calling it with the
        /// current state returns at once.
        /// </summary>
        public void SetFakeModeActive (bool active, bool makeDelay = true)
        {
            if (m_fakeModeHelper.isActive == active)
            {
                return;
            }
            m_fakeModeHelper.isActive = active;

            if (active)
            {
                m_fakeModeHelper.selectedElementIndex = m_selectedElementIndex;
                m_fakeModeHelper.selectedRowElementIndex = m_selectedRowElementIndex;
                Interactable = false;
            }
            else
            {
                Interactable = true;

                if (VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse)
                {
                    m_selectedElementIndex = m_fakeModeHelper.selectedElementIndex;
                    m_selectedRowElementIndex = m_fakeModeHelper.selectedRowElementIndex;

                    if (m_selectedElementIndex != -1)
                    {
                        m_needSelectHelper = NeedSelectHelper.None;
                    }
                }

                m_fakeModeHelper.selectedElementIndex = -1;
                m_fakeModeHelper.selectedRowElementIndex = -1;

                // SetElementHolders and ClearHolders pass true, so rebuilding the list out of fake
                // mode also delays the next directional step.
                if (makeDelay)
                {
                    MakeScrollDelay(ScrollTimer.ScrollThreshold.FirstThreshold);
                }
            }

            // The scrollbar is interactable only outside fake mode and while this object is
            // active. UpdatePosition later turns it on only when the content is larger than the
            // window and fake mode is off.
            if (m_scrollbar)
            {
                m_scrollbar.SetInteractable(gameObject.activeSelf && !active);
            }
        }
        public bool IsFakeModeActive ()
        {
            return m_fakeModeHelper.isActive;
        }

        #endregion





        #region Virtual Methods

        /// <summary>
        /// Builds the pool from the prefab and the content transform. Each pooled view's callbacks
        /// are wired to this scroller once, when the pool first creates that view, so reused views
        /// keep reporting here.
        /// </summary>
        protected virtual void Awake()
        {
            m_scrollerRectTransfrom = transform as RectTransform;

            // Prepare pool
            m_elementsPool = new ObjectPool<AScrollerElement>(m_elementPrefab, m_contentRectTransform);
            m_elementsPool.SetOnFirstCreation((AScrollerElement scrollerElement) =>
            {
                // single element references
                scrollerElement._onPointerEnterDelegate = ElementPointerEnter;
                scrollerElement._onPointerExitDelegate = ElementPointerExit;

                scrollerElement._onSelectDelegate = ElementSelected;
                scrollerElement._onDeselectDelegate = ElementDeselected;

                scrollerElement._onFakeSelectDelegate = ElementFakeSelected;
                scrollerElement._onFakeDeselectDelegate = ElementFakeDeselected;

                scrollerElement._onClickDelegate = ElementClicked;


                // row element references
                scrollerElement._onRowPointerEnterDelegate = RowElementPointerEnter;
                scrollerElement._onRowPointerExitDelegate = RowElementPointerExit;

                scrollerElement._onRowSelectDelegate = RowElementSelected;
                scrollerElement._onRowDeselectDelegate = RowElementDeselected;

                scrollerElement._onRowFakeSelectDelegate = RowElementFakeSelected;
                scrollerElement._onRowFakeDeselectDelegate = RowElementFakeDeselected;

                scrollerElement._onRowClickDelegate = RowElementClicked;
            });


            // Fetched, or added if the component is not present.
            m_scrollTimer = GetComponent<ScrollTimer>();
            if (!m_scrollTimer)
            {
                m_scrollTimer = gameObject.AddComponent<ScrollTimer>();
            }
        }
        protected virtual void OnDestroy()
        {
            m_elementsPool.Clear();
        }

        /// <summary>
        /// Every handler is removed before it is added, so repeated enables leave a single
        /// subscription. A leftover selection is dropped when the mouse is the active device, as
        /// DeviceChanged does.
        /// </summary>
        protected virtual void OnEnable()
        {
            VInput.onInputDeviceChanged -= DeviceChanged;
            VInput.onInputDeviceChanged += DeviceChanged;

            if (m_scrollbar)
            {
                m_scrollbar.gameObject.SetActive(true);

                m_scrollbar.OnPositionChangedByPointer -= ScrollbarPositionChanged;
                m_scrollbar.OnPositionChangedByPointer += ScrollbarPositionChanged;

                m_scrollbar.OnBeginDrag -= ScrollbarBeginDrag;
                m_scrollbar.OnBeginDrag += ScrollbarBeginDrag;
                m_scrollbar.OnEndDrag -= ScrollbarEndDrag;
                m_scrollbar.OnEndDrag += ScrollbarEndDrag;
            }

            if ((VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse) && (SelectedElementIndex != -1))
            {
                m_selectedElementIndex = -1;
            }
        }
        protected virtual void OnDisable()
        {
            // Returning the selected view to the pool runs its deselect callbacks before the
            // object goes inactive.
            if (SelectedElementIndex != -1)
            {
                DisableScrollerElement(m_elements[SelectedElementIndex]);
            }

            VInput.onInputDeviceChanged -= DeviceChanged;

            // Takes this scroller out of the shared count only if it was counted, so disabling
            // cannot remove another scroller's share.
            if (m_isPointerOver && (m_pointerOverScrollerNum > 0))
            {
                m_isPointerOver = false;
                m_pointerOverScrollerNum--;
            }

            if (m_scrollbar)
            {
                m_scrollbar.OnPositionChangedByPointer -= ScrollbarPositionChanged;

                m_scrollbar.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Replays changes queued during the previous UpdateElements before anything else reads the
        /// list. m_isPointerOver is cleared here and set only by UpdateInput. When input is
        /// skipped, because the scroller is not interactable or MessageBox.visible is true, the
        /// scroller leaves the shared count.
        /// </summary>
        protected virtual void Update ()
        {
            m_modifyElementsHelper.CallAllQueued(AddElementHolder, RemoveElementHolder, ReplaceElementHolder);

            bool prevPointerOver = m_isPointerOver;
            m_isPointerOver = false;

            if (Interactable && !MessageBox.visible)
            {
                UpdateInput();
            }

            // Only transitions change the shared counter: three frames in a row over the area add
            // 1 once.
            if (m_isPointerOver != prevPointerOver)
            {
                if (m_isPointerOver)
                {
                    m_pointerOverScrollerNum++;
                }
                else if (m_pointerOverScrollerNum > 0)
                {
                    m_pointerOverScrollerNum--;
                }
            }
        }
        /// <summary>
        /// Order matters. The selection is resolved first so UpdatePosition can follow it, and
        /// UpdateElements then culls against the freshly moved position.
        /// </summary>
        protected virtual void LateUpdate ()
        {
            if (Interactable)
            {
                UpdateSelection();
            }

            UpdatePosition();
            UpdateElements();
        }

        /// <summary>
        /// Hooks for derived classes, called before the public delegates with equivalent data. The
        /// base versions do nothing.
        /// </summary>
        protected virtual void OnElementSelected(ElementInfo selectedElementInfo) { }
        protected virtual void OnElementDeselected(ElementInfo deselectedElementInfo) { }

        protected virtual void OnElementFakeSelected(ElementInfo fakeSelectedElementInfo) { }
        protected virtual void OnElementFakeDeselected(ElementInfo fakeDeselectedElementInfo) { }

        protected virtual void OnElementClicked(ClickedElementInfo clickedElementInfo) { }

        protected virtual void OnRowElementSelected(RowElementInfo selectedRowElementInfo) { }
        protected virtual void OnRowElementDeselected(RowElementInfo deselectedRowElementInfo) { }

        protected virtual void OnRowElementFakeSelected(RowElementInfo fakeSelectedRowElementInfo) { }
        protected virtual void OnRowElementFakeDeselected(RowElementInfo fakeDeselectedRowElementInfo) { }

        protected virtual void OnRowElementClicked(ClickedRowElementInfo clickedRowElementInfo) { }

        #endregion





        #region Private Methods

        /// <summary>
        /// Mouse input feeds the target position and the pointer-over flag. Directional input
        /// becomes a NeedSelectHelper request, which UpdateSelection resolves in LateUpdate.
        /// </summary>
        private void UpdateInput()
        {
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
            {
                RefreshScrollerRect();
                bool pointerOver = m_scrollerRect.Contains(Input.mousePosition);
                float scrollDelta = m_input.GetMouseInput(pointerOver);

                // Wheel input moves only the target, and UpdatePosition clamps and eases it. A
                // positive delta lowers the target, moving toward the start of the content.
                if (scrollDelta != 0f)
                {
                    m_targetScrollPosition -= scrollDelta;
                }

                // The scroller counts as under the pointer when mouse scrolling is enabled and it
                // either does not require the pointer over it or the pointer is inside the
                // rectangle.
                m_isPointerOver = m_input.mouseScrolling.enabled && (!m_input.mouseScrolling.ifPointerOver || pointerOver);
            }
            else
            {
                // Direction input is ignored while FirstAvailable is pending, so the first
                // selection is made before any move.
                if (m_needSelectHelper != NeedSelectHelper.FirstAvailable)
                {
                    bool axisUp = false;
                    bool axisDown = false;
                    bool axisLeft = false;
                    bool axisRight = false;

                    // For horizontal navigation, left and right step between elements and up and
                    // down step between row elements. If several directions are held, up wins over
                    // down, then left, then right.
                    switch (m_navigation)
                    {
                        case Navigation.Vertical:
                            axisUp = m_input.IsInputUp();
                            axisDown = m_input.IsInputDown();
                            axisLeft = m_input.IsInputLeft();
                            axisRight = m_input.IsInputRight();
                            break;
                        case Navigation.Horizontal:
                            axisUp = m_input.IsInputLeft();
                            axisDown = m_input.IsInputRight();
                            axisLeft = m_input.IsInputUp();
                            axisRight = m_input.IsInputDown();
                            break;
                    }

                    if (axisUp)
                    {
                        m_needSelectHelper = NeedSelectHelper.Above;
                    }
                    else if (axisDown)
                    {
                        m_needSelectHelper = NeedSelectHelper.Below;
                    }
                    else if (axisLeft)
                    {
                        m_needSelectHelper = NeedSelectHelper.RowElementOnLeft;
                    }
                    else if (axisRight)
                    {
                        m_needSelectHelper = NeedSelectHelper.RowElementOnRight;
                    }
                }

                // None and FirstAvailable reset the ScrollTimer. A move request survives only
                // while NextSelect returns true; otherwise it is dropped before UpdateSelection
                // sees it. The enum is passed as its int value, for example Below as 3.
                switch (m_needSelectHelper)
                {
                    case NeedSelectHelper.None:
                    case NeedSelectHelper.FirstAvailable:
                        m_scrollTimer.Reset();
                        break;
                    default:
                        if (!m_scrollTimer.NextSelect((int) m_needSelectHelper))
                        {
                            m_needSelectHelper = NeedSelectHelper.None;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// With keyboard and mouse, requests are discarded and a selection on an excluded holder is
        /// cleared. Otherwise, no selection asks for FirstAvailable, and an excluded selection asks
        /// for ClosestToCurrent unless an Above or Below move is pending, since that move already
        /// skips excluded holders.
        /// </summary>
        private void UpdateSelection()
        {
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
            {
                m_needSelectHelper = NeedSelectHelper.None;

                // cancel if needed
                if ((m_selectedElementIndex >= 0) && (m_selectedElementIndex < m_elements.Count) && m_elements[m_selectedElementIndex].holder.Excluded)
                {
                    m_selectedElementIndex = -1;
                }
            }
            else
            {
                // select if needed
                if (m_selectedElementIndex == -1)
                {
                    m_needSelectHelper = NeedSelectHelper.FirstAvailable;
                }
                else
                {
                    // check if need select next available element
                    if ((m_needSelectHelper != NeedSelectHelper.Above) && (m_needSelectHelper != NeedSelectHelper.Below) && (m_selectedElementIndex < m_elements.Count) && m_elements[m_selectedElementIndex].holder.Excluded)
                    {
                        m_needSelectHelper = NeedSelectHelper.ClosestToCurrent;
                    }
                }

                switch (m_needSelectHelper)
                {
                    case NeedSelectHelper.None:
                        break;
                    // Searches from index 0 without clearing the old index first, so when every
                    // holder is excluded the previous index stays. The row index is set only when
                    // a non-excluded row holder exists.
                    case NeedSelectHelper.FirstAvailable:
                        for (int i = 0; i < m_elements.Count; i++)
                        {
                            if (!m_elements[i].holder.Excluded)
                            {
                                m_selectedElementIndex = i;
                                break;
                            }
                        }

                        ElementHolder holder = SelectedElementHolder;
                        ReadOnlyCollection<RowElementHolder> rowHolders = (holder != null) ? holder.RowHolders : null;
                        if (rowHolders != null)
                        {
                            for (int i = 0; i < rowHolders.Count; i++)
                            {
                                if (!rowHolders[i].Excluded)
                                {
                                    m_selectedRowElementIndex = i;
                                    break;
                                }
                            }
                        }
                        break;
                    // Moves to the nearest non-excluded element before the current one. When no
                    // such element exists, the selection stays where it is.
                    case NeedSelectHelper.Above:
                        for (int i = m_selectedElementIndex - 1; i >= 0; i--)
                        {
                            if (!m_elements[i].holder.Excluded)
                            {
                                m_selectedElementIndex = i;
                                break;
                            }
                        }
                        break;
                    case NeedSelectHelper.Below:
                        for (int i = m_selectedElementIndex + 1; i < m_elements.Count; i++)
                        {
                            if (!m_elements[i].holder.Excluded)
                            {
                                m_selectedElementIndex = i;
                                break;
                            }
                        }
                        break;
                    // Row moves never leave the current element. They stop at its first or last
                    // non-excluded row holder.
                    case NeedSelectHelper.RowElementOnLeft:
                        holder = SelectedElementHolder;
                        rowHolders = (holder != null) ? holder.RowHolders : null;
                        if (rowHolders != null)
                        {
                            for (int i = m_selectedRowElementIndex - 1; i >= 0; i--)
                            {
                                if (!rowHolders[i].Excluded)
                                {
                                    m_selectedRowElementIndex = i;
                                    break;
                                }
                            }
                        }
                        break;
                    case NeedSelectHelper.RowElementOnRight:
                        holder = SelectedElementHolder;
                        rowHolders = (holder != null) ? holder.RowHolders : null;
                        if (rowHolders != null)
                        {
                            for (int i = m_selectedRowElementIndex + 1; i < rowHolders.Count; i++)
                            {
                                if (!rowHolders[i].Excluded)
                                {
                                    m_selectedRowElementIndex = i;
                                    break;
                                }
                            }
                        }
                        break;
                    // Checks outward alternately, lower index first at each distance. For a
                    // selection at 5 with 4 and 6 excluded, distance 1 finds nothing and distance
                    // 2 picks 3 before 7. If every other element is excluded, the index stays.
                    case NeedSelectHelper.ClosestToCurrent:
                        for (int i = 1; i < m_elements.Count; i++)
                        {
                            int minusIndex = m_selectedElementIndex - i;
                            if ((minusIndex >= 0) && (minusIndex < m_elements.Count) && !m_elements[minusIndex].holder.Excluded)
                            {
                                m_selectedElementIndex = minusIndex;
                                break;
                            }

                            int plusIndex = m_selectedElementIndex + i;
                            if ((plusIndex >= 0) && (plusIndex < m_elements.Count) && !m_elements[plusIndex].holder.Excluded)
                            {
                                m_selectedElementIndex = plusIndex;
                                break;
                            }
                        }
                        break;
                }

                // Cleared after every branch, so each request is handled once.
                m_needSelectHelper = NeedSelectHelper.None;
            }
        }
        /// <summary>
        /// Moves the target so the non-mouse selection stays in view, clamps the target to the
        /// scrollable range, updates the scrollbar and fade controller, then eases the actual
        /// position one step toward the target.
        /// </summary>
        private void UpdatePosition()
        {
            if ((VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse) && (m_selectedElementIndex != -1))
            {
                Element element = m_elements[m_selectedElementIndex];

                float topEdge = 0f, bottomEdge = 0f;
                if (m_gamepadEdgeOffset.IsChecked)  // compensate edge items
                {
                    // Example: window 400, element 100 and offset 50. The clamp allows up to 150,
                    // so 50 stays. For an element at 600 with its bottom at 700, topEdge is 550
                    // and bottomEdge is 350.
                    m_gamepadEdgeOffset.Value = Mathf.Clamp(m_gamepadEdgeOffset.Value, 0f, (ScrollerSize - element.holder.Size) / 2f);

                    topEdge = element.position - m_gamepadEdgeOffset.Value;
                    bottomEdge = element.bottomPosition + m_gamepadEdgeOffset.Value - ScrollerSize;
                }
                else
                {
                    // Without the edge offset, the previous and next elements are kept in view as
                    // well, falling back to the element itself at either end of the list.
                    topEdge = (m_selectedElementIndex - 1 >= 0) ? m_elements[m_selectedElementIndex - 1].position : element.position;
                    bottomEdge = ((m_selectedElementIndex + 1 < m_elements.Count) ? m_elements[m_selectedElementIndex + 1].bottomPosition : element.bottomPosition) - ScrollerSize;
                }

                // Only the edge that is out of view moves the target. If the whole span already
                // fits in the current window, the target is unchanged.
                if (topEdge < m_targetScrollPosition)
                {
                    m_targetScrollPosition = topEdge;
                }
                else if (bottomEdge > m_targetScrollPosition)
                {
                    m_targetScrollPosition = bottomEdge;
                }
            }

            // Content shorter than the window cannot scroll, so the target is pinned to 0 and the
            // scrollbar and fade are switched off.
            if (ContentSize < ScrollerSize)
            {
                m_targetScrollPosition = 0f;

                if (m_scrollbar)
                {
                    m_scrollbar.SetInteractable(false);
                }

                if (m_fadeController)
                {
                    m_fadeController.SetFadeActive(false);
                }
            }
            else
            {
                // limit position 
                float endPosition = (ContentSize - ScrollerSize);
                if (m_targetScrollPosition < 0f)
                {
                    m_targetScrollPosition = 0f;
                }
                else if (m_targetScrollPosition > endPosition)
                {
                    m_targetScrollPosition = endPosition;
                }

                // scrollbar
                if (m_scrollbar && !m_fakeModeHelper.isActive)
                {
                    m_scrollbar.SetInteractable(true);
                }

                // fade
                if (m_fadeController)
                {
                    m_fadeController.SetFadeActive(true);

                    // position generation
                    float normalizedPosition = ScrollPositionNormalized;
                    float endThreshold = (1f - m_fadeMiddleThreshold) / 2f;

                    if (normalizedPosition < endThreshold)
                    {
                        normalizedPosition = Mathf.Lerp(0f, 0.5f, 1f / endThreshold * normalizedPosition);
                    }
                    else if (normalizedPosition > 1f - endThreshold)
                    {
                        normalizedPosition = Mathf.Lerp(1f, 0.5f, 1f / endThreshold * (1f - normalizedPosition));
                    }
                    else
                    {
                        normalizedPosition = 0.5f;
                    }

                    m_fadeController.SetValue(normalizedPosition);
                }
            }

            // smooth movement
            ScrollPosition = Mathf.SmoothStep(ScrollPosition, m_targetScrollPosition, m_scrollSpeed);
            // The scrollbar receives the position after this frame's easing step, so it trails the
            // target just as the content does.
            if (m_scrollbar)
            {
                m_scrollbar.SetPosition(ScrollPositionNormalized, true);
            }
        }
        /// <summary>
        /// Walks every element once per frame: views outside the window go back to the pool,
        /// visible elements without a view are spawned, and other visible views are deselected. The
        /// selected or fake-selected element is skipped during the walk and handled afterwards, so
        /// it is spawned and selected even off-screen.
        /// </summary>
        private void UpdateElements()
        {
            m_modifyElementsHelper.isInElementsUpdate = true;

            // For non-mouse devices the first row element is used when none is chosen. After
            // selection the index is read back from the view.
            if ((m_selectedRowElementIndex == -1) && (VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse))
            {
                m_selectedRowElementIndex = 0;
            }

            float position = ScrollPosition;
            // Visibility uses the actual eased position, not the target, so views follow what is
            // on screen during a scroll.
            float topEdge = position;
            float bottomEdge = position + ScrollerSize;

            // which direction we seek?... if upwards...
            bool upwards = position < m_previousScrollPosition;


            // Delayed lazy spawning
            if (m_delayedElementsSpawning)
            {
                // The budget is measured in real time. Once it has passed and at least one element
                // was spawned, only Immediately holders spawn for the rest of the walk. The other
                // visible elements wait for a later frame.
                float maxSpawnTime = Time.realtimeSinceStartup + m_timeForSpawning;
                int spawnedCount = 0;
                bool shouldSpawnLow = false;

                for (int iterIndex = 0; iterIndex < m_elements.Count; iterIndex++)
                {
                    // When the content moved back toward the start since the last frame, the list
                    // is walked from last to first; otherwise from first to last. Under the time
                    // budget this order decides which visible elements spawn before the deadline.
                    int i = (upwards) ? m_elements.Count - iterIndex - 1 : iterIndex;

                    Element element = m_elements[i];
                    
                    // During a refresh every view is returned first. Visible elements are spawned
                    // again below, and invisible ones skip the else branch because they are
                    // already returned.
                    if (m_needRefreshAll)
                    {
                        DisableScrollerElement(element);
                    }

                    if (m_fakeModeHelper.isActive && (i == m_fakeModeHelper.selectedElementIndex))
                    {
                        continue;
                    }

                    if (i == m_selectedElementIndex)
                    {
                        continue;
                    }

                    // An element is visible when any part of it overlaps the window, edges
                    // included. With the window at 200..600, an element spanning 100..200 counts
                    // as visible.
                    bool visible = (element.bottomPosition >= topEdge) && (element.position <= bottomEdge);

                    if (visible)
                    {
                        if (!element.scrollerElement)
                        {
                            // Budgeted spawns fade in over m_delayedFadeInDuration, while
                            // Immediately holders appear without a fade.
                            bool spawnImmediately = (element.holder.HolderSpawnPriority == HolderSpawnPriority.Immediately);

                            if (!shouldSpawnLow || spawnImmediately)
                            {
                                MakeScrollerElement(element, !spawnImmediately);
                                spawnedCount++;
                            }
                        }
                        else
                        {
                            // Every visible view except the selection is deselected each frame, so
                            // a view loses its selection once the index moves away.
                            element.scrollerElement._Deselect();
                        }
                    }
                    else if (!m_needRefreshAll)
                    {
                        DisableScrollerElement(element);
                    }


                    // Requiring spawnedCount > 0 lets at least one visible element spawn each
                    // frame, even if the deadline passed before the first spawn.
                    if (!shouldSpawnLow && (Time.realtimeSinceStartup > maxSpawnTime) && (spawnedCount > 0))
                    {
                        shouldSpawnLow = true;
                    }
                }
            }
            // Not lazy spawning
            else
            {
                // The same walk without a budget: every visible element is spawned this frame,
                // with no fade.
                for (int iterIndex = 0; iterIndex < m_elements.Count; iterIndex++)
                {
                    int i = (upwards) ? m_elements.Count - iterIndex - 1 : iterIndex;

                    Element element = m_elements[i];
                    
                    if (m_needRefreshAll)
                    {
                        DisableScrollerElement(element);
                    }

                    if (m_fakeModeHelper.isActive && (i == m_fakeModeHelper.selectedElementIndex))
                    {
                        continue;
                    }

                    if (i == m_selectedElementIndex)
                    {
                        continue;
                    }

                    bool visible = (element.bottomPosition >= topEdge) && (element.position <= bottomEdge);

                    if (visible)
                    {
                        if (!element.scrollerElement)
                        {
                            MakeScrollerElement(element, false);
                        }
                        else
                        {
                            element.scrollerElement._Deselect();
                        }
                    }
                    else if (!m_needRefreshAll)
                    {
                        DisableScrollerElement(element);
                    }
                }
            }


            // Set selection
            if (m_fakeModeHelper.isActive && (m_fakeModeHelper.selectedElementIndex >= 0) && (m_fakeModeHelper.selectedElementIndex < m_elements.Count))
            {
                // Fake mode takes precedence. Only the stored element is shown fake-selected, and
                // the real selection is not applied this frame.
                Element element = m_elements[m_fakeModeHelper.selectedElementIndex];

                MakeScrollerElement(element, false);
                element.scrollerElement._FakeSelect(m_fakeModeHelper.selectedRowElementIndex);
            }
            else if ((m_selectedElementIndex >= 0) && (m_selectedElementIndex < m_elements.Count))
            {
                // MakeScrollerElement does nothing when a view already exists, so calling it every
                // frame is cheap. _Select receives the chosen row index.
                Element element = m_elements[m_selectedElementIndex];

                MakeScrollerElement(element, false);
                element.scrollerElement._Select(m_selectedRowElementIndex);
            }

            m_needRefreshAll = false;
            m_previousScrollPosition = position;
            // Reading the row index back from the view keeps it in step with what the element
            // actually selected. It becomes -1 when there is no selected view.
            m_selectedRowElementIndex = SelectedRowElementIndex;

            if (m_selectedElementIndex > 0)
            {
                m_lastSelectedElementIndex = m_selectedElementIndex;
            }

            // Cleared last, so queued changes wait for the next Update instead of altering the
            // list mid-frame.
            m_modifyElementsHelper.isInElementsUpdate = false;
        }

        /// <summary>
        /// With keyboard and mouse, hovering selects. With other devices, pointer events are
        /// ignored and selection stays with directional input. An excluded holder is selected here
        /// and cleared again by UpdateSelection; a holder not in the list gives -1.
        /// </summary>
        private void ElementPointerEnter (ElementHolder elementHolder)
        {
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
            {
                int index = GetElementIndex(elementHolder);
                m_selectedElementIndex = index;

                ScrollToElementPointerEnter(index);
            }
        }
        /// <summary>
        /// Leaving any element clears the mouse selection, even when the pointer moves straight
        /// onto a neighbour whose enter event sets it again.
        /// </summary>
        private void ElementPointerExit (ElementHolder elementHolder)
        {
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
            {
                m_selectedElementIndex = -1;
                m_selectedRowElementIndex = -1;
            }
        }
        /// <summary>
        /// The index is looked up fresh by holder, so it reflects the holder's current slot, or -1
        /// if the holder has been removed.
        /// </summary>
        private void ElementSelected (ElementHolder elementHolder)
        {
            int index = GetElementIndex(elementHolder);

            OnElementSelected(new ElementInfo(elementHolder, index));
            if (OnElementSelectedDelegate != null)
            {
                OnElementSelectedDelegate(new ElementInfo(elementHolder, index));
            }
        }
        private void ElementDeselected (ElementHolder elementHolder)
        {
            int index = GetElementIndex(elementHolder);

            OnElementDeselected(new ElementInfo(elementHolder, index));
            if (OnElementDeselectedDelegate != null)
            {
                OnElementDeselectedDelegate(new ElementInfo(elementHolder, index));
            }
        }
        private void ElementFakeSelected (ElementHolder elementHolder)
        {
            int index = GetElementIndex(elementHolder);

            OnElementFakeSelected(new ElementInfo(elementHolder, index));
            if (OnElementFakeSelectedDelegate != null)
            {
                OnElementFakeSelectedDelegate(new ElementInfo(elementHolder, index));
            }
        }
        private void ElementFakeDeselected (ElementHolder elementHolder)
        {
            int index = GetElementIndex(elementHolder);

            OnElementFakeDeselected(new ElementInfo(elementHolder, index));
            if (OnElementFakeDeselectedDelegate != null)
            {
                OnElementFakeDeselectedDelegate(new ElementInfo(elementHolder, index));
            }
        }
        /// <summary>
        /// The pressed button is passed along unchanged, so handlers can tell left, right and
        /// middle clicks apart.
        /// </summary>
        private void ElementClicked (ElementHolder elementHolder, PointerEventData.InputButton buttonPressed)
        {
            int index = GetElementIndex(elementHolder);

            OnElementClicked(new ClickedElementInfo(elementHolder, index, buttonPressed));
            if (OnElementClickedDelegate != null)
            {
                OnElementClickedDelegate(new ClickedElementInfo(elementHolder, index, buttonPressed));
            }
        }

        /// <summary>
        /// Unlike element hover, an excluded element holder or row holder is turned into -1
        /// directly here. Scrolling still uses the raw element index.
        /// </summary>
        private void RowElementPointerEnter (ElementHolder elementHolder, RowElementHolder rowElementHolder, int rowElementIndex)
        {
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
            {
                int elementIndex = GetElementIndex(elementHolder);
                m_selectedElementIndex = ((elementHolder == null) || elementHolder.Excluded) ? -1 : elementIndex;
                m_selectedRowElementIndex = ((rowElementHolder == null) || rowElementHolder.Excluded) ? -1 : rowElementIndex;

                ScrollToElementPointerEnter(elementIndex);
            }
        }
        private void RowElementPointerExit (ElementHolder elementHolder, RowElementHolder rowElementHolder, int rowElementIndex)
        {
            if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
            {
                m_selectedElementIndex = -1;
                m_selectedRowElementIndex = -1;
            }
        }
        /// <summary>
        /// The element holder argument is not forwarded. Subscribers reach it through the row
        /// holder's ParentHolder.
        /// </summary>
        private void RowElementSelected (ElementHolder elementHolder, RowElementHolder rowElementHolder, int rowElementIndex)
        {
            OnRowElementSelected(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (OnRowElementSelectedDelegate != null)
            {
                OnRowElementSelectedDelegate(new RowElementInfo(rowElementHolder, rowElementIndex));
            }
        }
        private void RowElementDeselected (ElementHolder elementHolder, RowElementHolder rowElementHolder, int rowElementIndex)
        {
            OnRowElementDeselected(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (OnRowElementDeselectedDelegate != null)
            {
                OnRowElementDeselectedDelegate(new RowElementInfo(rowElementHolder, rowElementIndex));
            }
        }
        private void RowElementFakeSelected (ElementHolder elementHolder, RowElementHolder rowElementHolder, int rowElementIndex)
        {
            OnRowElementFakeSelected(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (OnRowElementFakeSelectedDelegate != null)
            {
                OnRowElementFakeSelectedDelegate(new RowElementInfo(rowElementHolder, rowElementIndex));
            }
        }
        private void RowElementFakeDeselected (ElementHolder elementHolder, RowElementHolder rowElementHolder, int rowElementIndex)
        {
            OnRowElementFakeDeselected(new RowElementInfo(rowElementHolder, rowElementIndex));
            if (OnRowElementFakeDeselectedDelegate != null)
            {
                OnRowElementFakeDeselectedDelegate(new RowElementInfo(rowElementHolder, rowElementIndex));
            }
        }
        private void RowElementClicked (ElementHolder elementHolder, RowElementHolder rowElementHolder, int rowElementIndex, PointerEventData.InputButton buttonPressed)
        {
            OnRowElementClicked(new ClickedRowElementInfo(rowElementHolder, rowElementIndex, buttonPressed));
            if (OnRowElementClickedDelegate != null)
            {
                OnRowElementClickedDelegate(new ClickedRowElementInfo(rowElementHolder, rowElementIndex, buttonPressed));
            }
        }

        /// <summary>
        /// Only the normalized value is used. It becomes the target, or the position itself when
        /// m_scrollbarReactsImmediately is set.
        /// </summary>
        private void ScrollbarPositionChanged(float normalizedPosition, float position, int step)
        {
            ScrollPositionNormalized = normalizedPosition;
        }
        /// <summary>
        /// Dragging sets Interactable false, which clears the selection and stops input and
        /// selection updates until EndDrag restores it. In fake mode SetFakeModeActive owns
        /// Interactable, so drags leave it alone.
        /// </summary>
        private void ScrollbarBeginDrag()
        {
            if (m_fakeModeHelper.isActive) return;

            Interactable = false;
        }
        private void ScrollbarEndDrag()
        {
            if (m_fakeModeHelper.isActive) return;

            Interactable = true;
        }

        /// <summary>
        /// Switching to keyboard and mouse drops the selection. Switching away from them requests
        /// FirstAvailable, but only when nothing is selected and the list is not empty.
        /// </summary>
        private void DeviceChanged(VInput.InputDevice newDevice)
        {
            if (newDevice == VInput.InputDevice.KeyboardMouse)
            {
                m_selectedElementIndex = -1;
                m_selectedRowElementIndex = -1;
            }
            else if ((m_selectedElementIndex == -1) && (ElementsCount > 0))
            {
                m_needSelectHelper = NeedSelectHelper.FirstAvailable;
            }
        }

        /// <summary>
        /// Lays out elements from fromIndex to the end and recomputes ContentSize. Entries before
        /// fromIndex are assumed correct.
        /// </summary>
        private void RecalculateElementsPositions(int fromIndex)
        {
            if (fromIndex > m_elements.Count)
            {
                return;
            }
            else if (fromIndex == m_elements.Count)
            {
                // When fromIndex equals Count, as after removing the last element, layout starts
                // at the new last element. No element moves, but ContentSize is still recomputed.
                // For an empty list the index becomes -1 and then 0.
                fromIndex = m_elements.Count - 1;
            }

            if (fromIndex < 0)
            {
                fromIndex = 0;
            }

            // Starts from the previous element's stored bottom plus spacing, which is why entries
            // before fromIndex must already be laid out.
            float prevPosition = ((fromIndex > 0) ? m_elements[fromIndex - 1].bottomPosition + m_spacing : 0f);
            for (int i = fromIndex; i < m_elements.Count; i++)
            {
                Element element = m_elements[i];

                element.position = prevPosition;
                element.CalculateBottomPosition();
                prevPosition += element.holder.Size;
                prevPosition += m_spacing;
            }

            // Spacing is subtracted only when something was laid out, so an empty list yields 0.
            ContentSize = prevPosition - ((prevPosition > 0f) ? m_spacing : 0f);
        }
        /// <summary>
        /// GetWorldCorners fills bottom-left, top-left, top-right and bottom-right, so corners 0
        /// and 2 give the rectangle's origin and its opposite corner.
        /// </summary>
        private void RefreshScrollerRect ()
        {
            Vector3[] cornersRect = new Vector3[4];
            m_scrollerRectTransfrom.GetWorldCorners(cornersRect);

            m_scrollerRect.position = cornersRect[0];
            m_scrollerRect.width = cornersRect[2].x - m_scrollerRect.x;
            m_scrollerRect.height = cornersRect[2].y - m_scrollerRect.y;
        }

        private void ScrollToElementPointerEnter(int elementIndex)
        {
            // scroll to element if pointer enter it immediately until pointer will not move after scrolling to element
            if ((elementIndex >= 0) && (elementIndex < m_elements.Count))
            {
                Element element = m_elements[elementIndex];

                // Compares the target with the current eased position, passing the element's size,
                // or 0.1 without a holder, as the third argument of FastApproximately.
                if (UnityUtils.FastApproximately(m_targetScrollPosition, ScrollPosition, element.holder ? element.holder.Size : 0.1f))
                {
                    ScrollToElement(elementIndex, false);
                }
            }
        }
        /// <summary>
        /// Moves the target only as far as needed to show the whole element: first the top edge,
        /// otherwise the bottom edge. The index is clamped into the list first.
        /// </summary>
        private void ScrollToElement(int elementIndex, bool immediately = false)
        {
            elementIndex = Mathf.Clamp(elementIndex, 0, m_elements.Count - 1);

            Element element = m_elements[elementIndex];

            float topEdge = element.position;
            float bottomEdge = element.bottomPosition - ScrollerSize;
            if (topEdge < m_targetScrollPosition)
            {
                m_targetScrollPosition = topEdge;
            }
            else if (bottomEdge > m_targetScrollPosition)
            {
                m_targetScrollPosition = bottomEdge;
            }

            if (immediately)
            {
                ScrollImmediately();
            }
        }

        /// <summary>
        /// Takes a view from the pool, places it at the element's offset (y = -position vertically,
        /// x = position horizontally), binds the holder with the chosen fade time and enables it.
        /// Views spawned while the scroller is not interactable are marked so as well.
        /// </summary>
        private void MakeScrollerElement(Element element, bool fadeIn = false)
        {
            if (element.scrollerElement)
            {
                return;
            }

            element.scrollerElement = m_elementsPool.Get(false);
            Vector2 position = new Vector2(m_navigation == Navigation.Vertical ? 0f : element.position, m_navigation == Navigation.Vertical ? -element.position : 0f);
            (element.scrollerElement.gameObject.transform as RectTransform).anchoredPosition = position;
            element.scrollerElement._Set(element.holder, fadeIn ? m_delayedFadeInDuration : 0f);
            element.scrollerElement.EnablePoolable();

            if (!Interactable)
            {
                element.scrollerElement._Interactable = false;
            }
        }
        /// <summary>
        /// Deselects the view before pooling it, so deselect callbacks still see it bound to this
        /// holder. Then the reference is cleared, and the element counts as not spawned.
        /// </summary>
        private void DisableScrollerElement(Element element)
        {
            if (!element.scrollerElement)
            {
                return;
            }

            element.scrollerElement._Deselect();
            // Tested again after _Deselect, which runs deselection callbacks. A reference cleared,
            // or an object destroyed, during those callbacks is then not returned to the pool.
            if (!element.scrollerElement)
            {
                return;
            }

            element.scrollerElement.DisablePoolable();
            element.scrollerElement = null;
        }

        /// <summary>
        /// Linear search by reference; it gives -1 for null or for a holder not in the list. Event
        /// handlers call it on every event, so cost grows with list length.
        /// </summary>
        private int GetElementIndex(ElementHolder holder)
        {
            if (!holder)
            {
                return -1;
            }

            for (int i = 0; i < m_elements.Count; i++)
            {
                if (m_elements[i].holder == holder)
                {
                    return i;
                }
            }

            return -1;
        }
        private int GetElementIndex(object content)
        {
            if (content == null)
            {
                return -1;
            }

            for (int i = 0; i < m_elements.Count; i++)
            {
                // Holders are checked before reading Content. Content is compared by reference, as
                // with object equality in C#.
                if (m_elements[i].holder && (m_elements[i].holder.Content == content))
                {
                    return i;
                }
            }

            return -1;
        }

        #endregion
    }
}
