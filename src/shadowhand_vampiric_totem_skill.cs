/*
 * Runs a timed totem that pulses damage at a fixed point in front of the caster and turns part of
 * that damage into healing. OnCast kills any totem left by the previous cast through the static
 * skillInstance. It then builds the shared DamageConfig and hit buffer, spawns the totem and
 * resets the timers that Update reads. Each damageInterval, Update gathers colliders in range,
 * applies the effect and damage to qualifying RPG actors, draws trails from the totem to each
 * target and back to the caster, and heals. The skill object destroys itself when duration runs
 * out, or through OnSpawnDeath if the totem dies first.
 */
using UnityEngine;

public class shadowhand_vampiric_totem_skill : SkillScript
{
    /// <summary>
    /// Shared by every instance of this class and points at the most recent cast, so the next
    /// OnCast can kill that cast's totem and destroy its object before taking the slot.
    /// </summary>
    public static shadowhand_vampiric_totem_skill skillInstance;

    [Header("Main skill settings")]
    public float duration = 7;                      // Skill duration
    public float damage = 125;                      // Damage amount
    public float finalDamageMultiplier = 1f;     // Skill damage final multiplier
    public float damageInterval = 1;                // Interval between damages
    public float healFromDamageMultiplier = 0.5f;   // Multiplier of how much we will heal from damage done
    public float range = 3f;                        // Skill range 
    /// <summary>
    /// Also sizes the collider buffer in OnCast; OverlapSphereNonAlloc stops filling at the buffer
    /// length, so extra actors in range are not hit on that pulse.
    /// </summary>
    public int maximumActorsHit = 20;               // Maximum actors that we could hit (doesnt include caster)

    [Header("Spawn settings")]
    public float totemSpawnRange = 1f;

    public RPGActor.ElementType elementType;

    public RPGEffect effect;

    public GameObject totem;

    [Header("Simple Particle trail FX")]
    public FX lineFxDamage;
    public FX lineFxHeal;
    public float lineDuration = 0.3f;
    /// <summary>
    /// Divisor applied to the trail length in SetChainTiling to get the texture repeat count.
    /// </summary>
    public float lineTilingMultiplierByDistance = 3.14f;

    // Private
    private Actor m_caster;
    private Actor m_spawn;
    private DamageConfig m_dmgCfg;
    private Vector3 m_spawnPosition;
    /// <summary>
    /// Reused for every pulse so the query allocates no new array; only the first m_hittedActors
    /// entries are valid after each query.
    /// </summary>
    private Collider[] m_hitActors;
    private float m_timer;
    private float m_damageIntervalTimer;
    private int m_hittedActors;
    private bool m_active;

