/*
 * Runs a fight in phases. The actor stays faded out until the player comes within
 * activationDistance, then a cutscene reveals it, enables the obstacle helpers and sends the first
 * wave. During each wave the actor is immune and shielded while projectiles land around it, each
 * spawning one actor. When the last of those dies, the shield drops and a life floor is set, and
 * reaching that floor sends the next wave. On death, the obstacle helpers are disabled, the cracks
 * enabled and the game autosaves.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class fractura : ActorScript
{
    [System.Serializable] public struct FracturaWave
    {
        public GameObject[] spawnActor;
    }
    public FracturaWave[] waves;
    public string[]             obstacleNames;
    
    public Projectile           summonProjectile;
    public FX                   fracturaAttachFx;
    public FX                   fracturaActivationFx;
    public FX                   fracturaShieldFx;
    public FX                   cutsceneStartSound;
    public FX                   crackOpenSound;
    public MonoBehaviour[]       cracks;
    
    /// <summary>
    /// activationDistance is measured from this transform to the player; radius sets both the spawn
    /// circle and the navmesh search distance.
    /// </summary>
    public float activationDistance = 8f;
    public float radius = 3f;
    public float projectileFlightTime = 1f;
    public float obstacleDisableDelay = 0.5f;
    
    /// <summary>
    /// Index of the next actor to spawn in the current wave, reset by SpawnWave and advanced as
    /// each projectile lands.
    /// </summary>
    [System.NonSerialized] int              m_currentSpawnIndex;
    /// <summary>
    /// Seconds left before the shield is dropped anyway once no spawned actors remain; reset to 30
    /// whenever that condition does not hold.
    /// </summary>
    [System.NonSerialized] float            _failsafeTimer = 30f;
    /// <summary>
    /// Index into waves: 0 for the first wave, raised in OnHit before each later one.
    /// </summary>
    [System.NonSerialized] int   m_currentWave;
    [System.NonSerialized] FX    m_shieldFx;
    [System.NonSerialized] bool  _activated;
    [System.NonSerialized] bool  _shielded;
    [System.NonSerialized] FX    _attachFx;
    [System.NonSerialized] protected AIController       _ai;
    
    [System.NonSerialized] protected List<Actor>           m_spawn = new List<Actor>();
    [System.NonSerialized] protected List<Projectile>   m_projectiles = new List<Projectile>();
    
    public override void Start()
    {
        base.Start();
        for(int i=0; i<obstacleNames.Length; ++i)
        {
            Script.enableHelper(obstacleNames[i], false);
        }
        m_actor.FadeOut(0.2f,null);
    }
    
    public void Update()
    {
        if(!_activated && Vector3.Distance(transform.position, Game.player.transform.position) <= activationDistance)
        {
            _activated = true;
            _ai = m_actor as AIController;
            Game.DoCoroutine(StartFracturaFight());
        }
        
        if(_activated)
        {
            if(!m_actor.isDead)
            {
                // While in its second skill set, which MakeVulnerable selects, the actor is
                // pointed at the player each frame.
                if(_ai.skillSet == RPGActor.SkillSet.Set2)
                {
                    _ai.SetTarget(Game.player);
                }
                
                // The timer also runs while the wave's projectiles are still in flight, since
                // m_spawn only fills when they land.
                if(_shielded && m_spawn.Count == 0)
                {
                    if(_failsafeTimer > 0f)
                    {
                        _failsafeTimer -= Time.deltaTime;
                        if(_failsafeTimer <= 0f)
                        { Game.DoCoroutine(MakeVulnerable ()); }
                    }
                }
                else _failsafeTimer = 30f;
                
                if(!_shielded && m_actor.IsImmuneAgainst(Actor.ImmunityType.Damage))
                { m_actor.RemoveImmunity(Actor.ImmunityType.Damage); }
            }
        }
    }
    
    #region implemented abstract members of ActorScript
    public override void OnInteract() { }
    public override void OnHit(float damage)
    {
        // SetMinimumLife sets minimumLifePercent; with 3 waves it is about 0.67 after the first
        // wave, so dropping to that starts the second wave. If no wave is left, nothing spawns and
        // the failsafe timer later lifts the shield.
        if(!_shielded && m_actor.lifePercent <= m_actor.minimumLifePercent)
        {
            _shielded = true;
            ++m_currentWave;
            Script.actor.addImunity(m_actor.uniqueName, Actor.ImmunityType.Damage);
            _ai.ChangeSkillSet(RPGActor.SkillSet.Set1);
            _ai.ActivateVisualEffect(VisualEffectType.Invisible, true, true);

            if (m_currentWave < waves.Length)
            {
                // Give time for hurting animation to play
                Game.DoCoroutine(SpawnWaveWithDelay(1f));
            }
        }
    }
    public override void OnDeath()
    {
        Game.DoCoroutine(EndFracturaFight());
        m_shieldFx = null;
    }
    #endregion
    
    /// <summary>
    /// Started once from Update. It locks controls and saving, runs a camera transition, and fades
    /// the actor in with its effects. It then makes the actor targetable and hostile, gives control
    /// back, and enables each obstacle helper with its navmesh obstacle and crack sound; wave 0
    /// follows half a second later.
    /// </summary>
    public IEnumerator StartFracturaFight()
    {
        ScriptShadows.disable_controls();
        (m_actor as AIController).canBeAttacked = true;
        Script.actor.makeTargettable(m_actor as AIController, true);
        Script.actor.makeTargettable(m_actor as AIController, false);
        ScriptShadows.disable_save();
        
        yield return new WaitForSeconds(0.5f);
        Script.camera.cameraTransition(m_actor.gameObject, 1f, 3f, 1f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        
        if(cutsceneStartSound != null)
        { FX.Spawn(cutsceneStartSound, transform, false, true); }
        
        yield return new WaitForSeconds(1.5f);
        
        if(fracturaActivationFx) FX.Spawn(fracturaActivationFx, m_actor.GetBodyMarker(Actor.BodyMarker.BodyCenter), true, true);
        m_actor.FadeIn(1f, null);
        if(_attachFx) _attachFx.FadeOut(FX.ComponentMask.All, 3f);
        if(fracturaAttachFx) _attachFx = FX.Spawn(fracturaAttachFx, m_actor.GetBodyMarker(Actor.BodyMarker.Pivot), true, true).GetComponent<FX>();
        
        yield return CutsceneWait.WaitForSeconds(3.5f);
        
        Script.actor.makeTargettable(m_actor as AIController, true);
        Script.actor.makeHostile(m_actor as AIController, true);

        _ai.ActivateVisualEffect(VisualEffectType.Invisible, true, true);
        ScriptShadows.enable_controls();
        for(int i=0; i<obstacleNames.Length; ++i)
        {
            Script.enableHelper(obstacleNames[i], true);
            Script.actor.setNavMeshObstacleEnabled(obstacleNames[i], true);
            if(crackOpenSound != null && Script.getHelper(obstacleNames[i]) != null)
            { FX.Spawn(crackOpenSound, Script.getHelper(obstacleNames[i]).transform, false, true); }
        }

        yield return new WaitForSeconds(0.5f);
        SpawnWave();
        
        yield return new WaitForSeconds(1.5f);
        
        // The bark is keyed on a quest helper state, so it plays only while that state is not yet
        // 2.
        if(Script.quest.getQuestHelperState("fractura_activation") != 2)
        {
            Script.quest.setQuestHelperState("fractura_activation", 2);
            Script.showBark(Game.player, 13011, 2, priority:VoiceoverManager.Priority.High);
        }
    }
    
    /// <summary>
    /// Enables the crack behaviours at once, then waits obstacleDisableDelay before restoring saves
    /// and hiding the obstacle helpers. It fades the attached effect and autosaves 1.5 seconds
    /// later.
    /// </summary>
    public IEnumerator EndFracturaFight()
    {
        for(int i = 0; i < cracks.Length; ++i)
        {
            if(cracks[i] != null) cracks[i].enabled = true;
        }
        yield return new WaitForSeconds(obstacleDisableDelay);
        ScriptShadows.enable_save();
        for(int i=0; i<obstacleNames.Length; ++i)
        {
            Script.enableHelper(obstacleNames[i], false);
        }
        if(_attachFx) _attachFx.FadeOut(FX.ComponentMask.All, 3f);
        
        yield return new WaitForSeconds(1.5f);
        ScriptShadows.autosave(false);
    }
    
    IEnumerator SpawnWaveWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        SpawnWave();
    }
    
    /// <summary>
    /// Does nothing once m_currentWave is past the last wave. The shield effect is spawned on first
    /// use and reused afterwards.
    /// </summary>
    void SpawnWave()
    {
        if(m_currentWave >= waves.Length) return;
        
        _shielded = true;
        Script.actor.addImunity(m_actor.uniqueName, Actor.ImmunityType.Damage);
        
        if(m_shieldFx == null)
        { m_shieldFx = FX.Spawn(fracturaShieldFx, m_actor.GetBodyMarker(Actor.BodyMarker.Pivot), "fracturaShieldFx", true, true).GetComponent<FX> (); }
        else m_shieldFx.OnSpawn();
        
        int length = waves[m_currentWave].spawnActor.Length;
        // Spawn points are evenly spaced on a circle of radius around the actor, starting at its
        // forward direction; 4 actors give points at 0, 90, 180 and 270 degrees. A point with no
        // navmesh within radius falls back to the actor's own position.
        float angle = 360/length;
        m_currentSpawnIndex = 0;
        
        for(int i = 0; i < length; ++i)
        {
            Vector3 dir = transform.forward.normalized;
            dir = Quaternion.AngleAxis(angle * i, Vector3.up) * dir;
            Vector3 point = transform.position + dir * radius;
            
            UnityEngine.AI.NavMeshHit hit = new UnityEngine.AI.NavMeshHit();
            if(UnityEngine.AI.NavMesh.SamplePosition(point, out hit, radius, UnityEngine.AI.NavMesh.AllAreas))
            { SpawnProjectile(m_actor, m_actor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, hit.position); }
            else { SpawnProjectile(m_actor, m_actor.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, transform.position); }
        }
    }
    
    /// <summary>
    /// Launches a pooled projectile aimed at targetPos with lifeTime projectileFlightTime and
    /// registers OnFinish on it.
    /// </summary>
    void SpawnProjectile(Actor caster, Vector3 spawnPos, Vector3 targetPos)
    {
        FollowingProjectile projectile = Lean.LeanPool.Spawn(summonProjectile, spawnPos, Quaternion.identity) as FollowingProjectile;
        projectile.name = "Projectile summoning rift";
        projectile.targetPosition = targetPos;
        projectile.target = caster.transform;
        projectile.launchDirection = caster.transform.forward;
        projectile.followType = FollowingProjectile.FollowType.Time;
        projectile.lifeTime = projectileFlightTime;
        projectile.targetMask = 0;
        projectile.finishedDelegate += OnFinish;
        
        projectile.Launch(caster);
        
        m_projectiles.Add(projectile); 
    }
    
    /// <summary>
    /// Spawns the wave's next actor where the projectile ended, so actors are assigned in landing
    /// order, not by direction.
    /// </summary>
    void OnFinish(Projectile proj)
    {
        InstantiateSpawns(proj.transform.position);
        if(m_projectiles.Contains(proj))
        { m_projectiles.Remove(proj); }
    }
    
    void InstantiateSpawns(Vector3 position)
    {
        if(m_currentWave >= waves.Length || m_currentSpawnIndex >= waves[m_currentWave].spawnActor.Length) return;
        
        Actor actor = Game.Spawn(waves[m_currentWave].spawnActor[m_currentSpawnIndex], position, transform.forward, true);
        ++m_currentSpawnIndex;
        AIController ai = actor as AIController;
        if(ai)
        {
            ai.chaseDistance = 30f;
            ai.chaseFollowRadius = 30f;
            ai.manualTargetChaseDistance = 30f;
        }
        m_spawn.Add(actor);
        actor.onDeathDelegateSource += _OnSpawnDeath;
    }
    
    /// <summary>
    /// Unsubscribes the handler and removes the actor; the last death of a wave starts
    /// MakeVulnerable.
    /// </summary>
    private void _OnSpawnDeath(Actor source)
    {
        source.onDeathDelegateSource -= _OnSpawnDeath;
        m_spawn.Remove(source);
        if(m_spawn.Count == 0) Game.DoCoroutine(MakeVulnerable());
    }
    
    /// <summary>
    /// After half a second it sets the next life floor. On the final phase (floor 0), immunity is
    /// removed together with the shield; otherwise it is removed one second after the shield starts
    /// fading. The actor then leaves the shielded state, targets the player and switches to Set2.
    /// </summary>
    IEnumerator MakeVulnerable()
    {
        yield return new WaitForSeconds(0.5f);
        if(SetMinimumLife())
        {
            RemoveShield();
            Script.actor.removeImunity(m_actor.uniqueName, Actor.ImmunityType.Damage);
        }
        else
        {
            RemoveShield();
            yield return new WaitForSeconds(1f);
            Script.actor.removeImunity(m_actor.uniqueName, Actor.ImmunityType.Damage);
        }
        
        _shielded = false;
        m_actor.SetTarget(Game.player);
        _ai.ChangeSkillSet(RPGActor.SkillSet.Set2);
        _ai.ActivateVisualEffect(VisualEffectType.Invisible, false, false);
    }
    
    void RemoveShield()
    {
        if(m_shieldFx)
        {
            m_shieldFx.FadeOut(FX.ComponentMask.All, 3f);
        }
    }
    
    /// <summary>
    /// The floor is wavesLeft/waves.Length, where wavesLeft counts the waves after the current one.
    /// With 3 waves it is 2/3 after wave 0, 1/3 after wave 1, and 0 after wave 2, where the method
    /// returns true. With no waves it returns false and leaves the floor unchanged.
    /// </summary>
    bool SetMinimumLife()
    {
        if(waves.Length == 0) return false;
        
        int wavesLeft = waves.Length - (m_currentWave + 1);
        if(wavesLeft < 0) { wavesLeft = 0; }
        
        float tickLifePercent = (1f / waves.Length);
        float remainingLifePercent = (wavesLeft * tickLifePercent);
        if(wavesLeft == 0) { remainingLifePercent = 0f; }
        
        m_actor.minimumLifePercent = remainingLifePercent;
        return remainingLifePercent <= 0.0001f;
    }
}
