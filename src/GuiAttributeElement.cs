/*
 * Draws one row of a scrolling stats list, whose HolderContent is either a player attribute or an
 * RPG effect status. The OnSet override sends rows that are not excluded through OnDeselect and
 * then SetThis, which picks one of four style containers (main, button, RPG effect, default),
 * hides the other three and fills in its texts and icons. Excluded rows go through SetThisExcluded
 * instead, which resets everything and then shows either a separator or a heading. While stats are
 * being changed, the default style shows plus and minus selectors whose hold events call GuiMain's
 * stats window. Selecting a row recolors it and may register the distribute-attributes button
 * action; deselecting removes that action.
 */
using System;
using Gui;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuiAttributeElement : AScrollerElement
{
    [Header("GuiAttributeElement")]
    public Image                        backgroundImage;
    public GameObject                   separatorImage;
    [Space]
    public Sprite                       defaultBackground;
    public Sprite                       selectedBackground;
    public GuiColor                     defaultTextColor;
    public GuiColor                     selectedTextColor;
    [Space]
    public AttGuiContainerDefault       defaultStyle;
    public AttGuiContainerMain          mainStyle;
    public AttGuiContainerButton        buttonStyle;
    public AttGuiContainerRpgEffect     rpgEffectStyle;
    [Header("DefaultStyle")]
    public ManualMouseSelectorNoRay     increaseSelector;
    public ManualMouseSelectorNoRay     decreaseSelector;
    /// <summary>
    /// Tint for the increase or decrease image while the pointer is over it; the exit handlers set
    /// the image back to plain white.
    /// </summary>
    public GuiColor                     incDecPointerOverColor;
    /// <summary>
    /// Shows the pending added points, for example "(+3)", but only while an RPG attribute is being
    /// changed.
    /// </summary>
    public Text                         paramPlus;
    [Header("MainStyle")]
    public Sprite                       attackIconSprite;
    public Sprite                       defenceIconSprite;
    public Sprite                       healthIconSprite;

    //====================================================================================================================================
    // FUNCTIONS:
    //====================================================================================================================================
	
	
    #region UNITY
    //--------------------------------------------------------------------------
    protected override void Awake()
    {
        base.Awake();

        // HOLD SELECTORS
        if (increaseSelector)
        {
            // Each handler is removed before it is added, so running Awake again does not leave a
            // duplicate subscription that would fire twice per hold or hover.
            increaseSelector.OnHold          -= PlusDown;
            increaseSelector.OnHold          += PlusDown;
            increaseSelector.OnPointerEnter  -= PlusEnter;
            increaseSelector.OnPointerEnter  += PlusEnter;
            increaseSelector.OnPointerExit   -= PlusExit;
            increaseSelector.OnPointerExit   += PlusExit;
        }
        if (decreaseSelector)
        {
            decreaseSelector.OnHold          -= MinusDown;
            decreaseSelector.OnHold          += MinusDown;
            decreaseSelector.OnPointerEnter  -= MinusEnter;
            decreaseSelector.OnPointerEnter  += MinusEnter;
            decreaseSelector.OnPointerExit   -= MinusExit;
            decreaseSelector.OnPointerExit   += MinusExit;
        }
    }
    #endregion

	

    //--------------------------------------------------------------------------
    public void SetThis()
    {
        // The separator is hidden first, so a row that earlier showed a separator does not keep
        // it.
        if (separatorImage) separatorImage.SetActive(false);

        // Until save data is loaded, nothing else is touched, and the row keeps whichever style it
        // showed before.
        if (!VikingSerialization.IsSaveDataLoaded()) { return; }

        // ATTRIBUTE VAR PREP
        PlayerAttribute.Type    type        = PlayerAttribute.Type.None;
        RPGEffectStatus         rpgEffect   = null;

        if (HolderContent is PlayerAttribute)
        {
            type = (HolderContent as PlayerAttribute).type;
        }
        else if (HolderContent is RPGEffectStatus)
        {
            rpgEffect = HolderContent as RPGEffectStatus;
        }

        // The lookup runs for every row, including RPG effects with type None; only the main,
        // button and default styles use title and param.
        UtilsGui.AttributeInfo info = UtilsGui.GetAttributeInfo(type);
        string title = info.name;
        string param = info.param;

        // SET STYLE:
        if (GuiAttributeElement.IsMainAttribute(type))
        {
            // ATTACK / DEFENCE / HEALTH
            // FUNCTION:
            if (buttonStyle && buttonStyle.parent && buttonStyle.parent.activeSelf) buttonStyle.parent.SetActive(false);
            if (defaultStyle && defaultStyle.parent && defaultStyle.parent.activeSelf) defaultStyle.parent.SetActive(false);
            if (rpgEffectStyle && rpgEffectStyle.parent && rpgEffectStyle.parent.activeSelf) rpgEffectStyle.parent.SetActive(false);
            if (mainStyle)
            {
                if (mainStyle.parent) mainStyle.parent.SetActive(true);

                // TXTS:
                if (mainStyle.nameText)      mainStyle.nameText.text  = title;
                if (mainStyle.paramText)     mainStyle.paramText.text = param;
                // ICON:
                if (mainStyle.iconImage)
                {
                    mainStyle.iconImage.gameObject.SetActive(true);
                    // IsMainAttribute lets only these three types into this branch, so each type
                    // that reaches the switch has a sprite.
                    switch (type)
                    {
                        case PlayerAttribute.Type.AttackRating:     mainStyle.iconImage.sprite = attackIconSprite;  break;
                        case PlayerAttribute.Type.DefenceRating:    mainStyle.iconImage.sprite = defenceIconSprite; break;
                        case PlayerAttribute.Type.Survivability:    mainStyle.iconImage.sprite = healthIconSprite;  break;
                    }
                }
            }
        }
        else if (GuiAttributeElement.IsButtonAttribute(type))
        {
            // BUTTON
            // FUNCTION:
            if (mainStyle && mainStyle.parent && mainStyle.parent.activeSelf) mainStyle.parent.SetActive(false);
            if (defaultStyle && defaultStyle.parent && defaultStyle.parent.activeSelf) defaultStyle.parent.SetActive(false);
            if (rpgEffectStyle && rpgEffectStyle.parent && rpgEffectStyle.parent.activeSelf) rpgEffectStyle.parent.SetActive(false);
            if (buttonStyle)
            {
                if (buttonStyle.parent) buttonStyle.parent.SetActive(true);

                // TXTS:
                if (buttonStyle.nameText) buttonStyle.nameText.text = title;
            }
        }
        else if (GuiAttributeElement.IsRpgEffect(HolderContent))
        {
            // RPG EFFECT
            // FUNCTION:
            if (mainStyle && mainStyle.parent && mainStyle.parent.activeSelf) mainStyle.parent.SetActive(false);
            if (defaultStyle && defaultStyle.parent && defaultStyle.parent.activeSelf) defaultStyle.parent.SetActive(false);
            if (buttonStyle && buttonStyle.parent && buttonStyle.parent.activeSelf) buttonStyle.parent.SetActive(false);
            if (rpgEffectStyle)
            {
                if (rpgEffectStyle.parent) rpgEffectStyle.parent.SetActive(true);

                // TXTS:
                if (rpgEffectStyle.nameText) rpgEffectStyle.nameText.text = rpgEffect.effect.effectName.text;
                // IMAGE:
                if (rpgEffectStyle.iconImage)
                {
                    rpgEffectStyle.iconImage.gameObject.SetActive(true);
                    rpgEffectStyle.iconImage.sprite = rpgEffect.effect.icon;
                }
            }
        }
        else
        {
            // DEFAULT
            // FUNCTION:
            if (buttonStyle && buttonStyle.parent && buttonStyle.parent.activeSelf) buttonStyle.parent.SetActive(false);
            if (mainStyle && mainStyle.parent && mainStyle.parent.activeSelf) mainStyle.parent.SetActive(false);
            if (rpgEffectStyle && rpgEffectStyle.parent && rpgEffectStyle.parent.activeSelf) rpgEffectStyle.parent.SetActive(false);
            if (defaultStyle)
            {
                if (defaultStyle.parent) defaultStyle.parent.SetActive(true);

                // TXTS:
                if (defaultStyle.nameText)   defaultStyle.nameText.text  = title;
                if (defaultStyle.paramText)  defaultStyle.paramText.text = param;

                // The controls appear only for RPG attributes while the stats window is in
                // stat-changing mode; otherwise both images and the plus text are hidden.
                bool rpgAttribute       = GuiStatsWindow.IsRpgAttribute(type);
                bool canBeIncreased     = GuiStatsWindow.CanBeIncreased(type);
                bool canBeDecreased     = GuiStatsWindow.CanBeDecreased(type);

                bool changingStats      = rpgAttribute && GuiStatsWindow.IsChangingStats();

                // Increase - Decrease
                if (defaultStyle.increaseImage && defaultStyle.increaseImage.gameObject.activeSelf != changingStats) defaultStyle.increaseImage.gameObject.SetActive(changingStats);
                if (defaultStyle.decreaseImage && defaultStyle.decreaseImage.gameObject.activeSelf != changingStats) defaultStyle.decreaseImage.gameObject.SetActive(changingStats);
                if (changingStats)
                {
                    // The selector's Interactable flag serves as the stored state: the color is
                    // rewritten only when that flag differs from canBeIncreased, white when
                    // enabled and grey at 0.4 when disabled.
                    if (increaseSelector && defaultStyle.increaseImage && increaseSelector.Interactable != canBeIncreased)
                    {
                        if (canBeIncreased) defaultStyle.increaseImage.color = new Color(1, 1, 1, 1);
                        increaseSelector.Interactable = canBeIncreased;
                        if (!canBeIncreased) defaultStyle.increaseImage.color = new Color(0.4f, 0.4f, 0.4f, 1f);
                    }
                    // Mirrors the increase logic: the grey at 0.4 marks a decrease that
                    // GuiStatsWindow does not allow right now.
                    if (decreaseSelector && defaultStyle.decreaseImage && decreaseSelector.Interactable != canBeDecreased)
                    {
                        if (canBeDecreased) defaultStyle.decreaseImage.color = new Color(1, 1, 1, 1);
                        decreaseSelector.Interactable = canBeDecreased;
                        if (!canBeDecreased) defaultStyle.decreaseImage.color = new Color(0.4f, 0.4f, 0.4f, 1f);
                    }
                }

                // Plus text
                if (paramPlus)
                {
                    if (changingStats)
                    {
                        // Example: when GetNewPoints returns 2, the text reads "(+2)"; a result of
                        // 0 still shows "(+0)" rather than hiding the text.
                        int plus = GuiStatsWindow.GetNewPoints(type);

                        paramPlus.gameObject.SetActive(true);
                        paramPlus.text = "(+" + plus.ToString() + ")";
                    }
                    else
                    {
                        paramPlus.gameObject.SetActive(false);
                    }
                }
            }
        }
    }
    
    //--------------------------------------------------------------------------
    void SetThisExcluded()
    {
        // Handles rows that the holder marks as excluded. After a full reset, the separator type
        // shows only the separator image, and the karma and active-effects types reuse the main
        // style as a heading with localized text, an empty param and no icon. Any other type, and
        // content that is not an attribute, stays fully hidden.
        PlayerAttribute attribute = null;

        if (HolderContent is PlayerAttribute)
        {
            attribute = HolderContent as PlayerAttribute;
        }

        // The reset comes before anything is turned back on, so parts left from the row's previous
        // content are hidden and the default text colors are restored.
        ResetThis();

        // Each case turns on a single element; the separator case leaves every style hidden.
        if (attribute != null)
        {
            switch (attribute.type)
            {
                case (PlayerAttribute.Type.NoneGuiSeparator):
                {
                    if (separatorImage) separatorImage.SetActive(true);
                    break;
                }
                case (PlayerAttribute.Type.NoneGuiTextKarma):
                {
                    // MAIN STYLE
                    if (mainStyle)
                    {
                        if (mainStyle.parent) mainStyle.parent.SetActive(true);
                        if (mainStyle.nameText) mainStyle.nameText.text  = GFLanguageManager.GetText(201859);
                        if (mainStyle.paramText) mainStyle.paramText.text = string.Empty;
                        if (mainStyle.iconImage && mainStyle.iconImage.gameObject.activeSelf) mainStyle.iconImage.gameObject.SetActive(false);
                    }
                    break;
                }
                case (PlayerAttribute.Type.NoneGUiTextActiveEffects):
                {
                    if (mainStyle)
                    {
                        if (mainStyle.parent) mainStyle.parent.SetActive(true);
                        if (mainStyle.nameText) mainStyle.nameText.text = GFLanguageManager.GetText(204267);
                        if (mainStyle.paramText) mainStyle.paramText.text = string.Empty;
                        if (mainStyle.iconImage && mainStyle.iconImage.gameObject.activeSelf) mainStyle.iconImage.gameObject.SetActive(false);
                    }
                    break;
                }
            }
        }
    }

    //--------------------------------------------------------------------------
    void ResetThis()
    {
        // SET STYLES
        //-----------------
        if (defaultStyle)
        {
            if (defaultStyle.nameText)      defaultStyle.nameText.color = defaultTextColor; // GO DEFAULT COLOR
            if (defaultStyle.parent && defaultStyle.parent.activeSelf)   defaultStyle.parent.SetActive(false);
        }
        if (mainStyle)
        {
            if (mainStyle.nameText)         mainStyle.nameText.color = defaultTextColor; // GO DEFAULT COLOR
            if (mainStyle.parent && mainStyle.parent.activeSelf) mainStyle.parent.SetActive(false);
        }
        if (buttonStyle)
        {
            if (buttonStyle.nameText)       buttonStyle.nameText.color = defaultTextColor; // GO DEFAULT COLOR
            if (buttonStyle.parent && buttonStyle.parent.activeSelf) buttonStyle.parent.SetActive(false);
        }
        if (rpgEffectStyle)
        {
            if (rpgEffectStyle.nameText)    rpgEffectStyle.nameText.color = defaultTextColor; // GO DEFAULT COLOR
            if (rpgEffectStyle.parent && rpgEffectStyle.parent.activeSelf) rpgEffectStyle.parent.SetActive(false);
        }

        // BACKGROUND
        if (backgroundImage) backgroundImage.sprite = defaultBackground;

        // SEPARATOR     
        if (separatorImage && separatorImage.activeSelf) separatorImage.SetActive(false);
    }
    
    //--------------------------------------------------------------------------
    public static bool IsMainAttribute(PlayerAttribute.Type type)
    {
        return      (type == PlayerAttribute.Type.AttackRating ||
                     type == PlayerAttribute.Type.DefenceRating ||
                     type == PlayerAttribute.Type.Survivability );
    }

    //--------------------------------------------------------------------------
    public static bool IsButtonAttribute(PlayerAttribute.Type type)
    {
        // ApplyButton is the only type shown with the button style.
        return      (type == PlayerAttribute.Type.ApplyButton);
    }

    //--------------------------------------------------------------------------
    public static bool IsRpgEffect(object content)
    {
        // Takes the content object rather than a type, because RPG effect rows have no attribute
        // type of their own.
        return      (content is RPGEffectStatus);
    }

    [Serializable]
    public abstract class AttGuiContainer
    {
        public GameObject   parent;

        /// <summary>
        /// Lets a field be tested as if (mainStyle), where a null reference gives false. The
        /// conversion does not look at members, so callers also check parent and each text or
        /// image.
        /// </summary>
        public static implicit operator bool(AttGuiContainer exists)
        {
            return exists != null;
        }
    }
    [Serializable]
    public class AttGuiContainerDefault : AttGuiContainer
    {
        public Text     nameText;
        public Text     paramText;
        public Image    increaseImage;
        public Image    decreaseImage;
    }
    [Serializable]
    public class AttGuiContainerMain : AttGuiContainer
    {
        public Text     nameText;
        public Text     paramText;
        public Image    iconImage;
    }
    [Serializable]
    public class AttGuiContainerButton : AttGuiContainer
    {
        public Text     nameText;
    }
    [Serializable]
    public class AttGuiContainerRpgEffect : AttGuiContainer
    {
        public Text     nameText;
        public Image    iconImage;
    }

    #region Events
    /// <summary>
    /// Ignores every button except the left one, rows whose poolable is disabled, and content that
    /// is not a PlayerAttribute; otherwise it tells the stats window that plus is held.
    /// </summary>
    private void PlusDown(UnityEngine.EventSystems.PointerEventData.InputButton buttonPressed)
    {
        if (buttonPressed != UnityEngine.EventSystems.PointerEventData.InputButton.Left) return;  // ONLY INTERESTED IN LEFT CLICK
        if (!IsPoolableEnabled()) { return; }

        if (!(HolderContent is PlayerAttribute)) { return; }
        PlayerAttribute attribute = HolderContent as PlayerAttribute;

        GuiMain.Instance.stats.PlusIsDown();
    }

    /// <summary>
    /// Hover tint for the increase image; PlusExit sets it back to plain white.
    /// </summary>
    private void PlusEnter()
    {
        if (!defaultStyle || !defaultStyle.increaseImage) { return; }

        defaultStyle.increaseImage.color = incDecPointerOverColor;
    }

    private void PlusExit()
    {
        if (!defaultStyle || !defaultStyle.increaseImage) { return; }

        defaultStyle.increaseImage.color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Hover tint for the decrease image; MinusExit sets it back to plain white.
    /// </summary>
    private void MinusEnter()
    {
        if (!defaultStyle || !defaultStyle.decreaseImage) { return; }

        defaultStyle.decreaseImage.color = incDecPointerOverColor;
    }

    private void MinusExit()
    {
        if (!defaultStyle || !defaultStyle.decreaseImage) { return; }

        defaultStyle.decreaseImage.color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Same checks as PlusDown, but it reports a held minus to the stats window.
    /// </summary>
    private void MinusDown(UnityEngine.EventSystems.PointerEventData.InputButton buttonPressed)
    {
        if (buttonPressed != UnityEngine.EventSystems.PointerEventData.InputButton.Left) return;  // ONLY INTERESTED IN LEFT CLICK
        if (!IsPoolableEnabled()) { return; }

        if (!(HolderContent is PlayerAttribute)) { return; }
        PlayerAttribute attribute = HolderContent as PlayerAttribute;

        GuiMain.Instance.stats.MinusIsDown();
    }

    /// <summary>
    /// Rows that are not excluded are deselected first, which clears the selection colors, the
    /// background and the registered button before SetThis restyles the row. Excluded rows are
    /// instead reset inside SetThisExcluded.
    /// </summary>
    protected override void OnSet()
    {
        if (!Holder.Excluded)
        {
            OnDeselect();
            SetThis();
        }
        else
        {
            SetThisExcluded();
        }
    }

    /// <summary>
    /// Applies the selected colors and background to all four styles, whether or not they are
    /// visible. An RPG attribute that can currently go up or down registers the
    /// distribute-attributes action. The early return means RPG effect rows play no hover sound.
    /// </summary>
    protected override void OnSelect()
    {
        if (defaultStyle && defaultStyle.nameText)  defaultStyle.nameText.color = selectedTextColor;
        if (mainStyle && mainStyle.nameText)        mainStyle.nameText.color = selectedTextColor;
        if (buttonStyle && buttonStyle.nameText)    buttonStyle.nameText.color = selectedTextColor;
        if (rpgEffectStyle && rpgEffectStyle.nameText)      rpgEffectStyle.nameText.color = selectedTextColor;
        if (backgroundImage)                        backgroundImage.sprite  = selectedBackground;

        // CHECK IF SHOULD SHOW CHANGE STATS
        if (!(HolderContent is PlayerAttribute)) { return; }
        PlayerAttribute attribute = HolderContent as PlayerAttribute;

        if (GuiStatsWindow.IsRpgAttribute(attribute.type))
        {
            if (GuiStatsWindow.CanBeDecreased(attribute.type) || GuiStatsWindow.CanBeIncreased(attribute.type))
            {
                InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.DistributeAttributes, null, false, new Vector2());
            }
        }

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
    }

    /// <summary>
    /// Unregisters the distribute-attributes action on every deselect, whether or not OnSelect
    /// registered it.
    /// </summary>
    protected override void OnDeselect()
    {
        if (defaultStyle && defaultStyle.nameText)  defaultStyle.nameText.color = defaultTextColor;
        if (mainStyle && mainStyle.nameText)        mainStyle.nameText.color = defaultTextColor;
        if (buttonStyle && buttonStyle.nameText)    buttonStyle.nameText.color = defaultTextColor;
        if (rpgEffectStyle && rpgEffectStyle.nameText)      rpgEffectStyle.nameText.color = defaultTextColor;
        if (backgroundImage)                        backgroundImage.sprite  = defaultBackground;

        InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.DistributeAttributes);
    }
    #endregion
}
