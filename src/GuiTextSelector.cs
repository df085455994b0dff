/*
 * Recolors the Text component on the same GameObject to the configured default, selected or
 * clicked color, depending on the state it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiTextSelector : MonoBehaviour
{
    private Text m_text;

    public enum TextState
    {
        DEFAULT,
        SELECTED,
        CLICKED
    }

    public void setState( GuiTextSelector.TextState state )
    {
        // Before Awake, or with no Text component, state changes are ignored.
        if( m_text == null )
            return;

        switch( state )
        {
        case GuiTextSelector.TextState.SELECTED:
            {
                m_text.color = ColorsConfig.GuiColors.TEXT_SELECTOR_SELECTED;
                break;
            }

        case GuiTextSelector.TextState.CLICKED:
            {
                m_text.color = ColorsConfig.GuiColors.TEXT_SELECTOR_CLICKED;
                break;
            }

        default:
            {
                m_text.color = ColorsConfig.GuiColors.TEXT_SELECTOR_DEFAULT;
                break;
            }
        }
    }

    /// <summary>
    /// Casts the int to TextState. Values other than 1 or 2 reach the default branch and get the
    /// default color.
    /// </summary>
    public void setState( int state )
    {
        setState( ( GuiTextSelector.TextState )state );
    }

    private void Awake()
    {
        m_text = GetComponent< Text >();
    }
}
