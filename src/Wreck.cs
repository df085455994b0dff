using UnityEngine;

#pragma warning disable 0618

/// <summary>
/// When spawning physical wrecks, overall spawning goes through stages:
/// 
/// 1) Create Wreck Prefab
/// 2) Initialize wreck state: gather Rigidbodies, Colliders and Renderers, set initial visibility and kinematic state
/// 3) Activate wreck (spawn on demand, or automatically after a spawn-delay)
///    a) Activate wreck, activate rigidbodies, set 'spawn' velocity direction and values
///    b) Spawn FX
/// 4) Wreck interacts with enviroment (also some FXs can be spawned and started at this stage)
/// 5) Life time of wreck has expired
///    a) Fade out FX
///    b) Remove wreck from scene
/// </summary>
public class Wreck : MonoBehaviour
{
    #region Constants

    public const float StationaryDisableTime = 1.0f; // 1 inactive sec to get disabled (turn into kinematic objects)
    /// <summary>
    /// Negative on purpose: a body counts as fallen once its y is more than 6 units below the spawn
    /// y, e.g. spawn y 10 and body y 3.5 gives -6.5.
    /// </summary>
    public const float MaxFallDifference = -6.0f;    // Wreck which falls more under spawn point will kinematic automatically
    public const float MaxActiveTime = 6.0f;         // Wreck will not be active for more than 6 seconds
    /// <summary>
    /// Squared against the squared angular velocity in IsStationary, so this is a magnitude in
    /// radians per second.
    /// </summary>
    public const float StationaryAngularThreshold = 1.0f;
    /// <summary>
    /// Compared squared against velocity.sqrMagnitude; 0.3 becomes 0.09, which avoids a square root
    /// per body per frame.
    /// </summary>
    public const float StationaryLinearThreshold = 0.3f;

    #endregion

    #region Delegates
	
	// Delegate for handling 'OnRemoveFromScene' calls
	public delegate void OnRemoveFromSceneDelegate(Wreck w);
    /// <summary>
    /// Invoked from RemoveFromScene before FX fade and deactivation, so a handler still sees the
    /// wreck in its active state.
    /// </summary>
    public OnRemoveFromSceneDelegate onRemoveFromSceneDelegate;
    
    #endregion

    #region Inspector Fields    

    [Tooltip("Life time (from the moment wrecks stops)")]
    public float duration = 4.0f;
    [Tooltip("Fade out duration (must be less than 'duration')")]
    public float fadeDuration = 2.0f;
    [Tooltip("Fading speed")]
    public float fadeSpeed = 0.5f;
    [Tooltip("Spawning linear velocity")]
    public RandomFloat linearVelocity = new RandomFloat(0.0f, 0.0f); // Default velocity after explosion
    [Tooltip("Spawning angular velocity")]
    public RandomFloat angularVelocity = new RandomFloat(0.0f, 0.0f);
    [Tooltip("Spawning random angle from the UP vector. In degreess")]
    public RandomFloat angle = new RandomFloat(0.0f, 0.0f);
    [Tooltip("This will be added to the scale at spawn time")]
    public RandomFloat scaleAdjust = new RandomFloat(0.0f, 0.0f);
    [ShowWhen("initiallyVisible")]
    public bool initiallyKinematic = true;    
    [Tooltip("When checked, wreck will be initially visible (but not active)")]
    public bool initiallyVisible = false;
    [Tooltip("Will change layer to 'wreck' automatically on spawn")]
    public bool autoChangeLayer = true;
    public float stopDuration = 1.0f;

    [Tooltip("Some fancy FX to play when wreck collides with water")]
    public FX onWaterSplash;
    public FX onLavaSplash;
    [Tooltip("Minimal velocity that spawns OnGroundCollisionFX")]
    [ShowWhen("onGroundCollisionFX")]
    public float minGroundCollisionFXVelocity = 2.0f;
    [Tooltip("Minimal delay between spawning FXs")]
    public float minFxInterval = 0.5f;
    public bool stopAfterTime;
    public float stopTime;

