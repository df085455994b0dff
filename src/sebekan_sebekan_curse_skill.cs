using UnityEngine;
using System.Collections.Generic;

public class sebekan_sebekan_curse_skill : SkillScript
{
    [Header("RPG Effect")]
    public RPGEffect effect;
    [Header("FX")]
    public FX onRedistributionDamageFX;
    public FX markFX;
    public GameObject line;

    Actor m_caster;
    bool m_enabled = false;
    float m_timer = 0;
    public float radius = 7f;
    public float duration = 10f;
    public float damageRedistributionPercent = 0.3f;
    public int maxHitCount = 3;
    public float lineDuration = 0.5f;
    List<PawnController> m_affectedPawns = new List<PawnController>();

    protected void Update()
    {
        if (m_enabled)
        {
            if (m_timer < duration) m_timer += Time.deltaTime;
            else
            {


                if (m_affectedPawns != null && m_affectedPawns.Count > 0)
                {
                    for (int i = 0; i < m_affectedPawns.Count; i++)
                    {
                        m_affectedPawns[i].onDamageDelegateSource -= OnDamage;
                    }
                }


                m_affectedPawns.Clear();
                Object.Destroy(gameObject);
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster;
        m_affectedPawns.Clear();
        if (target)
        {
            Collider[] result = Physics.OverlapSphere(target.position, radius, caster.attackMask);

            if (result != null && result.Length > 0)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    AIController ai = result[i].GetComponent<AIController>();

                    if (ai && !ai.isDead)
                    {
                        if (!ai.summons || ai.summons && ai.summonState == AIController.SummonState.Summoned)
                        {
                            if (ai.targettable && !m_affectedPawns.Contains(ai) && m_affectedPawns.Count < maxHitCount)
                            {
                                m_affectedPawns.Add(ai);

                                ai.onDamageDelegateSource -= OnDamage;
                                ai.onDamageDelegateSource += OnDamage;
                                ai.AddRPGEffect(effect, m_caster.gameObject);
                            }
                        }
                    }
                }

                m_timer = 0;

                m_enabled = true;
                return false;
            }
            else return true;
        }
        else return true;
    }

    void OnDamage(Actor source, float damage, GameObject damager, DamageConfig cfg)
    {
        if (!cfg.chainDamage)
        {
            DoChainedDamage(source, cfg, damage);
        }
    }

    void DoChainedDamage(Actor target, DamageConfig cfg, float damage)
    {
        var config = new DamageConfig(cfg);
        config.chainDamage = true;

        float chainedDamage = damage * damageRedistributionPercent;


        if (m_affectedPawns != null && m_affectedPawns.Count > 0)
        {
            for (int i = 0; i < m_affectedPawns.Count; i++)
            {

                if (!m_affectedPawns[i].isDead)
                {
                    if (m_affectedPawns[i] != target)
                    {
                        m_affectedPawns[i].DealDamage(chainedDamage, m_caster.gameObject, config);

                        if (onRedistributionDamageFX)
                        {
                            FX.Spawn(onRedistributionDamageFX, m_affectedPawns[i].GetBodyMarker(Actor.BodyMarker.BodyCenter), false);
                        }
                    }
                    if (line != null)//Chained lines
                    {
                        if (i < (m_affectedPawns.Count - 1) && m_affectedPawns[i] != null && !m_affectedPawns[i].isDead && line != null && m_affectedPawns[i].GetBodyMarker(Actor.BodyMarker.BodyCenter) != null)
                        {
                            GameObject lineObj = Object.Instantiate(line, m_affectedPawns[i].GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity);

                            SimpleParticleTrail trail = lineObj.GetComponent<SimpleParticleTrail>();
                            trail.origin = m_affectedPawns[i].GetBodyMarker(Actor.BodyMarker.BodyCenter);

                            trail.duration = lineDuration;

                            trail.target = m_affectedPawns[i + 1].GetBodyMarker(Actor.BodyMarker.BodyCenter).position;

                            trail.FadeInTrails();
                        }
                    }

                }
                else
                {
#if UNITY_EDITOR
                    GuiMain.Instance.panel.ShowMessage("current pawn is dead!", 2);
#endif
                }


            }
        }

    }
}
