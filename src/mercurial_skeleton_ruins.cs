/*
 * Boss with three phases that fakes death twice before it can really die. Start sets a minimum
 * life of 1. OnHit sees life drop below 2, hides the boss from targeting, plays a fake death and
 * advances the phase. BoneDemonRevive then restores full life, changing the skill set in phase 2
 * and removing the life floor and adding a buff in phase 3. OnDeath finishes the quest, rewards
 * experience, opens the lab cage and travel point, and 2 s later clears the lab door obstacle,
 * barks and autosaves.
 */
using System.Collections;
using UnityEngine;

public class mercurial_skeleton_ruins : ActorScript
{
	public RPGEffect phase3Buff;

	public mercurial_skeleton_ruins()
	{

	}

	public override void Start()
	{
		base.Start();
		// Keeps the boss alive through phases 1 and 2. Only the phase 3 revive lowers this to 0.
		m_actor.minimumLife = 1;

		_phaseTransitioning = false;
	}

	public override void OnDeath()
	{
		Script.quest.setQuestFinished("quest_ruins", 6);
		ScriptShadows.add_exp(2500);
        Script.playHelperAnimation("lab_cage_door", "open");
        Script.fx.spawnFX("fx_door_open_spawner", "lab_gate_helper", false);

        if (Script.quest.getQuestState("main1_5B") < 5 && ScriptShadows.is_learned_player("evia_meta"))
        {
            Script.quest.setQuestState("main1_5B", 5);
        }

        ScriptShadows.enable_interaction("ch2_r_travelpoint_imptomb");
        Script.fx.spawnFX("fx_boss_death_spawner", "bone_demon_cam_helper", false);

        MusicPlayer.Play("common");
        Script.CallWithDelay(2.0f, KoliziaDvere);
    }

	public override void OnInteract()
	{
		
	}

	public override void OnHit(float damage)
	{
		// Trace: the first drop below 2 moves Phase1 to Phase2, and the second moves Phase2 to
		// Phase3. After that the Phase3 check stops further transitions. _phaseTransitioning
		// ignores hits until the revive coroutine finishes.
		if (m_actor.life < 2 && m_currentPhase != BoneDemonPhase.Phase3 && !_phaseTransitioning)
		{
			(m_actor as AIController).MakeTargettable(false);
			(m_actor as AIController).canBeAttacked = false;

			_phaseTransitioning = true;
			m_actor.SetAnimatorTrigger("fake_death");
			m_actor.ResetAnimatorTrigger("resurrect");

			Script.fx.spawnFXOnActor("sfx_bone_demon_fake_dead", m_actor, false);

			if (m_currentPhase == BoneDemonPhase.Phase1)
			{
				m_currentPhase = BoneDemonPhase.Phase2;
				Game.DoCoroutine(BoneDemonRevive());
			}
			else if (m_currentPhase == BoneDemonPhase.Phase2)
			{
				m_currentPhase = BoneDemonPhase.Phase3;
				Game.DoCoroutine(BoneDemonRevive());
			}
		}
	}

	public IEnumerator BoneDemonRevive()
	{
		// Manual gamepad targeting is turned off while the boss is untargettable.
		if (GamepadManualTargeting.Instance && GamepadManualTargeting.Instance && Game.ManualGamepadTargeting)
		{
			GamepadManualTargeting.Instance.DisableTargeting();
		}

		Script.fx.spawnFXOnActor("fx_boss_fake_death_spawner", m_actor.uniqueName, false);
		yield return new WaitForSeconds(2f);

		Script.camera.cameraTransition(m_actor.gameObject, 1f, 4f, 0.5f, 0.1f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1.5f);

		Script.fx.spawnFXOnActor("fx_bone_demon_ress_spawner", m_actor.uniqueName, false);
		Script.fx.spawnFXOnActor("fx_boss_revive_sound_spawner", m_actor.uniqueName, false);
		yield return new WaitForSeconds(0.5f);

		m_actor.ResetAnimatorTrigger("fake_death");
		m_actor.SetAnimatorTrigger("resurrect");

		// Life is refilled before the boss becomes targettable again, so it cannot be hit at the
		// floor value.
		m_actor.life = m_actor.maximumLife;
		(m_actor as AIController).MakeTargettable(true);
		(m_actor as AIController).canBeAttacked = true;

		if (m_currentPhase == BoneDemonPhase.Phase2)
		{
			(m_actor as AIController).ChangeSkillSet(RPGActor.SkillSet.Set2);
		}
		else if (m_currentPhase == BoneDemonPhase.Phase3)
		{
			// From here the boss can reach 0 life and die. The buff follows 1.5 s later, only if
			// one was assigned.
			m_actor.minimumLife = 0;
			yield return new WaitForSeconds(1.5f);

			if (phase3Buff != null)
			{
				m_actor.AddRPGEffect(phase3Buff, gameObject);
			}
		}

		_phaseTransitioning = false;
	}

	/// <summary>
	/// Runs 2 s after death: it clears the labdoor02 obstacle that OnPostEnter builds at quest
	/// state 5, then barks and autosaves.
	/// </summary>
	public static void KoliziaDvere()
	{
        ScriptShadows.remove_obstacle("ch2_r_labdoor02_kolizia");
        ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
	    ScriptShadows.autosave(false);
	}

	/// <summary>
	/// Defaults to Phase1, the enum's zero value, because Start does not set it.
	/// </summary>
	private BoneDemonPhase m_currentPhase;
	public enum BoneDemonPhase
	{
		Phase1,
		Phase2,
		Phase3
	}
    private bool _phaseTransitioning;
}
