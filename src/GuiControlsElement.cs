/*
 * Shows one key binding as a row in a scrolling controls list and starts rebinding when the row is
 * clicked. The scroller calls OnSet to fill the row from its holder, and the select and
 * fake-select hooks toggle the highlight background. A left click hands the binding to
 * GuiControlsOptionsScreen.Instance and then puts the whole list into fake mode through LockKeys.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuiControlsElement : Gui.Scroll.AScrollerElement
{
    public GameObject selectorBg;
    public GameObject selectedImage;
    public Text button;
    public Text text;
    
    private void OnEnable()
    {
        text.gameObject.SetActive(true);
        button.gameObject.SetActive(true);
        selectorBg.SetActive(false);
    }

    /// <summary>
    /// Reset hides every part first, so a holder whose content is not a GuiKeyBind leaves the row
    /// blank.
    /// </summary>
    protected override void OnSet()
    {
        Reset();

        if (HolderContent is GuiKeyBind)
        {
            GuiKeyBind holderContent = HolderContent as GuiKeyBind;
            if(selectorBg)
                selectorBg.SetActive(false);
            if(selectedImage)
                selectedImage.SetActive(true);
            if(button)
            {
                button.text = holderContent.keyText.text;
                // Inventory bindings get a localized prefix before the key text and keep their
                // current colour; every other type is recoloured with the menu colour.
                if (holderContent.keyType == GuiKeyBind.KeyType.Inventory)
                {
                    button.text = GFLanguageManager.GetTextValue(202884) + " , " + holderContent.keyText.text;
                }
                else
                {
                    button.color = ColorsConfig.GuiColors.BUTTONS_MENU;
                }
                    button.gameObject.SetActive(true);
            }
            if(text)
            {
                text.text = holderContent.leftText.text;
                // Excluded holders show the label in the locked colour so they read as
                // unavailable.
                if (Holder.Excluded)
                    text.color = ColorsConfig.GuiColors.BUTTONS_TEXT_LOCKED;
                else
                    text.color = ColorsConfig.GuiColors.BUTTONS_MENU;
                text.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Hover also plays a sound; fake selection only moves the highlight, silently.
    /// </summary>
    protected override void OnSelect()
    {
        selectorBg.SetActive(true);
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
    }

    void Reset()
    {
        selectorBg.SetActive(false);
        text.gameObject.SetActive(false);
        button.gameObject.SetActive(false);
        selectedImage.SetActive(false);

    }

    protected override void OnFakeSelect()
    {
        selectorBg.SetActive(true);
    }

    protected override void OnFakeDeselect()
    {
        selectorBg.SetActive(false);
    }

    protected override void OnDeselect()
    {
        selectorBg.SetActive(false);
    }

    /// <summary>
    /// Right and middle clicks are ignored. The order matters: the screen is told which binding to
    /// change, the key text is replaced by a localized prompt, and the list is locked into fake
    /// mode last.
    /// </summary>
    protected override void OnClick(PointerEventData.InputButton buttonPressed)
    {
        if (buttonPressed != PointerEventData.InputButton.Left) return; 
        GuiControlsOptionsScreen.Instance.ButtonClicked(HolderContent as GuiKeyBind); 
        if (button)
            button.text = GFLanguageManager.GetTextValue(1243); 
        GuiControlsOptionsScreen.Instance.controlsList.LockKeys();
    }
}
