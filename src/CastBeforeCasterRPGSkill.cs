/*
 * Drops an area effect on the ground at a random distance in front of the caster. It applies right
 * away or after a delay, and then the skill removes itself. Cast finds the ground point and spawns
 * the onInit FX there. It then runs ApplyEffectsAndRemove, directly or through a coroutine. That
 * step plays the cast FX, applies the effect inside radius, and removes the skill. Subclasses can
 * override that step and reuse ApplyEffects.
 */
using System.Collections.Generic;
using UnityEngine;

[AddComponentMenu("LorvoZa/RPG/Skills/Cast Before Caster")]
public class CastBeforeCasterRPGSkill : ActiveRPGSkill
{
	[Header("Cast Before Caster")]
	public RPGEffect effect;
	public float delay;

	/// <summary>
	/// This is the ground point chosen in Cast. ApplyEffectsAndRemove reads it, and so can
	/// subclasses.
	/// </summary>
	protected Vector3 m_skillPosition;
	public float radius = 1f;

	[Header("FX")]
	public List<AttachFx> onInit = new List<AttachFx>();
	/// <summary>
	/// Holds the FX spawned by FXOnInit, so RemoveFromScene can fade them out.
	/// </summary>
	protected List<FX> m_fxs = new List<FX>();

	// Use this for initialization
	public override void Start()
	{
		base.Start();
	}

	// Update is called once per frame
	public override void Update()
	{
		base.Update();
	}

	public override void InstantEffects(ref List<RPGEffect> list)
	{
		if (effect)
		{
			list.Add(effect);
		}
	}

	public override bool Cast(Actor caster, Transform target)
	{
		// A missing caster removes the skill and reports failure, because the position is built
		// from the caster's transform.
		if (!caster)
		{
			RemoveFromScene();
			return false;
		}

		// The distance is drawn between castRange.x and castRange.y along the caster's facing. The
		// point is then dropped to the ground from 1000 units above, and it keeps its own height
		// when the ray finds no ground.
		m_skillPosition = caster.transform.position + caster.transform.forward.normalized * randomGenerator.Range(castRange.x, castRange.y);
		m_skillPosition.y += 1000;
		RaycastHit hit;
		if (Physics.Raycast(m_skillPosition, Vector3.down, out hit, Mathf.Infinity, Game.Instance.groundMask))
		{
			m_skillPosition = hit.point;
		}
		else
		{
			m_skillPosition.y -= 1000;
		}

		base.Cast(caster, null);

		FXOnInit(m_skillPosition);

		if (delay <= 0.0f)
			ApplyEffectsAndRemove();
		else
			StartCoroutine(ApplyEffectsAndRemoveDelayed(delay));
		return true;
	}

	protected virtual void FXOnInit(Vector3 pos)
	{
		foreach (var fx in onInit)
		{
			m_fxs.Add(FX.Spawn(fx.fx, pos, Quaternion.identity).GetComponent<FX>());
		}
	}

	protected virtual void ApplyEffectsAndRemove()
	{
		FXOnCast(m_skillPosition);
		ApplyEffects(m_skillPosition);
		RemoveFromScene();
	}

	protected void ApplyEffects(Vector3 position)
	{
		if (effect)
		{
			// Hits are collected into the shared m_colliderHits buffer, so no more colliders than
			// the buffer holds are processed.
			var hits = Physics.OverlapSphereNonAlloc(position, radius, m_colliderHits, AttackMask(m_caster));
			var hitActors = new HashSet<Actor>();
			for (int i = 0; i < hits; i++)
			{
				var collider = m_colliderHits[i];
				if (collider.gameObject)
				{
					// An actor with several colliders in the sphere receives the effect only once.
					var actor = collider.gameObject.GetComponentInParent<Actor>();
					if (actor && hitActors.Add(actor))
					{
						actor.AddRPGEffect(effect, m_caster.gameObject);
					}
				}
			}
		}
	}

	protected System.Collections.IEnumerator ApplyEffectsAndRemoveDelayed(float delay)
	{
		yield return new WaitForSeconds(delay);
		ApplyEffectsAndRemove();
	}

	protected void OnFinished(Projectile proj)
	{
		RemoveFromScene();
	}

	protected override void RemoveFromScene()
	{
		base.RemoveFromScene();
		foreach (var fx in m_fxs)
		{

			// Each FX fades out over three seconds instead of vanishing, and the list is cleared
			// so the same FX are not faded twice.
			fx.FadeOut(FX.ComponentMask.All, 3f);
		}
		m_fxs.Clear();
	}
}
