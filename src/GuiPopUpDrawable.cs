/*
 * Base for pooled popup items. GuiPopUp calls PostSet, then Activate to place the item under a
 * parent at a sibling slot and layout depth, and later calls Rebuild on items whose IsRebuildable
 * is true. An optional depth limit lets an item refuse placement and disable itself instead.
 * Cached layout-group lookups and TextAnchor helpers let subclasses change one axis of a group's
 * child alignment while keeping the other.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(ContentSizeFitter))]
[RequireComponent(typeof(LayoutElement))]
public abstract class GuiPopUpDrawable : APoolableObject
{
    #region Definitions

    public enum HorizontalAlignment { Left, Center, Right }
    public enum VerticalAlignment { Upper, Middle, Lower }

    #endregion

    #region Fields

    /// <summary>
    /// Depth recorded at the last successful Activate; GuiPopUp sorts its rebuilds on it.
    /// </summary>
    [HideInInspector]
    public int currentLayoutLevel;

    /// <summary>
    /// When set, Activate refuses any depth above maxLayoutLevel. With maxLayoutLevel 0 the item
    /// may sit only in the root, and at depth 1 it is disabled.
    /// </summary>
    public bool limitLayoutLevel;
    [Tooltip("0 - root")]
    [ShowWhen("limitLayoutLevel", ShowWhenAttribute.Condition.Equals, true)]
    public int maxLayoutLevel;

    #endregion

    /// <summary>
    /// Returns false without moving the item when the limit rejects the depth. Otherwise it sets
    /// parent and sibling index before enabling the pooled object.
    /// </summary>
    public bool Activate(Transform parent, int layoutLevel, int siblingIndex)
    {
        if (limitLayoutLevel && maxLayoutLevel < layoutLevel)
        {
            Deactivate();
            return false;
        }

        currentLayoutLevel = layoutLevel;
        transform.SetParent(parent);
        transform.SetSiblingIndex(siblingIndex);
        EnablePoolable();
        return true;
    }

    public void Deactivate()
    {
        DisablePoolable();
    }

    /// <summary>
    /// Forces a layout pass on this item's own rect; GuiPopUp calls it on the deepest items first.
    /// </summary>
    public virtual void Rebuild()
    {
        LayoutRebuilder.ForceRebuildLayoutImmediate(transform as RectTransform);
    }

    /// <summary>
    /// Items holding a horizontal or vertical layout group have children to arrange, so they need a
    /// rebuild.
    /// </summary>
    public virtual bool IsRebuildable()
    {
        return ((horizontalLayoutGroup) || (verticalLayoutGroup));
    }

    /// <summary>
    /// Hook run just before placement; it does nothing here and is overridden to size content from
    /// what was set.
    /// </summary>
    public virtual void PostSet()
    {
    }

    #region Component

    private HorizontalLayoutGroup m_horizontalLayoutGroup;
    private VerticalLayoutGroup m_verticalLayoutGroup;

    /// <summary>
    /// Looked up on first use and then cached; Unity's null check makes a missing or destroyed
    /// group be looked up again.
    /// </summary>
    protected HorizontalLayoutGroup horizontalLayoutGroup
    {
        get
        {
            if (!m_horizontalLayoutGroup)
            {
                m_horizontalLayoutGroup = GetComponent<HorizontalLayoutGroup>();
            }
            return m_horizontalLayoutGroup;
        }
    }

    protected VerticalLayoutGroup verticalLayoutGroup
    {
        get
        {
            if (!m_verticalLayoutGroup)
            {
                m_verticalLayoutGroup = GetComponent<VerticalLayoutGroup>();
            }
            return m_verticalLayoutGroup;
        }
    }

    #endregion

    #region Utils

    /// <summary>
    /// Keeps the row of the current anchor and replaces its column, so UpperRight with Center gives
    /// UpperCenter. An anchor outside the nine cases is returned unchanged.
    /// </summary>
    protected TextAnchor ConvertAlignment(HorizontalAlignment alignment, TextAnchor currentAlignment)
    {
        switch (currentAlignment)
        {
            case TextAnchor.LowerLeft:
            case TextAnchor.LowerCenter:
            case TextAnchor.LowerRight:
                switch (alignment)
                {
                    case HorizontalAlignment.Left: return TextAnchor.LowerLeft;
                    case HorizontalAlignment.Center: return TextAnchor.LowerCenter;
                    case HorizontalAlignment.Right: return TextAnchor.LowerRight;
                }
                break;
            case TextAnchor.MiddleLeft:
            case TextAnchor.MiddleCenter:
            case TextAnchor.MiddleRight:
                switch (alignment)
                {
                    case HorizontalAlignment.Left: return TextAnchor.MiddleLeft;
                    case HorizontalAlignment.Center: return TextAnchor.MiddleCenter;
                    case HorizontalAlignment.Right: return TextAnchor.MiddleRight;
                }
                break;
            case TextAnchor.UpperLeft:
            case TextAnchor.UpperCenter:
            case TextAnchor.UpperRight:
                switch (alignment)
                {
                    case HorizontalAlignment.Left: return TextAnchor.UpperLeft;
                    case HorizontalAlignment.Center: return TextAnchor.UpperCenter;
                    case HorizontalAlignment.Right: return TextAnchor.UpperRight;
                }
                break;
        }

        return currentAlignment;
    }

    /// <summary>
    /// Keeps the column of the current anchor and replaces its row, so MiddleLeft with Lower gives
    /// LowerLeft.
    /// </summary>
    protected TextAnchor ConvertAlignment(VerticalAlignment alignment, TextAnchor currentAlignment)
    {
        switch (currentAlignment)
        {
            case TextAnchor.UpperLeft:
            case TextAnchor.MiddleLeft:
            case TextAnchor.LowerLeft:
                switch (alignment)
                {
                    case VerticalAlignment.Upper: return TextAnchor.UpperLeft;
                    case VerticalAlignment.Middle: return TextAnchor.MiddleLeft;
                    case VerticalAlignment.Lower: return TextAnchor.LowerLeft;
                }
                break;
            case TextAnchor.UpperCenter:
            case TextAnchor.MiddleCenter:
            case TextAnchor.LowerCenter:
                switch (alignment)
                {
                    case VerticalAlignment.Upper: return TextAnchor.UpperCenter;
                    case VerticalAlignment.Middle: return TextAnchor.MiddleCenter;
                    case VerticalAlignment.Lower: return TextAnchor.LowerCenter;
                }
                break;
            case TextAnchor.UpperRight:
            case TextAnchor.MiddleRight:
            case TextAnchor.LowerRight:
                switch (alignment)
                {
                    case VerticalAlignment.Upper: return TextAnchor.UpperRight;
                    case VerticalAlignment.Middle: return TextAnchor.MiddleRight;
                    case VerticalAlignment.Lower: return TextAnchor.LowerRight;
                }
                break;
        }

        return currentAlignment;
    }

    /// <summary>
    /// Keeps only the row of an anchor; a value outside the nine named anchors falls back to
    /// Middle.
    /// </summary>
    public static VerticalAlignment ConvertToVerticalAlignment(TextAnchor alignment)
    {
        switch (alignment)
        {
            case TextAnchor.LowerLeft:
            case TextAnchor.LowerCenter:
            case TextAnchor.LowerRight:
                return VerticalAlignment.Lower;
            case TextAnchor.MiddleLeft:
            case TextAnchor.MiddleCenter:
            case TextAnchor.MiddleRight:
                return VerticalAlignment.Middle;
            case TextAnchor.UpperLeft:
            case TextAnchor.UpperCenter:
            case TextAnchor.UpperRight:
                return VerticalAlignment.Upper;
            default:
                return VerticalAlignment.Middle;
        }
    }

    /// <summary>
    /// Keeps only the column of an anchor; a value outside the nine named anchors falls back to
    /// Left.
    /// </summary>
    public static HorizontalAlignment ConvertToHorizontalAlignment(TextAnchor alignment)
    {
        switch (alignment)
        {
            case TextAnchor.UpperLeft:
            case TextAnchor.MiddleLeft:
            case TextAnchor.LowerLeft:
                return HorizontalAlignment.Left;
            case TextAnchor.UpperCenter:
            case TextAnchor.MiddleCenter:
            case TextAnchor.LowerCenter:
                return HorizontalAlignment.Center;
            case TextAnchor.UpperRight:
            case TextAnchor.MiddleRight:
            case TextAnchor.LowerRight:
                return HorizontalAlignment.Right;
            default:
                return HorizontalAlignment.Left;
        }
    }

    #endregion
}
