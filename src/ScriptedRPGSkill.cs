/*
 * Runs a skill whose work is done by a SkillScript. Awake picks the assigned script or one on the
 * same object and sets this skill as its parent. Cast then calls the script's OnCast, whose return
 * value decides whether the skill is removed at once. CastEnd and removal are forwarded to the
 * script, and the icon and cooldown can come from the script, with the base values as fallback.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("LorvoZa/RPG/Skills/Scripted Skill")]
public class ScriptedRPGSkill : ActiveRPGSkill
{
    public SkillScript                  skillScript;

    protected SkillScript m_script;

    public virtual void Awake()
    {
        if(skillScript != null)
        {
            m_script = skillScript;
        }
        else
        {
            m_script = GetComponent<SkillScript>();
        }

        if(m_script)
            m_script.parent = this;
    }

    public override void Preload ()
    {
        base.Preload ();

        // Resolves the script the same way as Awake does, without relying on m_script.
        var script = skillScript != null ? this.skillScript : GetComponent<SkillScript>();
        if(script)
        {
            script.Preload();
        }
    }

    public override void InstantEffects (ref List<RPGEffect> list)
    {
        // No instant effects
    }

    // Can be overriden to receive cast notification
    public override bool Cast (Actor caster, Transform target)
    {
        base.Cast(caster, target);
        FXOnCast(caster, target);

        bool doRemove = true;
        if(m_script)
        {
            // A false return keeps the skill in the scene; the script can later call
            // HardRemoveFromScene.
            doRemove = m_script.OnCast(caster, target);
        }

        if(doRemove)
            RemoveFromScene();

        return true;
    }

    /// <summary>
    /// Only forwards to the script; the base CastEnd is not called.
    /// </summary>
    public override void CastEnd (bool forceRemove = false)
    {
        if(m_script)
        {
            m_script.OnCastEnd();
        }
    }

    /// <summary>
    /// Public route for scripts to reach the protected removal, which still notifies the script
    /// through OnRemoved.
    /// </summary>
    public void HardRemoveFromScene()
    {
        RemoveFromScene();
    }

    public override Sprite DisplayIcon
    {
        get
        {
            // The custom icon is used only when the script allows it and returns a non-null
            // sprite.
            return skillScript && skillScript.CanUseCustomIcon() ? (skillScript.GetCustomIcon() ? skillScript.GetCustomIcon() : base.DisplayIcon) : base.DisplayIcon;
        }
    }

    public override float DisplayCooldown
    {
        get
        {
            // With a fullscreen menu open, the pop-up cooldown is used without the
            // CanUseCustomIcon check; zero falls back to the base cooldown.
            if(GuiMain.Instance.isFullscreenMenuOpen)
            {
                return skillScript ? (skillScript.GetCustomCooldownPopUp() != 0 ? skillScript.GetCustomCooldownPopUp() : base.DisplayCooldown) : base.DisplayCooldown; 
            }

            // Outside the menu, a custom cooldown needs CanUseCustomIcon and must be nonzero to
            // replace the base value.
            return skillScript && skillScript.CanUseCustomIcon() ? (skillScript.GetCustomCooldown() != 0 ? skillScript.GetCustomCooldown() : base.DisplayCooldown) : base.DisplayCooldown; 
        }
    }

    public override bool CanCast (Actor caster, GameObject target)
    {
        bool result = base.CanCast(caster, target);
        return result;
    }

    protected override void RemoveFromScene()
    {
        // Remove\destroy when skill removed in case additional specified
        if(m_script)
        {
            // The script is notified before the base removal runs.
            m_script.OnRemoved();
        }
        base.RemoveFromScene();
    }
}
