/*
 * Every frame, finds rigidbodies on the wreck, default_disabled_xray and ragdoll layers within
 * outerRadius and steers their velocity into a swirl around this object. Each collider is
 * registered once with random factors for speed, lift, inner radius and spin, and the registry
 * lasts until Spawn clears it. Velocity is blended toward a target with a weight that grows over
 * about a second, and strengthPercent shifts the motion from pushing outward (0) to pulling toward
 * the inner circle (1). Wreck activity timers, ragdoll fade-out and bury delay are reset while an
 * object is caught.
 */
using System.Collections.Generic;
using UnityEngine;

public class TornadoPhysics : MonoBehaviour 
{
    private static class Constants
    {
        /// <summary>
        /// OverlapSphereNonAlloc drops any hits beyond 128.
        /// </summary>
        public const int MaxColliders = 128;

        /// <summary>
        /// Being static readonly, the layer names are resolved once, the first time Constants is
        /// used.
        /// </summary>
        public static readonly int OverlapMask = (1 << LayerMask.NameToLayer("wreck")) |
            (1 << LayerMask.NameToLayer("default_disabled_xray")) |
            (1 << LayerMask.NameToLayer("ragdoll"));

        public const float MaxAngularVelocityWrecks = 90f;

        public const float MinAngularVelocityRagdoll = 7f;
        public const float MaxAngularVelocityRagdoll = 17f;

        public const float AngularDrag = 2f;
    }

    private class ColliderInfo
    {
        public Rigidbody rigidBody;
        /// <summary>
        /// Starts at 0 and grows by deltaTime up to 1. Its square is the blend weight, so on the
        /// first frame the body keeps its own velocity.
        /// </summary>
        public float velocityLerp;

        public float strengthAdjust = 1f;

        public float baseVerticalVelocity = 0.5f;

        public Wreck wreckComponent;
        public AIController aiComponent;

        public Rigidbody ragdollBaseBodyComponent;

        public float innerRadiusFactor = 1.0f;

        public Vector3 angularVelocity = Vector3.zero;
    }
    
    [Tooltip("Inner circle into which the objects will be sucked.")]
    public float innerRadius = 2f;

    [Tooltip("Tornado maximum sweep radius.")]
    public float outerRadius = 5f;

    [Tooltip("Tornado height.")]
    public float height = 3f;

    [Tooltip("The bigger the strength is, the faster the objects will be moving.")]
    public float strength = 10f;

    
    /// <summary>
    /// Starts at 0, so until Spawn or the setter changes it, only the tangential and outward terms
    /// act.
    /// </summary>
    private float _strengthPercent = 0f;

    Collider[] _cachedColliders = new Collider[Constants.MaxColliders];
    /// <summary>
    /// Entries are removed only by Spawn, so an object that leaves and re-enters keeps its random
    /// factors and the blend weight it had reached.
    /// </summary>
    Dictionary<Collider, ColliderInfo> _colliderRegister = new Dictionary<Collider, ColliderInfo>();

