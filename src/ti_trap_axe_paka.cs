/*
 * Lever that stops the axe trap. Interacting disables the lever and plays its pull animation. A
 * second later it sets helper "gos_axetrap" to 2, stops the "AxeTrap" loop and turns off the
 * rotation sound. It also listens to Game's world changes and keeps that sound on only in the real
 * world while the trap is still running.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ti_trap_axe_paka : ObjectScript
{
    private bool trapDisabled = false;

    public void Awake()
    {
        base.Awake();
        
        if (Game.Instance)
        {
            // Removing the handler before adding it keeps it from being registered twice.
            Game.Instance.worldChanged -= OnWorldChange;
            Game.Instance.worldChanged += OnWorldChange;
        }
    }

    public override void OnInteract()
    {
        ScriptShadows.disable_interaction("ti_trap_axe_paka");
        Script.playHelperAnimation("ti_trap_axe_paka", "pull");
        Game.DoCoroutine(disableTrap(1.0f));
    }

    private IEnumerator disableTrap(float delay)
    {
        yield return new WaitForSeconds(delay);
          
        Script.quest.setQuestHelperState("gos_axetrap", 2);
        trapDisabled = true;
        
        Script.helper.setLoopAnimation("AxeTrap", false);
        Script.fx.enableFX(false, "sfx_axe_trap_rotate");
    }

    public override void OnDeath()
    {
        // not used
    }

    public override void OnHit(float damage)
    {
        // not used
    }


    public virtual void OnDestroy()
    {
        if (Game.Instance)
        {
            Game.Instance.worldChanged -= OnWorldChange;
        }
    }

    public virtual void OnWorldChange(WorldType worldType)
    {
        // Example: after the lever is pulled, trapDisabled is true, so the sound stays off in
        // either world.
        Script.fx.enableFX(!trapDisabled && (worldType == WorldType.REALWORLD), "sfx_axe_trap_rotate");
    }
}
