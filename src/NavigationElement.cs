/*
 * One node of the gamepad navigation graph: it holds links to up to eight neighbours and moves the
 * EventSystem selection to one of them on request. When the EventSystem selects it, it reports
 * itself through the select delegate so the controller knows where navigation starts. Up and down
 * moves skip neighbours that are inactive or not interactable. The left, right and diagonal moves
 * select the linked neighbour as it is.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class NavigationElement : MonoBehaviour, ISelectHandler
{
    public delegate void SelectDelagete(NavigationElement element);

    [SerializeField]
    public NavigationElement m_navigationUp;

    [SerializeField]
    public NavigationElement m_navigationDown;

    [SerializeField]
    public NavigationElement m_navigationLeft;

    [SerializeField]
    public NavigationElement m_navigationRight;

    [SerializeField]
    public NavigationElement m_navigationUpRight;

    [SerializeField]
    public NavigationElement m_navigationDownRight;

    [SerializeField]
    public NavigationElement m_navigationUpLeft;

    [SerializeField]
    public NavigationElement m_navigationDownLeft;

    public SelectDelagete select;

    private Selectable m_selectable;

    /// <summary>
    /// Elements that have no Selectable count as interactable.
    /// </summary>
    public bool canInteract { get { return m_selectable != null ? m_selectable.interactable : true; } }

    private void Awake()
    {
        m_selectable = GetComponent<Selectable>();
    }

    public void OnSelect(BaseEventData eventData)
    {
        // The delegate is assigned by NavigationController in its Awake.
        select(this);
    }

    /// <summary>
    /// When there is no diagonal link, the move falls back to the plain up link, which is selected
    /// directly without the skipping that SelectUp does.
    /// </summary>
    public void SelectUpLeft()
    {
        if (m_navigationUpLeft)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationUpLeft.gameObject);
        }
        else if (m_navigationUp)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationUp.gameObject);
        }
    }

    public void SelectUpRight()
    {
        if (m_navigationUpRight)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationUpRight.gameObject);
        }
        else if (m_navigationUp)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationUp.gameObject);
        }
    }

    public void SelectDownLeft()
    {
        if (m_navigationDownLeft)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationDownLeft.gameObject);
        }
        else if (m_navigationDown)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationDown.gameObject);
        }
    }

    public void SelectDownRight()
    {
        if (m_navigationDownRight)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationDownRight.gameObject);
        }
        else if (m_navigationDown)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationDown.gameObject);
        }
    }

    /// <summary>
    /// Does nothing when no link is set.
    /// </summary>
    public void SelectLeft()
    {
        if (m_navigationLeft)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationLeft.gameObject);
        }
    }

    public void SelectRight()
    {
        if (m_navigationRight)
        {
            EventSystem.current.SetSelectedGameObject(m_navigationRight.gameObject);
        }
    }

    public void SelectUp()
    {
        if (m_navigationUp)
        {
            if(m_navigationUp.gameObject.activeInHierarchy && m_navigationUp.canInteract)
            {
                EventSystem.current.SetSelectedGameObject(m_navigationUp.gameObject);
            }
            else
            {
                // Passes the move on to the neighbour's own up link, so a chain of hidden or
                // disabled elements is skipped; if the chain ends, nothing is selected.
                m_navigationUp.SelectUp();
            }
        }
    }

    public void SelectDown()
    {
        if (m_navigationDown)
        {
            if (m_navigationDown.gameObject.activeInHierarchy && m_navigationDown.canInteract)
            {
                EventSystem.current.SetSelectedGameObject(m_navigationDown.gameObject);
            }
            else
            {
                m_navigationDown.SelectDown();
            }
        }
    }
}
