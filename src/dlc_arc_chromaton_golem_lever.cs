/*
 * A lever that starts the chromaton golem fight. Using it runs GolemChargeCs through
 * Game.DoCoroutine. That sequence hides three ghost warlocks, moves the camera, summons the golem,
 * and fires five lightning trails from rod points 01, 02, 03, 02, 01, 0.25 s apart, toward the
 * charge point. After 8.5 s more it arms the golem and makes it a hostile follower. It sets
 * arcanum_secret_1_201 to 12, blocks saving and both travel points, raises two barriers and locks
 * the lever. The golem's Possess undoes these.
 */
using UnityEngine;
using System.Collections;

public class dlc_arc_chromaton_golem_lever : ObjectScript {
	public FX lightningTrail;
	public FX lightningSound;

	public override void OnInteract()
	{
		Game.DoCoroutine(GolemChargeCs());
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public IEnumerator GolemChargeCs() {
		Script.actor.enableActor(false, "ghost_warlock_br_01");
		Script.actor.enableActor(false, "ghost_warlock_br_02");
		Script.actor.enableActor(false, "ghost_warlock_br_03");
		Script.camera.cameraTransition("golem_charge_cam_helper", 1.0f, 8.0f, 1.5f, 0.01f, true, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.0f);
		Script.actor.summon("dlc_arc_chromaton_golem_enemy");
		// The sound effect is optional, but lightningTrail is used without a check, and its prefab
		// must carry a SimpleParticleTrail.
		if(lightningSound) {
			FX.Spawn(lightningSound, Script.getHelper("golem_charge_trail_point").transform, false, true);
		}
		// Each trail is spawned at a rod point and parented to it. Its target is the charge
		// point's world position copied at spawn time, so the target does not follow that helper
		// if it moves afterwards.
		FX spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_golem_01").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_golem_01").transform).GetComponent<FX>();
		SimpleParticleTrail particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.getHelper("golem_charge_trail_point").transform.position;

		yield return new WaitForSeconds(0.25f);

		Script.fx.spawnFX("fx_chromaton_boss_activation_spawner", "chromaton_activation_helper", false);
		if(lightningSound) {
			FX.Spawn(lightningSound, Script.getHelper("golem_charge_trail_point").transform, false, true);
		}
		spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_golem_02").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_golem_02").transform).GetComponent<FX>();
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.getHelper("golem_charge_trail_point").transform.position;

		yield return new WaitForSeconds(0.25f);
		if(lightningSound) {
			FX.Spawn(lightningSound, Script.getHelper("golem_charge_trail_point").transform, false, true);
		}
		spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_golem_03").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_golem_03").transform).GetComponent<FX>();
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.getHelper("golem_charge_trail_point").transform.position;

		yield return new WaitForSeconds(0.25f);

		if(lightningSound) {
			FX.Spawn(lightningSound, Script.getHelper("golem_charge_trail_point").transform, false, true);
		}
		spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_golem_02").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_golem_02").transform).GetComponent<FX>();
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.getHelper("golem_charge_trail_point").transform.position;

		yield return new WaitForSeconds(0.25f);

		if(lightningSound) {
			FX.Spawn(lightningSound, Script.getHelper("golem_charge_trail_point").transform, false, true);
		}
		spawnedFx = FX.Spawn(lightningTrail, Script.getHelper("lightning_rod_point_golem_01").transform.position, Quaternion.identity, Script.getHelper("lightning_rod_point_golem_01").transform).GetComponent<FX>();
		particleTrailScript = spawnedFx.GetComponent<SimpleParticleTrail>();
		particleTrailScript.target = Script.getHelper("golem_charge_trail_point").transform.position;

		yield return new WaitForSeconds(0.5f);

		// Including the 0.5 s before it, 8.5 s pass between the last trail and the golem becoming
		// active.
		yield return new WaitForSeconds(8.0f);

		// The summoned golem is found by name and cast to AIController. It must carry
		// dlc_arc_chromaton_golem_enemy, whose SetDefaultMetarials shows its weapon and shield.
		AIController golemAi = Script.actor.getActor("dlc_arc_chromaton_golem_enemy") as AIController;
		golemAi.GetComponent<dlc_arc_chromaton_golem_enemy>().SetDefaultMetarials();
		golemAi.canBeAttacked = true;
		Script.actor.makeTargettable(golemAi);
		golemAi.SetAIType(AIController.AIType.Following);
		Script.actor.makeHostile(golemAi);

		// State 12 is the value the golem's Start checks before hiding its gear. Saving stays
		// blocked until Possess re-enables it after the golem dies.
		Script.quest.setQuestState("arcanum_secret_1_201", 12);
		ScriptShadows.disable_save();
		Script.actor.enableActor(false, "dlc_arc_travelpoint_interier_F2_A");
		Script.actor.enableActor(false, "dlc_arc_travelpoint_interier_F2_B");
		
		// These barrier names are the ones Possess disables once the golem is beaten.
		Script.fx.spawnFX("fx_lesser_chromaton_barrier_spawner", "chromaton_barrier_helper_01", "fx_chromaton_barrier_01", false);
		Script.fx.spawnFX("fx_lesser_chromaton_barrier_spawner", "chromaton_barrier_helper_02", "fx_chromaton_barrier_02", false);
		// Locking the lever keeps this sequence from being started a second time.
		Script.obj.makeInteractable(m_object, false);

		MusicPlayer.Play("chromaton_bossfight");
	}
}
