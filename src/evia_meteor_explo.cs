/*
 * Applies a damage effect to enemies within radius of this object for duration seconds, and
 * removes it as they leave. OnCast shifts the object by offset and forwardOffset and resets its
 * lists. Update then gathers nearby actors each frame, adds the effect to new ones in the attack
 * mask and strips it from those no longer in range. m_hitEnemies holds the actors that currently
 * have the effect, while m_affectedActors holds every actor ever hit, so ClearEffects can remove
 * the effect from the living ones at the end.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using brireto;

public class evia_meteor_explo : SkillScript
{
    [Header("Damage rpg effect")]
    public RPGEffect effect;

    [Header("FXs")]
    public FX onHitFx;
    public FX onEndFx;

    public float duration = 4f;
    public float radius = 2f;
    public Vector3 offset = Vector3.zero;
    public float forwardOffset = 0f;

    Actor m_caster;

    private float m_lifeTimer;
    private bool m_meteorRollStarted;
    private Vector3 m_startPosition;

    private List<IPickable> m_hitEnemies = new List<IPickable>();
    private List<Actor> m_affectedActors = new List<Actor>();

    public void Update()
    {
        if(m_meteorRollStarted)
        {
            if (m_lifeTimer < duration)
            { m_lifeTimer += Time.deltaTime; }
            else
            {
                // At the end the effect is taken off every living actor ever hit, before the end
                // FX. Destroy is deferred, so the rest of this frame's pass still runs.
                ClearEffects();
                if (onEndFx)
                { FX.Spawn(onEndFx, transform.position, Quaternion.identity); }

                Destroy(gameObject);
            }

            int actorsCount = 0;

            List<Actor> actors = Game.Instance.actors;
            List<IPickable> picks = new List<IPickable>();

            for (int i = 0; i < actors.Count; i++)
            {
                Actor a = actors[i];
                // Range is the full 3D distance between this object and each actor's transform.
                if (!picks.Contains(a) && Vector3.Distance(transform.position, a.transform.position) < radius)
                { picks.Add(a); }
            }

            actorsCount = picks.Count;

            Actor _actor = null;

            for (int i = 0; i < actorsCount; i++)
            {
                _actor = picks[i] as Actor;

                if (_actor == null) { continue; }

                if (!_actor.isDead)
                {
                    if (!UnityUtils.IsInLayer(_actor.gameObject.layer, parent.AttackMask(m_caster))) { continue; }

                    // Only actors not already holding the effect from this area get it, so it is
                    // applied once per entry into range.
                    if (!m_hitEnemies.Contains(_actor))
                    {
                        m_hitEnemies.Add(_actor);
                        _actor.AddRPGEffect(effect, m_caster.gameObject);

                        if (!m_affectedActors.Contains(_actor))
                        { m_affectedActors.Add(_actor); }

                        if (onHitFx)
                        { FX.Spawn(onHitFx, _actor.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true); }
                    }
                }
                else
                {
                    // A dead actor is dropped from the hit list without its effect being removed.
                    if (m_hitEnemies.Contains(_actor))
                    { m_hitEnemies.Remove(_actor); }
                }
            }

            // Actors still in the hit list but not found in range this frame have left. Their
            // effect is removed and they drop out of the list, so re-entering range applies it
            // again.
            List<IPickable> inactive = m_hitEnemies.Except(picks).ToList();

            foreach (var p in inactive)
            {
                (p as Actor).RemoveRPGEffect(effect, m_caster.gameObject);
            }

            m_hitEnemies = m_hitEnemies.Except(inactive).ToList();
        }
    }

    private void ClearEffects()
    {
        for (int i = 0; i < m_affectedActors.Count; i++)
        {
            if (!m_affectedActors[i].isDead)
            {
                Actor temp = m_affectedActors[i];
                if (temp) { temp.RemoveRPGEffect(effect, m_caster.gameObject); }
            }
        }

        m_affectedActors.Clear();
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        // The offset is in world space, while forwardOffset follows this object's facing.
        transform.position += offset;

        transform.position += transform.forward * forwardOffset;

        m_affectedActors.Clear();
        m_caster = caster;

        m_hitEnemies.Clear();
        m_meteorRollStarted = true;
        m_lifeTimer = 0f;

        return false;
    }
}
