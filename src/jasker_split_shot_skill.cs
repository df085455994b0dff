/*
 * Grants the caster a timed buff that adds bonus shots to each base-attack shot. OnCast applies
 * the optional self effect and hooks OnBaseAttack onto the pawn's shoot delegate. Update counts
 * the duration; when it expires, Update unhooks the handler and destroys the skill object. On each
 * shot, OnBaseAttack fires at up to maxBonusTargets other enemies in range, or fires three shots
 * in fixed directions when none qualify.
 */
using UnityEngine;
using System.Collections.Generic;

public class jasker_split_shot_skill : SkillScript
{
    public float duration = 6.0f;
    public int maxBonusTargets = 3;
    public RPGEffect effectSelft;
    float m_timer;
    PawnController m_caster;
    bool m_activeSkill = false;

    void Update()
    {
        if (m_activeSkill)
        {
            if (m_timer < duration)
            {
                m_timer += Time.deltaTime;
            }
            else
            {
                // Unhooking here ends the bonus shots. Without it, the handler would stay on the
                // pawn's delegate after the skill object is gone.
                m_caster.onShootDelegate -= OnBaseAttack;
                m_activeSkill = false;
                GameObject.Destroy(gameObject);
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster as PawnController;
        if (m_caster)
        {
            if (effectSelft)
            {
                m_caster.AddRPGEffect(effectSelft, caster.gameObject);
            }

            // Removing the handler before adding it keeps it registered only once, so a repeated
            // cast does not double the bonus shots.
            m_caster.onShootDelegate -= OnBaseAttack;
            m_caster.onShootDelegate += OnBaseAttack;
        }

        m_activeSkill = true;
        return false;
    }

    private void OnBaseAttack(Projectile p)
    {
        // A new list is built for each shot. An enemy is skipped if it is the caster's current
        // target, is already listed, is null, dead or fake dead, is still being summoned, cannot
        // be attacked, or is farther away than attackRange.
        List<Actor> targets = new List<Actor>();
        List<AIController> enemies = Game.Instance.enemies;
        for (int i = 0; i < enemies.Count; i++)
        {
            Actor target = m_caster.target;
            if (target != null && (target != null && enemies[i] == target))
            {
                continue;
            }

            if (targets.Contains(enemies[i]) || enemies[i] == null || enemies[i].isDead || enemies[i].isFakeDead)
            {
                continue;
            }

            if (enemies[i].summons && (enemies[i].summons && enemies[i].summonState != AIController.SummonState.Summoned))
            {
                continue;
            }

            if (!enemies[i].canBeAttacked || !(Vector3.Distance(enemies[i].transform.position, m_caster.transform.position) <= m_caster.attackRange))
            {
                continue;
            }

            targets.Add(enemies[i]);
            if (targets.Count >= maxBonusTargets)
            {
                break;
            }
        }

        PlayerController player = m_caster as PlayerController;
        if (targets.Count == 0)
        {
            // With no candidates, i runs from 1 to 3. Each pass rotates the forward vector, scaled
            // to 5 units, by 90, 180 and 270 degrees around the up axis from the body center.
            for (int i = 1; i < 4; i++)
            {
                player.DoShoot(player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position + (Quaternion.AngleAxis(90 * i, Vector3.up) * (player.transform.forward * 5.0f)));
            }
        }
        else
        {
            for (int i = 0; i < targets.Count; i++)
            {
                player.DoShoot(targets[i]);
            }
        }
    }
}
