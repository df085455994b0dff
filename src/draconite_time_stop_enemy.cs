/*
 * Runs an enemy time-stop. OnCast spawns a looping FX and applies effects to the player, to actors
 * in the caster's attack layers and to the caster. Update then advances a timer each frame. Near
 * the end it fades the loop and spawns a pre-end FX once. At duration it spawns an end FX,
 * triggers cooldowns on the caster as an AIController and destroys itself. Throughout, Update
 * writes the static PostFX time-stop strength and transition values.
 */
using UnityEngine;

public class draconite_time_stop_enemy : SkillScript
{
    public FX loopFx;
    public bool loopFxFollowPlayer;
    public FX preEndFx;
    public FX endFx;

    public float duration = 5.0f;
    public float preEnd = 1f;
    public bool spawnFxsOnSkillPos = true;
    public RPGEffect[] effects;
    public RPGEffect[] selfEffects;

    private float m_timer = 0f;
    private bool m_active = false;
    private FX m_loopFx;
    private Actor m_caster;
    private bool m_preEndTriggered = false;

    public void Update()
    {
        if(m_active)
        {
            if(m_timer < duration)
            {
                // The pre-end window opens preEnd seconds before duration, and the flag limits the
                // fade and FX to a single frame. With duration 5 and preEnd 1 it fires on the
                // first frame after 4 s.
                if (m_timer > duration - preEnd && !m_preEndTriggered)
                {
                    m_preEndTriggered = true;

                    if (m_loopFx != null)
                    { m_loopFx.FadeOut(); }

                    if (preEndFx)
                    { FX.Spawn(preEndFx, spawnFxsOnSkillPos ? transform.position : m_caster.transform.position, Quaternion.identity); }
                }
                m_timer += Time.deltaTime;
            }
            else
            {
                if (endFx)
                {FX.Spawn(endFx, spawnFxsOnSkillPos ? transform.position : m_caster.transform.position, Quaternion.identity); }
                (m_caster as AIController).TriggerCooldownForAllSkills();

                // Destroy is deferred to the end of the frame, so the PostFX writes below still
                // run once more this frame.
                m_active = false;
                Destroy(gameObject);
            }

            // Strength ramps from 0 to 1 over the first 0.25 s and back down over the last 0.25 s.
            // With duration 5 and a timer of 4.9 it is 1 - (4.9 - 4.75) / 0.25 = 0.4.
            if (m_timer < 0.25f)
            {
                LorvoZa.ImageEffects.PostFX.timeStopStrength = m_timer * 4f;
            }
            else if (m_timer >= duration - 0.25f)
            {
                LorvoZa.ImageEffects.PostFX.timeStopStrength = 1f - ((m_timer - (duration - 0.25f)) / 0.25f);
            }
            else
            {
                LorvoZa.ImageEffects.PostFX.timeStopStrength = 1f;
            }

            if (m_timer < 1.25f)
            {
                // Rises at 0.8 per second, so it reaches 1 exactly at 1.25 s, matching the cutoff.
                LorvoZa.ImageEffects.PostFX.timeStopTransitionFactor = (m_timer * 0.8f);
            }
            else
            {
                LorvoZa.ImageEffects.PostFX.timeStopTransitionFactor = 1f;
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster;

        if(loopFx)
        { m_loopFx = FX.Spawn(loopFx, caster.transform.position, Quaternion.identity, loopFxFollowPlayer ? caster.transform : null).GetComponent<FX>(); }

        m_preEndTriggered = false;
        m_timer = 0f;
        m_active = true;

        var actorsList = Game.Instance.actors;
        if(effects != null)
        {
            for(int i = 0; i < effects.Length; i++)
            {
                // Each effect goes to the player directly, apart from the layer test on the actor
                // list below.
                Game.player.AddRPGEffect(effects[i], caster.gameObject);

                for(int j = 0; j < actorsList.Count; j++)
                {
                    // Only actors whose layer is in the skill's attack mask for this caster are
                    // affected. The inner loop makes one full pass over all actors per effect.
                    if (UnityUtils.IsInLayer(actorsList[j].gameObject.layer, parent.AttackMask(caster)))
                    { actorsList[j].AddRPGEffect(effects[i], caster.gameObject); }
                }
            }
        }

        if(selfEffects != null)
        {
            for (int i = 0; i < selfEffects.Length; i++)
            {
                caster.AddRPGEffect(selfEffects[i], caster.gameObject);
            }
        }

        return false;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();
    }
}