    private void Update()
    {
        Vector3 pivot = transform.position;

        int numColliders = Physics.OverlapSphereNonAlloc(pivot, outerRadius, _cachedColliders, Constants.OverlapMask);
        for (int j = 0; j < numColliders; ++j)
        {
            Collider collider = _cachedColliders[j];
            GameObject go = collider.gameObject;

            ColliderInfo info = null;

            if (!_colliderRegister.TryGetValue(collider, out info))
			{
                Rigidbody rigidBody = go.GetComponent<Rigidbody>();

                // Colliders without their own Rigidbody are not registered, so the lookup is tried
                // again on each frame they overlap.
                if (rigidBody == null)
                    continue;

                info = new ColliderInfo();

                info.rigidBody = rigidBody;
                info.velocityLerp = 0.0f;

                info.strengthAdjust = UnityEngine.Random.Range(0.75f, 1.25f);
                info.baseVerticalVelocity = UnityEngine.Random.Range(0.7f, 1.4f);
                info.innerRadiusFactor = UnityEngine.Random.Range(0.7f, 1.25f);

                info.wreckComponent = go.GetComponent<Wreck>();
                // The search goes up through parents, so a ragdoll limb finds its controller; that
                // controller's own rigidbody is stored as the ragdoll base.
                info.aiComponent = go.GetComponentInParent<AIController>();
                if(info.aiComponent != null)
                {
                    info.ragdollBaseBodyComponent = info.aiComponent.gameObject.GetComponent<Rigidbody>();
                }

                // angular velocity
                if (info.aiComponent != null && info.aiComponent.ragDoll != null)
                {
                    float av_x = UnityEngine.Random.Range(Constants.MinAngularVelocityRagdoll, Constants.MaxAngularVelocityRagdoll);
                    float av_y = UnityEngine.Random.Range(Constants.MinAngularVelocityRagdoll, Constants.MaxAngularVelocityRagdoll);
                    float av_z = UnityEngine.Random.Range(Constants.MinAngularVelocityRagdoll, Constants.MaxAngularVelocityRagdoll);

                    // Each axis gets a magnitude from 7 to 17 with a random sign, for example (-9,
                    // 12, -15).
                    info.angularVelocity = new Vector3(av_x * (UnityEngine.Random.value > 0.5f ? 1 : -1), av_y * (UnityEngine.Random.value > 0.5f ? 1 : -1), av_z * (UnityEngine.Random.value > 0.5f ? 1 : -1));
                }
                else
                {
                    float av = Constants.MaxAngularVelocityWrecks;
                    // Each axis is uniform between -90 and 90.
                    info.angularVelocity = new Vector3(UnityEngine.Random.Range(-av, av), UnityEngine.Random.Range(-av, av), UnityEngine.Random.Range(-av, av));
                }

                _colliderRegister.Add(collider, info);
			}

            Vector3 colliderPosition = go.transform.position;

            // calculate volume percentage
            float volumePercentage = Mathf.Clamp01((colliderPosition.y - pivot.y)/height);
                       
            // calculate vector
            Vector3 direction = pivot - colliderPosition;
            direction.y = 0f;
            direction.Normalize();

            Vector3 innerCircleDistaneToCollider = pivot;
            innerCircleDistaneToCollider.y = colliderPosition.y;
            // The point on the collider's side of the scaled inner circle, at the collider's
            // height.
            innerCircleDistaneToCollider -= direction * innerRadius * info.innerRadiusFactor;

            // Points inward when the collider is outside that circle and outward when it is
            // inside.
            Vector3 toCenter    = (innerCircleDistaneToCollider - colliderPosition) * _strengthPercent;                                 // pull towards center
            // up × direction is a horizontal unit vector perpendicular to the pull, which makes
            // the sweep around the pivot.
            Vector3 tangential  = Vector3.Cross(Vector3.up, direction);                 // pull tangentially (sweep)
            // Points away from the pivot, weighted by 1 - strengthPercent.
            Vector3 velocityPush = -direction * (1f - _strengthPercent);
            
            // combine
            Vector3 targetVelocity = toCenter + tangential + velocityPush;

            // set direction and strength
            targetVelocity = targetVelocity.normalized * strength * info.strengthAdjust;

            // adjust vertical
            targetVelocity.y = Mathf.Lerp(info.baseVerticalVelocity, 0.1f, volumePercentage);

            // lerp into new velocity
            Vector3 prevVelocity = info.rigidBody.velocity;
            // The weight is velocityLerp squared; for example, 0.5 after half a second gives a
            // blend of 0.25.
            prevVelocity = Vector3.Lerp(prevVelocity, targetVelocity, info.velocityLerp * info.velocityLerp);
            info.velocityLerp = Mathf.Min(info.velocityLerp + Time.deltaTime, 1f);

            info.rigidBody.velocity = prevVelocity;
            // Each frame the body is forced to be simulated and its spin and drag are overwritten,
            // undoing any other settings.
            info.rigidBody.isKinematic = false;
            info.rigidBody.angularVelocity = info.angularVelocity;
            info.rigidBody.angularDrag = Constants.AngularDrag;

            if (info.wreckComponent != null)
            {
                info.wreckComponent.ResetActivityTimers();
            }

            if (info.aiComponent != null)
            {
                AIController aiController = info.aiComponent;

                if (aiController.ragDoll != null)
                {
                    aiController.ragDoll.ResetFadeOut();
                    // disable physic sim
                    if (info.ragdollBaseBodyComponent != null)
                    {
                        // The controller's base body is made kinematic while the limbs are thrown
                        // around.
                        info.ragdollBaseBodyComponent.isKinematic = true;
                    }
                }

                aiController.buryDelayTimer = 0.0f;
            }
        }
    }
    
    private void OnDrawGizmosSelected()
    {
        // innerRadius & outerRadius
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + Vector3.up * height);
        DebugExtension.DrawCircle(transform.position, innerRadius);

        Gizmos.color = Color.green;
        DebugExtension.DrawCircle(transform.position, outerRadius);
    }

    public float strengthPercent
    {
        get { return _strengthPercent; }
        set { _strengthPercent = value; }
    }

    /// <summary>
    /// Clears the registry, so objects are registered again with fresh random factors, and sets
    /// full pull toward the inner circle.
    /// </summary>
    public void Spawn()
    {
        _colliderRegister.Clear();
        _strengthPercent = 1f;
    }
}
