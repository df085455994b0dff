/*
 * A channelled skill. OnCast locks a player caster's movement and turning, blocks actor switching,
 * spawns a casting effect and applies a self effect. Update then fires a pooled projectile from
 * the caster every damageInterval seconds. When duration runs out or the caster dies, End lifts
 * those locks, fades the casting effect and destroys the skill object. Each projectile hit gives
 * the actor struck the damage effect and every bonus effect, with the caster as source.
 */
using UnityEngine;
using Lean;

public class falon_wheel_of_death : SkillScript
{
  public float damageInterval;

  [Header("Damage rpg effect")]
  public RPGEffect effect;
  public RPGEffect[] effectsBonus;

  [Header("Self rpg effect")]
  public RPGEffect selfEffect;

  [Header("FXs")]
  public FX castingFx;
  public FX onHitFx;
  public FX onEndFx;

  public Projectile proj;

  private Actor m_caster;
  private float m_lifeTimer;
  public float duration = 4f;
  /// <summary>
  /// Update does nothing until OnCast sets this, and End clears it.
  /// </summary>
  private bool m_active;
  private float _attackTimer;

  private FX _castFx;

  public void Update()
  {
    if (!m_active)
      return;

    if (m_caster.isDead)
      End();

    if (m_lifeTimer < duration)
    {
      m_lifeTimer += Time.deltaTime;

      // The timer fills up to damageInterval, and the next frame fires and resets it; for example,
      // an interval of 0.5 over 4 seconds gives roughly seven or eight shots.
      if (_attackTimer < damageInterval)
        _attackTimer += Time.deltaTime;
      else
      {
        _attackTimer = 0;

        SpawnProjectile();
      }
    }
    else
    {
      End();
    }
  }

  private void End()
  {
    if (onEndFx)
      FX.Spawn(onEndFx, transform.position, Quaternion.identity);

    // Only a PlayerController was locked in OnCast, so only that kind is unlocked here.
    var ctrl = m_caster as PlayerController;
    if (ctrl)
    {
      ctrl.canMove = true;
      ctrl.canTurn = true;
    }

    m_active = false;
    Game.canSwitchActors = true;

    if (_castFx)
    {
      _castFx.FadeOut();
      _castFx = null;
    }

    Destroy(gameObject);
  }

  public override bool OnCast(Actor caster, Transform target)
  {
    m_caster = caster;
    m_active = true;
    m_lifeTimer = 0f;
    _attackTimer = 0;

    PlayerController ctrl = caster as PlayerController;
    if (ctrl)
    {
      ctrl.canMove = false;
      ctrl.canTurn = false;
    }

    Game.canSwitchActors = false;

    if (castingFx)
      _castFx = FX.Spawn(castingFx, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter).position, Quaternion.identity).GetComponent<FX>();

    if (caster && selfEffect)
      caster.AddRPGEffect(selfEffect, caster.gameObject);

    return false;
  }

  private void SpawnProjectile()
  {
    GameObject go = LeanPool.Spawn(proj.gameObject, m_caster.transform.position, Quaternion.identity);
    go.name = "WheelOfDeathProjectile";

    Projectile p = go.GetComponent<Projectile>();
    // The mask comes from the parent skill's AttackMask for the caster, and hits are reported to
    // OnHit.
    p.targetMask = parent.AttackMask(m_caster);
    p.hitDelegate += OnHit;
    p.Launch(m_caster);
  }

  protected void OnHit(Projectile proj, GameObject go)
  {
    var actor = go.GetComponent<Actor>();
    // Falls back to the parent so that hits on child colliders still find the actor.
    if (!actor)
      actor = go.GetComponentInParent<Actor>();

    if (actor)
    {
      if (effect)
        actor.AddRPGEffect(effect, m_caster.gameObject);

      // Bonus effects are added on top of the main effect, each with the caster as source.
      if (effectsBonus != null)
        for (int i = 0; i < effectsBonus.Length; i++)
          actor.AddRPGEffect(effectsBonus[i], m_caster.gameObject);
    }
  }
}
