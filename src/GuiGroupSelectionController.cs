/*
 * Keeps the text selectors under one object in step. A click marks one selector as clicked and
 * hovering marks one as selected. Each change first resets every selector to default and then
 * reapplies the clicked one, so the clicked look survives hover changes.
 */
using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Controls a group of GuiTextSelectors
/// </summary>
public class GuiGroupSelectionController : MonoBehaviour
{
    //the default selected button
    public Button selectedButtonDefault;

    GuiTextSelector[] texts;

    GuiTextSelector clicked;

    Button[] buttons;
    
    public void Start()
    {
        // Children are gathered once at start; selectors or buttons added later are not included.
        texts = GetComponentsInChildren<GuiTextSelector>();
        buttons = GetComponentsInChildren<Button>();

        if (selectedButtonDefault)
        {
            // Invoking the default button's onClick runs its handlers at startup as though it had
            // been clicked.
            selectedButtonDefault.onClick.Invoke();
        }
    }

    public void OnClicked(GuiTextSelector selector)
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
        this.clicked = selector;
        resetSelectors();
        this.clicked.setState(GuiTextSelector.TextState.CLICKED);
    }

    public void SelectText(GuiTextSelector selector)
    {
        
        resetSelectors();
        selector.setState(GuiTextSelector.TextState.SELECTED);
        if(this.clicked != null)
        {
            this.clicked.setState(GuiTextSelector.TextState.CLICKED);
        }
        if (buttons != null)
        {
            UnityEngine.EventSystems.BaseEventData eventData = new UnityEngine.EventSystems.BaseEventData(UnityEngine.EventSystems.EventSystem.current);
            // Interactable buttons are told to deselect so that their own highlight does not stay
            // beside the text's selected state.
            foreach (Button b in buttons)
            {
                if (b && b.interactable)
                {
                    b.OnDeselect(eventData);
                }
            }
        }
    }

    public void DeselectText()
    {
        resetSelectors();
        if(this.clicked != null)
        {
            this.clicked.setState(GuiTextSelector.TextState.CLICKED);
        }
    }
    
    public void resetSelectors()
    {
        if (this.texts != null)
            foreach (GuiTextSelector aux in this.texts)
            {
                if(aux != null)
                {
                    aux.setState(GuiTextSelector.TextState.DEFAULT);
                }
            }
    }

    public void resetSelectorsAndClicked()
    {
        // Unlike resetSelectors, this also forgets the clicked selector, so later hovers no longer
        // restore it.
        this.clicked = null;
        if (this.texts != null)
            foreach (GuiTextSelector aux in this.texts)
            {
                if (aux != null)
                {
                    aux.setState(GuiTextSelector.TextState.DEFAULT);
                }
            }
    }
}