    [Tooltip("When checked, optimisations/quality reductions can be made to keep application frame rate stable.")]
    public bool optimisationsAllowed = true;

    [Tooltip("Spawning delay")]
    public float delay = 0.0f;

    [Tooltip("FX that will be spawned when Wreck spawns (not attached)")]
    public FX onSpawnFX = null;
    [Tooltip("FX that will be spawned when Wreck is active (attached)")]
    public FX onActiveFX = null;
    [Tooltip("FX that will be spawned when wreck collides with ground.")]
    public FX onGroundCollisionFX = null;

    public enum SimulationDetermination
    {
        Automatic,        
        ForcedPhysical
    }

    [Header("Physics")]    
    public bool spawnPhysics = false;
    [ShowWhen("spawnPhysics")]
    public float forwardImpulse = 5.0f;    

    public SimulationDetermination simulationDetermination = SimulationDetermination.Automatic;

    #endregion

    #region Static

    /// <summary>
    /// Shared by all wrecks and kept in step only through RegisterAsActive and UnregisterAsActive,
    /// which guard against double counting.
    /// </summary>
    private static int m_activeWreckCount = 0;

    /// <summary>
    /// Grows on every ActivateImpl call, including those that then drop the wreck, so which calls
    /// survive thinning depends on global call order.
    /// </summary>
    private static int m_activateCallCounter = 0;

    #endregion

    #region Instance Fields

    protected Rigidbody m_rigidBody;
    protected float m_inactiveTimer;
    protected float m_velocityScale = 1.0f;
    protected Collider[] m_colliders;
    protected Rigidbody[] m_rigidBodies;
    protected Renderer[] _renderers;

    protected bool m_componentsDeactivated;
    protected bool m_activated;    
    protected float m_activationTime;
    protected float m_activeTime;
    protected Transform m_centerOfExplosion;
    protected bool m_destroyed = false;
    private bool m_registeredAsActive = false;    

    protected Vector3 m_initialLocalPosition;
    protected Quaternion m_initialLocalRotation;
    protected Vector3 m_initialLocalScale;
    protected Transform m_initialParent;
    
    // Active and Spawn FXs
    protected FX m_onSpawnFX;
    protected FX m_onActiveFX;

    private float m_disablingTimer;
    protected float m_lastFXSpawnTime = 0;

    private Vector3 m_spawnPosition;
    
    #endregion
    
    #region Properties
	
	// Indicates whether this instance is already remved from scene
	public bool isDestroyed
	{
		get { return m_destroyed; }
	}
	
	// Array of rigidbodies in this wreck
    public Rigidbody[] rigidBodies
	{
		get { return m_rigidBodies; }
	}
	
    // Indicates whether and FX can be spawned
    protected bool canSpawnFX
    {
        get { 
            // Real time, not scaled game time, so pausing or slowing time does not reset the FX
            // spacing.
            return Time.realtimeSinceStartup - m_lastFXSpawnTime > minFxInterval; 
        }
    }
    
    // Total number of active Wrecks
    public static int ActiveCount
    {
        get { return m_activeWreckCount; }
    }

    // Indicates whether this wreck has been activated
    public bool isActivated
    {
        get { return m_activated; }
    }

    #endregion     
    
    #region Functions


    // Use 2 colliders. One for lava, one for water.
    // Which of these two is needed will determine what gets spawned.
    void OnTriggerEnter(Collider collider)
    {
        // Only spawn water/lava splashes when underwater + cannot spawn within the minFxInterval timespan
        if (!UnityUtils.IsInLayer(collider.gameObject.layer, Game.Instance.waterMask) || !canSpawnFX)
            return;

        // proper splash fx is spawned depending on collider tag
        if (collider.gameObject.tag == "lava")
        {
            if(onLavaSplash != null)
            {
                var go = FX.Spawn(onLavaSplash, transform.position, Quaternion.identity);
                go.name = string.Format("Lavasplash ({0}) [by: {1}]", onLavaSplash.name, name);
                m_lastFXSpawnTime = Time.realtimeSinceStartup;

                // Disables every collider once a lava splash has played, so later trigger and
                // collision events do not fire again.
                for (int i = 0, l = m_colliders.Length; i < l; ++i)
                    m_colliders[i].enabled = false;
            }
        }
        else if (m_rigidBody == null || m_rigidBody.velocity.sqrMagnitude >= minGroundCollisionFXVelocity * minGroundCollisionFXVelocity)
        {
            if (onWaterSplash != null)
            {
                var go = FX.Spawn(onWaterSplash, transform.position, Quaternion.identity);
                go.name = string.Format("Watersplash ({0}) [by: {1}]", onWaterSplash.name, name);
                m_lastFXSpawnTime = Time.realtimeSinceStartup;
            }
        }         
    }

