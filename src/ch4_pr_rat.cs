/*
 * Plays the rat-catching cutscene when the player interacts with the rat actor. OnInteract starts
 * RatCaught and sets helper "ch5_catching_rat" to 3, which ch4_pr_rat_control_box treats as caught
 * and stops spawning. The coroutine locks controls and menus and hides the rat, then fades to
 * black. While the screen is dark it moves the player, teaches one soul plus the rat form, and
 * shows rat_soul. It then fades back for a soul-eating animation and a following projectile the
 * camera tracks. Finally it restores controls, GUI and menus, sets quest "main4_11" to 3 and makes
 * the grille neither interactable nor attackable.
 */
using UnityEngine;
using System.Collections;

public class ch4_pr_rat : ActorScript
{
	override public void OnInteract()
	{
		Game.DoCoroutine(RatCaught());
		// State 3 makes the control box ignore later trigger entries, so no rat is spawned during
		// or after the cutscene.
		Script.quest.setQuestHelperState("ch5_catching_rat", 3);
	}
	
	override public void OnHit(float damage)
	{
	}
		
	override public void OnDeath()
	{

	}
	
	IEnumerator RatCaught()
	{
		// Controls and menu opening stay locked for the whole coroutine and are released only near
		// its end; the rat actor is disabled here and again before the final fade.
		ScriptShadows.disable_controls();
		Script.actor.enableActor(false, m_actor.uniqueName);
		GuiMain.Instance.disableMenuOpening = true;

		ScriptShadows.add_player_popup("#12692", 1f, VoiceoverManager.Priority.High);
		yield return new WaitForSeconds(2.5f);

		// Fades to black over 1 second; the 1.1 s wait lets the fade finish before the player,
		// camera and actors are moved out of sight.
		ScriptShadows.fade_in(0f, 1f);
		yield return new WaitForSeconds(1.1f);

		Script.gui.enableGui(false);
		Script.actor.enableActor(true, "rat_soul");

		ScriptShadows.teleport_player("cs_playerbox");
        ScriptShadows.player_look_at("cs_playerbox_look");
		// The switch to the spirit player happens only outside the dreamworld.
		if (!ScriptShadows.is_dreamworld())
		{
			ScriptShadows.switch_to_player("spirit", true);
		}
		Script.camera.cameraFollow("ch5_pr_soulprojectile");
		ScriptShadows.player_look_at("cs_playerbox_look");

		// Helper state 2 of "ch4_falon_learned" picks falon, any other value picks darius. The
		// chosen one is learned but left disabled, and a bit is ORed into the shared
		// DARIUS_AND_FALON event value: 4 for falon, 2 for darius. The OR keeps existing bits, so
		// a stored 1 becomes 5 or 3.
		if (Script.quest.getQuestHelperState("ch4_falon_learned") == 2)
		{
			ScriptShadows.learn_player("falon");
			ScriptShadows.enable_player("falon", false);
			int value = ShadowNetwork.GetEventValue(ShadowNetwork.EventType.DARIUS_AND_FALON);
			ShadowNetwork.SendEvent(ShadowNetwork.EventType.DARIUS_AND_FALON, NetworkManager.EventValueOp.Replace, value | 4);
		}
		else
		{
			ScriptShadows.learn_player("darius");
			ScriptShadows.enable_player("darius", false);
			int value = ShadowNetwork.GetEventValue(ShadowNetwork.EventType.DARIUS_AND_FALON);
			ShadowNetwork.SendEvent(ShadowNetwork.EventType.DARIUS_AND_FALON, NetworkManager.EventValueOp.Replace, value | 2);
		}

		ScriptShadows.learn_player("rat_meta");

		ScriptShadows.enable_player("rat_meta", false);
		Script.actor.actorTeleport("rat_soul", "cs_playerbox_look");

		yield return new WaitForSeconds(0.2f);

		ScriptShadows.fade_out(0f, 1f);

		yield return new WaitForSeconds(0.8f);

		// special_index 1 with speed multiplier 0.55 starts the special animation, and the index
		// is set back to 0 after 0.1 s.
		Game.player.animator.SetInteger("special_index", 1);

		Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
		yield return new WaitForSeconds(0.1f);

		Game.player.animator.SetInteger("special_index", 0);

		yield return new WaitForSeconds(0.8f);

		Game.player.animator.SetInteger("special_index", 0);

		Script.fx.spawnFX("fx_soul_eat_spawner", "cs_playerbox_look", false);

		Script.actor.fadeOut("rat_soul", 1f);
		yield return new WaitForSeconds(0.9f);
		
		// The projectile prefab is read from the current map script cast to ch4_prison_mapscript,
		// so this needs the prison map to be loaded. The camera then follows the projectile for
		// 5.5 s.
		Projectile proj = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch4_prison_mapscript).soulEatProjectile, "ch5_pr_soulprojectile", "soul_projectile_tohelper", 4f);
		Script.camera._cameraFollow(proj.gameObject);
		Game.player.animator.SetInteger("special_index", 0);
		yield return new WaitForSeconds(5.5f);

		ScriptShadows.fade_in(0f, 1f);
		// fakeEmptyInventory is cleared while the default item models are set and turned on again
		// afterwards. The models follow whether falon_meta has been learned, matching the prison
		// map's own setup.
		GuiMain.Instance.fakeEmptyInventory = false;
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.set_default_item_models("falon_meta");
		}
		else
		{
			ScriptShadows.set_default_item_models("darius_meta");
		}
		GuiMain.Instance.fakeEmptyInventory = true;
		GuiMainPanel.Instance.RefreshSouls(null);
		
		yield return new WaitForSeconds(1.2f);

		// The camera returns to the player before the fade out, so the switch is not seen.
		Script.camera.cameraFollowPlayerInstantly();

		Script.actor.enableActor(false, m_actor.uniqueName);
		Script.actor.enableActor(false, "rat_soul");
		ScriptShadows.fade_out(0f, 1f);

        ScriptShadows.enable_controls();
		// The closing popups follow the same falon_meta check as the item models above.
		if (ScriptShadows.is_learned_player("falon_meta"))
		{
			ScriptShadows.add_player_popup("#12690", 1f, VoiceoverManager.Priority.High);
			ScriptShadows.add_player_popup("#12691", 1f, VoiceoverManager.Priority.High);
		}
		else
		{
			ScriptShadows.add_player_popup("#12688", 1f, VoiceoverManager.Priority.High);
			ScriptShadows.add_player_popup("#12689", 1f, VoiceoverManager.Priority.High);
		}
        yield return new WaitForSeconds(1f);

		Script.gui.enableGui(true);
		GuiMain.Instance.disableMenuOpening = false;

		// The prison map script reads main4_11 on load: above 1 it hides the captives and their
		// devourers.
		Script.quest.setQuestState("main4_11", 3);
		Script.obj.makeInteractable("ch4_pr_grille", false);
		Script.obj.makeAttackable("ch4_pr_grille", false);
	}
}
