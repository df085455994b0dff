/*
 * Script for Zaar's arena fight: a one-time phase change at half life, and on death a soul-eating
 * cutscene that enables Zaar as a player character. OnHit switches skill sets and queues Bark02
 * for the current character's reply. OnDeath ends the fight, stops the support spawner and starts
 * Possess. Possess plays the cutscene and hands control back to a party member before
 * dialogue_zaar_endbattle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class zaar_enemy : ActorScript
{
	public override void OnHit(float damage)
	{
		// Fires once: ch2arenafightzaar moves from 1 to 2 on the first hit that leaves life at 0.5
		// or less, such as a hit from 0.55 down to 0.48. The actor must be an AIController for the
		// skill set change.
		if (Script.quest.getQuestHelperState("ch2arenafightzaar") == 1 && m_actor.lifePercent <= 0.5f)
		{
			(m_actor as AIController).ChangeSkillSet(RPGActor.SkillSet.Set2);
			Script.quest.setQuestHelperState("ch2arenafightzaar", 2);
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.add_actor_popup("zaar_npc", "#4592", 2f);
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.add_actor_popup("zaar_npc", "#4594", 2f);
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.add_actor_popup("zaar_npc", "#4596", 2f);
			}
			// Bark02 is named by class and method strings; each reply id is one above Zaar's
			// matching line, for example #4592 followed by #4593.
			ScriptShadows.wait(2.5f, "zaar_enemy", "Bark02");
		}
	}

	public static void Bark02()
	{
		if (ScriptShadows.is_player("Kalig"))
		{
			ScriptShadows.add_player_popup("#4593", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_player("eria"))
		{
			ScriptShadows.add_player_popup("#4595", 2f, VoiceoverManager.Priority.High, null, true);
		}
		if (ScriptShadows.is_player("archer"))
		{
			ScriptShadows.add_player_popup("#4597", 2f, VoiceoverManager.Priority.High, null, true);
		}
	}

	public override void OnDeath()
	{
		MusicPlayer.Play("common");
		Script.camera.cameraReset(null);
		Script.camera.cameraFollowPlayer();
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.add_actor_popup("zaar_npc", "#4598", 3f);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.add_actor_popup("zaar_npc", "#4600", 3f);
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.add_actor_popup("zaar_npc", "#4602", 3f);
		}
		Script.quest.setQuestFinished("main2_3", 3);
		// alive is cleared before KillSpawns is called; if no spawner is found, both steps are
		// skipped.
		ActorSpawner spawner = Script.actor.spawner.getSpawner("taymurian_shade_support");
		if (spawner)
		{
			spawner.alive = false;
			spawner.KillSpawns(true);
		}
		Game.DoCoroutine(Possess());
	}

	public IEnumerator Possess()
	{
		// The 3.8 s wait outlasts the 3 s death popups before the screen fades.
		yield return new WaitForSeconds(3.8f);
		ScriptShadows.disable_controls();
		GuiMain.Instance.disableMenuOpening = true;
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0f, 1f);
		Script.cutscene.isCutscene = true;
		yield return new WaitForSeconds(1.1f);
		ScriptShadows.teleport_player("ch1_nc_arenabox_fight_player");
		ScriptShadows.player_look_at("ch1_nc_arenabox_fight_elite02");
		// Outside the dreamworld the player is switched to the spirit character for the
		// soul-eating sequence.
		if (!ScriptShadows.is_dreamworld())
		{
			ScriptShadows.switch_to_player("spirit", true);
		}
		Script.camera.cameraFollow("ch1_nc_soulprojectile");
		Script.gui.enableGui(false);
		Script.actor.enableActor(false, m_actor.uniqueName);
		Script.actor.spawner.spawn("ch1_nc_zaar_soul_point", "zaar_soul_spawner", "zaar_soul", 0, -1);
		yield return new WaitForSeconds(0.5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0f, 1f);
		// special_index is held at 1 for only 0.1 s and then set back to 0, with
		// special_speed_mult at 0.5.
		Game.player.animator.SetInteger("special_index", 1);
		Game.player.SetAnimatorFloat("special_speed_mult", 0.5f);
		yield return new WaitForSeconds(0.1f);
		Game.player.animator.SetInteger("special_index", 0);
		yield return new WaitForSeconds(1.6f);
		Game.player.animator.SetInteger("special_index", 0);
		Script.fx.spawnFX("fx_soul_eat_spawner", "ch1_nc_zaar_soul_point", false);
		Script.actor.fadeOut("zaar_soul", 1f);
		yield return new WaitForSeconds(0.9f);
		// The current map script must be a ch2_nomads_camp_mapscript, which supplies
		// soulEatProjectile; the camera then follows the projectile for 5 s.
		Projectile proj = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch2_nomads_camp_mapscript).soulEatProjectile, "ch1_nc_soulprojectile", "soul_projectile_tohelper", 3.5f);
		Script.camera._cameraFollow(proj.gameObject);
		Game.player.animator.SetInteger("special_index", 0);
		yield return new WaitForSeconds(5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0.5f, 1f);
		yield return new WaitForSeconds(1.3f);
		Script.cutscene.isCutscene = false;
		Script.actor.enableActor(false, "zaar_soul");
		ScriptShadows.enable_player("Zaar", true);
		ScriptShadows.heal_player("Zaar");
		// Adds one to puppet_counter; for example, 1 becomes 2.
		int questHelperState = Script.quest.getQuestHelperState("puppet_counter");
		Script.quest.setQuestHelperState("puppet_counter", questHelperState + 1);
		ScriptShadows.disable_controls();
		Script.camera.cameraFollowPlayerInstantly();
		// Each enabled member is switched to in turn, in the order Kalig, eria, archer, moving
		// control back to a party member.
		if (ScriptShadows.is_enabled_player("Kalig"))
		{
			ScriptShadows.switch_to_player("Kalig", true);
		}
		if (ScriptShadows.is_enabled_player("eria"))
		{
			ScriptShadows.switch_to_player("eria", true);
		}
		if (ScriptShadows.is_enabled_player("archer"))
		{
			ScriptShadows.switch_to_player("archer", true);
		}
		yield return new WaitForSeconds(1.5f);
		// Controls, cutscene skip, menus and GUI are restored only after the last 1.5 s wait, just
		// before the end dialogue.
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();
		GuiMain.Instance.disableMenuOpening = false;
		Script.gui.enableGui(true);
		ScriptShadows.start_dialogue("dialogue_zaar_endbattle", true);
	}

	public override void OnInteract()
	{
	}
}
