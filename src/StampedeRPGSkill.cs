/*
 * Charges the caster at a target by launching a pooled projectile parented to the caster. Cast
 * checks the NavMesh, sets the start trigger and launches; the projectile's hit and finish
 * callbacks, or the distance and death checks in Update, end the charge. _RemoveFromScene sets the
 * end trigger before removing the skill, while RemoveFromScene itself fades out the stampede FX
 * spawned in Update.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean;

/// Moves RPG caster to the specified target until he reaches the target with a specified projectile.
[AddComponentMenu("LorvoZa/RPG/Skills/Stampede")]
public sealed class StampedeRPGSkill : ActiveRPGSkill
{
    [Header("Stampede")]
    public RPGEffect effect;
    public Projectile projectile;
    public string onCastTrigger = "stampede_start";
    public string onHitTrigger = "stampede_end";
    public FX onStampedeFX;

    /// <summary>
    /// Limit on horizontal travel from the cast position; 0 or less means no limit.
    /// </summary>
    public float maxDistance = 0.0f;

    [Tooltip("Layers which on hit will not cause this skill to end.")]
    public LayerMask dontStopOnLayers = 0;

    private Projectile m_projectile;
    
    private int m_immunity;

    private FX m_stampedeFX;

	public override void Start()
	{
		base.Start();

		LeanPool.Preload(projectile, 8);
	}

	public override void Update()
	{
        base.Update();

		// Without a projectile nothing drives the charge, so it ends with the end trigger.
		if (m_projectile == null)
		{
            _RemoveFromScene();
            return;
		}
        
        // When the caster is gone, the projectile is stopped and the skill removed without the end
        // trigger.
        if (!m_caster || m_caster.isDead)
		{
            m_projectile.End(transform.position);
			RemoveFromScene();
			return;
		}

		if (maxDistance > 0)
		{
            // Compared squared; for example, maxDistance 10 ends the charge once the projectile,
            // which moves with the caster, is more than 10 units away on XZ (squared 100).
            float distanceSqr = UnityUtils.DirectionXZ(m_castPosition, m_projectile.transform.position).sqrMagnitude;

			if (distanceSqr > maxDistance * maxDistance)
            {
                m_projectile.End(transform.position);

                _RemoveFromScene();
            }
		}

        AIController pawn = m_caster as AIController;

        // The FX is spawned only once the pawn reports it is stampeding, and it is kept so
        // RemoveFromScene can fade it out.
        if (pawn && onStampedeFX && !m_stampedeFX && pawn.isStampede)
        {
            m_stampedeFX = FX.Spawn<FX>(onStampedeFX, m_caster.GetBodyMarker(Actor.BodyMarker.Pivot), true, true);
        }
	}

	public override void InstantEffects(ref List<RPGEffect> list)
	{
	}

    public override bool Cast(Actor caster, Transform target)
    {
        if (!target)
        {
            RemoveFromScene();
            return false;
        }

        // this skill requires navigation on NavMesh

        UnityEngine.AI.NavMeshHit hit;

        // Casting needs an enabled agent on the NavMesh; without one the skill removes itself.
        if (caster.agent && caster.agent.isActiveAndEnabled && caster.agent.isOnNavMesh)
        {
            // NavMeshAgent.Raycast returns true when the straight line to the target is
            // interrupted on the NavMesh; the cast fails only when that hit also reports an area
            // mask of 0.
            if (caster.agent.Raycast(target.transform.position, out hit) && hit.mask == 0)
            {
                // cannot reach because of blocked area
                RemoveFromScene();
                return false; 
            }
        }
        else
        {
            RemoveFromScene();
            return false;
        }

        base.Cast(caster, target);

        FXOnCast(caster, target);
        caster.SetAnimatorTrigger(onCastTrigger);

        if (projectile)
        {
            LaunchProjectile(caster, target);
        }

        return true;
    }

    protected override void RemoveFromScene()
	{
        if (m_stampedeFX)
        {
            // The FX fades over 3 seconds, and the field is cleared so it is faded only once.
            m_stampedeFX.FadeOut(FX.ComponentMask.All, 3.0f);
            m_stampedeFX = null;
        }

        base.RemoveFromScene();
	}

	private void LaunchProjectile(Actor caster, Transform target)
	{		
		GameObject go = LeanPool.Spawn(projectile.gameObject, transform.position, transform.rotation);

		m_projectile = go.GetComponent<Projectile>();

        m_projectile.name = string.Format("StampedeProjectile ({0}) [by: {1}] [to: {2}]", projectile.name, caster.name, target ? target.name : "<nothing>");

		// Parenting to the caster with zero local offset and rotation makes the projectile ride
		// along with the caster.
		m_projectile.transform.parent = caster.transform;
        m_projectile.transform.localPosition = Vector3.zero;
        m_projectile.transform.localRotation = Quaternion.identity;
		m_projectile.target = target;

        if (target)
        {
            Actor targetActor = target.GetComponent<Actor>();
            // Actors are aimed at their body center marker, other targets at their transform
            // position.
            m_projectile.targetPosition = targetActor != null ? targetActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position : target.position;
        }

		m_projectile.targetMask = AttackMask(caster);
		m_projectile.launchDirection = transform.forward;
		m_projectile.hitDelegate += OnHit;
		m_projectile.finishedDelegate += OnFinished;
        m_projectile.Launch(caster);
	}

	protected override void OnHit(Projectile proj, GameObject go)
	{
        // Hits reported after the caster is gone are ignored.
        if (!m_caster || m_caster.isDead)
            return;

        base.OnHit(proj, go);

        if (effect)
        {
            Actor enemy = go.GetComponent<Actor>();

            // Only hits on actors, while an effect is set, apply it and can end the charge; other
            // hits leave the charge running.
            if (enemy)
            {
                Vector3 hitPoint = proj.transform.position;

                enemy.AddRPGEffect(effect, m_caster.gameObject, hitPoint, null);

                // Only hits on layers outside the mask end the stampede; with an empty mask every
                // enemy hit ends it.
                if (UnityUtils.IsInLayer(go.layer, dontStopOnLayers))
                    return;

                m_projectile.End(transform.position);

                _RemoveFromScene();
            }
        }
    }

	private void OnFinished(Projectile proj)
	{
        // A finished projectile ends the charge the same way as a stopping hit.
        _RemoveFromScene();
	}

    private void _RemoveFromScene()
    {
        // The end trigger is set only while the caster still exists.
        if (m_caster)
            m_caster.SetAnimatorTrigger(onHitTrigger);

        RemoveFromScene();
    }
}
