/*
 * Fires a parasite projectile, and the enemy it lands next to becomes the host. effectVisual marks
 * the host, and effect is added every paraziteDamageInterval seconds, paraziteDamageCount times in
 * all. OnFinished picks the host when the projectile ends, and Update runs the ticks. If the host
 * dies, FindNewVictimForParazite removes the mark, picks another living targettable AI nearby and
 * fires a new projectile from the dead body. Ticks pause until that projectile lands. The object
 * destroys itself after the last tick on a living host, or when no new victim is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class wasp_parazite_skill : SkillScript
{
	[Tooltip("Parazite projectile")]
	public Projectile projectileMain;
    [HeaderAttribute("RPG Effect on target")]
    public RPGEffect effect;
    public RPGEffect effectVisual;
    public FX onHitFX;

    [Tooltip("Form where on caster should parazite be thrown (BodyCenter etc)")]
    public Actor.BodyMarker projectileThrowSource = Actor.BodyMarker.BodyCenter;
    [Tooltip("How many times should 'parazite' make damage to victim")]
    public int paraziteDamageCount = 15;
    [Tooltip("In seconds")]
    public float paraziteDamageInterval = 1f;
    public float findNewVictimRadius = 10f;

    Actor m_caster;
    PawnController m_target;
    /// <summary>
    /// Body the next projectile is thrown from: the caster at first, then each dead host in turn.
    /// </summary>
    Actor m_origin;
    /// <summary>
    /// False while a projectile is in flight. Update only ticks while it is true.
    /// </summary>
    bool m_paraziting = false;
    float m_damageIntervalTimer = 0;
    int m_hitCount = 0;

    public override bool OnCast(Actor caster, Transform target)
	{
		m_caster = caster;
        if (target)
		{
			// The target resolves to a PawnController in its parents. Without one, the raw
			// transform is aimed at.
			m_target = target.GetComponentInParent<PawnController>();
		}

        m_origin = caster;
		ShootProjectile(caster, m_target ? m_target.transform : target);

		return false;
	}
    
    public void Update()
    {
        if (m_paraziting && m_target)
        {
            if (m_hitCount < paraziteDamageCount)
            {
                // Death is checked every frame of the wait, so a jump can start before the next
                // tick is due.
                if (m_damageIntervalTimer < paraziteDamageInterval)
                {
                    m_damageIntervalTimer += Time.deltaTime;
                    if(m_target.isDead)
                    {
                        if (!FindNewVictimForParazite())
                        {
                            Destroy(gameObject);
                        }
                    }
                }
                else
                {
                    // Each tick adds effect once more and restarts the interval.
                    if (!m_target.isDead)
                    {
                        m_hitCount += 1;
                        m_damageIntervalTimer = 0;
                        m_target.AddRPGEffect(effect, m_caster.gameObject);
                        if (onHitFX)
                        {
                            FX.Spawn(onHitFX, m_target.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);
                        }
                    }
                    else
                    {
                        if (!FindNewVictimForParazite())
                        {
                            Destroy(gameObject);
                        }
                    }
                }
            }
            else
            {
                // After the last tick on a living host, the mark is removed and the object
                // destroyed.
                if (m_target && !m_target.isDead)
                {
                    m_target.RemoveRPGEffect(effectVisual, m_caster.gameObject);
                    Destroy(gameObject);
                }
            }
        }
    }

    private void EndParaziting()
    {
        if (m_target)
        {
            m_target.RemoveRPGEffect(effectVisual, m_caster.gameObject);
        }

        m_paraziting = false;
        m_target = null;
        m_hitCount = 0;
        m_damageIntervalTimer = 0;
    }

    private bool FindNewVictimForParazite()
    {
        // The old host loses the mark before the search, even if no new victim is found.
        if (m_target)
        {
            m_target.RemoveRPGEffect(effectVisual, m_caster.gameObject);
        }

        // Searches around the dead host with the caster's attack mask. The first qualifying
        // collider in the returned array is taken, not the nearest. The dead host itself fails the
        // isDead check.
        Collider[] cols = Physics.OverlapSphere(m_target.transform.position, findNewVictimRadius, (int)m_caster.attackMask);
        for (int i = 0; i < cols.Length; i++)
        {
            AIController ai = cols[i].GetComponent<AIController>();
            if (ai && !ai.isDead && ai.targettable)
            {
                if (!ai.summons || (ai.summons && ai.summonState == AIController.SummonState.Summoned))
                {
                    // The dead host becomes the throw point, and ticks pause until OnFinished sets
                    // m_paraziting again.
                    m_origin = m_target;
                    m_target = ai;
                    m_paraziting = false;
                    m_damageIntervalTimer = 0;

                    ShootProjectile(m_caster, m_target.transform);

                    return true;
                }
            }
        }
        return false;
    }

    private void ShootProjectile(Actor caster, Transform target)
	{
        // Throws from m_origin's marker and moves this object there as well.
        Transform tProjMarker = m_origin.GetBodyMarker(projectileThrowSource);

		Vector3 position = tProjMarker.position;
		Vector3 dir = tProjMarker.forward.normalized;
        float distance = 0f;

        transform.position = position;
		Quaternion rotation = Quaternion.identity;
		if (target)
		{
			AIController tAi = target.GetComponent<AIController>();
			if (tAi)
			{
				dir = tAi.GetBodyMarker(Actor.BodyMarker.BodyCenter).position - position;
			}
			else
			{
				dir = target.position - position;
			}

            // This is a squared distance, so under 2 means closer than about 1.41 units; there the
            // marker's forward is used instead of aiming. The squared value is also what gets
            // passed on to the spawn.
            distance = dir.sqrMagnitude;
            if (distance < 2f)
			{
				dir = tProjMarker.forward.normalized;
			}
			else
			{
				dir.Normalize();
			}
		}
		else
		{
			// With no target, the projectile flies along the caster's facing.
			dir = caster.transform.forward;
		}

		// Guards against a zero direction, which LookRotation cannot use.
		if (dir.sqrMagnitude > 0.00001f)
		{
			rotation = Quaternion.LookRotation(dir);
		}

		_SpawnProjectile(projectileMain.gameObject, distance, dir, position, rotation, caster, target, -1, -1, true);
	}

    private void _SpawnProjectile(GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target, int projectileIndex = -1, int projectilesCount = -1, bool registerOnHit = false)
	{
        // Projectiles come from a Lean pool and may be reused.
        GameObject goProj = Lean.LeanPool.Spawn(pgo, pos, rotation);

        goProj.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name, caster ? caster.name : "<no caster>", target ? target.name : "<no target>");

        Projectile proj = goProj.GetComponent<Projectile>();
        proj.target = target;
        proj.launchDirection = dir;
        if (projectileIndex != -1 && projectilesCount != -1)
        {
            proj.projectileIndex = projectileIndex;
            proj.projectilesCount = projectilesCount;
        }
        if (target)
		{
			Actor enemy = target.GetComponentInParent<Actor>();
			// Aims at the body centre of an Actor found in the target's parents, or else at the
			// target position.
			proj.targetPosition = enemy != null ? enemy.GetBodyMarker(Actor.BodyMarker.BodyCenter).position : target.position;

			AIController tAi = enemy as AIController;
			if (tAi && tAi.aiType == AIController.AIType.Bird)
			{
				ForwardProjectile fp = proj as ForwardProjectile;
				if (fp)
				{
					fp.copyTerrain = false;
				}
			}
		}
		else
		{
			// Without a target, the target position is the spawn point itself.
			Vector3 targetPos = proj.transform.position;
			proj.targetPosition = targetPos;
		}

        proj.hitOnlyTarget = true;
        proj.targetMask = AttackMask(caster);

        // Removing first means a reused pooled projectile carries this handler only once.
        proj.finishedDelegate -= new Projectile.FinishedDelegate(OnFinished);
        proj.finishedDelegate += new Projectile.FinishedDelegate(OnFinished);

        proj.Launch(caster);
    }

    public LayerMask AttackMask(Actor caster)
    {
        // A nonzero parent override wins. Otherwise the caster's mask is used, or an empty mask
        // when there is no caster.
        return parent.overrideAttack.value != 0 ? parent.overrideAttack : caster != null ? caster.attackMask : (LayerMask)0;
    }

    #region Delegates
    /// <summary>
    /// Picks the nearest living targettable enemy to where the projectile ended, which may not be
    /// the one it was aimed at.
    /// </summary>
    protected void OnFinished(Projectile p)
    {
        float prev_distance = float.MaxValue;
        int matchedIndex = -1;

        List<AIController> at2Cast = new List<AIController>();
        at2Cast = Game.Instance.enemies;

        for (int i = 0; i < at2Cast.Count; i++)
        {
            if (at2Cast[i] == null) continue;
            if (at2Cast[i].isDead) continue;
            if (!at2Cast[i].targettable) continue;

            float tDist = Vector3.Distance(p.transform.position, at2Cast[i].transform.position);

            if (tDist < prev_distance)
            {
                prev_distance = tDist;
                matchedIndex = i;
            }
        }

        // That enemy becomes host only within twice hitRadius: with hitRadius 0.5 it must be
        // within 1 unit. If none qualifies, no host is set and Update stays idle.
        if (matchedIndex != -1 && prev_distance < (p.hitRadius * 2))
        {
            PawnController tPawn = at2Cast[matchedIndex].GetComponent<PawnController>();
            if (tPawn)
            {
                m_target = tPawn;
                m_paraziting = true;
                m_target.AddRPGEffect(effectVisual, m_caster.gameObject);
                m_damageIntervalTimer = 0;
            }
        }

        // Detaches before End so the pooled projectile does not call back into this skill later.
        p.finishedDelegate -= new Projectile.FinishedDelegate(OnFinished);
        p.End(p.transform.position);
    }

    protected void OnHit(Projectile proj, GameObject go)
    {
        PawnController tPawn = go.GetComponent<PawnController>();
        if (tPawn)
        {
            tPawn.AddRPGEffect(effectVisual, m_caster.gameObject);
            m_paraziting = true;
            m_damageIntervalTimer = 0;
        }
    }
    #endregion
}
