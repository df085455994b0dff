/*
 * Casts a strike that applies a base effect to every enemy within radius, plus a bonus effect
 * scaled by the caster's DemonStrikeMultiplier stacks. OnCast caches the caster and hands off to
 * ApplyEffects. ApplyEffects first gathers the in-range enemy colliders, then applies effects and
 * hit FX to each one, and finally consumes the stacks it used.
 */
using UnityEngine;

public class devourer_demonstrike : SkillScript {

	public float radius;

	public bool attachFx = true;

	[Header("Base RPG Effect")]
	public RPGEffect effect;

	[Header("PerStack RPG Effect")]
	public RPGEffect perStackEffect;

	public float bonusDamagePerStack = 30f;

	public FX onHitFx;
	private Collider[] m_colliderHits;

	private ScriptedRPGSkill m_skill;

	private PawnController m_caster;

	public override bool OnCast(Actor caster, Transform target)
	{
		m_caster = caster as PawnController;
		m_skill = GetComponent<ScriptedRPGSkill>();
		ApplyEffects(effect, m_caster.transform.position, radius);
		return true;
	}

	public void ApplyEffects(RPGEffect effect, Vector3 position, float radius)
	{
		RPGEffect effectCopy = perStackEffect;
		int actorsHit = 0;

		// Sized to the whole enemy list so actorsHit can never index past the end, even if every
		// enemy is in range.
		m_colliderHits = new Collider[Game.Instance.enemies.Count];
		for (int i = 0; i < Game.Instance.enemies.Count; ++i)
		{
			// DistanceSq is compared against the squared radius, so an enemy counts when its distance
			// is at most radius.
			if (Utils.DistanceSq(Game.Instance.enemies[i].transform.position, Game.player.transform.position) <= radius * radius)
			{
				m_colliderHits[actorsHit] = Game.Instance.enemies[i].GetCollider();
				++actorsHit;
			}
		}

		if (actorsHit > 0)
		{
			// Read once before the loop, so every target gets the same bonus, and only when
			// something was hit.
			int stackCount = m_caster.CountRPGAttributeOfType(RPGEffectAttribute.RPGAttributeType.DemonStrikeMultiplier);

			for (int i = 0; i < actorsHit; ++i)
			{
				GameObject colliderGo = m_colliderHits[i].gameObject;
				if (colliderGo)
				{
					RPGActor rpgActor = colliderGo.GetComponentInParent<RPGActor>();
					if (rpgActor)
					{
						rpgActor.AddRPGEffect(effect, m_caster != null ? m_caster.gameObject : null);

						if(stackCount > 0)
						{
							// Both attribute values are set to the same product; for example, 3
							// stacks at 30 per stack give 90.
							effectCopy.attributes[0].value = stackCount * bonusDamagePerStack;
							effectCopy.attributes[0].value2 = stackCount * bonusDamagePerStack;
							rpgActor.AddRPGEffect(effectCopy, m_caster != null ? m_caster.gameObject : null);
						}

						if (onHitFx)
						{
							if(attachFx)
								FX.Spawn(onHitFx, rpgActor.transform.position, Quaternion.identity, rpgActor.transform);
							else
								FX.Spawn(onHitFx, rpgActor.transform.position, Quaternion.identity);
						}
					}
				}
			}

			// Stacks are removed only after at least one hit, so a strike that misses keeps them
			// for the next cast.
			if(stackCount > 0)
				m_caster.RemoveRPGEffect(m_caster.GetRpgEffectByAttributeType(RPGEffectAttribute.RPGAttributeType.DemonStrikeMultiplier), m_caster.gameObject, stackCount);
		}
	}
}
