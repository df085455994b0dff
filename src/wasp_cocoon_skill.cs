/*
 * Wraps the caster in a timed heal-over-time cocoon. OnCast locks actor switching, hides and roots
 * a player caster, strips debuffs, applies effectsOnCaster, heals once and arms Update. Update
 * heals every healInterval until duration passes, then heals once more. For a player caster it
 * then restores visibility, movement and turning and spawns the end FX. Finally it unlocks
 * switching and destroys the object. A dead caster cuts the timer short.
 */
using UnityEngine;

public class wasp_cocoon_skill : SkillScript
{
	public float duration = 6;
    public float healInterval = 0.5f;
    /// <summary>
    /// Each heal restores this share of the caster's maximum life, so 500 maximum life and a value
    /// of 10 give 50 per heal.
    /// </summary>
    [Range(0f, 100)]
    public float maxHpPercenentsHealPerTick = 10;
    
    [Header("On End FX")]
    public AttachFx onEndFx;

    [Header("RPG Effect")]
    public RPGEffect[] effectsOnCaster;

    float m_timer = 0;
    PawnController m_caster;
    PlayerController m_casterPlayer;
    bool m_active = false;

    float m_casterMaxHealth = 0;
    /// <summary>
    /// Recomputed on every read from the current maximumLife. It is zero when the caster is not a
    /// PawnController, and then no heal happens.
    /// </summary>
    float HealAmount { get { if (m_caster){ return (m_caster.maximumLife * 0.01f) * maxHpPercenentsHealPerTick; } return 0; } }
    float m_healAmount = 0;
    float m_healTimer;

    public void Update()
    {
        if (m_active)
        {
            if (m_timer < duration)
            {
                m_timer += Time.deltaTime;
                // A heal comes on the frame after m_healTimer reaches healInterval, and the timer
                // then restarts from zero. With 6 s and 0.5 s that gives about eleven ticks, plus
                // the heals at cast and at the end.
                if (m_healTimer < healInterval)
                {
                    m_healTimer += Time.deltaTime;
                }
                else
                {
                    if (!m_caster.isDead)
                    {
                        m_healTimer = 0;

                        if (m_caster.life < m_caster.maximumLife && this.HealAmount > 0)
                        {
                            m_caster.OnHeal(this.HealAmount);
                        }
                    }
                    else
                    {
                        // Pushes the timer past duration so the next frame takes the end branch.
                        // That branch skips healing the dead caster but still restores state.
                        m_timer = duration+.5f;
                        return;
                    }
                }
            }
            else
            {
                if(!m_caster.isDead)
                {
                    if (m_caster.life < m_caster.maximumLife && this.HealAmount > 0)
                    {
                        m_caster.OnHeal(this.HealAmount);
                    }
                }

                // Only a player caster was hidden and rooted in OnCast, so only it is restored. A
                // dead player stays hidden.
                if (m_casterPlayer)
                {
                    if (!m_casterPlayer.isDead)
                    {
                        m_casterPlayer.MakeVisible(true);
                    }
                    m_casterPlayer.canMove = true;
                    m_casterPlayer.canTurn = true;

                    if (onEndFx.fx != null)
                    {
                        FX.Spawn(onEndFx.fx, RPGSkill.GetAttachTransform(m_casterPlayer, onEndFx.attach).position, Quaternion.identity);
                    }
                }


				// Undoes the switching lock set in OnCast.
				Game.canSwitchActors = true;
                
                m_active = false;
                m_timer = 0;

                Destroy(gameObject);
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster as PawnController;
        m_timer = 0;
        m_healTimer = 0f;
        m_casterMaxHealth = caster.maximumLife;

		// Actor switching stays blocked until the end branch of Update.
		Game.canSwitchActors = false;
        PlayerController pCtrl = this.m_caster as PlayerController;
        if (pCtrl)
        {
            this.m_casterPlayer = pCtrl;
            pCtrl.MakeVisible(false);
            pCtrl.canMove = false;
            pCtrl.canTurn = false;
        }

        //--------------------------------------
        // Remove Debuffs + Debuffs SRPG Skills
        //--------------------------------------
        m_caster.RemoveSkillsDebuffsRPGEffectStatuses();

        //--------------------------------------
        // Add Effects On Caster
        //--------------------------------------
        if (effectsOnCaster != null && effectsOnCaster.Length > 0 && m_caster)
        {
            for(int i = 0;i < effectsOnCaster.Length; i++)
            {
                if(effectsOnCaster[i] != null)
                {
                    m_caster.AddRPGEffect(effectsOnCaster[i], m_caster.gameObject);
                }
            }
        }

        // Gives an immediate first heal before any interval passes.
        if (this.m_caster.life < this.m_caster.maximumLife && this.HealAmount > 0)
        {
            m_caster.OnHeal(this.HealAmount);
        }

        m_active = true;

        return false;
    }
}
