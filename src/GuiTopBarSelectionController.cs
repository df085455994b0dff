/*
 * Keeps one child GuiTextSelector marked as clicked while hover highlights come and go. Start
 * collects the child selectors once and invokes the default button's click. Each hover, unhover or
 * click first resets every selector to the default color and then re-applies CLICKED to the
 * remembered one. resetSelectorsAndClick sets the clicked entry from a name, without playing a
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiTopBarSelectionController : MonoBehaviour
{
    public Button selectedButtonDefault = null;

    private GuiTextSelector[] texts;
    private GuiTextSelector clicked;

    // These GameObjects are used as buttons for the little TopBar selector.
    public GameObject inventory;
    public GameObject gifts;
    public GameObject characters;
    public GameObject stats;

    public void Start()
    {
        // Only selectors present when Start runs are tracked, and resetSelectors does nothing
        // before Start because texts is still null.
        texts = this.GetComponentsInChildren< GuiTextSelector > ();

        if( selectedButtonDefault )
            selectedButtonDefault.onClick.Invoke();
    }

    public void OnClicked( GuiTextSelector selector )
    {
        GuiAudio.PlaySFX( GuiAudio.SFX.SFX_CLICK_MAIN_MENU );

        // The clicked selector is remembered before the reset so it can be re-marked afterwards.
        clicked = selector;
        this.resetSelectors();
        clicked.setState( GuiTextSelector.TextState.CLICKED);
    }

    public void SelectText( GuiTextSelector selector )
    {
        GuiAudio.PlaySFX( GuiAudio.SFX.SFX_CLICK_MAIN_MENU );

        // Any hovered selector turns SELECTED, but the clicked one is re-applied last, so hovering
        // the clicked entry leaves it showing CLICKED.
        resetSelectors();
        selector.setState( GuiTextSelector.TextState.SELECTED );

        if( clicked != null )
            clicked.setState( GuiTextSelector.TextState.CLICKED );
    }

    /// <summary>
    /// Clears hover highlights and keeps only the clicked entry marked.
    /// </summary>
    public void DeselectText()
    {
        resetSelectors();
        if( clicked != null )
            clicked.setState( GuiTextSelector.TextState.CLICKED );
    }

    public void resetSelectors()
    {
        if( texts != null )
        {
            foreach( GuiTextSelector selector in texts )
            {
                if( selector != null )
                    selector.setState( GuiTextSelector.TextState.DEFAULT );
            }
        }
    }

    // Simulates clicking one of these little touchpoints - used when opening the inventory because there's a single popup dialog that
    // is shared between them.
    public void resetSelectorsAndClick( string p )
    {
        // Clearing clicked first means that no previous choice stays marked if the named object
        // has no GuiTextSelector.
        clicked = null;

        if( texts != null )
        {
            foreach( GuiTextSelector selector in texts )
            {
                if( selector != null )
                    selector.setState( GuiTextSelector.TextState.DEFAULT );
            }
        }

        this.Click( p );
    }

    // Call a button click operation - this should be aligned with what similar clicking actions inside the GuiMain class.
    private void Click( string p )
    {
        // Matches the name against "inventory", "gifts" and "characters"; any other string,
        // including "stats", selects the stats object. GetComponentInChildren also checks the
        // object itself.
        switch( p )
        {
        case "inventory":
            clicked = inventory.GetComponentInChildren< GuiTextSelector >();

            if( clicked )
                clicked.setState( GuiTextSelector.TextState.CLICKED );

            break;
        case "gifts":
            clicked = gifts.GetComponentInChildren< GuiTextSelector >();
            if( clicked )
                clicked.setState( GuiTextSelector.TextState.CLICKED );

            break;
        case "characters":
            clicked = characters.GetComponentInChildren< GuiTextSelector >();
            if( clicked )
                clicked.setState( GuiTextSelector.TextState.CLICKED );

            break;
        default:
            clicked = stats.GetComponentInChildren< GuiTextSelector >();
            if( clicked )
                clicked.setState( GuiTextSelector.TextState.CLICKED );

            break;
        }
    }
}
