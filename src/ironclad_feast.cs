/*
 * Swallows a target. OnCast disables the target's actor, applies a self effect to the caster and
 * records the target's health. While active, Update heals the caster every damageInterval and adds
 * a share of the target's maximum health to the pending damage. SpitOut re-enables the target
 * beside the caster, deals the pending damage as Pure and fades the effect. If the target died
 * while the caster lives, an allied spawn appears after spawnDelay, follows the player and is
 * killed after spawnLifeTime; only then is the skill object destroyed.
 */
using System.Collections;
using UnityEngine;


public class ironclad_feast : SkillScript
{
  public float damageInterval;
  public float duration = 10f;
  public float percentualMaxHpDamage = 10;

  public GameObject spawn;
  public float healValuePerTick = 60;
  public float spawnDelay = 1.5f;
  public float spawnLifeTime = 30;

  public FX onTargetReturnFx;
  public FX feastingFx;
  public Actor.BodyMarker onTargetReturnFxPositionOnCaster = Actor.BodyMarker.BodyCenter;
  public Actor.BodyMarker feastingFxPositionOnCaster = Actor.BodyMarker.BodyCenter;

  [Header("OnSelfEffect")]
  public RPGEffect onSelfEffect;

  private FX _feastingFX;
  private PawnController _caster;
  private PawnController _target;

  private float _enemyHpOnCast;
  private float _enemyMaxHealth;
  private float _timer = 0;
  private float _intervalTimer = 0;
  private float _totalDamage = 0;
  private bool _active;

  public void Update()
  {
    if (_active)
    {
      if (_timer < duration)
      {
        _timer += Time.deltaTime;
        if (_intervalTimer < damageInterval)
        {
          _intervalTimer += Time.deltaTime;
        }
        else
        {
          _intervalTimer = 0;
          
          _caster.OnHeal(healValuePerTick);

          // Percent of the maximum health per tick; for example, a maximum of 1000 at 10 gives 100
          // per tick.
          _totalDamage += _enemyMaxHealth * percentualMaxHpDamage * 0.01f;
          // Strictly greater: with 450 health at cast, the fifth tick reaches 500 and ends the
          // feast early, while an exact match waits one more tick.
          if (_totalDamage > _enemyHpOnCast)
            SpitOut();
        }

        if (_caster.isDead)
          SpitOut();
      }
      else
      {
        SpitOut();
      }
    }
  }

  private void SpitOut()
  {
    // The target is re-enabled before it is teleported and damaged.
    Script.actor.enableActor(true, _target);
    _target.TeleportNear(_caster);
    // The threshold skips damage when no tick has happened.
    if (_totalDamage > 0.001f)
    {
      DamageConfig cfg = new DamageConfig();
      cfg.damageType = RPGActor.DamageType.Pure;

      _target.DealDamage(_totalDamage, _caster.gameObject, cfg);
    }
    if(_feastingFX)
      _feastingFX.FadeOut();

    if (onTargetReturnFx)
      FX.Spawn(onTargetReturnFx, _caster.GetBodyMarker(onTargetReturnFxPositionOnCaster).position, Quaternion.identity);
    _active = false;

    // The object stays alive for the spawn coroutines; otherwise it is destroyed at once.
    if (!_caster.isDead && _target.isDead)
      StartCoroutine(SpawnDelayed());
    else
    {
      Destroy(gameObject);
    }
  }

  public override bool OnCast(Actor caster, Transform target)
  {
    if (target == null)
      return true;

    _caster = caster as PawnController;
    _target = target.GetComponent<PawnController>();
    // Falls back to the player's current target when the given transform has no PawnController.
    if(!_target && Game.player.target)
      _target = Game.player.target as PawnController;

    if (_target)
    {
      if (!_target.IsImmuneAgainst(Actor.ImmunityType.Feast))
      {
        _caster.AddRPGEffect(onSelfEffect, caster.gameObject);

        // Maximum health and health at cast are fixed here, and all later damage checks use these
        // values.
        _enemyMaxHealth = _target.maximumLife;
        _enemyHpOnCast = _target.life;
        Script.actor.enableActor(false, _target);
        if (feastingFx)
          _feastingFX = FX.Spawn(feastingFx, _caster.GetBodyMarker(feastingFxPositionOnCaster), true, true).GetComponent<FX>();

        _totalDamage = 0;
        _timer = 0;
        _intervalTimer = 0;
        _active = true;

        return false;
      }
      else
      {
        // An immune target gets an info text, and the cast ends without effect.
        InfobarController.Instance.AddInfobarText(_target, GFLanguageManager.GetTextValue(2171), GuiInfoBarText.TextType.Info);
        return true;
      }
    }

    return true;
  }

  private IEnumerator KillSpawnDelayed(Actor spawn)
  {
    yield return new WaitForSeconds(spawnLifeTime);

    if (spawn && !spawn.isDead)
      spawn.Kill(null);

    // The skill object stays alive until the spawn's lifetime has run out.
    Destroy(gameObject);
  }

  private IEnumerator SpawnDelayed()
  {
    yield return new WaitForSeconds(spawnDelay);

    // The spawn appears where the target was, facing along the caster's forward.
    var spawned = Game.Spawn(spawn, _target.transform.position, _caster.transform.forward, true, 1);
    var ai = spawned as AIController;
    ai.level = _caster.level;

    ai.chaseDistance = 50;
    ai.chaseFollowRadius = 50;

    // Health is filled after the level is set, so the spawn starts at full life for that level.
    ai.life = ai.maximumLife;

    Script.actor.followPlayer(ai);
    ai.LookAt(_caster.transform.position);
    ai.startingPosition = _target.transform.position;
    ai.MakeAlly();

    VikingSerialization.IgnoreSerializable(ai);

    StartCoroutine(KillSpawnDelayed(spawned));
  }
}
