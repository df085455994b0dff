/*
 * Binds an inventory Item to an action-bar slot: it picks the slot icon from the item, uses the
 * item through the player when the item is off cooldown, and reports cooldown values to the base
 * slot. Setting item or calling Refresh passes GetIcon's result to SetSkillTexture, and Reset
 * clears the item before the base restores the default icon.
 */
using UnityEngine;

public class GuiActiveItem : GuiActivePanelRecord
{
    private Item m_Item;

    public override void UpdateSkillTexture()
    {

    }

    public override Sprite GetIcon()
    {
        if (m_Item == null)
        {
            return null;
        }
        uint count = m_Item.count;
        // count is unsigned, so this branch means a count of zero, which shows the cooldown icon;
        // otherwise iconSkill is used when set, and icon when it is not.
        if (count < 1)
        {
            return GetIconCooldown();
        }
        return (m_Item.iconSkill == null) ? m_Item.icon : m_Item.iconSkill;
    }

    public override Sprite GetIconCooldown()
    {
        return m_Item.iconSkillCooldown;
    }

    public Item item
    {
        get
        {
            return m_Item;
        }
        set
        {
            m_Item = value;
            SetSkillTexture(GetIcon());
        }
    }

    public override void Reset()
    {
        m_Item = null;
        base.Reset();
    }

    public override bool IsEmpty()
    {
        if (m_Item == null)
        {
            return true;
        }
        return false;
    }

    public override bool Use()
    {
        if (m_Item == null)
        {
            return false;
        }
        // Use needs zero remaining cooldown and a player who is not casting. SetCooldown then
        // fixes the maximum used for the fill ratio. If UseItem returns false, nothing else
        // happens.
        if (m_player.CooldownFor(m_Item) <= 0 && !m_player.isCasting)
        {
            if (m_player.UseItem(m_Item))
            {
                base.Use();
                SetCooldown();
                return true;
            }
        }
        else
        {
            // Reached while the item is cooling down or the player is casting.
            GuiMain.Instance.panel.PlaySkillCooldownSound();
        }
        return false;
    }

    public override float _getMaxCooldown()
    {
        // SetCooldown calls this right after a successful use, so the value it stores is the
        // cooldown reported at that moment.
        return Game.player.CooldownFor(m_Item);
    }

    public override float _getActualCooldown()
    {
        if (m_Item == null)
        {
            return 0f;
        }
        // The console flag reports no cooldown, which hides the overlay and text in
        // SetSkillCooldown.
        if (GuiConsole.disableCooldown)
        {
            return 0f;
        }
        return Game.player.CooldownFor(m_Item);
    }

    public void Refresh()
    {
        SetSkillTexture(GetIcon());
    }
}
