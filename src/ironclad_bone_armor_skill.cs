/*
 * Gives every playable actor armor that absorbs a fixed number of hits. OnCast hooks OnDamage on
 * each actor, gives each damageAbsorbtionCount applications of effect, and spawns as many wrecks
 * that orbit the caster. Each hit taken by OnDamage removes one application from every affected
 * player and breaks one wreck. When the count reaches the limit, End unhooks the actors, strips
 * the remaining applications, plays the end effect, clears the visuals, and the skill object is
 * destroyed. The hit count, armor effect and wreck list are static, so all instances share them.
 * Update enrols whoever Game.player currently is and moves the wrecks around the caster.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ironclad_bone_armor_skill : SkillScript {

  public int damageAbsorbtionCount = 3;
  public RPGEffect effect;
  public FX armorFX;
  public FX onHitFX;
  public FX onEndFX;
  public GameObject visualWreck;
  public float rotationCircleRadius = 3f;
  public float visualRotationSpeed = 2f;

  /// <summary>
  /// Shared by every instance; OnCast and End reset it to zero.
  /// </summary>
  public static int m_hitCounts = 0;

  private Actor m_caster;
  private List<PlayerController> _affectedPlayers = new List<PlayerController>();
  private bool _ended = false;
  private bool _started = false;

  public static FX m_fx;
  /// <summary>
  /// Shared list; ClearVisual sets it to null and OnCast creates it again.
  /// </summary>
  public static List<GameObject> _visualObjects = new List<GameObject>();

  private float _timer = 0;
  private Transform _casterBodyCenter;

  private void End()
  {
    // _ended stops a second run, since both OnDamage and OnDestroy call End.
    if (!_ended)
    {
      for (int i = 0; i < _affectedPlayers.Count; i++)
      {
        if (_affectedPlayers[i] != null)
        {
          _affectedPlayers[i].onDamageDelegateSource -= OnDamage;

          // Called damageAbsorbtionCount times, however many hits were already absorbed.
          for (int j = 0; j < damageAbsorbtionCount; j++)
          {
            if (effect && m_caster)
            {
              _affectedPlayers[i].RemoveRPGEffect(effect, m_caster.gameObject);
            }
          }
        }
      }

      if (onEndFX)
        FX.Spawn(onEndFX, m_caster ? m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter) : Game.player.GetBodyMarker(Actor.BodyMarker.BodyCenter), false, true);

      ClearVisual();

      m_hitCounts = 0;
      _ended = true;
      _started = false;
    }
  }

  public void Update()
  {
    if (_started)
    {
      if (!_ended)
      {
        _timer += Time.deltaTime * visualRotationSpeed;

        // If the caster's body marker has been destroyed, the armor ends.
        if (_casterBodyCenter == null)
        {
          End();
          return;
        }

        // An actor switched to after the cast is hooked and gets only the remaining applications;
        // for example, a count of 3 with 1 hit absorbed gives 2.
        if (!_affectedPlayers.Contains(Game.player))
        {
          var player = Game.player;
          _affectedPlayers.Add(player);
          player.onDamageDelegateSource -= OnDamage;
          player.onDamageDelegateSource += OnDamage;
          if (effect)
          {
            for (int j = 0; j < damageAbsorbtionCount; j++)
              player.RemoveRPGEffect(effect, m_caster.gameObject);

            var count = damageAbsorbtionCount - m_hitCounts;
            for (int j = 0; j < count; j++)
              player.AddRPGEffect(effect, m_caster.gameObject);
          }
        }

        if (_visualObjects != null)
        {
          for (int i = 0; i < _visualObjects.Count; i++)
          {
            if (_visualObjects[i] == null)
              continue;

            // Each wreck eases toward its slot at deltaTime times the speed instead of snapping
            // there.
            _visualObjects[i].transform.position = Vector3.Lerp(_visualObjects[i].transform.position, GetStepPointInCircleHorizontal(_casterBodyCenter.position, rotationCircleRadius, damageAbsorbtionCount, i), Time.deltaTime * visualRotationSpeed);
            _visualObjects[i].transform.forward = _casterBodyCenter.position - _visualObjects[i].transform.position;
            // After the wreck faces the caster, the 90 degree turn sets it sideways to the centre.
            _visualObjects[i].transform.rotation *= Quaternion.AngleAxis(90, Vector3.up);
          }
        }
      }
    }
  }

  private Vector3 GetStepPointInCircleHorizontal(Vector3 center, float radius, int projectilesCount, int projectileIndex)
  {
    const int firstSlotDegrees = 1;

    // Integer division comes before the +1. For count 3 this gives 121 degrees, so the slots sit
    // at 1, 122 and 243 degrees. Adding the truncated _timer turns the ring about
    // visualRotationSpeed degrees per second.
    int slotSpacing = 360 / projectilesCount + 1;
    int angleDegrees = slotSpacing * projectileIndex + firstSlotDegrees;

    angleDegrees += (int)_timer;

    Vector3 result = default(Vector3);
    result.x = center.x + radius * Mathf.Cos((float)angleDegrees * Mathf.Deg2Rad);
    result.y = center.y;
    result.z = center.z + radius * Mathf.Sin((float)angleDegrees * Mathf.Deg2Rad);
    return result;
  }

  public void OnDestroy()
  {
    End();
  }

  private void ClearVisual()
  {
    if (_visualObjects != null)
    {
      if (_visualObjects.Count > 0)
      {
        // The count is taken first because each DestroyVisualWreck call shrinks the list; Clear
        // then drops any null entries that were skipped.
        var count = _visualObjects.Count;
        for (int i = 0; i < count; i++)
          DestroyVisualWreck();
      }
      _visualObjects.Clear();
    }

    _visualObjects = null;

    if (m_fx)
    {
      m_fx.FadeOut();
      m_fx = null;
    }
  }

  public override bool OnCast(Actor caster, Transform target)
  {
    _timer = 0;
    _started = false;
    _ended = false;
    m_caster = caster;
    _casterBodyCenter = m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter);

    m_hitCounts = 0;
    _affectedPlayers.Clear();
    for (int i = 0; i < Game.playableActors.Length; i++)
    {
      var player = Game.playableActors[i];
      if (!_affectedPlayers.Contains(player))
      {
        _affectedPlayers.Add(player);
      }
    }

    // Clears wrecks and any armor effect left from an earlier cast; this sets the static list to
    // null, so it is created again below.
    ClearVisual();

    for (int i = 0; i < _affectedPlayers.Count; i++)
    {
      _affectedPlayers[i].onDamageDelegateSource -= OnDamage;
      _affectedPlayers[i].onDamageDelegateSource += OnDamage;

      if (effect)
      {
        // Removing before adding keeps a recast from stacking applications on top of earlier ones.
        for (int j = 0; j < damageAbsorbtionCount; j++)
          _affectedPlayers[i].RemoveRPGEffect(effect, m_caster.gameObject);

        for (int j = 0; j < damageAbsorbtionCount; j++)
          _affectedPlayers[i].AddRPGEffect(effect, m_caster.gameObject);
      }
    }

    if (armorFX)
      m_fx = FX.Spawn(armorFX, _casterBodyCenter.position, Quaternion.identity, _casterBodyCenter).GetComponent<FX>();

    if (_visualObjects == null)
      _visualObjects = new List<GameObject>();

    for (int i = 0; i < damageAbsorbtionCount; i++)
      _visualObjects.Add(GameObject.Instantiate(visualWreck, UnityUtils.GetStepPointInCircleHorizontal(_casterBodyCenter.position, rotationCircleRadius, damageAbsorbtionCount, i), Quaternion.identity));

    // Set last, so Update only acts once all of the cast state exists.
    _started = true;
    return false;
  }

  private void DestroyVisualWreck()
  {
    if (_visualObjects != null && _visualObjects.Count > 0)
    {
      // The last wreck in the list breaks first, spawning wreck pieces if it has a WreckSpawner.
      int index = _visualObjects.Count - 1;
      if (_visualObjects[index] != null)
      {
        WreckSpawner wreck = _visualObjects[index].GetComponent<WreckSpawner>();
        if (wreck) wreck.SpawnWrecks(null);
        _visualObjects.Remove(_visualObjects[index]);
      }
    }
  }

  private void OnDamage(Actor source, float damage, GameObject damager, DamageConfig cfg)
  {
    // Hits beyond the limit are ignored.
    if (m_hitCounts < damageAbsorbtionCount)
    {
      m_hitCounts++;

      for (int i = 0; i < _affectedPlayers.Count; i++)
      {
        if (_affectedPlayers[i] == null)
          continue;

        if (m_caster == null)
          m_caster = Game.player;

        if (effect)
        {
          // Takes one application from every affected player, whichever actor took the hit.
          _affectedPlayers[i].RemoveRPGEffect(effect, m_caster.gameObject, 1);
        }
      }

      if (onHitFX)
        FX.Spawn(onHitFX, m_caster.GetBodyMarker(Actor.BodyMarker.BodyCenter), false, true);

      DestroyVisualWreck();

      // The last absorbed hit ends the armor; the OnDestroy that follows calls End again, which
      // _ended makes a no-op.
      if (m_hitCounts >= damageAbsorbtionCount)
      {
        End();

        Destroy(gameObject);
      }
    }
  }
}
