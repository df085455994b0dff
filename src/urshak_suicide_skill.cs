/*
 * Applies the effects to every eligible enemy in a sphere around the caster's body centre, then
 * kills the caster. Hits are read into the parent's shared collider buffer using the parent's
 * attack mask.
 */
using System.Collections.Generic;
using UnityEngine;

public class urshak_suicide_skill : SkillScript
{

	[Header("Damage rpg effect")]
	public RPGEffect[]	effects;

	[Header("FXs")]
	public FX onHitFx;

	Actor	m_caster;

	public float radius = 2.0f;

	public override bool OnCast(Actor caster, Transform target)
	{
		m_caster = caster;

		int count = Physics.OverlapSphereNonAlloc(caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, radius, parent.colliderHits, parent.AttackMask(m_caster));
		Actor actor = null;
		AIController pawn = null;
		HashSet<Actor> hitActors = new HashSet<Actor>();

		for (int i = 0; i < count; ++i)
		{
			if (parent.colliderHits[i] == null)
				continue;

			actor = parent.colliderHits[i].GetComponent<Actor>();
			if (actor == null)
				actor = parent.colliderHits[i].GetComponentInParent<Actor>();
			if (actor == null)
				continue;

			// Deduplication happens before the dead and summon checks, so an actor with several
			// colliders is checked and affected only once.
			if (!hitActors.Add(actor))
				continue;

			if (actor.isDead)
				continue;

			pawn = actor as AIController;
			if (pawn && (!pawn.targettable || (pawn.summons && pawn.summonState != AIController.SummonState.Summoned)))
				continue;

			for (int y = 0; y < effects.Length; ++y)
			{
				actor.AddRPGEffect(effects[y], m_caster.gameObject);
			}

			if (onHitFx)
				FX.Spawn(onHitFx, actor.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true);
		}


		// The caster dies only after every hit has been applied, and the cast then returns true.
		m_caster.Kill();

		return true;
	}
}
