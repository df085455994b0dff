/*
 * Drives a pooled projectile from launch to removal. Launch records the start point and registers
 * the projectile with Game, and Update advances the life timer and hands movement to the subclass
 * through UpdateMovement. Hits arrive either from Unity trigger callbacks or, when no
 * SphereCollider is attached, from ProcessSphericalCollisions measuring distance to targetable
 * actors. Both paths reach Hit, which runs hitDelegate, spawns the hit FX and, unless passthrough
 * or reflected, calls End. End then either sticks the projectile into the last hit transform or
 * hides it, lets its trails shrink and despawns it through LeanPool. Because instances are reused,
 * Awake and OnEnable snapshot original values that OnSpawn and OnDisable restore, and OnSpawn
 * clears all three delegates, so delegates set before it runs are lost.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Lean;

/// <summary>
/// Projectile is spawned and launched from an Actor.
/// </summary>
public abstract class Projectile : MonoBehaviour
{
	/// <summary>
	/// Invoked from Hit with this projectile and the object hit, before the hit FX is spawned and
	/// before End runs.
	/// </summary>
	public delegate void HitDelegate(Projectile proj, GameObject go);

	/// <summary>
	/// Reset to null on every OnSpawn.
	/// </summary>
	public delegate void TimeoutDelegate();

	/// <summary>
	/// Invoked from RemoveFromScene just before the despawn, on both the trail-fade path and the
	/// stuck-in path.
	/// </summary>
	public delegate void FinishedDelegate(Projectile proj);

	/// <summary>
	/// Awake copies the entries that have an fx into a dictionary keyed by type, and Dictionary.Add
	/// throws if a type repeats. Hit plays the fx when the hit object's AudioController reports the
	/// same type.
	/// </summary>
	[Serializable]
	public class AudioData
	{
		public AudioManager.AudioType type;

		public FX fx;
	}

	/// <summary>
	/// Holds each trail's configured time, captured in Start, so OnSpawn can restore it after
	/// RemoveAfterTrailsFinish has scaled it down.
	/// </summary>
	private struct TrailInfo
	{
		public float time;
	}

	/// <summary>
	/// Speed of your Projectile.
	/// </summary>
	[Tooltip("Projectile speed")]
	public float speed = 15f;

	/// <summary>
	/// How long to keep your object alive.
	/// </summary>
	[Tooltip("Duration (in seconds) of the projectile")]
	public float lifeTime = 3f;

	/// <summary>
	/// When lifeTime runs out, the projectile calls ReturnToCaster each frame and flies back to the
	/// origin's body marker instead of calling End.
	/// </summary>
	[Header("Radius")]
	[Tooltip("If this projectile should return to caster after finish")]
	public bool returnToCaster;

	/// <summary>
	/// While returning, selects returnToCasterSpeed instead of speed.
	/// </summary>
	public bool useReturnToCasterSpeed;

	/// <summary>
	/// Hovers for stayTime seconds at the end of its lifetime before returning. Spherical hits are
	/// still processed during the hover.
	/// </summary>
	[ShowWhen("returnToCaster")]
	public bool stayAWhileBeforeReturn;

	[ShowWhen("returnToCaster")]
	public Actor.BodyMarker returnToCasterMarker = Actor.BodyMarker.BodyCenter;

	/// <summary>
	/// Read only on the spherical path, that is, with no SphereCollider and hitOnlyOnEnd off.
	/// </summary>
	[ShowWhen("returnToCaster")]
	public bool hitWhileReturning = true;

	[ShowWhen("useReturnToCasterSpeed")]
	public float returnToCasterSpeed = 5f;

	[ShowWhen("stayAWhileBeforeReturn")]
	public float stayTime = 0.5f;

	/// <summary>
	/// Awake overwrites this with the SphereCollider radius when a collider exists. Otherwise it
	/// seeds the radius used by the spherical checks.
	/// </summary>
	public float hitRadius = 1f;

	/// <summary>
	/// Radius increase of the attached sphere collider
	/// </summary>
	[Tooltip("Radius increase of the attached sphere collider")]
	public float increaseRadius;

	/// <summary>
	/// Cuts out the middle of the hit zone. With hit radius 5, innerRadius 2 and a target radius of
	/// 0.5, only centre distances between 3.5 and 5.5 count as hits.
	/// </summary>
	public float innerRadius;

	/// <summary>
	/// Awake allocates ignoreObjects for this, and Hit adds each object it hits so later hits on
	/// that object are skipped. The list is cleared on spawn and when the return trip starts.
	/// </summary>
	[Header("Interactions")]
	[Tooltip("Add all hit targets to the ignore list")]
	public bool hitOnlyOnce;

	/// <summary>
	/// Runs the spherical check only inside End, not every frame. Trigger callbacks are not
	/// affected.
	/// </summary>
	[Tooltip("Only check hits when exploding/ending")]
	public bool hitOnlyOnEnd;

	/// <summary>
	/// Continue after hitting an object
	/// </summary>
	[Tooltip("If this projectile should continue after first target hit")]
	public bool passthrough;

	[Tooltip("If this projectile should continue after first environment hit")]
	public bool passthroughTerrain;

	/// <summary>
	/// Zero routes collider hits through OnTriggerEnter, while any other value routes them through
	/// OnTriggerStay with an angle check. CheckAngle treats values whose integer part is a multiple
	/// of 360 as no limit.
	/// </summary>
	[Tooltip("Cone in front of the projectile and target")]
	public float angleBetween;

	[Tooltip("Chance that projectile bounces away after unsuccessful hit / hit hard surface.")]
	[Range(0, 100)]
	public int bounceChance;

	[Tooltip("Whether this projectile is blockable by Enemy/Player block state.")]
	public bool blockable = true;

	/// <summary>
	/// Launch replaces targetMask with Game.Instance.terrainMask.
	/// </summary>
	[Tooltip("Projectile will collide only with layers defined in Terrain mask in Game prefab. Overwrites shooter attack mask.")]
	public bool hitOnlyTerrain;

	[BitMask(typeof(Platforms))]
	public Platforms collisionPlatforms;

    // Switch projectile when switching worlds
    public WorldType switcherType = WorldType.BOTH;

	/// <summary>
	/// Directional Movement?
	/// </summary>
	public bool flying = true;

	[HideInInspector]
	public Dictionary<string, object> userData;

	[HideInInspector]
	public HitDelegate hitDelegate;

	[HideInInspector]
	public TimeoutDelegate timeoutDelegate;

	[HideInInspector]
	public FinishedDelegate finishedDelegate;

	/// <summary>
	/// Should we apply potential physics?
	/// </summary>
	[Header("End Physics")]
	[Tooltip("Apply physics on end. This does not control whether the projectile is (spherical) distance-based or physics-based.")]
	public bool usePhysics;

	/// <summary>
	/// Amount of explosion force
	/// </summary>
	[Tooltip("Physical force to apply")]
	[ShowWhen("usePhysics")]
	public float explosionForce;

	/// <summary>
	/// Minimum radius of explosions, will be ran over by Projectile.increaseRaisus if applicable.
	/// </summary>
	[Tooltip("Minimum radius of explosions, will use the max increase radius if applicable.")]
	[ShowWhen("usePhysics")]
	public float explosionRadius;

	/// <summary>
	/// Passed directly to AddExplosionForce.
	/// </summary>
	[ShowWhen("usePhysics")]
	public float upwardsModifier;

	[Header("FXs")]
	[Tooltip("FX worn by the projectile")]
	public FX onStart;

	[Tooltip("FX after a hit")]
	public FX onHit;

	/// <summary>
	/// Should the projectile stuck in target.
	/// </summary>
	[Header("Stuck In")]
	public bool stuckIn;

	/// <summary>
	/// End compares the layer of the last hit transform against this mask.
	/// </summary>
	[ShowWhen("stuckIn")]
	public LayerMask stuckInLayers;

	/// <summary>
	/// Seconds the projectile stays parented to its target before RemoveFromScene is invoked.
	/// </summary>
	[ShowWhen("stuckIn")]
	public float stuckInTime = 1f;

	public AudioData[] audioSettings;

	/// <summary>
	/// With hitOnlyTarget set, only this transform can be hit. Reflect replaces it.
	/// </summary>
	[HideInInspector]
	public Transform target;

	/// <summary>
	/// Restored on disable from the value snapshotted in OnEnable, which undoes the overrides made
	/// by Reflect, Bounce and hitOnlyTerrain.
	/// </summary>
	[HideInInspector]
	public LayerMask targetMask = (LayerMask)0;

	/// <summary>
	/// Bounce sets this on the projectile it spawns, 100 units along the bounce direction.
	/// </summary>
	[HideInInspector]
	public Vector3 targetPosition;

	[HideInInspector]
	public Vector3 launchDirection;

	/// <summary>
	/// These are destroyed, not despawned, in RemoveFromScene.
	/// </summary>
	[HideInInspector]
	public List<FX> bonusFXs = new List<FX>();

	[HideInInspector]
	public int projectileIndex = -1;

	[HideInInspector]
	public int projectilesCount = -1;

	[HideInInspector]
	public HashSet<GameObject> ignoreObjects;

	[HideInInspector]
	public bool hitOnlyTarget;

	/// <summary>
	/// Seconds since launch. It stops while infinite is set, and ReturnToCaster pins it at lifeTime
	/// so Update keeps taking the end-of-life branch.
	/// </summary>
	protected float m_timer;

	protected FX m_startFx;

	/// <summary>
	/// Decides which transform End parents the projectile to when it sticks.
	/// </summary>
	protected Transform m_lastHitTransform;

	/// <summary>
	/// Set by MakeStuckIn. It halts Update and all collision handling, including during the trail
	/// fade-out.
	/// </summary>
	protected bool m_isStuckIn;

	protected Vector3 m_originalScale = Vector3.one;

	protected bool m_originalFlying = true;

	protected float m_originalSpeed;

	protected float m_originalRadius;

	private MeshRenderer[] m_meshes;

	private List<TrailRenderer> m_trails;

	protected Vector3 m_launchPosition;

	/// <summary>
	/// Start point of the capsule sweep in ProcessSphericalCollisions. It is moved to the current
	/// position after each sweep.
	/// </summary>
	protected Vector3 m_previousPosition;

	protected SphereCollider m_sphere;

	private bool m_originalPassthrough;

	private bool m_originalPassthroughTerrain;

	private int m_originalTargetMask;

	private FX m_originalOnHit;

	private FX m_originalOnStart;

	protected Actor m_origin;

	private bool m_returningToCaster;

	private GameObject m_collisionProxy;

	private Dictionary<TrailRenderer, TrailInfo> m_trailInfo;

	/// <summary>
	/// Buffer filled by RPGActor each spherical check. It grows by half when the reported count
	/// exceeds it, for example from 8 to 12.
	/// </summary>
	protected Actor[] m_sphericalTargets = new Actor[8];

	private float m_originalLifetime = 3f;

	/// <summary>
	/// Position before the latest movement step, so velocity is the displacement per frame, not per
	/// second.
	/// </summary>
	private Vector3 m_prevPosition;

	private Dictionary<AudioManager.AudioType, FX> m_audioSettings;

	/// <summary>
	/// Allocated only when usePhysics is set. Each object is pushed at most once per spawn.
	/// </summary>
	protected HashSet<GameObject> m_ignoreObjectsPhysics;

	protected bool m_invisible;

	/// <summary>
	/// Set by Reflect. It suppresses the start FX on relaunch and stops Hit from ending the
	/// projectile.
	/// </summary>
	protected bool m_reflected;

	/// <summary>
	/// Used only when there is no SphereCollider. It grows by increaseRadius per second.
	/// </summary>
	protected float m_currentHitRadius = 1f;

	/// <summary>
	/// Static single-slot buffer shared by all projectiles, so the capsule sweep reports at most
	/// one collider.
	/// </summary>
	protected static Collider[] ColliderHits = new Collider[1];

	protected static RaycastHit RayHit = default(RaycastHit);

	protected float m_stayTimer;

	protected bool m_inStayState;

	/// <summary>
	/// Allows only one hit FX per flight; Hit and End both check it before spawning.
	/// </summary>
	protected FX m_hitFx;

	public float time => m_timer;

	public Vector3 velocity => base.transform.position - m_prevPosition;

	public bool returningToCaster => m_returningToCaster;

	/// <summary>
	/// Freezes the life timer. Launch resets it to false.
	/// </summary>
	public bool infinite { get; set; }

	public float originalSpeed => m_originalSpeed;

	/// <summary>
	/// Called from Update after m_prevPosition is snapshotted, only while flying, not stuck and
	/// before lifeTime elapses.
	/// </summary>
	protected abstract void UpdateMovement();

	public void OnDrawGizmos()
	{
	}

	/// <summary>
	/// Caches meshes and the collider and records the original speed, scale, flying flag and radius
	/// that OnSpawn and ReturnToCaster restore.
	/// </summary>
	public virtual void Awake()
	{
		m_originalSpeed = speed;
		m_meshes = GetComponentsInChildren<MeshRenderer>();
		m_sphere = GetComponent<SphereCollider>();
		if (m_sphere)
		{
			m_originalRadius = m_sphere.radius;
			hitRadius = m_sphere.radius;
		}
		else
		{
			m_originalRadius = hitRadius;
		}
		m_originalScale = base.transform.localScale;
		m_originalFlying = flying;
		m_currentHitRadius = m_originalRadius;
		if (audioSettings.Length > 0)
		{
			m_audioSettings = new Dictionary<AudioManager.AudioType, FX>();
			AudioData[] audioEntries = audioSettings;
			foreach (AudioData audioData in audioEntries)
			{
				if (audioData.fx != null)
				{
					m_audioSettings.Add(audioData.type, audioData.fx);
				}
			}
		}
		if (usePhysics)
		{
			m_ignoreObjectsPhysics = new HashSet<GameObject>();
		}
		if (hitOnlyOnce)
		{
			_AllocateIgnoreObjectsIfNeeded();
		}
	}

	public virtual void Start()
	{
		// Only trails that are enabled in the prefab are tracked. They are turned off on despawn
		// and turned on again shortly after the next launch.
		TrailRenderer[] childTrails = GetComponentsInChildren<TrailRenderer>();
		if (childTrails != null)
		{
			m_trails = new List<TrailRenderer>();
			m_trailInfo = new Dictionary<TrailRenderer, TrailInfo>();
			TrailRenderer[] trails = childTrails;
			foreach (TrailRenderer trailRenderer in trails)
			{
				if (!trailRenderer.enabled)
				{
					continue;
				}
				m_trails.Add(trailRenderer);
				// Without this, Unity could destroy the trail's GameObject once it stops moving,
				// which would break pool reuse.
				trailRenderer.autodestruct = false;
				trailRenderer.motionVectors = false;
				TrailInfo info;
				info.time = trailRenderer.time;
				m_trailInfo.Add(trailRenderer, info);
			}
		}
		Preload();
	}

	/// <summary>
	/// Resets per-flight state so a pooled instance starts clean; callers set delegates after this.
	/// </summary>
	public virtual void OnSpawn()
	{
		m_invisible = false;
		m_isStuckIn = false;
		m_timer = 0f;
		m_lastHitTransform = null;
		m_previousPosition = base.transform.position;
		m_hitFx = null;
		Rigidbody body = GetComponent<Rigidbody>();
		MeshRenderer[] meshes = m_meshes;
		foreach (MeshRenderer meshRenderer in meshes)
		{
			meshRenderer.enabled = true;
		}
		if (body)
		{
			body.isKinematic = false;
			body.velocity = Vector3.zero;
		}
		if (m_sphere)
		{
			// The radius grows in Update, so it is returned to the Awake value here.
			m_sphere.radius = m_originalRadius;
		}
		if (m_trailInfo != null)
		{
			foreach (KeyValuePair<TrailRenderer, TrailInfo> trailEntry in m_trailInfo)
			{
				if (trailEntry.Key != null)
				{
					// Undoes the scaling applied by RemoveAfterTrailsFinish.
					trailEntry.Key.time = trailEntry.Value.time;
				}
			}
		}
		m_currentHitRadius = m_originalRadius;
		base.transform.localScale = m_originalScale;
		flying = m_originalFlying;
		hitDelegate = null;
		finishedDelegate = null;
		timeoutDelegate = null;
		m_returningToCaster = false;
		m_inStayState = false;
		if (ignoreObjects != null)
		{
			ignoreObjects.Clear();
		}
		if (usePhysics)
		{
			m_ignoreObjectsPhysics.Clear();
		}
	}

	/// <summary>
	/// Disabling the trails keeps a reused instance from drawing a streak from its old position.
	/// Update re-enables them after 0.1 seconds of flight.
	/// </summary>
	public virtual void OnDespawn()
	{
		if (m_trails != null)
		{
			foreach (TrailRenderer trail in m_trails)
			{
				if (trail)
				{
					trail.enabled = false;
				}
			}
		}
	}

	public virtual void Update()
	{
		if (m_isStuckIn || !flying)
		{
			return;
		}
		if (m_sphere)
		{
			// Grows the collider when there is one; otherwise grows the spherical radius. With
			// increaseRadius 2, half a second adds 1 unit.
			m_sphere.radius += increaseRadius * Time.deltaTime;
		}
		else
		{
			m_currentHitRadius += increaseRadius * Time.deltaTime;
		}
		if (m_timer >= lifeTime)
		{
			if (returnToCaster)
			{
				// The hover starts once, and only before any return has begun.
				if (stayAWhileBeforeReturn && !m_inStayState && !m_returningToCaster)
				{
					m_inStayState = true;
					m_stayTimer = stayTime;
				}
				if (m_inStayState)
				{
					if (m_stayTimer > 0f)
					{
						m_stayTimer -= Time.deltaTime;
						if (m_stayTimer <= 0f)
						{
							m_inStayState = false;
							m_stayTimer = 0f;
							ReturnToCaster();
						}
					}
					// During the hover the projectile does not move but still checks spherical
					// hits.
					if (!hitOnlyOnEnd && m_sphere == null)
					{
						ProcessSphericalCollisions();
					}
				}
				else
				{
					// Each call moves the projectile one step; End fires once it is within 0.5
					// units of the caster.
					ReturnToCaster();
				}
			}
			else
			{
				End(base.transform.position);
			}
		}
		else
		{
			// The old value detects the single frame on which the timer crosses 0.1. For example,
			// 0.09 plus a deltaTime of 0.02 gives 0.11, so the trails are reset and enabled that
			// frame only.
			float timer = m_timer;
			if (!infinite)
			{
				m_timer += Time.deltaTime;
			}
			if (timer < 0.1f && m_timer >= 0.1f && m_trails != null)
			{
				for (int i = 0; i < m_trails.Count; i++)
				{
					TrailRenderer trail = m_trails[i];
					if (trail)
					{
						// A trail is shown only when the current world matches switcherType, as
						// given by Game.isDreamworld.
						switch (switcherType)
						{
						case WorldType.REALWORLD:
                            if (!Game.isDreamworld)
							{
								trail.Reset();
								trail.enabled = true;
							}
                            break;
						case WorldType.DREAMWORLD:
                            if (Game.isDreamworld)
							{
								trail.Reset();
								trail.enabled = true;
							}
                            break;
						case WorldType.BOTH:
							trail.Reset();
							trail.enabled = true;
							break;
						}
                    }
				}
			}
			m_prevPosition = base.transform.position;
			UpdateMovement();
		}
	}

	/// <summary>
	/// Handles colliders only when angleBetween is zero. An actor collider is resolved to the
	/// actor's root GameObject, and invisibility suppresses actor hits.
	/// </summary>
	public virtual void OnTriggerEnter(Collider collision)
	{
		if (angleBetween == 0f)
		{
			Actor hitActor = collision.GetComponentInParent<Actor>();
			if (hitActor)
			{
				if (m_invisible)
				{
					return;
				}
				// AI-controlled actors count only when summoned. Any other actor is passed on.
				AIController aIController = hitActor as AIController;
				if (aIController)
				{
					if (aIController.isSummoned)
					{
						_CollisionStarted(hitActor.gameObject, hitActor.transform.position);
					}
				}
				else
				{
					_CollisionStarted(hitActor.gameObject, hitActor.transform.position);
				}
			}
			else
			{
				_CollisionStarted(collision.gameObject, collision.transform.position);
			}
		}
	}

	/// <summary>
	/// Runs each physics step while overlapping and angleBetween is non-zero. It filters by mask,
	/// target and angle and then calls Hit directly, skipping the terrain and physics branches of
	/// _CollisionStarted.
	/// </summary>
	public virtual void OnTriggerStay(Collider collision)
	{
		if (m_isStuckIn || angleBetween == 0f)
		{
			return;
		}
		GameObject hitObject = collision.gameObject;
		Actor hitActor = collision.GetComponentInParent<Actor>();
		if (hitActor)
		{
			hitObject = hitActor.gameObject;
			if (m_invisible)
			{
				return;
			}
		}
		if (hitOnlyOnce && ignoreObjects != null && ignoreObjects.Contains(hitObject))
		{
			return;
		}
		// Passes when the layer is in targetMask and either hitOnlyTarget is off or the object is
		// the target.
		if (UnityUtils.IsInLayer(hitObject.layer, targetMask) && (!hitOnlyTarget || !(hitObject.transform != target)))
		{
			if (CheckAngle(hitObject.transform.position))
			{
				Hit(hitObject, hitObject.transform.position);
			}
		}
	}

	/// <summary>
	/// Snapshots the fields that Bounce, Reflect and hitOnlyTerrain overwrite at runtime, so
	/// OnDisable can restore them for the next reuse.
	/// </summary>
	public void OnEnable()
	{
		m_originalPassthrough = passthrough;
		m_originalPassthroughTerrain = passthroughTerrain;
		m_originalTargetMask = targetMask.value;
		m_originalLifetime = lifeTime;
		m_originalOnHit = onHit;
		m_originalOnStart = onStart;
		m_hitFx = null;
	}

	public void OnDisable()
	{
		passthrough = m_originalPassthrough;
		passthroughTerrain = m_originalPassthroughTerrain;
		targetMask = (LayerMask)m_originalTargetMask;
		lifeTime = m_originalLifetime;
		onHit = m_originalOnHit;
		onStart = m_originalOnStart;
	}

	public void Preload()
	{
		LeanPool.Preload(onStart, 6);
		LeanPool.Preload(onHit, 6);
	}

	/// <summary>
	/// m_origin is needed later by ReturnToCaster and Bounce.
	/// </summary>
	public void Launch(Actor origin)
	{
		m_origin = origin;
		m_prevPosition = base.transform.position;
		Launch();
	}

	public virtual void Launch()
	{
		infinite = false;
		m_hitFx = null;
		m_isStuckIn = false;
		// A reflected relaunch spawns no new start FX.
		if (onStart && !m_reflected)
		{
			// Spawned attached so that the effect follows the projectile; it is unparented when it
			// is faded out.
			m_startFx = FX.Spawn(onStart, base.transform, attach: true).GetComponent<FX>();
		}
		m_launchPosition = base.transform.position;
		if (hitOnlyTerrain && Game.Instance)
		{
			targetMask = Game.Instance.terrainMask;
		}
		m_previousPosition = base.transform.position;
		// Paired with Game.RemoveProjectile in End and _RemoveFromScene.
		Game.AddProjectile(this, switcherType);
	}

	public void _AllocateIgnoreObjectsIfNeeded()
	{
		if (ignoreObjects == null)
		{
			ignoreObjects = new HashSet<GameObject>();
		}
	}

	/// <summary>
	/// Finishes the flight at position: it runs the deferred spherical check, plays the hit FX,
	/// detaches the start FX and then either sticks or removes the projectile.
	/// </summary>
	public virtual void End(Vector3 position)
	{
		if (hitOnlyOnEnd && m_sphere == null && !m_isStuckIn)
		{
			ProcessSphericalCollisions();
		}
		// Spawned at the end position with the projectile's rotation, unless Hit already produced
		// one this flight.
		if (onHit && !m_hitFx)
		{
			m_hitFx = FX.Spawn(onHit, position, base.transform.rotation).GetComponent<FX>();
		}
		if (m_startFx)
		{
			m_startFx.type = FX.FXType.DestroyAfterFinished;
			m_startFx.FadeOut();
			// Unparented so the fading effect survives the projectile's despawn or reparenting.
			m_startFx.transform.parent = null;
			m_startFx = null;
		}
		// Sticking needs the stuckIn flag, a recorded hit and that hit's layer in stuckInLayers.
		// Otherwise the projectile goes through the normal hide-and-fade removal.
		if (stuckIn && m_lastHitTransform && UnityUtils.IsInLayer(m_lastHitTransform.gameObject.layer, stuckInLayers))
		{
			base.transform.SetParent(m_lastHitTransform, worldPositionStays: true);
			MakeStuckIn();
			Invoke("RemoveFromScene", stuckInTime);
			// The projectile leaves Game's list at once, although the object stays in the scene
			// until the Invoke fires.
			Game.RemoveProjectile(this);
		}
		else
		{
			_RemoveFromScene();
		}
	}

	/// <summary>
	/// m_invisible makes every collision path ignore actors. The current start FX is faded and
	/// detached, and a fresh one is attached when the projectile becomes visible.
	/// </summary>
	public void MakeVisible(bool value)
	{
		m_invisible = !value;
		if (m_trails != null)
		{
			foreach (TrailRenderer trail in m_trails)
			{
				if (trail)
				{
					trail.enabled = value;
				}
			}
		}
		if (m_meshes != null)
		{
			MeshRenderer[] meshes = m_meshes;
			foreach (MeshRenderer meshRenderer in meshes)
			{
				meshRenderer.enabled = value;
			}
		}
		if (m_startFx)
		{
			m_startFx.type = FX.FXType.DestroyAfterFinished;
			m_startFx.FadeOut();
			m_startFx.transform.parent = null;
		}
		if (value && onStart)
		{
			m_startFx = FX.Spawn(onStart, base.transform, attach: true).GetComponent<FX>();
		}
	}

	/// <summary>
	/// Spawns a copy of prefab heading off in a random deflected direction. The copy passes through
	/// everything, has an empty target mask and no FX, so it is purely visual.
	/// </summary>
	public void Bounce(Projectile prefab, bool endSelf = false)
	{
		if (endSelf)
		{
			End(base.transform.position);
		}
		Vector3 reflectNormal = base.transform.forward;
		// Tilts 35 to 70 degrees about the x axis and turns 20 to 40 degrees about the y axis,
		// with a random sign.
		Quaternion rotation = Quaternion.AngleAxis(UnityEngine.Random.Range(35f, 70f), Vector3.right) * Quaternion.AngleAxis(UnityEngine.Random.Range(20f, 40f) * Mathf.Sign(UnityEngine.Random.value - 0.5f), Vector3.up);
		reflectNormal = rotation * reflectNormal;
		// Crossing with up gives a horizontal normal, so the reflection mirrors forward across a
		// vertical plane.
		reflectNormal = Vector3.Cross(reflectNormal, Vector3.up);
		Vector3 bounceDirection = Vector3.Reflect(base.transform.forward, reflectNormal.normalized);
		Projectile projectile = LeanPool.Spawn(prefab, base.transform.position, Quaternion.LookRotation(bounceDirection));
		projectile.passthrough = true;
		projectile.passthroughTerrain = true;
		projectile.targetMask = (LayerMask)0;
		projectile.onHit = null;
		projectile.onStart = null;
		projectile.targetPosition = base.transform.position + bounceDirection * 100f;
		projectile.launchDirection = base.transform.forward;
		projectile.Launch(m_origin);
	}

	public void AttachBonusFX(FX bonusFX)
	{
		bonusFXs.Add(FX.Spawn(bonusFX, base.transform, attach: true).GetComponent<FX>());
	}

	/// <summary>
	/// Ignored when targetTransform is null. It restarts the timer, adopts the source's attackMask
	/// and relaunches with source as the new origin.
	/// </summary>
	public virtual void Reflect(Actor source, Transform targetTransform)
	{
		if (!(targetTransform == null))
		{
			m_timer = 0f;
			target = targetTransform;
			targetMask = source.attackMask;
			m_reflected = true;
			Launch(source);
		}
	}

	/// <summary>
	/// The first call switches to returning, restores the hit radius and re-arms ignoreObjects.
	/// Every call then moves the projectile one step and turns it toward the caster's marker.
	/// </summary>
	public void ReturnToCaster()
	{
		if (!m_returningToCaster)
		{
			// Pinning the timer keeps Update calling this method every frame.
			m_timer = lifeTime;
			m_returningToCaster = true;
			if (ignoreObjects != null)
			{
				// Clearing the list lets objects hit on the way out be hit again on the way back.
				ignoreObjects.Clear();
			}
			if (m_sphere)
			{
				m_sphere.radius = m_originalRadius;
				hitRadius = m_sphere.radius;
			}
			else
			{
				m_currentHitRadius = m_originalRadius;
			}
		}
		m_prevPosition = base.transform.position;
		Transform bodyMarker = m_origin.GetBodyMarker(returnToCasterMarker);
		Vector3 toCaster = bodyMarker.position - base.transform.position;
		// A squared distance of 0.25 means the projectile is within 0.5 units of the marker.
		if (toCaster.sqrMagnitude < 0.25f)
		{
			End(base.transform.position);
			return;
		}
		if (useReturnToCasterSpeed)
		{
			// The step uses the old forward before the turn below, so each direction change takes
			// effect on the next frame.
			base.transform.position = base.transform.position + base.transform.forward * Time.deltaTime * returnToCasterSpeed;
		}
		else
		{
			base.transform.position = base.transform.position + base.transform.forward * Time.deltaTime * speed;
		}
		toCaster.Normalize();
		base.transform.forward = toCaster;
		if (!hitOnlyOnEnd && m_sphere == null && hitWhileReturning)
		{
			ProcessSphericalCollisions();
		}
	}

	/// <summary>
	/// Compares only the horizontal angle between forward and the direction to the target. With
	/// angleBetween 45, a target 30 degrees off passes and one 60 degrees off fails.
	/// </summary>
	protected bool CheckAngle(Vector3 target)
	{
		// Values under 1 truncate to 0 and also count as no limit.
		if ((int)angleBetween % 360 == 0)
		{
			return true;
		}
		Vector3 from = target - base.transform.position;
		Vector3 forward = base.transform.forward;
		from.y = 0f;
		forward.y = 0f;
		float angle = Vector3.Angle(from, forward);
		if (angle % 360f < angleBetween)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// Hides the meshes at once. With trails, it freezes the projectile through MakeStuckIn and
	/// despawns after they fade; otherwise it despawns immediately.
	/// </summary>
	protected void _RemoveFromScene()
	{
		MeshRenderer[] meshes = m_meshes;
		foreach (MeshRenderer meshRenderer in meshes)
		{
			meshRenderer.enabled = false;
		}
		if (m_trails != null && m_trails.Count > 0)
		{
			MakeStuckIn();
			StartCoroutine(RemoveAfterTrailsFinish());
		}
		else
		{
			RemoveFromScene();
		}
		Game.RemoveProjectile(this);
	}

	/// <summary>
	/// Checks in order: terrain (ground mask or collider layers) unless passthroughTerrain, then
	/// targetMask with the hitOnlyTarget filter, then a one-time physics push. With
	/// passthroughTerrain set, terrain falls through to the later checks.
	/// </summary>
	protected void _CollisionStarted(GameObject go, Vector3 position)
	{
		if (m_isStuckIn)
		{
			return;
		}
		if (!passthroughTerrain && UnityUtils.IsInLayer(go.layer, (LayerMask)((int)Game.Instance.groundMask | Game.ColliderLayers)))
		{
			Hit(go, position);
		}
		else if (UnityUtils.IsInLayer(go.layer, targetMask))
		{
            if (hitOnlyTarget && go.transform != target) {
                return;
            }

            Vector3 toTarget = go.transform.position - base.transform.position;
			Vector3 forward = base.transform.forward;
			toTarget.y = 0f;
			forward.y = 0f;
			Hit(go, position);
		}
		else if (usePhysics && !m_ignoreObjectsPhysics.Contains(go))
		{
			ApplyPhysics(go);
		}
	}

	/// <summary>
	/// Returns early when not flying or when the object is in ignoreObjects.
	/// </summary>
	protected virtual void Hit(GameObject go, Vector3 position)
	{
		if (!flying)
		{
			return;
		}
		if (ignoreObjects != null)
		{
			if (ignoreObjects.Contains(go))
			{
				return;
			}
			if (hitOnlyOnce)
			{
				ignoreObjects.Add(go);
			}
		}
		if (usePhysics)
		{
			ApplyPhysics(go);
		}
		m_lastHitTransform = go.transform;
		// Cleared before the delegate runs, so the check below sees only a Reflect performed
		// inside hitDelegate.
		m_reflected = false;
		if (hitDelegate != null)
		{
			hitDelegate(this, go);
		}
		if (onHit && !m_hitFx)
		{
			// Not attached, so the effect stays where the hit happened.
			m_hitFx = FX.Spawn(onHit, base.transform, attach: false).GetComponent<FX>();
		}
		if (m_reflected || passthrough)
		{
			return;
		}
		End(position);
		// Runs after End. An OnHitScript on the hit object takes precedence over the audio FX
		// lookup.
		OnHitScript onHitScript = go.GetComponentInParent<OnHitScript>();
		if (onHitScript != null)
		{
			onHitScript.OnHit(base.transform);
		}
		else if (m_audioSettings != null)
		{
			AudioController audioController = go.GetComponentInParent<AudioController>();
			if (audioController && m_audioSettings.ContainsKey(audioController.type))
			{
				FX.Spawn(m_audioSettings[audioController.type], base.transform, attach: false);
			}
		}
	}

	/// <summary>
	/// Final step of every removal: notifies finishedDelegate, destroys the bonus FX and returns
	/// the instance to the pool.
	/// </summary>
	protected virtual void RemoveFromScene()
	{
		if (finishedDelegate != null)
		{
			finishedDelegate(this);
		}
		for (int i = 0; i < bonusFXs.Count; i++)
		{
			if (bonusFXs[i])
			{
				UnityEngine.Object.Destroy(bonusFXs[i].gameObject);
			}
		}
		bonusFXs.Clear();
		m_reflected = false;
		LeanPool.Despawn(this, 0f);
	}

	/// <summary>
	/// Without a SphereCollider, tests every targetable living actor's inner sphere, then its extra
	/// culling spheres. With passthrough, each colliding actor is hit. Otherwise only the nearest
	/// one is hit, measured by squared distance.
	/// </summary>
	protected void ProcessSphericalCollisions()
	{
		if (m_invisible)
		{
			return;
		}
		int numTargets = 0;
		int targetableArrayBasedOnAttackMask = RPGActor.GetTargetableArrayBasedOnAttackMask(targetMask, ref m_sphericalTargets, out numTargets);
		Actor actor = null;
		float nearestDistanceSq = float.MaxValue;
		for (int i = 0; i < targetableArrayBasedOnAttackMask; i++)
		{
			Actor candidate = m_sphericalTargets[i];
			Vector3 hitPoint = candidate.GetHitPoint(base.transform);
			bool collided = false;
			float distanceSq;
			if (_CheckCollision(hitPoint, candidate.GetInnerSphere(), out distanceSq))
			{
				collided = true;
			}
			else
			{
				List<CullingSphere> extraTargettables = candidate.GetExtraTargettables();
				for (int j = 0; j < extraTargettables.Count; j++)
				{
					CullingSphere cullingSphere = extraTargettables[j];
					if (cullingSphere && _CheckCollision(cullingSphere.transform.position, cullingSphere.radius, out distanceSq))
					{
						collided = true;
						break;
					}
				}
			}
			if (collided)
			{
				if (passthrough && !candidate.isDead)
				{
					_CollisionStarted(candidate.gameObject, hitPoint);
				}
				else if (distanceSq < nearestDistanceSq && !candidate.isDead)
				{
					actor = candidate;
					nearestDistanceSq = distanceSq;
				}
			}
		}
		if (!passthrough && actor)
		{
			_CollisionStarted(actor.gameObject, actor.transform.position);
		}
		if (!actor)
		{
			// Runs whenever no single nearest actor was picked, including every passthrough frame.
			// It sweeps a capsule of half the hit radius from the previous to the current
			// position.
			if (Physics.OverlapCapsuleNonAlloc(base.transform.position, m_previousPosition, m_currentHitRadius * 0.5f, ColliderHits, Game.ColliderLayers) > 0)
			{
				_CollisionStarted(ColliderHits[0].gameObject, ColliderHits[0].transform.position);
			}
			m_previousPosition = base.transform.position;
		}
		else
		{
			m_previousPosition = base.transform.position;
		}
		if (numTargets > m_sphericalTargets.Length)
		{
			m_sphericalTargets = new Actor[m_sphericalTargets.Length + m_sphericalTargets.Length / 2];
		}
	}

	/// <summary>
	/// The radii add: with hit radius 1 and target radius 0.5 the limit is 2.25 squared, so a
	/// target 1.4 units away (1.96 squared) passes if the inner-ring and angle checks also pass.
	/// </summary>
	protected bool _CheckCollision(Vector3 root, float radius, out float distanceSq)
	{
		Vector3 offset = root - base.transform.position;
		distanceSq = offset.sqrMagnitude;
		float maxDistanceSq = m_currentHitRadius + radius;
		maxDistanceSq *= maxDistanceSq;
		if (distanceSq > maxDistanceSq)
		{
			return false;
		}
		if (innerRadius > 0f)
		{
			float minDistanceSq = Mathf.Max(m_currentHitRadius - innerRadius + radius, 0f);
			minDistanceSq *= minDistanceSq;
			if (distanceSq < minDistanceSq)
			{
				return false;
			}
		}
		if (!CheckAngle(root))
		{
			return false;
		}
		return true;
	}

	protected void ApplyPhysics(GameObject go)
	{
		// Recorded before the layer check, so objects outside explosionMask are not tested again
		// this flight.
		m_ignoreObjectsPhysics.Add(go);
		if (UnityUtils.IsInLayer(go.layer, Game.Instance.explosionMask))
		{
			PushBody(go.GetComponent<Rigidbody>());
			WreckSpawner wreckSpawner = go.GetComponent<WreckSpawner>();
			if (wreckSpawner)
			{
				foreach (Wreck wreck in wreckSpawner.wrecks)
				{
					PushBody(wreck.gameObject.GetComponent<Rigidbody>());
				}
			}
		}
	}

	private void PushBody(Rigidbody rb)
	{
		if (!(rb == null))
		{
			float sphereRadius = (!(m_sphere != null)) ? 0f : GetComponent<SphereCollider>().radius;
			// With explosionRadius 2, a sphere radius of 0.5, increaseRadius 1 and lifeTime 3, the
			// radius is max(2, 3.5), which is 3.5.
			float radius = Mathf.Max(explosionRadius, sphereRadius + increaseRadius * lifeTime);
			rb.AddExplosionForce(explosionForce, base.transform.position, radius, upwardsModifier, ForceMode.Impulse);
		}
	}

	/// <summary>
	/// Waits for the longest enabled trail's time while shrinking every tracked trail by the
	/// fraction of time left. Halfway through a 1-second wait, each trail is at half its stored
	/// time. With no enabled trails, it removes the projectile before the first yield.
	/// </summary>
	private IEnumerator RemoveAfterTrailsFinish()
	{
		float waitTime = 0f;
		foreach (TrailRenderer trail in m_trails)
		{
			if (trail && trail.enabled)
			{
				waitTime = Mathf.Max(trail.time, waitTime);
			}
		}
		float origWaitTime = waitTime;
		while (waitTime > 0f)
		{
			float waitFactor = waitTime / origWaitTime;
			waitTime -= Time.deltaTime;
			if (m_trailInfo != null)
			{
				foreach (KeyValuePair<TrailRenderer, TrailInfo> trailEntry in m_trailInfo)
				{
					if (trailEntry.Key != null)
					{
						trailEntry.Key.time = trailEntry.Value.time * waitFactor;
					}
				}
			}
			yield return null;
		}
		RemoveFromScene();
	}

	/// <summary>
	/// A kinematic body stops physics from moving the projectile while it is parented or fading.
	/// </summary>
	private void MakeStuckIn()
	{
		m_isStuckIn = true;
		Rigidbody body = GetComponent<Rigidbody>();
		if (body)
		{
			body.isKinematic = true;
		}
	}


}
