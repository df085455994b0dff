/*
 * Runs a boss phase in which Krenze marks a spot and Carissa must stand within range of it when
 * the charge ends, counting up to four successes. Update does nothing unless the "main1" helper
 * state is 6. It then switches between an incantation phase, driven by _phaseTimer, and a pursuit
 * phase in which Carissa targets Krenze. _OnDamageAttempt is what starts a phase, and a player hit
 * also turns Carissa on the player for a short window. Each success is written into quest state,
 * and the fourth starts the next dialogue.
 */
using UnityEngine;
using System;

public class ch1_h_carissa_proxy : MonoBehaviour
{
	[Serializable]
	private class IncantationSkill
	{
		public int currentIncantationProgress;
		public float currentTimer;
		public Vector3 position;
	}

	
	public FX krenzeShield;
	public FX incantationFx;
	public FX incantationTickFx;
	private FX m_incantationCatchingFX;
	private SimpleParticleTrail m_sptCharge;
	public NavMeshExtension.NavMeshObject area;
	public FX krenzeCharge;
	public float incantationSkillDuration = 2;
	public float incantationSkillRange = 2;
	public float incantationTimerInterval = 3;
	public RPGEffect catchEffect;
	public RPGEffect[] rageEffects;

	private float _timer;
	/// <summary>
	/// Time left in the current incantation phase; while it is above zero, Update telegraphs,
	/// charges and resolves incantations.
	/// </summary>
	private float _phaseTimer;
	private int m_incantationProgress;
	/// <summary>
	/// Seconds after the incantation phase ends before Carissa switches from the player back to
	/// Krenze.
	/// </summary>
	private const float KrenzeCastWindow = 0.5f;
	private const float CarissaCastCooldown = 6;
	private float m_incantationTimer;
	private IncantationSkill m_currentIncantationSkill;
	private RandomGenerator m_randomGenerator;

	void Awake()
	{
		m_randomGenerator = new RandomGenerator();
	}

	// Use this for initialization
	void Start()
	{
		if (krenzeShield)
		{
			krenzeShield.FadeOut(FX.ComponentMask.All, 3.0f);
			krenzeShield.EnableParticles(false);
		}
	}

	public void ResetCounter()
	{
		// Only clears the local count; the quest helper and counter values written on each success
		// keep their values.
		m_incantationProgress = 0;
	}

	bool _removed = false;
	AIController _carissa;
	AIController _carissaDevourer;
	Actor _krenze;

