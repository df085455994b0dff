/*
 * Keeps a skill alive for skillDuration seconds and, every skillInterval seconds, drops a batch of
 * projectiles or child skills at random points around the target or the caster. Cast sets the
 * interval timer to the interval, so the first batch fires on the next Update. Projectile hits
 * apply the area effect at the impact point. m_Projectiles tracks the spawned projectiles so
 * RemoveFromScene can unhook them.
 */
using Lean;
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("LorvoZa/RPG/Skills/Cast Around RPG Skill")]
public sealed class CastAroundRPGSkill : CastOnTargetRPGSkill
{
	public enum CastAroundType
	{
		Projectile,
		Skill
	}

	[Header("Cast Around")]

	public CastAroundType castAroundType;
	[ShowWhen("castAroundType", ShowWhenAttribute.Condition.Equals, 0)]
	public Projectile explosionProjectile;
	[ShowWhen("castAroundType", ShowWhenAttribute.Condition.Equals, 1)]
	public RPGSkill explosionSkill;
	public float skillDuration = 5f;
	public int skillBatchMin = 1;
	public int skillBatchMax = 1;
	public float skillInterval = 1f;
	public Vector2 skillRadius;
	public bool precise;
		[ShowWhen("precise")] public float preciseChance = 30f;

	float			m_skillDurationTimer = 0;
	float			m_skillIntervalTimer = 0;
	HashSet<Projectile> m_Projectiles = new HashSet<Projectile>();

	// Use this for initialization
	public override void Start()
	{
		base.Start();
		LeanPool.Preload(explosionProjectile, 8);
	}

	// Update is called once per frame
	public override void Update()
	{
		base.Update();
		m_skillDurationTimer += Time.deltaTime;
		m_skillIntervalTimer += Time.deltaTime;
		// The duration check comes first, so no batch spawns on the update that ends the skill.
		if (m_skillDurationTimer >= skillDuration)
		{
			RemoveFromScene();
		}
		else if(m_skillIntervalTimer >= skillInterval)
		{
			m_skillIntervalTimer = 0;
			// The cast centers on the caster unless useCasterTarget is set and a target exists.
			// The null check on target_ also falls back to the caster.
			var _target = (useCasterTarget ? (m_target != null ? m_target.transform : m_caster.transform) :
                  m_caster.transform);
			var target_ = _target == null ? m_caster.transform : _target;
			var batchAmount = randomGenerator.Range(skillBatchMin, skillBatchMax);
			for (int i = 0; i < batchAmount; i++)
			{
				Vector3 _skillPosition = target_.position;
				// Each point lies in a random horizontal direction, at a distance drawn between
				// skillRadius.x and skillRadius.y.
				_skillPosition += Quaternion.AngleAxis(randomGenerator.Range(0f, 360f), Vector3.up) * Vector3.left * randomGenerator.Range(skillRadius.x, skillRadius.y);
				// With precise set, the point worked out above is replaced. A roll at or under
				// preciseChance out of 100 places it exactly on the target. Any other roll places
				// it at a random offset around the caster instead.
				if (precise)
				{
					float v = UnityEngine.Random.Range(0.0f, 100.0f);
					if (v <= preciseChance)
					{
						_skillPosition = target_.position;
					}
					else
					{
						_skillPosition = m_caster.transform.position + Quaternion.AngleAxis(randomGenerator.Range(0f, 360f), Vector3.up) * Vector3.left * randomGenerator.Range(skillRadius.x, skillRadius.y);
					}
				}
				if (castAroundType == CastAroundType.Projectile && explosionProjectile)
				{
					SpawnProjectile(_skillPosition);
				}
				else if (castAroundType == CastAroundType.Skill && explosionSkill)
				{
					CastAroundSkill(_skillPosition);
				}
			}
		}
	}

	public override bool Cast(Actor caster, Transform target)
	{
		// m_doApplyEffects is cleared before the base cast, and the chained skill goes off before
		// the base cast can fail.
		m_doApplyEffects = false;

		if (onCastChainedSkill)
		{
			CastChainedSkill(onCastChainedSkill, ignoreTarget ? null : m_mainTarget, caster);
		}

		if (!base.Cast(caster, target))
			return false;
		m_skillIntervalTimer = skillInterval;

		return true;
	}

	/// <summary>
	/// Only plays the cast FX at m_skillPosition. It applies nothing and does not remove the skill,
	/// so the duration timer in Update decides when the skill ends.
	/// </summary>
	protected override void ApplyEffectsAndRemove()
	{
		FXOnCast(m_skillPosition);
	}

	protected override void RemoveFromScene()
	{
		foreach (var proj in m_Projectiles)
		{
			proj.hitDelegate -= OnHit;
			proj.finishedDelegate -= OnProjectileFinished;
		}
		m_Projectiles.Clear();
		base.RemoveFromScene();
	}

	protected override void OnHit(Projectile p, GameObject go)
	{
		base.OnHit(p, go);

		// The effect is applied around the projectile's position when the hit happens, not around
		// the object that was hit.
		ApplyEffects(effect, p.transform.position, radius);
	}

	void OnProjectileFinished(Projectile p)
	{
		m_Projectiles.Remove(p);
	}

	void SpawnProjectile(Vector3 position)
	{
		var go = LeanPool.Spawn(explosionProjectile.gameObject, position, Quaternion.identity);
		// A ray is cast downward from 1000 units above the drop point, so the projectile starts on
		// the ground at that spot. If the ray misses, the projectile starts at the original
		// height.
		Vector3 raycastPos = go.transform.position;
		raycastPos.y += 1000;
		RaycastHit hit;
		if (Physics.Raycast(raycastPos, Vector3.down, out hit, Mathf.Infinity, Game.Instance.groundMask))
		{
			raycastPos = hit.point;
		}
		else
		{
			raycastPos.y -= 1000;
		}
		go.transform.position = raycastPos;

		Projectile proj = go.GetComponent<Projectile>();
		proj.targetMask = AttackMask(m_caster);
		// The target keeps the unsnapped drop point, and the launch direction points straight
		// down.
		proj.targetPosition = position;
		proj.launchDirection = Vector3.down;

		proj.hitDelegate += OnHit;
		proj.finishedDelegate += OnProjectileFinished;

		proj.Launch(m_caster);

		m_Projectiles.Add(proj);
	}

	void CastAroundSkill(Vector3 pos)
	{	
		var skill = PrepareAroundSkill(explosionSkill, pos);
		skill.Cast(m_caster, skill.transform);
	}

	RPGSkill PrepareAroundSkill(RPGSkill skill, Vector3 pos)
	{
		// Child skills are instantiated rather than pooled. The name records the skill prefab and
		// this skill's object.
		var go = UnityEngine.GameObject.Instantiate(skill.gameObject, pos, Quaternion.identity);
		go.name = string.Format("Explosion Skill ({0}) [by: {1}] [to: {2}]", skill.gameObject.name, name, gameObject.name);

		var exskill = go.GetComponent<RPGSkill>();

		return exskill;
	}
}
