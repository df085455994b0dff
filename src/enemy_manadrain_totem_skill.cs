/*
 * Summons a mana-draining totem and links it to the player with a particle trail. OnCast picks a
 * NavMesh point near the target, or near the caster if there is no target. It spawns the totem
 * there, hooks its death and starts the trail. Update then runs for duration seconds: it shows or
 * hides the trail depending on whether the player is within range of the spawn point, and drains a
 * share of the player's maximum mana every interval while in range. The skill ends when duration
 * runs out and it kills the totem itself, or earlier through OnSpawnDeath if the totem dies; both
 * paths fade the trail and destroy this object.
 */
using UnityEngine;
using UnityEngine.AI;

public class enemy_manadrain_totem_skill : SkillScript
{
    public GameObject totem;

    [Header("Simple Particle trail FX")]
    public FX lineFxDamage;
    private Actor _spawn;
    private float _distance;
    private SimpleParticleTrail _spt;
    private Vector3 _spawnPosition;


    [Header("Main skill settings")]
    public float duration = 10f;
    [Tooltip("Range: 0.0 - 1.0")]
    public float manaDamagePercent = 0.1f;
    public float manaDamageInterval = 1f;
    public float range = 3f;

    [Header("Spawn settings")]
    public float totemSpawnRange = 1f;
    public float lineTilingMultiplierByDistance = 3.14f;

    private float _timer;
    private float _damageIntervalTimer;
    private bool _active = false;

    public void Update()
    {
        if (_active)
        {
            if (_timer < duration)
            {                
                _timer += Time.deltaTime;
                // Range is measured to the player's pivot marker from the recorded spawn point,
                // not from the totem's current position.
                _distance = Vector3.Distance(_spawnPosition, Game.player.GetBodyMarker(Actor.BodyMarker.Pivot).position);

                // Leaving range fades the trail and drops the reference, so re-entering range
                // spawns a fresh trail below.
                if (_distance > range && _spt != null)
                {
                    _spt.FadeOutTrails();
                    _spt = null;
                }
                else if(_distance <= range)
                {
                    if(_spt == null) { 
                        
                        _spt = FX.Spawn(lineFxDamage, _spawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity).GetComponent<SimpleParticleTrail>();
                        
                        if (_spt)
                        {
                            _spt.duration = duration;
                            _spt.target = Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                            _spt.FadeInTrails();
                            // Tiling is set only when a trail is created. Later frames move the
                            // target but keep the first tiling.
                            SetChainTiling(_spawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, _spt.lineRenderers[0].material);
                        }
                    }
                    else
                    {
                        // A trail that has finished fading is faded back in rather than respawned.
                        if (_spt.Finished) {_spt.FadeInTrails();}
                        _spt.target = Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                    }
                }

                // The timer fills up to the interval, and the drain happens on the following frame
                // before the reset, so ticks come slightly more than one interval apart.
                if (_damageIntervalTimer < manaDamageInterval)
                {
                    _damageIntervalTimer += Time.deltaTime;
                }
                else
                {
                    // The drain is a fraction of maximum mana, not current mana: 200 maximum with
                    // 0.1 takes 20 per tick. Out of range the tick is skipped, but the timer still
                    // resets.
                    if(_distance <= range) { Game.player.SpendMana(Game.player.maximumMana * manaDamagePercent, false); }
                    _damageIntervalTimer = 0f;
                }
            }
            else
            {
                if (_spawn && !_spawn.isDead)
                {
                    // Unhooking before Kill keeps OnSpawnDeath from also firing and destroying
                    // this object a second time.
                    _spawn.onDeathDelegate -= OnSpawnDeath;
                    _spawn.Kill(null);
                }

                _active = false;

                if(_spt != null)
                {
                    _spt.FadeOutTrails();
                    _spt = null;
                }

                Destroy(gameObject);
            }
        }
    }

    public override bool OnCast(Actor caster, Transform target)
    {

        NavMeshHit hitCaster = new NavMeshHit();
        NavMeshHit hitTarget = new NavMeshHit();
        Vector3 spawnPosition;

        if (totem)
        {
            spawnPosition = new Vector3();

            if (target)
            {
                // Snaps the target position to the NavMesh within 10 units. If no point is found,
                // it falls back to a point totemSpawnRange ahead of the target.
                if (NavMesh.SamplePosition(target.position, out hitCaster, 10f, NavMesh.AllAreas))
                    { spawnPosition = hitCaster.position; }
                else
                    { spawnPosition = target.position + (target.forward * totemSpawnRange); }

                // The chosen position is further constrained to a NavMesh point or edge near it
                // before spawning.
                _spawnPosition = UnityUtils.GetPointOnNavMeshOrEdge(spawnPosition, totemSpawnRange, totemSpawnRange, 5);
                _spawn = Game.Spawn(totem, _spawnPosition, target.transform.forward, false, -1);
            }
            else
            if (caster)
            {
                if (NavMesh.SamplePosition(caster.transform.position, out hitTarget, 10f, NavMesh.AllAreas))
                { spawnPosition = hitTarget.position; }
                else
                { spawnPosition = caster.transform.position + (caster.transform.forward * totemSpawnRange); }

                _spawnPosition = UnityUtils.GetPointOnNavMeshOrEdge(spawnPosition, totemSpawnRange, totemSpawnRange, 5);
                _spawn = Game.Spawn(totem, _spawnPosition, caster.transform.forward, false, -1);
            }

            // Removing before adding keeps a single subscription even if the handler was already
            // attached.
            _spawn.onDeathDelegate -= OnSpawnDeath;
            _spawn.onDeathDelegate += OnSpawnDeath;
            VikingSerialization.IgnoreSerializable(_spawn);
        }

        if (lineFxDamage) {

            _spt = FX.Spawn(lineFxDamage, _spawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity).GetComponent<SimpleParticleTrail>();

            if (_spt)
            {
                _spt.duration = duration;
                _spt.target = Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position;
                _spt.FadeInTrails();
                SetChainTiling(_spawn.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, _spt.lineRenderers[0].material);
            }
        }

        _active = true;
        _timer = 0f;
        _damageIntervalTimer = 0f;
        return false;
    }

    /// <summary>
    /// Runs when the totem dies before duration ends, which ends the drain early.
    /// </summary>
    private void OnSpawnDeath()
    {
        _spawn.onDeathDelegate -= OnSpawnDeath;
        _active = false;

        if (_spt != null)
        {
            _spt.FadeOutTrails();
            _spt = null;
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Repeats the chain texture once per lineTilingMultiplierByDistance units of length. A
    /// distance of 6.28 with the default 3.14 gives a scale of 2 along the line. The scale is set
    /// on the given material.
    /// </summary>
    private void SetChainTiling(Vector3 from, Vector3 to, Material instancedMaterial)
    {
        float distance = Vector3.Distance(from, to);
        instancedMaterial.SetTextureScale("_MainTex", new Vector2(distance / lineTilingMultiplierByDistance, 1));
    }
}
