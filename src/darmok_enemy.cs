/*
 * Runs a four-phase boss fight on its actor. Update counts down a teleport cooldown and a delayed
 * phase switch. OnHit requests the next phase once life falls to a threshold. ChangePhase sets
 * each phase's skill cast chances, life floor and teleport rules. Teleports go through
 * CastTeleport, which casts a skill, and through DarmokTeleport and the DoTeleport coroutine,
 * which move the actor. StartBossfight has to run first to arm the countdown and enter phase 1;
 * phases 3 and 4 hand off to coroutines that stop teleporting, stage another enemy and later turn
 * teleporting back on, and OnDeath plays a scripted ending that updates quests and reopens the
 * arena.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// Boss 1
/// </summary>
public class darmok_enemy : ActorScript
{
	/// <summary>
	/// Values 1–4 match the ints stored in m_nextPhase and switched on in Update.
	/// </summary>
	public enum DarmokPhase
	{
		Phase1 = 1,
		Phase2 = 2,
		Phase3 = 3,
		Phase4 = 4
	}

	/// <summary>
	/// Last spot used, from 1 to 4; the next random pick leaves it out.
	/// </summary>
	private int m_currentTeleportSpot;

	/// <summary>
	/// Start value for the countdown in StartBossfight.
	/// </summary>
	public float teleportCooldown = 6;
	/// <summary>
	/// Update only ticks this while it is above zero, so setting it to 0 stops automatic teleports
	/// until something sets it again.
	/// </summary>
	private float m_teleportCooldownTimer;

	/// <summary>
	/// Delay before m_nextPhase takes effect; while it runs, the teleport countdown is frozen.
	/// </summary>
	private float m_phaseTimer;
	private int m_nextPhase = (int)DarmokPhase.Phase1;
	private DarmokPhase m_phase = DarmokPhase.Phase1;
	/// <summary>
	/// Stops repeated hits from requesting the same phase change; ChangePhase clears it.
	/// </summary>
	private bool m_changingPhase;
	/// <summary>
	/// False while phase 3 or 4 staging coroutines run; they set it back to true when done.
	/// </summary>
	private bool m_canUpdateTeleport = true;

	public FX onIroncladSpawnFx;

	public int CurrentTeleportSpot { get => m_currentTeleportSpot; set => m_currentTeleportSpot = value; }

	public void Update()
	{
		if (m_phase != DarmokPhase.Phase4 && m_canUpdateTeleport)
		{
			// Requiring m_phaseTimer <= 0 pauses the countdown during the delay before a phase
			// change.
			if (m_teleportCooldownTimer > 0 && m_phaseTimer <= 0)
			{
				m_teleportCooldownTimer -= Time.deltaTime;
				if (m_teleportCooldownTimer <= 0)
				{
					// Clamp, then CastTeleport sets a new 6–12 s interval, so the loop repeats:
					// 0.01 s left minus a 0.016 s frame gives -0.006, clamped to 0, then a new
					// interval.
					m_teleportCooldownTimer = 0;
					CastTeleport();
				}
			}
		}
		
		if (m_phaseTimer > 0)
		{
			m_phaseTimer -= Time.deltaTime;
			if (m_phaseTimer <= 0)
			{
				// Values outside 1–4 match no case and are ignored.
				switch(m_nextPhase)
				{
					case 1:
					ChangePhase(DarmokPhase.Phase1);
					break;

					case 2:
					ChangePhase(DarmokPhase.Phase2);
					break;

					case 3:
					ChangePhase(DarmokPhase.Phase3);
					break;

					case 4:
					ChangePhase(DarmokPhase.Phase4);
					break;
				}
			}
		}
	}

	public override void OnHit(float damage)
	{
		switch(m_phase)
		{
			case DarmokPhase.Phase1:
			// Phase 1 sets minimumLifePercent to 0.74, just under this threshold.
			if (m_actor.lifePercent <= 0.75f)
			{
				if (!m_changingPhase) 
				{
					m_changingPhase = true;
					// Phase 2 starts at once; phase 3 below goes through the 2 s delay instead.
					ChangePhase(DarmokPhase.Phase2);
				}
			}
			break;

			case DarmokPhase.Phase2:
			if (m_actor.lifePercent <= 0.45f)
			{
				if (!m_changingPhase)
				{
					m_changingPhase = true;
					SetPhaseTimer(DarmokPhase.Phase3);
				}
			}
			break;
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnDeath()
	{
		// Controls and skipping are locked here, before the coroutine starts; DarmokDeath turns
		// them back on at its end.
		ScriptShadows.add_popup(3771, 3.0f, m_actor, VoiceoverManager.Priority.High);
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.disable_controls();
		Script.camera.set_shake_enabled(true);

		Script.camera.cameraSetOtherFollower(null);
		Game.DoCoroutine(DarmokDeath());
	}

	public void StartBossfight()
	{
		// Arms the countdown so Update ticks it; CastTeleport just after sets the next interval.
		m_teleportCooldownTimer = teleportCooldown;
		// Spot 1 is the start, so the first random pick is among 2–4.
		CurrentTeleportSpot = 1;
		CastTeleport();
		ChangePhase(DarmokPhase.Phase1);
	}

	/// <summary>
	/// A second request while a delay is running changes the target phase but does not lengthen the
	/// wait. All cast chances are zeroed here; ChangePhase sets them again.
	/// </summary>
	public void SetPhaseTimer(DarmokPhase newPhase)
	{
		m_nextPhase = (int)newPhase;
		if (m_phaseTimer <= 0)
		{
			m_phaseTimer = 2.0f;
		}

		// Dont cast any damaging skills during the timer
		for (int i = 0; i < m_actor.skills.list.Count; i++)
		{
			m_actor.skills.list[i].castChance = 0;
		}
	}

	public void ChangePhase(DarmokPhase newPhase)
	{
		// Clearing the flag lets OnHit request the next phase.
		m_phase = newPhase;
		m_changingPhase = false;
		switch(newPhase)
		{
			case DarmokPhase.Phase1:
			m_actor.minimumLifePercent = 0.74f;

			// Each phase zeroes all skills and then enables only its own; indices 0–1 here and 0–2
			// in phase 2 must exist in the list.
			for (int i = 0; i < m_actor.skills.list.Count; i++)
			{
				m_actor.skills.list[i].castChance = 0;
			}

			m_actor.skills.list[0].castChance = 0.7f;
			m_actor.skills.list[1].castChance = 0.7f;
			break;

			case DarmokPhase.Phase2:
			m_actor.minimumLifePercent = 0.39f;

			for (int i = 0; i < m_actor.skills.list.Count; i++)
			{
				m_actor.skills.list[i].castChance = 0;
			}

			m_actor.skills.list[0].castChance = 0.7f;
			m_actor.skills.list[1].castChance = 0.7f;
			m_actor.skills.list[2].castChance = 0.7f;
			break;

			case DarmokPhase.Phase3:
			m_actor.minimumLifePercent = 0.39f;

			for (int i = 0; i < m_actor.skills.list.Count; i++)
			{
				m_actor.skills.list[i].castChance = 0;
			}
			// Stops both Update's countdown and DarmokTeleport's random pick until SummonIronclad
			// finishes.
			m_canUpdateTeleport = false;
			// Removed again in IroncladDead.
			Script.actor.addImunity("darmok", Actor.ImmunityType.Damage);
			m_teleportCooldownTimer = 0;
			// A custom point skips the m_canUpdateTeleport check, so this move still happens.
			DarmokTeleport("bf_teleport_B1");

			Game.DoCoroutine(SummonIronclad());
			break;

			case DarmokPhase.Phase4:
			m_actor.minimumLifePercent = 0.0f;

			for (int i = 0; i < m_actor.skills.list.Count; i++)
			{
				m_actor.skills.list[i].castChance = 0;
			}
			m_canUpdateTeleport = false;

			// IroncladDead restores input after 0.5 s.
			Game.player.SetIgnoreInput(true);

			Game.DoCoroutine(IroncladDead());

			break;
		}
	}

	private void CastTeleport()
	{
		// The next interval is set before the cast, so the countdown restarts whatever the cast
		// does.
		m_teleportCooldownTimer = GetTeleportCooldown();
		Script.actor.cast(m_actor as PawnController, "darmok_teleport");
	}

	private void DarmokTeleport(string customPoint = "")
	{
		// Null or empty picks a spot by phase; any other value teleports there with no checks.
		if (string.IsNullOrEmpty(customPoint))
		{
			if (!m_canUpdateTeleport)
				return;

			switch(m_phase)
			{
				case DarmokPhase.Phase1:
				case DarmokPhase.Phase2:
				// Example: current spot 2 gives [1,3,4]; the int Random.Range excludes its max, so
				// the index is 0–2 and the same spot never comes twice in a row.
				List<int> spots = new List<int>();
				for (int i = 1; i <= 4; i++)
				{
					if (i != CurrentTeleportSpot)
					{
						spots.Add(i);
					}
				}
				CurrentTeleportSpot = spots[UnityEngine.Random.Range(0, spots.Count)];
				Game.DoCoroutine(DoTeleport("bf_teleport_A" + CurrentTeleportSpot));
				break;

				case DarmokPhase.Phase3:
				spots = new List<int>();
				for (int i = 1; i <= 4; i++)
				{
					if (i != CurrentTeleportSpot)
					{
						spots.Add(i);
					}
				}
				CurrentTeleportSpot = spots[UnityEngine.Random.Range(0, spots.Count)];
				Game.DoCoroutine(DoTeleport("bf_teleport_B" + CurrentTeleportSpot));
				break;

				// Phase 4 uses one fixed point instead of a random one.
				case DarmokPhase.Phase4:
				Game.DoCoroutine(DoTeleport("bf_teleport_C"));
				break;
			}
		}
		else
			Game.DoCoroutine(DoTeleport(customPoint));
	}

	private IEnumerator IroncladDead()
	{
		yield return new WaitForSeconds(0.5f);
		Actor dead = Script.actor.getDeadActor("ironclad_zombie_enemy");
		Game.player.SetIgnoreInput(false);
		// Unity objects test false when null or destroyed, so a missing corpse sends the camera to
		// devourer_meta.
		if (dead)
            Script.camera.cameraTransition(dead.gameObject, 1.0f, 3f, 1f, 1f);
        else
            Script.camera.cameraTransition("devourer_meta", 1.0f, 3f, 1f, 1f);
		Script.fx.enableFX(false, "fx_darmok_shield");
		yield return CutsceneWait.WaitForSeconds(3.0f);
		Script.camera.cameraTransition("bf_teleport_C", 1.0f, 3f, 1f, 1f);

		Game.DoCoroutine(DoTeleport("bf_teleport_C"));
		// DoTeleport runs on as a coroutine, so the immunity is gone before the move ends.
		Script.actor.removeImunity("darmok", Actor.ImmunityType.Damage);
		// Enable fellback skills
		m_actor.skills.list[4].castChance = 0.7f;
		m_actor.skills.list[3].castChance = 0.7f;

		// Teleports and the camera pin come back only after this 4 s pause.
		yield return CutsceneWait.WaitForSeconds(4.0f);
		m_canUpdateTeleport = true;
		Script.camera.cameraPin("bf_camera_pin");
        Script.camera.cameraSetOtherFollower(Script.actor.getActor("darmok").gameObject);
	}

	/// <summary>
	/// Takes about 1.4 s: 0.6 s wind-up, 0.2 s fade-out, move, 0.6 s, pin, fade-in. Attacking and
	/// casting stay off the whole time, and the actor is unpinned before the move and pinned again
	/// at the new point.
	/// </summary>
	private IEnumerator DoTeleport(string teleportPoint)
	{
		Script.fx.spawnFXOnActor("fx_darmok_teleport_spawner", m_actor.uniqueName, false);

		m_actor.canAttack = false;
		m_actor.canCastSpells = false;
		yield return new WaitForSeconds(0.6f);
		m_actor.FadeOut(0.2f);
		yield return new WaitForSeconds(0.2f);

		Script.fx.spawnFX("fx_darmok_teleport_spawner", teleportPoint, false);
		Script.actor.unpin(m_actor.uniqueName);
		Script.actor.actorTeleport(m_actor, teleportPoint);

		yield return new WaitForSeconds(0.6f);
		Script.actor.pinTo(m_actor.uniqueName, teleportPoint, true);

		m_actor.FadeIn(0.2f);
		m_actor.canCastSpells = true;
		m_actor.canAttack = true;
	}

	private IEnumerator SummonIronclad()
	{		
        yield return new WaitForSeconds(1f);
        Script.camera.cameraTransition("bf_teleport_B1", 1.0f, 7f, 1f, 1f);
		yield return new WaitForSeconds(1.5f);

		Script.fx.spawnFXOnActor("fx_darmok_shield_spawner", "darmok", "fx_darmok_shield");
		Script.actor.cast(m_actor as PawnController, "darmok_dummy_skill");

		// Waits for the popup time minus 0.5 s; if the popup call returns 3.0, the camera moves
		// after 2.5 s.
		yield return new WaitForSeconds(ScriptShadows.add_actor_popup("darmok", "#3768", 2.0f) - 0.5f);
        Script.camera.cameraTransition("bf_teleport_C", 1.0f, 3f, 1f, 1f);
		yield return new WaitForSeconds(1.0f);

		// Enable fellback skills
		m_actor.skills.list[1].castChance = 0.7f;
		m_actor.skills.list[2].castChance = 0.7f;

		Script.fx.spawnFX("fx_darmok_teleport_spawner", "bf_teleport_C", false);
		yield return new WaitForSeconds(1.0f);

		Script.actor.enableActor(true, "ironclad_zombie_enemy");
        Script.actor.actorTeleport("ironclad_zombie_enemy", "bf_teleport_C");
		Actor _ironClad = Script.actor.getActor("ironclad_zombie_enemy");
		if(onIroncladSpawnFx != null && _ironClad != null)
		{
			FX.Spawn(onIroncladSpawnFx, _ironClad.transform.position, _ironClad.transform.rotation);
		}
        Script.actor.makeHostile("ironclad_zombie_enemy");

        // as gives null if the actor is not an AIController.
        AIController ironclad = Script.actor.getActor("ironclad_zombie_enemy") as AIController;
        // One frame passes after the actor is made hostile before its world is set.
        yield return new WaitForEndOfFrame();
        if (Game.isDreamworld)
            ironclad.SwitchToDreamworld();
        else
            ironclad.SwitchToRealworld();

        Script.actor.triggerCooldownForAllSkills("ironclad_zombie_enemy");
        // A fresh interval keeps the boss from teleporting the moment teleports are turned back
        // on.
        m_teleportCooldownTimer = GetTeleportCooldown();

		yield return new WaitForSeconds(2.0f);
		m_canUpdateTeleport = true;
		Script.camera.cameraPin("bf_camera_pin");
        Script.camera.cameraSetOtherFollower(Script.actor.getActor("darmok").gameObject);
        // The ironclad becomes the gamepad target only when manual gamepad targeting is on.
        if (GamepadManualTargeting.Instance && GamepadManualTargeting.Instance && Game.ManualGamepadTargeting)
        {
            GamepadManualTargeting.Instance.SetTarget(_ironClad);
        }
    }

	/// <summary>
	/// Scripted ending: camera on the boss, fade, soul spawn and pickup, a projectile the camera
	/// follows, then controls, quests, obstacles and stair animations are restored step by step on
	/// fixed waits.
	/// </summary>
	private IEnumerator DarmokDeath()
	{
        Script.camera.cameraTransition("darmok", 1.0f, 7f, 1f, 1f);
        yield return new WaitForSeconds(6f);

		MusicPlayer.Play("common");
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK);

		yield return new WaitForSeconds(1.1f);
		// Switches to the spirit character only when not already in the dreamworld.
		if (!ScriptShadows.is_dreamworld())
			ScriptShadows.switch_to_player("spirit", true);

		yield return new WaitForSeconds(0.5f);
		Script.actor.spawner.spawn("csbox_player_look", "ironclad_soul_spawner", "ironclad_zombie_soul");
		Script.camera.cameraFollow("ironclad_soul_helper");
		Script.gui.setVisibilityFilmMod(true);
		GuiMain.Instance.disableMenuOpening = true;
        Script.camera.forceAnimatorZone("boss_arena");
        
        yield return new WaitForSeconds(0.5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME);

		ScriptShadows.teleport_player("csbox_player");
		ScriptShadows.player_look_at("csbox_player_look");

        yield return new WaitForSeconds(1.2f);
		Game.player.animator.SetInteger("special_index", 1);
		Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
		Script.fx.spawnFX("fx_soul_eat_spawner", "csbox_player_look");

		yield return new WaitForSeconds(0.3f);
		Game.player.animator.SetInteger("special_index", 0);
		Script.actor.fadeOut("ironclad_zombie_soul", 1.5f);

		yield return new WaitForSeconds(1.5f);
		Actor zombieSoul = Script.actor.getActor("ironclad_zombie_soul");
		if(zombieSoul != null)
		{
			zombieSoul.RemoveFromScene();
		}
		// Requires the current map script to be ch1_lower_crypts_mapstart; any other map script
		// makes the cast null.
		Projectile proj = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as ch1_lower_crypts_mapstart).soulEatProjectile, "ironclad_soul_helper", "soul_projectile_tohelper", 4.0f);
		Script.camera._cameraFollow(proj.gameObject);

		yield return new WaitForSeconds(5.5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK);
		yield return new WaitForSeconds(1.2f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME);
		Script.gui.setVisibilityFilmMod(false);
		GuiMain.Instance.disableMenuOpening = false;
		Script.camera.cameraFollowPlayerInstantly();
		ScriptShadows.enable_player("ironclad");
		ScriptShadows.heal_player("ironclad");

		// Adds one to the counter each time this sequence runs.
		int counter = Script.quest.getQuestHelperState("puppet_counter");
		Script.quest.setQuestHelperState("puppet_counter", counter + 1);

		yield return new WaitForSeconds(1.0f);
		Script.quest.setQuestFinished("main1_8", 3);
		Script.quest.setQuestState("main1_7", 18);
		Script.quest.setQuestActive("main1_7");
        Script.soul_acquired(100039);

		ScriptShadows.create_obstacle("lc_skullgate_kolizia");

		// Reverses the locks set in OnDeath.
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_save();
		ScriptShadows.enable_controls();
		Script.camera.cameraGlobalReset(Game.player.gameObject);

		Script.playHelperAnimation("stairs_wall", "down");
		yield return new WaitForSeconds(1.0f);
		Script.playHelperAnimation("darmok_stairs", "up");
		Script.cutscene.playObjectAnimation("dd_bossfight_door_click", "open");
		ScriptShadows.remove_obstacle("dd_bossfight_door_barrier");
		Script.quest.setQuestHelperState("ch1_darmokstairs_bariera", 1);

		yield return new WaitForSeconds(3.2f);
		Script.quest.setQuestHelperState("ch1_darmokstairs_bariera", 1);
        ScriptShadows.remove_obstacle("dd_bossfight_stairs_barrier");
        if (ScriptShadows.is_learned_player("jasker_meta"))
        {
            // delay is the sum of both returned bark times, plus 4 s, before the third bark.
            float delay = Script.showBark(Game.player, 20223, 2.0f);
            delay += Script.showBark(Game.player, 20224, 2.0f);

            yield return new WaitForSeconds(delay + 4.0f);
            Script.showBark(Game.player, 20225, 2.0f);
        }

    }

    private float GetTeleportCooldown()
    {
        // Float Range includes both ends: 6 to 12 seconds.
        return UnityEngine.Random.Range(6f, 12f);
    }
}
