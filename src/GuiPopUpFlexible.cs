/*
 * Container item whose flexible transform becomes the parent of nested items while GuiPopUp's
 * Begin section is open; it rebuilds that inner area before itself.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class GuiPopUpFlexible : GuiPopUpDrawable
{
    #region Fields

    public Transform flexible;

    #endregion

    /// <summary>
    /// Changes only the row of the horizontal group's child alignment.
    /// </summary>
    public virtual void SetHorizontalAlignment(VerticalAlignment alignment)
    {
        if (horizontalLayoutGroup)
        {
            horizontalLayoutGroup.childAlignment = ConvertAlignment(alignment, horizontalLayoutGroup.childAlignment);
        }
    }

    public virtual void SetSpacing(float spacing)
    {
        if (horizontalLayoutGroup)
        {
            horizontalLayoutGroup.spacing = spacing;
        }
    }

    public override void Rebuild()
    {
        if (flexible)
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(flexible as RectTransform);
        }
        base.Rebuild();
    }

    public override bool IsRebuildable()
    {
        return base.IsRebuildable() || (flexible);
    }
}