	// Update is called once per frame
	void Update()
	{

		if (Script.quest.getQuestHelperState("main1") != 6)
			return;
		if (krenzeShield && Script.quest.getQuestHelperState("dialogue_krenze_carissa") == 2 && !_removed)
		{
			_removed = true;
			krenzeShield.RemoveFromScene(true);
		}
		// After four successes the encounter logic stops for good, and nothing below it runs.
		if (m_incantationProgress > 3)
		{
			krenzeShield.EnableParticles(false);
			return;
		}

		if (m_currentIncantationSkill != null && m_sptCharge != null)
		{
			m_sptCharge.origin = Script.actor.getActor("ch1_h_krenze").GetBodyMarker(Actor.BodyMarker.ItemA1);
			m_sptCharge.target = m_currentIncantationSkill.position;
		}

		// Both timers start at zero, so no incantation appears until _OnDamageAttempt sets
		// _phaseTimer. An incantation still pending when the phase runs out is kept, and it
		// resumes charging in the next phase.
		if (_phaseTimer > 0)
		{
			_phaseTimer -= Time.deltaTime;
			// Telegraphing
			if (m_currentIncantationSkill == null)
			{
				if (m_incantationTimer < incantationTimerInterval)
				{
					m_incantationTimer += Time.deltaTime;
				}
				else
				{
					m_currentIncantationSkill = new IncantationSkill();
					m_currentIncantationSkill.currentIncantationProgress = m_incantationProgress;
					m_currentIncantationSkill.currentTimer = 0;

					// Force display of timer
					Script.gui.showTimer(incantationSkillDuration);

					// The last incantation uses a fixed point at the dialogue helper. Earlier ones
					// pick a nav-mesh point around carissa_ai's current position, raised 0.5
					// units.
					if (m_incantationProgress == 3)
					{
						m_currentIncantationSkill.position = Script.getHelper("h_carissa_dialogpoint").transform.position;
					}
					else
					{
						m_currentIncantationSkill.position = UnityUtils.GetPointOnNavMeshOrEdge(Script.actor.getActor("carissa_ai").transform.position, 1, 3, 5)
							+ new Vector3(0, 0.5f, 0);
					}

					PawnController krenzeController = Script.actor.getActor("ch1_h_krenze") as PawnController;
					Vector3 directionFromKrenze = krenzeController.transform.position - m_currentIncantationSkill.position;
					krenzeController.Face2D( Utils.DirectionTo( krenzeController.transform.position, m_currentIncantationSkill.position ) );

					if (m_sptCharge)
					{
						m_sptCharge.FadeOutTrails();
						m_sptCharge = null;
					}
					if (krenzeCharge)
					{
						m_sptCharge = FX.Spawn(
							krenzeCharge,
							Script.actor.getActor("ch1_h_krenze").GetBodyMarker(Actor.BodyMarker.ItemA1).position, Quaternion.identity).GetComponent<SimpleParticleTrail>();
						m_sptCharge.origin = Script.actor.getActor("ch1_h_krenze").GetBodyMarker(Actor.BodyMarker.ItemA1);
						m_sptCharge.target = m_currentIncantationSkill.position;
						m_sptCharge.FadeInTrails();

						// Range with int arguments excludes the upper bound, so each of the four
						// barks has an equal chance.
						switch (UnityEngine.Random.Range(0, 4))
						{
							case 0:
								Script.showBark("ch1_h_krenze", 61213, 2);
								break;
							case 1:
								Script.showBark("ch1_h_krenze", 61214, 2);
								break;
							case 2:
								Script.showBark("ch1_h_krenze", 61210, 2);
								break;
							case 3:
								Script.showBark("ch1_h_krenze", 61211, 2);
								break;
						}
					}
					if (incantationFx)
					{
						m_incantationCatchingFX = FX.Spawn(incantationFx, m_currentIncantationSkill.position, Quaternion.identity).GetComponent<FX>();
					}

					m_incantationTimer = 0;
				}
			}
			// Charging
			else if (m_currentIncantationSkill.currentTimer < incantationSkillDuration)
			{
				m_currentIncantationSkill.currentTimer += Time.deltaTime;
			}
			// Cast spell
			else
			{
				Actor carissaAI = Script.actor.getActor("carissa_ai");
				Actor carissaDevourer = Script.actor.getActor("devourer_carissa");
				// Compute distance based on the state the player is in
				Vector3 ref_position = Game.isDreamworld ? carissaDevourer.transform.position : carissaAI.transform.position;
				float distance = Vector3.Distance(ref_position, m_currentIncantationSkill.position);
				if (distance <= incantationSkillRange
				)
				{
					m_incantationProgress++;
					Script.quest.setQuestHelperState("ch1_h_carrisa_incant_progress", m_incantationProgress);
					Script.quest.setQuestCounter("main1_6", 2, m_incantationProgress, 4);

					string actor_bark = Game.isDreamworld ? ("devourer_carissa") : ("carissa_ai");
					// Progress 1 to 3 reads rageEffects 0 to 2, so the array needs three entries.
					// The fourth success has no bark or rage effect but still gets catchEffect.
					switch (m_incantationProgress)
					{
						case 1:
							Script.showBark(actor_bark, 15803);
							if (rageEffects[0])
								carissaAI.AddRPGEffect(rageEffects[0], Game.player.gameObject);
							break;
						case 2:
							Script.showBark(actor_bark, 18103);
							if (rageEffects[1])
								carissaAI.AddRPGEffect(rageEffects[1], Game.player.gameObject);
							break;
						case 3:
							Script.showBark(actor_bark, 15804);
							if (rageEffects[2])
								carissaAI.AddRPGEffect(rageEffects[2], Game.player.gameObject);
							break;
					}

					if (catchEffect)
						carissaAI.AddRPGEffect(catchEffect, Game.player.gameObject);

					if (incantationTickFx)
					{
						FX.Spawn(incantationTickFx, m_currentIncantationSkill.position, Quaternion.identity);
					}
				}
				// The incantation is cleared whether or not Carissa was in range, so a miss just
				// uses up the attempt.
				m_currentIncantationSkill = null;
				m_sptCharge.FadeOutTrails();
				m_sptCharge = null;

				// Progress now exceeds 3, so the next Update returns at the early check.
				if (m_incantationProgress == 4)
				{
					dialogue_krenze_start4.Start_2();
				}
			}
		}
		else
		{
			// Trace after a player hit: _phaseTimer is 6 and _timer is 0.5. The phase counts down
			// first, then _timer runs out, and Carissa is set to the npc mask and aimed at Krenze.
			// A new 6-second phase then starts.
			if (_timer > 0)
			{
				_timer -= Time.deltaTime;

				if (_timer <= 0)
				{
					krenzeShield.EnableParticles(true);

					if (_krenze == null)
						_krenze = Script.actor.getActor("ch1_h_krenze");
					Script.actor.setAttackMask("carissa_ai", 1 << LayerMask.NameToLayer("npc"));
					Script.actor.setAttackMask("devourer_carissa", 1 << LayerMask.NameToLayer("npc"));
					if (!_carissa)
						_carissa = Script.actor.getActor("carissa_ai").GetComponent<AIController>();
					_carissa._SetTarget(_krenze, true);

					if (!_carissaDevourer)
						_carissaDevourer = Script.actor.getActor("devourer_carissa").GetComponent<AIController>();
					_carissaDevourer._SetTarget(_krenze, true);

					Script.actor.actorLookatActor("carissa_ai", "ch1_h_krenze");
					Script.actor.actorLookatActor("devourer_carissa", "ch1_h_krenze");
					_phaseTimer = CarissaCastCooldown;
				}
			}
			else
			{
				if (_carissa == null)
					_carissa = Script.actor.getActor("carissa_ai").GetComponent<AIController>();
				if (_carissaDevourer == null)
					_carissaDevourer = Script.actor.getActor("devourer_carissa").GetComponent<AIController>();
				if (_krenze == null)
					_krenze = Script.actor.getActor("ch1_h_krenze");
				if (_carissa && _carissaDevourer)
				{
					if (Game.isDreamworld)
						_carissaDevourer.SetTarget(_krenze, true);
					else
						_carissa.SetTarget(_krenze, true);

				}
			}
		}

		if (krenzeShield && !krenzeShield.gameObject.activeSelf)
			krenzeShield.gameObject.SetActive(true);
	}

	public void _OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg)
	{
		PawnController controller = source as PawnController;
		// Every damage attempt restarts a full incantation phase, whoever dealt it.
		_phaseTimer = CarissaCastCooldown;
		if (damager == Game.player.gameObject)
		{
			// Only player damage arms the pursuit window: the shield particles go off, both
			// Carissa forms switch to the player layer mask, and the source actor retargets the
			// player.
			_timer = KrenzeCastWindow;
			krenzeShield.EnableParticles(false);
			Script.actor.setAttackMask("carissa_ai", 1 << LayerMask.NameToLayer("player"));
			Script.actor.setAttackMask("devourer_carissa", 1 << LayerMask.NameToLayer("player"));
			controller.GetComponent<AIController>()._SetTarget(Game.player, true);
			Script.actor.actorLookatPlayer(source.name);

		}
	}
}
