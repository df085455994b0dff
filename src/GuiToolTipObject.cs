/*
 * Forwards show and hide requests to the tooltip windows of GuiMain and GuiMainMenu. Each call
 * goes to whichever of those instances exist with a window, so both get it when both are present.
 * Fields set in the inspector choose the anchor object, the text source, an offset and centering.
 * Player markers show the current player's display name and are routed only to the GuiMain window.
 */
using UnityEngine;

public class GuiToolTipObject : MonoBehaviour
{
    [Tooltip("If no object is assigned then position of the mouse is used instead")]
    public GameObject           obj = null;          // The object to display the tooltip next to.
    
    public TranslatableText     textValue;           // The value to display.
    
    [Tooltip( "If used then it will override Text Value" )]
    public int                  key = -1;            // The key to translate
    
    public Vector2              offset = new Vector2();
    public bool                 centered = false;
    
    [Tooltip( "Used with ShowCustomTooltip method" )]
    public string customString = string.Empty;
    
    public bool                 isPlayerMarker = false;

    public void ShowTooltip()
    {
        // Shows the tooltip with index -1, so the window records -1 as its last index.
        ShowTooltip(-1);
    }
    
    public void ShowCustomTooltip()
    {
        // Shows customString as the literal tooltip text, with no translation key.
        if( GuiMain.Instance && GuiMain.Instance.tooltipWindow )
            GuiMain.Instance.tooltipWindow.ShowTooltipPopup( obj, customString, offset, -1, centered );

        if ( GuiMainMenu.Instance && GuiMainMenu.Instance.tooltipWindow )
            GuiMainMenu.Instance.tooltipWindow.ShowTooltipPopup( obj, customString, offset, -1, centered );
    }

    /// <summary>
    /// The textValue key is used only when key is -1 and customString is empty; in every other case
    /// the key field is passed. For example, key 12 always shows text key 12, even if textValue is
    /// set.
    /// </summary>
    public void ShowTooltip( int index = -1 )
    {
        if( GuiMain.Instance && GuiMain.Instance.tooltipWindow )
        {
            if( !isPlayerMarker )
                GuiMain.Instance.tooltipWindow.ShowTooltipPopup( obj, ( key == -1 && customString == string.Empty ) ? textValue._key : key, offset, index, centered );
            else
                GuiMain.Instance.tooltipWindow.ShowTooltipPopup( obj, Game.player.displayName._key, offset, index, centered );
        }

        // Player markers are skipped for the main-menu window, which is checked separately from
        // GuiMain.
        if( GuiMainMenu.Instance && GuiMainMenu.Instance.tooltipWindow && !isPlayerMarker )
            GuiMainMenu.Instance.tooltipWindow.ShowTooltipPopup( obj, ( key == -1 && customString == string.Empty ) ? textValue._key : key , offset, index, centered );
    }

    public void HideTootip()
    {
        HideTootip( -1 );
    }

    /// <summary>
    /// GuiTooltipWindow.HideTooltipPopup hides the tooltip for a negative index; for any other
    /// index it hides only when the index matches the one the tooltip was shown with.
    /// </summary>
    public void HideTootip( int index = -1 )
    {
        if( GuiMain.Instance && GuiMain.Instance.tooltipWindow )
            GuiMain.Instance.tooltipWindow.HideTooltipPopup( index );

        if( GuiMainMenu.Instance && GuiMainMenu.Instance.tooltipWindow )
            GuiMainMenu.Instance.tooltipWindow.HideTooltipPopup( index );
    }
}
