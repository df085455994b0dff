/*
 * Fires one line from the caster toward a target, which defaults to the player. A blocking
 * ObjectController is made destroyable and killed. Only a clear line lets the effect reach the
 * target. A laser FX is drawn in both of these cases.
 */
using UnityEngine;

public class carissa_painwave_skill : SkillScript
{
	public RPGEffect effect;
	public FX fx;
	private Actor m_caster;

	public void Update()
	{
		
	}

	public void OnDestroy()
	{
	}

	public override bool OnCast(Actor caster, Transform target)
	{
		if (!target)
		{
			target = Game.player.transform;
		}

		m_caster = caster;
		Raycast(caster, target);
		return false;
	}

	private void Raycast(Actor caster, Transform target)
	{
		RaycastHit hit = new RaycastHit();

		Vector3 origin = caster.GetBodyMarker(Actor.BodyMarker.ItemA1).position;
		if (Physics.Linecast(origin, target.transform.position, out hit, Game.ColliderLayers))
		{
			Actor a = hit.collider.GetComponentInParent<Actor>();
			// A blocking Actor that is not an ObjectController ends the cast with no effect and no
			// laser.
			if (!a)
				return;

			var obj = a as ObjectController;
			if (obj)
			{
				obj.destroyable = true;
				obj.Kill();

				LaserTo(origin, obj.GetBodyMarker(Actor.BodyMarker.BodyCenter).position);
			}
		}
		else
		{
			Actor a = target.GetComponentInParent<Actor>();
			if (!a)
				return;

			a.AddRPGEffect(effect, caster.gameObject);

			LaserTo(origin, a.GetBodyMarker(Actor.BodyMarker.BodyCenter).position);
		}
	}

	public override void OnCastEnd()
	{
		base.OnCastEnd();

	}

	void LaserTo(Vector3 caster, Vector3 position)
	{
		if (!fx)
			return;

		var laser = FX.Spawn(fx, caster, Quaternion.identity).GetComponent<SimpleParticleTrail>();
		laser.origin = m_caster.transform;
		laser.target = position;
		laser.FadeInTrails();
	}
}
