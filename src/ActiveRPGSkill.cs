/*
 * Abstract base for skills that are actively cast. Cast runs the base cast, can push nearby
 * rigidbodies with an impulse and stop the caster, then starts a coroutine that spawns delayed
 * copies of the skill via PrepareChainedSkill. RemoveFromScene is held back until that coroutine
 * has spawned every copy. CanCast adds cast-condition checks for player casters, while the
 * ally/enemy helpers choose a list by the caster's side and apply or test effects. The 16-slot
 * m_colliderHits buffer is shared by ApplyPhysics and ApplyEffects, so each query overwrites the
 * previous results.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public abstract class ActiveRPGSkill : RPGSkill {
	
	/// <summary>
	/// Checked in CanCast for player casters and per actor in CheckAlly. None adds no restriction.
	/// PlayerCloseby is only handled in CheckAlly.
	/// </summary>
	public enum CastCondition {
		None,
		OutOfMeleeRange,
		InMeleeRange,
		HalfHealth,
		LowHealth,
		CanMove,
		PlayerCloseby,
		LimitedSummonsCount
	}
	
	public enum CastSequence {
		Axe_01,
		Axe_02,
		Axe_03,
		Axe_04,
		Hammer_01,
		Hammer_02,
		Hammer_03,
		Hammer_04,
		Talisman_01,
		Talisman_02,
		Talisman_03,
		Talisman_04,
		Talisman_05,
		Talisman_06,
		Sword_01,
		Sword_02,
		Sword_03,
		Sword_04,
		Bow_01,
		Bow_02,
		Bow_03,
		Bow_04,
		Spear_01,
		Spear_02,
		Spear_03,
		Spear_04,
		Staff_01,
		Staff_02,
		Staff_03,
		Staff_04,
		Shield_01,
		Shield_02,
		Shield_03,
		Shield_04,
		Body_01,
		Body_02,
		Body_03,
		Body_04,
		Body_05
	}
	
	public enum HitSource {
		CasterBody,
		Projectile,
		Underneath,
		Skill,
		CasterPivot
	}

	/// <summary>
	/// Receives the repeat index before it is incremented, so the first repeat gets 0.
	/// </summary>
	public delegate Vector3 RepeatPositionDelegate(int countRepeat);

	[Header("Active settings")]
	public Vector2 castRange = new Vector2(0, 10);
	/// <summary>
	/// -1 means no cap. ApplyEffects stops once this many actors have received the effect.
	/// </summary>
	public int maxTargetsHit = -1;
	
	[Tooltip("If the skill should instacast when mouse/keyboard is used")]
	public bool instaCast;
	[Tooltip("If the skill should interrupt attack animation")]
	public bool interrupt = true;
	[Tooltip("Can the skill be interrupted by stuns/interrupts/silences?")]
	public bool interruptable = true;

	public CastSequence animation;
	public bool overrideAnimationOnAi;
	[ShowWhen("overrideAnimationOnAi")]
	public CastSequence animationAi;
	
	[Tooltip("Will cast without changing animation")]
	public bool noAnimation;
	
	[Tooltip("Will call StopMovement on caster")]
	public bool stopOnCast;
	
	[Tooltip("This skill is supporting (will be cast while the AI is in support mode - following player)")]
	public bool support;
	
	public CastCondition castCondition;
	/// <summary>
	/// Added to melee or attack range for the melee conditions. For PlayerCloseby it is the whole
	/// distance threshold between the actor and the player.
	/// </summary>
	[ShowWhen("castCondition", ShowWhenAttribute.Condition.AnyOf, new[] {(int)CastCondition.OutOfMeleeRange, (int)CastCondition.InMeleeRange, (int)CastCondition.PlayerCloseby})]
	public float minimalCastRangeBonus = 1;
	public bool ignoreCastConditionOnCaster;

	//PHYSICS
	[Header("Physics")]
	[Tooltip("Should physics be applied?")]
	public bool usePhysics;
	[ShowWhen("usePhysics")]
	public HitSource physicsHitSource;
	[Tooltip("Physical force to apply")][ShowWhen("usePhysics")]
	public float explosionForce;
	[Tooltip("Minimum radius of explosions, will use the max increase radius if applicable.")][ShowWhen("usePhysics")]
	public float explosionRadius;
	[ShowWhen("usePhysics")]
	public float explosionAngle;
	[ShowWhen("usePhysics")]
	public float upwardsModifier;

	[Tooltip("This skill will call RemoveFromScene when the parent dies")]
	public bool endOnCasterDeath;
	[Tooltip("This skill will call RemoveFromScene when a cutscene starts")]
	public bool endOnCutsceneStart;

	//REPEAT
	[Header("Repeating")]
	[Tooltip("Number of repeats.")]
	public int repeatCount;
	[Tooltip("Delay after the first cast and between subsequent repeating casts.")]
	public float repeatDelay;
	[Tooltip("Should keep transform of the caster or repeat at the same place?")]
	public bool repeatCasterPosition;
	[Tooltip("Should keep transform of the caster or repeat at the same place?")]
	public bool repeatPreviousPosition;
	[Tooltip("Should keep transform of the target or repeat at the same place?")]
	public bool repeatTargetPosition;
	
	[HideInInspector]
	public RepeatPositionDelegate repeatPositionDelegate;
	[HideInInspector]
	public bool isRepeatedSkill;
	/// <summary>
	/// Number of repeat copies spawned so far, compared with repeatCount both to keep the coroutine
	/// looping and to allow RemoveFromScene.
	/// </summary>
	protected int m_currentRepeats;
	
	protected Vector3 m_previousCastPosition;
	/// <summary>
	/// OverlapSphereNonAlloc fills at most the buffer length, so each query reports at most 16
	/// colliders.
	/// </summary>
	protected Collider[] m_colliderHits = new Collider[16];
	
	public abstract void InstantEffects(ref List<RPGEffect> list);
	
	public Collider[] colliderHits {
		get { return m_colliderHits; }
	}
	
	public virtual bool isChanneled {
		get { return false; }
	}
	
	public Vector3 previousCastPosition {
		get { return m_previousCastPosition; }
		set { m_previousCastPosition = value; }
	}
	
	public override void Update() {
		base.Update();
		// RemoveFromScene is a no-op while repeats are still pending, so these triggers only take
		// effect once all repeats have been spawned.
		if (endOnCasterDeath && m_caster && m_caster.isDead) {
			RemoveFromScene();
		} else if (endOnCutsceneStart && Script.cutscene.isCutscene) {
			RemoveFromScene();
		}
	}
	
	protected void ApplyPhysics(Transform target) {
		Vector3 point = GetHitPoint(target, physicsHitSource);
		// Trigger colliders are ignored. Only layers in the explosion mask can be pushed.
		int aAOEhits = Physics.OverlapSphereNonAlloc(point, explosionRadius, m_colliderHits, Game.Instance.explosionMask, QueryTriggerInteraction.Ignore);
		for (int hit = 0; hit < aAOEhits; hit++) {
			GameObject go = m_colliderHits[hit].gameObject;
			// An angle of 0 disables the cone. For example, 45 keeps only bodies within 45° of the
			// caster's forward direction.
			if (explosionAngle > 0) {
				Vector3 direction = go.transform.position - point;
				// The direction runs from the point to the body, so the cone is measured against
				// that vector, not body-to-point.
				float angle = Vector3.Angle(direction, m_caster.transform.forward);
				if (angle > explosionAngle) {
					continue;
				}
			}
			// A ragdoll body that belongs to an AI is pushed only while CanBumpRagdollFade allows
			// it. The bump is repeated for every matching collider of that AI.
			if (UnityUtils.IsInLayer(go.layer, 1 << LayerMask.NameToLayer("ragdoll"))) {
				AIController ai = go.GetComponentInParent<AIController>();
				if (ai) {
					if (!ai.CanBumpRagdollFade()) {
						continue;
					}
					ai.BumpRagdollFade();
				}
			}
			// Colliders that have no Rigidbody on their own GameObject are found but not pushed.
			Rigidbody r = go.GetComponent<Rigidbody>();
			if (r != null) {
				r.AddExplosionForce(explosionForce, point, explosionRadius, upwardsModifier, ForceMode.Impulse);
			}
		}
	}
	
	/// <summary>
	/// Skill falls through to the skill's own position. Underneath casts a ray down onto the ground
	/// mask, falls back to the target's position when nothing is hit, and then lowers the point by
	/// one unit. For example, ground at y=0 gives y=-1.
	/// </summary>
	protected Vector3 GetHitPoint(Transform t, HitSource hitSource) {
		Vector3 point = transform.position;
		switch (hitSource) {
			case HitSource.CasterBody: {
				point = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
				break;
			}
			case HitSource.CasterPivot: {
				point = m_caster.transform.position;
				break;
			}
			case HitSource.Projectile: {
				point = t.position;
				break;
			}
			case HitSource.Underneath: {
				RaycastHit hit; 
				if (Physics.Raycast(t.position, Vector3.down, out hit, Mathf.Infinity, Game.Instance.groundMask)) {
					point = hit.point;
				} else {
					point = t.position;
				}
				point = point + Vector3.down;
				break;
			}
		}
		return point;
	}
	
	/// <summary>
	/// Same rules as the Transform overload, except that Projectile reads the projectile's position
	/// and Underneath starts its ray from the actor's given body marker.
	/// </summary>
	protected Vector3 GetHitPoint(Actor a, Projectile p, HitSource hitSource, Actor.BodyMarker marker = Actor.BodyMarker.BodyCenter) {
		Vector3 point = transform.position;
		switch (hitSource) {
			case HitSource.CasterBody: {
				point = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
				break;
			}
			case HitSource.CasterPivot: {
				point = m_caster.transform.position;
				break;
			}
			case HitSource.Projectile: {
				point = p.transform.position;
				break;
			}
			case HitSource.Underneath: {
				Transform t = a.GetBodyMarker(marker);
				RaycastHit hit; 
				if (Physics.Raycast(t.position, Vector3.down, out hit, Mathf.Infinity, Game.Instance.groundMask)) {
					point = hit.point;
				} else {
					point = t.position;
				}
				point = point + Vector3.down;
				break;
			}
		}
		return point;
	}

	/// <summary>
	/// Defers removal while repeats remain. With repeatCount 3, calls made before the coroutine
	/// reaches 3 do nothing, and the coroutine's own final call removes the skill.
	/// </summary>
	protected override void RemoveFromScene() {
		if (m_currentRepeats >= repeatCount) {
			base.RemoveFromScene();
		}
	}
	
	/// <summary>
	/// Always reports success after the base cast, whatever the base call returned.
	/// </summary>
	public override bool Cast(Actor caster, Transform target) {
		base.Cast(caster, target);
		if (usePhysics && PlatformSettings.SpellsCanApplyPhysics) {
			ApplyPhysics(target);
		}
		if (stopOnCast) {
			caster.StopMovement();
		}
		
		// Repeat copies have repeatCount 0, so they never start a coroutine of their own.
		if (m_currentRepeats < repeatCount) {
			StartCoroutine(CastDelayed(repeatDelay));
		}
		
		return true;
	}
	
	/// <summary>
	/// Every iteration waits first. With repeatCount 2 and delay 0.5, copies are cast at 0.5 s and
	/// 1.0 s, and then the skill removes itself.
	/// </summary>
	private IEnumerator CastDelayed(float delay) {
		while (m_currentRepeats < repeatCount) {
			yield return new WaitForSeconds(delay);
			ActiveRPGSkill s = PrepareChainedSkill(this, transform) as ActiveRPGSkill;
			s.repeatCount = 0;
			s.dontUseMana = true;

			// Position priority: caster position, then the delegate, then the previous position,
			// then the target, and otherwise the original cast position.
			if (repeatCasterPosition) {
				s.transform.position = m_caster.transform.position;
			} else if (repeatPositionDelegate != null) {
				s.transform.position = repeatPositionDelegate(m_currentRepeats);
			} else if (repeatPreviousPosition) {
				s.transform.position = previousCastPosition;
			} else if (repeatTargetPosition) {
				s.transform.position = m_target.position;
			} else {
				s.transform.position = m_castPosition;
			}
			
			s.isRepeatedSkill = true;
			// Stored on the copy so it keeps the position it was placed at.
			s.previousCastPosition = s.transform.position;
			s.Cast(m_caster, m_target);
			// Incremented after the cast, which is why the delegate sees a 0-based index.
			m_currentRepeats++;
		}
		RemoveFromScene();
	}
	
	/// <summary>
	/// Only PlayerController casters get condition checks here; other casters get just the base
	/// result. With no target the distance stays infinite and both melee conditions are skipped.
	/// </summary>
	public override bool CanCast(Actor caster, GameObject target) {
		bool ret = base.CanCast(caster, target);
		
		PlayerController pc = caster as PlayerController;
		if (pc) {
			float distance = Mathf.Infinity;
			if (target != null) {
				distance = (caster.transform.position - target.transform.position).magnitude;
			}
			switch (castCondition) {
				case CastCondition.OutOfMeleeRange: {
					if (target != null && distance < pc.attackRange + minimalCastRangeBonus) {
						ret = false;
					}
					break;
				}
				case CastCondition.InMeleeRange: {
					if (target != null && distance > pc.attackRange + minimalCastRangeBonus) {
						ret = false;
					}
					break;
				}
				case CastCondition.LowHealth: {
					// Allowed only at or below 20% of maximum life. For example, with 200 maximum
					// life the skill can be cast at 40 life or less.
					if (pc.life > pc.maximumLife * 0.2f) {
						ret = false;
					}
					break;
				}
				case CastCondition.HalfHealth: {
					if (pc.life > pc.maximumLife * 0.5f) {
						ret = false;
					}
					break;
				}
				case CastCondition.CanMove: {
					if (!pc.canMove) {
						ret = false;
					}
					break;
				}
				case CastCondition.LimitedSummonsCount: {
					SummonRPGSkill srs = this as SummonRPGSkill;
					// Only applies when this skill is a SummonRPGSkill. A maximum of -1 means
					// unlimited.
					if (srs && srs.maximumSummonSkills != -1 && pc.ActiveSummonSkills.Count >= srs.maximumSummonSkills) {
						ret = false;
					}
					break;
				}
			}
		}
		
		return ret;
	}
	
	protected override bool IsInRange(float range) {
		return range < castRange.y;
	}
	
	/// <summary>
	/// Players and allies work on Game.Instance.allies, and every other caster type works on the
	/// enemies list. A null caster gives null.
	/// </summary>
	protected RPGActor CastBasedOnMask(Actor caster, float radius, bool includeCaster, RPGEffect effect, int maxAllies) {
		if (caster) {
			if (caster.type == Actor.ActorType.Player || caster.type == Actor.ActorType.Ally) {
				return CastOnAlly(caster, radius, Game.Instance.allies, includeCaster, effect, maxAllies);
			} else {
				return CastOnAlly(caster, radius, Game.Instance.enemies, includeCaster, effect, maxAllies);
			}
		}
		return null;
	}
	
	protected bool CheckBasedOnMask(Actor caster, bool includeCaster, RPGEffect effect, bool processCastConditionOnAlliescast) {
		if (caster) {
			if (caster.type == Actor.ActorType.Player || caster.type == Actor.ActorType.Ally) {
				return CheckAlly(caster, Game.Instance.allies, includeCaster, effect, processCastConditionOnAlliescast);
			} else {
				return CheckAlly(caster, Game.Instance.enemies, includeCaster, effect, processCastConditionOnAlliescast);
			}
		}
		return false;
	}
	
	/// <summary>
	/// True when the target is on the caster's side: player or ally for player and ally casters,
	/// enemy otherwise. A null caster gives false.
	/// </summary>
	protected bool ConfirmBasedOnMask(Actor caster, Actor target) {
		if (caster) {
			if (caster.type == Actor.ActorType.Player || caster.type == Actor.ActorType.Ally) {
				return target.type == Actor.ActorType.Ally || target.type == Actor.ActorType.Player;
			} else {
				return target.type == Actor.ActorType.Enemy;
			}
		}
		return false;
	}

	/// <summary>
	/// Compares squared distances against radius squared, so radius 5 is checked against 25.
	/// Returns the last actor that received the effect, or null if none did. Because the limit is
	/// checked after a hit, a maxAllies of 0 or less still lets one actor through.
	/// </summary>
	protected virtual RPGActor CastOnAlly(Actor caster, float radius, IList allies, bool includeCaster, RPGEffect effect, int maxAllies, Func<RPGActor, bool> filterFunction = null) {
		float sq = radius * radius;
		int alliesHit = 0;
		
		RPGActor actorHit = null;
		for (int i = 0; i < allies.Count; i++) {
			RPGActor a = allies[i] as RPGActor;
			if (a == null) {
				continue;
			}
			if (!includeCaster && a == caster) {
				continue;
			}
			if (filterFunction != null && !filterFunction(a)) {
				continue;
			}
			float distance = Utils.DistanceSq(caster.transform.position, a.transform.position);
			// CheckActor is evaluated for every remaining actor, including those out of range.
			bool processEffect = effect ? effect.CheckActor(a) : true;   
			if (distance <= sq && !a.isDead && processEffect) {
				if (effect) {
					a.AddRPGEffect(effect, caster.gameObject);
				}
				alliesHit++;
				actorHit = a;
				if (alliesHit >= maxAllies) {
					break;
				}
			}
		}
		return actorHit;
	}
	
	/// <summary>
	/// Returns true at the first actor that passes the cast condition and the effect check. The
	/// melee conditions only filter AIController actors, so other actors pass them.
	/// </summary>
	protected bool CheckAlly(Actor caster, IList allies, bool includeCaster, RPGEffect effect, bool processCastConditionOnAlliescast) {
		for (int i = 0; i < allies.Count; i++) {
			RPGActor a = allies[i] as RPGActor;
			if (a == null) {
				continue;
			}
			if (!includeCaster && a == caster) {
				continue;
			}
			
			AIController aic = a as AIController;
			if (processCastConditionOnAlliescast) {
				float distance = Vector3.Distance(caster.transform.position, a.transform.position);
				switch (castCondition) {
					case CastCondition.None: {
						break;
					}
					case CastCondition.OutOfMeleeRange: {
						if (aic && distance < aic.meleeRange + minimalCastRangeBonus) {
							continue;
						}
						break;
					}
					case CastCondition.InMeleeRange: {
						if (aic && distance > aic.meleeRange + minimalCastRangeBonus) {
							continue;
						}
						break;
					}
					case CastCondition.PlayerCloseby: {
						// Measured from each actor to Game.player, not to the caster.
						Vector3 diff = a.transform.position - Game.player.transform.position;
						float mag = diff.magnitude;
						if (mag > minimalCastRangeBonus) {
							continue;
						}
						break;
					}
					case CastCondition.LowHealth: {
						if (a.life > a.maximumLife * 0.2f) {
							continue;
						}
						break;
					}
					case CastCondition.HalfHealth: {
						if (a.life > a.maximumLife * 0.5f) {
							continue;
						}
						break;
					}
					case CastCondition.CanMove: {
						if (!a.canMove) {
							continue;
						}
						break;
					}
					case CastCondition.LimitedSummonsCount: {
						if (aic) {
							SummonRPGSkill srs = this as SummonRPGSkill;
							if (srs && srs.maximumSummonSkills != -1 && aic.ActiveSummonSkills.Count >= srs.maximumSummonSkills) {
								continue;
							}
						}
						break;
					}
				}
			}
			// Without an effect, any actor that passed the filters is enough.
			if (effect) {
				if (effect.CheckActor(a)) {
					return true;
				}
			} else {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Empty hook for subclasses.
	/// </summary>
	public virtual void CastEnd(bool forceRemove = false) 
	{
	}
	
	/// <summary>
	/// Applies the effect once per actor in the sphere, even when the actor has several colliders;
	/// returns how many actors got it. Actors in ignoreObjects are passed over, and each one that
	/// gets the effect is added to hitObjects.
	/// </summary>
	public int ApplyEffects(RPGEffect effect, Vector3 position, float radius, HashSet<GameObject> ignoreObjects = null, HashSet<GameObject> hitObjects = null) {
		int result = 0;
		if (effect) {
			// Stops an actor with several colliders in the sphere from being counted or affected
			// twice.
			List<Actor> checkedActors = new List<Actor>();
			// The query uses the attack mask for the caster's side and keeps the default handling
			// of triggers.
			int aAOEhits = Physics.OverlapSphereNonAlloc(position, radius, m_colliderHits, AttackMask(m_caster));
			for (int hit = 0; hit < aAOEhits; hit++) {
				Collider c = m_colliderHits[hit];
				if (c.gameObject) {
					Actor a = c.gameObject.GetComponentInParent<Actor>();
					if (a) {
						if (!checkedActors.Contains(a)) {
							checkedActors.Add(a);
						} else {
							continue;
						}
						if (ignoreObjects != null && ignoreObjects.Contains(a.gameObject)) {
							continue;
						}
						a.AddRPGEffect(effect, m_caster ? m_caster.gameObject : null);
						if (hitObjects != null) {
							hitObjects.Add(a.gameObject);
						}
						result++;
						// Counts only actors that actually received the effect, so ignored and
						// duplicate actors do not use up the cap.
						if (maxTargetsHit != -1 && result == maxTargetsHit) {                
							break;
						}
					}
				}
			}
		}
		return result;
	}
	
	/// <summary>
	/// Shorthand for ApplyEffects without the ignore and hit sets.
	/// </summary>
	public int _ApplyEffects(RPGEffect effect, Vector3 position, float radius) {
		return ApplyEffects(effect, position, radius);
	}
	
	public Actor caster {
		get { return m_caster; }
	}
	
}
