/*
 * Moves a projectile forward from its start point while adding a sideways offset: either a sine
 * wave or a fuzzy wobble that drifts between random points on a ring around the flight axis. Each
 * movement update rebuilds the position from the stored start point and the distance travelled,
 * rather than adding to the previous position. OnSpawn and Reflect both reset the start point, the
 * distance and the fuzzy targets, so a reflected projectile begins a fresh path toward its target.
 * Optional terrain copying then adjusts the height, and spherical collisions are processed when
 * hitOnlyOnEnd is off and no m_sphere is set.
 */
using UnityEngine;
using Lean;
using System;

public sealed class OscilatingProjectile : Projectile {

    private Vector3 m_originalForward;
    private Vector3 m_origialPosition;
    private float m_oscilationTimer;
    private float m_heightOverTerrain;
    private bool m_originalCopyTerrain;

    private Vector3 m_currentOffset;
    private float m_currentForward;

    // fuzzy logic variables
    float currentFuzzyDistance;
    float currentFuzzyRadius;
    float currentFuzzyAngle;
    Vector3 fuzzyTargetPrevious;
    Vector3 fuzzyTargetNext;
    /// <summary>
    /// Distance travelled since the last fuzzy target switch; divided by currentFuzzyDistance, it
    /// gives the 0..1 blend between fuzzyTargetPrevious and fuzzyTargetNext.
    /// </summary>
    float fuzzyDistanceFromPreviousTarget;


    [Header("Oscilate")]
    public OscilationType oscilationType;
    public OscilationPlane oscilationPlane;
    public bool copyTerrain;
    public Vector2 fuzzyDistanceSpread = new Vector2(1.7f, 2.7f);
    public Vector2 fuzzyRadiusSpread = new Vector2(0.25f, 0.4f);
    [Tooltip("New fuzzy angle spread = oldFuzzyAngle + 180deg and spread will be +/- value")]
    public float newFuzzyAngleSpread = 75f;
    /// <summary>
    /// Range for the next fuzzy angle in degrees; the full circle applies only until the first
    /// switch, after which generateNextFuzzyAngleSpread narrows it.
    /// </summary>
    private Vector2 fuzzyAngleSpread = new Vector2(0f, 360f);
    public float oscilationSpeed = 5f;
    public float amplitude = 1f;

    public OscilatingProjectile()
        : base()
    {
    }

    public override void Awake() {
        base.Awake();

        m_originalCopyTerrain = copyTerrain;

        _SetInitialHeight();
    }

    public override void OnSpawn() {
        base.OnSpawn();

        m_oscilationTimer = 0;
        m_originalForward = transform.forward;
        m_origialPosition = transform.position;
        m_currentForward = 0f;

        copyTerrain = m_originalCopyTerrain;

        _SetInitialHeight();

        fuzzyDistanceFromPreviousTarget = 0f;

        currentFuzzyDistance = UnityEngine.Random.Range(fuzzyDistanceSpread.x, fuzzyDistanceSpread.y);
        currentFuzzyRadius = UnityEngine.Random.Range(fuzzyRadiusSpread.x, fuzzyRadiusSpread.y);
        currentFuzzyAngle = UnityEngine.Random.Range(fuzzyAngleSpread.x, fuzzyAngleSpread.y);

        fuzzyTargetPrevious = new Vector3();
        // The first target is transform.up scaled by the radius and rotated about the forward
        // axis, so the offset lies on a ring perpendicular to the flight direction.
        fuzzyTargetNext = Quaternion.AngleAxis(currentFuzzyAngle, this.transform.forward) * (this.transform.up * currentFuzzyRadius);
    }

    void _SetInitialHeight() {
        RaycastHit hit;
        if(copyTerrain){
            var mask = Game.Instance.groundMask;
            if(Physics.Raycast(transform.position, Vector3.down, out hit, float.PositiveInfinity, mask)){
                m_heightOverTerrain = hit.distance;
            }
        }
    }

