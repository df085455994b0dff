/*
 * Interacting with the body runs a devour cutscene of about 10.8 seconds with controls locked. The
 * player switches to the spirit form unless already in the dream world. A soul actor spawns, the
 * devour animation plays, and the soul fades and is removed. The player then becomes
 * draconite_meta and is healed, the puppet counter rises by one, and a network event is sent.
 */
using UnityEngine;
using System.Collections;

public class ch5_it7_draconite_body : ObjectScript
{
    public override void OnHit(float damage) { }
    public override void OnDeath() { }

    public override void OnInteract()
    {
        // Turned off first so that repeated interaction cannot start the cutscene twice.
        Script.obj.makeInteractable(m_object, false);

        Game.DoCoroutine(DraconiteDevour());
    }

    public IEnumerator DraconiteDevour()
    {
        ScriptShadows.disable_controls();
        ScriptShadows.fade_in();
        yield return new WaitForSeconds(1.1f);

        if (!ScriptShadows.is_dreamworld())
        {
            ScriptShadows.switch_to_player("spirit", true);
        }

        yield return new WaitForSeconds(0.5f);

        Script.actor.spawner.spawn("draconite_soul_helper", "draconite_soul_spawner", "draconite_soul");

        Script.camera.cameraTransition("draconite_soul_cs_helper", 0.5f, 8f, 1f, 1f, true, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(0.5f);

        ScriptShadows.fade_out();
        ScriptShadows.teleport_player("draconite_player_helper");
        ScriptShadows.player_look_at("draconite_soul_helper");
        yield return new WaitForSeconds(1.2f);

        // The index stays at 1 for 0.3 seconds and is then reset to 0.
        Game.player.animator.SetInteger("special_index", 1); // devour
        yield return new WaitForSeconds(0.3f);
        Game.player.animator.SetInteger("special_index", 0);

        Script.fx.spawnFX("fx_soul_eat_spawner", "draconite_soul_helper");

        Script.actor.fadeOut("draconite_soul", 1.5f);
        yield return new WaitForSeconds(1.5f);

        // getActor can give null; in that case the removal is skipped.
        Actor wardragonSoul = Script.actor.getActor("draconite_soul");
        if (wardragonSoul != null)
        {
            wardragonSoul.RemoveFromScene();
        }

        // A further 4.5 seconds pass with controls still locked before the screen fades again.
        yield return new WaitForSeconds(4.5f);

        ScriptShadows.fade_in();
        yield return new WaitForSeconds(1.2f);

        ScriptShadows.fade_out();

        Script.camera.cameraFollowPlayer();
        ScriptShadows.enable_player("draconite_meta", false);
        ScriptShadows.heal_player("draconite_meta");

        // Read, then written back plus one, so each devoured body adds exactly one; for example, a
        // counter of 2 becomes 3.
        int puppetCount = Script.quest.getQuestHelperState("puppet_counter");
        Script.quest.setQuestHelperState("puppet_counter", puppetCount + 1);

        ScriptShadows.enable_controls();

        Script.showBark(Game.player, 13232, 2f, false);
        Script.showBark(Game.player, 13218, 2f, false);

		ShadowNetwork.SendEvent(ShadowNetwork.EventType.DRACONITER, NetworkManager.EventValueOp.Add);
	}
}
