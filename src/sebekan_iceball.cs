/*
 * Launches a pooled projectile toward the target or along the caster's facing. On the projectile's
 * first hit or finish, casts a fresh copy of onExplodeSkill at its position. OnCast resolves
 * origin and direction and calls _SpawnProjectile, which wires the projectile's hit and finished
 * delegates to Explode. m_exploded ensures only the first of those callbacks spawns the explosion.
 */
using Lean;
using UnityEngine;

public class sebekan_iceball : SkillScript
{
	public Projectile iceballProjectile;

    public BoltLiteRPGSkill.ThrowSource throwOrigin;

    [ShowWhen("throwOrigin", ShowWhenAttribute.Condition.Equals, BoltLiteRPGSkill.ThrowSource.Caster)]
    public Actor.BodyMarker throwSource = Actor.BodyMarker.WeaponOffset;

	public RPGSkill onExplodeSkill;


	protected ScriptedRPGSkill    m_skill;
	protected Actor               m_caster;

    protected bool m_exploded;

	public override bool OnCast(Actor caster, Transform target)
	{
		// Without a caster, nothing is launched.
		if (caster)
		{
			m_exploded = false;
			// This must be set before _SpawnProjectile runs, because it reads m_skill.AttackMask.
			m_skill = GetComponent<ScriptedRPGSkill>();
			m_caster = caster;
			Transform spawnTransform = (throwOrigin == BoltLiteRPGSkill.ThrowSource.Caster) ? caster.GetBodyMarker(throwSource) : transform;
			// Toward a target, the direction is the unnormalized offset between positions, height
			// included.
			Vector3 dir = (target == null) ? caster.transform.forward : (target.position - caster.transform.position);
			_SpawnProjectile(iceballProjectile.gameObject, dir, spawnTransform.position, Quaternion.LookRotation(dir), caster, target);
		}
		return false;
	}

    public void OnProjectileHit(Projectile projectile, GameObject hitObject)
    {
        Explode(projectile.transform);
    }
    public void OnProjectileFinish(Projectile projectile)
    {
        Explode(projectile.transform);
    }

    private void Explode(Transform positionTransform)
    {
        if (!m_exploded)
        {
            m_exploded = true;
            // Spawn Explosion;
            if (onExplodeSkill)
                CastExplodeSkill(onExplodeSkill, positionTransform);
        }
    }

	private void _SpawnProjectile(GameObject pgo, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target)
	{
		GameObject go = LeanPool.Spawn(pgo, pos, rotation);
		go.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name, ((caster) ? caster.name : "<no caster>"), ((target) ? target.name : "<no target>"));
		Projectile proj = go.GetComponent<Projectile>();
		proj.launchDirection = dir;

        if (target)
        {
            proj.target = target;
            Actor targetActor = target.GetComponentInParent<Actor>();
            // Aims at the actor's body centre when the transform belongs to an actor, otherwise at
            // the transform's own position.
            proj.targetPosition = (targetActor != null) ? targetActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position : target.position;

            AIController targetAI = targetActor as AIController;
            // Bird targets turn off copyTerrain when the projectile is a ForwardProjectile.
            if (targetAI && targetAI.aiType == AIController.AIType.Bird)
            {
                ForwardProjectile fProj = proj as ForwardProjectile;
                if (fProj)
                    fProj.copyTerrain = false;
            }
        }
        proj.targetMask = m_skill.AttackMask(caster);
        proj.hitDelegate += OnProjectileHit;
        proj.finishedDelegate += OnProjectileFinish;
        proj.Launch(caster);
	}

	protected virtual RPGSkill PrepareSkillToSpawn(RPGSkill skill, Transform trans)
	{
		if (trans == null)
			trans = transform;
		GameObject go = Instantiate(skill.gameObject, trans.position, Quaternion.identity);
        go.name = "sebekan_iceball_explo";
		RPGSkill rpgSkill = go.GetComponent<RPGSkill>();
		return rpgSkill;
	}

	protected virtual void CastExplodeSkill(RPGSkill skill, Transform trans)
	{
		// The explosion copy is placed at trans, or at this object when trans is null, and is cast
		// with trans as its target.
		RPGSkill cSkill = PrepareSkillToSpawn(skill, (trans == null) ? transform : trans);
        cSkill.Cast(m_caster, trans);
	}
}
