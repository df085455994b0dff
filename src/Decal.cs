/*
 * Drives a pooled, timed decal. Each instance registers with UpdateManager and DeferredDecalSystem
 * when enabled, and its Tick advances a timer that sets the color alpha for delay, fade-in and
 * fade-out and despawns the object once the duration expires. OnSpawn rerolls the random timings
 * and applies random position, rotation, scale and tile. OnDisable restores the local pose
 * captured in OnEnable, so a reused instance starts from the same place. Bounds are the
 * world-space box around the unit cube under the transform; they are cached, rebuilt when the
 * position changes, and used for frustum tests.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Decal : MonoBehaviour, IUpdateable
{
	//
	// Enums
	//
	public enum Kind
	{
		DiffuseOnly,
		NormalsOnly,
		NormalsDiffuse_Deprecated,
		DiffuseSpecularNormal,
		SpecularNormal_Deprecated,
		EmissionOnly
	}

	//
	// Inspector
	//
	// Decal kind
	public Kind m_Kind;
	
	// Decal material
	public Material m_Material;
	
	// How long this decal will stay in scene?
	[Tooltip("Decal duration (only works if not infinite duration)")]
	public RandomFloat duration = new RandomFloat(5f, 5f);
	
	// When checked, decal will never fade out?
	[Tooltip("When checked, decal will never fade out")]
	public bool infiniteDuration;
	
	// If more than 0, decal will fade out after some time
	[Tooltip("How much time to fade out (must be <= duration)")]
	public RandomFloat fadeDuration = new RandomFloat(0f, 0f);
	
	// How much time to fade in
	[Tooltip("How much time to fade in")]
	public RandomFloat fadeInDuration = new RandomFloat(0f, 0f);
	
	// Initial color
	[Tooltip("Decal initial spawn color")]
	public Color initialColor = Color.white;

	// When duration is passed, decal is removed from scene
	[Tooltip("If true, decal will be removed from scene when duration expires")]
	public bool destroyOnFinish = true;
	
	// Optional random translation on spawn
	[Tooltip("Random position adjust on spawn (originalPosition+randomPosition")]
	public Vector3 randomPosition = Vector3.zero;
	
	// If true decal will be randomly rotated at spawn
	[Tooltip("If true, decal will be randomly rotated at spawn")]
	public bool randomRotation;
	
	// If more than 0, scale will be modified
	[Tooltip("Random scale adjust on spawn (originalScale+randomScale)")]
	public float randomScale;

	// Random delay
	[Tooltip("Delay time")]
	public RandomFloat delay = new RandomFloat(0f, 0f);

	// Tile properties
	[Tooltip("Number of tiles in texture")]
	public Vector2 tileCount = new Vector2(1, 1);
	[Tooltip("Tile index")]
	public Vector2 tileIndex = new Vector2(0, 0);
	[Tooltip("Should random tile be chosen after spawn?")]
	public bool randomTile = false;

	// When checked, the pitch and roll rotations will be ignored
	[Tooltip("When checked, the pitch and roll rotations will be ignored")]
	public bool ignorePitchRoll;

	// Angular speed in degrees per second
	public float rotationSpeed;
	
	//
	// FX stuff
	//

	// Number of instances to spawn
	[Tooltip("Number of instances to spawn when under FX")]
	public int fxInstances = 1;

	// Scale animation
	public AnimationCurve scaleCurve = new AnimationCurve();

	//
	// Stuff we don't want to be seen in inspector, but
	// we need access via scripting
	//
	[HideInInspector]
	public bool pooled = true;

	/// <summary>
	/// Current tint. Tick rewrites its alpha every frame from initialColor and the fade factor,
	/// while its RGB stays as set until OnEnable or OnSpawn resets it.
	/// </summary>
	protected Color m_color = Color.white;
	
	/// <summary>
	/// Seconds since enable or spawn with the delay included; Tick subtracts the delay before its
	/// fade and expiry checks.
	/// </summary>
	protected float m_activeTimer = 0;
	
	protected Collider m_collider;
	
	/// <summary>
	/// Cached world-space box; _RecomputeBoundsIfNeeded refreshes it when the position differs from
	/// m_lastPosition.
	/// </summary>
	protected Bounds m_bounds;

	protected Vector3 m_lastPosition;

	/// <summary>
	/// The local pose captured in OnEnable and written back in OnDisable, so random offsets from
	/// OnSpawn don't pile up across pooled reuse; the scale is also the base for scaleCurve.
	/// </summary>
	protected Vector3 m_originalPosition = Vector3.zero;

	protected Quaternion m_originalRotation = Quaternion.identity;

	protected Vector3 m_originalScale = Vector3.one;

	/// <summary>
	/// Inspector value of infiniteDuration saved in Awake. FadeOut and the active setter clear
	/// infiniteDuration, and OnSpawn restores it from here on later spawns.
	/// </summary>
	protected bool m_originalInfiniteDuration;
	
	/// <summary>
	/// Set by FadeOut and consumed on the next Tick.
	/// </summary>
	protected bool m_fadeOutFlag = false;

	
	//
	// Unity
	//
	public void Awake()
	{
		m_originalInfiniteDuration = infiniteDuration;
		
		m_collider = GetComponent<Collider>();
		// With a collider, its bounds seed m_bounds; otherwise the box is built from the
		// transform.
		if(m_collider) {
			m_bounds = m_collider.bounds;
		} else {
			_RecomputeBounds();
		}
	}

	public void OnEnable()
	{
		// Register with update manager
		UpdateManager.Register (this);

		// Captured before Start runs OnSpawn, so the stored pose has no random offsets in it.
		m_originalPosition = transform.localPosition;
		m_originalRotation = transform.localRotation;
		m_originalScale = transform.localScale;
		m_color = initialColor;
		m_activeTimer = 0;
		
		DeferredDecalSystem.instance.AddDecal(this);
	}

	/// <summary>
	/// False until the first Start finishes, so OnSpawn resets the timer and infinite duration only
	/// on later spawns.
	/// </summary>
	private bool startWasCalled { get; set; }

	public void Start()
	{
		OnSpawn();
		startWasCalled = true;
	}

	//
	// API
	//
	public void OnSpawn()
	{
		if (startWasCalled) {
			// reset values
			m_activeTimer = 0;
			// reset infinite duration in case fade out was called
			infiniteDuration = m_originalInfiniteDuration;
		}

		m_color = initialColor;
		// Each RandomFloat is rolled again per spawn; Tick reads the chosen value.
		duration.Randomize();
		fadeDuration.Randomize();
		delay.Randomize();
		fadeInDuration.Randomize();

		// Starts transparent when there is a delay or a fade-in; e.g. a delay of 0.5 with the
		// timer at 0 sets alpha to 0 until Tick raises it.
		if(m_activeTimer < delay.value || m_activeTimer < fadeInDuration.value) {
			m_color.a = 0;
		}

		DeferredDecalSystem.instance.AddDecal(this);

		gameObject.layer = LayerMask.NameToLayer("decal");

		bool hasSpatial = true;
		if (hasSpatial) {
			if (randomRotation) {
				// Integer Random.Range excludes its upper bound, so the yaw is a whole degree from
				// -360 to 359. The whole world rotation is replaced.
				transform.rotation = Quaternion.AngleAxis((float)Random.Range(-360, 360), Vector3.up);
			}
			
			// Each axis is offset uniformly within plus or minus randomPosition, added to the
			// current position.
			transform.position += new Vector3(
				Random.Range(-randomPosition.x, randomPosition.x),
				Random.Range(-randomPosition.y, randomPosition.y),
				Random.Range(-randomPosition.z, randomPosition.z)
			);
			
			// The same amount is added on all three axes; e.g. scale (1,1,1) with randomScale 0.2
			// ends between 0.8 and 1.2 on each axis. A non-empty scaleCurve overwrites this in
			// Tick.
			float randomScaleAmount = Random.Range(-randomScale, randomScale);
			transform.localScale += Vector3.one * randomScaleAmount;
			
			if (randomTile) {
				// The integer range excludes the max, so with tileCount (4,2) x falls in 0..3 and
				// y in 0..1.
				tileIndex = new Vector2(Random.Range(0, (int)tileCount.x), Random.Range(0, (int)tileCount.y));
			}
		}

		if(ignorePitchRoll) {
			ClearPitchRoll();
		}
	}
	
	/// <summary>
	/// Draws the unit cube under the transform, the same volume _RecomputeBounds encloses;
	/// selection raises the fill and wire alpha.
	/// </summary>
	private void DrawGizmo(bool selected)
	{
		Color color = new Color(0f, 0.7f, 1f, 1f);
		color.a = selected ? 0.1f : 0.01f;
		Gizmos.color = color;
			
		Gizmos.matrix = transform.localToWorldMatrix;
		Gizmos.DrawCube(Vector3.zero, Vector3.one);
			
		color.a = selected ? 0.5f : 0.2f;
		Gizmos.color = color;
		Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
	}
	
	public void OnDrawGizmos()
	{
		DrawGizmo(false);
	}

	public void OnDrawGizmosSelected()
	{
		DrawGizmo(true);
	}

	public void Tick()
	{
		// A pending FadeOut moves the timer forward, never back, to duration minus fadeDuration.
		// E.g. duration 5, fade 1 and timer 2 jumps the timer to 4, leaving one second of fade
		// when there is no delay.
		if (m_fadeOutFlag) {
			infiniteDuration = false;
			float fadeOutStartTime = duration.value - fadeDuration.value;
			if (m_activeTimer < fadeOutStartTime) {
				m_activeTimer = fadeOutStartTime;
			}
			m_fadeOutFlag = false;
		}

		m_activeTimer += Time.deltaTime;
		// Time since the delay ended, floored at zero; every fade and expiry check below uses it.
		float currentTime = Mathf.Max(m_activeTimer - delay.value, 0f);

		// Removal doesn't end this Tick; alpha, rotation and scale are still updated afterwards.
		if (!infiniteDuration && (currentTime >= duration.value) && destroyOnFinish) {
			RemoveFromScene();
		}

		float activeFactor = 1f;
		// fade out
		if (!infiniteDuration && currentTime > (duration.value - fadeDuration.value)) {
			// Falls linearly from 1 at duration minus fadeDuration to 0 at duration. E.g. duration
			// 5, fade 2 and currentTime 4 give 1 - (4 - 3) / 2 = 0.5. Fade-out takes priority over
			// fade-in.
			activeFactor = Mathf.Clamp01(1f - ((currentTime - (duration.value - fadeDuration.value)) / fadeDuration.value));
		} 
		// fade in
		else if (fadeInDuration.value > 0f && currentTime < fadeInDuration.value) {
			// E.g. a fade-in of 0.5 at currentTime 0.25 gives 0.5.
			activeFactor = currentTime / fadeInDuration.value;
		}

		// delay factor (only works if fadeInDuration is false)
		if (m_activeTimer > 0.0001f && m_activeTimer < delay.value) {
			activeFactor = 0;
		}
		
		// Alpha is rebuilt from initialColor every frame, so an alpha written through color lasts
		// only until the next Tick.
		m_color.a = initialColor.a * activeFactor;

		if (Mathf.Abs (rotationSpeed) > 0f) {
			// Yaw about world up at rotationSpeed degrees per second, scaled by frame time.
			transform.Rotate (Vector3.up, rotationSpeed * Time.deltaTime, Space.World);

			if (ignorePitchRoll) {
				ClearPitchRoll ();
			}
		}

		if (scaleCurve.length > 0) {
			// Samples the curve at the raw timer with the delay included, and multiplies the scale
			// captured in OnEnable or SaveOriginalScale, replacing any random scale from OnSpawn.
			float scale = scaleCurve.Evaluate (m_activeTimer);
			transform.localScale = m_originalScale * scale;
		}
	}

	public void LateTick()
	{

	}

	protected void RemoveFromScene()
	{
		if (pooled) {
			Lean.LeanPool.Despawn(gameObject);
		} else {
			// Deactivating runs OnDisable, which unregisters the decal and restores its pose.
			gameObject.SetActive(false);
		}
	}

	public Color color 
	{
		get { return m_color; }
		set { m_color = value; }
	}

	public Vector4 tileConfig
	{
		get {
			// Packed as (index.x, index.y, count.x, count.y).
			return new Vector4 (tileIndex.x, tileIndex.y, tileCount.x, tileCount.y);
		}
	}

	public Bounds decalBounds
	{
		get
		{
			_RecomputeBoundsIfNeeded();
			return m_bounds;
		}
	}

	public bool active
	{
		get {
			// Compares the raw timer, delay included, with duration.
			return gameObject.activeSelf && (infiniteDuration || m_activeTimer < duration.value);
		}
		set {
			// Setting false only drops infinite duration, so the normal timer runs out; setting
			// true does nothing.
			if (!value) {
				infiniteDuration = false;
			}
		}
	}

	public void FadeOut()
	{
		// Deferred so that Tick clears infinite duration and jumps the timer together on the next
		// update.
		m_fadeOutFlag = true;
	}

	/// Use with care.
	public void FadeOutInstantly()
	{
		// Jumps the raw timer to duration. Tick removes the decal once the timer minus delay
		// reaches duration, which is the next Tick when there is no delay. infiniteDuration is
		// left as it is.
		m_activeTimer = duration.value;
	}

	/// <summary>
	/// Call after changing the scale from script, so that scaleCurve and OnDisable's restore use
	/// the new base.
	/// </summary>
	public void SaveOriginalScale()
	{
		m_originalScale = transform.localScale;
	}

	public bool IsVisible(ref Plane[] frustum)
	{
		_RecomputeBoundsIfNeeded();
		// Tests the cached box against the given planes, rebuilding the box first if the object
		// moved.
		return GeometryUtility.TestPlanesAABB(frustum, m_bounds);
	}

	private void _RecomputeBoundsIfNeeded()
	{
		bool hasSpatial = false;
		// Static objects keep the box they already have; hasSpatial is fixed to false, so only
		// non-static decals are checked. Only position is compared, so a change of rotation or
		// scale alone leaves the box unchanged.
		if(!gameObject.isStatic || hasSpatial) {
			if(transform.position != m_lastPosition) {
				_RecomputeBounds();
			}
		}
	}

	private void _RecomputeBounds()
	{
		m_lastPosition = transform.position;
		// Starting from a zero-size box at the pivot and enclosing the eight world-space corners
		// of the unit cube gives an axis-aligned box around the rotated, scaled volume.
		m_bounds = new Bounds(transform.position, Vector3.zero);
		
		// w = 1 makes the matrix apply translation as well as rotation and scale.
		Vector3 c1 = transform.localToWorldMatrix * new Vector4(-0.5f, 0.5f, 0.5f, 1f);
		Vector3 c2 = transform.localToWorldMatrix * new Vector4(-0.5f, 0.5f, -0.5f, 1f);
		Vector3 c3 = transform.localToWorldMatrix * new Vector4(0.5f, 0.5f, 0.5f, 1f);
		Vector3 c4 = transform.localToWorldMatrix * new Vector4(0.5f, 0.5f, -0.5f, 1f);
		Vector3 c5 = transform.localToWorldMatrix * new Vector4(-0.5f, -0.5f, 0.5f, 1f);
		Vector3 c6 = transform.localToWorldMatrix * new Vector4(-0.5f, -0.5f, -0.5f, 1f);
		Vector3 c7 = transform.localToWorldMatrix * new Vector4(0.5f, -0.5f, 0.5f, 1f);
		Vector3 c8 = transform.localToWorldMatrix * new Vector4(0.5f, -0.5f, -0.5f, 1f);
		
		m_bounds.Encapsulate(c1);
		m_bounds.Encapsulate(c2);
		m_bounds.Encapsulate(c3);
		m_bounds.Encapsulate(c4);
		m_bounds.Encapsulate(c5);
		m_bounds.Encapsulate(c6);
		m_bounds.Encapsulate(c7);
		m_bounds.Encapsulate(c8);
	}

	public void OnDisable()
	{
		// Unregister from update manager
		UpdateManager.Unregister (this);

		// Restores the pose from OnEnable only while the game singleton exists.
		if(Game.Instance) {
			transform.localPosition = m_originalPosition;
			transform.localRotation = m_originalRotation;
			transform.localScale = m_originalScale;
		}
		
		DeferredDecalSystem.instance.RemoveDecal(this);
	}

	public void OnDestroy()
	{
		DeferredDecalSystem.instance.RemoveDecal(this);
	}

	protected void ClearPitchRoll()
	{
		// Keeps only yaw; e.g. euler angles (10, 45, 5) become (0, 45, 0).
		Vector3 eulers = transform.eulerAngles;
		eulers.x = 0f;
		eulers.z = 0f;
		transform.eulerAngles = eulers;
	}
}
