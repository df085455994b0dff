/*
 * Harms any Actor whose collider overlaps this trigger while the parent rigidbody is set and not
 * kinematic, then switches itself off. OnTriggerStay filters by layer mask, finds the Actor up the
 * hierarchy, and either kills it or deals damage. Update counts down an optional lifetime,
 * Activate rearms the damager, and both the hit path and the timeout path end in Deactivate.
 */
using UnityEngine;
using FullSerializer;

/// <summary>
/// Checks target's layer mask and its parent rigidbody. Sends damage to actors in given layer mask.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Collider))]
public class ActorDamager : MonoBehaviour
{
	public Rigidbody parentBody;
	[Tooltip("What should be checked")]
	public LayerMask mask;
	[Tooltip("Damage dealt to hit Actor (when not instaKill)")]
	public float damage;
	[Tooltip("When checked will instantly kill touching Actor")]
	public bool instaKill = true;
	[Tooltip("When checked will deactivate this GameObject after first hit")]
	public bool deactivateOnHit = true;
	[Tooltip("When checked, will disable this component after first hit")]
	public bool disableOnHit = false;
	[Tooltip("How long should ActorDamager be active (only works when value > 0)")]
	public float duration = 0;
    /// <summary>
    /// Remaining lifetime, copied from duration by Start and Activate. It counts down only while
    /// parentBody is set and not kinematic, and a duration of 0.01 or less never expires.
    /// </summary>
    protected float m_duration;

	private void Start()
	{
		m_duration = duration;
    }

	private void Update()
	{
		if (m_duration > 1e-2 && parentBody && ! parentBody.isKinematic)
		{
			m_duration -= Time.deltaTime;
			if (m_duration <= 1e-2)
			{
				Deactivate();
			}
		}
	}
	
	private void OnTriggerStay(Collider other)
	{
		if (!UnityUtils.IsInLayer(other.gameObject.layer, mask))
			return;

		if (parentBody == null || parentBody.isKinematic)
			return;
		
		Actor actor = other.gameObject.GetComponentInParent<Actor>();
		if (actor == null)
			return;

		if (actor.isDead)
			return;

		if (instaKill)
		{
            DamageConfig conf = new DamageConfig();
            conf.canOmitRagdoll = false;

            if (actor is RPGActor)
            {
                if (!(actor as RPGActor).IsImmuneAgainst(Actor.ImmunityType.Slay))
                {
                    actor.Kill(conf);
                }
            }
            else
            {
                actor.Kill(conf);
            }
		}
		else
		{
			actor.DealDamage(damage, gameObject, DamageConfig.light );
		}
		
		// Runs after either branch, so an immune RPGActor still switches the damager off.
		Deactivate();
	}

	public void Activate()
	{
		gameObject.SetActive(true);
		enabled = true;
		m_duration = duration;
	}

	public void Deactivate()
	{
		// deactivateOnHit takes precedence over disableOnHit. With both cleared nothing changes,
		// and the damager hits again on every stay callback.
		if (deactivateOnHit)
			gameObject.SetActive(false);
		else
		if (disableOnHit)
			enabled = false;
	}
}
