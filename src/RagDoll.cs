/*
 * Switches a character between animator-driven motion and a physics ragdoll, and can also save and
 * rebuild the ragdoll's Rigidbody, collider and joint setup. Awake runs _Initialize, which caches
 * components, records the starting local pose of the bone hierarchy and collects the ragdoll
 * Rigidbodies. SetEnabled(true) makes the root body kinematic, turns off the Animator and the
 * root's colliders, and has SetBodiesEnabled launch every bone body with a random throw velocity.
 * While active, Update blends non-physics transforms toward the recorded pose, watches for the
 * fall impact, and ends the ragdoll through either a drag fade or an idle/timeout check that calls
 * SetEnabled(false). StoreRagdoll snapshots each qualifying bone into a serialized list that
 * RestoreRagdoll turns back into components, and a static counter tracks how many ragdolls are
 * active across all instances.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// This script handles ragdoll creation and setup for regular Unity's HumanoidAvatars

[AddComponentMenu("LorvoZa/Effects/Ragdoll")]
[RequireComponent(typeof(Animator))]
[RequireComponent(typeof(Rigidbody))]
public class RagDoll : MonoBehaviour
{

    #region enums

    /// <summary>
    /// Chooses which collider RestoreRagdollImpl adds for a stored bone; StoreRagBone sets it only
    /// from an exact CapsuleCollider, BoxCollider or SphereCollider type.
    /// </summary>
    [Serializable]
    public enum ColliderType
    {
        Capsule,
        Box,
        Sphere
    }

    /// <summary>
    /// None marks a stored bone without a Joint; the connection pass of RestoreRagdollImpl skips
    /// such bones.
    /// </summary>
    [Serializable]
    public enum JointType
    {
        None,
        Hinge,
        Character,
        Fixed
    }

    /// <summary>
    /// NoRootDefined is returned only when rootBone is unset; a stored walk otherwise reports OK.
    /// </summary>
    public enum StoreResult
    {
        OK,
        NoRootDefined
    }

    /// <summary>
    /// BoneDoesNotExists means at least one stored name could not be found, but every other bone is
    /// still rebuilt; NoBonesToRestore means the stored list was empty and nothing was touched.
    /// </summary>
    public enum RestoreResult
    {
        OK,
        BoneDoesNotExists,
        NoBonesToRestore
    }

    #endregion

    #region delegates

    /// <summary>
    /// Invoked at most once per ragdoll activation, from Update, when the summed momentum of the
    /// bones drops sharply.
    /// </summary>
    public delegate void OnRagdollFallDelegate();

    #endregion

    #region classes

    /// <summary>
    /// Serializable snapshot of one bone's Rigidbody, collider and joint settings. Only the
    /// collider fields that match colType and the joint fields that match jointType carry meaning;
    /// the rest keep default values.
    /// </summary>
    [System.Serializable]
    public class Bone
    {
        /// <summary>
        /// GameObject name used to find the bone again on restore and as the key of both lookup
        /// dictionaries there, so two stored bones sharing a name would make the second
        /// Dictionary.Add throw.
        /// </summary>
        public string name;

        public float rbMass;
        public float rbDrag;
        public float rbAngularDrag;
        public bool rbUseGravity;

        public ColliderType colType;
        public Vector3 colCenter;

        public float capsuleRadius;
        public float capsuleHeight;
        /// <summary>
        /// CapsuleCollider.direction axis index: 0 for X, 1 for Y, 2 for Z.
        /// </summary>
        public int capsuleDirection;

        public Vector3 boxSize;
        public float sphereRadius;

        public JointType jointType;
        /// <summary>
        /// Name of the joint's connected body GameObject, or null when the joint had none; it is
        /// resolved to a Rigidbody only after every bone has been rebuilt.
        /// </summary>
        public string jointConnectedBody;
        public Vector3 jointAnchor;
        public Vector3 jointAxis;
        public bool jointAutoConfigConnectedAnchor;
        public Vector3 jointConnectedAnchor;

        /// <summary>
        /// Fields prefixed hj are filled and read only for Hinge joints; those prefixed cj only for
        /// Character joints.
        /// </summary>
        public bool hjUseLimits;
        public float hjLimitsMin;
        public float hjLimitsMax;
        public float hjLimitsBounciness;
        public float hjLimitsBounceMinVelocity;
        public float hjLimitsContactDistance;

        public float hjSpring;
        public float hjDamper;
        public float hjTargetPosition;

        public Vector3 cjSwingAxis;
        public float cjTwistLimitSpring;
        public float cjTwistLimitDamper;

        public float cjLowTwistLimit;
        public float cjLowTwistLimitBounciness;
        public float cjLowTwistLimitContactDistance;

        public float cjHighTwistLimit;
        public float cjHighTwistLimitBounciness;
        public float cjHighTwistLimitContactDistance;

        public float cjSwing1Limit;
        public float cjSwing1Bounciness;
        public float cjSwing1ContactDistance;

        public float cjSwing2Limit;
        public float cjSwing2Bounciness;
        public float cjSwing2ContactDistance;

        public float cjSwingLimitSpring;
        public float cjSwingLimitDamper;

        /// <summary>
        /// True when the bone carried a RagDollBone; restore then adds one with the two velocity
        /// caps below.
        /// </summary>
        public bool hasBoneConfig;
        public float maxAngularVelocity;
        public float maxLinearVelocity;
    }

    /// <summary>
    /// Local position, rotation and scale of one transform as captured during initialization.
    /// isRagdollBone is true when the transform has both a Rigidbody and a Collider, and Update's
    /// pose blend skips such transforms.
    /// </summary>
    protected class BindTransform
    {
        public Transform transform;
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale;
        public bool isRagdollBone;

        public Vector3 storedPosition;
        public Quaternion storedRotation;
        public Vector3 storedScale;

        /// <summary>
        /// Only the captured pose is set here; the stored position, rotation and scale start at
        /// their defaults.
        /// </summary>
        public BindTransform(Transform xform, Vector3 position, Quaternion rotation, Vector3 scale, bool isRagBone)
        {
            this.transform = xform;
            this.localPosition = position;
            this.localRotation = rotation;
            this.localScale = scale;
            this.isRagdollBone = isRagBone;
        }
    }

    #endregion

    #region constants

    /// <summary>
    /// Compared squared against each body's velocity: 0.9 * 0.9 = 0.81, so a body slower than 0.9
    /// units per second counts as resting.
    /// </summary>
    public const float LinearStopThreshold = 0.9f;
    /// <summary>
    /// Compared squared against angular velocity: 7 * 7 = 49, so under 7 radians per second counts
    /// as resting.
    /// </summary>
    public const float AngularStopThreshold = 7.0f;
    /// <summary>
    /// Seconds that every body must stay under both thresholds before UpdateAutoDisable turns the
    /// ragdoll off.
    /// </summary>
    public const float TimeStopThreshold = 1.0f;
    /// <summary>
    /// Seconds after activation at which UpdateAutoDisable turns the ragdoll off whether or not the
    /// bodies have settled.
    /// </summary>
    public const float MaxDuration = 7.0f;
    /// <summary>
    /// Length in seconds of the window after activation in which Update blends non-physics
    /// transforms toward the captured pose.
    /// </summary>
    public const float TimeToLerpBindPose = 0.33f;
    #endregion

    #region static

    /// <summary>
    /// Shared by all instances: incremented on each enable, decremented on each disable but never
    /// below zero, and zeroed by ClearOnSceneDestroy.
    /// </summary>
    private static int m_ragdollsActive = 0;

    #endregion

    #region public members

    /// <summary>
    /// Set by StoreRagdoll; when non-empty, RestoreRagdollImpl searches for stored bones under the
    /// transform with this name instead of under this object.
    /// </summary>
    [HideInInspector]
    public string rootBoneName = string.Empty;

    [Header("Physics")]
    [Tooltip("Initial force applied to ragdoll")]
    public RandomFloat throwForce = new RandomFloat(4f, 6f);
    [Tooltip("Initial vertical direction angle")]
    public RandomFloat throwDirectionAngle = new RandomFloat(20f, 45f);
    [Tooltip("Initial angular velocity YAW")]
    public RandomFloat throwAngularVelocityYAW = new RandomFloat(-60f, 60f);
    [Tooltip("Initial angular velocity PITCH")]
    public RandomFloat throwAngularVelocityPITCH = new RandomFloat(0f, 60f);

    [Tooltip("Root bone of Ragdoll.")]
    public Transform rootBone;

    [Tooltip("Specify additional bones that are outside Root bone")]
    public Transform[] additionalBones;

    public OnRagdollFallDelegate onRagdollFallDelegate;

    // Ignore these objects
    public GameObject[] ignoreObjects;

    #endregion

    #region variables

    /// <summary>
    /// This object's own Rigidbody; it is made kinematic while the bone bodies simulate.
    /// </summary>
    protected Rigidbody m_baseBody;
    protected Animator m_animator;
    /// <summary>
    /// Seconds since the last SetEnabled state change; it drives the pose blend, the fall check and
    /// MaxDuration.
    /// </summary>
    protected float m_activeTimer;
    protected List<BindTransform> m_bindPose = new List<BindTransform>();
    /// <summary>
    /// Starts true, so a first SetEnabled(true) returns at once; SetEnabled(false) has to run
    /// before the ragdoll can be switched on.
    /// </summary>
    protected bool m_enabled = true;
    /// <summary>
    /// Every loop over this array skips null entries and any body on this object itself, which is
    /// present when rootBone is unset.
    /// </summary>
    protected Rigidbody[] m_ragdollBodies;
    /// <summary>
    /// Colliders on this object, switched off while the ragdoll is active and back on afterwards.
    /// </summary>
    protected Collider[] m_baseColliders;
    protected Joint[] m_joints;
    protected bool m_fadingOut;
    protected float m_fadeTimer;

    protected bool m_hierarchyIsPureRagdoll;

    /// <summary>
    /// Serialized list filled by StoreRagdoll and consumed by RestoreRagdoll.
    /// </summary>
    [HideInInspector]
    [SerializeField]
    protected System.Collections.Generic.List<RagDoll.Bone> m_storedBones = new System.Collections.Generic.List<RagDoll.Bone>();

    // cull mode
    protected AnimatorCullingMode m_animatorCullingMode = AnimatorCullingMode.CullUpdateTransforms;

    /// <summary>
    /// FadeOut keeps this at 0.001 or more, so the division in UpdateFadeOut never has a zero
    /// divisor.
    /// </summary>
    protected float m_fadeDuration = 1f;

    /// <summary>
    /// Sum of mass times speed over the bone bodies at the previous fall check; zero right after
    /// activation.
    /// </summary>
    private float m_fallingMass;
    private bool m_fallImpactDetected;

    /// <summary>
    /// Launch velocity from the last activation, before any per-bone speed cap.
    /// </summary>
    private Vector3 m_initialVelocity;

    /// <summary>
    /// Set form of ignoreObjects; when it is null, no collected child is re-activated after the
    /// hierarchy is switched off.
    /// </summary>
    private HashSet<GameObject> m_ignoreObjects;
    private FX[] m_childFXs;
    private Xft.XWeaponTrail[] m_childTrails;
    private MeshRenderer[] m_childMeshes;
    private SkinnedMeshRenderer[] m_childSkinned;
    /// <summary>
    /// Bodies that came from additionalBones; their GameObjects are never deactivated by
    /// SetBodiesEnabled.
    /// </summary>
    private HashSet<Rigidbody> m_additionalBodies;
    private bool m_initialized;
    #endregion

    #region monobheaviour methods

    /// <summary>
    /// Initialization runs here, but the public entry points also call it lazily when invoked
    /// before Awake.
    /// </summary>
    void Awake()
    {
        _Initialize();
    }

    /// <summary>
    /// Runs only while the ragdoll is active: it blends pose first, then checks the fall, then the
    /// fade or the idle check, and only then advances the timer.
    /// </summary>
    void Update()
    {
        if (m_enabled)
        {
            // keep Animator disabled and handled by RagDoll class only
            // enabled animators are not usefull when object is in ragdoll state
            m_animator.enabled = false;

            // when turned on, simulate animation cycle, 
            // where animator finishes playing current animation
            // and turns off itself (usually at Idle state)
            // then ragdoll continues to handle character animation
            // in this analogy, ragdoll bone transformations are determined as 
            // combination of animation playback (first 0.3 second) 
            // and ragdoll simulation (when Rigidbody are active)

            if (m_activeTimer <= TimeToLerpBindPose)
            {
                // some animator player animation 
                float k = Mathf.Clamp01(m_activeTimer * (1f / TimeToLerpBindPose));

                // Snaps to the full pose on the frame that would cross the window, e.g. timer 0.30
                // with deltaTime 0.05 gives 0.35 >= 0.33, so k is 1 instead of 0.30 / 0.33 = 0.91.
                if (m_activeTimer + Time.deltaTime >= TimeToLerpBindPose)
                {
                    // finish last frame directly from bind pose
                    k = 1f;
                }

                // Each frame slerps from the current rotation rather than from a fixed start, so
                // the pose converges faster than k alone suggests and lands exactly on the
                // captured pose when k reaches 1.
                for (int i = 0, cnt = m_bindPose.Count; i < cnt; ++i)
                {
                    BindTransform t = m_bindPose[i];

                    // Transforms destroyed since initialization are skipped.
                    if (t.transform == null)
                    {
                        continue;
                    }

                    // we want not to lerp transforms with rigidbodies, they may be not there yet.
                    if (t.isRagdollBone)
                    {
                        continue;
                    }

                    // most of people don't do Scaling animations, still make it blend
                    t.transform.localRotation = Quaternion.Slerp(t.transform.localRotation, t.localRotation, k);
                    // Local position is left alone here; only rotation and scale are blended.
                    t.transform.localScale = Vector3.Lerp(t.transform.localScale, t.localScale, k);
                }
            }

            // Add onRagdollFall delegate trigger to Actor.
            if (onRagdollFallDelegate != null)
            {
                // Checked once per activation; SetBodiesEnabled clears the flag and the baseline
                // when it enables the bodies.
                if (!m_fallImpactDetected)
                {
                    // Waiting 0.5 seconds lets the launch velocities build up; the first check
                    // after that only sets the baseline, because newMass cannot be below the zero
                    // left by activation.
                    if (m_activeTimer > 0.5f)
                    {
                        float newMass = 0f;

                        for (int i = 0, cnt = m_ragdollBodies.Length; i < cnt; ++i)
                        {
                            Rigidbody r = m_ragdollBodies[i];
                            if (r == null || r.gameObject == this.gameObject)
                            {
                                continue;
                            }

                            newMass += r.mass * r.velocity.magnitude;
                        }

                        // Fires when the total drops by more than 20 percent from the previous
                        // frame, e.g. 50 to 38 is a drop of 12 > 10 and fires, while 50 to 42 is a
                        // drop of 8 and does not.
                        if (newMass < m_fallingMass && (m_fallingMass - newMass > m_fallingMass * 0.2f))
                        {
                            m_fallImpactDetected = true;
                            onRagdollFallDelegate();
                        }
                        // The baseline moves every frame, so the test compares consecutive frames
                        // rather than the peak.
                        m_fallingMass = newMass;
                    }
                }
            }
            
            // here we track whether we should disable ragdoll whasn't active for some time
            if (m_fadingOut)
            {
                // Both paths can end in SetEnabled(false), which stops this Update logic on the
                // next frame.
                UpdateFadeOut();
            }
            else
            {
                UpdateAutoDisable();
            }

            m_activeTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Turning the ragdoll off here restores the Animator culling mode, base colliders and the
    /// active counter when the component or object is disabled.
    /// </summary>
    public void OnDisable()
    {
        if (m_enabled)
        {
            // to be not dependent on Script execution order it's better to deactivate here
            SetEnabled(false);
        }
    }

    #endregion

    #region public methods

    /// <summary>
    /// Cancels a running fade and restarts the idle countdown. Drag already raised by the fade is
    /// left on the bodies. Clamping the timer to 0.5 keeps the pose blend from replaying (0.5 &gt;
    /// 0.33), keeps the fall check eligible, and allows another 6.5 seconds before MaxDuration.
    /// </summary>
    public void ResetFadeOut()
    {
        m_autoDisableTimer = 0f;
        m_fadeTimer = 0f;
        m_fadingOut = false;

        // give him another 0.5 second for activity, independent of 'throw velocity'
        m_activeTimer = Mathf.Min(m_activeTimer, 0.5f);
    }

    /// <summary>
    /// Mirrors the bodies' current state so repeated calls with the same value do nothing; it
    /// starts true, matching m_enabled.
    /// </summary>
    bool _bodiesEnabled = true;
    /// <summary>
    /// Switches every bone body between kinematic and simulated, toggles their non-trigger
    /// colliders, and on enable gives each body a capped launch velocity and random spin.
    /// canDisableHierarchy lets it also activate or deactivate each body's GameObject.
    /// </summary>
    public void SetBodiesEnabled(bool enabled, bool canDisableHierarchy, Vector3 direction = default(Vector3), float force = 0f)
    {
        if (_bodiesEnabled == enabled)
        {
            return;
        }

        _bodiesEnabled = enabled;

        float throwForceScalar = 0f;
        Vector3 initalVelocity = Vector3.zero;

        if (enabled)
        {
            m_fallingMass = 0f;
            m_fallImpactDetected = false;

            // e.g. a randomized 5 with force 2 gives a launch speed of 7.
            throwForceScalar = throwForce.Randomize() + force;

            // choose random direction in a cone
            direction.y = 0f;
            // The direction is flattened and normalized; one shorter than 0.001 becomes zero,
            // which leaves every body with zero linear velocity and only the yaw spin, because the
            // pitch axis below is also zero.
            float mag = direction.magnitude;
            if (mag > 0.001f)
            {
                direction /= mag;
            }
            else
            {
                direction = Vector3.zero;
            }

            // we can save this vector, it will be horizontal
            direction = Quaternion.Euler(throwDirectionAngle.Randomize(), 0f, 0f) * direction;
            // Rotation keeps the unit length, so this vector has length throwForceScalar or zero.
            initalVelocity = direction * throwForceScalar;

            m_initialVelocity = initalVelocity;
        }

        // for each Rigidbody in our Ragdoll
        int layerNo = LayerMask.NameToLayer("ragdoll");
        // The base body on this object is skipped so it stays under SetEnabled's control.
        for (int i = 0, cnt = m_ragdollBodies.Length; i < cnt; ++i)
        {
            Rigidbody r = m_ragdollBodies[i];
            if (r == null || r.gameObject == this.gameObject)
            {
                continue;
            }

            // set ragdoll layer to all bones
            r.gameObject.layer = layerNo;
            // Drag is zeroed on both enable and disable, which also clears drag left by a previous
            // fade.
            r.isKinematic = !enabled;
            r.drag = 0f;
            r.angularDrag = 0f;
            // Limits how fast overlapping bones are pushed apart when the simulation starts.
            r.maxDepenetrationVelocity = 1f;
            r.detectCollisions = enabled;

            if (enabled)
            {
                // Up crossed with the direction gives a horizontal axis perpendicular to it, used
                // as the pitch spin axis.
                Vector3 normal = Vector3.Cross(Vector3.up, direction);

                // Default spin cap, replaced by the bone's own cap when a RagDollBone is present.
                r.maxAngularVelocity = 120f;
                initalVelocity = direction * throwForceScalar;
                RagDollBone bone = r.gameObject.GetComponent<RagDollBone>();
                if (bone)
                {
                    bone.CollisionCheckerActive = true;

                    r.maxAngularVelocity = bone.maxAngularVelocity;
                    // Caps the speed per bone, e.g. a launch speed of 8 with maxLinearVelocity 5
                    // gives this body direction * 5, while other bones keep 8.
                    if (throwForceScalar > bone.maxLinearVelocity)
                    {
                        initalVelocity = direction * bone.maxLinearVelocity;
                    }
                }

                // use damage direction for ragdoll initial velocity
                r.velocity = initalVelocity;
                r.angularVelocity = normal * throwAngularVelocityPITCH.Randomize() + Vector3.up * throwAngularVelocityYAW.Randomize();
                r.useGravity = true;
            }
            else
            {
                r.velocity = Vector3.zero;
                r.angularVelocity = Vector3.zero;
            }

            // enable associated Colliders
            Collider[] cols = r.gameObject.GetComponents<Collider>();
            if (cols != null)
            {
                for (int j = 0, colCnt = cols.Length; j < colCnt; ++j)
                {
                    Collider c = cols[j];
                    // Trigger colliders are left in whatever state they are in.
                    if (c.isTrigger)
                    {
                        continue;
                    }
                    c.enabled = enabled;
                }
            }

            // Every body ends up with a RagDollCollider; its trigger capsule is toggled only when
            // the component already existed.
            RagDollCollider bodyCol = r.gameObject.GetComponent<RagDollCollider>();
            if (bodyCol == null)
            {
                bodyCol = r.gameObject.AddComponent<RagDollCollider>();
            }
            else if (bodyCol.triggerCapsule)
            {
                // enable trigger collider again
                bodyCol.triggerCapsule.enabled = enabled;
            }

            // Bodies carrying a MeshRenderer and bodies from additionalBones keep their
            // GameObjects active.
            if (canDisableHierarchy && r.GetComponent<MeshRenderer>() == null)
            {
                // disable associated hierarchy
                if (m_additionalBodies == null || !m_additionalBodies.Contains(r))
                {
                    r.gameObject.SetActive(enabled);
                }
            }
        }
    }

    /// <summary>
    /// Turns the ragdoll on or off, keeping the Animator, the root body and colliders, the skinned
    /// renderers, the global counter and the bone hierarchy's active state consistent with the
    /// mode.
    /// </summary>
    public void SetEnabled(bool enabled, Vector3 direction = default(Vector3), float force = 0f)
    {
        // Allows a call before Awake to find the cached components.
        if (!m_initialized)
        {
            _Initialize();
        }

        // conditions when should exit
        if (m_enabled == enabled || m_ragdollBodies == null)
        {
            // Without bodies there is nothing to switch, and the state flags stay as they were.
            return;
        }

        // reset ragdoll timer
        m_activeTimer = 0f;

        // Any fade in progress and the idle countdown are cancelled by every state change.
        m_enabled = enabled;
        m_fadingOut = false;

        m_autoDisableTimer = 0f;

        var actor = GetComponent<Actor>();
        AIController enemy = actor as AIController;
        PlayerController player = actor as PlayerController;

        // choose if we want bodies to be disabled
        bool canDisableHierarchy = player == null && (enemy == null || enemy.enemyType == Actor.EnemyType.Normal);

        if (rootBone != null && !enabled)
        {
            var childFxInHierarachy = rootBone.GetComponentsInChildren<FX>(true);
            if (childFxInHierarachy != null && m_childFXs != null)
            {
                // More FX under the root now than at initialization means effects were parented
                // into the bones since then, so the hierarchy is kept active.
                if (childFxInHierarachy.Length > m_childFXs.Length) // probably parts of hierachy are parented
                {
                    canDisableHierarchy = false; // so dont do it
                }
            }
        }

        // Bodies are switched before the root state and before the root bone hierarchy is
        // deactivated below.
        SetBodiesEnabled(enabled, canDisableHierarchy, direction, force);

        if (m_childSkinned != null)
        {
            for (int i = 0; i < m_childSkinned.Length; ++i)
            {
                if (m_childSkinned[i] != null)
                {
                    // it's important if ragdoll fall on skinnedmesh renderer due griggling on LOD turntable
                    m_childSkinned[i].updateWhenOffscreen = enabled;
                }
            }
        }

        if (enabled)
        {
            _SetUpdateOffscreenSkinnedMeshRenderers(true);
            // The root body is kept kinematic while the bones simulate, and the root colliders
            // below are disabled.
            m_baseBody.isKinematic = true;

            // disable animation when turning on ragdoll
            m_animator.enabled = false;
            // AlwaysAnimate is set while active; the mode captured in _Initialize comes back when
            // the ragdoll is turned off.
            m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;

            if (m_baseColliders != null)
            {
                for (int i = 0, cnt = m_baseColliders.Length; i < cnt; ++i)
                {
                    m_baseColliders[i].enabled = false;
                }
            }

            m_ragdollsActive += 1;
        }
        else
        {
            m_animator.cullingMode = m_animatorCullingMode;

            if (m_baseColliders != null)
            {
                for (int i = 0, cnt = m_baseColliders.Length; i < cnt; ++i)
                {
                    m_baseColliders[i].enabled = true;
                }
            }

            // Clamped so a disable after ClearOnSceneDestroy cannot drive the counter negative.
            if (m_ragdollsActive > 0)
            {
                m_ragdollsActive -= 1;
            }
        }

        // disable all children that not belong to ragdoll
        // assume it's alive, disable them not to be in a mess
        if (rootBone != null)
        {
            // Hierarchy activation is changed only when the actor check and the FX count check
            // allowed it.
            if (canDisableHierarchy)
            {
                if (!enabled)
                {
                    // FX, weapon trails and mesh renderers under the root are collected so they
                    // can be brought back after the whole root is deactivated.
                    List<Component> ignoreInChildren = new List<Component>();
                    if (m_childFXs != null)
                    {
                        ignoreInChildren.AddRange(m_childFXs);
                        for (int i = 0; i < m_childFXs.Length; ++i)
                        {
                            if (m_childFXs[i].particleSystems != null)
                            {
                                for (int p = 0; p < m_childFXs[i].particleSystems.Count; ++p)
                                {
                                    ParticleInfo pinfo = m_childFXs[i].particleSystems[p];
                                    if (pinfo != null)
                                    {
                                        if (pinfo.particles)
                                        {
                                            // Turning off play-on-awake means re-activating these
                                            // objects below does not start their particles again.
                                            pinfo.particles.playOnAwake = false;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if (m_childTrails != null)
                    {
                        ignoreInChildren.AddRange(m_childTrails);
                    }

                    if (m_childMeshes != null)
                    {
                        ignoreInChildren.AddRange(m_childMeshes);
                    }

                    // The whole bone hierarchy goes inactive first; the loop then re-activates
                    // only the chains leading to collected children, leaving their sibling bones
                    // inactive.
                    rootBone.gameObject.SetActive(enabled);

                    for (int i = 0, cnt = ignoreInChildren.Count; i < cnt; ++i)
                    {
                        // Entries listed in ignoreObjects stay inactive, and so does every entry
                        // when no ignore list was given.
                        if (m_ignoreObjects == null || ignoreInChildren[i] == null || m_ignoreObjects.Contains(ignoreInChildren[i].gameObject))
                        {
                            continue;
                        }

                        EnableBoneRecursively(ignoreInChildren[i].transform);
                    }
                }
                else
                {
                    // On enable the whole root hierarchy is activated again.
                    rootBone.gameObject.SetActive(enabled);
                }
            }
        }
    }

    // Happens that special weapons are removed with ragdoll
    public void _SetUpdateOffscreenSkinnedMeshRenderers(bool update)
    {
        // Public entry point that also initializes lazily, so it can run before Awake.
        if (!m_initialized)
        {
            _Initialize();
        }

        if (m_childSkinned != null)
        {
            for (int i = 0; i < m_childSkinned.Length; ++i)
            {
                if (m_childSkinned[i] != null)
                {
                    // it's important if ragdoll fall on skinnedmesh renderer due griggling on LOD turntable
                    m_childSkinned[i].updateWhenOffscreen = update;
                }
            }
        }
    }

    /// <summary>
    /// Starts a fade of duration seconds; a call while a fade is running is ignored, including its
    /// new duration.
    /// </summary>
    public void FadeOut(float duration)
    {
        if (m_fadingOut)
        {
            return;
        }

        m_fadingOut = true;
        m_fadeDuration = Mathf.Max(duration, 0.001f);
        m_fadeTimer = 0f;
    }

    /// <summary>
    /// Put bone transforms into bind pose
    /// </summary>
    public void RestoreBindPose()
    {
        // Unlike Update's blend, this sets position, rotation and scale on every recorded
        // transform, including the physics bones.
        RestoreBindPose(ref m_bindPose);
    }

    /// <summary>
    /// Enable or Disable gravity on all ragdoll rigidbodies
    /// </summary>
    public void UseGravity(bool gravity)
    {
        // Uses the body array filled by _Initialize, so it expects initialization to have run.
        for (int i = 0, cnt = m_ragdollBodies.Length; i < cnt; ++i)
        {
            if (m_ragdollBodies[i] != null)
            {
                m_ragdollBodies[i].useGravity = gravity;
            }
        }
    }
    #endregion

    #region ragdoll store/restore methods

    /// <summary>
    /// Rebuilds the stored list from scratch; only bones with a Rigidbody that is not kinematic and
    /// a non-trigger collider are added.
    /// </summary>
    public StoreResult StoreRagdoll()
    {
        if (rootBone != null)
        {
            // clear stored bones
            m_storedBones.Clear();
            // save root bone name
            rootBoneName = rootBone.gameObject.name;
            // start iterating
            return StoreRagdoll(rootBone, 0);
        }

        // can't store without knowing the hierarchy
        return StoreResult.NoRootDefined;
    }

    public RestoreResult RestoreRagdoll()
    {
        if (m_storedBones.Count == 0)
        {
            return RestoreResult.NoBonesToRestore;
        }
        // Bones are looked up by name, so the hierarchy only has to contain transforms with the
        // stored names.
        return RestoreRagdollImpl();
    }
    #endregion

    #region non-public methods

    /// <summary>
    /// Only the shared counter is reset; instances still active will decrement it later, clamped at
    /// zero.
    /// </summary>
    public static void ClearOnSceneDestroy()
    {
        m_ragdollsActive = 0;
    }

    /// <summary>
    /// Caches components and builds the bind pose and the body list; it leaves m_initialized set so
    /// the public methods do not repeat it.
    /// </summary>
    private void _Initialize()
    {
        m_baseBody = GetComponent<Rigidbody>();
        m_animator = GetComponent<Animator>();
        m_baseColliders = GetComponents<Collider>();
        // Remembered so SetEnabled(false) can restore the Animator's culling mode.
        m_animatorCullingMode = m_animator.cullingMode;
        m_childSkinned = GetComponentsInChildren<SkinnedMeshRenderer>(true);

        if (rootBone != null)
        {
            // These searches include inactive children, while the joint search below finds only
            // active ones.
            m_childFXs = rootBone.GetComponentsInChildren<FX>(true);
            m_childTrails = rootBone.GetComponentsInChildren<Xft.XWeaponTrail>(true);
            m_childMeshes = rootBone.GetComponentsInChildren<MeshRenderer>(true);
            m_joints = rootBone.GetComponentsInChildren<Joint>();

            // Records the root and all its descendants, parents before children.
            StoreBindPose(ref m_bindPose, rootBone, 0);
            if (additionalBones != null)
            {
                // Starts from the active bodies under the root, then appends the additional ones.
                List<Rigidbody> bodies = new List<Rigidbody>(rootBone.GetComponentsInChildren<Rigidbody>());
                StoreBindPose(ref m_bindPose, rootBone, 0);
                m_additionalBodies = new HashSet<Rigidbody>();
                for (int i = 0; i < additionalBones.Length; ++i)
                {
                    if (additionalBones[i] != null)
                    {
                        Rigidbody extraBody = additionalBones[i].GetComponent<Rigidbody>();
                        if (extraBody != null)
                        {
                            bodies.Add(extraBody);
                            m_additionalBodies.Add(extraBody);
                            // Only the additional bone's own transform is recorded, not its
                            // children.
                            _StoreBindBone(ref m_bindPose, additionalBones[i]);
                        }
                    }
                }
                m_ragdollBodies = bodies.ToArray();
            }
            else
            {
                m_ragdollBodies = rootBone.GetComponentsInChildren<Rigidbody>();
            }

            // check if children Transforms in root bone defined as ragdoll are belonging not to ragdoll
            m_hierarchyIsPureRagdoll = true;
            var allComponents = rootBone.GetComponentsInChildren<Component>();
            if (allComponents != null)
            {
                for (int i = 0; i < allComponents.Length; ++i)
                {
                    Component c = allComponents[i];
                    if (!(c is Transform || c is Rigidbody || c is Collider || c is Joint || c is RagDollBone || c is RagDollCollider))
                    {
                        m_hierarchyIsPureRagdoll = false;
                        break;
                    }
                }
            }

            // Each body gets a RagDollCollider here, so SetBodiesEnabled normally finds one
            // already present.
            for (int i = 0, cnt = m_ragdollBodies.Length; i < cnt; ++i)
            {
                Rigidbody r = m_ragdollBodies[i];
                if (r == null)
                {
                    continue;
                }

                // add mono behaviour, to have some feedback
                RagDollCollider bodyCol = r.gameObject.GetComponent<RagDollCollider>();
                if (bodyCol == null)
                {
                    bodyCol = r.gameObject.AddComponent<RagDollCollider>();
                }
            }
        }
        else
        {
            // Without a root bone the whole own hierarchy is used; level 1 keeps this object's own
            // transform out of the bind pose.
            m_ragdollBodies = transform.GetComponentsInChildren<Rigidbody>();
            m_joints = transform.GetComponentsInChildren<Joint>();

            StoreBindPose(ref m_bindPose, transform, 1);
        }

        if (m_joints != null)
        {
            foreach (Joint j in m_joints)
            {
                // Preprocessing is turned off on each joint, and CharacterJoints also get
                // projection enabled.
                j.enablePreprocessing = false;

                if (j is CharacterJoint)
                {
                    (j as CharacterJoint).enableProjection = true;
                }
            }
        }

        if (ignoreObjects != null)
        {
            m_ignoreObjects = new HashSet<GameObject>(ignoreObjects);
        }

        m_initialized = true;
    }

    /// <summary>
    /// Depth-first walk: the start transform is recorded only at level 0, then each child is
    /// recorded before its own children.
    /// </summary>
    private void StoreBindPose(ref List<BindTransform> storage, Transform parent, int level)
    {
        if (level == 0)
        {
            _StoreBindBone(ref storage, parent);
        }

        foreach (Transform child in parent.transform)
        {
            _StoreBindBone(ref storage, child);
            StoreBindPose(ref storage, child, level + 1);
        }
    }

    /// <summary>
    /// Marks a transform as a ragdoll bone when it has both a Rigidbody and a Collider, and appends
    /// its current local pose.
    /// </summary>
    private void _StoreBindBone(ref List<BindTransform> storage, Transform bone)
    {
        Rigidbody r = bone.GetComponent<Rigidbody>();
        Collider c = bone.GetComponent<Collider>();

        bool isRagdollBone = false;
        if (r != null && c != null)
        {
            isRagdollBone = true;
        }

        try
        {
            BindTransform bt = new BindTransform(bone.transform, bone.localPosition, bone.localRotation, bone.localScale, isRagdollBone);
            storage.Add(bt);
        }
        catch (System.Exception)
        {
        }
    }

    /// <summary>
    /// Entries whose transforms were destroyed are skipped.
    /// </summary>
    private void RestoreBindPose(ref List<BindTransform> storage)
    {
        foreach (BindTransform t in storage)
        {
            if (t == null || t.transform == null)
            {
                continue;
            }

            t.transform.localPosition = t.localPosition;
            t.transform.localRotation = t.localRotation;
            t.transform.localScale = t.localScale;
        }
    }

    /// <summary>
    /// Same traversal order as StoreBindPose; the result of each nested call is not read, so the
    /// root call always reports OK.
    /// </summary>
    private StoreResult StoreRagdoll(Transform parent, int level)
    {
        if (level == 0)
        {
            StoreRagBone(parent); // root bone
        }

        foreach (Transform child in parent.transform)
        {
            StoreRagBone(child);
            StoreRagdoll(child, level + 1);
        }

        return StoreResult.OK;
    }

    /// <summary>
    /// Rebuilds components in two passes: the first replaces the collider and joint on each found
    /// bone and sets up its Rigidbody, and the second connects joints once every Rigidbody exists.
    /// </summary>
    private RestoreResult RestoreRagdollImpl()
    {
        RestoreResult result = RestoreResult.OK;

        // We store rigidbodies to easily reference them when applying joints e.g. spring joints to connect 2 Rigidbodys
        Dictionary<string, Rigidbody> helperBodyMap = new Dictionary<string, Rigidbody>();
        Dictionary<string, Joint> helperJointMap = new Dictionary<string, Joint>();

        // if rootbone name is given use it for searching instead of using our transform
        Transform searchTransform = transform;

        if (rootBoneName.Length > 0)
        {
            // Searches under the transform whose name was saved by StoreRagdoll.
            searchTransform = UnityUtils.Search(transform, rootBoneName, true);
        }

        foreach (Bone bone in m_storedBones)
        {
            Transform searchBone = UnityUtils.Search(searchTransform, bone.name, true);
            if (searchBone == null)
            {
                // Search failed, re-evaluate the case where the bone is the anchor transform itself
                if (searchTransform.gameObject.name == bone.name)
                {
                    searchBone = searchTransform;
                }
                else
                {
                    // We really failed to find either version of the bone, indicate issue in return val
                    result = RestoreResult.BoneDoesNotExists;
                    // A missing bone sets the result but does not stop the remaining bones from
                    // being rebuilt.
                    continue;
                }
            }

            // GetComponent returns only the first Joint and Collider; those are destroyed
            // immediately so the new ones added below replace them in the same call.
            Rigidbody r = searchBone.GetComponent<Rigidbody>();
            Joint j = searchBone.GetComponent<Joint>();
            Collider c = searchBone.GetComponent<Collider>();

            if (j != null)
            {
                DestroyImmediate(j);
            }
            if (c != null)
            {
                DestroyImmediate(c);
            }
            if (r == null)
            {
                r = searchBone.gameObject.AddComponent<Rigidbody>();
            }
            

            // Rigidbodies are now needed since we want to create ragdoll joints
            r.mass = bone.rbMass;
            r.drag = bone.rbDrag;
            r.useGravity = bone.rbUseGravity;
            // Bodies are always made non-kinematic here, whatever they were when stored.
            r.isKinematic = false;
            r.angularDrag = bone.rbAngularDrag;
            // Keyed by bone name so the second pass can look up connected bodies.
            helperBodyMap.Add(bone.name, r);

            if (bone.hasBoneConfig)
            {
                RagDollBone boneConfig = searchBone.gameObject.AddComponent<RagDollBone>();
                boneConfig.maxAngularVelocity = bone.maxAngularVelocity;
                boneConfig.maxLinearVelocity = bone.maxLinearVelocity;
                // The collision checker starts off; SetBodiesEnabled switches it on when the
                // ragdoll is enabled.
                boneConfig.CollisionCheckerActive = false;
            }

            // Create collider of the correct type and set the values from our stored config
            if (bone.colType == RagDoll.ColliderType.Sphere)
            {
                SphereCollider sCol = searchBone.gameObject.AddComponent<SphereCollider>();
                sCol.isTrigger = false;
                sCol.center = bone.colCenter;
                sCol.radius = bone.sphereRadius;
            }
            else if (bone.colType == RagDoll.ColliderType.Box)
            {
                BoxCollider bCol = searchBone.gameObject.AddComponent<BoxCollider>();
                bCol.isTrigger = false;
                bCol.center = bone.colCenter;
                bCol.size = bone.boxSize;
            }
            else if (bone.colType == RagDoll.ColliderType.Capsule)
            {
                CapsuleCollider cCol = searchBone.gameObject.AddComponent<CapsuleCollider>();
                cCol.isTrigger = false;
                cCol.center = bone.colCenter;
                cCol.direction = bone.capsuleDirection;
                cCol.radius = bone.capsuleRadius;
                cCol.height = bone.capsuleHeight;
            }

            // Create joint of correct type and set values
            if (bone.jointType == RagDoll.JointType.Fixed)
            {
                // Fixed joints get no anchor settings; only their connected body is set in the
                // second pass.
                FixedJoint j1 = searchBone.gameObject.AddComponent<FixedJoint>();
                helperJointMap.Add(bone.name, j1);
            }
            else if (bone.jointType == RagDoll.JointType.Hinge)
            {
                HingeJoint j2 = searchBone.gameObject.AddComponent<HingeJoint>();
                j2.anchor = bone.jointAnchor;
                j2.axis = bone.jointAxis;
                j2.useLimits = bone.hjUseLimits;
                j2.connectedAnchor = bone.jointConnectedAnchor;
                j2.autoConfigureConnectedAnchor = bone.jointAutoConfigConnectedAnchor;

                // JointLimits is a struct, so the copy is edited and then assigned back.
                JointLimits jlLim = j2.limits;
                jlLim.min = bone.hjLimitsMin;
                jlLim.max = bone.hjLimitsMax;
                jlLim.bounciness = bone.hjLimitsBounciness;
                jlLim.bounceMinVelocity = bone.hjLimitsBounceMinVelocity;
                jlLim.contactDistance = bone.hjLimitsContactDistance;
                j2.limits = jlLim;

                // JointSpring is also a struct and needs the same copy and assign.
                JointSpring js = j2.spring;
                js.spring = bone.hjSpring;
                js.damper = bone.hjDamper;
                js.targetPosition = bone.hjTargetPosition;
                j2.spring = js;

                helperJointMap.Add(bone.name, j2);
            }
            else if (bone.jointType == RagDoll.JointType.Character)
            {
                CharacterJoint j3 = searchBone.gameObject.AddComponent<CharacterJoint>();

                j3.anchor = bone.jointAnchor;
                j3.axis = bone.jointAxis;
                j3.connectedAnchor = bone.jointConnectedAnchor;
                j3.autoConfigureConnectedAnchor = bone.jointAutoConfigConnectedAnchor;

                // The spring and limit structs below follow the same copy, edit and assign
                // pattern.
                SoftJointLimitSpring sjlsTwistLimitSp = j3.twistLimitSpring;
                sjlsTwistLimitSp.spring = bone.cjTwistLimitSpring;
                sjlsTwistLimitSp.damper = bone.cjTwistLimitDamper;
                j3.twistLimitSpring = sjlsTwistLimitSp;

                SoftJointLimitSpring sjlsSwingLimitSp = j3.swingLimitSpring;
                sjlsSwingLimitSp.spring = bone.cjSwingLimitSpring;
                sjlsSwingLimitSp.damper = bone.cjSwingLimitDamper;
                j3.swingLimitSpring = sjlsSwingLimitSp;

                SoftJointLimit sjlHighTwist = j3.highTwistLimit;
                sjlHighTwist.limit = bone.cjHighTwistLimit;
                sjlHighTwist.bounciness = bone.cjHighTwistLimitBounciness;
                sjlHighTwist.contactDistance = bone.cjHighTwistLimitContactDistance;
                j3.highTwistLimit = sjlHighTwist;

                SoftJointLimit sjlLowTwist = j3.lowTwistLimit;
                sjlLowTwist.limit = bone.cjLowTwistLimit;
                sjlLowTwist.bounciness = bone.cjLowTwistLimitBounciness;
                sjlLowTwist.contactDistance = bone.cjLowTwistLimitContactDistance;
                j3.lowTwistLimit = sjlLowTwist;

                SoftJointLimit sjlSw1 = j3.swing1Limit;
                sjlSw1.limit = bone.cjSwing1Limit;
                sjlSw1.bounciness = bone.cjSwing1Bounciness;
                sjlSw1.contactDistance = bone.cjSwing1ContactDistance;
                j3.swing1Limit = sjlSw1;

                SoftJointLimit sjlSw2 = j3.swing2Limit;
                sjlSw2.limit = bone.cjSwing2Limit;
                sjlSw2.bounciness = bone.cjSwing2Bounciness;
                sjlSw2.contactDistance = bone.cjSwing2ContactDistance;
                j3.swing2Limit = sjlSw2;

                j3.swingAxis = bone.cjSwingAxis;

                helperJointMap.Add(bone.name, j3);
            }
        }

        // Finally set joint connections since we now have all rigidbodies created
        foreach (Bone bone in m_storedBones)
        {
            // Running after the first pass lets a joint connect to a bone that appears later in
            // the list; a connected name with no rebuilt body leaves the joint without a connected
            // body.
            if (bone.jointType != RagDoll.JointType.None)
            {
                if (bone.jointConnectedBody != null && helperJointMap.ContainsKey(bone.name) && helperBodyMap.ContainsKey(bone.jointConnectedBody))
                {
                    helperJointMap[bone.name].connectedBody = helperBodyMap[bone.jointConnectedBody];
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Snapshots one transform only when it has a Rigidbody that is not kinematic and a collider
    /// that is not a trigger; other transforms add nothing.
    /// </summary>
    private void StoreRagBone(Transform trans)
    {
        Rigidbody r = trans.GetComponent<Rigidbody>();
        Collider col = trans.GetComponent<Collider>();

        // The exact-type checks below mean collider and joint subclasses are not matched by these
        // branches.
        if (r != null && col != null && !col.isTrigger && !r.isKinematic)
        {
            Bone bone = new Bone();

            bone.name = trans.gameObject.name;

            bone.rbMass = r.mass;
            bone.rbDrag = r.drag;
            bone.rbAngularDrag = r.angularDrag;
            bone.rbUseGravity = r.useGravity;

            // store custom rigidbody configuration info
            RagDollBone boneImportant = trans.GetComponent<RagDollBone>();
            if (boneImportant)
            {
                bone.hasBoneConfig = true;
                bone.maxAngularVelocity = boneImportant.maxAngularVelocity;
                bone.maxLinearVelocity = boneImportant.maxLinearVelocity;
            }
            else
            {
                bone.hasBoneConfig = false;
            }

            // store the collider type and values
            if (col.GetType() == typeof(CapsuleCollider))
            {
                CapsuleCollider c = col as CapsuleCollider;
                bone.colType = RagDoll.ColliderType.Capsule;
                bone.colCenter = c.center;
                bone.capsuleRadius = c.radius;
                bone.capsuleHeight = c.height;
                bone.capsuleDirection = c.direction;
            }
            else if (col.GetType() == typeof(BoxCollider))
            {
                BoxCollider c = col as BoxCollider;
                bone.colType = RagDoll.ColliderType.Box;
                bone.colCenter = c.center;
                bone.boxSize = c.size;
            }
            else if (col.GetType() == typeof(SphereCollider))
            {
                SphereCollider c = col as SphereCollider;
                bone.colType = RagDoll.ColliderType.Sphere;
                bone.colCenter = c.center;
                bone.sphereRadius = c.radius;
            }
            else Utils.Assert(false, "Unsupported collider type!");

            // store joint connections and values
            Joint j = trans.GetComponent<Joint>();
            if (j == null)
            {
                bone.jointType = RagDoll.JointType.None;
            }
            else
            {
                // store connected bodies so later we can restore the joint structure
                if (j.connectedBody != null)
                {
                    // Stays null when the joint has no connected body, and the restore then skips
                    // the connection.
                    bone.jointConnectedBody = j.connectedBody.gameObject.name;
                }

                if (j.GetType() == typeof(HingeJoint))
                {
                    HingeJoint hj = j as HingeJoint;
                    bone.jointType = RagDoll.JointType.Hinge;
                    bone.jointAnchor = hj.anchor;
                    bone.jointAxis = hj.axis;
                    bone.jointAutoConfigConnectedAnchor = hj.autoConfigureConnectedAnchor;
                    bone.jointConnectedAnchor = hj.connectedAnchor;

                    bone.hjLimitsBounciness = hj.limits.bounciness;
                    bone.hjLimitsBounceMinVelocity = hj.limits.bounceMinVelocity;
                    bone.hjLimitsContactDistance = hj.limits.contactDistance;
                    bone.hjUseLimits = hj.useLimits;
                    bone.hjLimitsMin = hj.limits.min;
                    bone.hjLimitsMax = hj.limits.max;

                    bone.hjSpring = hj.spring.spring;
                    bone.hjDamper = hj.spring.damper;
                    bone.hjTargetPosition = hj.spring.targetPosition;
                }
                else if (j.GetType() == typeof(CharacterJoint))
                {
                    CharacterJoint cj = j as CharacterJoint;
                    bone.jointType = RagDoll.JointType.Character;
                    bone.jointAnchor = cj.anchor;
                    bone.jointAxis = cj.axis;
                    bone.jointAutoConfigConnectedAnchor = cj.autoConfigureConnectedAnchor;
                    bone.jointConnectedAnchor = cj.connectedAnchor;

                    bone.cjLowTwistLimit = cj.lowTwistLimit.limit;
                    bone.cjLowTwistLimitBounciness = cj.lowTwistLimit.bounciness;
                    bone.cjLowTwistLimitContactDistance = cj.lowTwistLimit.contactDistance;

                    bone.cjHighTwistLimit = cj.highTwistLimit.limit;
                    bone.cjHighTwistLimitBounciness = cj.highTwistLimit.bounciness;
                    bone.cjHighTwistLimitContactDistance = cj.highTwistLimit.contactDistance;

                    bone.cjSwing1Limit = cj.swing1Limit.limit;
                    bone.cjSwing1Bounciness = cj.swing1Limit.bounciness;
                    bone.cjSwing1ContactDistance = cj.swing1Limit.contactDistance;

                    bone.cjSwing2Limit = cj.swing2Limit.limit;
                    bone.cjSwing2Bounciness = cj.swing2Limit.bounciness;
                    bone.cjSwing2ContactDistance = cj.swing2Limit.contactDistance;

                    bone.cjSwingAxis = cj.swingAxis;
                    bone.cjTwistLimitSpring = cj.twistLimitSpring.spring;
                    bone.cjTwistLimitDamper = cj.twistLimitSpring.damper;
                    bone.cjSwingLimitSpring = cj.swingLimitSpring.spring;
                    bone.cjSwingLimitDamper = cj.swingLimitSpring.damper;
                }
                else if (j.GetType() == typeof(FixedJoint))
                {
                    bone.jointType = RagDoll.JointType.Fixed;
                }
                else Utils.Assert(false, "Unsupported joint type!");
            }

            m_storedBones.Add(bone);
        }
    }

    /// <summary>
    /// Raises drag linearly, e.g. with a 2-second fade, at 1 second k is 0.5, giving drag 20 and
    /// angular drag 0.5, and the ragdoll turns off once the timer passes the duration.
    /// </summary>
    private void UpdateFadeOut()
    {
        float k = Mathf.Clamp01(m_fadeTimer / m_fadeDuration);

        for (int i = 0, cnt = m_ragdollBodies.Length; i < cnt; ++i)
        {
            Rigidbody r = m_ragdollBodies[i];
            // Kinematic bodies are left untouched by the fade.
            if (r == null || r.gameObject == this.gameObject || r.isKinematic)
            {
                continue;
            }

            r.drag = 40f * k;
            r.angularDrag = k;
        }

        m_fadeTimer += Time.deltaTime;
        if (m_fadeTimer >= m_fadeDuration)
        {
            m_fadingOut = false;
            // The flag is cleared before SetEnabled(false), which also clears it and restores the
            // Animator and base colliders.
            SetEnabled(false);
        }
    }
    /// <summary>
    /// Seconds during which every body has stayed under both stop thresholds without a break.
    /// </summary>
    float m_autoDisableTimer = 0f;
    /// <summary>
    /// Turns the ragdoll off after MaxDuration, or once every simulated body has rested for
    /// TimeStopThreshold seconds in a row.
    /// </summary>
    private void UpdateAutoDisable()
    {
        // auto-disable ragdoll
        if (m_activeTimer > RagDoll.MaxDuration)
        {
            SetEnabled(false);
            return;
        }

        Vector3 vel;

        for (int i = 0, cnt = m_ragdollBodies.Length; i < cnt; ++i)
        {
            Rigidbody r = m_ragdollBodies[i];
            if (r == null || r.gameObject == this.gameObject || r.isKinematic)
            {
                continue;
            }

            vel = r.velocity;
            // e.g. speed 0.8 gives 0.64 <= 0.81 and spin 6 gives 36 <= 49, so this body counts as
            // resting.
            if (vel.sqrMagnitude <= RagDoll.LinearStopThreshold * RagDoll.LinearStopThreshold
                && r.angularVelocity.sqrMagnitude <= RagDoll.AngularStopThreshold * RagDoll.AngularStopThreshold)
            {
                continue;
            }

            // reset if bone is still active
            m_autoDisableTimer = 0f;
            // One moving body is enough to restart the countdown.
            return;
        }

        m_autoDisableTimer += Time.deltaTime;
        if (m_autoDisableTimer >= RagDoll.TimeStopThreshold)
        {
            SetEnabled(false);
        }
    }

    /// <summary>
    /// Activates a transform and then each of its parents in turn.
    /// </summary>
    private void EnableBoneRecursively(Transform go)
    {
        if (go == null)
        {
            return;
        }

        go.gameObject.SetActive(true);

        // The climb stops after the root bone has been activated; with no root bone only the given
        // transform is activated, and a transform outside the root activates ancestors all the way
        // to the top.
        if (go == rootBone || rootBone == null)
        {
            return;
        }

        EnableBoneRecursively(go.parent);
    }
    #endregion

    /// <summary>
    /// Reflects the state set by SetEnabled, not the MonoBehaviour's enabled flag.
    /// </summary>
    public bool isEnabled { get { return m_enabled; } }

    /// <summary>
    /// Centre of the box enclosing the positions of all bodies except the base one, e.g. bodies at
    /// (0,1,0) and (2,1,0) give (1,1,0); with no such bodies it is zero.
    /// </summary>
    public Vector3 center
    {
        get
        {
            Bounds b = new Bounds();
            for (int i = 0, cnt = m_ragdollBodies.Length; i < cnt; ++i)
            {
                Rigidbody r = m_ragdollBodies[i];
                if (r != null && r != m_baseBody)
                {
                    if (b.center == Vector3.zero)
                    {
                        // The first body sets the centre of a zero-size box, and later bodies grow
                        // it.
                        b.center = r.transform.position;
                    }
                    else
                    {
                        b.Encapsulate(r.transform.position);
                    }
                }
            }
            return b.center;
        }
    }
    /// <summary>
    /// Number of bones captured by the last StoreRagdoll call.
    /// </summary>
    public int storedBonesCount { get { return m_storedBones.Count; } }

    /// <summary>
    /// Launch velocity from the last activation, before per-bone caps were applied.
    /// </summary>
    public Vector3 initialVelocity { get { return m_initialVelocity; } }
    /// <summary>
    /// Current value of the shared counter across all instances.
    /// </summary>
    public static int activeCount { get { return m_ragdollsActive; } }
}
