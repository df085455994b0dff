/*
 * Each OnDeath adds 1 to ch2_sebekan_boss_counter; when it reaches 4, main2_11 is finished and
 * Possess runs through Game.DoCoroutine. Possess locks controls, the menu and cutscene skip, then
 * fades. Outside the dreamworld it switches to the spirit, spawns Sebekan's soul and follows a
 * projectile built from the underground map script's soulEatProjectile. It then adds sebekan as a
 * healed party member, counts a puppet and switches to an enabled character. Finally it clears the
 * battle: barriers and effects off, door interactable, experience and soul granted, saving
 * restored with an autosave.
 */
using System.Collections;
using UnityEngine;

public class sebekan_boss : ActorScript
{
	public override void OnDeath()
	{
		Script.quest.setQuestHelperState("ch2_sebekan_boss_counter", Script.quest.getQuestHelperState("ch2_sebekan_boss_counter") + 1);
		// Deaths 1 to 3 only count; the fourth leaves the counter at 4 and starts Possess.
		if (Script.quest.getQuestHelperState("ch2_sebekan_boss_counter") >= 4)
		{
			Script.quest.setQuestFinished("main2_11", 4);
			Game.DoCoroutine(this.Possess());
		}
	}

	public IEnumerator Possess()
	{
		yield return new WaitForSeconds(1f);
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.disable_controls();
		GuiMain.Instance.disableMenuOpening = true;
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0f, 1f, null, null);
		Script.fx.spawnFX("fx_boss_death_spawner", "cs_playerbox", false);
		MusicPlayer.Play("common");
		yield return new WaitForSeconds(1.1f);
		ScriptShadows.teleport_player("cs_playerbox");
		ScriptShadows.player_look_at("cs_playerbox_look");
		// Outside the dreamworld, the player becomes the spirit for the soul sequence.
		if (!ScriptShadows.is_dreamworld())
		{
			ScriptShadows.switch_to_player("spirit", true);
		}
		Script.camera.cameraFollow("ch2_un_soulprojectile");
		ScriptShadows.player_look_at("cs_playerbox_look");
		Script.gui.enableGui(false);
		Script.actor.enableActor(false, base.m_actor.uniqueName);
		Script.actor.spawner.spawn("cs_playerbox_look", "sebekan_soul_spawner", "sebekan_soul", 0, -1);
		yield return new WaitForSeconds(0.5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0f, 1f, null, null);
		yield return new WaitForSeconds(1.2f);
		// special_index is 1 for only 0.1 seconds before going back to 0.
		Game.player.animator.SetInteger("special_index", 1);
		Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
		yield return new WaitForSeconds(0.1f);
		Game.player.animator.SetInteger("special_index", 0);
		yield return new WaitForSeconds(0.4f);
		Game.player.animator.SetInteger("special_index", 0);
		Script.fx.spawnFX("fx_soul_eat_spawner", "cs_playerbox_look", false);
		Script.actor.fadeOut("sebekan_soul", 1f);
		yield return new WaitForSeconds(0.9f);
		// Needs ch2_underground_mapscript to be the active map script, since the result of the as
		// cast is dereferenced directly.
		Projectile proj = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch2_underground_mapscript).soulEatProjectile, "ch2_un_soulprojectile", "soul_projectile_tohelper", 4f);
		Script.camera._cameraFollow(proj.gameObject);
		Game.player.animator.SetInteger("special_index", 0);
		yield return new WaitForSeconds(5.5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0.5f, 1f, null, null);
		yield return new WaitForSeconds(1.3f);
		Script.actor.enableActor(false, "sebekan_soul");
		ScriptShadows.enable_player("sebekan", false);
		ScriptShadows.heal_player("sebekan");
		// Reads puppet_counter and writes it back one higher, so 2 becomes 3.
		int puppetCount = Script.quest.getQuestHelperState("puppet_counter");
		Script.quest.setQuestHelperState("puppet_counter", puppetCount + 1);
		ScriptShadows.disable_controls();
		Script.camera.cameraFollowPlayerInstantly();
		// Checked in order without else, so the last enabled one wins: with Kalig and archer both
		// enabled, archer is chosen.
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
		Script.gui.enableGui(true);
		yield return new WaitForSeconds(1.5f);
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();
		// Zaar's line stands alone; otherwise each enabled character among Kalig, eria and archer
		// says its own line.
		if (ScriptShadows.is_enabled_player("Zaar"))
		{
			ScriptShadows.add_player_popup("#5648", 2f, VoiceoverManager.Priority.High, null, true);
		}
		else
		{
			if (ScriptShadows.is_enabled_player("Kalig"))
			{
				ScriptShadows.add_player_popup("#5645", 2f, VoiceoverManager.Priority.High, null, true);
			}
			if (ScriptShadows.is_enabled_player("eria"))
			{
				ScriptShadows.add_player_popup("#5646", 2f, VoiceoverManager.Priority.High, null, true);
			}
			if (ScriptShadows.is_enabled_player("archer"))
			{
				ScriptShadows.add_player_popup("#5647", 2f, VoiceoverManager.Priority.High, null, true);
			}
		}
		Script.quest.setQuestFinished("main2_11", 4);
		GuiMain.Instance.disableMenuOpening = false;
		// Reopens the stockade door that ch2_und_startbox made non-interactable.
		Script.quest.setQuestHelperState("ch2slaverkey", 2);
		Script.obj.makeInteractable("ch2_un_stackadedoor", true);
		ScriptShadows.add_exp(2000UL);
		Script.actor.setNavMeshObstacleEnabled("bf_barrier_obstacle_01", false);
		Script.actor.setNavMeshObstacleEnabled("bf_barrier_obstacle_02", false);
		Script.fx.enableFX(false, "fx_sebekan_barrier_01");
		Script.fx.enableFX(false, "fx_sebekan_barrier_02");
		// With archer enabled, a main1_5C below 4 becomes 4 in either branch.
		if (ScriptShadows.is_enabled_player("archer") && Script.quest.getQuestState("main1_5C") < 4)
		{
			if (Script.quest.getQuestState("main1_5C") == 1)
			{
				Script.quest.setQuestState("main1_5C", 4);
			}
			else
			{
				Script.quest.setQuestState("main1_5C", 4);
			}
		}
		Script.soul_acquired(110060);
		if (ScriptShadows.is_learned_player("kalig_meta"))
		{
			Script.showBark(Game.player, 19923, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
			Script.showBark(Game.player, 19924, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
		}
		// Restores saving, which ch2_und_startbox disabled when the intro started, then autosaves.
		ScriptShadows.enable_save();
		ScriptShadows.autosave(false);
		yield break;
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}
}
