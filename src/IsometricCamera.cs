/*
 * Positions a Unity camera each frame according to one exclusive mode: following an object or the
 * midpoint of two, riding a Bezier spline with optional keyframed Track, a slow-motion kill cam,
 * pinned to a point, orbiting on a circular rail, a timed transition to a target and back, a
 * dialogue close-up, or one of two mouse-driven debug cameras. Setup methods such as SetFollower,
 * Pin, CircularRail, FollowCurve, KillCam and TransitionTo fill shared fields and then switch the
 * `mode` property, and LateUpdate dispatches on that mode. Most positioning ends in _Move, which
 * records an unshaken destination that UpdateShaking later jitters around. InitAwake must run
 * first because it caches the Camera and the inspector tuning that _ResetToOriginalState copies
 * back. Optional upscaling renders into a texture drawn by a child camera, and Store/Restore
 * snapshot the mode and tuning.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

[AddComponentMenu("LorvoZa/Game/Isometric Camera")]
public class IsometricCamera : MonoBehaviour
{
	/// <summary>
	/// End-of-curve callback; LateUpdate clears it before invoking it, so it fires at most once per
	/// FollowCurve call.
	/// </summary>
	private OnFollowedCurveEnd     m_onEnd;

	/// <summary>
	/// Boss stops player movement, starts its framing instantly, scales offsets by
	/// bossKillCamDistanceFactor and uses other swing angles; only Default plays the slow-motion
	/// sounds.
	/// </summary>
	public enum KillCamMode
	{
		Default,
		Boss,
	};

	public enum CameraMode
	{
		FollowingObject,
		FollowingCurve,
		KillCam,
		Pinned,
		TransitionToObject,
		Dialogue,
		FreeCam,
		FlyCam,
		CircularRail,
	};
	
	/// <summary>
	/// Set by the Shake methods; cleared by UpdateShaking when the timer reaches the duration, and
	/// by _DoKillCam when a kill cam ends.
	/// </summary>
	protected bool             m_shaking          = false;
	protected float            m_shakeTimer       = 0.0f;
	
	/// <summary>
	/// Rotation captured when a shake starts; the last 0.25 s of a shake blends towards it and the
	/// end of the shake snaps back to it.
	/// </summary>
	protected Quaternion       m_shakeOriginalRotation = Quaternion.identity;
	
	protected GameObject       m_follower;				// Game object we're following
	protected GameObject       m_otherFollower;			// Set for couch mode
	/// <summary>
	/// Extra distance added on top of the mode's distance by _Move and _DoFreeCam.
	/// </summary>
	private float              m_computeDistance  = 0.0f;	// Additional distance if target is selected outside frustum, that's where the rendered bounding box is
	/// <summary>
	/// Last unshaken position computed by _Move; UpdateShaking offsets from this rather than from
	/// transform.position, so jitter from one frame does not build on the previous one.
	/// </summary>
	protected Vector3          m_destPosition     = Vector3.zero;

	protected float            m_shakeDuration    = 0.5f;
	protected float            m_shakeStrength    = 1.0f;

	// Original/Default values

	private Plane[]            m_planes;

	/// <summary>
	/// Captured once in InitAwake from the inspector values; _ResetToOriginalState copies them back
	/// after pinned, dialogue or other setups overwrite them.
	/// </summary>
	private float              m_originalSmooth;
	private float              m_originalDistance;
	private float              m_originalPitch;
	private float              m_originalYaw;
	private float              m_originalRotationSpeed;
	/// <summary>
	/// Restored by the mode setter when leaving TransitionToObject, whose handheld effect narrows
	/// the field of view.
	/// </summary>
	private float              m_originalFov;

	/// <summary>
	/// Orientation the follow routines turn towards the yaw/pitch target, limited by rotationSpeed;
	/// the camera is placed along this rotation's forward vector and faces the opposite way.
	/// </summary>
	private Quaternion         m_currentRotation;

	/// <summary>
	/// Multiplies both spline progress and the spline timer.
	/// </summary>
	private float              m_animationSpeed          = 1.0f;
	/// <summary>
	/// Spline parameter per second derived from Track keyframes; only _DoFollowTrack sets it to
	/// non-zero, so the spline position advances only while a Track is attached.
	/// </summary>
	private float              m_currentAnimationSpeed   = 0.0f;
	private BezierSpline       m_followedSpline          = null;
	private GameObject         m_lookedAtObject          = null;
	/// <summary>
	/// Spline parameter, clamped to 0..1 when sampled; AtCurveEnd reports true once it reaches 1.
	/// </summary>
	private float              m_splinePosition          = 0.0f;
	private float              m_splineTimer             = 0.0f;
	/// <summary>
	/// Spline timer value at which the end callback fires; it stays 0 without a Track, so the
	/// callback then fires on the first LateUpdate.
	/// </summary>
	private float              m_splineCallbackTime      = 0.0f;
	private Track              m_followedTrack           = null;
	/// <summary>
	/// Index of the keyframe being approached; -1 when the track has no keyframes.
	/// </summary>
	private int                m_currentTrackKeyframe    = -1;
	/// <summary>
	/// Keyframe already passed; while null, no rotation or speed is taken from the track.
	/// </summary>
	private Track.Keyframe     m_previousKeyframe        = null;

	private Actor              m_killCamTarget           = null;
	private float              m_killCamTimer            = 0.0f;
	private float              m_killCamDuration         = 2.0f;
	/// <summary>
	/// Game time scale at full kill-cam effect; 0.2 means one fifth speed.
	/// </summary>
	private float              m_killCamSlowdown         = 0.2f;

	private IsometricCamera.KillCamMode m_killCamMode    = IsometricCamera.KillCamMode.Default;

	/// <summary>
	/// Camera pose and FOV when the kill cam starts; the final pose is the regular follow pose that
	/// ResetInstantly computes.
	/// </summary>
	private Vector3            m_killCamSrcPos           = Vector3.zero;
	private Quaternion         m_killCamSrcRot           = Quaternion.identity;
	private Vector3            m_killCamFinalPos         = Vector3.zero;
	private Quaternion         m_killCamFinalRot         = Quaternion.identity;
	private float              m_killCamSrcFov           = 55.0f;
	/// <summary>
	/// Two world points the close-up travels between, built from offsets in the follower's local
	/// space.
	/// </summary>
	private Vector3            m_killCamTargetA          = Vector3.zero;
	private Vector3            m_killCamTargetB          = Vector3.zero;

	private Camera             m_camera;
	private AudioListener      m_audioListener;
	private Transform          m_cachedTransform;

	/// <summary>
	/// Anchor for Pinned and centre for CircularRail; _ResetToOriginalState clears it.
	/// </summary>
	protected GameObject       m_pinPoint;
	/// <summary>
	/// How far the view turns towards the follower; the drag factor is how far the pinned target
	/// slides horizontally with the follower. Both are 0 after a reset.
	/// </summary>
	private float              m_pinFollowFactor;
	private float              m_pinDragFactor;

	/// <summary>
	/// Current camera point on the circle around m_pinPoint; its height is the centre's height.
	/// </summary>
	protected Vector3          m_circularRail;
	
	protected Vector3          m_transitionSource;
	protected GameObject       m_transitionTarget;
	/// <summary>
	/// Runs through three back-to-back phases: incoming (m_transitionDuration), watch
	/// (m_transitionWatchDuration) and return (m_transitionReturnDuration).
	/// </summary>
	protected float            m_transitionTimer             = 0.0f; 
	protected float            m_transitionDuration          = 1.0f;
	protected float            m_transitionReturnDuration    = 1.0f;
	protected float            m_transitionWatchDuration     = 0.5f;
	protected float            m_transitionSmooth            = 3.0f;
	/// <summary>
	/// Used only when a transition starts from Pinned: distance blends from the pinned camera's
	/// actual distance to the original distance.
	/// </summary>
	protected float            m_transitionSrcDistance       = 0;
	protected float            m_transitionDstDistance;
	protected IsometricCamera.TransitionFlags _transitionFlags     = TransitionFlags.HandyCamEffect;
	protected bool             m_transitionBlendDistance;
	protected TransitionMode   m_transitionMode               = TransitionMode.Default;
	/// <summary>
	/// FadedJump step counter, 0 to 5, advanced once per fade or cut.
	/// </summary>
	protected int              m_transitionStage             = 0;
	protected bool             m_skippable                   = true;

	/// <summary>
	/// SmoothDamp velocity shared by every _Move call, so switching modes keeps the current motion.
	/// </summary>
	protected Vector3 m_moveSmoothVelocity                   = Vector3.zero;

	protected CameraMode       m_mode;
	/// <summary>
	/// Frames at 60 fps; _Move multiplies by 1/60 to get seconds, so 0.05 becomes a SmoothDamp time
	/// of about 0.00083 s.
	/// </summary>
	[RangeAttribute(0, 100)]
	[TooltipAttribute( "Smoothing - the lower value, the faster will camera follow. 0 means no smooth." )]
	public float smoothTime = 0.05f;
	/// <summary>
	/// Length of the offset from target to camera along the backward vector.
	/// </summary>
	[RangeAttribute(1, 40)]
	[TooltipAttribute( "Distance from target" )]
	public float distance = 10.0f;
	[RangeAttribute(-180, 180)]
	[TooltipAttribute( "Vertical elevation" )]
	public float pitch = -60.0f;
	[RangeAttribute(-180, 180)]
	[TooltipAttribute( "Horizontal rotation" )]
	public float yaw = 45.0f;
	[RangeAttribute(-10, 10)]
	[TooltipAttribute( "Look Y adjust" )]
	public float lookOffset = 1.0f;
	/// <summary>
	/// Multiplied by Time.deltaTime, so it acts per second: degrees in the quaternion-based follow
	/// modes, radians in the pinned and rail modes that use Vector3.RotateTowards.
	/// </summary>
	[TooltipAttribute( "Degrees per frame" )]
	public float              rotationSpeed          = 1.0f;
	[HideInInspector]
	public float              bossKillCamDistanceFactor = 1.5f;

	[HeaderAttribute( "Standalone" )]
	public static string      renderTexturePath = "platform/standalone/main_screen";
	/// <summary>
	/// Handed to the upscaler component on the child camera as its screen material.
	/// </summary>
	public static Material    renderScreenMaterial;
	/// <summary>
	/// Debug offsets: free cam adds them to yaw, pitch, distance and height; fly cam uses yaw and
	/// pitch as absolute angles.
	/// </summary>
	protected float           m_freeCamYaw;
	protected float           m_freeCamPitch;
	protected float           m_freeCamZoom;
	protected float           m_freeCamHeight;
	protected float           m_freeCamSensitivity = 1.0f;

	/// <summary>
	/// InitStart follows the player only while this is true; Restore clears it so the restored
	/// state is not replaced.
	/// </summary>
	protected bool            m_initialFollowPlayer = true;

	/// <summary>
	/// Restore snaps to the follower only after InitStart has finished.
	/// </summary>
	private bool              m_startCalled = false;
	private bool              m_skipped = false;
	/// <summary>
	/// Make InitAwake and InitStart run once, so other objects may call them earlier than Unity's
	/// Awake/Start without repeating the work.
	/// </summary>
	private bool              m_initializedAwake;
	private bool              m_initializedStart;
	private RenderTexture     m_upscaling_renderTexture;
	private Camera            m_upscaling_camera;
	
	/// <summary>
	/// Serializable snapshot; the follower is stored only as the "player" marker and the pin point
	/// only as a Helper name, so other objects are not recoverable.
	/// </summary>
	[System.Serializable]
	public class Storage
	{
		public IsometricCamera.CameraMode mode;
		public string follower;
		public float smoothTime;
		public float distance;
		public float pitch;
		public float rotationSpeed;
		public float pinFollowFactor;
		public float pinDragFactor;
		public string pinPoint;
	}
	
	public float computeDistance
	{
		get { return m_computeDistance; }
		set { m_computeDistance = value; }
	}
	
	/// <summary>
	/// Returns the track-derived speed, not the m_animationSpeed multiplier.
	/// </summary>
	public float animationSpeed
	{
		get { return m_currentAnimationSpeed; }
	}
	
	public float originalSmoothTime
	{
		get { return m_originalSmooth; }
	}
	
	public bool isCutsceneMode
	{
		get { return mode == CameraMode.FollowingCurve || mode == CameraMode.TransitionToObject; }
	}
	
	/// <summary>
	/// Point the transition is focused on this frame; a new transition started mid-transition
	/// begins from it.
	/// </summary>
	public Vector3 currentTransitionTarget
	{
		get ; private set ;
	}
	
	/// <summary>
	/// Only acts on a real change. Leaving TransitionToObject restores the original FOV.
	/// CameraManager.Instance is dereferenced without a null check, so it must exist whenever the
	/// mode changes from anything but Pinned.
	/// </summary>
	public IsometricCamera.CameraMode mode
	{
		get
		{
			return m_mode;
		}
		set
		{
			if (m_mode != value)
			{
				if (m_mode == CameraMode.TransitionToObject)
				{
					m_camera.fieldOfView = m_originalFov;
				}
				if (mode != CameraMode.Pinned)
				{
					CameraManager.Instance.ResetPinned();
				}
				m_mode = value;
			}
		}
	}
	
	/// <summary>
	/// UpdateShaking does nothing while this is true.
	/// </summary>
	public bool isDebugMode
	{
		get
		{
			return m_mode == CameraMode.FlyCam || m_mode == CameraMode.FreeCam;
		}
	}

	/// <summary>
	/// Bit values tested with masks: HandyCamEffect enables FOV narrowing and jitter, FollowPlayer
	/// makes the return phase aim at the player, and NoLetterBoxes skips cutscene and film mode.
	/// </summary>
	public enum TransitionFlags
	{
		None           = 0,
		HandyCamEffect = 2,
		FollowPlayer   = 4,
		NoLetterBoxes  = 8,

		Default = HandyCamEffect,
	}
	
	/// <summary>
	/// Default glides the camera; FadedJump fades to black and cuts.
	/// </summary>
	public enum TransitionMode
	{
		Default    = 0,
		FadedJump  = 1,
	}
	
	/// <summary>
	/// Receives true when the curve ended through SkipCutscene.
	/// </summary>
	public delegate void OnFollowedCurveEnd(bool skipped);
		
	private void Awake()
	{
		InitAwake();
	}

	// It is necessary to call whole initialization of global game objects in both Awake/Start phases because of
	// CompleteScriptInit() / SetupScene() evaluation order.
	protected void Start()
	{
		// UpdateScaledResolution needs the camera cached by InitAwake and the video options
		// available by Start.
		InitStart();
		UpdateScaledResolution();
	}

	/// <summary>
	/// Only the render texture is destroyed here; the upscaling camera is a child object and goes
	/// with this GameObject.
	/// </summary>
	private void OnDestroy()
	{
		if (m_upscaling_renderTexture != null)
		{
			GameObject.Destroy(m_upscaling_renderTexture);
			m_upscaling_renderTexture = null;
		}
	}

	/// <summary>
	/// The first call wins; later calls return at once.
	/// </summary>
	public void InitAwake()
	{
		if (m_initializedAwake)
		{
			return;
		}
		m_initializedAwake = true;
		
		m_camera = GetComponent<Camera>();
		m_audioListener  = GetComponent<AudioListener>();
		m_cachedTransform = transform;
		
		// Save default values
		m_originalSmooth = smoothTime;
		m_originalDistance = distance;
		m_originalPitch = pitch;
		m_originalYaw = yaw;
		m_originalRotationSpeed = rotationSpeed;
		
		if (m_camera == null)
		{
			m_camera = GetComponent<Camera>();
		}
		if (m_camera != null)
		{
			m_originalFov = m_camera.fieldOfView;
		}
		
		// Frustum planes exist from the start, so TestAABB and TestSphere work before the first
		// FixedUpdate.
		UpdateFrustumPlanes();
	}

	/// <summary>
	/// When VideoOptions exists, the main camera renders into a half-float linear texture at the
	/// scaled resolution, and a child camera shows it through the upscaler component. Safe to call
	/// again after a resolution change: the texture is rebuilt and the child camera reused. The
	/// cast truncates fractional sizes.
	/// </summary>
	public void UpdateScaledResolution()
	{
		if (VideoOptions.Instance)
		{
			int w = (int)VideoOptions.Instance.scaledResolution.x;
			int h = (int)VideoOptions.Instance.scaledResolution.y;
			if (m_upscaling_renderTexture == null)
			{
				// 32-bit depth buffer, matching the recreated texture below.
				m_upscaling_renderTexture = new RenderTexture(w, h, 32, RenderTextureFormat.ARGBHalf, RenderTextureReadWrite.Linear);
			}
			else
			{
				m_upscaling_renderTexture.Release();
				m_upscaling_renderTexture = new RenderTexture(w, h, 32, RenderTextureFormat.ARGBHalf, RenderTextureReadWrite.Linear);
			}
			
			Debug.LogError("rozlisenie je nastavene: " + w + " " + h);

			// Allocated before it is assigned as the target, so the camera never renders into an
			// unallocated texture.
			m_upscaling_renderTexture.Create();
			m_camera.targetTexture = m_upscaling_renderTexture;

			if (m_upscaling_camera == null)
			{
				GameObject cam = new GameObject("upscaling_camera");
				cam.transform.SetParent(transform, false);
				m_upscaling_camera = cam.AddComponent<Camera>();

				// A culling mask of 0 renders no scene objects and nothing is cleared, so this
				// camera's output comes only from the upscaler component.
				m_upscaling_camera.cullingMask = 0;
				m_upscaling_camera.clearFlags = CameraClearFlags.Nothing;
				m_upscaling_camera.orthographic = true;
				m_upscaling_camera.renderingPath = RenderingPath.Forward;
				m_upscaling_camera.useOcclusionCulling = false;
			}

			// Reused if present, so repeated calls do not stack components.
			var upscalerScript = m_upscaling_camera.gameObject.GetComponent<XboxOneMainCamera>();
			if (upscalerScript == null)
			{
				 upscalerScript = m_upscaling_camera.gameObject.AddComponent<XboxOneMainCamera>();
			}

			// Rebound every call because the texture object may have just been replaced.
			upscalerScript.screenTexture = m_upscaling_renderTexture;
			upscalerScript.screenMaterial = renderScreenMaterial;
		}
	}

	public void InitStart()
	{
		if (m_initializedStart)
		{
			return;
		}
		m_initializedStart = true;
		
		m_skipped = false;
		// remove tesselation layer from culling mask (could require deferred lighting active to function)
		m_camera.cullingMask &= ~(1 << LayerMask.NameToLayer("tesselation"));
		
		if (Game.player && m_initialFollowPlayer)
		{
			// Follows the player when there is no CameraManager or it is not pinned.
			if ((CameraManager.Instance && !CameraManager.Instance.isPinned) || CameraManager.Instance == null)
			{
				FollowPlayer();
			}
		}
		
		// init desired rotation to current rotation
		m_currentRotation = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
		
		if (m_follower)
		{
			// Smooth 0 snaps the camera straight to the follower.
			_DoFollowObject(0.0f);
		}

		if (!PlatformSettings.HighQualityCameraEffects)
		{
            // reduce particles
            ParticleSystem[] all = GetComponentsInChildren<ParticleSystem>();
            if (all != null)
            {
                foreach (var i in all)
                {
                    // ziadne normalne efekty by striktne nemali mat menej ako 50 particulov
                    if (i.maxParticles >= 50)
                    {
                        // Caps child particle systems to a tenth but never below 50: 1000 becomes
                        // 100, 300 becomes 50, and systems under 50 are left alone.
                        i.maxParticles = Mathf.Max(50, (i.maxParticles / 10));
                    }
                }
            }
		}

		m_startCalled = true;
	}
	
	/// <summary>
	/// No-op when the component is absent; _DestroyFX below behaves the same.
	/// </summary>
	protected void _DisableFX<T>() where T : MonoBehaviour
	{
		T fx = GetComponent<T>();
		if (fx)
		{
			fx.enabled = false;
		}
	}
	
	protected void _DestroyFX<T>() where T : MonoBehaviour
	{
		T fx = GetComponent<T>();
		if (fx)
		{
			GameObject.Destroy(fx);
		}
	}

	/// <summary>
	/// Frustum planes refresh at the fixed rate; the kill cam also refreshes them every LateUpdate.
	/// </summary>
	protected void FixedUpdate()
	{
		UpdateFrustumPlanes();
	}
	
	/// <summary>
	/// Shake runs here for the remaining modes; _DoTransition applies it itself after positioning,
	/// and KillCam and CircularRail never shake.
	/// </summary>
	protected void Update()
	{
		if (mode != CameraMode.KillCam &&
			mode != CameraMode.CircularRail &&
			mode != CameraMode.TransitionToObject && m_shaking)
		{
			UpdateShaking();
		}
	}
	
	/// <summary>
	/// Runs after Update so the camera is placed after followed objects have moved this frame.
	/// </summary>
	public void LateUpdate()
	{
		switch (mode)
		{
			case CameraMode.KillCam:
				// A destroyed target compares equal to null, and the camera falls back to the
				// player.
				if (m_killCamTarget)
				{
					_DoKillCam();
					UpdateFrustumPlanes();
				}
				else
				{
					FollowPlayer();
				}
				break;
			
			case CameraMode.Pinned:
				// With no anchor the camera stays where it is; the Rail and Follow branches behave
				// the same.
				if (m_pinPoint != null)
				{
					_DoFollowPinned(smoothTime, rotationSpeed);
				}
				break;
			
			case CameraMode.CircularRail:
				if (m_pinPoint != null)
				{
					_DoCircularRail(smoothTime, rotationSpeed);
				}
				break;
			
			case CameraMode.FollowingObject:
				if (m_follower != null)
				{
					_DoFollowObject(smoothTime);
				}
				break;
			
			case CameraMode.Dialogue:
				// Follow chosen follower but with close distance
				if (m_follower != null)
				{
					_DoFollowDialogue();
				}
				break;
				
			case CameraMode.TransitionToObject:
				_DoTransition();
				break;
			
			case CameraMode.FreeCam:
				_DoFreeCam();
				break;
			
			case CameraMode.FlyCam:
				_DoFlyCam();
				break;

			case CameraMode.FollowingCurve:
				// The spline is sampled before the position advances, so the first frame shows t =
				// 0.
				if (m_followedSpline)
				{
					if (m_followedTrack)
					{
					   _DoFollowTrack(m_followedSpline, m_followedTrack, m_splinePosition);
					}
					else
					{
						_DoFollowSpline(m_followedSpline, m_lookedAtObject, m_splinePosition);
					}
					// Example: deltaTime 0.02, track speed 0.1 per second, multiplier 2 gives
					// +0.004 per frame.
					m_splinePosition += Time.deltaTime * m_currentAnimationSpeed * m_animationSpeed;
					
					// Timer in scaled seconds, independent of track speed; it is compared with the
					// keyframe times below.
					m_splineTimer += Time.deltaTime * m_animationSpeed;

					// m_skipped is set by SkipCutscene and stays set until the end check below
					// reads and clears it.
					if (VInput.CheckForSkip())
					{
						Skipper.Instance.Show(SkipCutscene);
					}

					// m_splineCallbackTime is zeroed after firing, so the check stays true on
					// later frames, but with m_onEnd cleared nothing runs again. The camera keeps
					// following the spline until the mode changes.
					if (m_splineTimer >= m_splineCallbackTime)
					{
						m_splineCallbackTime = 0.0f;
						bool skipped = m_skipped;
						m_skipped = false;

						if (m_onEnd != null)
						{
							// Cleared before invoking, so a callback that starts another
							// FollowCurve keeps its new callback.
							var onEndCallback = m_onEnd;
							m_onEnd = null;
							if (skipped)
							{
								// restore cutscene state here instantly
								Script.cutscene.isCutscene = false;
								// A skipped end is deferred by the coroutine until no CutsceneWait
								// references remain; a normal end runs immediately.
								StartCoroutine(CallOnCutsceneEnd(onEndCallback, true));
							}
							else
							{
								onEndCallback(false);
							}
						}
					}
				}
				else
				{
					FollowPlayer();
				}
				break;

			default:
				break;
		}
	}
	
	/// <summary>
	/// Jumps the timer to the callback time, so the next LateUpdate fires the end callback; the
	/// spline position itself is not moved.
	/// </summary>
	public void SkipCutscene()
	{
		m_splineTimer = m_splineCallbackTime;
		VInput.ResetInput();

		m_skipped = true;
	}

	/// <summary>
	/// With upscaling, projects through the main camera's matrices and maps normalized device
	/// coordinates onto the upscaling camera's pixels. Example: x/w = 0.5 at 1920 wide gives (1.5)
	/// * 0.5 * 1920 = 1440. A point with w = 0 returns zero.
	/// </summary>
	public Vector3 _WorldToScreenPoint(Vector3 wp)
	{
		if ((m_upscaling_camera))
		{
			Matrix4x4 transform = m_camera.projectionMatrix * m_camera.worldToCameraMatrix;
			Vector4 clipPoint = transform * new Vector4(wp.x, wp.y, wp.z, 1.0f);

			if (clipPoint.w == 0.0f) {
				return Vector3.zero;
			}

			clipPoint.x = (clipPoint.x / clipPoint.w + 1.0f) * 0.5f * m_upscaling_camera.pixelWidth;
			clipPoint.y = (clipPoint.y / clipPoint.w + 1.0f) * 0.5f * m_upscaling_camera.pixelHeight;

			return new Vector3(clipPoint.x, clipPoint.y, wp.z);
		}

		return m_camera != null ? m_camera.WorldToScreenPoint(wp) : Vector3.zero;
	}
	
	public bool AtCurveEnd()
	{
		return m_splinePosition >= 1.0f;
	}
	
	/// <summary>
	/// Requires a non-null spline. The mode is switched first, so leaving a transition restores the
	/// FOV. With a keyframed Track, the callback time is the last keyframe time minus
	/// callbackTimeFromEnd: last at 12 s with 2 gives 10 s.
	/// </summary>
	public void FollowCurve(BezierSpline spline, GameObject lookat, float speed, OnFollowedCurveEnd end = null, float callbackTimeFromEnd = 0.0f)
	{
		mode = CameraMode.FollowingCurve;
		m_animationSpeed = speed;
		m_currentAnimationSpeed = 0.0f;
		m_followedSpline = spline;
		m_onEnd = end;
		
		m_followedTrack = spline.GetComponent<Track>();
		m_splineCallbackTime = 0.0f;
		
		if (m_followedTrack)
		{
			if (m_followedTrack.keyframes.Count > 0)
			{
				m_currentTrackKeyframe = 0;
			}
			m_previousKeyframe = null;

			int numKeyframes = m_followedTrack.keyframes.Count;
			if (numKeyframes > 0)
			{
				m_splineCallbackTime = m_followedTrack.keyframes[numKeyframes - 1].time - callbackTimeFromEnd;
			}
		}
		
		m_lookedAtObject = lookat;
		m_splinePosition = 0.0f;
		m_splineTimer = 0.0f;
	}
	
	/// <summary>
	/// Requires Game.player. resetFollowing clears spline state and resets time scale, and the
	/// other follower is dropped.
	/// </summary>
	public void FollowPlayer()
	{
		// update othe follower
		SetFollower(Game.player.gameObject, true, false, false);
	}
	
	/// <summary>
	/// Snaps with the current tuning, then restores the originals, so the next LateUpdate moves on
	/// from the snapped pose using the original values.
	/// </summary>
	public void Reset(GameObject follower)
	{
		SetFollower(follower);

		FixOnFollower();
		
		_ResetToOriginalState();
	}
	
	/// <summary>
	/// The old mode is read before FollowPlayer changes it. Pinned had distance and pitch 0, so
	/// after the originals are restored the rotation is rebuilt and the camera snapped again.
	/// </summary>
	public void Reset()
	{
		CameraMode _oldMode = mode;

		FollowPlayer();

		FixOnFollower();

		_ResetToOriginalState();
		
		// Switch to follow player if we are pinned
		if (_oldMode == CameraMode.Pinned)
		{
			m_currentRotation = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
			_DoFollowObject(0);
		}
	}

	public Camera GetCamera()
	{
		if (m_camera == null)
		{
			m_camera = GetComponent<Camera>();
		}

		return m_camera;
	}

	/// <summary>
	/// Input is in the upscaled output's pixels and is rescaled to the main camera's: main width
	/// 1280 and output width 1920 turn x = 960 into 640.
	/// </summary>
	public Ray ScreenPointToRay(Vector3 position)
	{
		if (m_upscaling_camera != null && m_camera != null)
		{
			position.x *= (float)m_camera.pixelWidth / (float)m_upscaling_camera.pixelWidth;
			position.y *= (float)m_camera.pixelHeight / (float)m_upscaling_camera.pixelHeight;

			return m_camera.ScreenPointToRay(position);
		}
		else if (m_camera != null)
		{
			return m_camera.ScreenPointToRay(position);
		}

		return new Ray();
	}

	public AudioListener GetAudioListener()
	{
		if (m_audioListener == null)
		{
			m_audioListener = GetComponent<AudioListener>();
		}
		
		return m_audioListener;
	}

	public Transform GetCachedTransform()
	{
		if (m_cachedTransform == null)
		{
			m_cachedTransform = transform;
		}

		return m_cachedTransform;
	}

	/// <summary>
	/// Reset, then snaps rotation and position with no smoothing.
	/// </summary>
	public void ResetInstantly()
	{
		Reset();
		_MoveToFollowedInstantly();
	}
	
	public GameObject GetFollower()
	{
		return m_follower;
	}

	public GameObject GetOtherFollower()
	{
		return m_otherFollower;
	}

	public void Move(GameObject obj)
	{
		SetFollower(obj);
		_MoveToFollowedInstantly();
	}
	
	/// <summary>
	/// Ends a running transition without following the player; following the player would call back
	/// into SetFollower. keepPined preserves Pinned only when already pinned. resetFollowing also
	/// resets Game.timeScale to 1, which ends kill-cam slow motion.
	/// </summary>
	public void SetFollower(GameObject obj, bool resetFollowing = true, bool keepPined = false, bool keepOtherFollower = false)
	{
		if (mode == CameraMode.TransitionToObject)
		{
			_FinishTransitionMode(false);
		}
		
		// Pinned camera has other type of following
		if (mode != CameraMode.Pinned || !keepPined)
		{
			mode = CameraMode.FollowingObject;
		}
		m_follower = obj;
		
		if (resetFollowing)
		{
			_ResetFollowing();
		}
		if (!keepOtherFollower)
		{
			m_otherFollower = null;
			if (CameraManager.Instance)
			{
				CameraManager.Instance.ResetOtherFollower();
			}
		}
	}

	/// <summary>
	/// Tuning is applied after SetFollower; `offset` becomes the distance.
	/// </summary>
	public void SetFollower(GameObject obj, float smooth, float offset, float rotationSpeed, float pitch)
	{
		SetFollower(obj);
		smoothTime = smooth;
		distance = offset;
		this.pitch = pitch;
		this.rotationSpeed = rotationSpeed;
	}

	public void SetOtherFollower(GameObject otherFollower)
	{
		m_otherFollower = otherFollower;
	}

	/// <summary>
	/// Pinned left distance and pitch at 0, so the originals come back first. The mode is set last
	/// because SetFollower switches to FollowingObject.
	/// </summary>
	public void SetDialogueFollower(GameObject obj)
	{
		// If previous mode is pinned, reset pitch and yaw
		if (mode == CameraMode.Pinned)
		{
			_ResetToOriginalState();
			m_currentRotation = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
		}
		
		SetFollower(obj);
		distance = 8.0f;
		mode = CameraMode.Dialogue;
	}
	
	/// <summary>
	/// Overrides the default distance of 8 set above.
	/// </summary>
	public void SetDialogueFollower(GameObject obj, float offset)
	{
		SetDialogueFollower(obj);
		distance = offset;
	}
	
	/// <summary>
	/// Keeps any other follower and tells CameraManager, which must exist. Distance and pitch are
	/// zeroed, so _DoFollowPinned places the camera at the pin target itself.
	/// </summary>
	public void Pin(GameObject pin, GameObject target, float smooth, float rotationSpeed, float followFactor = 0.0f, float dragFactor = 0.0f)
	{
		SetFollower(target, true, false, true);
		mode = CameraMode.Pinned;

		CameraManager.Instance.SetPinCamera(pin, target, smooth, rotationSpeed, followFactor, dragFactor);

		smoothTime = smooth;
		distance = 0.0f;
		pitch = 0.0f;
		this.rotationSpeed = rotationSpeed;
		m_pinFollowFactor = followFactor;
		m_pinDragFactor = dragFactor;
		m_pinPoint = pin;
	}
	
	/// <summary>
	/// The snap uses rotationSpeed, so the view can still need later frames to finish turning.
	/// </summary>
	public void PinInstantly(GameObject pin, GameObject target, float smooth, float rotationSpeed, float followFactor = 0.0f, float dragFactor = 0.0f)
	{
		Pin(pin, target, smooth, rotationSpeed, followFactor, dragFactor);
		_MoveToFollowedInstantly();
	}
	
	/// <summary>
	/// The rail starts on the horizontal line from centre to target: centre (0,0,0), target
	/// (3,5,4), railDistance 10 gives direction (0.6,0,0.8) and rail point (6,0,8). A target
	/// straight above the centre gives a zero direction and puts the rail at the centre. Both
	/// objects must be non-null.
	/// </summary>
	public void CircularRail(GameObject center, float railDistance, GameObject target, float smooth, float rotationSpeed, float followFactor = 0.0f, float dragFactor = 0.0f)
	{
		SetFollower(target);
		mode = CameraMode.CircularRail;
		
		smoothTime = smooth;
		distance = 0.0f;
		pitch = 0.0f;
		this.rotationSpeed = rotationSpeed;
		m_pinFollowFactor = followFactor;
		m_pinDragFactor = dragFactor;
		
		m_pinPoint = center;
		
		Vector3 railDirection = target.transform.position - center.transform.position;
		railDirection = Vector3.ProjectOnPlane(railDirection, Vector3.up).normalized;
		m_circularRail = center.transform.position + railDirection * railDistance;
	}

	/// <summary>
	/// Skipped when CameraManager forbids shaking, a menu is open or duration ≤ 0. Otherwise it
	/// restarts any running shake and rumbles at half strength for 70% of the duration.
	/// </summary>
	public void Shake(float strength, float duration)
	{
		// this code can go either here or in Exile.cs
		if (CameraManager.Instance && !CameraManager.Instance.canShake)
			return;

		// no qte shake between episodes
		if (GuiMain.Instance && GuiMain.Instance.anyMenuEnabled)
			return;
		
		if (duration <= 0)
			return;
		
		m_shakeStrength = strength;
		m_shakeDuration = duration;
		m_shakeTimer = 0.0f;
		m_shaking = true;
		m_shakeOriginalRotation = transform.rotation;
		
		VInput.Vibrate(strength * 0.5f, duration * 0.7f);
	}
	
	/// <summary>
	/// Passes the camera, the shake point and the player position to the rumble, so Game.player
	/// must exist.
	/// </summary>
	public void Shake(Vector3 point, float strength, float duration)
	{
		// this code can go either here or in Exile.cs
		if (CameraManager.Instance && !CameraManager.Instance.canShake)
			return;

		// no qte shake between episodes
		if (GuiMain.Instance && GuiMain.Instance.anyMenuEnabled)
			return;
		
		if (duration <= 0)
			return;
		
		m_shakeStrength = strength;
		m_shakeDuration = duration;
		m_shakeTimer = 0.0f;
		m_shaking = true;
		m_shakeOriginalRotation = transform.rotation;
		
		VInput.Vibrate(strength * 0.5f, m_camera, point, Game.player.transform.position, duration * 0.7f);
	}

	/// <summary>
	/// No menu or duration check: a duration of 0 still starts a shake, which ends on its first
	/// update.
	/// </summary>
	public void ShakeWithoutVibrate(float strength, float duration)
	{

		if (CameraManager.Instance && !CameraManager.Instance.canShake)
			return;
		
		
		m_shakeStrength = strength;
		m_shakeDuration = duration;
		m_shakeTimer = 0.0f;
		m_shaking = true;
		m_shakeOriginalRotation = transform.rotation;
	}
	
	/// <summary>
	/// Uses the planes from the last UpdateFrustumPlanes, which can be a fixed step old.
	/// </summary>
	public bool TestAABB(Bounds aabb)
	{
		return GeometryUtility.TestPlanesAABB(m_planes, aabb);
	}
	
	/// <summary>
	/// Rejects only when the centre lies more than radius behind one plane; Unity's frustum plane
	/// normals point inward. Spheres just outside a corner can therefore pass.
	/// </summary>
	public bool TestSphere(Vector3 center, float radius)
	{
		// Dirty, but speed is more important than accurancy in our case
		for (int i = 0; i < m_planes.Length; ++i)
		{
			if (m_planes[i].GetDistanceToPoint(center) < -radius)
			{
				return false;
			}
		}
		return true;
	}
	
	public void FixOnFollower()
	{
		if (m_follower == null)
		{
			return;
		}

       _DoFollowObject(0);
       UpdateFrustumPlanes();
	}

	/// <summary>
	/// The camera sits at the clamped point; a look-at spline is sampled at the unclamped t.
	/// Without a look-at object the rotation is untouched.
	/// </summary>
	public void _DoFollowSpline(BezierSpline spline, GameObject lookat, float t)
	{
		Vector3 curveTarget = spline.GetPoint(Mathf.Clamp01(t));
		
		transform.position = curveTarget;
		
		if (lookat)
		{
			BezierSpline bezierSpline = lookat.GetComponent<BezierSpline>();
			if (bezierSpline)
			{
				transform.LookAt(bezierSpline.GetPoint(t));
			}
			else
			{
				transform.LookAt(lookat.transform.position);
			}
		}
	}
	
	public void _DoFollowTrack(BezierSpline spline, Track track, float t)
	{
		_DoFollowSpline(spline, null, t);
		
		if (track)
		{
			// Clamps the index into range; an empty track gives -1 and skips keyframe work.
			if (m_currentTrackKeyframe >= track.keyframes.Count)
			{
				m_currentTrackKeyframe = track.keyframes.Count - 1;
			}

			if (track.keyframes.Count > 0)
			{
				if (m_currentTrackKeyframe < 0)
				{
					m_currentTrackKeyframe = 0;
				}
			}
			else
			{
				m_currentTrackKeyframe = -1;
			}
			
			if (m_currentTrackKeyframe >= 0)
			{
				Track.Keyframe currentKeyframe = track.keyframes[m_currentTrackKeyframe];
			

				if (m_previousKeyframe != null)
				{
					// Evaluate speed
					// Evaluate animation speed and interpolate rotation on track
					if (t < m_previousKeyframe.t && m_currentTrackKeyframe > 0)
					{
						// Somehow interpolating went wrong, it happens to Berith on her first panorama
						m_previousKeyframe = currentKeyframe;
						m_currentTrackKeyframe--;
						return;
					}
					
					float dt = currentKeyframe.t - m_previousKeyframe.t;
					float ft = 1.0f;
					if (dt != 0.0f)
					{
						// Example: previous t 0.2, current t 0.6, t 0.4 gives ft = 0.5, halfway
						// between the rotations. Equal t values give ft = 1, the current rotation.
						ft = Mathf.Clamp01((t - m_previousKeyframe.t) / dt);
					}
					transform.rotation = Quaternion.Slerp(m_previousKeyframe.rotation, currentKeyframe.rotation, ft);
					
					if (currentKeyframe.time > 0.0f)
					{
						// Spline distance per second between keyframes: t 0.2 to 0.6 over time 4 s
						// to 8 s gives 0.1 per second.
						m_currentAnimationSpeed = (currentKeyframe.t - m_previousKeyframe.t) / (currentKeyframe.time - m_previousKeyframe.time);
					}
					else
					{
						m_currentAnimationSpeed = 0.0f;
					}
				}
				
				// Advances once t passes the current keyframe's t, never beyond the last keyframe.
				if (t >= currentKeyframe.t && track.keyframes.Count - 1 > m_currentTrackKeyframe)
				{
					m_previousKeyframe = currentKeyframe;
					m_currentTrackKeyframe++;
				}
			}
		}
	}
	
	/// <summary>
	/// Also resets the global time scale and fixed step, so changing follower ends any slow motion.
	/// </summary>
	public void _ResetFollowing()
	{
		m_followedSpline = null;
		m_lookedAtObject = null;
		m_splinePosition = 0.0f;
		m_splineTimer = 0.0f;
		m_splineCallbackTime = 0.0f;
		
		m_followedTrack = null;
		m_currentTrackKeyframe = -1;
		m_previousKeyframe = null;
		
		// Reset time
		Game.timeScale = 1.0f;
		Game.fixedDeltaTime = PlatformSettings.FixedTimeStep;
	}
	
	/// <summary>
	/// Restores the inspector tuning, clears pin data and sets the rotation at once rather than
	/// turning over time.
	/// </summary>
	private void _ResetToOriginalState()
	{
		smoothTime = m_originalSmooth;
		distance = m_originalDistance;
		pitch = m_originalPitch;
		yaw = m_originalYaw;
		rotationSpeed = m_originalRotationSpeed;
		
		m_pinFollowFactor = 0.0f;
		m_pinDragFactor = 0.0f;
		m_pinPoint = null;
		m_currentRotation = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
	}
		
	/// <summary>
	/// Does nothing unless killCamEnabled is true. It stores the source pose, lets ResetInstantly
	/// compute the normal follow pose, and then builds the two close-up points in the follower's
	/// local space.
	/// </summary>
	public void KillCam(Actor target, float duration, float slowdown, KillCamMode camMode, bool killCamEnabled = false)
	{
		if (!killCamEnabled)
		{
			return;
		}

		m_killCamMode = camMode;
		
		m_killCamTarget = target;
		m_killCamDuration = duration;
		m_killCamSlowdown = slowdown;
		m_killCamTimer = 0.0f;
		
		// Store manual setted camera
		m_killCamSrcPos = transform.position;
		m_killCamSrcRot = transform.rotation;
		
		// Store actual camera fov
		m_killCamSrcFov = m_camera.fieldOfView;

		if (camMode == KillCamMode.Boss)
		{
			// Do not allow user to issue new movement commands for this duration
			PlayerController player = Game.player;

			player.StopMovement(false);
		}
		
		// GetRenderersBoundingBox uses follow cam too -- so force it now
		ResetInstantly();
		
		m_killCamFinalPos = transform.position;
		m_killCamFinalRot = transform.rotation;
		
		// Two opposite sides is better for player feedback -- right / left handed preference
		Vector3 offsetA = new Vector3( 1.3f, 4.2f, -3.0f);
		Vector3 offsetB = new Vector3( 1.3f, 3.5f, -1.5f);

		// Adjust target cam pos to zoom a bit more on very small enemies
		if (m_killCamTarget.type == Actor.ActorType.Enemy)
		{
			// Height clamped to 0.75..4.5, factor sqrt(max(h/2.3, 1)): a 4.5-unit enemy gives
			// about 1.40, and anything under 2.3 units keeps 1.
			Bounds bounds = UnityUtils.CalculateBounds<SkinnedMeshRenderer>(m_killCamTarget.gameObject, false);
			float h = Mathf.Min(Mathf.Max(0.75f, bounds.size.y), 4.5f);
			float distanceFactor = Mathf.Sqrt(Mathf.Max(h / 2.3f, 1.0f));
			offsetA *= distanceFactor;
			offsetB *= distanceFactor;
		}

		if (camMode == KillCamMode.Boss)
		{
			offsetA *= bossKillCamDistanceFactor;
			offsetB *= bossKillCamDistanceFactor;

			// m_follower is the player at this point because ResetInstantly ran above.
			m_killCamTargetA = m_follower.transform.TransformPoint(offsetA);
			m_killCamTargetB = m_follower.transform.TransformPoint(offsetB);
		}
		else
		{
			m_killCamTargetA = m_follower.transform.TransformPoint(offsetA);
			m_killCamTargetB = m_follower.transform.TransformPoint(offsetB);
		}

		// Max angle is 70 degrees, allows to sync camera behind player
		// Check angle against projected points, determine triangles orientation
		// Compares angle between cam and both projected points
		Vector3 targetAY = m_killCamTargetA;
		// Both points are flattened to camera height and moved into camera space, and the A-to-B
		// direction is compared with the camera's forward axis.
		targetAY.y = transform.position.y;
		Vector3 targetBY = m_killCamTargetB;
		targetBY.y = transform.position.y;
		
		Vector3 camLocalSrc = transform.InverseTransformPoint(targetAY);
		Vector3 camLocalDst = transform.InverseTransformPoint(targetBY);
		
		Vector3 camLocalDir = camLocalDst - camLocalSrc;
		camLocalDir.y = 0;
		camLocalDir.Normalize();
		
		float angle = Vector3.Angle(Vector3.forward, camLocalDir);

		if (angle > 70.0f)
		{
			// Invert signs
			float deltaAngle = camLocalSrc.x < camLocalDst.x ? -90 : 135.0f;
			
			// If signs are different, use camera behind player
			float scale = 1.5f;

			if (camMode == KillCamMode.Boss)
			{
				// Slightly different offsets for bosses
				deltaAngle = camLocalSrc.x < camLocalDst.x ? -35 : 95.0f;
				scale = 1.0f;
			}

			offsetA = Quaternion.AngleAxis(deltaAngle, Vector3.up) * (offsetA * scale);
			offsetB = Quaternion.AngleAxis(deltaAngle, Vector3.up) * (offsetB * scale);
			
			m_killCamTargetA = m_follower.transform.TransformPoint(offsetA);
			m_killCamTargetB = m_follower.transform.TransformPoint(offsetB);
		}
		
		if (camMode == KillCamMode.Default && 
			Game.Instance.slowMotionEnterSound)
		{
			Game.Instance.slowMotionEnterSound.Play();
		}
		
		// Set last because ResetInstantly switched the mode to FollowingObject.
		mode = CameraMode.KillCam;
	}

	/// <summary>
	/// camStep is an envelope: it ramps 0 to 1 over the first 30% (cubic for Default, linear for
	/// Boss), holds 1, and falls cubically over the last 20%. With duration 2 and timer 0.3,
	/// Default gives 1 - 0.5³ = 0.875. It blends the pose, time scale and FOV.
	/// </summary>
	public void _DoKillCam()
	{
		if (Game.Instance.paused)
			return;

		// Animate camera, time-scale and also field of view for omg effect
		float t1 = m_killCamDuration * 0.8f;
		float t2 = m_killCamDuration * 0.3f;
		float originalFoV = 45.0f;
		
		float camStep = 1.0f;

		if (m_killCamTimer >= t1)
		{
			// Example: duration 2 and timer 1.8 give 1 - 0.2/0.4 = 0.5, cubed 0.125.
			camStep = 1 - (m_killCamTimer - t1) / (m_killCamDuration - t1);
			// ease out
			camStep = camStep * camStep * camStep;
		}
		else if (m_killCamTimer <= t2)
		{
			camStep = m_killCamTimer / t2;
			
			// Let bosses start instantly
			if (m_killCamMode == KillCamMode.Default)
			{
				camStep = 1 - camStep;
				camStep = camStep * camStep * camStep; // ease out
				camStep = 1.0f - camStep;
			}
		}
		
		// General interpolators
		float camTime = m_killCamTimer / m_killCamDuration;

		Vector3 targetPos = Vector3.Lerp(m_killCamTargetA, m_killCamTargetB, camTime);
		Vector3 killCenter = m_killCamTarget.GetBodyMarker(Actor.BodyMarker.RagdollCenter, Actor.BodyMarker.BodyCenter).position;
		// Aims from the camera's position before this frame's move.
		Vector3 dir = (killCenter - transform.position).normalized;
		Quaternion camTargetRot = Quaternion.LookRotation(dir);
		
		Vector3 actualPos = Vector3.Lerp(m_killCamSrcPos, m_killCamFinalPos, camTime);
		Quaternion actualRot = Quaternion.Slerp(m_killCamSrcRot, m_killCamFinalRot, camTime);
		
		// animation time
		transform.position = Vector3.Lerp(actualPos, targetPos, camStep);
		transform.rotation = Quaternion.Slerp(actualRot, camTargetRot, camStep);
		
		float oldTimer = m_killCamTimer;
		// Unscaled, because the slow motion this applies would otherwise stretch its own timer.
		m_killCamTimer += Time.unscaledDeltaTime;
		
		if (m_killCamTimer >= m_killCamDuration)
		{
			// Fix rotation
			camStep = 0.0f;
			
			m_shaking = false;
			
			Game.timeScale = 1.0f;
			Game.fixedDeltaTime = PlatformSettings.FixedTimeStep * Game.timeScale;
			
			FollowPlayer();
		}
		
		// Fires once, on the frame the timer crosses 65% of t1; with duration 2 that is 1.04 s.
		if (m_killCamMode == KillCamMode.Default && 
			oldTimer < t1 * 0.65f && m_killCamTimer >= t1 * 0.65f && 
			Game.Instance.slowMotionLeaveSound != null)
		{
			Game.Instance.slowMotionLeaveSound.Play();
		}
		
		Game.timeScale = Mathf.Lerp(1.0f, m_killCamSlowdown, camStep);
		
		Game.fixedDeltaTime = PlatformSettings.FixedTimeStep * Game.timeScale;
		
		// Full effect reaches a fixed 45° FOV.
		m_camera.fieldOfView = Mathf.Lerp(m_killCamSrcFov, originalFoV, camStep);
	}

	/// <summary>
	/// The source is the current focus when re-targeting a running transition, the point where the
	/// pinned view ray meets the horizontal plane at follower height, or else the follower or
	/// camera position. If the ray misses the plane, the previous source stays.
	/// </summary>
	public void TransitionTo(GameObject target, float incomingDuration, float returnDuration, float watchDuration, float smooth,	TransitionMode transitionMode = TransitionMode.Default, bool skippable = true, TransitionFlags flags = TransitionFlags.HandyCamEffect)
	{
		if (mode == CameraMode.TransitionToObject)
		{
			// Use previous transition value for better effect
			m_transitionSource = currentTransitionTarget;
		}
		else if (mode == CameraMode.Pinned && m_follower != null)
		{
			// Final position of focus is plane picked up with mouse or pad
			Plane plane = new Plane(Vector3.up, m_follower.transform.position);
			Ray ray = new Ray(transform.position, transform.forward);
			
			float enterDistance = 0.0f;
			if (plane.Raycast(ray, out enterDistance))
			{
				m_transitionSource = ray.GetPoint(enterDistance);
			}
		}
		else
		{
			// Current follower
			m_transitionSource = m_follower != null ? m_follower.transform.position : transform.position;
		}
		
		// The mode is still the old one here, so the Pinned check below sees it.
		_ResetToOriginalState();
		
		// If pinned, do distance blend
		if (mode == CameraMode.Pinned)
		{
			m_currentRotation = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
			// Example: pinned camera 12 units from the source, original distance 10: distance
			// blends from 12 to 10 during the incoming phase.
			m_transitionSrcDistance = Vector3.Magnitude(m_transitionSource - transform.position);
			m_transitionBlendDistance = true;
		}
		else
		{
			m_transitionBlendDistance = false;
		}
		
		// Do transition
		mode = CameraMode.TransitionToObject;
		m_transitionTarget = target;
		m_transitionDuration = incomingDuration;
		m_transitionReturnDuration = returnDuration;
		m_transitionWatchDuration = watchDuration;
		m_transitionSmooth = smooth;
		m_transitionDstDistance = distance;
		m_transitionTimer = 0.0f;
		m_skippable = skippable;
		
		_transitionFlags = flags;
		
		if (((int)flags & (int)TransitionFlags.FollowPlayer) != 0)
		{
			// Set directly rather than through SetFollower, so the transition keeps running while
			// its return phase aims at the player.
			m_follower = Game.player.gameObject;
		}
		
		// Letterboxing starts unless NoLetterBoxes is set; _FinishTransitionMode turns film mode
		// off either way.
		if (((int)flags & (int)TransitionFlags.NoLetterBoxes) == 0)
		{
			Script.cutscene.isCutscene = true;
			GuiMain.Instance.SetFilmModEnable(true);
		}
		
		if (InfobarController.Instance)
		{
			InfobarController.Instance.gameObject.SetActive(false);
		}
		
		currentTransitionTarget = m_transitionSource;
		
		m_transitionMode = transitionMode;
		m_transitionStage = 0;
	}
	
	/// <summary>
	/// Skips only before the return phase has begun.
	/// </summary>
	public void SkipTransitionModeServer()
	{
		if (m_transitionTimer < m_transitionDuration + m_transitionWatchDuration)
		{
			SkipTransitionMode();
		}
	}
	
	public void SkipTransitionMode(bool callRPC = true)
	{
		// Jumps to the start of the return phase, which still plays.
		m_transitionTimer = m_transitionDuration + m_transitionWatchDuration;
		
		VInput.ResetInput();
	}
	
	/// <summary>
	/// Offsets start at 0, so free cam begins from the current orbit; _DoFreeCam requires a
	/// follower.
	/// </summary>
	public void FreeCam(float sensitivity = 1.0f)
	{
		mode = CameraMode.FreeCam;
		m_freeCamSensitivity = sensitivity;
		m_freeCamYaw = 0.0f;
		m_freeCamPitch = 0.0f;
		m_freeCamZoom = 0.0f;
		m_freeCamHeight = 0.0f;
	}
	
	/// <summary>
	/// Starts from the current yaw and pitch as absolute angles.
	/// </summary>
	public void FlyCam(float sensitivity = 1.0f)
	{
		mode = CameraMode.FlyCam;
		m_freeCamSensitivity = sensitivity;
		m_freeCamYaw = yaw;
		m_freeCamPitch = pitch;
	}
	
	/// <summary>
	/// Uses unscaled time so it works while game time is stopped. Holding the right button zooms,
	/// the middle button changes height, and otherwise mouse Y changes pitch. Mouse X 1 at 0.016 s
	/// with sensitivity 1 adds 1 * 4 * 0.016 * 40 = 2.56°.
	/// </summary>
	protected void _DoFreeCam()
	{
		float delta = Time.unscaledDeltaTime;
		
		m_freeCamYaw += Input.GetAxis("Mouse X") * 4.0f * delta * 40.0f * m_freeCamSensitivity;
		
		if (Input.GetMouseButton(1))
		{
			m_freeCamZoom -= Input.GetAxis("Mouse Y") * 4.0f * 0.5f * delta * 40.0f * m_freeCamSensitivity;
		}
		else if (Input.GetMouseButton(2))
		{
			m_freeCamHeight += Input.GetAxis("Mouse Y") * 4.0f * 0.25f * delta * 40.0f * m_freeCamSensitivity;
		}
		else
		{
			m_freeCamPitch += Input.GetAxis("Mouse Y") * 4.0f * delta * 40.0f * m_freeCamSensitivity;
		}
		
		// init desired rotation to current rotation
		m_currentRotation = Quaternion.AngleAxis(yaw + m_freeCamYaw, Vector3.up) * Quaternion.AngleAxis(pitch + m_freeCamPitch, Vector3.right);
		
		Vector3 backward = m_currentRotation * Vector3.forward;
		
		transform.position = m_follower.transform.position + Vector3.up * (lookOffset + m_freeCamHeight) + backward * (distance + m_freeCamZoom + computeDistance);
		transform.forward = -backward;
		
		if (Input.GetKeyDown(KeyCode.Space))
		{
			// Space toggles game time between stopped and normal.
			Game.timeScale = Game.timeScale > 0.1f ? 0.0f : 1.0f;
		}
	}
	
	protected void _DoFlyCam()
	{
		float delta = Time.unscaledDeltaTime;
		
		m_freeCamYaw += Input.GetAxis("Mouse X") * delta * 4.0f * 40.0f * m_freeCamSensitivity;
		m_freeCamPitch += Input.GetAxis("Mouse Y") * delta * 4.0f * 40.0f * m_freeCamSensitivity;
		
		// init desired rotation to current rotation
		m_currentRotation = Quaternion.AngleAxis(m_freeCamYaw, Vector3.up) * Quaternion.AngleAxis(m_freeCamPitch, Vector3.right);
		
		Vector3 backward = m_currentRotation * Vector3.forward;
		
		transform.forward = -backward;
		
		// Moves at 4 units per unscaled second, four times faster while right Control is held.
		float factor = Input.GetKey(KeyCode.RightControl) ? 4.0f : 1.0f;					
		if (Input.GetKey(KeyCode.UpArrow))
		{
			transform.position += transform.forward * 4.0f * factor	* delta;
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			transform.position -= transform.forward * 4.0f * factor	* delta;
		}
		
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			transform.position -= transform.right * 4.0f * factor * delta;
		}
		else if (Input.GetKey(KeyCode.RightArrow))
		{
			transform.position += transform.right * 4.0f * factor * delta;
		}
		
		if (Input.GetKeyDown(KeyCode.Space))
		{
			Game.timeScale = Game.timeScale > 0.1f ? 0.0f : 1.0f;
		}
	}
	
	/// <summary>
	/// Incoming runs over [0,D), watch over [D,D+W), return up to D+W+R, then it finishes. Returns
	/// early while paused, freezing the timer. The timer advances by scaled time at the end, so the
	/// first frame uses 0.
	/// </summary>
	protected void _DoTransition()
	{
		if (Game.Instance.paused)
			return;
		
		// Do transition to object:
		// Move from current to target with
		// given smooth
		// in duration time
		
		currentTransitionTarget = m_transitionSource;
		
		Vector3 cutsceneShake = m_transitionSource;
		float imageBlend = 1.0f;
		Vector3 transitionTranslation = Vector3.zero;
		Quaternion transitionRotation = Quaternion.identity;
		
		// screen effect
		if (UnityUtils.Unmask((int)_transitionFlags, (int)TransitionFlags.HandyCamEffect))
		{
			// The effect window starts 0.5 s before the watch and ends 0.5 s after it. D=1, W=0.5
			// gives 0.5 to 2.0: FOV dips 10° by 0.5 s into the window (1.57 ≈ π/2), holds until
			// 0.8 s, and eases back by 1.5 s.
			float transitionStart = m_transitionDuration - 0.5f;
			float transitionStop = m_transitionDuration + m_transitionWatchDuration + 0.5f;
			if (m_transitionTimer >= transitionStart && m_transitionTimer <= transitionStop)
			{
				float transitionFullDuration = transitionStop - transitionStart;
				float currentTime = (m_transitionTimer - transitionStart) / (transitionStop - transitionStart); // 0..1
				float tempTime = (m_transitionTimer - transitionStart);
				float fovNarrow = 10.0f;
				
				float incFov = 0.5f;			// Time for getting into max fov
				float outFov = 0.7f;			// Time for leaving fov
				float decFov = transitionFullDuration - outFov;
				
				if (tempTime < incFov)
				{
					m_camera.fieldOfView = m_originalFov - fovNarrow * (Mathf.Sin(tempTime * 1.57f * (1.0f/incFov)));
				}
				else if (tempTime < decFov)
				{
					m_camera.fieldOfView = m_originalFov - fovNarrow;
				}
				else
				{
					m_camera.fieldOfView = m_originalFov - fovNarrow * Mathf.Cos((tempTime - decFov) / outFov * 1.57f);
				}
				
				// Products of sines stay within ±1, so each axis of jitter stays within ±0.015
				// units.
				float offsetScale = m_transitionTimer * 1.2f;
				transitionTranslation.x = Mathf.Sin(offsetScale * 1.5f) * Mathf.Cos(offsetScale * 2.8f) * Mathf.Sin((offsetScale + 2.0f) * 4.0f);
				transitionTranslation.y = Mathf.Sin(offsetScale * 2.2f) * Mathf.Cos(offsetScale * 1.4f) * Mathf.Sin((offsetScale + 1.5f) * 4.0f);
				transitionTranslation.z = Mathf.Sin(offsetScale * 2.8f) * Mathf.Cos(offsetScale * 2.2f) * Mathf.Sin((offsetScale + 2.4f) * 4.0f);
				transitionTranslation *= 0.015f;
				
				// compute ease in - ease out weights
				float offsetWeight = 1.0f;
				// Weight ramps in over the first 5% of the window and out over the last 30%.
				if (currentTime >= 0.7f)
				{
					offsetWeight = 1.0f - (currentTime - 0.7f) / 0.3f;
				}
				else if (currentTime < 0.05f)
				{
					offsetWeight = currentTime / 0.05f;
				}

				transitionRotation = Quaternion.Euler(new Vector3(
					Mathf.Sin(offsetScale * 2.8f) * Mathf.Cos(offsetScale * 2.2f) * Mathf.Sin((offsetScale + 2.4f) * 4.0f) * 0.15f * offsetWeight,
					Mathf.Sin(offsetScale * 1.6f) * Mathf.Cos(offsetScale * 2.7f) * Mathf.Sin((offsetScale + 1.9f) * 4.0f) * 0.15f * offsetWeight,
					0));

				transitionTranslation *= offsetWeight;
			}
			else
			{
				// Outside the window, FOV returns to the original at 20° per second from either
				// side.
				if (m_camera.fieldOfView < m_originalFov)
				{
					// Restore back to the original value
					m_camera.fieldOfView += Time.deltaTime * 20.0f;
					
					if (m_camera.fieldOfView > m_originalFov)
					{
						m_camera.fieldOfView = m_originalFov;
					}
				}
				else if (m_camera.fieldOfView > m_originalFov)
				{
					// In case we cut the camera before ending transition mode
					m_camera.fieldOfView -= Time.deltaTime * 20.0f;
					
					if (m_camera.fieldOfView < m_originalFov)
					{
						m_camera.fieldOfView = m_originalFov;
					}
				}
			}
		}
		
		switch (m_transitionMode)
		{
		case TransitionMode.Default:
			if (m_transitionTimer < m_transitionDuration)
			{
				float t = Mathf.SmoothStep(0.0f, 1.0f, m_transitionTimer / m_transitionDuration);
				if (m_transitionBlendDistance)
				{
					distance = Mathf.Lerp(m_transitionSrcDistance, m_transitionDstDistance, t);
				}
				
				// Move to head
				currentTransitionTarget = Vector3.Lerp(m_transitionSource, m_transitionTarget.transform.position, t);
				cutsceneShake = m_transitionTarget.transform.position;
				imageBlend = t;
			}
			else if (m_transitionTimer < m_transitionDuration + m_transitionWatchDuration)
			{
				if (m_transitionBlendDistance)
				{
					distance = m_transitionDstDistance;
				}
				
				currentTransitionTarget = m_transitionTarget.transform.position;
				cutsceneShake = m_transitionTarget.transform.position;
				
				if (m_skippable)
				{
					bool cutsceneSkipPermitted = true;
					if (VInput.CheckForSkip())
					{
						if (cutsceneSkipPermitted)
						{
							Skipper.Instance.Show(SkipTransitionModeServer);
						}
						else
						{
							GuiScreenCaption.Instance.DisplaySideMessage(Utils.Color(GFLanguageManager.GetText(GFLanguageManager.RID.RESTRICTED_DIALOGUE_SKIP), Color.red));
						}
					}
				}
				
			}
			else if (m_transitionTimer <= m_transitionDuration + m_transitionReturnDuration + m_transitionWatchDuration)
			{
				float t = Mathf.SmoothStep(0.0f, 1.0f, (m_transitionTimer - (m_transitionDuration + m_transitionWatchDuration)) / m_transitionReturnDuration);
				
				// Move back from head
				m_transitionSource = m_follower != null ? m_follower.transform.position : (Game.player != null ? Game.player.transform.position : transform.position);
				
				currentTransitionTarget = Vector3.Lerp(m_transitionTarget.transform.position, m_transitionSource, t);
				cutsceneShake = m_transitionSource;
			}
			else
			{
				cutsceneShake = m_transitionSource;
				currentTransitionTarget = m_transitionSource;
				
				// FollowPlayer inside changes the mode, so the placement block below is skipped.
				_FinishTransitionMode();
			}
			
			if (mode == CameraMode.TransitionToObject)
			{
				Quaternion currentRot = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
				// Rotation eases to yaw/pitch. imageBlend is t during the incoming phase and 1
				// afterwards, so the view starts from its previous facing.
				m_currentRotation = Quaternion.RotateTowards(m_currentRotation, currentRot, rotationSpeed * Time.deltaTime);
				
				Vector3 backward = m_currentRotation * Vector3.forward;
				
				_Move(currentTransitionTarget, m_transitionSmooth, backward, distance);
				
				transform.position += transitionTranslation;
				transform.forward = Vector3.Slerp(transform.forward, -backward, imageBlend);
				transform.rotation *= transitionRotation;
			}
			break;
			
		// D=1, W=2, R=1: fade out over 0 to 0.5 s, cut to the target at 0.5, stage 3 is forced at
		// 3, cut back to the source at 3.5, finish at 4.
		case TransitionMode.FadedJump:
			if (m_transitionStage == 0)
			{
				GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0.2f, m_transitionDuration * 0.5f);
				++m_transitionStage;
			}
			else if (m_transitionStage == 1)
			{
				if (m_transitionTimer >= m_transitionDuration * 0.5f)
				{
					GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0.2f, m_transitionDuration * 0.5f);
					currentTransitionTarget = m_transitionTarget.transform.position;
					++m_transitionStage;
				}
			}
			else if (m_transitionStage == 2)
			{
				// Stall a little bit to watch
				currentTransitionTarget = m_transitionTarget.transform.position;
				
				if (m_skippable)
				{
					bool cutsceneSkipPermitted = true;
					if (VInput.CheckForSkip())
					{
						if (cutsceneSkipPermitted)
						{
							Skipper.Instance.Show(SkipTransitionModeServer);
						}
						else
						{
							GuiScreenCaption.Instance.DisplaySideMessage(Utils.Color(GFLanguageManager.GetText(GFLanguageManager.RID.RESTRICTED_DIALOGUE_SKIP), Color.red));
						}
					}
				}
				
			}
			else if (m_transitionStage == 3)
			{
				GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0.2f, m_transitionReturnDuration * 0.5f);
				currentTransitionTarget = m_transitionTarget.transform.position;
				++m_transitionStage;
			}
			else if (m_transitionStage == 4)
			{
				// Return
				currentTransitionTarget = m_transitionTarget.transform.position;
				if (m_transitionTimer >= m_transitionDuration + m_transitionWatchDuration + m_transitionReturnDuration * 0.5f)
				{
					GuiFaderController.Instance.Fade(GuiFaderController.FadeType.BLACK_TO_GAME, 0.2f, m_transitionReturnDuration * 0.5f);
					currentTransitionTarget = m_transitionSource;
					++m_transitionStage;
				}
			}
			else if (m_transitionStage == 5)
			{
				// Finish
				currentTransitionTarget = m_transitionSource;
				
				if (m_transitionTimer >= m_transitionDuration + m_transitionWatchDuration + m_transitionReturnDuration)
				{
					_FinishTransitionMode();
				}
			}
			
			// Do not move
			m_currentRotation = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
			Vector3 _backward = m_currentRotation * Vector3.forward;
			_Move(currentTransitionTarget, 0, _backward, distance);
			
			transform.position += transitionTranslation;
			transform.forward = -_backward;
			transform.rotation *= transitionRotation;
			
			// Do last done things, we are in mode that will quit camera manipulation
			if (m_transitionTimer >= m_transitionDuration + m_transitionWatchDuration)
			{
				if (m_transitionStage < 3)
				{
					// Do force reveal of end captions
					m_transitionStage = 3;
				}
			}
			
			break;
		}
		
		// Applied after placement, so the jitter replaces this frame's position with
		// m_destPosition plus noise.
		if (m_shaking)
		{
			UpdateShaking();
		}
		
		m_transitionTimer += Time.deltaTime;
	}
	
	/// <summary>
	/// Always clears cutscene and film mode and shows the infobar again; it follows the player only
	/// when asked.
	/// </summary>
	protected void _FinishTransitionMode(bool followPlayer = true)
	{
		Script.cutscene.isCutscene = false;
		GuiMain.Instance.SetFilmModEnable(false);
		
		if (InfobarController.Instance)
		{
			InfobarController.Instance.gameObject.SetActive(true);
		}
		
		if (followPlayer)
		{
			FollowPlayer();
		}

		// Hide skipper right away, because it can last longer 
		// due to client to server request delay
		Skipper.Instance._Hide();
	}
	
	/// <summary>
	/// Turns at rotationSpeed per second: the default 1 at 60 fps is 1/60° per frame. The couch
	/// midpoint replaces the target when a second follower exists.
	/// </summary>
	protected void _DoFollowObject(float smooth)
	{
		Quaternion r = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
		m_currentRotation = Quaternion.RotateTowards(m_currentRotation, r, rotationSpeed * Time.deltaTime);
		Vector3 backward = m_currentRotation * Vector3.forward;
		Vector3 target = m_follower.transform.position;
		
		if (m_otherFollower != null)
		{
			// Couch mode
			target = GetCouchFollowPosition(m_follower, m_otherFollower);
		}
		
		_Move(target, smooth, backward, distance);
		
		// Adjust forward
		transform.forward = -backward;
	}

	/// <summary>
	/// Averages the two screen positions, depth included, and converts back to world, giving a
	/// point centred on screen between both followers.
	/// </summary>
	protected Vector3 GetCouchFollowPosition(GameObject mainFollower, GameObject otherFollower)
	{
		// Find follower position between both followers
		Vector3 screenPos1 = m_camera.WorldToScreenPoint(mainFollower.transform.position);
		Vector3 screenPos2 = m_camera.WorldToScreenPoint(otherFollower.transform.position);
		Vector3 screenPosMiddle = (screenPos1 + screenPos2) * 0.5f;
		return m_camera.ScreenToWorldPoint(screenPosMiddle);
	}
	
	protected void _DoFollowDialogue()
	{
		Quaternion r = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
		m_currentRotation = Quaternion.RotateTowards(m_currentRotation, r, rotationSpeed * Time.deltaTime);
		Vector3 backward = m_currentRotation * Vector3.forward;
		
		// Use followed object (should be player or npc)
		// Always use super fast smooth
		_Move(m_follower.transform.position, 12.0f, backward, distance);
		
		// Adjust forward
		transform.forward = -backward;
	}
	
	protected void _DoFollowPinned(float smooth, float rotationSpeed)
	{
		Vector3 fix = m_pinPoint.transform.position;
		Vector3 target = fix;
		
		if (m_follower)
		{
			Vector3 followPos = m_follower.transform.position;
			if (m_otherFollower != null)
			{
				// Couch mode
				followPos = GetCouchFollowPosition(m_follower, m_otherFollower);
			}

			// Drag 0 keeps the target exactly on the pin; larger values slide it along the
			// horizontal direction DirectionXZ returns for follower and pin.
			Vector3 followDir = UnityUtils.DirectionXZ(followPos, fix);

			target += followDir * m_pinDragFactor;
			
			Vector3 camDir = (transform.position - followPos).normalized;
			
			// Global follow vector interpolation against distance
			Vector3 r = (transform.forward - camDir) * m_pinFollowFactor;
			
			// Apply offset fix
			Vector3 zoomed = transform.forward + r;
			transform.forward = Vector3.RotateTowards(transform.forward, zoomed, rotationSpeed * Time.deltaTime, 0);
		}
		else
		{
			transform.forward = Vector3.RotateTowards(transform.forward, m_pinPoint.transform.forward, rotationSpeed * Time.deltaTime, 0);
		}
		
		// Kept in sync so a later switch to a follow mode turns from the current orientation.
		m_currentRotation = transform.localRotation;
		
		// A zero offset makes distance irrelevant; the camera sits at target plus lookOffset.
		_Move(target, smooth, Vector3.zero, distance);
	}
	
	protected void _DoCircularRail(float smooth, float rotationSpeed)
	{
		// Do rail interpolation
		if (m_follower)
		{
			Vector3 oldRail = m_pinPoint.transform.position - m_circularRail;
			Vector3 followerPos = m_pinPoint.transform.position - m_follower.transform.position;
			Vector3 followerPosPlanar = Vector3.ProjectOnPlane(followerPos, Vector3.up);
			Vector3 oldRailPlanar = Vector3.ProjectOnPlane(oldRail, Vector3.up);
			float angle = Vector3.Angle(followerPosPlanar, oldRailPlanar);
			// Swings the centre-to-rail vector towards the centre-to-follower vector at
			// rotationSpeed radians per second, keeping its length. The radius stays fixed and the
			// height equals the centre's.
			m_circularRail = m_pinPoint.transform.position + Vector3.RotateTowards(-oldRailPlanar, -followerPosPlanar, rotationSpeed * Time.deltaTime, 0);
			
			Vector3 camDir = (transform.position - m_follower.transform.position).normalized;
			
			// Global follow vector interpolation against distance
			Vector3 r = (transform.forward - camDir) * m_pinFollowFactor;
			
			// Apply offset fix
			Vector3 zoomed = transform.forward + r;
			transform.forward = Vector3.RotateTowards(transform.forward, zoomed, rotationSpeed * Time.deltaTime, 0);
		}
		else
		{
			// With no follower, the camera looks at the centre from the rail.
			transform.forward = m_pinPoint.transform.position - m_circularRail;
		}
		
		m_currentRotation = transform.localRotation;
		
		_Move(m_circularRail, smooth, Vector3.zero, distance);
	}
	
	/// <summary>
	/// Destination = target + up * lookOffset + offset * (dist + computeDistance). Example: target
	/// at origin, lookOffset 1, offset (0,0.5,-0.866), dist 10 gives (0,6,-8.66). smooth is in 60
	/// fps frames: 3 becomes 0.05 s, and 0.001 or less snaps.
	/// </summary>
	protected void _Move(Vector3 target, float smooth, Vector3 offset, float dist)
	{
		m_destPosition = target + Vector3.up * lookOffset + offset * (dist + m_computeDistance);
		
		if (smooth > 0.001f)
		{
			transform.position = Vector3.SmoothDamp(transform.position, m_destPosition, ref m_moveSmoothVelocity, smooth * 0.016666668f);
		}
		else
		{
			transform.position = m_destPosition;
		}
	}
	
	/// <summary>
	/// Pinned uses smooth 0 but still turns at rotationSpeed; every other mode snaps to the
	/// follower.
	/// </summary>
	protected void _MoveToFollowedInstantly()
	{
		m_currentRotation = Quaternion.AngleAxis(yaw, Vector3.up) * Quaternion.AngleAxis(pitch, Vector3.right);
		Vector3 backward = m_currentRotation * Vector3.forward;
		
		transform.forward = -backward;
		
		switch (mode)
		{
		case CameraMode.Pinned:
			if (m_pinPoint != null )
			{
				_DoFollowPinned(0.0f, rotationSpeed);
			}
			break;
			
		case CameraMode.FollowingObject:
		default:
			if (m_follower != null)
			{
				_DoFollowObject(0.0f);
			}
			break;
		}
	}
	
	/// <summary>
	/// Amplitude decays linearly: strength 1, duration 0.5 and timer 0.25 give 1 * 0.01 * 0.5 =
	/// 0.005 units. The rotation jitter adds random values to the quaternion's components.
	/// CameraManager.Instance must exist.
	/// </summary>
	protected void UpdateShaking()
	{
		if (Game.Instance.paused || CameraManager.Instance.canShake == false)
			return;
		
		if (isDebugMode)
			return;
		
		// Shake
		float f1 = 1.0f - m_shakeTimer / Mathf.Max(0.01f, m_shakeDuration);
		float shakeFactor = m_shakeStrength * 0.01f * f1;
		
		Quaternion r = transform.rotation;

		transform.position = m_destPosition + UnityEngine.Random.insideUnitSphere * shakeFactor;
		transform.rotation = new Quaternion(r.x + UnityEngine.Random.Range(-shakeFactor, shakeFactor) * 0.2f,
											r.y + UnityEngine.Random.Range(-shakeFactor, shakeFactor) * 0.2f,
											r.z + UnityEngine.Random.Range(-shakeFactor, shakeFactor) * 0.2f,
											r.w + UnityEngine.Random.Range(-shakeFactor, shakeFactor) * 0.2f);
		
		m_shakeTimer += Time.deltaTime;
		if (m_shakeTimer >= m_shakeDuration)
		{
			m_shaking = false;
			
			transform.rotation = m_shakeOriginalRotation;
			
			if (mode == CameraMode.Pinned && m_pinPoint != null)
			{
				// A turn speed of 100 lets the pinned view re-aim almost at once after the shake.
				_DoFollowPinned(smoothTime, 100);
			}
		}
		else if (m_shakeTimer >= (m_shakeDuration - 0.25f))
		{
		   // smooth shake end
		   float f2 = (m_shakeTimer - (m_shakeDuration - 0.25f)) / 0.25f;
		   // Example: duration 0.5 and timer 0.35 give f2 = (0.35 - 0.25) / 0.25 = 0.4.
		   transform.rotation = Quaternion.Slerp(transform.rotation, m_shakeOriginalRotation, f2);
		}
	}

	/// <summary>
	/// Checks once per frame at end of frame, then calls the callback with the given skipped value.
	/// </summary>
	protected IEnumerator CallOnCutsceneEnd(OnFollowedCurveEnd end, bool skipped)
	{
		// it's dangerous to restore instantly in this callback flow
		// likely conflicting with "SetupPlayer" process and some re-initializing order flow
		// so delay restoration until cut scene waiting is not zero - Admin#156
		while (CutsceneWait.refs > 0)
		{
			yield return new WaitForEndOfFrame();
		}

		end(skipped);
	}

	/// <summary>
	/// Requires m_camera, so it depends on InitAwake having run.
	/// </summary>
	private void UpdateFrustumPlanes()
	{
		m_planes = GeometryUtility.CalculateFrustumPlanes(m_camera);
	}

	public void Store(out IsometricCamera.Storage stor)
	{
		stor = new IsometricCamera.Storage();
		stor.mode = mode;
		stor.smoothTime = smoothTime;
		stor.distance = distance;
		stor.pitch = pitch;
		stor.rotationSpeed = rotationSpeed;
		stor.pinFollowFactor = m_pinFollowFactor;
		stor.pinDragFactor = m_pinDragFactor;

		// Only a follower with a PlayerController is recorded, as "player"; the pin is recorded
		// only if it has a Helper.
		if (m_follower != null && m_follower.GetComponent<PlayerController>())
		{
			stor.follower = "player";
		}

		if (m_pinPoint != null)
		{
			Helper helper = m_pinPoint.GetComponent<Helper>();
			if (helper != null)
			{
				stor.pinPoint = helper.name;
			}
		}
	}

	/// <summary>
	/// A null snapshot is ignored. A pinned snapshot waits for the player if needed;
	/// FollowingObject snaps only once Start has finished. distance is applied after Pin, which had
	/// zeroed it, but a deferred pin later zeroes it again.
	/// </summary>
	public void Restore(IsometricCamera.Storage stor)
	{
		if (stor == null)
		{
			return;
		}

		InitAwake();

		if (stor.mode == CameraMode.Pinned)
		{
			if (stor.follower == "player" && Game.player == null)
			{
				// Player not spawned yet, pin once it exists
				StartCoroutine(DefferedPinOnPlayer(stor.pinPoint, stor.smoothTime, stor.rotationSpeed, stor.pinFollowFactor, stor.pinDragFactor));
			}
			else
			{
				GameObject follower = stor.follower == "player" ? Game.player.gameObject : null;
				RestorePin(stor.pinPoint, follower, stor.smoothTime, stor.rotationSpeed, stor.pinFollowFactor, stor.pinDragFactor);
			}
		}
		else if (stor.mode == CameraMode.FollowingObject && m_startCalled)
		{
			ResetInstantly();
		}

		distance = stor.distance;
		m_initialFollowPlayer = false;
	}

	/// <summary>
	/// An empty name does nothing. An unknown helper pins to null, and the Pinned branch of
	/// LateUpdate then leaves the camera where it is.
	/// </summary>
	private void RestorePin(string pinPoint, GameObject follower, float smoothTime, float rotationSpeed, float pinFollowFactor, float pinDragFactor)
	{
		if (!string.IsNullOrEmpty(pinPoint))
		{
			GameObject pin = null;
			Helper helper = Game.Instance.GetHelper(pinPoint);
			if (helper != null)
			{
				pin = helper.gameObject;
			}
			Pin(pin, follower, smoothTime, rotationSpeed, pinFollowFactor, pinDragFactor);
		}
	}

	private IEnumerator DefferedPinOnPlayer(string pinPoint, float smoothTime, float rotationSpeed, float pinFollowFactor, float pinDragFactor)
	{
		// Checked every frame until the player exists.
		yield return new WaitWhile(() => Game.player == null);

		RestorePin(pinPoint, Game.player.gameObject, smoothTime, rotationSpeed, pinFollowFactor, pinDragFactor);
	}
}
