/*
 * Boss script for the wasp queen. Awake hooks the AI's cast event, and each cast of a skill whose
 * name starts with wasp_queen_cocoon starts SpawnWasps, which tops the wasp spawners up to
 * maxSpawns. Every spawned wasp registers OnSpawnDeath, which lowers the static spawnedWasps
 * counter. On death the queen clears the bossfight obstacles, closes the entry blocks, makes the
 * wall damageable and interactable, opens the roots, resets the counter, re-enables saving, sets
 * ch3_hc_queen_dead to 2, restores the common music and autosaves.
 */
using UnityEngine;
using System.Collections;

public class ch3_hc_wasp_queen : ActorScript
{
    public GameObject waspPrefab;

    public GameObject waspKamikazePrefab;

    public ActorSpawner[] waspSpawners;

    /// <summary>
    /// Static, so the count is shared by every instance until OnDeath sets it back to zero. The
    /// spawn cap is worked out from the spawners' counts, not from this field.
    /// </summary>
    public static int spawnedWasps = 0;

    public int maxSpawns = 4;

    private AIController m_ai;

    public ch3_hc_wasp_queen() : base()
    {
    }

    public override void Awake()
    {
        base.Awake();
        // m_actor must be an AIController. Otherwise the cast yields null and the subscription on
        // the next line throws.
        m_ai = m_actor as AIController;
        m_ai.onCastStart += OnCastedSkill;
    }

    public override void OnDeath()
    {
        Script.actor.setNavMeshObstacleEnabled("bossfight_obstacle_1", false);
        Script.actor.setNavMeshObstacleEnabled("bossfight_obstacle_2", false);
        Script.actor.setNavMeshObstacleEnabled("bossfight_obstacle_3", false);

        Script.playHelperAnimation("boss_entry_block_1", "close");
        Script.playHelperAnimation("boss_entry_block_2", "close");
        Script.playHelperAnimation("boss_entry_block_3", "close");
        Script.playHelperAnimation("boss_entry_block_4", "close");
        Script.playHelperAnimation("boss_entry_block_5", "close");
        Script.playHelperAnimation("boss_entry_block_6", "close");

        Script.actor.removeImunity("bossfight_destroy_wall", Actor.ImmunityType.Damage);
        ScriptShadows.enable_interaction("bossfight_destroy_wall");

        Script.fx.spawnFX("fx_spawner_bf_queen_died", "bossfight", false);

        // The Unity null check skips the trigger when the helper has no Animator.
        Animator animator = Script.getHelper("roots_anim_wasp_queen_helper_1").GetComponent<Animator>();
        if (animator)
        {
            animator.SetTrigger("open");
        }

        spawnedWasps = 0;

        ScriptShadows.enable_save();
        Script.quest.setQuestHelperState("ch3_hc_queen_dead", 2);
        MusicPlayer.Play("common");
        ScriptShadows.autosave(false);
    }

    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }

    private void OnCastedSkill(ActiveRPGSkill skill)
    {
        if (skill.name.StartsWith("wasp_queen_cocoon"))
        {
            Game.DoCoroutine(SpawnWasps());
        }
    }

    private void OnSpawnDeath(Actor wasp)
    {
        // Each wasp's handler is removed when it dies, and the counter is kept from going below
        // zero.
        wasp.onDeathDelegateSource -= OnSpawnDeath;
        spawnedWasps--;
        if (spawnedWasps < 0)
        {
            spawnedWasps = 0;
        }
    }

    private IEnumerator SpawnWasps()
    {
        yield return new WaitForSeconds(0.5f);

        int currentSpawnCount = 0;

        for (int i = 0; i < waspSpawners.Length; ++i)
        {
            currentSpawnCount += waspSpawners[i].currentSpawns;
        }

        // The spawners' current counts are summed and compared with maxSpawns. Example with
        // maxSpawns 4: if the spawners report 1 wasp, spawnCount is 3; at 4 or more, nothing
        // spawns.
        if (currentSpawnCount >= maxSpawns)
        {
            yield break;
        }
        int spawnCount = maxSpawns - currentSpawnCount;
        for (int i = 0; i < spawnCount; ++i)
        {
            int randSpawner = Random.Range(0, waspSpawners.Length);
            // Random.value above 0.5 picks the normal wasp, so the two kinds come out roughly
            // evenly.
            GameObject randPrefab = Random.value > 0.5f ? waspPrefab : waspKamikazePrefab;
            ActorSpawner spawner = waspSpawners[randSpawner];
            AIController spawnedWasp = spawner.Spawn(randPrefab, spawner.transform) as AIController;
            spawnedWasp.FadeIn(0.75f);
            spawnedWasp.SetTarget(Game.player, false);
            spawnedWasp.ignoreOcclusion = true;
            spawnedWasp.overrideIgnoreOcclusion = true;
            // Wasps spawn aimed at the player, with long chase ranges, and ignore occlusion so
            // they pursue from anywhere in the arena.
            spawnedWasp.chaseDistance = 150f;
            spawnedWasp.chaseFollowRadius = 150f;
            // Removing the handler before adding it keeps it from being attached twice to the same
            // wasp.
            spawnedWasp.onDeathDelegateSource -= OnSpawnDeath;
            spawnedWasp.onDeathDelegateSource += OnSpawnDeath;
            spawnedWasps++;
            // Each spawn is followed by a random 0.75 to 2 second pause.
            float toWait = Random.Range(0.75f, 2.0f);
            yield return new WaitForSeconds(toWait);
        }
    }
}
