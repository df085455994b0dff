/*
 * Runs a five-phase boss fight. Update counts down the teleport cooldown and a short phase-change
 * timer. OnHit and the minion death callback request the next phase through SetPhaseTimer, and
 * ChangePhase applies it once the timer runs out. Phases 1, 3 and 5 fight the boss itself, which
 * glides between four arena points. Phases 2 and 4 make it untargetable while SpawnImpl sends
 * waves of minions, whose deaths are counted down to end the phase. OnDeath marks the quest
 * finished and starts the Possess cutscene.
 */
using System;
using System.Collections;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class dlc_necromancer_enemy : ActorScript
{
	/// <summary>
	/// Values start at 1 so the int kept in _nextPhase casts straight back to a phase; each shown
	/// request advances by exactly one.
	/// </summary>
	public enum NecroPhase
	{
		Phase1 = 1,
		Phase2,
		Phase3,
		Phase4,
		Phase5
	}

	public const float teleportSpeed = 16f;

	public const float teleportCd = 9f;

	public const float leechDamage = 350f;

	public const float leechHeal = 2000f;

	public const int spawnCountOnce = 3;

	public const float delay = 0.2f;

	public const float betweenGroupSpawns = 6f;

	public const int maxSpawnsPhase2 = 15;

	public const int maxSpawnsPhase4 = 30;

	public const float altSpawnChance = 15f;

	/// <summary>
	/// Cap on minions alive at once; SpawnImpl waits while more than this many live.
	/// </summary>
	public const int maximumVisibleSpawns = 6;

	public FX teleportingFx;

	public FX zombieSpawnFx;

	public GameObject leechLineSpt;

	/// <summary>
	/// Seconds left before Update casts the teleport skill; zero stops the countdown, since Update
	/// only decrements a positive value.
	/// </summary>
	[NonSerialized]
	private float _teleportCooldownTimer;

	/// <summary>
	/// Delay before a requested phase change is applied; while positive it also pauses the teleport
	/// countdown.
	/// </summary>
	[NonSerialized]
	private float _phaseTimer;

	[NonSerialized]
	private int _currentTeleportSpot;

	/// <summary>
	/// Set when a phase change is requested and cleared by ChangePhase, so further hits or deaths
	/// don't request it again.
	/// </summary>
	[NonSerialized]
	private bool _changingPhase;

	private AIController _ai;

	[NonSerialized]
	private bool _shadowShieldCasted;

	[NonSerialized]
	private bool _leechCasted;

	public GameObject spawn;

	public GameObject alternativeSpawn;

	[NonSerialized]
	private Vector3 _direction;

	[NonSerialized]
	private bool _readyToCheckAllDead;

	/// <summary>
	/// Minions still to be killed in this legion, starting at the phase's cap; reaching zero ends
	/// the phase.
	/// </summary>
	[NonSerialized]
	private int _livingSpawns;

	/// <summary>
	/// Minions spawned and alive right now, used only to throttle SpawnImpl.
	/// </summary>
	[NonSerialized]
	private int _livingSpawnsRaw;

	private NecroPhase _phase = NecroPhase.Phase1;

	[NonSerialized]
	private int _nextPhase = 1;

	[NonSerialized]
	private bool _teleporting;

	[NonSerialized]
	private Coroutine _undeadLegionCoroutine;

	[NonSerialized]
	private FX _teleportingFx;

	[NonSerialized]
	private FX[] _zombieSpawnersFxs;

	[NonSerialized]
	private bool _canUpdateTeleport = true;

	/// <summary>
	/// Incremented by each DoTeleport; a running glide or its watchdog compares its own copy to
	/// tell whether a newer teleport replaced it.
	/// </summary>
	[NonSerialized]
	private int _teleportId;

	/// <summary>
	/// Helper names used for the legion spawner FX and as random minion spawn points.
	/// </summary>
	[NonSerialized]
	public string[] spawnPlaces = new string[4] { "bf_teleport_A", "bf_teleport_B", "bf_teleport_C", "bf_teleport_D" };

	public void Update()
	{
		if (m_actor && m_actor.isDead)
		{
			return;
		}
		// The teleport countdown runs only in phases 1, 3 and 5, and only while no phase change is
		// pending; CastTeleport re-arms it.
		if (_phase != NecroPhase.Phase4 && _phase != NecroPhase.Phase2 && _canUpdateTeleport && _teleportCooldownTimer > 0f && _phaseTimer <= 0f)
		{
			_teleportCooldownTimer -= Time.deltaTime;
			if (_teleportCooldownTimer <= 0f)
			{
				_teleportCooldownTimer = 0f;
				CastTeleport();
			}
		}
		// DoTeleport turns the nav agent off while gliding, so it is restored here outside the
		// minion phases once no teleport is running.
		if (_phase != NecroPhase.Phase2 && _phase != NecroPhase.Phase4 && !m_actor.agent.enabled && !_teleporting)
		{
			m_actor.agent.enabled = true;
		}
		if (_phaseTimer > 0f)
		{
			_phaseTimer -= Time.deltaTime;
			if (_phaseTimer <= 0f)
			{
				// A deferred change armed by SetPhaseTimer takes effect here, reading the target
				// phase from _nextPhase.
				ChangePhase((NecroPhase)_nextPhase);
			}
		}
	}

	/// <summary>
	/// Called by OnSpawnDeath when the legion countdown reaches zero; ends minion phase 2 or 4 by
	/// requesting the next boss phase, and does nothing in other phases.
	/// </summary>
	public void OnAllSpawnsDeath()
	{
		switch (_phase)
		{
		case NecroPhase.Phase2:
			if (!_changingPhase)
			{
				_changingPhase = true;
				SetPhaseTimer(NecroPhase.Phase3);
			}
			break;
		case NecroPhase.Phase4:
			if (!_changingPhase)
			{
				_changingPhase = true;
				SetPhaseTimer(NecroPhase.Phase5);
			}
			break;
		}
	}

	public override void OnEnable()
	{
		base.OnEnable();
		if (_ai == null)
		{
			// Later methods use _ai without a null check.
			_ai = m_actor as AIController;
		}
	}

	public override void OnInteract()
	{
	}

	/// <summary>
	/// Phase1 requests Phase2 at 2% life or less. In Phase3 a flag is set at 30% and Phase4 is
	/// requested at 2% only once the flag is set. Both checks run on the same hit, so one hit from
	/// 40% to 1% sets the flag and requests Phase4 together. Phase5 casts Leech once at 45%.
	/// </summary>
	public override void OnHit(float damage)
	{
		switch (_phase)
		{
		case NecroPhase.Phase1:
			if ((double)m_actor.lifePercent <= 0.02 && !_changingPhase)
			{
				_changingPhase = true;
				SetPhaseTimer(NecroPhase.Phase2);
			}
			break;
		case NecroPhase.Phase3:
			if (m_actor.lifePercent <= 0.3f && !_shadowShieldCasted)
			{
				_shadowShieldCasted = true;
			}
			if ((double)m_actor.lifePercent <= 0.02 && !_changingPhase && _shadowShieldCasted)
			{
				_changingPhase = true;
				SetPhaseTimer(NecroPhase.Phase4);
			}
			break;
		case NecroPhase.Phase5:
			if ((double)m_actor.lifePercent <= 0.45 && !_leechCasted)
			{
				_leechCasted = true;
				CastLeech();
			}
			break;
		}
	}

	/// <summary>
	/// Draws a 0.5 s trail from the boss's ItemA2 marker to the player's body center, heals the
	/// boss by 2000 and deals 350 to the player.
	/// </summary>
	private void CastLeech()
	{
		GameObject obj = Object.Instantiate(leechLineSpt, m_actor.GetBodyMarker(Actor.BodyMarker.ItemA2).position, Quaternion.identity);
		SimpleParticleTrail component = obj.GetComponent<SimpleParticleTrail>();
		component.target = Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
		component.duration = 0.5f;
		component.FadeInTrails();
		m_actor.OnHeal(2000f);
		DamageConfig damageConfig = new DamageConfig();
		damageConfig.canBeBlocked = false;
		damageConfig.damageType = RPGActor.DamageType.Physical;
		damageConfig.elementType = RPGActor.ElementType.Dark;
		Game.player.DealDamage(350f, m_actor.gameObject, null);
	}

	public override void OnDeath()
	{
		// State 13 is what dlc_necropolis_mapscript.Start checks (13 or higher) to reopen the
		// return portal on later visits.
		Script.quest.setQuestFinished("necrophage_curse_4_201", 13);
		Script.actor.fadeOut("dlc_necromancer_enemy", 1f);
		Game.Instance.mapScript.DLCnecroRemoveCurse();
		Script.camera.set_shake_enabled(true);
		Game.DoCoroutine(Possess());
	}

	/// <summary>
	/// Arms the first teleport 9 s out and marks spot 1 (bf_teleport_B) as current, so the first
	/// random teleport goes elsewhere. Puts all skills on cooldown and enters Phase1 at once,
	/// bypassing the phase timer.
	/// </summary>
	public void StartBossfight()
	{
		_teleporting = false;
		_teleportCooldownTimer = 9f;
		CurrentTeleportSpotIndex = 1;
		_ai.TriggerCooldownForAllSkills();
		ChangePhase(NecroPhase.Phase1);
	}

	private void CastTeleport()
	{
		_teleportCooldownTimer = RandomTeleportCD;
		Script.actor.cast(m_actor as PawnController, "necromancer_teleport");
	}

	/// <summary>
	/// Starts the 0.5 s delay only if none is running. A second request before it expires replaces
	/// the target without extending the delay. Spells stay off until ChangePhase turns them back
	/// on.
	/// </summary>
	public void SetPhaseTimer(NecroPhase newPhase)
	{
		_nextPhase = (int)newPhase;
		if (_phaseTimer <= 0f)
		{
			_phaseTimer = 0.5f;
		}
		_ai.canCastSpells = false;
	}

	/// <summary>
	/// Clears the pending flag, re-enables spells and heals the boss, then sets targeting, skill
	/// set, immunity and visuals for the new phase. minimumLifePercent is 0.01 in phases 1–4 and 0
	/// only in Phase5.
	/// </summary>
	public void ChangePhase(NecroPhase newPhase)
	{
		_phase = newPhase;
		_changingPhase = false;
		_ai.canCastSpells = true;
		_ai.Heal();
		switch (newPhase)
		{
		case NecroPhase.Phase1:
			Script.actor.makeTargettable(_ai, true);
			Script.actor.makeAttackable(_ai, true);
			_ai.ChangeSkillSet(RPGActor.SkillSet.Set1);
			m_actor.minimumLifePercent = 0.01f;
			_ai.ActivateVisualEffect(VisualEffectType.Ghost, false, false);
			EndZombieSpawnFxs();
			break;
		case NecroPhase.Phase2:
			Script.actor.makeTargettable(_ai, false);
			Script.actor.makeAttackable(_ai, false);
			MakeManualTargettable(false);
			_ai.ChangeSkillSet(RPGActor.SkillSet.Set2);
			_ai.SetCooldown("necromancer_enemy_haunting_ghost", 1f);
			m_actor.minimumLifePercent = 0.01f;
			// An explicit point skips NecroTeleportEvent's guards, so this glide starts even
			// though teleports are locked on the next line.
			NecroTeleportEvent("bf_teleport_B1");
			_canUpdateTeleport = false;
			_teleportCooldownTimer = 0f;
			Script.actor.addImunity("dlc_necromancer_enemy", Actor.ImmunityType.Damage);
			_ai.ActivateVisualEffect(VisualEffectType.Ghost, true, true);
			Script.actor.cast(_ai, "necromancer_enemy_undead_legion_phase_2");
			// _phase is already Phase2 here, which CastUndeadLegion and SpawnImpl read to choose
			// the 15-minion cap.
			CastUndeadLegion();
			break;
		case NecroPhase.Phase3:
			Script.actor.makeTargettable(_ai, true);
			Script.actor.makeAttackable(_ai, true);
			MakeManualTargettable(true);
			_ai.ChangeSkillSet(RPGActor.SkillSet.Set3);
			// Must be set before the parameterless NecroTeleportEvent call, which returns early
			// while it is false.
			_canUpdateTeleport = true;
			_teleportCooldownTimer = RandomTeleportCD;
			NecroTeleportEvent();
			_teleportCooldownTimer = RandomTeleportCD;
			m_actor.minimumLifePercent = 0.01f;
			Script.actor.removeImunity("dlc_necromancer_enemy", Actor.ImmunityType.Damage);
			_ai.ActivateVisualEffect(VisualEffectType.Ghost, false, false);
			EndZombieSpawnFxs();
			break;
		case NecroPhase.Phase4:
			Script.actor.makeTargettable(_ai, false);
			Script.actor.makeAttackable(_ai, false);
			MakeManualTargettable(false);
			_ai.ChangeSkillSet(RPGActor.SkillSet.Set4);
			_ai.SetCooldown("necromancer_enemy_haunting_ghost", 1f);
			// DoTeleport adds damage immunity and never removes it in Phases 2 and 4, so this move
			// also leaves the boss immune for the legion.
			NecroTeleportEvent("bf_teleport_B1");
			_canUpdateTeleport = false;
			_teleportCooldownTimer = 0f;
			m_actor.minimumLifePercent = 0.01f;
			_ai.ActivateVisualEffect(VisualEffectType.Ghost, true, true);
			Script.actor.cast(_ai, "necromancer_enemy_undead_legion_phase_4");
			CastUndeadLegion();
			break;
		case NecroPhase.Phase5:
			Script.actor.makeTargettable(_ai, true);
			Script.actor.makeAttackable(_ai, true);
			MakeManualTargettable(true);
			_ai.ChangeSkillSet(RPGActor.SkillSet.Set5);
			_canUpdateTeleport = true;
			_teleportCooldownTimer = RandomTeleportCD;
			NecroTeleportEvent();
			_teleportCooldownTimer = RandomTeleportCD;
			m_actor.minimumLifePercent = 0f;
			_ai.ActivateVisualEffect(VisualEffectType.Ghost, false, false);
			EndZombieSpawnFxs();
			break;
		}
	}

	/// <summary>
	/// Picks a point other than the current one. The loop compares the old index with the newly
	/// stored Random.Range(0, 4) result (0–3) and repeats while they match. Example: with current
	/// spot 1, a roll of 1 repeats, and a roll of 3 yields bf_teleport_D.
	/// </summary>
	private string RandomTeleportHelper
	{
		get
		{
			string result = string.Empty;
			while (CurrentTeleportSpotIndex == (CurrentTeleportSpotIndex = Random.Range(0, 4)))
			{
			}
			switch (CurrentTeleportSpotIndex)
			{
			case 0:
				result = "bf_teleport_A";
				break;
			case 1:
				result = "bf_teleport_B";
				break;
			case 2:
				result = "bf_teleport_C";
				break;
			case 3:
				result = "bf_teleport_D";
				break;
			}
			return result;
		}
	}

	private void NecroTeleportEvent(string customPoint = "")
	{
		// A random teleport is skipped while teleports are locked or one is already gliding. An
		// explicit point always starts a new DoTeleport, which supersedes any running one through
		// _teleportId.
		if (string.IsNullOrEmpty(customPoint))
		{
			if (!_canUpdateTeleport)
			{
				return;
			}
			if (_teleporting)
			{
				return;
			}
			Game.DoCoroutine(DoTeleport(RandomTeleportHelper));
		}
		else
		{
			Game.DoCoroutine(DoTeleport(customPoint));
		}
	}

	/// <summary>
	/// Watchdog for DoTeleport. After 5 s, if the same teleport is still in progress, it runs the
	/// arrival steps itself and pins the boss to the target point. This keeps a glide that never
	/// arrives from leaving the boss untargetable and immune.
	/// </summary>
	private IEnumerator SafeCheckTeleport(Helper teleportDestinationHelper, string teleportPoint)
	{
		int teleportId = _teleportId;
		yield return new WaitForSeconds(5f);
		if (_teleporting && teleportId == _teleportId)
		{
			_ai.targettable = true;
			_ai.canTurn = true;
			m_actor.agent.enabled = true;
			Script.actor.pinTo(m_actor.uniqueName, teleportPoint, true);
			if (_phase != NecroPhase.Phase2 && _phase != NecroPhase.Phase4)
			{
				_ai.ActivateVisualEffect(VisualEffectType.Ghost, false, false);
			}
			_ai.SetMaterialFloat(Actor.Uniforms._PawnFactor, 1f, true, null);
			if (_phase != NecroPhase.Phase2 && _phase != NecroPhase.Phase4 && (!_ai.hasShield || (_ai.hasShield && (_ai.shield <= 0.001f || Game.isDreamworld))))
			{
				Script.actor.removeImunity("dlc_necromancer_enemy", Actor.ImmunityType.Damage);
			}
			m_actor.canCastSpells = true;
			m_actor.canAttack = true;
			_ai.LookAt(Game.player.transform.position);
			_teleporting = false;
		}
	}

	/// <summary>
	/// Claims a new _teleportId and makes the boss a half-visible, immune, untargetable ghost that
	/// cannot act. It then disables the nav agent and moves the boss toward the helper frame by
	/// frame.
	/// </summary>
	private IEnumerator DoTeleport(string teleportPoint)
	{
		Helper teleportDestinationHelper = Script.getHelper(teleportPoint);
		int teleportId = ++_teleportId;
		Game.DoCoroutine(SafeCheckTeleport(teleportDestinationHelper, teleportPoint));
		_teleporting = true;
		m_actor.canAttack = false;
		m_actor.canCastSpells = false;
		_ai.ActivateVisualEffect(VisualEffectType.Ghost, true, true);
		_ai.SetMaterialFloat(Actor.Uniforms._PawnFactor, 0.5f, true, null);
		Script.actor.addImunity("dlc_necromancer_enemy", Actor.ImmunityType.Damage);
		_ai.canTurn = false;
		_ai.LookAt(teleportDestinationHelper.transform.position);
		// Spawned once as a child of the boss, then re-spawned and faded in on later teleports.
		if (_teleportingFx == null)
		{
			_teleportingFx = FX.Spawn(teleportingFx, base.transform, true, true).GetComponent<FX>();
		}
		else
		{
			_teleportingFx.OnSpawn();
			_teleportingFx.FadeIn();
		}
		_ai.targettable = false;
		Script.actor.unpin(m_actor.uniqueName);
		m_actor.agent.enabled = false;
		// Moves 16 units per second along the facing and stops once the remaining distance fits
		// within one frame's step; at 60 fps that step is about 0.27 units. A newer teleport ends
		// the loop early.
		while (teleportId == _teleportId && Vector3.Distance(_ai.transform.position, teleportDestinationHelper.transform.position) > 16f * Time.deltaTime)
		{
			_ai.LookAt(teleportDestinationHelper.transform.position);
			_ai.transform.position += _ai.transform.forward * 16f * Time.deltaTime;
			yield return null;
		}
		// The watchdog already finished this teleport, or a newer teleport took over, so the
		// restore steps are skipped to avoid running them twice or for the wrong destination.
		if (!_teleporting || teleportId != _teleportId)
		{
			yield break;
		}
		if (_teleportingFx != null)
		{
			_teleportingFx.FadeOut(FX.ComponentMask.All, 3f);
		}
		_ai.targettable = true;
		_ai.canTurn = true;
		m_actor.agent.enabled = true;
		Script.actor.pinTo(m_actor.uniqueName, teleportPoint, true);
		if (_phase != NecroPhase.Phase2 && _phase != NecroPhase.Phase4)
		{
			_ai.ActivateVisualEffect(VisualEffectType.Ghost, false, false);
		}
		_ai.SetMaterialFloat(Actor.Uniforms._PawnFactor, 1f, true, null);
		// Outside the minion phases, immunity is lifted only if the boss has no shield, its shield
		// is at 0.001 or less, or the game is in the dreamworld.
		if (_phase != NecroPhase.Phase2 && _phase != NecroPhase.Phase4 && (!_ai.hasShield || (_ai.hasShield && (_ai.shield <= 0.001f || Game.isDreamworld))))
		{
			Script.actor.removeImunity("dlc_necromancer_enemy", Actor.ImmunityType.Damage);
		}
		m_actor.canCastSpells = true;
		m_actor.canAttack = true;
		_ai.LookAt(Game.player.transform.position);
		_teleporting = false;
	}

	public int CurrentTeleportSpotIndex
	{
		get
		{
			return _currentTeleportSpot;
		}
		set
		{
			_currentTeleportSpot = value;
		}
	}

	/// <summary>
	/// Float Random.Range, 10 to 15 inclusive.
	/// </summary>
	private float RandomTeleportCD => Random.Range(10f, 15f);

	/// <summary>
	/// Fades out the last legion's spawner FX over 3 s, skipping a missing array or destroyed
	/// entries.
	/// </summary>
	private void EndZombieSpawnFxs()
	{
		if (_zombieSpawnersFxs == null)
		{
			return;
		}
		for (int i = 0; i < _zombieSpawnersFxs.Length; i++)
		{
			if (!(_zombieSpawnersFxs[i] == null))
			{
				_zombieSpawnersFxs[i].FadeOut(FX.ComponentMask.All, 3f);
			}
		}
	}

	/// <summary>
	/// Adds the boss to, or removes it from, the game's enemy registry; does nothing without a Game
	/// instance.
	/// </summary>
	private void MakeManualTargettable(bool targettable)
	{
		if (Game.Instance)
		{
			if (targettable)
			{
				Game.Instance._AddEnemy(_ai);
			}
			else
			{
				Game.Instance._RemoveEnemy(_ai);
			}
		}
	}

	/// <summary>
	/// Resets the counters for the phase (15 in Phase2, 30 otherwise), spawns a spawner FX at each
	/// place, and keeps SpawnImpl's handle so OnSpawnDeath can stop it.
	/// </summary>
	private void CastUndeadLegion()
	{
		_readyToCheckAllDead = false;
		_livingSpawns = ((_phase == NecroPhase.Phase2) ? 15 : 30);
		_livingSpawnsRaw = 0;
		_zombieSpawnersFxs = new FX[spawnPlaces.Length];
		for (int i = 0; i < spawnPlaces.Length; i++)
		{
			Vector3 position = Script.getHelper(spawnPlaces[i]).transform.position;
			_zombieSpawnersFxs[i] = FX.Spawn(zombieSpawnFx, position, Quaternion.identity).GetComponent<FX>();
		}
		_undeadLegionCoroutine = Game.DoCoroutine(SpawnImpl());
	}

	/// <summary>
	/// Groups of three, 0.2 s apart, with 6 s between groups. The outer loop runs as many times as
	/// the cap, so once spawned reaches the cap the remaining passes only wait before
	/// _readyToCheckAllDead is set.
	/// </summary>
	private IEnumerator SpawnImpl()
	{
		int maxSpawnsThisPhase = ((_phase == NecroPhase.Phase2) ? 15 : 30);
		int spawned = 0;
		for(int i = 0; i < maxSpawnsThisPhase; i++)
		{
			for (int j = 0; j < 3; j++)
			{
				if (spawned >= maxSpawnsThisPhase)
				{
					continue;
				}
				Vector3 dir = ((Game.player == null) ? m_actor.transform.forward : (Game.player.transform.position - m_actor.transform.position));
				int randTIndex = Random.Range(0, spawnPlaces.Length);
				Helper h = Script.getHelper(spawnPlaces[randTIndex]);
				Vector3 pos = h.transform.position;
				GameObject _spawn = spawn;
				// In Phase4 each minion has a 15-in-100 chance to use the alternative prefab, if
				// one is assigned.
				if (_phase == NecroPhase.Phase4 && alternativeSpawn && Random.Range(0f, 100f) < 15f)
				{
					_spawn = alternativeSpawn;
				}
				Actor a = Game.Spawn(_spawn, pos, dir);
				a.level = m_actor.level;
				// Removing before adding leaves a single subscription.
				a.onDeathDelegateSource -= OnSpawnDeath;
				a.onDeathDelegateSource += OnSpawnDeath;
				AIController ai = a as AIController;
				if (ai)
				{
					ai.chaseDistance = 50f;
					ai.chaseFollowRadius = 50f;
					ai.life = ai.maximumLife;
				}
				spawned++;
				_livingSpawnsRaw++;
				// With gamepad lock-on active, the third minion of the first group becomes the
				// locked target.
				if (i == 0 && j == 2 && GamepadManualTargeting.Instance && GamepadManualTargeting.Instance.IsLockingActive)
				{
					GamepadManualTargeting.Instance.SetTarget(a);
				}
				yield return new WaitForSeconds(0.2f);
				// Spawning waits, checking every frame, while more than six minions are alive.
				while (_livingSpawnsRaw > 6)
				{
					yield return new WaitForEndOfFrame();
				}
			}
			yield return new WaitForSeconds(6f);
		}
		_readyToCheckAllDead = true;
	}

	/// <summary>
	/// Unsubscribes and decrements both counters. At zero the phase ends, and SpawnImpl is stopped
	/// if it hasn't finished; in Phase2 this is the 15th death.
	/// </summary>
	private void OnSpawnDeath(Actor a)
	{
		a.onDeathDelegateSource -= OnSpawnDeath;
		_livingSpawns--;
		_livingSpawnsRaw--;
		if (_livingSpawns <= 0)
		{
			OnAllSpawnsDeath();
			if (!_readyToCheckAllDead && _undeadLegionCoroutine != null)
			{
				Game.DoStopCoroutine(_undeadLegionCoroutine);
			}
		}
	}

	/// <summary>
	/// Post-death cutscene. It locks controls, skipping and menus, moves the player's soul and
	/// camera, spawns the necromancer soul, and plays the soul-eating animation and projectile. It
	/// then restores the player, opens the return portal, increments puppet_counter, re-enables
	/// controls and autosaves.
	/// </summary>
	public IEnumerator Possess()
	{
		yield return new WaitForSeconds(1f);
		MusicPlayer.Play("common");
		ScriptShadows.disable_cutscene_skip();
		ScriptShadows.disable_controls();
		GuiMain.Instance.disableMenuOpening = true;
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0f, 1f);
		Script.fx.spawnFX("fx_boss_death_spawner", "player_soul_helper");
		MusicPlayer.Play("common");
		yield return new WaitForSeconds(1.1f);
		ScriptShadows.teleport_player("player_soul_helper");
		ScriptShadows.player_look_at("necro_soul_helper");
		if (!ScriptShadows.is_dreamworld())
		{
			// Outside the dreamworld the player is first switched to spirit form.
			ScriptShadows.switch_to_player("spirit", true);
		}
		Script.camera.cameraFollow("soulprojectile_helper");
		ScriptShadows.player_look_at("necro_soul_helper");
		Script.gui.enableGui(false);
		Script.actor.enableActor(false, m_actor.uniqueName);
		Script.actor.spawner.spawn("necro_soul_helper", "necro_soul_spawner", "necro_soul", 0);
		yield return new WaitForSeconds(0.5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0f, 1f);
		yield return new WaitForSeconds(1.2f);
		// special_index is 1 for 0.1 s to start the animation, then reset to 0.
		Game.player.animator.SetInteger("special_index", 1);
		Game.player.SetAnimatorFloat("special_speed_mult", 0.55f);
		yield return new WaitForSeconds(0.1f);
		Game.player.animator.SetInteger("special_index", 0);
		yield return new WaitForSeconds(0.4f);
		Game.player.animator.SetInteger("special_index", 0);
		Script.fx.spawnFX("fx_soul_eat_spawner", "necro_soul_helper");
		Script.actor.fadeOut("necro_soul", 1f);
		yield return new WaitForSeconds(0.9f);
		// The cast expects the active map script to be dlc_necropolis_mapscript.
		Projectile proj = Script.fx.spawnFollowingProjectileFromHelper((Game.Instance.mapScript as dlc_necropolis_mapscript).soulEatProjectile, "soulprojectile_helper", "soul_projectile_tohelper", 4f);
		Script.camera._cameraFollow(proj.gameObject);
		Game.player.animator.SetInteger("special_index", 0);
		yield return new WaitForSeconds(5.5f);
		GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0.5f, 1f);
		yield return new WaitForSeconds(1.3f);
		Script.actor.enableActor(false, "necro_soul");
		ScriptShadows.enable_player("necromancer_meta", false);
		ScriptShadows.heal_player("necromancer_meta");
		GameAnalytics.OnDlcContentUnlocked("necromancer");
		int questHelperState = Script.quest.getQuestHelperState("puppet_counter");
		Script.quest.setQuestHelperState("puppet_counter", questHelperState + 1);
		ScriptShadows.disable_controls();
		Script.camera.cameraFollowPlayerInstantly();
		ScriptShadows.switch_to_live_real();
		Script.gui.enableGui(true);
		Script.fx.spawnFX("fx_portal_init_spawner", "dlc_necro_back_portal_helper");
		Game.Instance.mapScript.DLCnecroRemoveCurse();
		yield return new WaitForSeconds(0.3f);
		Script.fx.spawnFX("fx_portal_spawner", "dlc_necro_back_portal_helper");
		Script.actor.enableActor(true, "dlc_necro_travelpoint_puzzle_back_portal");
		yield return new WaitForSeconds(1.2f);
		ScriptShadows.enable_cutscene_skip();
		ScriptShadows.enable_controls();
		GuiMain.Instance.disableMenuOpening = false;
		Game.Instance.mapScript.DLCnecroRemoveCurse();
		Script.soul_acquired(204335);
		ScriptShadows.enable_save();
		ScriptShadows.autosave(false);
	}
}