    protected override void UpdateMovement() {

        m_oscilationTimer += Time.deltaTime * oscilationSpeed;
        m_currentForward += Time.deltaTime * speed;
        fuzzyDistanceFromPreviousTarget += Time.deltaTime * speed;

        switch (oscilationType) {
            case OscilationType.Sine:
                float sin = Mathf.Sin(m_oscilationTimer);

                switch (oscilationPlane) {
                    case OscilationPlane.Horizontal:
                        m_currentOffset = transform.right * sin * amplitude;
                        // Zeroing y keeps the sine offset in the horizontal plane even when the
                        // projectile is pitched.
                        m_currentOffset.y = 0f;
                        break;
                }

                transform.position = m_origialPosition + transform.forward * m_currentForward + m_currentOffset;

                break;

            case OscilationType.Fuzzy:

                // When a segment is complete, the overshoot is carried over by subtraction instead
                // of being reset to zero, so the wobble stays continuous across frames.
                if (fuzzyDistanceFromPreviousTarget >= currentFuzzyDistance) {
                    fuzzyDistanceFromPreviousTarget -= currentFuzzyDistance;

                    currentFuzzyDistance = UnityEngine.Random.Range(fuzzyDistanceSpread.x, fuzzyDistanceSpread.y);
                    currentFuzzyRadius = UnityEngine.Random.Range(fuzzyRadiusSpread.x, fuzzyRadiusSpread.y);

                    fuzzyAngleSpread = generateNextFuzzyAngleSpread(currentFuzzyAngle);
                    currentFuzzyAngle = UnityEngine.Random.Range(fuzzyAngleSpread.x, fuzzyAngleSpread.y);

                    fuzzyTargetPrevious = fuzzyTargetNext;
                    fuzzyTargetNext = Quaternion.AngleAxis(currentFuzzyAngle, this.transform.forward) * (currentFuzzyRadius * this.transform.up);
                }

                transform.position = m_origialPosition + transform.forward * m_currentForward + Vector3.Lerp(fuzzyTargetPrevious, fuzzyTargetNext, fuzzyDistanceFromPreviousTarget / currentFuzzyDistance);

                break;
        }

        RaycastHit hit;
        if(copyTerrain){
            var mask = Game.Instance.terrainMask;
            if(Physics.Raycast(transform.position, Vector3.down, out hit, float.PositiveInfinity, mask)){
                Vector3 pos = this.transform.position;
                pos.y = hit.point.y + m_heightOverTerrain;
                // A terrain step of one unit or more is not applied, so large jumps in ground
                // height leave the current height unchanged.
                if(Mathf.Abs(this.transform.position.y - pos.y) < 1f){
                    this.transform.position = pos;
                }
            }
        }

        if (!hitOnlyOnEnd && m_sphere == null) {
            ProcessSphericalCollisions();
        }
    }

    protected override void Hit(GameObject go, Vector3 position) {
        base.Hit(go, position);

    }

    public override void Reflect(Actor source, Transform targetTransform) {
        base.Reflect(source, targetTransform);

        if (targetTransform != null) {
            var dir = targetTransform.position - transform.position;
            dir.Normalize();
            transform.forward = dir;

            fuzzyDistanceFromPreviousTarget = 0f;

            currentFuzzyDistance = UnityEngine.Random.Range(fuzzyDistanceSpread.x, fuzzyDistanceSpread.y);
            currentFuzzyRadius = UnityEngine.Random.Range(fuzzyRadiusSpread.x, fuzzyRadiusSpread.y);
            currentFuzzyAngle = UnityEngine.Random.Range(fuzzyAngleSpread.x, fuzzyAngleSpread.y);

            fuzzyTargetPrevious = new Vector3();
            // The new direction becomes the rotation axis; with the start point moved here and the
            // distance reset to zero, the wobble restarts from the reflection point.
            fuzzyTargetNext = Quaternion.AngleAxis(currentFuzzyAngle, dir) * (this.transform.up * currentFuzzyRadius);
            m_originalForward = dir;

            m_origialPosition = this.transform.position;

            m_currentForward = 0f;
        }
    }

    /// <summary>
    /// Centres the range on the side opposite the previous angle, so each new target tends to cross
    /// the flight axis; e.g. previous 300 gives 120 and, with a spread of 75, the range 45 to 195.
    /// Bounds may fall outside 0..360, which AngleAxis accepts.
    /// </summary>
    private Vector2 generateNextFuzzyAngleSpread(float previousAngle) {
        previousAngle += 180f;
        previousAngle %= 360f;

        return new Vector2(previousAngle - newFuzzyAngleSpread, previousAngle + newFuzzyAngleSpread);
    }

    public enum OscilationPlane {
        Horizontal
    }
    
    public enum OscilationType {
        Sine,
        Fuzzy
    }
}
