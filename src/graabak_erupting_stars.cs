/*
 * After a delay, throws count projectiles straight up from a body marker on the caster, each aimed
 * at a landing point. The first lands on the player's position and the rest on random points
 * inside the named navmesh area, all shifted by throwOffset. A warning effect marks each landing
 * point. When a projectile finishes, rpgEffect is applied within damageRange of where it stopped.
 */
using UnityEngine;
using System.Collections;
using Lean;


public class graabak_erupting_stars : SkillScript
{
  public int count = 5;
  public float range = 5;
  public float delay = 0.1f;
  public float damageRange = 2f;

  public string navMeshArea;

  public Projectile projectile;
  public Actor.BodyMarker throwSource;

  public Vector3 throwOffset;
  private Actor _caster;

  public FX warningFx;
  public RPGEffect rpgEffect;

  private Transform sourceTransform;

  public override bool OnCast(Actor caster, Transform target)
  {
    _caster = caster;
    sourceTransform = caster.GetBodyMarker(throwSource);

    // The coroutine runs on this component, so OnCast returns before any projectile exists.
    StartCoroutine(DoCast());

    return false;
  }

  private IEnumerator DoCast()
  {
    yield return new WaitForSeconds(delay);

    // All projectiles spawn in the same frame once the single delay has passed.
    for (int i = 0; i < count; i++)
    {
      // The area is looked up on every pass but used only for the second projectile onward.
      var navmeshObj = NavMeshExtension.NavMeshManager.Instance.GetObject(navMeshArea);
      var throwPosition = i == 0 ? Game.player.transform.position : navmeshObj.RandomPointInsidePreciseConvex2D(parent.randomGenerator);
      throwPosition += throwOffset;
      ShootProjectileMain(_caster, throwPosition);
      if (warningFx)
        FX.Spawn(warningFx, throwPosition, Quaternion.identity);
    }
  }

  private void ShootProjectileMain(Actor caster, Vector3 targetPosition)
  {
    Vector3 position = sourceTransform.position;

    // The launch direction is always straight up with zero distance, so where the projectile lands
    // comes from targetPosition.
    Vector3 dir = Vector3.up;
    float distance = 0;

    Quaternion rotation = Quaternion.identity;
    if (dir.sqrMagnitude > 0.00001f)
      rotation = Quaternion.LookRotation(dir);

    _SpawnProjectile(projectile.gameObject, distance, dir, position, rotation, caster, targetPosition);
  }


  private void _SpawnProjectile(GameObject pgo, float distance, Vector3 dir, Vector3 pos, Quaternion rotation, Actor caster, Vector3 targetPos)
  {
    GameObject go = LeanPool.Spawn(pgo, pos, rotation);
    // The target part of the name is always "<no target>" here.
    go.name = string.Format("BoltProjectile ({0}) [by: {1}] [to: {2}]", pgo.name, caster ?  caster.name : "<no caster>", "<no target>");

    Projectile p = go.GetComponent<Projectile>();
    p.target = null;
    p.launchDirection = dir;
    p.targetPosition = targetPos;
    // Removing before adding keeps a reused pooled instance from calling ProjectileOnHit twice.
    p.finishedDelegate -= ProjectileOnHit;
    p.finishedDelegate += ProjectileOnHit;
    p.targetMask = parent.AttackMask(caster);

    p.Launch(caster);
  }

  private void ProjectileOnHit(Projectile proj)
  {
    if (rpgEffect == null)
      return;

    // The area is centred on the projectile's final position.
    parent.ApplyEffects(rpgEffect, proj.transform.position, damageRange);
  }
}
