/*
 * Applies one RPG effect to the actors inside a box or sphere taken from a named helper's collider
 * when the skill is cast. OnCast finds the helper, builds the query shape from the matching
 * collider, and asks physics for overlaps filtered by the parent skill's attack mask. Results go
 * into a shared four-slot buffer, and each distinct actor found gets the effect once. The method
 * returns true even when the helper or collider is missing.
 */
using System.Collections.Generic;
using UnityEngine;

public class AreaEffectApplier:SkillScript
{
	public enum AreaType
	{
		Box,
		Sphere
	}
	public AreaType areaType;
	public RPGEffect effect;

	public string helper;
	public Actor.BodyMarker bodyMarker = Actor.BodyMarker.BodyCenter;

	/// <summary>
	/// This buffer is reused for every non-allocating overlap query, so one cast reports at most
	/// four colliders.
	/// </summary>
	Collider[] m_colliders = new Collider[4];

	public override bool OnCast(Actor caster, Transform target)
	{
		Helper hitHelper = Script.getHelper(helper);
		if(hitHelper)
		{
			HashSet<Actor> hitActors = new HashSet<Actor>();
			switch(areaType)
			{
			case AreaType.Box:
				BoxCollider boxCollider = hitHelper.GetComponent<BoxCollider>();
				if(boxCollider)
				{
					Vector3 boxCenter = hitHelper.transform.position + boxCollider.center;
					// Half extents are the helper's localScale times half the collider size, e.g.
					// scale (2,1,1) and size (4,2,2) give (4,1,1).
					Vector3 halfSize = hitHelper.transform.localScale;
					halfSize.x *= boxCollider.size.x * 0.5f;
					halfSize.y *= boxCollider.size.y * 0.5f;
					halfSize.z *= boxCollider.size.z * 0.5f;
					
					int hits = Physics.OverlapBoxNonAlloc(boxCenter, halfSize, m_colliders, hitHelper.transform.rotation, (int)parent.AttackMask(caster));
					for(int i = 0; i < hits; ++i)
					{
						Collider hit = m_colliders[i];
						// An actor with several overlapping colliders gets the effect only once.
						Actor hittedActor = hit.GetComponentInParent<Actor>();
						if(hittedActor && hitActors.Add(hittedActor))
						{
							hittedActor.AddRPGEffect(effect, caster.gameObject, parent.transform.position, null);
						}
					}
				}
				break;
			case AreaType.Sphere:
				SphereCollider sphereCollider = hitHelper.GetComponent<SphereCollider>();
				if(sphereCollider)
				{
					Vector3 sphereCenter = hitHelper.transform.position + sphereCollider.center;
					
					// The sphere uses the collider's radius as set, with no transform scale
					// applied, unlike the box branch.
					int hits = Physics.OverlapSphereNonAlloc(sphereCenter, sphereCollider.radius, m_colliders, (int)parent.AttackMask(caster));
					for(int i = 0; i < hits; ++i)
					{
						Collider hit = m_colliders[i];
						Actor hittedActor = hit.GetComponentInParent<Actor>();
						if(hittedActor && hitActors.Add(hittedActor))
						{
							hittedActor.AddRPGEffect(effect, caster.gameObject, parent.transform.position, null);
						}
					}
				}
				break;
			}
		}
		return true;
	}
}
