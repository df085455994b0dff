/*
 * Makes the player-controlled caster roll forward for a fixed time, applying an effect to nearby
 * valid actors while they stay in range. OnCast raises move speed, sets turn speed, takes over
 * movement and starts StopRolling. On its first step, StopRolling sets m_rolling and blocks actor
 * switching. While m_rolling holds, Update pushes the caster forward and updates the set of
 * affected actors each frame. The roll ends either when the coroutine's timer runs out or, in
 * Update, when the caster dies. Both paths remove the effects, restore the speeds and hard-remove
 * the parent skill.
 */
using brireto;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ironclad_roll_skill : SkillScript
{
    public Projectile projectile;
    public RPGEffect effect;
    public float rollDuration = 10;
    public float turnSpeed = 5;
    public float moveSpeedMultiplier = 4;
    public float radius = 2;

    /// <summary>
    /// Actors currently holding this roll's effect. An actor enters this list together with
    /// AddRPGEffect and leaves it together with RemoveRPGEffect.
    /// </summary>
    protected List<IPickable> m_hitActors = new List<IPickable>();
    protected PlayerController m_caster;
    protected Projectile m_proj;

    protected bool m_rolling = false;
    protected float m_origTurnSpeed;
    protected float m_origMoveSpeed;

    public void Update()
    {
        if (m_rolling && m_caster)
        {
            if (m_caster.isDead)
            {
                m_rolling = false;

                // Stopping the coroutine keeps it from running the same teardown a second time
                // after the caster's death.
                StopAllCoroutines();

                Game.canSwitchActors = true;

                foreach (var t in m_hitActors)
                {
                    (t as Actor).RemoveRPGEffect(effect, m_caster.gameObject);
                }
                m_hitActors.Clear();

                m_caster.turnSpeed = m_origTurnSpeed;
                m_caster.moveSpeed = m_origMoveSpeed;

                ScriptedRPGSkill ss = parent as ScriptedRPGSkill;
                ss.HardRemoveFromScene();

                return;
            }

            if (!Game.player.IsIgnoreInput(true) && !Script.cutscene.isCutscene)
            {
                m_caster.Move(1, true);
            }

            // When directional input is near zero (sqrMagnitude 0.1, about 0.32 in length), the
            // caster keeps facing its current forward direction.
            if (m_caster.controlDirection.sqrMagnitude <= 0.1f)
            {
                m_caster.Face(m_caster.transform.forward);
            }

            int pickedCount;

            List<Actor> actors = Game.Instance.actors;

            // Picks actors over a full 360 degrees within radius of the body center, closest
            // first.
            IPickable[] pickedTargets = m_caster.PickCollidersFromArray<Actor>(radius, 360f, m_caster.transform.forward, ref actors, Actor.PickSortType.Closest, out pickedCount, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter));

            var ai = (AIController)null;
            Actor actor = null;

            for (int i = 0; i < pickedTargets.Length; i++)
            {
                actor = pickedTargets[i] as Actor;
                ai = pickedTargets[i] as AIController;

                if (actor == null)
                {
                    continue;
                }

                if (!UnityUtils.IsInLayer(actor.gameObject.layer, parent.AttackMask(m_caster)))
                {
                    continue;
                }

                // Alive non-AI actors qualify. An AI must be alive and targettable, and must be
                // either not a summon or already in the Summoned state. A listed actor that stops
                // qualifying loses the effect at once.
                if ((actor != null && ai == null && !actor.isDead) ||
                    (ai && !ai.isDead && ai.targettable && (!ai.summons || ai.summons && ai.summonState == AIController.SummonState.Summoned)))
                {
                    if (!m_hitActors.Contains(actor))
                    {
                        m_hitActors.Add(actor);
                        actor.AddRPGEffect(effect, m_caster.gameObject);
                    }
                }
                else if (m_hitActors.Contains(actor))
                {
                    actor.RemoveRPGEffect(effect, m_caster.gameObject);
                    m_hitActors.Remove(actor);
                }
            }

            // Drops actors no longer picked. For example, if the list holds {A,B} and this frame
            // picks {B,C}, the loop adds C, A lands here and loses the effect, and the list
            // becomes {B,C}.
            var difference = m_hitActors.Except(pickedTargets).ToList();

            foreach (var t in difference)
            {
                (t as Actor).RemoveRPGEffect(effect, m_caster.gameObject);
            }

            m_hitActors = m_hitActors.Except(difference).ToList();
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_proj = null;
        m_rolling = false;

        m_caster = caster as PlayerController;

        // StartCoroutine runs StopRolling up to its first yield before returning, so m_rolling is
        // already true and actor switching is blocked when OnCast returns.
        StartCoroutine(StopRolling(rollDuration));

        if (m_caster)
        {
            m_caster.overrideMove = true;
            m_caster.canAttack = false;

            m_origTurnSpeed = m_caster.turnSpeed;
            m_origMoveSpeed = m_caster.moveSpeed;

            m_caster.turnSpeed = turnSpeed;
            // A base moveSpeed of 3 with multiplier 4 gives 12. The stored originals are written
            // back when the roll ends.
            m_caster.moveSpeed = m_origMoveSpeed * moveSpeedMultiplier;
        }

        return false;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();
    }

    public IEnumerator StopRolling(float duration)
    {
        // Starts the roll as well as ending it. The time between these two blocks is the roll.
        m_rolling = true;
        Game.canSwitchActors = false;
        yield return new WaitForSeconds(duration);
        m_rolling = false;
        Game.canSwitchActors = true;

        foreach (var t in m_hitActors)
        {
            (t as Actor).RemoveRPGEffect(effect, m_caster.gameObject);
        }
        m_hitActors.Clear();

        if (m_caster)
        {
            m_caster.turnSpeed = m_origTurnSpeed;
            m_caster.moveSpeed = m_origMoveSpeed;
        }

        ScriptedRPGSkill ss = parent as ScriptedRPGSkill;
        ss.HardRemoveFromScene();
    }
}
