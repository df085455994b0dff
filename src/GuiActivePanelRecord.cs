/*
 * Base for an action-bar slot: it owns the icon image, cooldown text and fill overlay, the
 * selection highlight and the silenced look, while subclasses supply icons, cooldown values and
 * the empty check. Start caches the current player and follows Game.playerChanged so m_player
 * tracks player swaps; OnDestroy unsubscribes while Game.Instance still exists. SetSkillCooldown
 * reads the remaining cooldown from the subclass and the maximum stored by SetCooldown, drives the
 * overlay and text, then reapplies the icon. Each SetSkillTexture call with a sprite, and each
 * Reset, also reapplies the player's silenced state, which affects only GuiActiveSkill slots.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public abstract class GuiActivePanelRecord : MonoBehaviour
{
    public Image icon;
    public Image ramik;
    public Text cooldownTxt;
    public Image cooldownImg;
    public Sprite defaultIcon;
    public Color activeColor;
    public Color cooldawnColor;
    public Text shortcutTxt;
    public bool showCooldawnTxt;
    public Image silencedImg;
    protected float m_TimerDeselect;
    protected PlayerController m_player;
    /// <summary>
    /// Stored by SetCooldown and used as the denominator of the fill amount; zero until SetCooldown
    /// is first called.
    /// </summary>
    private float m_actualMaxCooldown;

    public abstract void UpdateSkillTexture();

    public abstract Sprite GetIcon();

    public abstract Sprite GetIconCooldown();

    protected virtual void Start()
    {
        m_player = Game.player;
        Game.playerChanged += new Game.PlayerChangedDelegate(_PlayerSwitchListener);
        cooldownTxt.gameObject.SetActive(false);
        cooldownImg.gameObject.SetActive(false);
        SetSkillTexture(defaultIcon);
    }

    private void _PlayerSwitchListener(PlayerController oldP, PlayerController newP)
    {
        m_player = newP;
    }

    protected virtual void OnDestroy()
    {
        if (Game.Instance != null)
        {
            Game.playerChanged -= _PlayerSwitchListener;
        }
    }

    protected virtual void Update()
    {
        // SetSkillSelect(true) sets this to 0.5 seconds, so the highlight clears after about 30
        // frames at 60 fps.
        if (m_TimerDeselect > 0f)
        {
            m_TimerDeselect -= Time.deltaTime;
            if (m_TimerDeselect <= 0f)
            {
                SetSkillSelect(false);
                m_TimerDeselect = 0f;
            }
        }
    }

    public void SetSkillCooldown()
    {
        var actualCoolDawn = GetActualCooldawn();
        var maxCooldown = GetMaxCooldawn();

        if (actualCoolDawn > 0)
        {
            if (showCooldawnTxt)
            {
                cooldownTxt.gameObject.SetActive(true);
            }
            cooldownImg.gameObject.SetActive(true);
            // For example, 2.3 seconds remaining with a 5 second maximum shows "3" and fills 0.46
            // of the overlay.
            cooldownTxt.text = Mathf.CeilToInt(actualCoolDawn).ToString();
            cooldownImg.fillAmount = actualCoolDawn / maxCooldown;

            SetSkillTexture(GetIcon());
            UpdateSkillTexture();
        }
        else
        {
            cooldownTxt.gameObject.SetActive(false);
            cooldownImg.gameObject.SetActive(false);
            SetSkillTexture(GetIcon());
            UpdateSkillTexture();
        }
    }

    public void SetSkillSelect(bool value)
    {
        EventSystem current = EventSystem.current;
        if (value)
        {
            // The selection goes to the first Button under ramik; passing false clears the
            // EventSystem selection for every object, not only this slot's.
            m_TimerDeselect = 0.5f;
            if (current != null)
            {
                if (ramik != null)
                {
                    Button componentInChildren = ramik.GetComponentInChildren<Button>();
                    if (componentInChildren != null)
                    {
                        current.SetSelectedGameObject(componentInChildren.gameObject);
                    }
                }
            }
        }
        else if (current != null)
        {
            current.SetSelectedGameObject(null);
        }
    }

    public void ShowPopup()
    {

    }

    public void HidePopup()
    {

    }

    public virtual void Reset()
    {
        SetSkillTexture(defaultIcon);
        cooldownTxt.gameObject.SetActive(false);
        cooldownImg.gameObject.SetActive(false);
        if (Game.player)
        {
            SetSilencedEnabled(Game.player.isSilenced);
        }
    }

    public virtual bool Use()
    {
        return true;
    }

    public void SetCooldown()
    {
        // Called after a successful use, so the fill ratio keeps a fixed denominator while the
        // remaining time counts down.
        m_actualMaxCooldown = _getMaxCooldown();
    }

    public void ResetCooldown()
    {
    }

    public void SetCooldown(float value)
    {
        m_actualMaxCooldown = _getMaxCooldown();
    }

    public abstract bool IsEmpty();

    public abstract float _getMaxCooldown();

    public abstract float _getActualCooldown();

    public virtual float GetActualCooldawn()
    {
        return _getActualCooldown();
    }

    public virtual float GetMaxCooldawn()
    {
        return m_actualMaxCooldown;
    }

    /// <summary>
    /// Only skill slots can be silenced. A slot without a skill is never shown as silenced.
    /// </summary>
    public void SetSilencedEnabled(bool value)
    {
        var activeSkill = this as GuiActiveSkill;
        if (!activeSkill)
        {
            return;
        }
        if (!activeSkill.skill)
        {
            value = false;
        }
        if (silencedImg)
        {
            silencedImg.enabled = value;
        }
        if (icon)
        {
            // The grayscale material replaces whatever material SetSkillTexture set, and clearing
            // silence resets it to null.
            icon.material = value ? activeSkill.grayScaleMaterial : null;
        }
        if (activeSkill.gamepadButton)
        {
            // GamepadButton reads locked when it applies its icon material.
            activeSkill.gamepadButton.locked = value;
        }
        activeSkill.RefreshManaTextColor();
        activeSkill.RefreshGamePadIcon();
    }

    protected void SetSkillTexture(Sprite texture, Material material = null)
    {
        // A null sprite keeps the previous sprite and material unchanged.
        if (texture != null)
        {
            icon.sprite = texture;
            icon.material = material;
        }
        // The material set above would otherwise wipe a silenced grayscale look, so the player's
        // silenced state is applied again.
        if (Game.player)
        {
            SetSilencedEnabled(Game.player.isSilenced);
        }
    }
}
