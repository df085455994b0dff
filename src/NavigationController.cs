/*
 * Drives gamepad navigation over links between NavigationElement objects. Update turns stick or
 * d-pad input from ScrollInput into a single direction request, throttled by a ScrollTimer.
 * LateUpdate then passes that request to the element that last reported itself selected, and
 * clears it. The navigation type decides which directions are used: Explicit uses all eight,
 * Horizontal only left and right, and the vertical types only up and down. On enable the vertical
 * list is linked into an up/down chain, sorted by height unless the type is VerticalIndex.
 */
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;

/// <summary>
/// Обработчик управления UI c джойстика
/// </summary>
public class NavigationController : MonoBehaviour
{
    /// <summary>
    /// Direction request for the current frame, where None means no move. Its integer value is
    /// passed to the ScrollTimer as the direction key.
    /// </summary>
    private enum NeedSelectHelper
    {
        None = 0,
        Above,
        Below,
        RowElementOnLeft,
        RowElementOnRight,
        RowElementOnUpLeft,
        RowElementOnDownLeft,
        RowElementOnUpRight,
        RowElementOnDownRight
    }

    /// <summary>
    /// Explicit relies on links set on each element. Vertical sorts elements by height before
    /// chaining them, VerticalIndex chains them in list order, and Horizontal uses only the left
    /// and right links already set.
    /// </summary>
    private enum NavigationType
    {
        Horizontal = 0,
        Vertical,
        Explicit,
        VerticalIndex
    }

    [SerializeField]
    private NavigationType m_navigationType = NavigationType.Vertical;

    [SerializeField]
    private List<NavigationElement> m_elementsHorizontal = new List<NavigationElement>();

    [SerializeField]
    private List<NavigationElement> m_elementsVertical = new List<NavigationElement>();

    [SerializeField]
    private List<NavigationElement> m_elementsExplicit = new List<NavigationElement>();

    [SerializeField]
    private ScrollInput m_input;

    private ScrollTimer m_scrollTimer;

    private NeedSelectHelper m_needSelectHelper;

    private NavigationElement m_selectedElement;

    private void Awake()
    {
        // Reuses a ScrollTimer on this object or adds one, so the component works without manual
        // setup.
        m_scrollTimer = GetComponent<ScrollTimer>();

        if (!m_scrollTimer)
        {
            m_scrollTimer = gameObject.AddComponent<ScrollTimer>();
        }

        // Only the list that matches the chosen type gets its select delegate wired; elements in
        // the other lists never report selection to this controller.
        if (m_navigationType == NavigationType.Explicit)
        {
            foreach (var element in m_elementsExplicit)
            {
                element.select = Select;
            }
        }

        if (m_navigationType == NavigationType.Vertical || m_navigationType == NavigationType.VerticalIndex)
        {
            foreach (var element in m_elementsVertical)
            {
                element.select = Select;
            }
        }

        if (m_navigationType == NavigationType.Horizontal)
        {
            foreach (var element in m_elementsHorizontal)
            {
                element.select = Select;
            }
        }
    }

    private void Update()
    {
        // While a message box is shown no request is made, so LateUpdate finds None and moves
        // nothing.
        if (MessageBox.visible) return;
        UpdateInput();
    }

    /// <summary>
    /// Selection runs in LateUpdate so that it uses the request Update produced in the same frame.
    /// </summary>
    private void LateUpdate()
    {
        UpdateSelection();
    }

    private void OnEnable()
    {
        // Sorting again on every enable rebuilds the up/down links from the elements' current
        // positions.
        Sort();
    }

    public void Select(NavigationElement element)
    {
        m_selectedElement = element;
    }

    private void Sort()
    {
        if (m_navigationType == NavigationType.Vertical || m_navigationType == NavigationType.VerticalIndex)
        {
            if (m_navigationType != NavigationType.VerticalIndex)
            {
                // Ascending world y, so index 0 is the lowest element on screen.
                SortExtensions.Sort(m_elementsVertical, (x, y) => { return x.gameObject.transform.position.y.CompareTo(y.gameObject.transform.position.y);});
            }

            int i = 0;
            foreach (var element in m_elementsVertical)
            {
                // Here list order runs top to bottom: the previous element is above and the next
                // is below.
                if (m_navigationType == NavigationType.VerticalIndex)
                {
                    // The first and last elements keep whatever link they already had on their
                    // open end.
                    if (i > 0)
                    {
                        element.m_navigationUp = m_elementsVertical[i - 1];
                    }
                    if (i + 1 < m_elementsVertical.Count)
                    {
                        element.m_navigationDown = m_elementsVertical[i + 1];
                    }
                }
                else
                {
                    // The sorted list runs bottom to top, so the previous element is below and the
                    // next is above. Example: items at y 100, 200 and 300 give the middle one down
                    // = 100 and up = 300.
                    if (i > 0)
                    {
                        element.m_navigationDown = m_elementsVertical[i - 1];
                    }
                    if (i + 1 < m_elementsVertical.Count)
                    {
                        element.m_navigationUp = m_elementsVertical[i + 1];
                    }
                }

                i++;
            }
        }
        
    }

