/*
 * Moves a projectile straight along its forward axis at speed on each movement update and re-aims
 * it at the target when reflected. With copyTerrain, its clearance above the ground is measured at
 * Start and on each spawn, then kept each frame by raycasting to the terrain.
 */
using UnityEngine;
using Lean;

public sealed class ForwardProjectile : Projectile {

    float m_heightOverTerrain;
    bool m_originalCopyTerrain;

    [Header("Forward")]
    [Tooltip("If this projectile should copy the terrain")]
    public bool copyTerrain = false;

    public ForwardProjectile()
        : base()
    {
    }

    public override void Awake() {
        base.Awake();

        m_originalCopyTerrain = copyTerrain;
    }

    public override void Start() {
        base.Start();
        _SetInitialHeight();
    }

    public override void OnSpawn() {
        base.OnSpawn();

        // Restores the inspector value captured in Awake, so a pooled instance starts every spawn
        // with the configured terrain setting.
        copyTerrain = m_originalCopyTerrain;

        _SetInitialHeight();
    }

    public override void Reflect(Actor source, Transform targetTransform) {
        base.Reflect(source, targetTransform);

        if (targetTransform != null) {
            var dir = targetTransform.position - transform.position;
            dir.Normalize();
            transform.forward = dir;
        }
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
        transform.position += transform.forward * Time.deltaTime * speed;

        RaycastHit hit;
        if(copyTerrain){
            var mask = Game.Instance.terrainMask;
            if(Physics.Raycast(transform.position, Vector3.down, out hit, float.PositiveInfinity, mask)){
                Vector3 pos = transform.position;
                // Snaps to the terrain height plus the stored clearance only when the step is
                // under one unit; e.g. clearance 2 over ground at 0.5 gives y 2.5, skipped if the
                // projectile sits at 4.
                pos.y = hit.point.y + m_heightOverTerrain;
                if(Mathf.Abs(transform.position.y - pos.y) < 1f){
                    transform.position = pos;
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
}
