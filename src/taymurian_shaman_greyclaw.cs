/*
 * Runs a five-phase boss fight in which the actor named greyclaw is repeatedly hidden and shown.
 * In phases 1 and 3, a hit that drops life to 66% or 33% schedules the next phase through
 * m_phaseTimer, which Update counts down before calling ChangePhase. Phases 2 and 4 play summon
 * cutscenes, and phases 3 and 5 fade greyclaw back in. In phases 1, 3 and 5, hits can also start a
 * split: greyclaw fades out, three pooled projectiles spawn decoys where they land, and when the
 * last decoy dies a final projectile carries greyclaw back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class taymurian_shaman_greyclaw : ActorScript
{
    public enum GreyclawPhase
    {
        Phase1 = 1,
        Phase2 = 2,
        Phase3 = 3,
        Phase4 = 4,
        Phase5 = 5,
    }

    // Editable.
    public FollowingProjectile transportProjectile;
    /// <summary>
    /// Holds the helper names where greyclaw reappears. GreyclawFadeInCo and _OnSpawnDeath each
    /// pick one at random, so the array must not be empty.
    /// </summary>
    public string[] greyclawHelperSet;
    /// <summary>
    /// Each decoy set needs at least three helper names, because SplitCastEvent reads indices 0 to
    /// 2 of whichever set it picks. When a helper is missing, its decoy point falls back to a point
    /// on a circle around the boss.
    /// </summary>
    public string[] decoyHelperSet1;
    public string[] decoyHelperSet2;
    public string[] decoyHelperSet3;

    /// <summary>
    /// This serves both as the fallback distance of decoy and return points from their origin and
    /// as the nav mesh search radius used when snapping them.
    /// </summary>
    public float splitRadius = 3f;

    /// <summary>
    /// This is the percent chance that an eligible hit starts a split: Random.Range(0, 100) &lt; 30
    /// succeeds for 30 of its 100 possible values.
    /// </summary>
    public int splitChangeOnHit = 30;
    /// <summary>
    /// This is copied into m_splitCooldown when the last decoy dies, not when the split is cast, so
    /// the cooldown only starts once the decoys are cleared.
    /// </summary>
    public float splitCooldown = 10f;

    // Runtime.
    private GreyclawPhase m_phase = GreyclawPhase.Phase1;
    /// <summary>
    /// Update counts this down every frame, and a split can start only once it is at 0 or below.
    /// </summary>
    private float m_splitCooldown = 0f;
    /// <summary>
    /// This is the delay before m_nextPhase is applied; ChangePhase fires on the single frame where
    /// it crosses from positive to 0 or below.
    /// </summary>
    private float m_phaseTimer = 0f;
    /// <summary>
    /// This lets the summon coroutines skip their fallback spawn when the cast callback has already
    /// spawned the fury. It is reset at the end of each summon coroutine and on entering phase 1.
    /// </summary>
    private bool m_furySpawned = false;
    /// <summary>
    /// Both the skill callback and CastSplitFallback call SplitCastEvent, and this flag makes the
    /// handler run only once per split. CastSplit clears it, and so does the end of
    /// GreyclawFadeInCo.
    /// </summary>
    private bool m_splitCast = false;
    /// <summary>
    /// This is true from the hit that schedules a phase change until ChangePhase runs, and
    /// meanwhile it blocks both rescheduling and split casts.
    /// </summary>
    private bool m_changingPhase = false;
    /// <summary>
    /// Holds the decoy projectiles still in flight; OnFinishProjectile removes each one as it
    /// lands.
    /// </summary>
    protected List<Projectile> m_projectiles = new List<Projectile>();
    /// <summary>
    /// Holds the live decoys; when this list empties, greyclaw is sent back.
    /// </summary>
    protected List<Actor> m_spawn = new List<Actor>();
    protected RandomGenerator m_randomGenerator = new RandomGenerator();

    
    /// <summary>
    /// This is the phase number applied when m_phaseTimer runs out; OnHit sets it to 2 or 4.
    /// </summary>
    private int m_nextPhase = 1;

    public int phase
    {
        get { return (int)m_phase; }
    }


    public void Update()
    {
        if (m_splitCooldown > 0)
            m_splitCooldown -= Time.deltaTime;

        // The inner check passes only on the frame the timer crosses zero, so each scheduled
        // change fires once; at 60 frames per second, 1.5 seconds fires on about the 90th frame.
        if (m_phaseTimer > 0)
        {
            m_phaseTimer -= Time.deltaTime;
            if (m_phaseTimer <= 0)
            {
                switch (m_nextPhase)
                {
                    case 1:
                        ChangePhase(GreyclawPhase.Phase1);
                        break;
                    case 2:
                        ChangePhase(GreyclawPhase.Phase2);
                        break;
                    case 3:
                        ChangePhase(GreyclawPhase.Phase3);
                        break;
                    case 4:
                        ChangePhase(GreyclawPhase.Phase4);
                        break;
                    case 5:
                        ChangePhase(GreyclawPhase.Phase5);
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Both branches remove the arena obstacle and the barrier effect. The demo branch immediately
    /// shows its popup, sets ch4shamankilled and enables the travel point. The normal branch
    /// instead passes BarkShamanDead01 by name to ScriptShadows.wait along with the first popup.
    /// </summary>
    public override void OnDeath()
    {

        if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
        {
            ScriptShadows.add_player_popup("#11427", 3f);
            Script.quest.setQuestHelperState("ch4shamankilled", 2);
            Script.actor.setNavMeshObstacleEnabled("ch4_fep_shamanbossfight_obstacle", false);
            Script.fx.enableFX(false, "shaman_boss_barrier");
            Script.obj.makeInteractable("ch4_travelpoint_lowkya", true);
        }
        else
        {
            ScriptShadows.wait(ScriptShadows.add_player_popup("#11425", 2f), "taymurian_shaman_greyclaw", "BarkShamanDead01");
            Script.actor.setNavMeshObstacleEnabled("ch4_fep_shamanbossfight_obstacle", false);
            Script.fx.enableFX(false, "shaman_boss_barrier");
        }

        // This end-of-fight cleanup runs in both modes.
        Script.camera.forceAnimatorZone("boss_arena", false);
        MusicPlayer.Play("common");
        ScriptShadows.enable_save();
    }

    public override void OnInteract()
    {
        // Called by ActorScript.
    }

    /// <summary>
    /// Phases 2 and 4 have no case here, so hits during the summon phases neither split nor
    /// schedule a change.
    /// </summary>
    public override void OnHit(float damage)
    {
        switch (m_phase)
        {
            case GreyclawPhase.Phase1:
                {
                    // A hit that leaves the boss at 0.65 sets m_nextPhase to 2 and starts a 1.5
                    // second timer; a timer that is already running is kept rather than restarted.
                    if (m_actor.lifePercent <= 0.66f && m_changingPhase == false)
                    {
                        m_nextPhase = 2;
                        m_changingPhase = true;

                        if (m_phaseTimer <= 0)
                            m_phaseTimer = 1.5f; // Small delay after greyclaw falling down, before boss waking up.

                        // Zeroing every skill's cast chance keeps the boss from using skills until
                        // SetSkillChances restores three of them in phase 3 or 5.
                        for (int i = 0; i < m_actor.skills.list.Count; i++)
                        {
                            m_actor.skills.list[i].castChance = 0f;
                        }
                    }
                    else
                    {
                        // Otherwise the hit may start a split, but only when the cooldown has
                        // expired and no phase change is pending.
                        if (m_splitCooldown <= 0 && m_changingPhase == false && Random.Range(0, 100) < splitChangeOnHit)
                        {
                            CastSplit();
                        }
                    }
                    break;
                }

            case GreyclawPhase.Phase3:
                {
                    // This follows the same pattern at 33% life and schedules phase 4.
                    if (m_actor.lifePercent <= 0.33f && m_changingPhase == false)
                    {
                        m_nextPhase = 4;
                        m_changingPhase = true;

                        if (m_phaseTimer <= 0)
                            m_phaseTimer = 1.5f; // Small delay after greyclaw falling down, before boss waking up.

                        for (int i = 0; i < m_actor.skills.list.Count; i++)
                        {
                            m_actor.skills.list[i].castChance = 0f;
                        }
                    }
                    else
                    {
                        if (m_splitCooldown <= 0 && m_changingPhase == false && Random.Range(0, 100) < splitChangeOnHit)
                        {
                            CastSplit();
                        }
                    }
                    break;
                }
            case GreyclawPhase.Phase5:
                {

                    // Phase 5 has no later phase, so there is no pending-change check here.
                    if (m_splitCooldown <= 0 && Random.Range(0, 100) < splitChangeOnHit)
                    {
                        CastSplit();
                    }

                    break;
                }

        }
    }

    /// <summary>
    /// Applies the new phase and clears m_changingPhase so that hits can schedule the next change.
    /// Phase 1 sets minimumLifePercent to 0.6, below the 0.66 check in OnHit; phase 3 sets it to
    /// 0.3, below 0.33; phase 5 sets it to 0.
    /// </summary>
    public void ChangePhase(GreyclawPhase newPhase)
    {
        m_phase = newPhase;
        m_changingPhase = false;
        switch (newPhase)
        {
            case GreyclawPhase.Phase1:
                {
                    m_actor.minimumLifePercent = 0.6f;
                    m_furySpawned = false;
                    break;
                }
            case GreyclawPhase.Phase2:
                {
                    Game.DoCoroutine(SpawnStormFury());

                    break;
                }
            case GreyclawPhase.Phase3:
                {
                    m_actor.minimumLifePercent = 0.3f;
                    Game.DoCoroutine(GreyclawFadeInCo(true));
                    SetSkillChances();
                    break;
                }
            case GreyclawPhase.Phase4:
                {
                    Game.DoCoroutine(SpawnStormFuryElite());
                    break;
                }
            case GreyclawPhase.Phase5:
                {
                    m_actor.minimumLifePercent = 0.0f;
                    Game.DoCoroutine(GreyclawFadeInCo(true));
                    SetSkillChances();
                    break;
                }
        }
    }

    /// <summary>
    /// Starts a split unless greyclaw is an AIController that is currently reflecting. greyclaw
    /// becomes unattackable and the split skill is cast with SplitCastEvent as its callback.
    /// CastSplitFallback calls the same handler after 2 seconds, and m_splitCast makes whichever
    /// call comes second return early.
    /// </summary>
    public void CastSplit()
    {
        Actor greyclaw = Script.actor.getActor("greyclaw");
        // The as cast yields null for an actor that is not an AIController, and the reflect check
        // is then skipped.
        AIController greyclaw_controler = greyclaw as AIController;
        if (greyclaw_controler && greyclaw_controler.isReflecting)
            return;

        m_splitCast = false;
        Script.actor.makeAttackable("greyclaw", false);
        Script.actor.cast("greyclaw", "greyclaw_split", SplitCastEvent);
        Game.DoCoroutine(CastSplitFallback());
    }

    public void SplitCastEvent(RPGActor source, ActiveRPGSkill skill)
    {
        if (m_splitCast == true)
            return;

        m_splitCast = true;
        Game.DoCoroutine(GreyclawFadeOutCo());

        // Decoys.
        int decoyCount = 3;
        // With integer division, 360 / 3 gives 120, so the fallback points lie at 0, 120 and 240
        // degrees from the boss's forward direction.
        float angle = 360 / decoyCount;
        string[] decoyList = new string[0];
        // The integer overload of Random.Range excludes its upper bound, so the result is 0, 1 or
        // 2, and each value picks one of the three sets.
        switch (Random.Range(0, 3))
        {
            case 0:
                decoyList = decoyHelperSet1;
                break;
            case 1:
                decoyList = decoyHelperSet2;
                break;
            case 2:
                decoyList = decoyHelperSet3;
                break;
        }

        for (int i = 0; i < decoyCount; ++i)
        {
            Vector3 spawnPoint;
            Helper h = Script.getHelper(decoyList[i]);
            if (h)
            {
                spawnPoint = h.transform.position;
            }
            else
            {
                Vector3 dir = transform.forward.normalized;
                dir = Quaternion.AngleAxis(angle * i, Vector3.up) * dir;
                spawnPoint = transform.position + dir * (splitRadius);
            }

            UnityEngine.AI.NavMeshHit targetHit;
            // This snaps the point to the nearest nav mesh position within splitRadius across all
            // areas (-1). If no position is found, the projectile targets the boss's own position
            // instead.
            if (UnityEngine.AI.NavMesh.SamplePosition(spawnPoint, out targetHit, splitRadius, -1))
                SpawnSummonProjectile(m_actor, m_actor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, targetHit.position);
            else
                SpawnSummonProjectile(m_actor, m_actor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, transform.position);
        }
    }

    /// <summary>
    /// Locks controls, frames greyclaw and casts the summon with SpawnStormFuryEvent as its
    /// callback. After 3 seconds it spawns the fury itself if the callback has not done so.
    /// Controls return 2 seconds later, and m_furySpawned is cleared for the next summon.
    /// </summary>
    public IEnumerator SpawnStormFury()
    {
        ScriptShadows.disable_controls();
        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition("greyclaw", 1.0f, 4, 1, 1, true);
        yield return new WaitForSeconds(1);
        Script.actor.cast("greyclaw", "greyclaw_summon_storm_fury", SpawnStormFuryEvent);

        yield return new WaitForSeconds(3.0f);
        if (!m_furySpawned)
        {
            // This uses the same placement arguments as SpawnStormFuryEvent, so both paths put the
            // fury at the same spot.
            Vector3 spawnPoint = UnityUtils.GetForwardPointOnNavMeshOrEdge(m_actor.transform.position, m_actor.transform.forward, 3.4f, 3.5f);
            Script.actor.spawner.spawn("fury_spawner", "boss_fury", spawnPoint, transform.forward);
            Game.DoCoroutine(GreyclawFadeOutCo());
        }

        yield return new WaitForSeconds(2.0f);
        ScriptShadows.enable_controls();
        m_furySpawned = false;
    }

    /// <summary>
    /// This is the elite counterpart of SpawnStormFury, using the elite skill, spawner and
    /// callback.
    /// </summary>
    public IEnumerator SpawnStormFuryElite()
    {
        ScriptShadows.disable_controls();
        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition("greyclaw", 1.0f, 4, 1, 1, true);
        yield return new WaitForSeconds(1);
        Script.actor.cast("greyclaw", "greyclaw_summon_storm_fury_elite", SpawnStormFuryEliteEvent);

        yield return new WaitForSeconds(3.0f);
        if (!m_furySpawned)
        {
            Vector3 spawnPoint = UnityUtils.GetForwardPointOnNavMeshOrEdge(m_actor.transform.position, m_actor.transform.forward, 3.4f, 3.5f);
            Script.actor.spawner.spawn("fury_elite_spawner", "boss_fury_elite", spawnPoint, transform.forward);
            Game.DoCoroutine(GreyclawFadeOutCo());
            m_furySpawned = true;
        }

        yield return new WaitForSeconds(2.0f);
        ScriptShadows.enable_controls();
        m_furySpawned = false;
    }

    /// <summary>
    /// Brings greyclaw back. With cutscene set, it frames a random helper from greyclawHelperSet,
    /// plays the spawn effect there, teleports greyclaw to it and holds controls for 6.7 seconds.
    /// Without cutscene, greyclaw reappears where it already stands. Either way greyclaw ends
    /// attackable and m_splitCast is cleared, which closes the split.
    /// </summary>
    public IEnumerator GreyclawFadeInCo(bool cutscene)
    {
        int index = UnityEngine.Random.Range(0, greyclawHelperSet.Length);

        if (cutscene)
        {
            ScriptShadows.disable_controls();
            yield return new WaitForSeconds(0.5f);
            Script.camera.cameraTransition(greyclawHelperSet[index], 1.0f, 4, 1, 1, true);

            yield return new WaitForSeconds(1.5f);

            Script.fx.spawnFX("fx_shaman_boss_spawn", greyclawHelperSet[index], false);
            yield return new WaitForSeconds(0.2f);
            Script.actor.enableActor(true, "greyclaw");
            Script.actor.actorTeleport("greyclaw", greyclawHelperSet[index]);
            Script.actor.fadeIn("greyclaw", 0.3f);

            yield return new WaitForSeconds(4.5f);
            ScriptShadows.enable_controls();
        }
        else
        {
            Script.fx.spawnFXOnActor("fx_shaman_boss_spawn", "greyclaw", false);
            yield return new WaitForSeconds(0.2f);
            Script.actor.enableActor(true, "greyclaw");
            Script.actor.fadeIn("greyclaw", 0.3f);
            yield return new WaitForSeconds(0.5f);
        }
        Script.actor.makeAttackable("greyclaw", true);
        m_splitCast = false;
    }

    /// <summary>
    /// If the flag is already set, a repeated callback spawns nothing.
    /// </summary>
    public void SpawnStormFuryEvent(RPGActor source, ActiveRPGSkill skill)
    {
        if (!m_furySpawned)
        {
            m_furySpawned = true;
            Vector3 spawnPoint = UnityUtils.GetForwardPointOnNavMeshOrEdge(m_actor.transform.position, m_actor.transform.forward, 3.4f, 3.5f);
            Script.actor.spawner.spawn("fury_spawner", "boss_fury", spawnPoint, transform.forward);
            Game.DoCoroutine(GreyclawFadeOutCo());
        }
    }

    public void SpawnStormFuryEliteEvent(RPGActor source, ActiveRPGSkill skill)
    {
        if (!m_furySpawned)
        {
            m_furySpawned = true;
            Vector3 spawnPoint = UnityUtils.GetForwardPointOnNavMeshOrEdge(m_actor.transform.position, m_actor.transform.forward, 3.4f, 3.5f);
            Script.actor.spawner.spawn("fury_elite_spawner", "boss_fury_elite", spawnPoint, transform.forward);
            Game.DoCoroutine(GreyclawFadeOutCo());
        }
    }

    /// <summary>
    /// Hides greyclaw by playing the despawn effect, starting a 0.3 second fade after 0.2 seconds,
    /// and disabling the actor 0.4 seconds later.
    /// </summary>
    public IEnumerator GreyclawFadeOutCo()
    {
        Script.fx.spawnFXOnActor("fx_shaman_boss_despawn", "greyclaw", false);
        yield return new WaitForSeconds(0.2f);
        Script.actor.fadeOut("greyclaw", 0.3f);
        yield return new WaitForSeconds(0.4f);
        Script.actor.enableActor(false, "greyclaw");
    }

    /// <summary>
    /// This is static so OnDeath can name it for ScriptShadows.wait; the popup it shows depends on
    /// whether the archer player is enabled.
    /// </summary>
    static public void BarkShamanDead01()
    {
        if (ScriptShadows.is_enabled_player("archer"))
        {
            ScriptShadows.add_player_popup("#11426", 3f);
        }
        else
        {
            ScriptShadows.add_player_popup("#11427", 3f);
        }


        Script.quest.setQuestHelperState("ch4shamankilled", 2);
        Script.obj.makeInteractable("ch4_travelpoint_lowkya", true);
    }

    /// <summary>
    /// Takes a projectile from the LeanPool and gives it targetPos, a time-based 1.5 second
    /// lifetime and an empty target mask. It tracks the projectile in m_projectiles, and
    /// OnFinishProjectile spawns a decoy where it ends.
    /// </summary>
    void SpawnSummonProjectile(Actor caster, Vector3 spawnPos, Vector3 targetPos)
    {
        FollowingProjectile projectile = Lean.LeanPool.Spawn<FollowingProjectile>(transportProjectile, spawnPos, Quaternion.identity);
        projectile.name = "Projectile decoy";
        projectile.targetPosition = targetPos;
        projectile.target = caster.transform;
        projectile.launchDirection = caster.transform.forward;
        projectile.followType = FollowingProjectile.FollowType.Time; // Time
        projectile.lifeTime = 1.5f;
        projectile.targetMask = 0;
        projectile.finishedDelegate += OnFinishProjectile;
        projectile.Launch(caster);
        m_projectiles.Add(projectile);
    }

    /// <summary>
    /// This uses the same projectile setup, but its finish handler moves the boss to the end point
    /// and fades greyclaw in, and it is not added to m_projectiles.
    /// </summary>
    void SpawnGreyclawProjectile(Actor caster, Vector3 spawnPos, Vector3 targetPos)
    {
        FollowingProjectile projectile = Lean.LeanPool.Spawn<FollowingProjectile>(transportProjectile, spawnPos, Quaternion.identity);
        projectile.name = "Projectile Greyclaw";
        projectile.targetPosition = targetPos;
        projectile.target = caster.transform;
        projectile.launchDirection = caster.transform.forward;
        projectile.followType = FollowingProjectile.FollowType.Time; // Time
        projectile.lifeTime = 1.5f;
        projectile.targetMask = 0;
        projectile.finishedDelegate += OnFinishProjectileFadeIn;
        projectile.Launch(caster);
    }

    /// <summary>
    /// Spawns a decoy at the projectile's final position and removes the projectile from the
    /// in-flight list.
    /// </summary>
    void OnFinishProjectile(Projectile proj)
    {
        InstantiateSpawns(proj.transform.position);
        if (m_projectiles.Contains(proj))
            m_projectiles.Remove(proj);
    }

    void OnFinishProjectileFadeIn(Projectile proj)
    {
        m_actor.TeleportTo(proj.transform.position);
        Game.DoCoroutine(GreyclawFadeInCo(false));
    }

    /// <summary>
    /// Unsubscribes the dead decoy and removes it from m_spawn. When the last decoy dies, the split
    /// cooldown starts and a projectile launches from that decoy toward a random greyclaw helper.
    /// If that helper is missing, the target is a random point splitRadius away.
    /// </summary>
    void _OnSpawnDeath(Actor source)
    {
        source.onDeathDelegateSource -= _OnSpawnDeath;
        m_spawn.Remove(source);

        if (m_spawn.Count == 0)
        {
            m_splitCooldown = splitCooldown;

            int index = UnityEngine.Random.Range(0, greyclawHelperSet.Length);

            Vector3 spawnPoint;
            Helper h = Script.getHelper(greyclawHelperSet[index]);
            if (h)
            {
                spawnPoint = h.transform.position;
            }
            else
            {
                Vector3 dir = source.transform.forward.normalized;
                dir = Quaternion.AngleAxis(Random.Range(0f, 359f), Vector3.up) * dir;
                spawnPoint = source.transform.position + dir * (splitRadius);
            }

            UnityEngine.AI.NavMeshHit targetHit;
            if (UnityEngine.AI.NavMesh.SamplePosition(spawnPoint, out targetHit, splitRadius, -1))
                SpawnGreyclawProjectile(source, source.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, targetHit.position);
            else
                SpawnGreyclawProjectile(source, source.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, source.transform.position);
        }
    }

    /// <summary>
    /// Each decoy is added to m_spawn and reports its death to _OnSpawnDeath, which starts the
    /// return once the list empties.
    /// </summary>
    void InstantiateSpawns(Vector3 position)
    {
        Actor spawn = Script.actor.spawner.spawn("decoy_spawner", "boss_decoy", position, transform.forward);
        m_spawn.Add(spawn);
        spawn.onDeathDelegateSource += _OnSpawnDeath;
    }

    /// <summary>
    /// This is a backup in case the split skill's callback never fires; it can pass nulls because
    /// SplitCastEvent does not read its arguments.
    /// </summary>
    IEnumerator CastSplitFallback()
    {
        yield return new WaitForSeconds(2f);
        SplitCastEvent(null, null);
    }

    /// <summary>
    /// This needs at least three skills, and any fourth or later skill keeps the zero chance that
    /// OnHit gave it.
    /// </summary>
    void SetSkillChances()
    {
        m_actor.skills.list[0].castChance = 0.8f;
        m_actor.skills.list[1].castChance = 0.6f;
        m_actor.skills.list[2].castChance = 0.7f;
    }
}