    void OnCollisionEnter(Collision col)
    {
        // Check if hit is with ground, and spawn the appropriate FX
        if (!UnityUtils.IsInLayer(col.gameObject.layer, Game.Instance.groundMask) || !canSpawnFX)
            return;

        if(onGroundCollisionFX != null)
        {
            // Squared comparison: the default 2.0 means a relative speed of at least 2, i.e.
            // sqrMagnitude of at least 4.
            if (col.relativeVelocity.sqrMagnitude >= minGroundCollisionFXVelocity * minGroundCollisionFXVelocity)
            {
                // Only the first contact point is used; a collision is assumed to have at least
                // one contact.
                var go = FX.Spawn(onGroundCollisionFX, col.contacts[0].point, Quaternion.identity);
                go.name = string.Format("WreckGroundFX ({0}) [by: {1}]", onGroundCollisionFX.name, name);
                m_lastFXSpawnTime = Time.realtimeSinceStartup;
            }
        }   
    }

	// Component is being initialized
    void Awake()
    {
        if (!_initialized) {
            Initialize();
        }
    }

	// Called each frame, we need to deactivate game object after some time
    void Update()
    {
        // WARNING: In coop this function is being called on enabled, not activated wreck!
        // I have set OnDisabled to call UnregisterAsActive to avoid inconsistent Wreck counting.

        bool isStationaryKinematic = m_rigidBody != null && (m_rigidBody.IsSleeping() || m_rigidBody.isKinematic);        
        
        if (m_activated)
            m_activeTime += Time.deltaTime;

        if (m_activated && isStationaryKinematic) // Stationary
        {
			{
	            if (!m_componentsDeactivated)
	            {
	                // Done once per stationary phase; the flag is cleared only by ResetWreck.
	                SetBodiesKinematic(true);
	                SetCollidersEnabled(false);
					m_componentsDeactivated = true;
				}
				
				// Unregister after 0.5 of waiting, to allow collider and rigidbody deactivation to happen on every instance
				// This will prevent destruction if 8+ wrecks in short portion of time
				if (m_inactiveTimer > 0.5f && m_registeredAsActive) {
					UnregisterAsActive();
				}
			}
            
            // Life and fade are measured from the moment the wreck first counts as stationary, not
            // from activation.
            m_inactiveTimer += Time.deltaTime;

            if (m_inactiveTimer >= duration)
            {
                RemoveFromScene();
            }
            else if (m_inactiveTimer >= duration - fadeDuration)
            {
                // With fadeDuration at or near zero, the wreck is removed without sinking first.
                if (fadeDuration > 0.001f)
                { // fade
                    // The fade sinks the wreck at fadeSpeed units per second; at 0.5 over 2 s that
                    // is 1 unit down.
                    transform.position = transform.position + new Vector3(0f, -Time.deltaTime * fadeSpeed, 0f);
                }
            }
        } else if (m_activated) // Active wreck
        {
            // MaxActiveTime is only the default limit; setting stopAfterTime replaces it with
            // stopTime.
            float mustStopAfter = stopAfterTime ? stopTime : MaxActiveTime;
            bool isPhysicsLimitReached = m_activeTime > mustStopAfter;            
                        
            if (!isPhysicsLimitReached && (IsStationary() || IsFallenFarUnderSpawn()))
            {
                // The timer has to build over consecutive qualifying frames, since any other frame
                // resets it to zero.
                m_disablingTimer += Time.deltaTime;
                if (m_disablingTimer >= Wreck.StationaryDisableTime)
                {
                    SetBodiesKinematic(true);                    
                }
            }
            else
            {
                m_disablingTimer = 0.0f; // reset current disabling timer
            }

            if (isPhysicsLimitReached)
            {
                // Dampen current velocities so wreck is stopped to help performance and to look nice the same time                
                float velocityMod = 1.0f - (m_activeTime - mustStopAfter) / Mathf.Max(stopDuration, 0.1f);
                if (velocityMod <= 0.0f)
                {
                    velocityMod = 0.0f;
                    SetBodiesKinematic(true);
                }

                if (m_rigidBodies != null)
                {
                    for (int i = 0, l = m_rigidBodies.Length; i < l; ++i)
                    {
                        var rb = m_rigidBodies[i];
                        if (rb != null)
                        {
                            // The factor is applied every frame on top of the previous frame's
                            // scaled velocity, so slowing is faster than the linear factor alone.
                            rb.velocity *= velocityMod;
                            rb.angularVelocity *= velocityMod;
                        }
                    }
                }
            }

        }
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {
		// This will ensure stats are cleared even if NOT removed with RemoveFromScene()
		UnregisterAsActive();
    }

    /// External spawning world triggers can call this method when Wrecks are supposed to be activated (spawned)    
    public void Activate(Transform centerOfExplosion, float velocityScale)
    {
        m_centerOfExplosion = centerOfExplosion;
        m_velocityScale = velocityScale;

        // Delays below 1 ms activate at once; otherwise Invoke runs ActivateImpl by name, and
        // CancelInvoke in RemoveFromScene cancels it.
        if (delay < 0.001f)
        {
            ActivateImpl();
        }
        else
        {
            Invoke("ActivateImpl", delay);
        }
    }
	
    /// Called after activated wreck during spawnout
    /// Resets Wreck to same state as set in the editor
    public void ResetWreck()
    {
        if (!_initialized) {
            Initialize();
        }

		// Done first so a reused wreck cannot stay counted in the static total.
		UnregisterAsActive();
		
        m_activated = false;
        m_destroyed = false;
        m_inactiveTimer = 0.0f;
        m_componentsDeactivated = false;
        m_disablingTimer = 0.0f;

        // The scale added by scaleAdjust in ActivateImpl is restored here, so each
        // reactivation starts from the initial scale.
        transform.parent = m_initialParent;
        transform.localPosition = m_initialLocalPosition;
        transform.localRotation = m_initialLocalRotation;
        transform.localScale = m_initialLocalScale;

        SetCollidersEnabled(true);
    }

    /// This prevents Wreck to be discarded right after ending it's life time
    public void ResetActivityTimers()
    {
        m_inactiveTimer = 0.0f;
        m_activeTime = 0.0f;
    }
    
    /// Sets up initial state of this Wreck.
    public void SetInitialState()
    {
        gameObject.SetActive(initiallyVisible);

        if (m_rigidBodies != null)
        {
            for (int i = 0, l = m_rigidBodies.Length; i < l; ++i)
            {
                Rigidbody rb = m_rigidBodies[i];
                if (rb == null) continue;

                if (initiallyKinematic)
                {
                    rb.Sleep();
                }

                // Only visible wrecks start kinematic; hidden ones stay dynamic until ActivateImpl
                // sets isKinematic false anyway.
                rb.isKinematic = initiallyVisible && initiallyKinematic;
            }
        }

        m_inactiveTimer = 0.0f;
    }

    /// Moves wrecks to specified place
    public void WarpTo(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;

        if (m_rigidBodies != null)
        {
            for (int i = 0, l = m_rigidBodies.Length; i < l; ++i)
            {
                var rb = m_rigidBodies[i];
                if (rb != null)
                {
                    rb.Sleep();
                }
            }
        }
    }

    /// Removes object from scene
	public void RemoveFromScene(bool callDelegates = true)
    {
		if (callDelegates) {
			if (onRemoveFromSceneDelegate != null) {
				onRemoveFromSceneDelegate(this); // Inform manager that we have been removed
			}
		}
		
        if (m_onSpawnFX != null)
        {
            m_onSpawnFX.FadeOut(FX.ComponentMask.All, 3.0f);
            m_onSpawnFX = null;
        }

        if (m_onActiveFX != null)
        {
            m_onActiveFX.FadeOut(FX.ComponentMask.All, 3.0f);
            m_onActiveFX = null;
        }

        // Stops a pending delayed ActivateImpl, so a removed wreck is not revived later.
        CancelInvoke();        
        
        m_destroyed = true;
        gameObject.SetActive(false);       
    }

    protected void ActivateImpl()
    {
        m_activateCallCounter++;

   // Only disable wreck physics & other expensive mechanism with limit physics off
        if (PlatformSettings.WreckAdvancedPhysics == false) {
            if (optimisationsAllowed) {
                int callFrequencyDivider = 1;

                // With more than 16 active, only every 4th call survives, then every 3rd above 8
                // and every 2nd above 4. The rest are removed straight away and do not count as
                // active.
                if(m_activeWreckCount > 16) {
                    callFrequencyDivider = 4;
                } else if (m_activeWreckCount > 8) {
                    callFrequencyDivider = 3;
                } else if (m_activeWreckCount > 4)
                {
                    callFrequencyDivider = 2;
                }

                if(callFrequencyDivider > 1) {
                    if (m_activateCallCounter % callFrequencyDivider != 0) {
                        RemoveFromScene();
                        return;
                    }
                }
            }
        }

        RegisterAsActive();
    
        m_activated = true;
        m_destroyed = false;
        m_activeTime = 0.0f;
        m_disablingTimer = 0.0f;
        // Starting the FX timer at activation keeps collision and splash FX from firing within
        // minFxInterval of spawning.
        m_lastFXSpawnTime = Time.realtimeSinceStartup;

        if (autoChangeLayer) {
            gameObject.layer = LayerMask.NameToLayer("wreck");
        }

        // Activated before the velocities are set, since velocity changes on an inactive object's
        // bodies would be lost.
        gameObject.SetActive(true); // Because of Inverse Kinematics

        if (m_rigidBodies != null)
        {
            for (int i = 0, l = m_rigidBodies.Length; i < l; ++i)
            {
                Rigidbody rb = m_rigidBodies[i];
                if (rb != null)
                {
                    rb.isKinematic = false;
                    rb.WakeUp();

                    // With no explosion centre, velocity points up, tilted by random X and Y
                    // angles in degrees; otherwise it points away from the centre.
                    if (m_centerOfExplosion == null)
                    {
                        rb.velocity = Quaternion.Euler(angle.Randomize(), angle.Randomize(), 0) * Vector3.up * linearVelocity.Randomize() * m_velocityScale;
                    }
                    else
                    {
                        rb.velocity = (transform.position - m_centerOfExplosion.transform.position).normalized * linearVelocity.Randomize() * m_velocityScale;
                    }

                    rb.angularVelocity = new Vector3(angularVelocity.Randomize(), angularVelocity.Randomize(), angularVelocity.Randomize());
                }
            }
        }

        gameObject.SetActive(true);

        if (_renderers != null) {
            for (int i = 0; i < _renderers.Length; ++i) {
                if (_renderers[i] != null) {
                    _renderers[i].enabled = true;
                }
            }
        }

        float scaleAdjustment = scaleAdjust.Randomize();
        // Adds equally to each axis, e.g. adding 0.2 to scale 1 gives 1.2 on every axis.
        transform.localScale += new Vector3(scaleAdjustment, scaleAdjustment, scaleAdjustment);
                                
        m_activationTime = Time.realtimeSinceStartup;

        // Fix up positions and stuff
        Game.SetXRayEnabled(gameObject, false, false);

        // SPAWN PHYSICS

        m_spawnPosition = transform.position;

        // FX are ONLY spawned during here!

        if (onSpawnFX != null)
        {
            m_onSpawnFX = FX.Spawn(onSpawnFX, transform, false, true).GetComponent<FX>();
        }

        if (onActiveFX != null)
        {
            m_onActiveFX = FX.Spawn(onActiveFX, transform, true, true).GetComponent<FX>();
        }
        
        // This will move wreck with little impulse - used for wreck squeezing effect
        if (spawnPhysics && m_rigidBodies != null)
        {
            for (int i = 0, l = m_rigidBodies.Length; i < l; ++i)
            {
                Rigidbody rb = m_rigidBodies[i];
                if (rb != null)
                {                    
                    // VelocityChange ignores mass, so every body gets the same forwardImpulse
                    // added to its speed.
                    rb.AddForce(transform.forward * forwardImpulse, ForceMode.VelocityChange);
                }
            }
        }
    }

	// Unregisters itself as active
	private void UnregisterAsActive() {
		if (m_registeredAsActive) {
			m_activeWreckCount--;
			m_registeredAsActive = false;
		}
	}
	
	// Registers itself as active
	private void RegisterAsActive() {
		if (!m_registeredAsActive) {
			m_activeWreckCount++;
			m_registeredAsActive = true;
		}
	}
	
    private bool IsStationary()
    {
        for (int i = 0, l = m_rigidBodies.Length; i < l; ++i)
        {
            Rigidbody rb = m_rigidBodies[i];
            if (rb != null)
            {
                if (rb.velocity.sqrMagnitude > StationaryLinearThreshold * StationaryLinearThreshold)
                    return false;

                if (rb.angularVelocity.sqrMagnitude > StationaryAngularThreshold * StationaryAngularThreshold)
                    return false;
            }
        }

        return true;
    }

    /// Checks if any wreck element has fallen far under the spawn point
    private bool IsFallenFarUnderSpawn()
    {
        // True only when every body is more than 6 units below the spawn height; a single body
        // above that keeps the wreck dynamic.
        for (int i = 0, l = m_rigidBodies.Length; i < l; ++i)
        {
            Rigidbody rb = m_rigidBodies[i];

            if (rb != null)
            {
                if (rb.transform.position.y - m_spawnPosition.y > MaxFallDifference)
                {
                    return false;
                }
            }
        }

        return true;
    }

    /// Sets all rigidbodies to kinematic isActive
    private void SetBodiesKinematic(bool kinematic)
    {
        if (m_rigidBodies != null)
        {
            for (int i = 0, l = m_rigidBodies.Length; i < l; ++i)
            {
                var rb = m_rigidBodies[i];
                if (rb != null)
                {
                    rb.isKinematic = kinematic;
                }
            }
        }                
    }

    /// Enables or disables all wreck colliders
    private void SetCollidersEnabled(bool enabled)
    {
        if (m_colliders != null)
        {
            for (int i = 0, l = m_colliders.Length; i < l; ++i)
            {
                Collider c = m_colliders[i];
                if (c != null)
                {
                    c.enabled = enabled;
                }
            }
        }
    }
	
	// Performs all data gathering instead of classic Unity initialize
	private bool _initialized = false;
	private void Initialize() {
        m_rigidBody = GetComponent<Rigidbody>();

        m_colliders = GetComponentsInChildren<Collider>();
        m_rigidBodies = GetComponentsInChildren<Rigidbody>();        
        _renderers = GetComponentsInChildren<Renderer>();

        // Called before the initial pose is stored, so gameObject may already be deactivated here
        // when initiallyVisible is false.
        SetInitialState();

        if (m_rigidBodies != null)
        {
            for (int i = 0; i < m_rigidBodies.Length; ++i)
            {
                // Indexes without a null check, unlike other loops; this overrides the
                // visibility-dependent kinematic setting made just above.
                m_rigidBodies[i].isKinematic = initiallyKinematic;
            }
        }

        if (autoChangeLayer)
        {
            gameObject.layer = LayerMask.NameToLayer("wreck");
        }

        m_initialLocalPosition = transform.localPosition;
        m_initialLocalRotation = transform.localRotation;
        m_initialLocalScale = transform.localScale;

        m_initialParent = transform.parent;
        // Fix up positions and stuff
        Game.SetXRayEnabled(gameObject, false, false);
		
		_initialized = true;
	}
    
    #endregion
}
