/*
 * Drives a boss that splits in stages. Split fires two pooled projectiles from the overhead marker
 * toward nearby navmesh points. When each projectile finishes, OnProjectileFinish spawns a melee
 * or ranged phantom, scales it down for the next phase and copies this component's settings onto
 * it with phase + 1, so the child can split again. OnAllSplitersDeath opens the coffin and drops
 * the rewards once the whole split tree is dead.
 */
using UnityEngine;
using UnityEngine.AI;

public class lc_spirit_body_split_miniboss : SplitableEnemy
{
    public GameObject meleeSpawn;
    public GameObject rangedSpawn;
    public Projectile splitProjectile;
    public Vector2 splitRange;
    
    public Item tholeanTablet;
    public Item demoItemRing31;
    
    public float projectileFlightTime = 1.0f;


    /// <summary>
    /// Static, so all split instances share one counter and the melee/ranged alternation runs
    /// across the whole fight; it is never reset here.
    /// </summary>
    public static int projectilesFinished = 0;

    public void OnProjectileFinish(Projectile proj)
    {
        projectilesFinished++;

        // The counter is incremented first, so the first finished projectile (count 1) spawns the
        // ranged phantom and the second (count 2) spawns the melee one.
        GameObject spawn = (projectilesFinished % 2 == 0 ? meleeSpawn : rangedSpawn);

        Actor spawnedActor = Game.Spawn(spawn, proj.transform.position, this.transform.forward);
        
        AIController phantom = spawnedActor as AIController;
        
        float hpMultiplier = 1.0f;
        float scale = 1.25f;
        // Each phase gets weaker and smaller: phase 0 uses 0.7 HP and 1.0 scale, phase 3 uses 0.25
        // and 0.7, and any other phase uses 0.3 and 0.6; the starting values before the switch are
        // always overwritten.
        switch (phase)
        {
            case 0:
            {
                hpMultiplier = 0.7f;
                scale = 1.0f;
                break;
            }            
            case 1:
            {
                hpMultiplier = 0.5f;
                scale = 0.9f;
                break;
            }                 
            case 2:
            {
                hpMultiplier = 0.35f;
                scale = 0.8f;
                break;
            }       
            case 3:
            {
                hpMultiplier = 0.25f;
                scale = 0.7f;
                break;
            }
            default:
            {
                hpMultiplier = 0.3f;
                scale = 0.6f;
                break;
            }
        }
        
        // Scales the spawned prefab's base health, so a 1000 HP prefab at phase 1 becomes 500, and
        // the phantom starts at full life.
        phantom._initialHealth *= hpMultiplier;
        phantom.life = phantom._initialHealth;
        phantom.hitpointsModifier = hpMultiplier;
        
        // Multiplies the prefab's existing local scale rather than setting an absolute size.
        phantom.gameObject.transform.localScale *= scale;
        
        if (phantom.summons)
        {
            phantom.Summon();
        }
        
        phantom.birdMoveSpeedBonus = 5.0f; //fly
        phantom.birdTurnSpeedBonus = 20f;
        
        phantom.flyZone = Script.getHelper("secret_fly_zone").GetComponent<BirdFlyZone>();
        
        lc_spirit_body_split_miniboss split = null;
        // Adds the split component only when the spawned prefab lacks one, then copies all
        // settings so the child splits the same way one phase deeper and reports to the same
        // controller.
        split = phantom.gameObject.GetComponent<lc_spirit_body_split_miniboss>();
        if (split == null)
        {
            split = phantom.gameObject.AddComponent<lc_spirit_body_split_miniboss>();
        }
        
        split.phase = this.phase + 1;
        split.maxPhase = this.maxPhase;
        split.maxCount = this.maxCount;
        split.range = this.range;
        split.tholeanTablet = this.tholeanTablet;
        split.demoItemRing31 = this.demoItemRing31;
        split.meleeSpawn = this.meleeSpawn;
        split.rangedSpawn = this.rangedSpawn;
        split.splitProjectile = this.splitProjectile;
        split.splitRange = this.splitRange;
        split.projectileFlightTime = this.projectileFlightTime;
        split.splitIntoActors = this.splitIntoActors;
        split.controller = this.controller;
        
        // The handler is detached because the projectile is pooled; otherwise a reused projectile
        // would call this method again.
        proj.finishedDelegate -= OnProjectileFinish;
    }

