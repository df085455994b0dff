/*
 * Fires one projectile from the skill's transform toward the target, or straight ahead if there is
 * none. When the projectile finishes, it gives effect to each living AIController within
 * explosionRadius of where it stopped, using the caster's attack mask. A summoning AI is affected
 * only once it is in the Summoned state.
 */
using System;
using UnityEngine;
using Lean;

public class ironclad_chain_prison : SkillScript
{
  public Projectile projectileMain;
  public float explosionRadius = 5f;

  [Header("RPG Effect")]
  public RPGEffect effect;
  public FX explosionFX;

  private Actor m_caster;

  private Vector3 m_hitExploPlace;

  public override bool OnCast(Actor caster, Transform target)
  {
    m_caster = caster;
    ShootProjectileMain(caster, target);
    return false;
  }

  public LayerMask AttackMask(Actor caster)
  {
    // The parent's override mask wins whenever it is nonzero; otherwise the caster's mask is used,
    // and 0 when there is no caster.
    return parent.overrideAttack.value != 0 ? parent.overrideAttack : caster != null ? caster.attackMask : 0;
  }

  private void ShootProjectileMain(Actor caster, Transform target)
  {
    Transform tr = transform;
    Vector3 position = tr.position;

    Vector3 dir = tr.forward.normalized;
    float distance = 0;

    tr.position = position;

    Quaternion rotation = Quaternion.identity;

    if (target)
    {
      dir = target.position - position;
      // This is the squared distance, so targets closer than about 1.41 units fire straight ahead.
      // For example, a target 1 unit away gives 1, which is below 2.
      distance = dir.sqrMagnitude;
      if (distance < 2)
        dir = tr.forward.normalized;
      else dir.Normalize();
    }

    if (dir.sqrMagnitude > 0.00001f)
      rotation = Quaternion.LookRotation(dir);

    _SpawnProjectile(projectileMain.gameObject, distance, dir, position, rotation, caster, target);
  }

  private void _SpawnProjectile(GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Transform target)
  {
    GameObject go = LeanPool.Spawn(pgo, pos, rotation);
    go.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name, caster ?  caster.name : "<no caster>", target ?  target.name : "<no target>");

    Projectile p = go.GetComponent<Projectile>();
    p.target = target;
    p.launchDirection = dir;
    // Speed goes back to originalSpeed on every launch.
    p.speed = p.originalSpeed;

    if (target)
    {
      Actor actorComponent = target.GetComponentInParent<Actor>();
      // Aims at the body centre when the target belongs to an Actor.
      p.targetPosition = actorComponent != null ? actorComponent.GetBodyMarker(Actor.BodyMarker.BodyCenter).position : target.position;

      AIController ctrl2 = actorComponent as AIController;

      // Against bird AIs, a ForwardProjectile has copyTerrain turned off.
      if (ctrl2 && ctrl2.aiType == AIController.AIType.Bird)
      {
        ForwardProjectile ffp = p as ForwardProjectile;
        if (ffp)
          ffp.copyTerrain = false;
      }
    }
    else
    {
      // Target position is our position if we are targeting the ground.
      Vector3 targetPosition = p.transform.position;
      p.targetPosition = targetPosition;
    }

    p.targetMask = AttackMask(caster);
    p.finishedDelegate -= OnFinish;
    p.finishedDelegate += OnFinish;

    p.Launch(caster);
  }

  protected void OnFinish(Projectile proj)
  {
    m_hitExploPlace = proj.transform.position;

    if (explosionFX)
      FX.Spawn(explosionFX, m_hitExploPlace, Quaternion.identity);

    // The query uses the caster's own attackMask, not the override from AttackMask.
    Collider[] cols = Physics.OverlapSphere(m_hitExploPlace, explosionRadius, m_caster.attackMask);

    for (int i = 0; i < cols.Length; i++)
    {
      var colt = cols[i].GetComponent<AIController>();
      if (colt && !colt.isDead)
      {
        // AIs that are not summons always qualify, and summons qualify only once Summoned.
        if (!colt.summons || (colt.summons && colt.summonState == AIController.SummonState.Summoned))
          colt.AddRPGEffect(effect, m_caster.gameObject);
      }
    }

  }
}
