/*
 * Makes an AI caster fake its death, become untargetable, then reappear at a random navmesh point
 * around its starting position. OnCast picks the destination, spawns a pooled dummy rift and hides
 * the caster. Update advances m_skillTimer toward m_duration and may launch warp skills. It then
 * teleports the caster either at once or after m_warpFinishTimer, and finally m_spawnFinishTimer
 * restores the caster and removes the parent skill. Only an AIController caster drives Update,
 * since m_caster is null for any other actor type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class summoning_rift_relocate_skill : SkillScript
{
    /// <summary>
    /// x and y are the minimum and maximum teleport distance; y is also the navmesh search radius.
    /// </summary>
    public Vector2 rangeRadius = new Vector2();

    public Vector2 rangeDuration = new Vector2();

    public GameObject dummyRift;

    public RPGSkill warpSkill;

    // Skill state
    protected List<Actor> m_spawn = new List<Actor>();
    protected AIController m_caster;
    private float m_duration = 1f;

    public float initialDelay = 1f;

    public float startAnimDelay = 1f;

    public float repeatDelay = 2f;

    protected RandomGenerator m_randomGenerator = new RandomGenerator();

    private float m_skillTimer;
    private float m_tickTimer;

    protected Animator m_dummyRift;

    protected Vector3 m_targetPos = new Vector3();
    
    private float m_spawnFinishTimer;
    private float m_warpFinishTimer;

    #region Logic

    public void Update()
    {
        // Counts down 1.5 seconds after the teleport, then undoes OnCast's hiding and ends the
        // skill.
        if (m_spawnFinishTimer > 0)
        {
            m_spawnFinishTimer -= Time.deltaTime;

            if (m_spawnFinishTimer <= 0)
            {
                // Make attackable
                if (m_caster)
                {
                    m_caster.MakeAttackable(true);
                    m_caster.MakeTargettable(true);
                    m_caster.SetNavAgentEnabled(true);
                    m_caster.ChangeMeshLayersRecursive(m_caster.transform, "enemy");
                }

                m_skillTimer = 0f;

                // Remove skill
                ScriptedRPGSkill parentSkill = parent as ScriptedRPGSkill;
                parentSkill.HardRemoveFromScene();

                return;
            }
        }

        // Delayed summon
        if (m_warpFinishTimer > 0)
        {
            m_warpFinishTimer -= Time.deltaTime;

            if (m_warpFinishTimer <= 0)
            {
                m_warpFinishTimer = 0f;

                m_caster.TeleportTo(m_targetPos);
                m_caster.animator.SetTrigger("resurrect");
                m_caster.animator.ResetTrigger("fake_death");
                m_spawnFinishTimer = 1.5f;
                m_caster.SpawnBodyFXs();

                if (m_dummyRift != null)
                {
                    Lean.LeanPool.Despawn(m_dummyRift.gameObject);
                }
                m_dummyRift = null;
            }
        }


        if (m_caster && m_skillTimer < m_duration)
        {
            m_skillTimer += Time.deltaTime;
            m_tickTimer -= Time.deltaTime;

            // With m_duration 1 and the default repeatDelay of 2, the bound m_duration -
            // repeatDelay is -1, which m_skillTimer never reaches. Warp skills spawn only when
            // repeatDelay is below m_duration and initialDelay is also below it.
            if (m_duration  > initialDelay && m_skillTimer <= m_duration - repeatDelay && m_tickTimer <= 0f)
            {
                m_tickTimer = repeatDelay;

                SpawnWarpSkill(m_caster);
            }

            // Spawn at the end
            if (m_skillTimer >= m_duration)
            {
                // The test means m_tickTimer is below -0.2. OnCast leaves it at 0 and it drops by
                // deltaTime each frame, so after the one-second duration with no warp tick it sits
                // near -1 and the teleport happens at once.
                if (m_tickTimer + 0.3f < 0.1f)
                {
                    m_caster.TeleportTo(m_targetPos);
                    m_caster.animator.SetTrigger("resurrect");
                    m_caster.animator.ResetTrigger("fake_death");
                    m_spawnFinishTimer = 1.5f;
                    m_caster.SpawnBodyFXs();

                    if (m_dummyRift != null)
                    {
                        Lean.LeanPool.Despawn(m_dummyRift.gameObject);
                    }
                    m_dummyRift = null;
                }
                else
                {
                    // Otherwise the teleport waits m_tickTimer + 0.3 seconds, for example 0.8 s
                    // when a tick left 0.5.
                    m_warpFinishTimer = m_tickTimer + 0.3f;
                    m_tickTimer = 0f;
                }
            }
        }
    }

    /// <summary>
    /// Returns the dummy rift to the pool if the skill is destroyed before the teleport despawned
    /// it.
    /// </summary>
    public void OnDestroy()
    {
        if (m_dummyRift != null)
        {
            Lean.LeanPool.Despawn(m_dummyRift.gameObject);
        }
        m_dummyRift = null;
    }

    public override bool OnCast(Actor caster, Transform target)
    {
        // Initialize
        m_caster = caster as AIController;
        m_skillTimer = 0f;
        m_tickTimer = 1f;
        

        // Choose a random direction for next teleport
        float directionAngle = UnityEngine.Random.Range(0f, 360f);

        if (dummyRift != null)
        {
            if (!Lean.LeanPool.IsPrefabPreloaded(dummyRift))
            {
                // Preloading one copy ensures the pool has the prefab before the Spawn below.
                Lean.LeanPool.Preload(dummyRift, 1);
            }

            GameObject go = Lean.LeanPool.Spawn(dummyRift);

            if (go != null)
            {
                m_dummyRift = go.GetComponent<Animator>();
            }
        }


        // Calculate the direction
        Vector3 direction = caster.transform.forward.normalized;
        // Rotates the caster's facing by a random angle about the vertical axis, so any horizontal
        // direction can be chosen.
        direction = Quaternion.AngleAxis(directionAngle, Vector3.up) * direction;

        // Define the spawn position
        m_targetPos = caster.startingPosition + direction * UnityEngine.Random.Range(rangeRadius.x, rangeRadius.y);

        // Navmesh position
        NavMeshHit recastHit = new NavMeshHit();
        // An area mask of -1 accepts every navmesh area; if no point lies within rangeRadius.y,
        // the caster returns to its starting position.
        if (NavMesh.SamplePosition(m_targetPos, out recastHit, rangeRadius.y, -1))
        {
            m_targetPos = recastHit.position;
        }
        else
        {
            // No valid navmesh position, stay at the starting position
            m_targetPos = caster.startingPosition;
        }


        caster.WipeBodyFXs(false);
        caster.animator.SetTrigger("fake_death");
        caster.animator.ResetTrigger("resurrect");


        // Make unattackable
        if (m_caster)
        {
            m_caster.MakeAttackable(false);
            m_caster.MakeTargettable(false);
            m_caster.SetNavAgentEnabled(false);
            m_caster.ChangeMeshLayersRecursive(m_caster.transform, "enemy_ignore");
        }

        // These override the start values set above: the duration is fixed at 1 and the tick timer
        // starts at 0, not 1.
        m_duration = 1f;

        m_tickTimer = 0f;

        return false;
    }

    public override void OnCastEnd()
    {
        base.OnCastEnd();
    }

    #endregion

    #region Helpers

    private void SpawnWarpSkill(Actor caster)
    {
        // Outside the dreamworld no warp skill is created, and the dummy rift does not animate.
        if (!Game.isDreamworld)
            return;

        // Choose a random direction
        float directionAngle = UnityEngine.Random.Range(0f, 360f);

        // Calculate the direction
        Vector3 direction = caster.transform.forward.normalized;
        direction = Quaternion.AngleAxis(directionAngle, Vector3.up) * direction;

        // Define the spawn position
        Vector3 spawnPos = caster.startingPosition + direction * UnityEngine.Random.Range(0f, rangeRadius.y);

        // Navmesh position
        NavMeshHit recastHit = new NavMeshHit();
        if (NavMesh.SamplePosition(spawnPos, out recastHit, rangeRadius.y, -1))
        {
            spawnPos = recastHit.position;
        }
        else
        {
            spawnPos = caster.startingPosition;
        }

        GameObject teleportationSkill = (GameObject)Object.Instantiate(warpSkill.gameObject, spawnPos, Quaternion.identity);
        teleportationSkill.name = string.Format("Area skill ({0}) [by: {1}]", warpSkill.gameObject.name, name);

        ActiveRPGSkill skill = teleportationSkill.GetComponent<ActiveRPGSkill>();

        // Runs the copy's whole cast sequence immediately, with no target.
        skill.StartCasting(caster);
        skill.Cast(caster, null);
        skill.CastEnd(false);
        

        if (m_dummyRift != null)
        {
            Game.DoCoroutine(AttackAnim(m_dummyRift, spawnPos));
        }
    }

    /// <summary>
    /// Waits startAnimDelay, moves the dummy rift to the warp point and pulses its "ground_attack"
    /// trigger for 0.2 s.
    /// </summary>
    IEnumerator AttackAnim(Animator dummy, Vector3 position)
    {
        // Spawn
        yield return new WaitForSeconds(startAnimDelay);

        dummy.transform.position = position;
        dummy.SetTrigger("ground_attack");
        yield return new WaitForSeconds(0.2f);
        dummy.ResetTrigger("ground_attack");
    }
    #endregion
}
