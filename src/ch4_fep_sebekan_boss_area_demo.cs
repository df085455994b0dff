using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Chapter 4 - Fallen Empire, Sebekan (Taymurian Bandit Boss fight)
/// Script for the demo, when the player reaches the boss area
/// </summary>
public class ch4_fep_sebekan_boss_area_demo : Trigger {
    /// <summary>
    /// Guards the trigger so the gate cutscene only starts once, even if the player leaves and
    /// re-enters the collider.
    /// </summary>
    private bool m_entered = false;
    private AIController m_brigandArcher;
    private ObjectController m_gateHolder;
    private float m_timer = 0;

    /// <summary>
    /// OnTriggerEnter, start demo scene
    /// </summary>
    public new void OnTriggerEnter(Collider col) {
        if (IsPlayerTag(col) && m_entered == false) {
            m_entered = true;
            // Enable NavMeshObstacle behind the player
            Script.actor.setNavMeshObstacleEnabled("ch4_fep_sebekan_area_entrance_obstacle", true);
            // The obstacle is enabled before the cutscene starts so the player cannot walk back
            // out through the entrance while the gate closes.
            Game.DoCoroutine(GateClose());
        }
    }

    /// <summary>
    /// Demo close the gate cutscene coroutine
    /// </summary>
    public IEnumerator GateClose() {
        ScriptShadows.disable_controls();
        // Switch to live real world in dream world
        if(Game.isDreamworld) {
            // Short wait before switching worlds so the switch does not happen on the same frame
            // the controls are disabled.
            yield return new WaitForSeconds(1.1f);
            ScriptShadows.switch_to_live_real();
        }

        // Enable Bandit Archer in the other end, adjust his settings a bit and enable him to be hostile to our gate
        Script.actor.enableActor(true, "brigand_archer_cs");
        Script.actor.makeHostile("brigand_archer_cs", false);
        m_brigandArcher = Script.actor.getActor("brigand_archer_cs") as AIController;
        m_gateHolder = Script.actor.getActor("gate_holder") as ObjectController;
        // Half a second passes before the archer's range is widened, giving the enabled actor time
        // to initialise.
        yield return new WaitForSeconds(0.5f);
        // Range 20 lets the archer reach the gate holder from the far end; it is set back to 10
        // and 15 once the gate is down.
        m_brigandArcher.attackDistance = 20f;
        m_brigandArcher.rangerRange = 20f;
        // Make the gate holder alive and fightable
        Script.obj.makeAttackable("gate_holder", true);
        // Adding "object" to the mask is what allows the archer to target the gate holder at all;
        // the mask is narrowed again afterwards.
        Script.actor.setAttackMask("brigand_archer_cs", new string [] {"player", "ally", "object"});
        Script.actor.makeHostile("brigand_archer_cs", true);
        Script.camera.cameraTransition("brigand_archer_cs", 0.5f, 6.5f, 1f, 1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(0.5f);
        Script.actor.attackTarget("brigand_archer_cs", "gate_holder");
        m_timer = 0f;
        AIController ai = Script.actor.getActor("brigand_archer_cs") as AIController;
        // Remove before add so a replayed cutscene never leaves the hook subscribed twice.
        ai.onShootDelegate -= ProjectileHook;
        ai.onShootDelegate += ProjectileHook;
        yield return new WaitForSeconds(1f);
        Script.camera.cameraTransition("ch4_fep_sebekan_area_entrance_obstacle", 0.5f, 8.5f, 1f, 1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        
        // Wait for the gate to break -> either by shooting it properly, or 2.5 seconds of the player camera is shown then it'll be self destruction
        while(!m_gateHolder.isDead && m_timer < 2.5f) {
            m_timer += 0.5f;
            yield return new WaitForSeconds(0.5f);
        }
        // Gate is still alive after the release time limit, break the gate
        if(!m_gateHolder.isDead) {
            // Kill with a null source forces the gate down so the sequence can never stall on a
            // missed shot.
            m_gateHolder.Kill(null);
        }


        // Play the gate close animation and effects
        yield return new WaitForSeconds(0.1f);
        Script.cutscene.playObjectAnimation("sebekan_area_entrance", "close", true);
        Script.obj.makeInteractable("sebekan_area_entrance", true);
        Script.fx.spawnFX("fx_camp_gate_close_spawner", "sebekan_area_entrance_helper", false);

        yield return new WaitForSeconds(2.5f);
        Script.camera.cameraTransition("brigand_boss", 1f, 2.5f, 1f, 1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(0.5f);


        Script.actor.moveTo("brigand_boss", "brigand_cs_move_point", null);
        Script.actor.moveTo("brigand_cs_01", "brigand_cs_move_point", null);
        Script.actor.moveTo("brigand_cs_02", "brigand_cs_move_point", null);
        m_brigandArcher.attackDistance = 10f;
        m_brigandArcher.rangerRange = 15f;
        // "object" is dropped from the mask so the archer stops attacking scenery and only fights
        // the player and allies.
        Script.actor.setAttackMask("brigand_archer_cs", new string [] {"player", "ally"});
        yield return new WaitForSeconds(3.5f); 

        // Unhooks the shoot callback so later arrows no longer kill the gate holder on hit.
        ai.onShootDelegate -= ProjectileHook;
        ScriptShadows.enable_controls();
    }
    /// <summary>
    /// Projectile hook for the gate holder instant death
    /// </summary>
    public void ProjectileHook(Projectile projectile) {
        // Each projectile gets the hit hook once; any arrow from the archer that touches the gate
        // holder kills it outright instead of dealing normal damage.
        projectile.hitDelegate -= KillRope;
        projectile.hitDelegate += KillRope;
    }

    /// <summary>
    /// On gate holder hit hook for the gate holder instant death
    /// </summary>
    public void KillRope(Projectile proj, GameObject go) {
        // Matches by component and exact object name, so other hit objects leave the hook in
        // place.
        if(go.GetComponent<ObjectController>() && go.name == "gate_holder") {
            m_gateHolder = Script.actor.getActor("gate_holder") as ObjectController;
            if(!m_gateHolder.isDead) {
                m_gateHolder.Kill(null);
            }
            // The hook is removed from this projectile after it has hit the gate holder.
            proj.hitDelegate -= KillRope;
        }
    }
}
