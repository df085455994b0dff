/*
 * Fills one scroller row with the caption of a tutorial message. The holder's content is a
 * TutorialMessageType number stored as a string. Selecting the row shows that tutorial and
 * highlights the row, and deselecting it restores the menu color.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Row = Gui.Scroll.AScroller.RowElementHolder;

public class GuiTutorialElement : Gui.Scroll.AScrollerElement
{
    public GameObject           selectorBg;
    public Text                 text;

    /// <summary>
    /// Blanks the row before every fill so a reused row keeps no previous caption or highlight.
    /// </summary>
    private void Reset()
    {
        text.gameObject.SetActive( true );
        text.text = string.Empty;
        
        selectorBg.SetActive( false );
    }

    protected override void OnSet()
    {
        Reset();

        // Content that is not a string leaves the row blank.
        if( !(HolderContent is string) )
            return;

        // int.Parse throws on non-numeric text; GuiTutorialList builds this content from
        // i.ToString().
        TutorialMessageType messageType = ( TutorialMessageType )int.Parse( HolderContent as string );

        TutorialMessageElement messageElement = TutorialManager.GetTutorialMessageElement( messageType );

        if( messageElement != null )
            text.text = GFLanguageManager.GetTextValue( messageElement.captionTextID );

        // Excluded rows are drawn in the locked button color.
        if( Holder.Excluded )
            text.color = ColorsConfig.GuiColors.BUTTONS_TEXT_LOCKED;
        else
            text.color = ColorsConfig.GuiColors.BUTTONS_MENU;
    }

    /// <summary>
    /// Parses the same string as OnSet, shows that tutorial with the true flag, and marks the row
    /// with the selector background, white text and a hover sound.
    /// </summary>
    protected override void OnSelect()
    {
        TutorialMessageType messageType = ( TutorialMessageType )int.Parse( HolderContent as string );
        TutorialManager.Show( messageType, true );

        selectorBg.SetActive(true);
        GuiAudio.PlaySFX( GuiAudio.SFX.SFX_INVENTORY_HOVER );

        text.color = Color.white;
    }

    protected override void OnDeselect()
    {
        text.color = ColorsConfig.GuiColors.BUTTONS_MENU;
        selectorBg.SetActive(false);
    }
}
