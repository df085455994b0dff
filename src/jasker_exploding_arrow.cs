/*
 * Fires a burst of pooled firework projectiles around a root point and deals effect damage at that
 * point. OnCast stores the caster and sets the root to this object's position plus offset, and
 * spawns castFx on the caster's body center. It then starts DoFireWork on this component and
 * ManageCastFx through Game.DoCoroutine. DoFireWork launches shoots projectiles at random
 * intervals and, by chance, applies effectFirework around the root each time. Every projectile hit
 * applies effectFirework in radius. After the last shot and a further 0.5 seconds, _active is
 * cleared, which ends ManageCastFx, and the GameObject is destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class jasker_exploding_arrow : SkillScript
{
    public FX castFx;
    public float radius = 1;
    public float radiusRoot = 1;

    [Header("Firework projectile")]  
    public Projectile projectileFirework;
    public RPGEffect effectFirework;

    [Header("Firework settings")]
    public int shoots = 18;
    public Vector2 shootInterval;
    public bool rootPositionCasterUpdated;
    [Range(0,100)]
    public int rootDamageChance = 100;
    public Vector3 offset = Vector3.zero;

    private Actor m_caster;

    private Vector3 m_hitExploPlace;
    private GameObject m_ignoreHitObjects;

    private FX _castFx;
    private bool _active = false;

    public override bool OnCast(Actor caster, Transform target)
    {
        m_caster = caster;
        m_hitExploPlace = transform.position + offset;

        if (castFx)
        {
            var place = caster.GetBodyMarker(Actor.BodyMarker.BodyCenter);
            _castFx = FX.Spawn(castFx, place.position, Quaternion.identity, place).GetComponent<FX>();
        }

        StartCoroutine(DoFireWork());
        _active = true;
        Game.DoCoroutine(ManageCastFx());

        return false;
    }

    private IEnumerator ManageCastFx()
    {
        while (_active)
        {
            // When control has moved to a different actor, the cast FX is set to follow the
            // current player's body center.
            if (Game.player != (m_caster as PlayerController) && _castFx)
            {
                _castFx.followTransform = Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter);
            }

            yield return null;
        }
    }

    public LayerMask AttackMask(Actor caster)
    {
        return parent.overrideAttack.value != 0 ? parent.overrideAttack : (caster != null ? caster.attackMask : (LayerMask)0);
    }

    private void ShootProjectileFirework(Actor caster)
    {
        if (rootPositionCasterUpdated)
        {
            // With this flag set, the root follows the caster on every shot instead of staying
            // where the cast began.
            m_hitExploPlace = caster.transform.position + offset;
        }
        Vector3 spawnPos = m_hitExploPlace;
        // x and z are each between 0 and 1, so the launch direction lies in the +x/+z quarter of
        // the horizontal plane.
        Vector3 dir = new Vector3(Random.value, 0, Random.value);
        Vector3 destination = UnityUtils.GetPointOnNavMeshOrEdge(m_hitExploPlace, 2, 4);
        float distance = 0;
        Transform projTransform = transform;
        // Moving this object to the root also moves the center of the root damage in DoFireWork,
        // which uses transform.position right after this call.
        projTransform.position = spawnPos;
        Quaternion rotation = Quaternion.identity;

        rotation = Quaternion.LookRotation(dir);

        _SpawnProjectile(projectileFirework.gameObject, distance, dir, spawnPos, rotation, caster, null, destination);
    }

    private void _SpawnProjectile(GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target, Vector3 destination)
    {
        GameObject go = Lean.LeanPool.Spawn(pgo, pos, rotation);

        go.name = string.Format(
            "BoltProjectile ({0}) [by: {1}] [to: {2}]",
            pgo.name,
            caster ? caster.name : "<no caster>",
            target ? target.name : "<no target>");

        Projectile proj = go.GetComponent<Projectile>();
        proj.target = null;
        proj.launchDirection = dir;

        // Firework projectiles fly to a fixed point with no target transform.
        proj.targetPosition = destination;

        if (target)
        {
            Actor actor = target.GetComponentInParent<Actor>();
            AIController ai = actor as AIController;
            if (ai && ai.aiType == AIController.AIType.Bird)
            {
                ForwardProjectile forwardProj = proj as ForwardProjectile;
                if (forwardProj)
                {
                    forwardProj.copyTerrain = false;
                }
            }
        }

        proj.targetMask = AttackMask(caster);

        if (m_ignoreHitObjects != null)
        {
            // When an ignore object is set, it is added to each new projectile's ignoreObjects so
            // the projectile does not hit it.
            proj.ignoreObjects.Add(m_ignoreHitObjects);
        }

        proj.hitDelegate += OnHitFirework;
        proj.Launch(caster);
    }

    protected void OnHitFirework(Projectile proj, GameObject go)
    {
        // Centers the area effect on the projectile, or on the hit object if there is no
        // projectile.
        parent.ApplyEffects(effectFirework, proj ? proj.transform.position : go.transform.position, radius);
    }

    private IEnumerator DoFireWork()
    {
        float interval = 0;
        for (int i = 0; i < shoots; i++)
        {
            // With shootInterval (0.2, 0.5) and 18 shots, the burst lasts roughly 3.6 to 9 seconds
            // before the final 0.5-second wait.
            interval = Random.Range(shootInterval.x, shootInterval.y);
            yield return new WaitForSeconds(interval);
            ShootProjectileFirework(m_caster);

            // The integer roll is 0 to 100 inclusive. A chance of 30 passes on rolls 0 to 30,
            // which is 31 of the 101 outcomes; a chance of 100 or more always passes.
            if (Random.Range(0, 101) <= rootDamageChance || rootDamageChance >= 100)
            {
                parent.ApplyEffects(effectFirework, transform.position, radiusRoot);
            }
        }

        yield return new WaitForSeconds(0.5f);

        _active = false;

        Destroy(gameObject);
    }
}