    /// <summary>
    /// Runs when every split has died. It opens the coffin, focuses the camera on the chest and
    /// marks it interactable, sets the quest helpers to 2, removes the barrier effect, and drops
    /// the quest tablet and a bow at the lever.
    /// </summary>
    public override void OnAllSplitersDeath()
    {
        base.OnAllSplitersDeath();
        GameObject lever = Script.getHelper("coffin_lever").gameObject;
        lever.GetComponent<ObjectAnimator>().PlayAnimation("open", true);
        Script.fx.spawnFX("fx_coffin_opened_spawner", "coffin_lever");
        Script.obj.makeInteractable("dd_secret01paka", true);
        Script.camera.cameraTransition("dd_secret01paka", 1, 3, 0.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        
        Script.fx.spawnFX("fx_spirit_boss_death_spawner", "tablet_center_area");
        
        MusicPlayer.Play("common");
        Script.quest.setQuestHelperState("lc_dd_secret01paka", 2);
        Script.quest.setQuestHelperState("dd_secret01_lich01", 2);
        Script.fx.enableFX(false, "fx_coffin_barrier");
        
        Vector3 tabletSpawnPos = Script.getHelper("coffin_lever").gameObject.transform.position;
        Script.spawn.spawnItem(tholeanTablet.name, 4, tabletSpawnPos, false, "", IItem.DropRarity.QUEST);
        Script.spawn.spawnItem("heavy_bow_leg_03", 4, tabletSpawnPos);
        
        ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
    }
    
    /// <summary>
    /// Fires exactly two projectiles. If a target's navmesh route is not roughly straight, the
    /// projectile falls back to the boss's own position so the phantom still spawns on reachable
    /// ground.
    /// </summary>
    public override void Split()
    {
        for(int i = 0; i < 2; i++)
        {
            Vector3 destination = Vector3.zero;
            destination = UnityUtils.GetPointOnNavMeshOrEdge(this.transform.position, splitRange.x, splitRange.y);

            Vector3 topMarkerPos = m_actor.GetBodyMarker(Actor.BodyMarker.OverHead).position;
            if (!IsPointValid(topMarkerPos, destination))
            {
                destination = m_actor.transform.position;
            }

            SpawnProjectile(m_actor, m_actor.GetBodyMarker(Actor.BodyMarker.OverHead).position, destination);
        }
    }
    
    private void SpawnProjectile(Actor caster, Vector3 spawnPos, Vector3 targetPos)
    {
        // The projectile comes from the LeanPool. The time-based follow with lifeTime
        // projectileFlightTime sets the flight length, and targetMask 0 means it hits nothing on
        // the way.
        FollowingProjectile proj = Lean.LeanPool.Spawn<Projectile>(splitProjectile, spawnPos, Quaternion.identity) as FollowingProjectile;
        proj.name = "Projectile summoning rift";
        proj.targetPosition = targetPos;
        proj.target = caster.transform;
        proj.launchDirection = caster.transform.forward;
        proj.followType = FollowingProjectile.FollowType.Time;
        proj.lifeTime = projectileFlightTime;
        proj.targetMask = 0;
        // Removing the handler before adding it keeps one subscription even if the pooled
        // projectile still holds one.
        proj.finishedDelegate -= OnProjectileFinish;
        proj.finishedDelegate += OnProjectileFinish;
        proj.Launch(caster);
    }
    
    /// <summary>
    /// Accepts a point when the navmesh path length is within 5 units of the straight-line
    /// distance. For example, a direct 10 with a path of 13 passes, while a path of 16 fails. A
    /// path with fewer than two corners adds up to 0, so it passes only when the points are under 5
    /// units apart.
    /// </summary>
    public bool IsPointValid(Vector3 from, Vector3 to)
    {
        float distanceDirectLine = Vector3.Distance(from, to);
        float distanceByNavMesh = 0f;
        UnityEngine.AI.NavMeshPath path = new UnityEngine.AI.NavMeshPath();
        UnityEngine.AI.NavMesh.CalculatePath(from, to, NavMesh.AllAreas, path);
        if(path != null)
        {
            for(int i = 0; i < path.corners.Length; i++)
            {
                if(i < path.corners.Length - 1)
                {
                    distanceByNavMesh += Vector3.Distance(path.corners[i], path.corners[i + 1]);
                }
            }
        }

        if (Mathf.Abs(distanceDirectLine - distanceByNavMesh) < 5f)
        {
            return true;
        }

        return false;
    }
}
