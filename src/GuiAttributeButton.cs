/*
 * Shows one player attribute row with plus and minus buttons, which the stick or clicks raise or
 * lower. Select sets m_active so Update polls the stick through UpdateInput, which maps a push to
 * Clicked. Clicked fires incrementEvent or decrementEvent and then rewrites the label from
 * Game.player's level bonus plus attributeValue. OnEnable and OnDisable hook input-device changes
 * so the row's navigation mode follows the active device, and both reset the selection state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.Events;

[DisallowMultipleComponent]
public class GuiAttributeButton : MonoBehaviour
{
    public enum AttributeType
    {
        Healt,
        Damage,
        AttackSpeed,
        Resistance,
        Armor
    }
    public AttributeType attributeType;
    public Selectable selector;
    public Text attributeText;

    public GameObject btn_plus;
    public GameObject btn_minus;

    public UnityEvent incrementEvent;
    public UnityEvent decrementEvent;

    public int attributeValue;
    public Text attributeValueText;

    public Sprite arrowOff;

    bool m_active;
    bool m_moved;

    #region Mono Events

    void Start ()
    {

    }

    void Update()
    {
        if(m_active)
        {
            UpdateInput();
        }
    }

    /// <summary>
    /// Pairs with the removal in OnDisable. The trailing InputChange call applies the current
    /// device right away instead of waiting for the next device change.
    /// </summary>
    void OnEnable()
    {
        VInput.onInputDeviceChanged += InputChange;
        m_active = false;
        SetAttributetext();
        SetVisibilityAttributeBtn(false);
        m_moved = false;
        InputChange(VInput.lastActiveDevice);
    }

    void OnDisable()
    {
        VInput.onInputDeviceChanged -= InputChange;
        m_active = false;
        SetVisibilityAttributeBtn(false);
        m_moved = false;
    }

    #endregion

    #region Main Functions
    public void Select()
    {
        m_active = true;
        SetVisibilityAttributeBtn(true);
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
    }

    public void Deselect()
    {
        m_active = false;
        SetVisibilityAttributeBtn(false);
    }

    public void IncrementAttribute()
    {
        if (incrementEvent != null)
        {
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
            this.incrementEvent.Invoke();
            SetAttributetext();
        }
    }
    public void DecrementAttribute()
    {
        // Lowering stops at zero. This method does not change attributeValue itself; the label is
        // redrawn from whatever value it holds after the event runs.
        if (decrementEvent != null && attributeValue > 0)
        {
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
            this.decrementEvent.Invoke();
            SetAttributetext();
        }
    }

    public void SetVisibilityAttributeBtn(bool visible)
    {
        btn_plus.SetActive(visible);
        btn_minus.SetActive(visible);
    }

    /// <summary>
    /// dir 1 lowers the value and dir 0 raises it, and each also starts a 0.1 s pressed-sprite
    /// flash on one arrow; other values do nothing.
    /// </summary>
    public void Clicked(int dir)
    {
        if (dir == 1)
        {
            DecrementAttribute();
            StartCoroutine(PressRightArrow());
        }
        else if (dir == 0)
        {
            IncrementAttribute();
            StartCoroutine(PressLeftArrow());
        }
    }

    /// <summary>
    /// The stick must return inside (-0.5, 0.5) before another step, so holding it gives one step
    /// per push. Pushing right past 0.5 calls Clicked(0) and raises the value; pushing left past
    /// -0.5 calls Clicked(1) and lowers it.
    /// </summary>
    protected void UpdateInput()
    {
        if (VInput.Move.X >= 0.5f && !m_moved)
        {
            m_moved = true;
            Clicked(0);
        }
        if (VInput.Move.X <= -0.5f && !m_moved)
        {
            m_moved = true;
            Clicked(1);
        }
        if (m_moved && VInput.Move.X > -0.5f && VInput.Move.X < 0.5f)
        {
            m_moved = false;
        }
    }

    /// <summary>
    /// Gamepad users get Explicit navigation for moving between rows, while keyboard and mouse turn
    /// navigation off. Any other device value leaves the mode unchanged.
    /// </summary>
    public void InputChange(VInput.InputDevice newDevice)
    {
        UnityEngine.UI.Navigation navigation = selector.navigation;

        switch (newDevice)
        {
            case VInput.InputDevice.Gamepad:
                navigation.mode = Navigation.Mode.Explicit;
                selector.navigation = navigation;
                break;
            case VInput.InputDevice.KeyboardMouse:
                navigation.mode = Navigation.Mode.None;
                selector.navigation = navigation;
                break;
        }
    }

    protected IEnumerator PressRightArrow()
    {
        // Shows the Button's pressed sprite for 0.1 s, then arrowOff.
        btn_plus.GetComponent<Image>().sprite = btn_plus.GetComponent<Button>().spriteState.pressedSprite;
        yield return new WaitForRealSeconds(0.1f);
        btn_plus.GetComponent<Image>().sprite = arrowOff;
    }

    protected IEnumerator PressLeftArrow()
    {
        btn_minus.GetComponent<Image>().sprite = btn_minus.GetComponent<Button>().spriteState.pressedSprite;
        yield return new WaitForRealSeconds(0.1f);
        btn_minus.GetComponent<Image>().sprite = arrowOff;
    }
    #endregion

    #region SetAttribute
    /// <summary>
    /// Picks the attribute's localized label and its level bonus from Game.player, then shows their
    /// sum with attributeValue as a percentage. Example: a bonus of 10 and attributeValue 3 give
    /// "+13%" in ColorsConfig.GuiColors.PRIMARY; with attributeValue 0 it shows "+10%" in white.
    /// </summary>
    private void SetAttributetext()
    {
        short playerLevelPercent = 0;
        switch(attributeType)
        {
            case AttributeType.Healt:
                playerLevelPercent = Game.player.healthLevelBonus;
                attributeText.text = string.Format(GFLanguageManager.GetText(8111));
                break;
            case AttributeType.Damage:
                playerLevelPercent = Game.player.damageLevelBonus;
                attributeText.text = string.Format(GFLanguageManager.GetText(8113));
                break;
            case AttributeType.AttackSpeed:
                playerLevelPercent = Game.player.attackSpeedLevelBonus;
                attributeText.text = string.Format(GFLanguageManager.GetText(8115));
                break;
            case AttributeType.Resistance:
                playerLevelPercent = Game.player.resistanceLevelBonus;
                attributeText.text = string.Format(GFLanguageManager.GetText(8117));
                break;
            case AttributeType.Armor:
                playerLevelPercent = Game.player.armorLevelBonus;
                attributeText.text = string.Format(GFLanguageManager.GetText(8146));
                break;
        }

        Color color = Color.white;
        if(attributeValue > 0)
        {
            color = ColorsConfig.GuiColors.PRIMARY;
        }
        attributeValueText.text = Utils.Color("+" + (playerLevelPercent + attributeValue).ToString() + "%", color);
    }
    #endregion
}