    /// <summary>
    /// Обработка ввода
    /// </summary>
    private void UpdateInput()
    {
        // Input is read only while the gamepad is the last active device.
        if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
        {
            bool up = false;
            bool down = false;
            bool left = false;
            bool right = false;

            bool upleft = false;
            bool upright = false;
            bool downleft = false;
            bool downright = false;

            up = m_input.IsInputUp();
            down = m_input.IsInputDown();
            left = m_input.IsInputLeft();
            right = m_input.IsInputRight();

            // Diagonals are checked first, so holding up and left together gives one diagonal
            // request rather than a separate up or left move.
            upleft = m_input.IsInputUp() && m_input.IsInputLeft();
            upright = m_input.IsInputUp() && m_input.IsInputRight();
            downleft = m_input.IsInputDown() && m_input.IsInputLeft();
            downright = m_input.IsInputDown() && m_input.IsInputRight();

            if (upleft)
            {
                m_needSelectHelper = NeedSelectHelper.RowElementOnUpLeft;
            }
            else if (upright)
            {
                m_needSelectHelper = NeedSelectHelper.RowElementOnUpRight;
            }
            else if (downleft)
            {
                m_needSelectHelper = NeedSelectHelper.RowElementOnDownLeft;
            }
            else if (downright)
            {
                m_needSelectHelper = NeedSelectHelper.RowElementOnDownRight;
            }
            else if (up)
            {
                m_needSelectHelper = NeedSelectHelper.Above;
            }
            else if (down)
            {
                m_needSelectHelper = NeedSelectHelper.Below;
            }
            else if (left)
            {
                m_needSelectHelper = NeedSelectHelper.RowElementOnLeft;
            }
            else if (right)
            {
                m_needSelectHelper = NeedSelectHelper.RowElementOnRight;
            }

            // With no direction held, the timer is reset and nothing is requested.
            switch (m_needSelectHelper)
            {
                case NeedSelectHelper.None:
                    {
                        m_scrollTimer.Reset();
                        return;
                    }
            }

            // The timer decides whether a move in this direction is allowed this frame; when it
            // returns false, the request is dropped.
            if (!m_scrollTimer.NextSelect((int)m_needSelectHelper))
            {
                m_needSelectHelper = NeedSelectHelper.None;
            }
        }
    }

    /// <summary>
    /// Does nothing until some element has reported its selection through OnSelect.
    /// </summary>
    private void SelectElement()
    {
        if (m_selectedElement == null)
        {
            return;
        }

        switch (m_navigationType)
        {
            case NavigationType.Explicit:
                {
                    switch (m_needSelectHelper)
                    {
                        case NeedSelectHelper.None:
                            return;
                        case NeedSelectHelper.Above:
                            m_selectedElement.SelectUp();
                            break;
                        case NeedSelectHelper.Below:
                            m_selectedElement.SelectDown();
                            break;
                        case NeedSelectHelper.RowElementOnLeft:
                            m_selectedElement.SelectLeft();
                            break;
                        case NeedSelectHelper.RowElementOnRight:
                            m_selectedElement.SelectRight();
                            break;
                        case NeedSelectHelper.RowElementOnUpLeft:
                            m_selectedElement.SelectUpLeft();
                            break;
                        case NeedSelectHelper.RowElementOnDownLeft:
                            m_selectedElement.SelectDownLeft();
                            break;
                        case NeedSelectHelper.RowElementOnUpRight:
                            m_selectedElement.SelectUpRight();
                            break;
                        case NeedSelectHelper.RowElementOnDownRight:
                            m_selectedElement.SelectDownRight();
                            break;
                    }
                    break;
                }
            // Horizontal ignores up, down and diagonal requests, and the vertical types below
            // ignore everything except up and down.
            case NavigationType.Horizontal:
                {
                    switch (m_needSelectHelper)
                    {
                        case NeedSelectHelper.None:
                            return;
                        case NeedSelectHelper.RowElementOnLeft:
                            m_selectedElement.SelectLeft();
                            break;
                        case NeedSelectHelper.RowElementOnRight:
                            m_selectedElement.SelectRight();
                            break;
                    }
                    break;
                }
            case NavigationType.Vertical:
            case NavigationType.VerticalIndex:
                {
                    switch (m_needSelectHelper)
                    {
                        case NeedSelectHelper.None:
                            return;
                        case NeedSelectHelper.Above:
                            m_selectedElement.SelectUp();
                            break;
                        case NeedSelectHelper.Below:
                            m_selectedElement.SelectDown();
                            break;
                    }
                    break;
                }
        }
    }

    /// <summary>
    /// Обновление выборки элементов
    /// </summary>
    private void UpdateSelection()
    {
        if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
        {
            SelectElement();
        }

        // Always cleared, so a request never carries over into the next frame and other input
        // devices leave no pending move.
        m_needSelectHelper = NeedSelectHelper.None;
    }
}