    public void Update()
    {
        if (m_active == true)
        {
            // Duration
            if (m_timer < duration)
            {
                m_timer += Time.deltaTime;

                // Damage interval
                if (m_damageIntervalTimer < damageInterval)
                {
                    m_damageIntervalTimer += Time.deltaTime;
                }
                else
                {
                    // Set hitted actorscount and which actors we hit
                    m_hittedActors = Physics.OverlapSphereNonAlloc(m_spawnPosition, range, m_hitActors, (int)m_caster.attackMask);

                    bool dealtDamage = false;

                    float dealtDamageTotal = 0f;

                    // Loop through hit actors
                    for (int i = 0; i < m_hittedActors; i++)
                    {
                        // Return if collider is not there
                        if (m_hitActors[i] == null)
                            continue;

                        // Check if actor is actual rpg actor
                        RPGActor rpgActor = m_hitActors[i].GetComponent<RPGActor>();
                        AIController aiController = m_hitActors[i].GetComponent<AIController>();

                        // Return it its altual rpg actor
                        if (rpgActor == null)
                            continue;

                        // Return if this actor is a summon and isnt already summoned
                        if (aiController != null)
                        {
                            // Summons that have not reached the Summoned state are skipped, so
                            // they get neither the effect nor damage.
                            if (aiController.summons == true)
                            {
                                if (aiController.summonState != AIController.SummonState.Summoned)
                                    continue;
                            }
                        }

                        if (effect)
                            rpgActor.AddRPGEffect(effect, m_caster.gameObject);

                        // Do damage
                        rpgActor.DealDamage(damage, m_caster.gameObject, m_dmgCfg);

                        // Healing is based on the finalDamageDoneOut field read from the shared
                        // config after each DealDamage call, not on the raw damage value.
                        dealtDamageTotal += m_dmgCfg.finalDamageDoneOut;

                        // Set flag
                        dealtDamage = true;

                        // Spawn trail FX
                        if (lineFxDamage)
                        {
                            SimpleParticleTrail spt = FX.Spawn(lineFxDamage, m_spawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity).GetComponent<SimpleParticleTrail>();

                            if (spt)
                            {
                                spt.duration = lineDuration;
                                spt.target = rpgActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                                spt.TargetTransform = rpgActor.GetBodyMarker(Actor.BodyMarker.BodyCenter);

                                spt.FadeInTrails();

                                SetChainTiling(m_spawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, rpgActor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position,
                                    spt.lineRenderers[0].material);
                            }
                        }
                    }

                    // Example: two targets reporting 100 each with a multiplier of 0.5 give 200 *
                    // 0.5 = 100 healing. Totals of 0.1 or less heal nobody.
                    float totalHealing = dealtDamageTotal * healFromDamageMultiplier;

                    if (totalHealing > 0.1f)
                    {
                        // If the caster is the player
                        if (m_caster is PlayerController)
                        {
                            // Go through all usable actors (PCs exceot our currently playing)
                            for (int i = 0; i < Game.usableActors.Length; i++)
                            {
                                for (int j = 0; j < Game.playableActors.Length; j++)
                                {
                                    // If were able to find this usable actor then buff it
                                    if (Game.playableActors[j].uniqueName == Game.usableActors[i] && Game.playableActors[j])
                                    {
                                        Game.playableActors[j].OnHeal(dealtDamageTotal * healFromDamageMultiplier);
                                    }
                                }
                            }
                        }
                        // Otherwise check if caster is an AI
                        else if (m_caster is AIController)
                        {
                            // Heal
                            m_caster.OnHeal(dealtDamageTotal * healFromDamageMultiplier);
                        }
                    }

                    // Spawn trail FX to caster
                    if (dealtDamage == true)
                    {
                        if (lineFxHeal)
                        {
                            SimpleParticleTrail spt = FX.Spawn(lineFxHeal, m_spawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity).GetComponent<SimpleParticleTrail>();

                            if (spt)
                            {
                                spt.duration = lineDuration;
                                spt.target = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                                spt.TargetTransform = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter);

                                spt.FadeInTrails();

                                SetChainTiling(m_spawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position,
                                    spt.lineRenderers[0].material);
                            }
                        }
                    }

                    // Reset 
                    m_damageIntervalTimer = 0;
                }
            }
            else
            {
                // Clear spawn
                if (m_spawn)
                {
                    // The death delegate is detached before Kill so killing the totem here does
                    // not also run OnSpawnDeath.
                    if (!m_spawn.isDead)
                    {
                        m_spawn.onDeathDelegate -= OnSpawnDeath;
                        m_spawn.Kill(null);
                    }
                }

                // Disable it
                m_active = false;
                Destroy(gameObject);
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        // Nullify other skills
        Clear();

        m_caster = caster;

        // A fresh buffer per cast matches the current maximumActorsHit.
        m_hitActors = new Collider[maximumActorsHit];

        // Initialize damage config
        m_dmgCfg = new DamageConfig();
        m_dmgCfg.elementType = elementType;
        m_dmgCfg.finalDamageMultiplier = finalDamageMultiplier;
        // A multiplier of 0 is replaced by 1 so the damage is not zeroed.
        if (m_dmgCfg.finalDamageMultiplier == 0) m_dmgCfg.finalDamageMultiplier = 1;

        // Spawn
        if (totem)
        {
            // Calculate positon
            m_spawnPosition = m_caster.transform.position + (m_caster.transform.forward * totemSpawnRange);

            // Spawn spest
            m_spawn = Game.Spawn(totem, m_spawnPosition, m_caster.transform.forward);

            // Set death delegate
            m_spawn.onDeathDelegate -= OnSpawnDeath;
            // Removing the handler before adding it keeps it from being attached twice.
            m_spawn.onDeathDelegate += OnSpawnDeath;

            // Ignore serializable
            VikingSerialization.IgnoreSerializable(m_spawn);
        }

        // Set active mode
        m_active = true;

        // Clear
        m_timer = 0f;
        m_damageIntervalTimer = 0f;

        skillInstance = this;

        return false;
    }

    /// <summary>
    /// Kills the previous cast's totem if it is still alive, without triggering its OnSpawnDeath,
    /// then destroys that cast's object and clears skillInstance. OnCast runs this before assigning
    /// skillInstance = this.
    /// </summary>
    public void Clear()
    {
        // Remove spawn
        if (skillInstance)
        {
            if (skillInstance.Spawn)
            {
                if (!skillInstance.Spawn.isDead)
                {
                    skillInstance.Spawn.onDeathDelegate -= skillInstance.OnSpawnDeath;
                    skillInstance.Spawn.Kill(null);
                }
            }

            // Destroy gameobject
            if (skillInstance.gameObject)
            {
                Destroy(skillInstance.gameObject);
            }

            // Nullify
            skillInstance = null;
        }
    }

    /// <summary>
    /// Ends the skill early when the totem dies: it stops the pulses and destroys this skill
    /// object.
    /// </summary>
    void OnSpawnDeath()
    {
        m_spawn.onDeathDelegate -= OnSpawnDeath;

        // Disable it
        m_active = false;
        Destroy(gameObject);
    }

    // Sets trail fx chain tiling relative to distance
    void SetChainTiling(Vector3 from, Vector3 to, Material instancedMaterial)
    {
        float dist = Vector3.Distance(from, to);

        instancedMaterial.SetTextureScale("_MainTex", new Vector2(dist / lineTilingMultiplierByDistance, 1));
    }

    /// <summary>
    /// Lets Clear reach another cast's totem through skillInstance.
    /// </summary>
    public Actor Spawn { get { return m_spawn; } }
}
