/*
 * Drives one action-bar slot for an ActiveRPGSkill. Assigning the skill property fills in the
 * icon, the mana cost label and the gamepad lock state, and assigning null clears the slot through
 * Reset. Each texture update picks the normal or cooldown icon depending on whether the player can
 * cast the skill, then tints the icon by cooldown and mana. Use checks the cooldown and asks the
 * player's input to pre-cast on the current target, and runs the base use only if that succeeds.
 * Gamepad state is refreshed at the end of the frame after enabling, and again whenever the input
 * device changes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;


public class GuiActiveSkill : GuiActivePanelRecord
{
    /// <summary>
    /// Null means an empty slot; IsEmpty, SetManaCost and both cooldown getters check for it.
    /// </summary>
    private ActiveRPGSkill m_Skill;

    public Text manaConstText;
    public GameObject manaCostObject;

    public Material grayScaleMaterial;
    public Material blueScaleMaterial;

	public GamepadButton     gamepadButton;
	                         
	public GameObject        selector;
	
	public GuiToolTipObject  customTooltip;

	/// <summary>
	/// Handle of the delayed gamepad refresh, kept so OnDestroy can stop it; it is null once the
	/// refresh has run or been stopped.
	/// </summary>
	private Coroutine m_refreshCoroutine = null;

    void OnEnable()
    {
        SetManaCost();
		VInput.onInputDeviceChanged += ChangeDevice;
        // The coroutine is hosted on Game.Instance rather than on this component, so OnDestroy has
        // to stop it explicitly.
        m_refreshCoroutine = Game.Instance.StartCoroutine(_RefreshGamePadIcon());
    }

    void OnDisable()
    {
        MouseDeselect();
    }

    /// <summary>
    /// Empty override, so the base class Update logic does not run for this slot.
    /// </summary>
    protected override void Update()
    {
    }

	protected override void OnDestroy()
	{
		VInput.onInputDeviceChanged -= ChangeDevice;
		// Game.Instance may already be gone during teardown, in which case the stop call is
		// skipped.
		if(m_refreshCoroutine != null && Game.Instance)
		{
			Game.DoStopCoroutine(m_refreshCoroutine);
			m_refreshCoroutine = null;
		}
		
        base.OnDestroy();
    }

    public override void UpdateSkillTexture()
    {
        // With no current target, null is passed as the target object.
        if (skill.CanCast(m_player, m_player.target ? m_player.target.gameObject : null))
            SetSkillTexture(GetIcon());
        else
            SetSkillTexture(GetIconCooldown());

        UpdateIconMaterial();
    }

    public override Sprite GetIcon()
    {
        return m_Skill.DisplayIcon;
    }

    public override Sprite GetIconCooldown()
    {
        return m_Skill.iconCooldown;
    }
	
	public void MouseSelect()
	{
		if(TutorialMessage.visible)
			return;

        if (m_Skill == null) return;

        if (selector)
	        selector.SetActive(true);
	    
	    GuiAudio.PlaySFX( GuiAudio.SFX.SFX_INGAME_GUI_HOVER );
	}

    public void ShowSkillTooltip()
    {
        // this is a generic tooltip class, modified it to display our string/tooltip data per skill pointer over
		if(customTooltip && m_Skill && Game.Instance)
		{
			customTooltip.customString = Game.Instance.GetGift(m_Skill).displayName.text ;
			customTooltip.ShowCustomTooltip();
		}
    }

    public void ShowSkillPopup()
    {
        GuiMain.Instance.skillPopupWindow.StartSkillPopupWindowTimer(m_Skill);
    }

    public void HideSkillPopup()
    {
        GuiMain.Instance.skillPopupWindow.HidePopupWindow();
    }
	
	public void MouseDeselect()
	{
        if (TutorialMessage.visible)
            return;

        if(selector)
			selector.SetActive(false);
	}
    
    /// <summary>
    /// The skill is cleared first so the following refreshes see an empty slot: the gamepad button
    /// locks, the mana label hides and the selector turns off.
    /// </summary>
    public override void Reset()
    {
        m_Skill = null;
		RefreshGamePadIcon();
		RefreshManaTextColor();
		SetManaCost();
        MouseDeselect();
        
        if(Game.player)
	        SetSilencedEnabled(Game.player.isSilenced);

        base.Reset();
    }

    public ActiveRPGSkill skill
    {
        get
        {
            return m_Skill;
        }
        set
        {
            // Null goes through Reset; a real skill only sets the icon, the mana cost and the
            // gamepad lock, leaving the material tint to UpdateSkillTexture.
            if (value == null)
            {
                Reset();
            }
            else
            {
                m_Skill = value;

                SetSkillTexture(GetIcon());

                SetManaCost();
				
				RefreshGamePadIcon();
            }
        }
    }

    public override bool IsEmpty()
    {
        if (m_Skill == null)
            return true;

        return false;
    }

    public override bool Use()
    {
        if (skill == null)
        {
            return false;
        }

        // A cast is tried only when no cooldown remains, otherwise a cooldown sound plays; PreCast
        // can still refuse, which also returns false.
        if (GetActualCooldawn() <= 0)
        {
            Actor a = Game.player.target;
            if (Game.player.input.PreCast(skill, a ? a.gameObject : null))
            {
                base.Use();
                return true;
            }
        }
        else
            GuiMain.Instance.panel.PlaySkillCooldownSound();
        return false;
    }

    void UpdateIconMaterial()
    {
        // While the player is silenced, the current material is left untouched.
        if (Game.player && Game.player.isSilenced)
            return;
        
        if (grayScaleMaterial && blueScaleMaterial)
        {
            if (GetActualCooldawn() > 0)
            {
                // Example: with cooldown above 0, mana 20 and cost 30 give the blue material,
                // while mana 40 gives gray.
                Material mat = Game.player.mana < m_Skill.manaCost ? blueScaleMaterial : grayScaleMaterial;
                if (icon.material != mat)
                    icon.material = mat;
            }
            else
            {
                // Off cooldown, blue marks a skill the player cannot pay for, and the material
                // goes back to default only when it is currently blue.
                if (Game.player.mana < m_Skill.manaCost && icon.material != blueScaleMaterial)
                {
                    icon.material = blueScaleMaterial;
                }
                else if (Game.player.mana >= m_Skill.manaCost && icon.material == blueScaleMaterial)
                {
                    icon.material = null;
                }
            }
        }
    }

    void SetManaCost()
    {
        if (manaConstText && manaCostObject)
        {
            if (m_Skill != null)
            {
                manaConstText.text = m_Skill.manaCost.ToString();
                manaCostObject.SetActive(true);
            }
            else
            {
                manaCostObject.SetActive(false);
            }
        }
    }
	
	public void RefreshManaTextColor()
	{
		if(Game.player && manaConstText && manaCostObject)
		{
			manaConstText.color = Game.player.isSilenced
                ? ColorsConfig.GuiColors.NOT_AVAILABLE
                : ColorsConfig.GuiColors.ITEM_EQUIPPED;
		}
	}
	
	public void RefreshGamePadIcon()
	{
        if (gamepadButton && silencedImg && Game.player)
        {
            // Locked when the slot is empty or the player is silenced; silencedImg must also be
            // set for any refresh to happen.
            gamepadButton.locked = m_Skill == null || Game.player.isSilenced ? true : false;   
            
            if (gamepadButton.buttonIcon)
            {
                gamepadButton.buttonIcon.material = gamepadButton.locked && GuiResources.Instance
                    ? GuiResources.Instance.material_grayscale
                    : null; // default material
            }
        }
	}

	private IEnumerator _RefreshGamePadIcon()
	{
		// Defers the refresh to the end of the current frame instead of running it inside
		// OnEnable.
		yield return new WaitForEndOfFrame();
		
		RefreshGamePadIcon();
		
		// Clearing the handle keeps OnDestroy from stopping a coroutine that has already finished.
		m_refreshCoroutine = null;
	}
	
	private void ChangeDevice(VInput.InputDevice newDevice)
	{
		RefreshGamePadIcon();
	}
	
    /// <summary>
    /// Both cooldown getters return 0 for an empty slot or when the console flag disables
    /// cooldowns, and otherwise ask Game.player.
    /// </summary>
    public override float _getMaxCooldown()
    {
        if (m_Skill == null || GuiConsole.disableCooldown)
        {
            return 0;
        }

        return Game.player.MaxCooldownFor(m_Skill);
    }

    public override float _getActualCooldown()
    {
        if (m_Skill == null || GuiConsole.disableCooldown)
        {
            return 0;
        }

        return Game.player.CooldownFor(m_Skill);
    }
}
