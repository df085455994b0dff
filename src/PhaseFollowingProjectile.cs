/*
 * Drives a following projectile through a pre-chase phase before it hands movement to the base
 * following logic. After an optional initial delay, a coroutine starts. While displacing, the
 * projectile eases toward a slot point around its spawn position chosen by projectileIndex; it
 * then circles or oscillates around a centre and, after a delay proportional to its index,
 * switches to following. The flags m_displacing and m_updateFollowingMovement, set only by that
 * coroutine, decide which update path runs. Update also tracks lifetime, subscribes to the
 * origin's death so the projectile ends with it, and can end the projectile once when a cutscene
 * starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Lean;

public sealed class PhaseFollowingProjectile : FollowingProjectile {

    public enum PhaseType {
        WaitAndFollow,
        MoveAroundAndFollow,
        OscilateAroundAndFollow
    }

    public enum DisplaceType {
        AroundCircle,
        VerticalCircle,
        Random
    }

    public float startChaseTargetTimeMultiplier = 1f;
    [Header("Phase")]
    public bool endOnCutscene;

    public PhaseType phaseType = PhaseType.MoveAroundAndFollow;

    public float initialDelay;

    public bool dontFollow;

    public bool displace = true;
    [ShowWhen("displace")]
    public DisplaceType displaceType = DisplaceType.VerticalCircle;
    [ShowWhen("displace")]
    public float displaceRadiusInCircle = 1.5f;
    [ShowWhen("displace")]
    public float displaceSpeed = 1.5f;
    [ShowWhen("displace")]
    public float displaceTime = 2f;
    [ShowWhen("displace")]
    public bool displaceByCasterForward = true;

    [ShowWhen("phaseType", ShowWhenAttribute.Condition.Equals, (int)PhaseType.MoveAroundAndFollow)]
    public float moveAroundSpeed = 1.5f;

    [ShowWhen("phaseType", ShowWhenAttribute.Condition.Equals, (int)PhaseType.MoveAroundAndFollow)]
    public int moveAroundAngleMultiplier = 1;
    public int moveAroundAngleMultiplierOuterRing = -1;
    [ShowWhen("copyPlayerPosition")]
    public Vector3 copyPlayerOffset = Vector3.zero;

    [ShowWhen("phaseType", ShowWhenAttribute.Condition.Equals, (int)PhaseType.MoveAroundAndFollow)]
    public bool increaseRotationRadiusByTime;
    [ShowWhen("increaseRotationRadiusByTime")]
    public float maxBonusRotationRadius = 1.1f;
    [ShowWhen("phaseType", ShowWhenAttribute.Condition.Equals, (int)PhaseType.MoveAroundAndFollow)]
    public bool decreaseRotationRadiusAfterHalfLifetime;

    [ShowWhen("phaseType", ShowWhenAttribute.Condition.Equals, (int)PhaseType.MoveAroundAndFollow)]
    public bool copyPlayerPosition;

    [ShowWhen("phaseType", ShowWhenAttribute.Condition.Equals, (int)PhaseType.OscilateAroundAndFollow)]
    public float oscilationSpeed = 5f;
    [ShowWhen("phaseType", ShowWhenAttribute.Condition.Equals, (int)PhaseType.OscilateAroundAndFollow)]
    public float amplitude = 1f;
    [ShowWhen("phaseType", ShowWhenAttribute.Condition.Equals, (int)PhaseType.OscilateAroundAndFollow)]
    public float oscilatingMoveSpeed = 1f;

    public bool oscilationRotateAround;
    public Vector2 oscilateAroundLimits = Vector2.zero;
    public float oscilateAroundAmplitude = 1f;

    public float oscilationRotateAroundAmplitude = 1f;
    public bool canBeAfflictedByExternalSources;
    [ShowWhen("canBeAfflictedByExternalSources")]
    public int maximumMoveAroundAngleMultiplierExternal = 1;

    public FX onChaseStart;
    public bool copyTerrain;
    [ShowWhen("copyTerrain")]
    public float copyTerrainOffset;

    /// <summary>
    /// Set by the coroutine once the chase begins; from then on, UpdateMovement skips all phase
    /// movement.
    /// </summary>
    bool m_updateFollowingMovement;
    bool m_waitInitialized;
    /// <summary>
    /// Reset on each spawn so a pooled instance re-subscribes, in Update, to the death event of its
    /// current origin.
    /// </summary>
    bool m_originHooked;

    float m_oscilationTimer;
    float m_currentForward;
    Vector3 m_originalPosition;
    Vector3 m_casterPositionAtCast;
    Vector3 m_currentOffset;
    bool m_displacing;
    bool m_alive = true;
    float m_lifeTimer;
    /// <summary>
    /// Lifetime progress clamped to 0..1, used to blend angular speed and to grow the circling
    /// radius.
    /// </summary>
    float m_lifeTimerFactor;
    /// <summary>
    /// Current angle in degrees on the circling path; the phased point helpers seed it with the
    /// slot angle, so circling continues from where displacement placed the projectile.
    /// </summary>
    float m_rotateAroundlastAngle;
    int m_initDisplaceAngle;
    bool m_endedOnCutsene;

    float m_initialDelayTimer;

    Vector3 m_displacedPosition = Vector3.zero;

    float m_oscilationAroundTimer;
    
    int m_initialMoveAroundAngleMultiplier;

    public int InitialMoveAroundAngleMultiplier {
        get { return m_initialMoveAroundAngleMultiplier; }
    }

    public PhaseFollowingProjectile()
        : base()
    {
    }

    public override void Awake() {
        base.Awake();

        // Captured so OnSpawn can restore the inspector value of the public multiplier.
        m_initialMoveAroundAngleMultiplier = moveAroundAngleMultiplier;
        LeanPool.Preload(onChaseStart, 1);
    }

    public override void Start() {
        base.Start();

        if (m_origin) {
            // Removing before adding keeps a single subscription even when Start and Update both
            // hook the same origin.
            m_origin.onDeathDelegate -= _OnParentDeath;
            m_origin.onDeathDelegate += _OnParentDeath;
        }
    }

    public void OnDestroy() {
        if (m_origin) {
            m_origin.onDeathDelegate -= _OnParentDeath;
        }
    }

    public override void Update() {
        base.Update();

        UpdateLifeTime();

        if (!m_originHooked && m_origin) {
            m_origin.onDeathDelegate -= _OnParentDeath;
            m_origin.onDeathDelegate += _OnParentDeath;
            m_originHooked = true;
        }

        if (endOnCutscene) {
            // The flag lets End run only once per spawn while the cutscene lasts.
            if (Game.Instance.isometricCamera.isCutsceneMode || Script.cutscene.isCutscene) {
                if (!m_endedOnCutsene) {
                    End(transform.position);
                    m_endedOnCutsene = true;
                }
            }
        }

        if (oscilationRotateAround) {
            m_oscilationAroundTimer += Time.deltaTime * oscilateAroundAmplitude;
        }
    }

    protected override void UpdateMovement() {
        if (m_updateFollowingMovement) {
            if (transform.parent != null) {
                transform.parent = null;
            }

            // AroundCircle and dontFollow projectiles never run the base chase movement, so once
            // following starts they get no movement from this method.
            if (displaceType != DisplaceType.AroundCircle && !dontFollow) {
                base.UpdateMovement();
                ProcessSphericalCollisions();
            }
        } else {
            if (!m_waitInitialized) {
                if (m_initialDelayTimer > 0f) {
                    m_initialDelayTimer -= Time.deltaTime;
                }

                // The coroutine starts exactly once per spawn, and the timer is set to zero so it
                // cannot stay negative after a large frame step.
                if (m_initialDelayTimer <= 0f) {
                    StartCoroutine(WaitAndEnableFollowingMovement());
                    m_waitInitialized = true;
                    m_initialDelayTimer = 0f;
                }
            }

            switch (phaseType) {
                case PhaseType.MoveAroundAndFollow:
                    UpdateMoveAround();
                    break;

                case PhaseType.OscilateAroundAndFollow:
                    UpdateMoveOscilate();
                    break;
            }

            // Both phase methods leave the position alone while m_displacing is set, so during
            // displaceTime only this easing moves the projectile.
            UpdateDisplacing();
        }
    }

    public override void OnSpawn() {
        base.OnSpawn();

        moveAroundAngleMultiplier = m_initialMoveAroundAngleMultiplier;

        m_oscilationTimer = 0;
        m_originalPosition = transform.position;
        m_currentForward = 0f;
        m_lifeTimer = 0;
        m_lifeTimerFactor = 0;
        m_oscilationTimer = 0;
        m_alive = true;
        m_updateFollowingMovement = false;
        m_waitInitialized = false;
        m_originHooked = false;
        m_initialDelayTimer = initialDelay;

        if (displace) {
            m_displacing = true;
        }

        m_endedOnCutsene = false;
    }

    void UpdateDisplacing() {
        if (phaseType != PhaseType.OscilateAroundAndFollow) {
            if (m_displacing && !m_updateFollowingMovement && displace) {
                switch (displaceType) {
                    case DisplaceType.AroundCircle:
                        // AroundCircle and VerticalCircle recompute the same slot point every
                        // frame, while Random draws a new point on each call, so its target
                        // changes every frame.
                        m_displacedPosition = GetPointInCirclePhasedHorizontal(m_originalPosition, displaceRadiusInCircle);
                        break;
                    case DisplaceType.VerticalCircle:
                        if (m_origin) {
                            float casterRotationAngle = m_origin.transform.eulerAngles.y;
                            if (displaceByCasterForward) {
                                // A yaw between 45 and 145 or between 200 and 300 degrees selects
                                // the inverted circle in the y-z plane; other yaws use the x-y
                                // plane. Without an origin, no new target is computed and the last
                                // m_displacedPosition is kept.
                                if (casterRotationAngle > 45f && casterRotationAngle < 145f || casterRotationAngle > 200 && casterRotationAngle < 300f) {
                                    m_displacedPosition = GetPointInCirclePhasedVertical(m_originalPosition, displaceRadiusInCircle, true);
                                }
                                else {
                                    m_displacedPosition = GetPointInCirclePhasedVertical(m_originalPosition, displaceRadiusInCircle, false);
                                }
                            }
                            else {
                                m_displacedPosition = GetPointInCirclePhasedVertical(m_originalPosition, displaceRadiusInCircle);
                            }
                        }
                        break;
                    case DisplaceType.Random:
                        m_displacedPosition = GetRandomPointInCircle(m_originalPosition, displaceRadiusInCircle);
                        break;
                    default:
                        break;
                }

                // The weight is displaceSpeed per second, so the projectile eases toward the
                // displaced point over the displace time instead of jumping to it.
                transform.position = Vector3.Lerp(transform.position, m_displacedPosition, displaceSpeed * Time.deltaTime);
            }
        }
    }

    void UpdateMoveAround() {
        if (!m_displacing) {

            // copyPlayerPosition makes the circle follow the origin each frame, shifted by
            // copyPlayerOffset; otherwise the circle stays at the spawn point.
            Vector3 centerPosition = copyPlayerPosition ? m_origin.transform.position + copyPlayerOffset : m_originalPosition;

            // Only AroundCircle sets a new target here; for other displace types,
            // m_displacedPosition keeps its last value and the projectile still eases toward it
            // and faces the centre.
            if (increaseRotationRadiusByTime) {
                switch (displaceType) {
                    case DisplaceType.AroundCircle:

                        // With a positive outer-ring multiplier, the angular speed in degrees per
                        // second blends toward it as lifetime progresses; e.g. 1 and 3 at factor
                        // 0.5 add 2 degrees per second.
                        if (moveAroundAngleMultiplierOuterRing > 0) {
                            m_rotateAroundlastAngle += Mathf.Lerp(moveAroundAngleMultiplier * Time.deltaTime, moveAroundAngleMultiplierOuterRing * Time.deltaTime, m_lifeTimerFactor);
                        }
                        else {
                            m_rotateAroundlastAngle += moveAroundAngleMultiplier * Time.deltaTime;
                        }
                        
                        // Leaving the 0..360 range in either direction resets the angle to 0.
                        if (m_rotateAroundlastAngle > 360f || m_rotateAroundlastAngle < 0f) {
                            m_rotateAroundlastAngle = 0f;
                        }

                        if (decreaseRotationRadiusAfterHalfLifetime && m_lifeTimer > lifeTime / 2f) {

                            // time equals lifeTime minus m_lifeTimer, so the factor falls from 0.5
                            // to 0 over the second half; e.g. lifeTime 4 at 3 seconds gives 0.25.
                            // It meets the first-half factor at 0.5, so the radius shrinks without
                            // a jump.
                            float time = (lifeTime / 2f) - (m_lifeTimer - (lifeTime / 2f));
                            float factor = Mathf.Clamp01(time / lifeTime);

                            m_displacedPosition = GetPointInCirclePhasedHorizontal(centerPosition, displaceRadiusInCircle, maxBonusRotationRadius, factor, m_rotateAroundlastAngle);
                        }
                        else {
                            m_displacedPosition = GetPointInCirclePhasedHorizontal(centerPosition, displaceRadiusInCircle, maxBonusRotationRadius, m_lifeTimerFactor, m_rotateAroundlastAngle);
                        }
                        break;
                }

                transform.position = Vector3.Lerp(transform.position, m_displacedPosition, moveAroundSpeed * Time.deltaTime);
                transform.LookAt(centerPosition, Vector3.up);
            }
            else {
                // Without radius growth, the projectile orbits the centre about world up at
                // moveAroundSpeed degrees per second.
                transform.RotateAround(centerPosition, Vector3.up, moveAroundSpeed * Time.deltaTime);
            }
        }
    }

    void UpdateMoveOscilate() {

        // Parenting to the origin makes the oscillation follow it; UpdateMovement removes the
        // parent once following starts.
        if (transform.parent != m_origin.transform) {
            transform.parent = m_origin.transform;
        }

        if (!m_displacing) {
            m_oscilationTimer += Time.deltaTime * oscilationSpeed;
            m_currentForward += Time.deltaTime * oscilatingMoveSpeed;

            float sin = Mathf.Sin(m_oscilationTimer);

            m_currentOffset = transform.right * sin * amplitude;

            // The position is rebuilt from the spawn point each frame, and both the travelled
            // distance and the sine offset are applied along transform.right.
            transform.position = m_originalPosition + transform.right * m_currentForward + m_currentOffset;
        }
    }

    void UpdateLifeTime() {
        // Once m_lifeTimer passes lifeTime, m_alive turns false and the timer and factor stop
        // changing until OnSpawn resets them.
        if (m_lifeTimer <= lifeTime) {
            if (m_alive) {
                m_lifeTimer += Time.deltaTime;
                m_lifeTimerFactor = Mathf.Clamp01(m_lifeTimer/lifeTime);
            }
        } else {         
            if (m_alive) {
                m_alive = false;
            }
        }
    }

    IEnumerator WaitAndEnableFollowingMovement() {

        // Order matters: displacement ends first, then each projectile waits a further
        // projectileIndex times startChaseTargetTimeMultiplier seconds, so index 0 chases at once
        // and later ones follow in turn; e.g. index 2 with multiplier 0.5 waits 1 second.
        if (displace) { 
            yield return new WaitForSeconds(displaceTime);
            m_displacing = false;
        }

        // With dontFollow, the coroutine ends here and m_updateFollowingMovement stays false, so
        // the phase movement keeps running.
        if (!dontFollow) {
            yield return new WaitForSeconds(projectileIndex * startChaseTargetTimeMultiplier);

            m_updateFollowingMovement = true;

            if (onChaseStart != null) {
                FX.Spawn(onChaseStart, transform, true, true);
            }
        }
    }

    private Vector3 GetRandomPointInCircle(Vector3 center, float radius) {
        // Height gets a random lift of 0 to 2.5 units, and the truncated angle also seeds the
        // circling angle.
        float angle = UnityEngine.Random.value * 360f;
        m_initDisplaceAngle = (int)angle;
        m_rotateAroundlastAngle = m_initDisplaceAngle;
        return new Vector3() {
            x = center.x + radius * Mathf.Cos(angle * Mathf.Deg2Rad),
            y = center.y + UnityEngine.Random.Range(0f, 2.5f),
            z = center.z + radius * Mathf.Sin(angle * Mathf.Deg2Rad)
        };
    }

    private Vector3 GetPointInCirclePhasedVertical(Vector3 center, float radius, bool invert = false) {
        // Slots are spaced by integer division plus one degree; e.g. 3 projectiles give 121, so
        // index 2 sits at 243 degrees. A projectilesCount of zero throws DivideByZeroException.
        int calcAngle = (360 / projectilesCount) + 1;
        int angle = (calcAngle * projectileIndex) + 1;
        m_initDisplaceAngle = angle;
        m_rotateAroundlastAngle = m_initDisplaceAngle;

        Vector3 point = new Vector3();
        // Inverted places the circle in the y-z plane, otherwise in the x-y plane; in both cases
        // the point keeps the centre's value on the remaining axis.
        if (invert) {
            point.z = center.z + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
            point.y = center.y + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
            point.x = center.x;
        }
        else {
            point.x = center.x + radius * Mathf.Sin(angle * Mathf.Deg2Rad);
            point.y = center.y + radius * Mathf.Cos(angle * Mathf.Deg2Rad);
            point.z = center.z;
        }
        return point;
    }

    private Vector3 GetPointInCirclePhasedHorizontal(Vector3 center, float radius) {
        int calcAngle = (360 / projectilesCount) + 1;
        int angle = (calcAngle * projectileIndex) + 1;
        m_initDisplaceAngle = angle;
        m_rotateAroundlastAngle = m_initDisplaceAngle;

        return new Vector3() {
            x = center.x + radius * Mathf.Cos(angle * Mathf.Deg2Rad),
            y = center.y,
            z = center.z + radius * Mathf.Sin(angle * Mathf.Deg2Rad)
        };
    }

    /// <summary>
    /// The radius grows by increaseRadius times increaseRadiusFact; e.g. radius 1.5, bonus 1.1 and
    /// factor 0.5 give 2.05.
    /// </summary>
    private Vector3 GetPointInCirclePhasedHorizontal(Vector3 center, float radius, float increaseRadius, float increaseRadiusFact, float angle) {

        Vector3 point = new Vector3();

        float oscilationRotateAroundValue = 0f;
  
        if (oscilationRotateAround) {
            float oscilationRotateAround = Mathf.Sin(m_oscilationAroundTimer);
            float amplitudeSign = 1f;
            // Indices 0 to 4 alternate the sign so neighbouring projectiles sway in opposite
            // directions, and any other index uses +1. The same sway is added to both x and z.
            switch (projectileIndex) {
                case 0: amplitudeSign = 1f; break;
                case 1: amplitudeSign = -1f; break;
                case 2: amplitudeSign = 1f; break;
                case 3: amplitudeSign = -1f; break;
                case 4: amplitudeSign = 1f; break;
            }

            oscilationRotateAroundValue = oscilationRotateAround * oscilationRotateAroundAmplitude * amplitudeSign;
        }

        point.x = center.x + oscilationRotateAroundValue + (radius + (increaseRadius * increaseRadiusFact)) * Mathf.Cos(angle * Mathf.Deg2Rad);
        point.y = center.y;
        point.z = center.z + oscilationRotateAroundValue + (radius + (increaseRadius * increaseRadiusFact)) * Mathf.Sin(angle * Mathf.Deg2Rad);

        RaycastHit hit;
        if (copyTerrain) {
            var mask = Game.Instance.terrainMask;
            // The ray starts from the circle centre, and terrain height plus copyTerrainOffset
            // replaces point.y only when it lies within one unit of the centre height.
            if (Physics.Raycast(center, Vector3.down, out hit, float.PositiveInfinity, mask)) {
                Vector3 pos = this.transform.position;
                pos.y = hit.point.y + copyTerrainOffset;
                if (Mathf.Abs(point.y - pos.y) < 1f) {
                    point.y = pos.y;
                }
            }
        }

        return point;
    }

    private void _OnParentDeath() {
        // Unsubscribing first stops this origin from calling back again, and a projectile that is
        // already inactive is not ended.
        if (m_origin != null) {
            m_origin.onDeathDelegate -= _OnParentDeath;
        }
        if (gameObject.activeSelf) {
            End(transform.position);
        }
    }
}
