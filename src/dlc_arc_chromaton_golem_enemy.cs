/*
 * Enemy script for the chromaton golem. Until quest arcanum_secret_1_201 reaches 12, its weapon
 * and shield stay hidden, and dlc_arc_chromaton_golem_lever later calls SetDefaultMetarials to
 * show them and restore the part materials. On death it finishes the quest at 13 and runs Possess,
 * a timed sequence. Possess fades to black, puts the player at a soul helper as spirit, and
 * follows a soul projectile. It then enables chromaton_meta, returns to a party member, and undoes
 * the lever's locks before autosaving.
 */
using UnityEngine;
using System.Collections;

public class dlc_arc_chromaton_golem_enemy : ActorScript
{
	public GameObject weaponObj;
	public GameObject shieldObj;

	[Space]
	public Renderer headRenderer;
	public Material defaultHeadMaterial;
	[Space]
	public Renderer torsoRenderer;
	public Material defaultTorsoMaterial;
	[Space]
	public Renderer armsRenderer;
	public Material defaultArmsMaterial;
	[Space]
	public Renderer legsRenderer;
	public Material defaultLegsMaterial;

	public override void Start() {
		base.Start();
		// The lever sets state 12 when the fight begins, so a golem that starts before then
		// appears unarmed.
		if(Script.quest.getQuestState("arcanum_secret_1_201") < 12) {
			if(weaponObj != null) {
				weaponObj.SetActive(false);
			}
			if(shieldObj != null) {
				shieldObj.SetActive(false);
			}
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
		Script.quest.setQuestFinished("arcanum_secret_1_201", 13);
		// Possess disables this actor partway through; the sequence is run through
		// Game.DoCoroutine rather than on this component.
		Game.DoCoroutine(Possess());
	}

	/// <summary>
	/// Called by the lever when the fight starts. Each null object or renderer is skipped, and only
	/// renderers that are set get their default material.
	/// </summary>
	public void SetDefaultMetarials() {
		if(weaponObj != null) {
			weaponObj.SetActive(true);
		}
		if(shieldObj != null) {
			shieldObj.SetActive(true);
		}

		if(headRenderer != null) {
			headRenderer.material = defaultHeadMaterial;
		}

		if(torsoRenderer != null) {
			torsoRenderer.material = defaultTorsoMaterial;
		}

		if(armsRenderer != null) {
			armsRenderer.material = defaultArmsMaterial;
		}

		if(legsRenderer != null) {
			legsRenderer.material = defaultLegsMaterial;
		}
	}

	public IEnumerator Possess() {
		yield return new WaitForSeconds(1.0f);

		MusicPlayer.Play("common");
		Script.fx.enableFX(false, "fx_chromaton_barrier_01");
		Script.fx.enableFX(false, "fx_chromaton_barrier_02");
		// Cutscene skip, controls and the menu are locked here, and are unlocked only at the end
		// of this sequence.
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.disable_controls();
		GuiMain.Instance.disableMenuOpening = true;
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0.0f, 1.0f);
		Script.fx.spawnFX("fx_boss_death_spawner", "player_soul_helper", false);
		MusicPlayer.Play("common");
		yield return new WaitForSeconds(1.1f);

		ScriptShadows.teleport_player("player_soul_helper");
		ScriptShadows.player_look_at("golem_soul_helper");
		// Outside the dreamworld the player is switched to the spirit form before the soul scene.
		if(!ScriptShadows.is_dreamworld()) {
			ScriptShadows.switch_to_player("spirit", true);
		}
		Script.camera.cameraFollow("soulprojectile_helper");
		ScriptShadows.player_look_at("golem_soul_helper");
		Script.gui.enableGui(false);
		Script.actor.enableActor(false, m_actor.uniqueName);
		Script.actor.spawner.spawn("golem_soul_helper", "golem_soul_spawner", "golem_soul", 0);

		yield return new WaitForSeconds(0.5f);
		
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0.0f, 1.0f);
		yield return new WaitForSeconds(1.2f);
		
		// special_index is set to 1 for 0.1 s with a speed multiplier of 0.55, then cleared, so
		// the animator sees a short pulse.
		Game.player.animator.SetInteger("special_index", 1);
		Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
		yield return new WaitForSeconds(0.1f);
		Game.player.animator.SetInteger("special_index", 0);
		
		yield return new WaitForSeconds(0.4f);
		
		Game.player.animator.SetInteger("special_index", 0);

		Script.fx.spawnFX("fx_soul_eat_spawner", "golem_soul_helper", false);
		Script.actor.fadeOut("golem_soul", 1.0f);
		yield return new WaitForSeconds(0.9f);
		// The projectile prefab is read from the map script, so this line requires the active map
		// script to be a dlc_arcanum_mapscript.
		Projectile proj = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as dlc_arcanum_mapscript).soulEatProjectile, "soulprojectile_helper", "soul_projectile_tohelper", 4.0f);
		Script.camera._cameraFollow(proj.gameObject);
		Game.player.animator.SetInteger("special_index", 0);
		yield return new WaitForSeconds(5.5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0.5f, 1.0f);
		yield return new WaitForSeconds(1.3f);
		
		Script.actor.enableActor(false, "golem_soul");
		ScriptShadows.enable_player("chromaton_meta", false);
		ScriptShadows.heal_player("chromaton_meta");
		GameAnalytics.OnDlcContentUnlocked("chromaton");
		
		// puppet_counter rises by one per possession: 2 becomes 3.
		int counter = Script.quest.getQuestHelperState("puppet_counter");
		Script.quest.setQuestHelperState("puppet_counter", counter + 1);
		ScriptShadows.disable_controls();
		Script.camera.cameraFollowPlayerInstantly();
		// Each enabled character of Kalig, eria and archer is switched to in that order, so with
		// several enabled, the last switch is to the last of them.
		if(ScriptShadows.is_enabled_player("Kalig")) {
			ScriptShadows.switch_to_player("Kalig", true);
		}
		if(ScriptShadows.is_enabled_player("eria")) {
			ScriptShadows.switch_to_player("eria", true);
		}
		if(ScriptShadows.is_enabled_player("archer")) {
			ScriptShadows.switch_to_player("archer", true);
		}
		// Timeline after death: 1.0 s wait, 1.1 s black, 0.5 s, fade in and 1.2 s, 0.5 s of
		// animation, 0.9 s, 5.5 s of projectile flight, 1.3 s fade, then 1.5 s before controls
		// return.
		Script.gui.enableGui(true);
		yield return new WaitForSeconds(1.5f);
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();

		// Reverses the lever's blocking of these travel points and of saving, then autosaves.
		Script.actor.enableActor(true, "dlc_arc_travelpoint_interier_F2_A");
		Script.actor.enableActor(true, "dlc_arc_travelpoint_interier_F2_B");
		GuiMain.Instance.disableMenuOpening = false;
		ScriptShadows.enable_save();
		ScriptShadows.autosave(false);
	}
}
