/*
 * Text subclass that, after Text's own Awake, sets its colour from a serialized GuiColor;
 * ResetColor reapplies it.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiColoredText : Text
{
    [SerializeField]
    GuiColor m_GuiColor = GuiColor.Default;

    protected override void Awake()
    {
        base.Awake();
        ResetColor();
    }

    public void ResetColor()
    {
        this.color = m_GuiColor;
    }
}
