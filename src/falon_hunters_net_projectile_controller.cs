/*
 * Makes a projectile hop along the terrain. On enable it snaps just above the ground under it,
 * then each frame it rises until a height limit is reached, falls back to the terrain, and repeats
 * for a set number of bounces. It can also look ahead along its forward direction and ask the
 * spawning skill to explode the projectile once the look-ahead point has stayed off the navmesh
 * long enough. The flags _incresing and _decreasing form a small state machine, and _value is the
 * current vertical speed.
 */
using UnityEngine;
using Lean;

public class falon_hunters_net_projectile_controller : MonoBehaviour
{
  public float heighOverTerrain = 0.1f;
  public float startYPositionOffset = 0;
  public float bounceSpeed;
  public float maxY;
  public int bounces = 4;
  public float nextBounceHeightMultiplier = 0.2f;
  public FX bounceFx;

  public bool _explodePredictOffNavMesh;
  [ShowWhen("_explodePredictOffNavMesh")]
  public float _explodePredictionRange = 1f;
  public float offNavMeshDuration = 0.2f;
  /// <summary>
  /// Time that successive look-ahead points have spent off the navmesh; it resets to zero as soon
  /// as one lands on it.
  /// </summary>
  private float _offNavMeshTimer = 0f;

  /// <summary>
  /// Grows by bounceSpeed per second during a rise or fall; it sets the vertical speed at the end
  /// of Update and is compared with maxY to end a rise.
  /// </summary>
  private float _value;
  /// <summary>
  /// Bounces left, counted down at each ground contact; at zero all vertical motion stops.
  /// </summary>
  private int _iterations;
  private bool _incresing;
  private bool _decreasing;

  private RaycastHit _terrainHit;

  private void OnEnable()
  {
    // If the ray misses, the projectile keeps its spawn position.
    if (Physics.Raycast(transform.position, Vector3.down, out _terrainHit, Mathf.Infinity, Game.Instance.terrainMask))
      transform.position = _terrainHit.point + new Vector3(0, (heighOverTerrain + startYPositionOffset), 0);

    // OnEnable runs on every activation, so these resets make each one start again from the first
    // full rise.
    _iterations = bounces;
    _incresing = true;
    _value = 0;
    _offNavMeshTimer = 0;
  }

  private void Update()
  {
    if (_explodePredictOffNavMesh && falon_hunters_net.spawnedProjectile)
    {
      // The look-ahead distance is speed times range times the frame time; for example, speed 10
      // and range 1 at 60 fps look about 0.17 units ahead.
      var predictPoint = transform.position + transform.forward * falon_hunters_net.spawnedProjectile.speed * _explodePredictionRange * Time.deltaTime;
      if (!UnityUtils.IsPointOnNavMesh(predictPoint))
      {
        _offNavMeshTimer += Time.deltaTime;
        // No explosion is requested while falling, and once past the duration the request repeats
        // on every qualifying frame.
        if(_offNavMeshTimer >= offNavMeshDuration && !_decreasing)
        {
          if (falon_hunters_net.spawn)
            falon_hunters_net.spawn.ExplodeProjectile(falon_hunters_net.spawnedProjectile);
        }
      }
      else
      {
        _offNavMeshTimer = 0;
      }
    }

    if (_incresing || _decreasing)
      _value += Time.deltaTime * bounceSpeed;

    if (_incresing)
    {
      // Only the first rise, while _iterations still equals bounces, reaches full maxY; later
      // rises are scaled by
      // nextBounceHeightMultiplier.
      if (_value > (maxY * ((_iterations == bounces) ? 1 : nextBounceHeightMultiplier)))
      {
        _incresing = false;
        _decreasing = true;
        _value = 0;
      }
    }

    // After the last bounce both flags are cleared, so _value stops changing and the height stays
    // fixed.
    if (_iterations == 0)
    {
      _decreasing = false;
      _incresing = false;
      return;
    }
    else
    {
      // The ray starts heighOverTerrain above the projectile so it still finds the ground when the
      // projectile has sunk a little below it.
      if (Physics.Raycast(transform.position + new Vector3(0, heighOverTerrain, 0), Vector3.down, out _terrainHit, Mathf.Infinity, Game.Instance.terrainMask))
      {
        if (transform.position.y < _terrainHit.point.y)
        {
          // Closes the gap below the ground gradually, at about three times the gap per second.
          transform.position += new Vector3(0, ((_terrainHit.point.y - transform.position.y + heighOverTerrain) * Time.deltaTime * 3), 0);
        }
      }

      if (_decreasing)
      {
        // Contact counts once the projectile is within heighOverTerrain of the hit point; if this
        // frame's ray missed, the previous hit is used.
        if ((transform.position.y - heighOverTerrain) < _terrainHit.point.y)
        {
          _iterations--;

          // On the last contact no new rise starts, and the check for zero iterations clears both
          // flags on the next frame.
          if (_iterations > 0)
          {
            if (bounceFx != null)
              FX.Spawn(bounceFx, transform.position, Quaternion.identity);

            _decreasing = false;
            _incresing = true;
            _value = 0;
          }
        }
      }

      // Multiplying by 60 keeps the motion near _value units per frame at 60 fps whatever the
      // frame rate, with the sign set by the direction.
      transform.position += new Vector3(0, ((_incresing ? _value : -_value) * Time.deltaTime) * 60, 0);
    }
  }
}
