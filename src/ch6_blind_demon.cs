/*
 * Runs a nine-phase boss fight paced by the actor's life. Odd phases set a life floor of 80, 60,
 * 40 and 20 percent, then a minimum of 1 life; a hit at or just above a floor arms a 1.5 second
 * timer, and Update enters the following even phase when it expires. Even phases cast a split: the
 * boss turns unattackable, fades out and sends six projectiles to decoy points, each spawning a
 * decoy on arrival. When the last decoy dies the boss fades back in and moves to the next odd
 * phase. Under 10 life the death sequence runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using FullSerializer;
using Lean;

public class ch6_blind_demon : ActorScript
{
	public enum BlindDemonPhase
	{
		Phase1,
		Phase2,
		Phase3,
		Phase4,
		Phase5,
		Phase6,
		Phase7,
		Phase8,
		Phase9
	}

	public FX blindDemonDespawnFx;

	public FX blindDemonSpawnFx;

	public FollowingProjectile transportProjectile;

	public string[] decoyHelperSet;

	public float splitRadius = 3f;

	/// <summary>
	/// Compared with a roll of 0 to 99, so it acts as a percentage: 25 gives a one-in-four chance
	/// per hit to reset the teleport cooldown.
	/// </summary>
	public float chanceToResetTeleport = 25f;

	/// <summary>
	/// One-based phase number that Update applies when _phaseTimer runs out; OnHit sets it to the
	/// even phase after the current odd one.
	/// </summary>
	private int _nextPhase = 1;

	private ch6_blind_demon.BlindDemonPhase _phase;

	private float _phaseTimer;

	/// <summary>
	/// Lets only the first of the skill callback and the 2 second fallback start the decoy sequence
	/// for each split.
	/// </summary>
	private bool _splitCast;

	/// <summary>
	/// Set once a threshold is crossed, so further hits during the delay do not rearm the
	/// transition; ChangePhase clears it.
	/// </summary>
	private bool m_changingPhase;

	protected List<Projectile> _projectiles = new List<Projectile>();

	protected List<Actor> _spawns = new List<Actor>();

	/// <summary>
	/// The timer is only counted while positive, so the phase change fires once per arming.
	/// </summary>
	public void Update()
	{
		if (_phaseTimer > 0f)
		{
			_phaseTimer -= Time.deltaTime;
			if (_phaseTimer <= 0f)
			{
				// Maps the one-based _nextPhase onto the enum; a value outside 1 to 9 leaves the
				// phase as it is.
				switch (_nextPhase)
				{
				case 1:
					ChangePhase(BlindDemonPhase.Phase1);
					break;
				case 2:
					ChangePhase(BlindDemonPhase.Phase2);
					break;
				case 3:
					ChangePhase(BlindDemonPhase.Phase3);
					break;
				case 4:
					ChangePhase(BlindDemonPhase.Phase4);
					break;
				case 5:
					ChangePhase(BlindDemonPhase.Phase5);
					break;
				case 6:
					ChangePhase(BlindDemonPhase.Phase6);
					break;
				case 7:
					ChangePhase(BlindDemonPhase.Phase7);
					break;
				case 8:
					ChangePhase(BlindDemonPhase.Phase8);
					break;
				case 9:
					ChangePhase(BlindDemonPhase.Phase9);
					break;
				}
			}
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
		// Each check sits 0.01 above the floor ChangePhase set, for example 0.81 against 0.8, so a
		// hit stopped at the floor still triggers. Even phases have no case, so hits during a
		// split only reach the death check.
		switch (_phase)
		{
		case BlindDemonPhase.Phase1:
			if (m_actor.lifePercent <= 0.81f && !m_changingPhase)
			{
				_nextPhase = 2;
				m_changingPhase = true;
				// A timer that is already running is kept rather than restarted.
				if (_phaseTimer <= 0f)
				{
					_phaseTimer = 1.5f;
				}
			}
			else
			{
				CheckCooldownReset();
			}
			break;
		case BlindDemonPhase.Phase3:
			if (m_actor.lifePercent <= 0.61f && !m_changingPhase)
			{
				_nextPhase = 4;
				m_changingPhase = true;
				if (_phaseTimer <= 0f)
				{
					_phaseTimer = 1.5f;
				}
			}
			else
			{
				CheckCooldownReset();
			}
			break;
		case BlindDemonPhase.Phase5:
			if (m_actor.lifePercent <= 0.41f && !m_changingPhase)
			{
				_nextPhase = 6;
				m_changingPhase = true;
				if (_phaseTimer <= 0f)
				{
					_phaseTimer = 1.5f;
				}
			}
			else
			{
				CheckCooldownReset();
			}
			break;
		case BlindDemonPhase.Phase7:
			if (m_actor.lifePercent <= 0.21f && !m_changingPhase)
			{
				_nextPhase = 8;
				m_changingPhase = true;
				if (_phaseTimer <= 0f)
				{
					_phaseTimer = 1.5f;
				}
			}
			else
			{
				CheckCooldownReset();
			}
			break;
		case BlindDemonPhase.Phase9:
			CheckCooldownReset();
			break;
		}
		// Checked on every hit in every phase; it fires only while quest main6_3A is below state
		// 4, and BlindDemonDeath sets it to 4.
		if (m_actor.life < 10f && Script.quest.getQuestState("main6_3A") < 4)
		{
			Game.DoCoroutine(BlindDemonDeath());
		}
	}

	public override void OnDeath()
	{
	}

	/// <summary>
	/// Odd phases set the life floor and even phases start a split; clearing m_changingPhase lets
	/// OnHit arm the next threshold.
	/// </summary>
	public void ChangePhase(BlindDemonPhase newPhase)
	{
		_phase = newPhase;
		m_changingPhase = false;
		switch (newPhase)
		{
		case BlindDemonPhase.Phase1:
			m_actor.minimumLifePercent = 0.8f;
			break;
		case BlindDemonPhase.Phase2:
			CastSplit();
			break;
		case BlindDemonPhase.Phase3:
			m_actor.minimumLifePercent = 0.6f;
			break;
		case BlindDemonPhase.Phase4:
			CastSplit();
			break;
		case BlindDemonPhase.Phase5:
			m_actor.minimumLifePercent = 0.4f;
			break;
		case BlindDemonPhase.Phase6:
			CastSplit();
			break;
		case BlindDemonPhase.Phase7:
			m_actor.minimumLifePercent = 0.2f;
			break;
		case BlindDemonPhase.Phase8:
			CastSplit();
			break;
		case BlindDemonPhase.Phase9:
			m_actor.minimumLife = 1f;
			break;
		}
	}

	public void CastSplit()
	{
		_splitCast = false;
		Script.actor.makeAttackable(m_actor.uniqueName, false);
		Script.actor.cast(m_actor.uniqueName, "blind_demon_split", SplitCastEvent);
		// After 2 seconds the fallback calls SplitCastEvent itself, so the decoys appear even
		// without the skill's callback.
		Game.DoCoroutine(CastSplitFallback());
	}

	public void SplitCastEvent(RPGActor source, ActiveRPGSkill skill)
	{
		if (!_splitCast)
		{
			_splitCast = true;
			Game.DoCoroutine(BlindDemonFadeOutCo());
			// Reads the first six entries of decoyHelperSet, so the array needs at least six
			// helper names, one projectile each.
			int i = 6;
			for (int j = 0; j < i; j++)
			{
				Helper helper = Script.getHelper(decoyHelperSet[j]);
				SpawnSummonProjectile(m_actor, m_actor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, helper.transform);
			}
		}
	}

	public IEnumerator BlindDemonFadeOutCo()
	{
		if (blindDemonDespawnFx)
		{
			FX.Spawn(blindDemonDespawnFx, m_actor.transform, false, true);
		}
		// The short waits let the despawn effect show before the fade, and let the 0.3 second fade
		// finish before the actor is disabled.
		yield return new WaitForSeconds(0.2f);
		Script.actor.fadeOut(m_actor.uniqueName, 0.3f);
		yield return new WaitForSeconds(0.4f);
		Script.actor.enableActor(false, m_actor.uniqueName);
	}

	public IEnumerator BlindDemonFadeInCo(bool cutscene)
	{
		if (blindDemonSpawnFx)
		{
			FX.Spawn(blindDemonSpawnFx, Script.getHelper("blind_demon_point").transform, false, true);
		}
		yield return new WaitForSeconds(0.2f);
		AIController ai = m_actor as AIController;
		Script.actor.enableActor(true, m_actor.uniqueName);
		Script.actor.actorTeleport(m_actor.uniqueName, "blind_demon_point");
		Script.actor.fadeIn(m_actor.uniqueName, 0.8f);
		// Attacks and spells stay blocked for the first second back, and the teleport cooldown is
		// triggered on return.
		if (ai)
		{
			ai.canCastSpells = false;
			ai.canAttack = false;
			ai.TriggerCooldown("blind_demon_teleport");
		}
		yield return new WaitForSeconds(1f);
		Script.actor.makeAttackable(m_actor.uniqueName, true);
		if (ai)
		{
			ai.canCastSpells = true;
			ai.canAttack = true;
		}
		// Moves from a split phase to the odd phase after it; any other phase jumps straight to
		// Phase9.
		switch (_phase)
		{
		case BlindDemonPhase.Phase2:
			ChangePhase(BlindDemonPhase.Phase3);
			break;
		case BlindDemonPhase.Phase4:
			ChangePhase(BlindDemonPhase.Phase5);
			break;
		case BlindDemonPhase.Phase6:
			ChangePhase(BlindDemonPhase.Phase7);
			break;
		case BlindDemonPhase.Phase8:
			ChangePhase(BlindDemonPhase.Phase9);
			break;
		default:
			ChangePhase(BlindDemonPhase.Phase9);
			break;
		}
		_splitCast = false;
	}

	public IEnumerator BlindDemonDeath()
	{
		MusicPlayer.Play("abandoned");
		if (Script.quest.getQuestState("main3_11A") > 1)
		{
			Script.quest.setQuestFinished("main3_11A", 6);
		}
		AIController ai = m_actor as AIController;
		// Before the quest is finished, every active summon skill destroys its spawns so none
		// outlive the fight.
		if (ai.ActiveSummonSkills != null && ai.ActiveSummonSkills.Count > 0)
		{
			for (int i = 0; i < ai.ActiveSummonSkills.Count; i++)
			{
				if (ai.ActiveSummonSkills[i] != null)
				{
					ai.ActiveSummonSkills[i].DestroySpawns();
				}
			}
		}
		Script.quest.setQuestFinished("main6_3A", 4);
		ScriptShadows.add_exp(1500000uL);
		Script.actor.setNavMeshObstacleEnabled("blind_demon_bf_obstacle", false);
		ScriptShadows.disable_controls();
		yield return new WaitForSeconds(1f);
		Script.dialogue.startDialogue("dialogue_blinddemon_fight_end", true);
	}

	/// <summary>
	/// The pooled projectile flies toward the helper for 1.5 seconds with an empty target mask;
	/// when it finishes, OnFinishProjectile places a decoy.
	/// </summary>
	private void SpawnSummonProjectile(Actor caster, Vector3 spawnPos, Transform target)
	{
		FollowingProjectile followingProjectile = LeanPool.Spawn<FollowingProjectile>(transportProjectile, spawnPos, Quaternion.identity);
		followingProjectile.name = "Projectile decoy";
		followingProjectile.targetPosition = target.position;
		followingProjectile.target = target;
		followingProjectile.launchDirection = caster.transform.forward;
		followingProjectile.followType = FollowingProjectile.FollowType.Time;
		followingProjectile.lifeTime = 1.5f;
		followingProjectile.targetMask = 0;
		followingProjectile.finishedDelegate += OnFinishProjectile;
		followingProjectile.Launch(caster);
		_projectiles.Add(followingProjectile);
	}

	private void OnFinishProjectile(Projectile proj)
	{
		InstantiateSpawns(proj);
		if (_projectiles.Contains(proj))
		{
			_projectiles.Remove(proj);
		}
	}

	private void InstantiateSpawns(Projectile proj)
	{
		// Uses the target helper's position, or the projectile's own position if its target is
		// gone.
		Actor actor = Script.actor.spawner.spawn("blind_demon_decoy_spawner", "boss_decoy", (!(proj.target != null)) ? proj.transform.position : proj.target.position, base.transform.forward);
		_spawns.Add(actor);
		// Subscribes to the decoy's death so _OnSpawnDeath can count the decoys still alive.
		actor.onDeathDelegateSource = (Actor.OnDeathDelegateSource)Delegate.Combine(actor.onDeathDelegateSource, new Actor.OnDeathDelegateSource(_OnSpawnDeath));
	}

	private void _OnSpawnDeath(Actor source)
	{
		// Unsubscribes first so the same decoy is not counted twice; when the list empties, the
		// boss fades back in.
		source.onDeathDelegateSource = (Actor.OnDeathDelegateSource)Delegate.Remove(source.onDeathDelegateSource, new Actor.OnDeathDelegateSource(_OnSpawnDeath));
		_spawns.Remove(source);
		if (_spawns.Count == 0)
		{
			Game.DoCoroutine(BlindDemonFadeInCo(false));
		}
	}

	private IEnumerator CastSplitFallback()
	{
		yield return new WaitForSeconds(2f);
		SplitCastEvent(null, null);
	}

	private void CheckCooldownReset()
	{
		if (UnityEngine.Random.Range(0, 100) < chanceToResetTeleport)
		{
			AIController aIController = m_actor as AIController;
			aIController.ResetCooldown("blind_demon_teleport");
		}
	}
}
