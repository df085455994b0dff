/*
 * Runs a pooled visual effect made of child particle systems, audio sources, lights, decals,
 * trails, animations and meshes, from spawn through fading to removal. Awake gathers and filters
 * the child components once and caches them with their original values; OnSpawn resets that cached
 * state and starts playback with random chances, and OnDespawn stops it again. OnEnable registers
 * the effect with UpdateManager, and Tick advances a shared fade factor that scales light
 * intensity, audio volume and a mesh cut value, alongside a separate gradient-based particle color
 * fade. Depending on its type, a finished effect schedules its own removal, which returns it to
 * LeanPool and puts back the decals it detached. A static name-keyed dictionary and a static spawn
 * delegate track spawned instances, and Serialize stores only the active, faded-out and finished
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;
using Lean;
using Object = UnityEngine.Object;

#region VikingVFX
[AddComponentMenu("Example Studio/Effects/FX")]
public sealed class FX : UniqueMonoBehaviour, IUpdateable
{
	public static class Uniforms
	{
		/// <summary>
		/// Shader property id, looked up once, for the cut value UpdateFadeables writes to every
		/// faded mesh material.
		/// </summary>
		public static readonly int _CutFactor = Shader.PropertyToID("_CutFactor"); 
	}

    #region Enum types
    /// <summary>
    /// Bit flags that choose which parts a fade touches; All combines the four bits into 15, and
    /// UnityUtils.Unmask tests a single bit.
    /// </summary>
    public enum ComponentMask
    {
        Particles = 1 << 0,
        Audio = 1 << 1,
        Lights = 1 << 2,
        Meshes = 1 << 3,
        All = Particles | Audio | Lights | Meshes
    }

    /// <summary>
    /// Global choice between scaled and unscaled time, copied into each instance's
    /// _useUnscaledDeltaTime when it is spawned.
    /// </summary>
    public enum FXTimeType
    {
        Default,
        UnscaledDeltaTime,
    }

    /// <summary>
    /// DestroyAfterFinished removes the effect once IsFinished holds, FadeOutAfterParticlesFinish
    /// fades it out when no particle system is alive and then switches to DestroyAfterFinished, and
    /// Infinite is not acted on by Tick.
    /// </summary>
    public enum FXType
    {
        DestroyAfterFinished,
        Infinite,
        FadeOutAfterParticlesFinish,
    }
    /// <summary>
    /// RemoveFromScene makes a finished duration fade-out schedule removal; Default only leaves the
    /// effect faded.
    /// </summary>
    public enum FadeOutStyle
    {
        Default,
        RemoveFromScene,
    }
    private enum FadeState
    {
        NoFading,
        FadingIn,
        FadingOut,
    }
    private enum FadeType
    {
        FixedSpeed, //must be updated each frame
        ForDuration, //duration defined at FadeOut start, fade calculated in-game
    }
    public enum LightAnimation
    {
        None,
        Curve,
    }

    public enum RotationFX
    {
        None,
        DirectionAndAngle,
    }
    /// <summary>
    /// States of the gradient-based particle color fade; FadeIn and FadeOut are the running states,
    /// FadedOut and FadedIn the resting ones.
    /// </summary>
    private enum ParticlesFadeState
    {
        FadedOut,
        FadeOut,
        FadeIn,
        FadedIn,
    }

    public enum ShakeAttenuation
    {
        None,
        Linear,
    }
    #endregion

    #region Classes
    /// <summary>
    /// Set of alternative sounds from which one random child source may be played on spawn, with
    /// its own chance, delay range and pitch range.
    /// </summary>
    [System.Serializable]
    public class AudioGroup
    {
        public GameObject group;
        /// <summary>
        /// Only the child sources that have a clip; stays null when group is unassigned, which
        /// makes PlayRandom return null.
        /// </summary>
        private List<AudioSource> _audioSources;
        [Range(0, 100)]
        public int chancePlay = 100;
        [Tooltip("Applies random delay in seconds computed between two values.")]
        public Vector2 playDelay = Vector2.zero;
        [Tooltip("Applies random pitch on played sound (1 + pitchAdjustment)")]
        public Vector2 pitchAdjustment = Vector2.zero;

        /// <summary>
        /// Must run before PlayRandom; Awake calls it for every group. Sources without a clip are
        /// left out, and playOnAwake is cleared so the kept sources only sound when picked.
        /// </summary>
        public void Initialize()
        {
            if (group)
            {
                AudioSource[] audioSources = group.GetComponentsInChildren<AudioSource>();
                if (audioSources != null)
                {
                    _audioSources = new List<AudioSource>();

                    bool usualWarned = false;
                    for (int i = 0; i < audioSources.Length; i++)
                    {
                        AudioSource audio = audioSources[i];
                        if (audio.clip != null)
                        {
                            _audioSources.Add(audio);
                            audio.playOnAwake = false;
                        }
                        else if (!usualWarned)
                        {
                            usualWarned = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks one source and one roll from 0 to 99; the source plays when chancePlay is at least
        /// the roll, so 100 always plays and 30 plays for rolls 0 to 30. Returns the played source
        /// or null, and reports through delay how long playback was postponed.
        /// </summary>
        public AudioSource PlayRandom(out float delay)
        {
            delay = 0f;
            if (_audioSources == null || _audioSources.Count == 0)
                return null;
            int index = Random.Range(0, _audioSources.Count);
            int dice = Random.Range(0, 100);
            if (chancePlay >= dice)
            {
                AudioSource a = _audioSources[index];

                // Pitch is only touched when the range is not near zero; otherwise the source
                // keeps whatever pitch it had, including one set by an earlier call.
                if (Mathf.Abs(pitchAdjustment.x) > 0.001f ||
                    Mathf.Abs(pitchAdjustment.y) > 0.001f)
                {
                    a.pitch = 1f + Random.Range(pitchAdjustment.x, pitchAdjustment.y);
                }

                // A delay below 0.001 s starts playback now and reports zero; for example a range
                // of 0.2 to 0.6 giving 0.4 plays after 0.4 s and reports 0.4.
                var pd = Random.Range(playDelay.x, playDelay.y);
                if (pd < 0.001f)
                {
                    a.enabled = true;
                    a.Play();
                }
                else
                {
                    delay = pd;
                    a.enabled = true;
                    a.PlayDelayed(pd);
                }
                return a;
            }
            return null;
        }
    }

	/// <summary>
	/// Local pose of a decal saved in InitDecals so RemoveFromScene can put it back under this
	/// transform after it was detached.
	/// </summary>
	private class DecalInfo
	{
		public Vector3 localPosition;
		public Quaternion localRotation;
		public Vector3 localScale;
    }
    #endregion

    public delegate void OnFxSpawnedDelegate(FX instance);

    /// <summary>
    /// Invoked by the Spawn methods with each new instance; ClearOnSceneFinish resets it to null.
    /// </summary>
    public static OnFxSpawnedDelegate onFxSpawnedDelegate;
    /// <summary>
    /// Maps GameObject name to instance; an existing key is never replaced, so with duplicate names
    /// only the first registered instance is found.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, FX> instances;

    [EffectPersist]
    public FXType type;

    [Tooltip("Independent on the type. If the parent dies, fade out.")]
	[EffectPersist]
	public bool fadeOnParentDeath = true;
    
	/// <summary>
	/// In fixed-speed fades this amount is added or removed each tick, not per second, so 0.05
	/// takes about 20 ticks to go from 1 to 0.
	/// </summary>
	[Tooltip("Speed at which FX will fade in or out. Fade in will be immediate if set to 1.0")]
	[EffectPersist, Range(0.0f, 1.0f)]
	public float fadeSpeed = 0.05f;

	#region Particles
	public bool particlesFadeOutOverride;
	[ShowWhen("particlesFadeOutOverride")]
	public Gradient particlesFadeOutGradient;
	[ShowWhen("particlesFadeOutOverride")]
	public float particlesFadeOutDuration = 0.5f;
	#endregion

	[Tooltip("When checked, rotation will always be zero even if FX will be attached.")]
    [EffectPersist]
    public bool ignoreRotation = false;

    #region Trails
    /// <summary>
    /// Trails keep the effect unfinished only while its running time is below this many seconds.
    /// </summary>
    public float trailDuration = 2.0f;
    #endregion

    #region CameraShake
    [Header("Camera shake")]
    [EffectPersist]
    public float cameraShakeStrength;
    [EffectPersist]
    public float cameraShakeDuration;
    [Tooltip("Shake is attenuated by distance from camera")]
    public ShakeAttenuation cameraShakeAttenuation;

    [ShowWhen("cameraShakeAttenuation", ShowWhenAttribute.Condition.NotEquals, 0)]
    public float cameraShakeRadiusFrom = 7f;
    [ShowWhen("cameraShakeAttenuation", ShowWhenAttribute.Condition.NotEquals, 0)]
    public float cameraShakeRadiusTo = 15f;
    #endregion

    #region Light animation
    [Header("Light animation")]
    [EffectPersist]
    public LightAnimation lightAnimation;
    [EffectPersist, Range(0.0f, 4.0f)]
    public float lightAnimSpeed = 1.0f;
    [EffectPersist]
    public AnimationCurve lightIntensity = new AnimationCurve();
    #endregion

    [HideInInspector]
    public FX origin;

    [HideInInspector]
    public Transform followTransform;
    
    #region Chances
    [EffectPersist, Range(0, 100)]
    public int chancePlaySound = 100;
    [EffectPersist, Range(0, 100)]
    public int chancePlayOthers = 100;
    [EffectPersist, Range(0, 100)]
    public int chancePlayDecals = 100;
    #endregion
    
    #region Particles
    [EffectPersist]
    [Tooltip("Random particle playback speed")]
    public RandomFloat particlePlaybackSpeed = new RandomFloat(1, 1);
    [EffectPersist]
    [Tooltip("Starting time of particles")]
    public RandomFloat particleTime = new RandomFloat(0, 0);
    #endregion

    [EffectPersist]
    public RotationFX rotationFX;

    [EffectPersist]
    [Tooltip("Separate audio groups")]
    public AudioGroup[] audioGroups;

    [Tooltip("Disables all trails in the moment this FX starts to fade out.")]
    public bool disableTrailsOnFade;

	[Tooltip("When checked, child decals will be detached and attached to scene root.")]
    [EffectPersist]
	public bool globalizeDecals = true;

#region Mesh fading
    public bool fadeMeshes;
    [ShowWhen("fadeMeshes")]
    public float fadeInMeshesDuration;
    [ShowWhen("fadeMeshes")]
    public float fadeOutMeshesDuration;
#endregion

    /// <summary>
    /// Read by UpdateFadeables; only the duration overloads of FadeIn and FadeOut change it, so
    /// fixed-speed fades use whatever mask the last duration call left (All at first).
    /// </summary>
    private ComponentMask _fadeComponentMask = ComponentMask.All;

    /// <summary>
    /// Shared fade level from 0 (hidden) to 1 (fully shown), scaling lights, audio and meshes.
    /// </summary>
    private float _currentFadeFactor = 1.0f;

    [Header("Culling")]
    [EffectPersist]
    [Tooltip("Culling sphere radius")]
    public float cullingRadius = 10.0f;

	public delegate void OnFinishedDelegate(FX instance);
	public OnFinishedDelegate onFinishedDelegate;

#region Components
    Animation[] _animations;
    List<Decal> _decals;
	TrailRenderer[] _trails;
    WreckSpawner _wreckSpawner;
    ParticleMaskController[] _maskedParticleControllers;
    Renderer[] _meshRenderers;
	SimpleParticleTrail _spt;
    List<LightInfo> _lights;
    List<AudioSourceInfo> _audio;
    List<ParticleInfo> _particles;
    #endregion

    [HideInInspector]
    public bool temporary;
    private Coroutine _destroyCoroutine;

    /// <summary>
    /// Frame of the last OnSpawn, used to skip a second spawn in the same frame; OnDespawn sets it
    /// to 0.
    /// </summary>
    private int _spawnFrame = -1;
    /// <summary>
    /// Single gradient reused by LerpGradient for every result it returns.
    /// </summary>
    private Gradient _cachedFadeGradient;

    private float _particlesFadeTimer;
    /// <summary>
    /// Progress of the particle color fade, clamped to 0..1.
    /// </summary>
    private float _rawFadeFactor;
	private ParticlesFadeState _particlesFadeState;
	private FadeState _state;
	private FadeType _fadeType;
	//vars for fading for given duration
	private FadeOutStyle _fadeOutStyle;
	private float _fadeDuration;
	private float _fadeTimer;

	private float _animTimer;
    private float _duration;
    private bool _destroyScheduled;
    private Transform _parent;
    private RPGActor _parentActor;
	private Dictionary<Decal, DecalInfo> _decalInfo;
	/// <summary>
	/// Type restored on each OnSpawn, since Tick turns FadeOutAfterParticlesFinish into
	/// DestroyAfterFinished.
	/// </summary>
	private FXType _originalType;
    private FxExtension _extension;
    /// <summary>
    /// Looping sources started on spawn; while any remain, the audio finish timer stops counting
    /// down and IsFinished keeps returning false.
    /// </summary>
    private List<AudioSource> _loopingAudio;
    /// <summary>
    /// Seconds of sound still expected; set by RegisterPlayingAudio and UpdateFadeables and counted
    /// down in Tick.
    /// </summary>
    private float _audioFinishTimer;
    /// <summary>
    /// Guards RemoveFromScene so the object is handed to LeanPool.Despawn only once until OnSpawn
    /// or OnEnable clears it.
    /// </summary>
    private bool _removedFromScene;
    /// <summary>
    /// Set by any OnSpawn, not only spawns from the pool; OnDisable only unregisters from Game when
    /// it is set.
    /// </summary>
    private bool _spawnedViaPool;
    private bool _detachOnParentActorRemove = true;
    private bool _awakeWasCalled;
    private bool _startWasCalled;
    private bool _useUnscaledDeltaTime;
    private bool _meshMaterialsInstantiated;

    public static FXTimeType fxTimeType = FXTimeType.Default;

    /// <summary>
    /// Runs once per object and builds every cached component list that the spawn, tick and fade
    /// methods later walk; those methods check the lists for null because a category with no
    /// components can leave its list unset.
    /// </summary>
    private void Awake()
    {
	    _spawnedViaPool = false;
	    // Keeps the inspector type so OnSpawn can undo the type change Tick makes.
	    _originalType = type;

	    if (instances == null)
	    {
		    instances = new Dictionary<string, FX>();
	    }
	    
	    // Registers under the object's current name; later Spawn calls register again under the
	    // names they assign.
	    if(!instances.ContainsKey(gameObject.name))
		    instances.Add(gameObject.name, this);
		FxPlatformDisabler platformDisabler = GetComponent<FxPlatformDisabler>();

        #region Audio
        FxAudioLocalizer localizer = GetComponent<FxAudioLocalizer>();
        AudioSource[] audioSources = GetComponentsInChildren<AudioSource>();
        List<AudioSource> audios = new List<AudioSource>();
        bool usualWarned = false;
        for (int i = 0; i < audioSources.Length; i++) {
            AudioSource audio = audioSources[i];
            // A localizer removes sources for other languages by destroying their GameObjects, so
            // anything else on those objects goes too.
            if (localizer != null && !localizer.IsCurrentLanguageAudio(audio)) {
                Destroy(audio.gameObject);
                audioSources[i] = null;
                continue;
            }
            // Only active, enabled sources with a clip are tracked; the rest are never faded,
            // played or checked by IsFinished.
            if (audio.isActiveAndEnabled) {
                if (audio.clip != null) {
                    Utils.ApplyAudioLimitations(audio);
                    audios.Add(audio);
                } else if (!usualWarned) {
                    usualWarned = true;
                }
            }
        }
        #endregion

        #region Particles
        ParticleSystem[] particleSystems = GetComponentsInChildren<ParticleSystem>();
        int numParticleSystems = 0;
        if (particleSystems != null && particleSystems.Length > 0) {
            _particles = new List<ParticleInfo>();
            bool distortionEnabled = PlatformSettings.DistortionParticles;
            for (int i = 0; i < particleSystems.Length; i++) {
                ParticleSystem par = particleSystems[i];
                // Caps each system's particle count at the platform limit; a lower authored value
                // is kept.
                par.maxParticles = Mathf.Min(par.maxParticles, PlatformSettings.MaxFXParticles);

                bool destroyPS = false;
                // The particle system on the root object is never destroyed by the shader or
                // platform checks below.
                if (par.gameObject != gameObject) {
					//Check for particle disablers on distortion shader particles
	                if (!distortionEnabled) {
						ParticleSystemRenderer psr = par.GetComponent<ParticleSystemRenderer>();
		                // With distortion particles off for the platform, child systems whose
		                // material uses the shader named here are removed.
		                if (psr.sharedMaterial != null && psr.sharedMaterial.shader != null && psr.sharedMaterial.shader.name == "Particles/Distortion") {
							destroyPS = true;
		                }
	                }
	                //Check on platform disablers
					if (!destroyPS && platformDisabler != null) {
		                for (int j = 0; j < platformDisabler.particles.Length; j++) {
			                var data = platformDisabler.particles[j];
			                if (!FxPlatformDisabler.PlatformCanSpawn(data.platforms) && (data.particles == par.gameObject)) {
				                destroyPS = true;
			                }
		                }
	                }
                }

                if (destroyPS) {
                    Destroy(par.gameObject);
                    particleSystems[i] = null;
                }
                else
                {
                    numParticleSystems++;
                    ParticleInfo info = new ParticleInfo(par);

                    info.origLoop = par.main.loop;
                    info.origEmission = par.emission.enabled;

                    // Original colors are captured only when the particle fade override is on,
                    // since only UpdateParticlesFading uses them.
                    if (particlesFadeOutOverride) {
	                    if (par.colorOverLifetime.enabled) {
		                    info.origColorOverLifeTime = par.colorOverLifetime.color;
	                    }
	                    if (par.trails.enabled) {
		                    info.origColorOverTrail = par.trails.colorOverTrail;
		                    info.origColorOverLifeTimeTrail = par.trails.colorOverLifetime;
	                    }
                    }

                    _particles.Add(info);
                }
            }
        }
        #endregion

        _animations = GetComponentsInChildren<Animation>();
        _wreckSpawner = GetComponent<WreckSpawner>();
        _extension = GetComponent<FxExtension>();

        #region Trails
		// Disabled trail renderers are destroyed and, if any were, the array is fetched again.
		_trails = GetComponentsInChildren<TrailRenderer>();

		// Modify trail render collection in case one or more are disabled.
		if(_trails != null)
		{
			int length = _trails.Length;
			int disabledObjectCount = 0;

			for(int i = 0; i != length; ++i)
			{
				if(_trails[i].enabled == false)
				{
					GameObject.Destroy(_trails[i]);
					disabledObjectCount++;
				}
			}

			if(disabledObjectCount > 0)
			{
				_trails = GetComponentsInChildren<TrailRenderer>();
			}
		}
		#endregion
        
        if (audioGroups != null) {
            for (int i = 0, iEnd = audioGroups.Length; i != iEnd; ++i) {
                AudioGroup g = audioGroups[i];
                g.Initialize();
            }
        }

        #region Lights
        Light[] lights = GetComponentsInChildren<Light>();
        if (lights != null) {
            // When the platform disabler rules out lights, they are just switched off and _lights
            // stays null, so fades and light animation never touch them.
            if (platformDisabler && !FxPlatformDisabler.PlatformCanSpawn(platformDisabler.lights)) {
                for (int i = 0; i < lights.Length; i++) {
                    Light light = lights[i];
                    light.enabled = false;
                }
            }
            else
            {
                _lights = new List<LightInfo>();
                for (int i = 0; i < lights.Length; i++) {
                    Light light = lights[i];
                    LightInfo info = new LightInfo(light);
                    info.origIntensity = light.intensity;
                    _lights.Add(info);

                    // enable/disable shadows on non-directional lights based on platform
                    if ((light.type != LightType.Directional) && Game.Instance && !PlatformSettings.NonDirectionalLightsCanCastShadows) {
                        light.shadows = LightShadows.None;
                    }
                }
            }
        }
        #endregion

        #region AudioSource
        if (audios.Count > 0) {
            _audio = new List<AudioSourceInfo>();
            for (int i = 0; i < audios.Count; i++) {
                AudioSource source = audios[i];
                AudioSourceInfo info = new AudioSourceInfo(source);
                info.origVolume = source.volume;
                _audio.Add(info);
                // Sources without a mixer group are offered the "effects" group; all tracked
                // sources are stopped so that only OnSpawn starts them.
                if (source.outputAudioMixerGroup == null) {
                    AudioManager.AssignAudioMixerGroupIfPossible("effects", source);
                }
                source.Stop();
            }
        }
        #endregion

        #region Decals
        InitDecals();
        #endregion

        _maskedParticleControllers = GetComponentsInChildren<ParticleMaskController>();

        for (int i = 0; i < _maskedParticleControllers.Length; i++) {
            // Controllers are reset with true here and with false in OnDespawn.
            _maskedParticleControllers[i].Reset(true);
        }

        if (fadeMeshes) {
            // Mesh renderers are collected only when mesh fading is on, so turning fadeMeshes on
            // after Awake leaves _meshRenderers null.
            _meshRenderers = GetComponentsInChildren<Renderer>();
        }

        _spt = GetComponentInChildren<SimpleParticleTrail>();

        _awakeWasCalled = true;
    }

    /// <summary>
    /// An effect hidden before its first Start, as FadeOut does when called early, skips OnSpawn;
    /// _startWasCalled is set either way.
    /// </summary>
    private void Start() {
        if (IsFadedOut()) {
            _startWasCalled = true;
            return;
        }
        OnSpawn();
        _startWasCalled = true;
    }

    /// <summary>
    /// Counterpart to OnSpawn: clears and stops the particles and turns emission off, resets mask
    /// controllers, checks parent death once more and fires onFinishedDelegate.
    /// </summary>
    public void OnDespawn()
    {
        // A temporary effect revives its wreck spawner on despawn.
        if (temporary && wreckSpawner != null) {
            wreckSpawner.Revive();
        }

        #region Particles
        if (_particles != null) {
            for (int i = 0; i < _particles.Count; i++) {
                ParticleInfo info = _particles[i];
                if (info == null || info.particles == null) {
                    continue;
                }
                info.particles.Clear();
                info.particles.Stop();
                // necessary to disable so it won't play when spawned again
                var mod = info.particles.emission;
                mod.enabled = false;
            }
        }
        #endregion

        for (int i = 0; i < _maskedParticleControllers.Length; i++) {
            _maskedParticleControllers[i].Reset(false);
        }

        UpdateParentDeath();

        if (onFinishedDelegate != null) {
            onFinishedDelegate(this);
        }

		// Resetting to 0 lets an OnSpawn later in this same frame run instead of being skipped by
		// its frame check.
		_spawnFrame = 0;
    }

    /// <summary>
    /// Resets state left by a previous use and starts every part; runs from Start on first use and
    /// may be called again for pooled reuse. Outside deserialization, a second call in the same
    /// frame returns at once.
    /// </summary>
    public void OnSpawn()
    {
        if (_spawnFrame == Time.frameCount && !VikingSerialization.isDeserializing)
            return; // already spawned in this frame

        _state = FadeState.NoFading;
        type = _originalType;

        // reset stav
        _destroyScheduled = false;
        _currentFadeFactor = 1.0f;
        _audioFinishTimer = 0.0f;
       
        if (_loopingAudio != null)
        {
            _loopingAudio.Clear();
        }

        #region Lights
        if (_lights != null) {
            for (int i = 0; i < _lights.Count; i++) {
                LightInfo linfo = _lights[i];
                if (linfo == null || linfo.light == null) {
                    continue;
                }
                linfo.light.enabled = true;
                // _currentFadeFactor was just set to 1, so each light gets back its original
                // intensity.
                linfo.light.intensity = linfo.origIntensity * _currentFadeFactor;
            }
        }
        #endregion

        #region AudioSources
        if (_audio != null) {
            bool playing = false;
            for (int i = 0; i < _audio.Count; i++) {
                AudioSourceInfo info = _audio[i];
                if (info == null || info.source == null) {
                    continue;
                }
                info.source.volume = info.origVolume;
                info.source.enabled = true;
                // Sources still playing from before are registered and block the random pick
                // below, so no second sound is started.
                if (info.source.isPlaying) {
                    playing = true;
                    RegisterPlayingAudio(info.source);
                }

                // obnovit scale
                if (info.source.gameObject != gameObject)
                    info.source.gameObject.transform.localScale = Vector3.one;
            }

            if (!playing && _audio.Count > 0) {
                // Without audio groups, one tracked source is picked at random and played when
                // chancePlaySound is at least the roll; with groups, every group rolls and plays
                // on its own.
                if (audioGroups == null || audioGroups.Length == 0) {
                    int playIndex = Random.Range(0, _audio.Count);
                    int opChance = Random.Range(0, 100);
                    if (chancePlaySound >= opChance) {
                        AudioSourceInfo info = _audio[playIndex];
                        if (info.source.isActiveAndEnabled) {
	                        info.source.Play();
	                        RegisterPlayingAudio(info.source);
                        }
                    }
                } else {
	                for (int i = 0; i < audioGroups.Length; i++) {
		                AudioGroup g = audioGroups[i];
		                float delay = 0f;
		                AudioSource source = g.PlayRandom(out delay);
		                if (source != null) {
			                RegisterPlayingAudio(source, delay);
		                }
	                }
                }
            }
            // Any tracked source that is not playing now is disabled, leaving only sounding
            // sources enabled.
            for (int i = 0; i < _audio.Count; i++) {
                AudioSourceInfo info = _audio[i];
                if (info == null || info.source == null) {
                    continue;
                }
                info.source.enabled = info.source.isPlaying;
            }
        }
        #endregion

        bool playOthers = false;

        // One roll serves both checks, so with others at 50 and decals at 30 a roll of 40 plays
        // particles and shake but no decals, and decals play only when others do whenever their
        // chance is the lower one.
        int dice = Random.Range(0, 100);
        if (chancePlayOthers > dice) {
            playOthers = true;
        }
        bool playDecals = false;

        if (chancePlayDecals > dice) {
            playDecals = true;
        }

        #region Decals
        if (_decals != null) {
            for (int i = 0; i < _decals.Count; i++) {
                Decal d = _decals[i];
                if (d) {
                    d.destroyOnFinish = false;

                    if (!playDecals) {
                        d.gameObject.SetActive(false);
                        continue;
                    }

                    d.gameObject.SetActive(true);

                    // Detached decals stay in the scene when the effect moves; RemoveFromScene
                    // re-parents them and restores the saved pose.
                    if (globalizeDecals) {
                        d.transform.parent = null;
                        d.SaveOriginalScale();
                    }
                    d.ignorePitchRoll = true;
                    d.OnSpawn();
                }
            }
        }
        #endregion

        #region CameraShake
        // Shake needs both duration and strength above 0.001 and also the shared "others" roll.
        if (cameraShakeDuration > 0.001f && cameraShakeStrength > 0.001f) {
            IsometricCamera camera = Game.Instance.isometricCamera;
            if (camera && playOthers) {
                float attenuationFactor = 1.0f;
                if (cameraShakeAttenuation != ShakeAttenuation.None) {
                    Vector3 otherPosition = camera.transform.position;
                    // Distance is measured from the transition target during a camera transition,
                    // else from the followed object, else from the camera itself.
                    if (camera.mode == IsometricCamera.CameraMode.TransitionToObject) {
                        otherPosition = camera.currentTransitionTarget;
                    } else if (camera.GetFollower()) {
                        otherPosition = camera.GetFollower().transform.position;
                    }
                    attenuationFactor = CalcShakeAttenuation(otherPosition);
                }
                // Attenuation scales strength and duration alike, so a factor of 0.5 halves both.
                camera.Shake(transform.position, cameraShakeStrength * attenuationFactor, cameraShakeDuration * attenuationFactor);
            }
        }
        #endregion

        #region Particles

        if (_particles != null) {
            for (int i = 0; i < _particles.Count; i++) {
                ParticleInfo info = _particles[i];
                if (info == null || info.particles == null) {
                    continue;
                }
                info.particles.playbackSpeed = particlePlaybackSpeed.Randomize();
                info.particles.time = particleTime.Randomize();
                // A failed "others" roll deactivates the particle objects, and IsFinished skips
                // inactive systems, so they do not hold the effect open.
                info.particles.gameObject.SetActive(playOthers);
                var mod = info.particles.main;
                // Loop and emission are restored because OnDespawn, FadeOut, Stop or Hide may have
                // turned them off during the previous use.
                mod.loop = info.origLoop;
                var mod2 = info.particles.emission;
                mod2.enabled = info.origEmission;
                info.particles.Play();
            }
			
            FadeInParticles(ParticlesFadeState.FadeIn);
        }
        #endregion

        if (_wreckSpawner != null) {
            _wreckSpawner.Reset();
            _wreckSpawner.SpawnWrecks();
        }

        #region Trails
        if (_trails != null) {
            for (int i = 0, iEnd = _trails.Length; i != iEnd; ++i) {
                TrailRenderer tr = _trails[i];
                if (tr != null) {
                    tr.enabled = true;
                    tr.Clear();
                }
            }
        }
        #endregion

        if (_maskedParticleControllers != null) {
            for (int i = 0; i < _maskedParticleControllers.Length; i++) {
                _maskedParticleControllers[i].Play(true);
            }
		}
		_spawnedViaPool = true;

        #region Game registrations

        if (Game.Instance) {
            Game.Instance._AddFX(this);
        }
        #endregion

        // get spawn frame
        _spawnFrame = Time.frameCount;
        _duration = 0.0f;
        _animTimer = 0.0f;

        // disable non-looped animations
        UpdateAnimations();

        // reset info
        _parent = null;

        // apply ignore rotation
        if (ignoreRotation) {
            transform.rotation = Quaternion.identity;
        }

        _removedFromScene = false;

        // With mesh fading on, the factor restarts from 0 over fadeInMeshesDuration, overriding
        // the 1.0 set earlier in this method.
        if (fadeMeshes) {
            FadeIn(fadeInMeshesDuration, FadeOutStyle.Default);
        }
    }

    /// <summary>
    /// Looping sources that stopped while the object was disabled are restarted, and a re-enabled
    /// object may be removed again.
    /// </summary>
    public void OnEnable()
    {
        UpdateManager.Register(this);
        if (_loopingAudio != null) {
            for (int i = 0; i < _loopingAudio.Count; i++) {
                AudioSource _as = _loopingAudio[i];
                if (_as.isPlaying == false) {
                    _as.Play();
                }
            }
        }
        _removedFromScene = false;
    }

    public void OnDisable()
    {
        UpdateManager.Unregister(this);
        if (Game.Instance && _spawnedViaPool) {
            Game.Instance._RemoveFX(this);
        }
	}

    /// <summary>
    /// Caches the parent and its actor whenever the parent changes and starts a fade-out once that
    /// actor is dead; a running fade-out is not restarted.
    /// </summary>
    public void UpdateParentDeath()
    {
        if (fadeOnParentDeath) {
            if (transform.parent != _parent) {
                _parent = transform.parent;
                if (_parent != null) {
                    _parentActor = _parent.GetComponent<RPGActor>();
                    if (_parentActor == null) {
                        _parentActor = _parent.GetComponentInParent<RPGActor>();
                    }
                } else {
                    _parentActor = null;
                }
            }

            // The actor is looked up only on the tick where the parent changes and kept, so a
            // later death is noticed on the next tick.
            if (_parent != null && _parentActor != null && _parentActor.isDead && _state != FadeState.FadingOut) {
                FadeOut(ComponentMask.All, 3.0f);
            }
        }
    }

    /// <summary>
    /// Order matters: type checks may start a fade or schedule removal, then parent death, fade
    /// factor, particle colors and lights are updated, and the clocks advance last with this
    /// instance's delta time.
    /// </summary>
    public void Tick()
    {
        if (type == FXType.DestroyAfterFinished) {
            if (IsFinished()) {
                // Called on every finished tick, but RemoveFromSceneDelayed ignores calls after
                // the first until OnSpawn clears the flag.
                RemoveFromSceneDelayed(1.0f);
            }
        } else if (type == FXType.FadeOutAfterParticlesFinish) {
            // With no particle systems, or only null entries, the effect counts as finished at
            // once.
            bool finished = true;

	        if (_particles != null) {
		        for (int i = 0; i < _particles.Count; i++) {
			        ParticleInfo info = _particles[i];
			        if (info == null || info.particles == null) {
				        continue;
			        }
                    
			        if (info.particles.IsAlive()) {
				        finished = false;
				        break;
			        }
		        }
	        }

	        if (finished) {
		        if (fadeMeshes) {
			        FadeOut(fadeOutMeshesDuration, FadeOutStyle.Default);
		        } else {
			        FadeOut();
		        }
				// From here the effect waits for IsFinished and then removes itself, as a
				// DestroyAfterFinished effect does.
				type = FXType.DestroyAfterFinished;
			}
		}

        if (!_destroyScheduled) {
            UpdateParentDeath(); // pokud se mel FX smazat zdedeny, nesmazu je
        }

        UpdateFading();
        UpdateParticlesFading();
        UpdateAnimations();

        float dt = deltaTime;

        _duration += dt;
	    // The sound countdown only runs while no looping source is registered.
	    if (_loopingAudio == null || _loopingAudio.Count == 0) {
		    _audioFinishTimer -= dt;
	    }

        if (followTransform != null) {
            transform.position = followTransform.position;
        }
    }
    
    /// <summary>
    /// Clears rotation again after the frame's movement so an attached effect stays unrotated.
    /// </summary>
    public void LateTick()
    {
        // apply ignore rotation
        if (ignoreRotation) {
            transform.rotation = Quaternion.identity;
        }
    }

    private void OnDestroy()
    {
		// Removes whatever entry has this name, which may belong to another instance of the same
		// name.
		if(instances != null)
	        instances.Remove(gameObject.name);
    }

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, cullingRadius);
        if (cameraShakeAttenuation != ShakeAttenuation.None) {
            Gizmos.color = new Color(0.5f, 0f, 0f);
            Gizmos.DrawWireSphere(transform.position, cameraShakeRadiusFrom);
            Gizmos.color = new Color(1f, 0f, 0f);
            Gizmos.DrawWireSphere(transform.position, cameraShakeRadiusTo);
        }
    }

	#region Camera Shake
    /// <summary>
    /// Returns 1 inside cameraShakeRadiusFrom, 0 beyond cameraShakeRadiusTo, and a linear drop
    /// between; with 7 and 15, a distance of 11 gives 1 - 4/8 = 0.5.
    /// </summary>
    private float CalcShakeAttenuation(Vector3 dst)
    {
        float distance = Utils.Distance(transform.position, dst);
        switch (cameraShakeAttenuation) {
            case ShakeAttenuation.None:
                return 1.0f;
            case ShakeAttenuation.Linear:
                if (distance < cameraShakeRadiusFrom) {
                    return 1.0f;
                }
                if (distance > cameraShakeRadiusTo) {
                    return 0.0f;
                }
                return 1.0f - (distance - cameraShakeRadiusFrom) / (cameraShakeRadiusTo - cameraShakeRadiusFrom);
        }
        return 1.0f;
    }
    #endregion

    #region public static methods and members
    /// <summary>
    /// Drops the static registry and spawn listeners so nothing from the previous scene is kept;
    /// instances is left null until the next Awake.
    /// </summary>
    public static void ClearOnSceneFinish()
    {
        if (instances != null) {
            instances.Clear();
            instances = null;
        }

        onFxSpawnedDelegate = null;
    }

    /// <summary>
    /// True only when nothing is fading, Awake has run and no part is still active: sound,
    /// particles, animations, decals, trails, wrecks and the simple particle trail.
    /// </summary>
    public bool IsFinished()
    {
        if (_state != FadeState.NoFading || !_awakeWasCalled)
            return false;

        if (_audio != null && _audio.Count > 0) {
            // The timer must drop below -0.1, giving 0.1 s of slack; a 2 s clip with a 0.5 s delay
            // starts at 2.5 and lets the effect finish after about 2.6 s.
            if (_audioFinishTimer + 0.1f > 0.0f || _loopingAudio != null && _loopingAudio.Count > 0) {
                return false;
            }
        }

        #region Particles
        if (_particles != null) {
            for (int i = 0; i < _particles.Count; i++) {
                ParticleInfo info = _particles[i];
                if (info == null || info.particles == null) {
                    continue;
                }
                if (info.particles.gameObject.activeSelf == false)
                    continue;

                // With a non-empty guid, looping systems never finish, and unless the guid starts
                // with 'S' an enabled emission also keeps the effect alive.
                bool isPersistable = guid.Length > 0;

                if (info.particles.particleCount > 0 || (isPersistable && info.particles.main.loop)) {
                    return false;
                }

                if (isPersistable && guid[0] != 'S') {
                    if (info.particles.emission.enabled) {
                        return false;
                    }
                }
            }
        }
        #endregion

        if (_animations != null) {
            for (int i = 0; i < _animations.Length; i++) {
                if (_animations[i].isPlaying) {
                    return false;
                }
            }
        }

        #region Decals
        if (_decals != null) {
            for (int i = 0; i < _decals.Count; i++) {
                Decal d = _decals[i];
                if (d.gameObject.activeSelf == false)
                    continue;
                if (d.active) {
                    return false;
                }
            }
        }
        #endregion

        // Trails hold the effect open only during the first trailDuration seconds, and any
        // non-null entry counts.
        if (_trails != null && _duration < trailDuration) {
			for(int i = 0; i != _trails.Length; ++i) {
				if (_trails[i] != null) {
					return false;
				}
			}
        }

        if ((_wreckSpawner != null) && _wreckSpawner.spawned && (_wreckSpawner.numActiveWrecks > 0))
            return false;

		if(_spt && !_spt.Finished) {
			return false;
		}

        return true;
    }
    /// <summary>
    /// Takes an instance from LeanPool at the given pose, copies the prefab's scale, names it "FX
    /// (prefab name)", links it to the prefab, assigns a new guid and time mode, registers it and
    /// fires onFxSpawnedDelegate.
    /// </summary>
    public static GameObject Spawn(FX efx, Vector3 position, Quaternion rotation)
    {
        if (efx == null) {
            return null;
        }

        GameObject pfx_go = LeanPool.Spawn(efx.gameObject, position, rotation);
        pfx_go.transform.localScale = efx.transform.localScale;
        pfx_go.name = string.Format("FX ({0})", efx.name);

        FX pfx = pfx_go.GetComponent<FX>();
        pfx.origin = efx;
        pfx.guid = Game.GetSpawnedFxGuid();

        // Requires instances to exist, which Awake of some FX ensures.
        if (!instances.ContainsKey(pfx.gameObject.name))
            instances.Add(pfx.gameObject.name, pfx);
        
        // nastavit defaultny casovy typ updatu
        pfx._useUnscaledDeltaTime = (fxTimeType == FXTimeType.UnscaledDeltaTime);

        if (onFxSpawnedDelegate != null) {
            onFxSpawnedDelegate(pfx);
        }
        
        return pfx_go;
    }

    /// <summary>
    /// Same as the plain position overload but also sets followTransform, so Tick keeps moving the
    /// effect to that transform's position.
    /// </summary>
    public static GameObject Spawn(FX efx, Vector3 position, Quaternion rotation, Transform followTransform)
    {
        if (efx == null) {
            return null;
        }

        GameObject pfx_go = LeanPool.Spawn(efx.gameObject, position, rotation);
        pfx_go.transform.localScale = efx.transform.localScale;
        pfx_go.name = string.Format("FX ({0})", efx.name);

        FX pfx = pfx_go.GetComponent<FX>();
        pfx.origin = efx;
        pfx.guid = Game.GetSpawnedFxGuid();
        pfx.followTransform = followTransform;
        if(!instances.ContainsKey(pfx.gameObject.name))
            instances.Add(pfx.gameObject.name, pfx);

        // nastavit defaultny casovy typ updatu
        pfx._useUnscaledDeltaTime = (fxTimeType == FXTimeType.UnscaledDeltaTime);

        if (onFxSpawnedDelegate != null) {
            onFxSpawnedDelegate(pfx);
        }
        
        return pfx_go;
    }

    /// <summary>
    /// Builds a name that includes the spawning parent and forwards to the named overload.
    /// </summary>
    public static GameObject Spawn(FX efx, Transform parent, bool attach = false, bool ensureActiveWhenAttached = true)
    {
        if (efx == null || parent == null) {
            return null;
        }

        string name = string.Format("FX ({0}) [spawned by: {1}]", efx.name, parent.gameObject.name);
        return Spawn(efx, parent, name, attach, ensureActiveWhenAttached);
    }

    /// <summary>
    /// Spawns at the parent's pose, then renames and registers the instance again under the given
    /// name. With attach, the effect becomes a child at zero local offset, keeping the parent's
    /// rotation from spawn; followTransform is cleared either way.
    /// </summary>
    public static GameObject Spawn(FX efx, Transform parent, string spawnedFXName, bool attach = false, bool ensureActiveWhenAttached = true)
    {
        if (efx == null || parent == null) {
            return null;
        }

        // An inactive parent chain is activated first when attaching, unless the caller turns that
        // off.
        if (attach && !parent.gameObject.activeInHierarchy && ensureActiveWhenAttached) {
            ActivateGameObjectRecursively(parent);
        }

        GameObject pfx_go = Spawn(efx, parent.position, parent.rotation);
        pfx_go.name = spawnedFXName;

        FX pfx = pfx_go.GetComponent<FX>();
        if(!instances.ContainsKey(pfx.gameObject.name))
            instances.Add(pfx.gameObject.name, pfx);

        if (attach) {
            pfx_go.transform.parent = parent;
            pfx_go.transform.localPosition = Vector3.zero;
        }

        pfx.followTransform = null;

        // nastavit defaultny casovy typ updatu
        pfx._useUnscaledDeltaTime = (fxTimeType == FXTimeType.UnscaledDeltaTime);

        if (onFxSpawnedDelegate != null) {
            onFxSpawnedDelegate(pfx);
        }

        return pfx_go;
    }

	/// <summary>
	/// Handles a pooled result that is a component or a GameObject, copies the prefab scale,
	/// optionally re-parents without resetting local position, and sets guid and time mode on the
	/// FX found.
	/// </summary>
	public static T Spawn<T>(FX efx, Transform parent, bool attach = false, bool ensureActiveWhenAttached = true) where T : Object {
		if (efx == null || parent == null) {
			return null;
		}

		if (attach && !parent.gameObject.activeInHierarchy && ensureActiveWhenAttached) {
			ActivateGameObjectRecursively(parent);
		}

		T pfx_go = LeanPool.Spawn(efx, parent.position, parent.rotation) as T;
		pfx_go.name = string.Format("FX ({0}) [spawned by: {1}]", efx.name, parent.gameObject.name);
		Component spawnedComponent = pfx_go as Component;

		if (spawnedComponent != null) {
			spawnedComponent.transform.localScale = efx.transform.localScale;
			if (attach) {
                spawnedComponent.transform.parent = parent;
            }
		} else if (pfx_go is GameObject) {
			GameObject goGO = pfx_go as GameObject;
            goGO.transform.localScale = efx.transform.localScale;
			if (attach) {
                goGO.transform.parent = parent;
            }
		}

	    FX pfx = pfx_go as FX;
	    if (pfx != null) {
			pfx.guid = Game.GetSpawnedFxGuid();
		    pfx._useUnscaledDeltaTime = (fxTimeType == FXTimeType.UnscaledDeltaTime);
		    pfx.followTransform = null;

			if (onFxSpawnedDelegate != null) {
				onFxSpawnedDelegate(pfx);
			}
		} else if (pfx_go is GameObject) {
		    pfx = (pfx_go as GameObject).GetComponent<FX>();
			if (pfx != null) {
				pfx.guid = Game.GetSpawnedFxGuid();
				pfx._useUnscaledDeltaTime = (fxTimeType == FXTimeType.UnscaledDeltaTime);

				if (onFxSpawnedDelegate != null) {
					onFxSpawnedDelegate(pfx);
				}
			}
		}

		return pfx_go;
	}

    /// <summary>
    /// Activates the object and walks up while the parent is still inactive in the hierarchy; a
    /// transform with an Actor component stops the walk and is not activated.
    /// </summary>
    private static void ActivateGameObjectRecursively(Transform go)
    {
        if (go != null) {
            if (go.GetComponent<Actor>()) {
                return;
            }

            go.gameObject.SetActive(true);
            if (go.parent != null && !go.parent.gameObject.activeInHierarchy) {
                ActivateGameObjectRecursively(go.parent);
            }
        }
    }

    /// <summary>
    /// Starts a fade-in with the current _fadeType and timer; the duration overload calls this and
    /// then switches to a timed fade.
    /// </summary>
    public void FadeIn()
    {
        _state = FadeState.FadingIn;
		if (_spt) {
			_spt.FadeInTrails();
		}

        FadeInParticles(ParticlesFadeState.FadeIn);
    }

    /// <summary>
    /// Fade out is performed by either FixedSpeed or ForDuration fade type. 
    /// Selection is made based on supplied parameters.
    /// If duration is supplied, the latter is choosed.
    /// </summary>
    public void FadeOut(ComponentMask componentMask = ComponentMask.All, float particleClearLifetimeTreshold = 3.0f)
    {
        // The extension is told only when a fade-out begins, not when it is repeated.
        if (_extension != null) {
            if (_state != FadeState.FadingOut) {
                _extension.OnFadeOutBegan(this);
            }
        }

        _state = FadeState.FadingOut;
        _fadeType = FadeType.FixedSpeed;
        
        #region Particles
        // The mask only gates the particle step; decals, trails, looping audio and the simple
        // trail are handled whatever mask is passed.
        if (UnityUtils.Unmask((int) componentMask, (int) ComponentMask.Particles))
        {
            if (_particles != null) {
                for (int i = 0; i < _particles.Count; i++) {
                    ParticleInfo info = _particles[i];
                    if (info == null || info.particles == null) {
                        continue;
                    }
					var par = info.particles;
					var main = par.main;
					var emission = par.emission;
                    // zastavi se jen generovani novych, existujici dozivaji
                    main.loop = false;
                    emission.enabled = false;

					// Systems whose constant start lifetime is above the threshold are cleared at
					// once; with the default 3, a 5 s lifetime is cleared while a 2 s one runs
					// out.
					if (main.startLifetime.constant > particleClearLifetimeTreshold) {
						par.Clear();
					}
				}
            }
        }
        #endregion

        #region Decals
        if (_decals != null) {
            for (int i = 0; i < _decals.Count; i++) {
                Decal d = _decals[i];
                d.FadeOut();
                d.infiniteDuration = false;
            }
        }
        #endregion
        
		if(disableTrailsOnFade) {
	        #region Trails
	        if (_trails != null) {
		        for (int i = 0, iEnd = _trails.Length; i != iEnd; ++i) {
			        TrailRenderer tr = _trails[i];
			        if (tr != null) {
				        tr.Clear();
				        tr.enabled = false;
			        }
		        }
	        }
	        #endregion
		}

        // Clearing the list lets the audio countdown resume, so looping sound no longer keeps
        // IsFinished false.
        if(_loopingAudio != null) {
            _loopingAudio.Clear();
        }

		if(_spt) {
			_spt.FadeOutTrails();
		}

		// if FX was not spawned and FadeOut is called before first
		// OnSpawn, that means before Start, we call Hide() and set 
		// Start to be skipped. 
		if(!_startWasCalled) {
			// Hide sets the factor to 0 and the state back to NoFading, so Start then skips
			// OnSpawn and nothing fades afterwards.
			Hide();
		}

        FadeInParticles(ParticlesFadeState.FadeOut);
    }

    /// <summary>
    /// Runs the fixed-speed fade-out, then switches to a timed fade whose factor falls linearly
    /// over duration seconds, with a floor of 0.1 s.
    /// </summary>
    public void FadeOut(float duration, FadeOutStyle style, ComponentMask componentMask = ComponentMask.All, float particleClearLifetimeTreshold = 3.0f)
    {
        FadeOut(componentMask, particleClearLifetimeTreshold);
        _fadeType = FadeType.ForDuration;
        _fadeDuration = duration;
        _fadeTimer = 0f;
        _fadeOutStyle = style;
        _fadeComponentMask = componentMask;
    }

	public void FadeIn(float duration, FadeOutStyle style, ComponentMask componentMask = ComponentMask.All) {
		FadeIn();
		_fadeType = FadeType.ForDuration;
		_fadeDuration = duration;
		_fadeTimer = 0f;
		_fadeOutStyle = style;
		_fadeComponentMask = componentMask;
	}

    /// <summary>
    /// Ends everything at once except the fade factor: sound stops, particles are cleared, decals
    /// vanish and animations stop, while lights and volume still fade at fixed speed.
    /// </summary>
    public void Stop()
    {
        _state = FadeState.FadingOut;
        _fadeType = FadeType.FixedSpeed;
        
        #region AudioSource
        if (_audio != null) {
            for (int i = 0; i < _audio.Count; i++) {
                AudioSourceInfo info = _audio[i];
                if (info == null || info.source == null) {
                    continue;
                }

                AudioSource source = info.source;
                if (source.isPlaying) {
                    source.Stop();
                }
            }
            
	        if (_loopingAudio != null) {
		        _loopingAudio.Clear();
	        }
        }
        #endregion

        #region Particles
        if (_particles != null) {
            for (int i = 0; i < _particles.Count; i++) {
                ParticleInfo info = _particles[i];
                if (info == null || info.particles == null) {
                    continue;
                }

                // zastavi se jen generovani novych, existujici dozivaji
                var main = info.particles.main;
                main.loop = false;
                var emiss = info.particles.emission;
                emiss.enabled = false;

                info.particles.Clear();
                info.particles.Stop();
            }
        }
        #endregion

        #region Decals
        if (_decals != null) {
            for (int i = 0; i < _decals.Count; i++) {
                Decal d = _decals[i];
                d.FadeOutInstantly();
            }
        }
        #endregion

        if (_animations != null) {
            for (int i = 0; i < _animations.Length; i++) {
                Animation anim = _animations[i];
                if (anim.isPlaying) {
                    anim.Stop();
                }
            }
        }
    }

    /// <summary>
    /// Sets the factor to 0 immediately and applies it, stops emission and decals, and leaves the
    /// state at NoFading.
    /// </summary>
    public void Hide()
    {
        EnableParticles(false, true);
        if (_decals != null) {
            for (int i = 0; i < _decals.Count; i++) {
                Decal d = _decals[i];
                d.infiniteDuration = false;
                d.FadeOutInstantly();
            }
        }

        _state = FadeState.NoFading;
        _currentFadeFactor = 0.0f;
        UpdateFadeables();
    }

    /// <summary>
    /// Restores lights, volume and meshes to full at once; particles and decals are not restarted.
    /// </summary>
    public void Show()
    {
        _state = FadeState.NoFading;
        _currentFadeFactor = 1.0f;
        UpdateFadeables();
    }

    /// <summary>
    /// Uses thresholds near 0 and 1 because fixed-speed steps can stop just short of either end.
    /// </summary>
    public bool IsFadedOut()
    {
        return _currentFadeFactor <= 0.0001f;
    }

    public bool IsFadedIn()
    {
        return _currentFadeFactor >= 0.9999f;
    }

    /// <summary>
    /// Only the first call schedules removal; later calls do nothing until OnSpawn clears the flag.
    /// </summary>
    public void RemoveFromSceneDelayed(float delay)
    {
        if (!_destroyScheduled) {
            _destroyScheduled = true;
            _destroyCoroutine = Game.DoCoroutine(_RemoveFromSceneDelayed(delay));
        }
    }
    
    /// <summary>
    /// Stops pending coroutines unless called from the removal coroutine itself, brings detached
    /// decals back under this transform in their saved pose, and hands the object to
    /// LeanPool.Despawn once.
    /// </summary>
    public void RemoveFromScene(bool destroyUnpooled = true, bool stopCoroutines = true)
    {
        if (stopCoroutines) {
            StopAllCoroutines();
            if (_destroyCoroutine != null) {
                Game.DoStopCoroutine(_destroyCoroutine);
            }
        }

	    // Unity's overloaded equality makes this true for a destroyed component, which ends the
	    // call before any transform access.
	    if (this == null) {
		    return;
	    }

        transform.parent = null;
	    
        if (_decals != null) {
            for (int i = 0; i < _decals.Count; i++) {
                Decal d = _decals[i];
                d.transform.parent = transform;
                d.gameObject.SetActive(false);
                if (_decalInfo.ContainsKey(d)) {
                    DecalInfo dinfo = _decalInfo[d];
                    d.transform.localPosition = dinfo.localPosition;
                    d.transform.localRotation = dinfo.localRotation;
                    d.transform.localScale = dinfo.localScale;
                }
            }
        }
        if (!_removedFromScene && gameObject.transform != null) {
            LeanPool.Despawn(gameObject, 0, destroyUnpooled);
        }
        _removedFromScene = true;
    }

    public void SetLayer(string layer, System.Func<Transform, bool> condition = null)
    {
        UnityUtils.SetLayerRecursively(gameObject, LayerMask.NameToLayer(layer), condition);
    }

    public void SetParticleSpeed(float speed)
    {
        if (_particles != null) {
            for (int i = 0; i < _particles.Count; i++) {
                ParticleInfo info = _particles[i];
                if (info == null || info.particles == null) {
                    continue;
                }

                var main = info.particles.main;
                main.simulationSpeed = speed;
            }
        }
    }

    /// <summary>
    /// Turns emission on or off for every tracked system and, by default, also stops looping.
    /// </summary>
    public void EnableParticles(bool enabled = true, bool makeNonLooping = true) {
        if (_particles != null) {
	        for (int i = 0; i < _particles.Count; i++) {
		        ParticleInfo info = _particles[i];
		        if (info == null || info.particles == null) {
			        continue;
		        }
		        if (makeNonLooping) {
                    var main = info.particles.main;
                    main.loop = false;
                }
                var emission = info.particles.emission;
                emission.enabled = enabled;
	        }
        }
    }

    /// <summary>
    /// Setting both fields keeps the new type through later spawns, since OnSpawn restores type
    /// from _originalType.
    /// </summary>
    public void OverrideType(FXType newType)
    {
        type = newType;
        _originalType = newType;
    }
    #endregion

    #region private methods
    /// <summary>
    /// Collects child decals, marks them unpooled and records their local poses; the platform limit
    /// caps how many copies a decal's fxInstances can request.
    /// </summary>
    private void InitDecals()
    {
        Decal[] decals = GetComponentsInChildren<Decal>();
        if (decals != null && decals.Length > 0) {
            _decals = new List<Decal>();
            _decalInfo = new Dictionary<Decal, DecalInfo>();

            for (int i = 0; i < decals.Length; i++) {
                Decal d = decals[i];
                d.pooled = false;
                _decals.Add(d);

                // ulozit stav
                DecalInfo info = new DecalInfo();

                info.localPosition = d.transform.localPosition;
                info.localRotation = d.transform.localRotation;
                info.localScale = d.transform.localScale;

                _decalInfo.Add(d, info);

                int instanceCount = System.Math.Min(PlatformSettings.MaxDecalFXInstances, d.fxInstances);

                // The prefab child counts as one instance, so instanceCount - 1 extra copies are
                // created. These copies take the original's saved local pose and not their own.
                for (int j = 0; j < instanceCount - 1; j++) {
                    Decal instance = (Decal) Object.Instantiate(d, d.transform.position, d.transform.rotation);
                    instance.pooled = false;
                    _decals.Add(instance);
                    instance.name = string.Format("FX: {0}", gameObject.name);
                    instance.transform.parent = transform;

                    info = new DecalInfo();

                    info.localPosition = d.transform.localPosition;
                    info.localRotation = d.transform.localRotation;
                    info.localScale = d.transform.localScale;

                    _decalInfo.Add(instance, info);
                }

                d.name = d.name + " [FX: " + gameObject.name + "]";
            }
        }
    }
    /// <summary>
    /// Applies the current factor to the parts allowed by _fadeComponentMask and then sets the
    /// audio countdown to the factor.
    /// </summary>
    private void UpdateFadeables()
    {
#region Lights
        if (UnityUtils.Unmask((int)_fadeComponentMask, (int)ComponentMask.Lights))
        {
            if (_lights != null && _lights.Count > 0) {
                for (int i = 0; i < _lights.Count; i++) {
                    LightInfo info = _lights[i];
                    if (info == null || info.light == null) {
                        continue;
                    }
                    info.light.intensity = info.origIntensity * _currentFadeFactor;
                    // Lights at zero intensity are switched off.
                    info.light.enabled = (info.light.intensity > 0.0f);
                }
            }
        }
#endregion

#region Audio
        
        if (UnityUtils.Unmask((int)_fadeComponentMask, (int)ComponentMask.Audio))
        {
            if (_audio != null) {
                for (int i = 0; i < _audio.Count; i++) {
                    AudioSourceInfo info = _audio[i];
                    if (info == null || info.source == null) {
                        continue;
                    }
                    AudioSource source = info.source;
                    source.volume = info.origVolume * _currentFadeFactor;
                    // Sources below 0.05 volume are disabled, so a source with original volume 0.5
                    // stops once the factor falls below 0.1.
                    source.enabled = source.volume > 0.05f;
                }
            }
        }
#endregion

        if (UnityUtils.Unmask((int)_fadeComponentMask, (int)ComponentMask.Meshes))
        {
            if (fadeMeshes && _meshRenderers != null) { 
                for (int i = 0; i < _meshRenderers.Length; i++) {

	                if (_meshRenderers[i] == null) {
		                continue;
	                }

	                // Reading .material makes Unity create a per-renderer copy; the copies are
	                // registered with Game on the first pass only.
	                if (_meshRenderers[i].material == null) {
		                continue;
	                }

                    // The cut value is the inverse of the factor: 0 when fully shown, 1 when fully
                    // faded.
                    _meshRenderers[i].material.SetFloat(Uniforms._CutFactor, 1f - (1f * _currentFadeFactor));

                    if (!_meshMaterialsInstantiated) {
                        Game.RegisterInstantiatedMaterial(_meshRenderers[i].material);
                    }
                }
                _meshMaterialsInstantiated = true;
            }
        }

        _audioFinishTimer = _currentFadeFactor;
    }

    /// <summary>
    /// Advances the fade factor once per tick according to the fade type, applies it, and ends the
    /// fade at 0 or 1 by returning to NoFading.
    /// </summary>
    private void UpdateFading()
    {
        if (_extension != null) {
            // The extension keeps receiving updates during a fade-out and while the factor stays
            // near zero.
            if (_state == FadeState.FadingOut || _currentFadeFactor < 0.001f) {
                _extension.OnFadeOutUpdate(this);
            }
        }

        if (_fadeType == FadeType.FixedSpeed)
        {
            switch (_state) {
                case FadeState.NoFading:
                    break;
                case FadeState.FadingOut:
                    if (_currentFadeFactor <= 0.0f) {
                        _currentFadeFactor = 0.0f;
                        UpdateFadeables();
                        _state = FadeState.NoFading;
                    } else {
                        // The step does not depend on frame time; a negative value reaching this
                        // case is clamped on the next tick.
                        _currentFadeFactor += -fadeSpeed;
                        UpdateFadeables();
                    }
                    break;
                case FadeState.FadingIn:
                    if (_currentFadeFactor >= 1.0f) {
                        _currentFadeFactor = 1.0f;
                        UpdateFadeables();
                        _state = FadeState.NoFading;
                    } else {
                        _currentFadeFactor += fadeSpeed;
                        UpdateFadeables();
                    }
                    break;
            }
        } else if (_fadeType == FadeType.ForDuration) {
            switch (_state) {
                case FadeState.NoFading:
                    break;
                case FadeState.FadingOut:
                    // The factor is computed before the timer advances, so the first tick shows
                    // 1.0; with duration 2, a timer of 1 gives 0.5.
                    _currentFadeFactor = 1.0f - (_fadeTimer / Mathf.Max(_fadeDuration, 0.1f));
                    _fadeTimer += deltaTime;
                    if (_currentFadeFactor <= 0.0f) {
                        _currentFadeFactor = 0.0f;
                        UpdateFadeables();
                        _state = FadeState.NoFading;
                        if (_fadeOutStyle == FadeOutStyle.RemoveFromScene) {
                            RemoveFromSceneDelayed(1.0f);
                        }
                    } else {
                        UpdateFadeables();
                    }
                    break;
                case FadeState.FadingIn:
                    _currentFadeFactor = _fadeTimer / Mathf.Max(_fadeDuration, 0.1f);
                    _fadeTimer += deltaTime;
                    if (_currentFadeFactor >= 1.0f)
                    {
                        _currentFadeFactor = 1.0f;
                        UpdateFadeables();
                        _state = FadeState.NoFading;
                    } else {
                        UpdateFadeables();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Blends each particle system's color-over-lifetime and trail gradients between their
    /// originals and particlesFadeOutGradient while a particle fade is running.
    /// </summary>
    private void UpdateParticlesFading() {
		if (particlesFadeOutOverride) {
            if (_particlesFadeState == ParticlesFadeState.FadeIn || _particlesFadeState == ParticlesFadeState.FadeOut) {
                _particlesFadeTimer += deltaTime;

                // With a duration of 0.5, a timer of 0.2 gives 0.4.
                _rawFadeFactor = (Mathf.Clamp01(_particlesFadeTimer / particlesFadeOutDuration));

                if (_particlesFadeTimer >= particlesFadeOutDuration) {
                    switch (_particlesFadeState) {
                        case ParticlesFadeState.FadeOut:
                            _particlesFadeState = ParticlesFadeState.FadedOut;
                            break;
                        case ParticlesFadeState.FadeIn:
                            _particlesFadeState = ParticlesFadeState.FadedIn;
                            break;
                    }
                }

                if (_particles != null) {
                    for (int i = 0; i < _particles.Count; i++) {
                        ParticleInfo info = _particles[i];
                        if (info == null || info.particles == null) {
                            continue;
                        }

                        var col = info.particles.colorOverLifetime;

                        if (col.enabled) {
                            if (_particlesFadeState == ParticlesFadeState.FadeIn) {
                                // Fading in moves from the fade gradient to the original; fading
                                // out moves the other way, using the original's key times in both.
                                col.color = LerpGradient(particlesFadeOutGradient, info.origColorOverLifeTime.gradient, _rawFadeFactor, info.origColorOverLifeTime.gradient);
                            } else if (_particlesFadeState == ParticlesFadeState.FadeOut) {
                                col.color = LerpGradient(info.origColorOverLifeTime.gradient, particlesFadeOutGradient, _rawFadeFactor, info.origColorOverLifeTime.gradient);
                            }
                        }

                        var trails = info.particles.trails;
                        if (trails.enabled) {
                            if (_particlesFadeState == ParticlesFadeState.FadeIn) {
                                trails.colorOverLifetime = LerpGradient(particlesFadeOutGradient, info.origColorOverLifeTimeTrail.gradient, _rawFadeFactor, info.origColorOverLifeTimeTrail.gradient);
                                trails.colorOverTrail = LerpGradient(particlesFadeOutGradient, info.origColorOverTrail.gradient, _rawFadeFactor, info.origColorOverTrail.gradient);
                            } else if (_particlesFadeState == ParticlesFadeState.FadeOut) {
                                trails.colorOverLifetime = LerpGradient(info.origColorOverLifeTimeTrail.gradient, particlesFadeOutGradient, _rawFadeFactor, info.origColorOverLifeTimeTrail.gradient);
                                trails.colorOverTrail = LerpGradient(info.origColorOverTrail.gradient, particlesFadeOutGradient, _rawFadeFactor, info.origColorOverTrail.gradient);
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Starts a particle color fade toward the requested end unless it is already there or on the
    /// way, so repeated calls do not restart the timer.
    /// </summary>
    private void FadeInParticles(ParticlesFadeState _newState) {
        switch (_newState) {
            case ParticlesFadeState.FadeOut:
                if (_particlesFadeState != ParticlesFadeState.FadedOut && _particlesFadeState != ParticlesFadeState.FadeOut) {
                    _particlesFadeTimer = 0.0f;
                    _particlesFadeState = ParticlesFadeState.FadeOut;
                }
                break;
            case ParticlesFadeState.FadeIn:
                if (_particlesFadeState != ParticlesFadeState.FadedIn && _particlesFadeState != ParticlesFadeState.FadeIn) {
                    _particlesFadeTimer = 0.0f;
                    _particlesFadeState = ParticlesFadeState.FadeIn;
                }
                break;
        }
    }

    /// <summary>
    /// Sets light intensity from the curve and fade factor; when nothing is fading, lights are only
    /// changed by curve animation.
    /// </summary>
    private void UpdateAnimations()
    {
        switch (_state) {
            case FadeState.NoFading:
                if (lightAnimation == LightAnimation.Curve && _lights != null) {
                    for (int i = 0; i < _lights.Count; i++) {
                        LightInfo info = _lights[i];
                        if (info == null || info.light == null) {
                            continue;
                        }
                        // Each light samples the curve 5 s later than the previous one so they
                        // flicker out of step; at a timer of 1.2, light 2 samples 11.2.
                        float val = lightIntensity.Evaluate(_animTimer + i * 5.0f);
                        float perturbedIntensity = info.origIntensity * val * _currentFadeFactor;
                        info.light.intensity = perturbedIntensity;
                        info.light.enabled = (info.light.intensity > 0.01f);
                    }
                }
                break;

            case FadeState.FadingIn:
            case FadeState.FadingOut:
                if (_lights != null) {
                    for (int i = 0; i < _lights.Count; i++) {
                        LightInfo info = _lights[i];
                        if (info == null || info.light == null) {
                            continue;
                        }
                        if (lightAnimation == LightAnimation.Curve) {
                            float val = lightIntensity.Evaluate(_animTimer + i * 5.0f);
                            float perturbedIntensity = info.origIntensity * val * _currentFadeFactor;
                            info.light.intensity = perturbedIntensity;
                        } else {
                            info.light.intensity = info.origIntensity * _currentFadeFactor;
                        }
                        info.light.enabled = (info.light.intensity > 0.01f);
                    }
                }
                break;
        }
        // The curve clock advances even without curve animation and is scaled by lightAnimSpeed.
        _animTimer += deltaTime * lightAnimSpeed;
    }

    /// <summary>
    /// Counts the delay down with this effect's delta time, then clears its handle and removes the
    /// effect without stopping coroutines.
    /// </summary>
    private System.Collections.IEnumerator _RemoveFromSceneDelayed(float delay)
    {
        while (delay > 0.0f) {
            delay -= deltaTime;
            yield return new WaitForEndOfFrame();
        }
        _destroyCoroutine = null;
        RemoveFromScene(true, false);
    }

    /// <summary>
    /// Clipless or null sources are ignored; the countdown is raised to cover this clip plus its
    /// delay but never lowered.
    /// </summary>
    private void RegisterPlayingAudio(AudioSource a, float delay = 0f) {
        if (a == null) {
            return;
        }

        if (a.clip == null) {
            return;
        }

        if (a.loop) {
            if (_loopingAudio == null) {
                _loopingAudio = new List<AudioSource>();
            }

            _loopingAudio.Add(a);
        }
        _audioFinishTimer = Mathf.Max(_audioFinishTimer, delay + a.clip.length);
    }

    /// <summary>
    /// Builds a gradient whose key times come from takeKeysFromGradient and whose colors and alphas
    /// blend the two gradients at those times; the result overwrites and returns the one cached
    /// instance.
    /// </summary>
    private Gradient LerpGradient(Gradient rootGradient, Gradient destinationGradient, float value, Gradient takeKeysFromGradient) {
        if (_cachedFadeGradient == null) {
            _cachedFadeGradient = new Gradient();
        }

        var newColorKeys = new GradientColorKey[takeKeysFromGradient.colorKeys.Length];
        var newAlphaKeys = new GradientAlphaKey[takeKeysFromGradient.alphaKeys.Length];

        for (int i = 0; i < newColorKeys.Length; i++) {
            newColorKeys[i].time = takeKeysFromGradient.colorKeys[i].time;
            newColorKeys[i].color = GetColorFromLerpedGradient(rootGradient, destinationGradient, value, newColorKeys[i].time);
        }

        for (int i = 0; i < newAlphaKeys.Length; i++) {
            newAlphaKeys[i].time = takeKeysFromGradient.alphaKeys[i].time;
            newAlphaKeys[i].alpha = GetColorFromLerpedGradient(rootGradient, destinationGradient, value, newAlphaKeys[i].time).a;
        }

        _cachedFadeGradient.SetKeys(newColorKeys, newAlphaKeys);
        return _cachedFadeGradient;
    }

    /// <summary>
    /// At value 0.25, a white root and black destination give 75% grey at that time.
    /// </summary>
    private Color GetColorFromLerpedGradient(Gradient rootGradient, Gradient destinationGradient, float value, float timeStep) {
        return Color.Lerp(rootGradient.Evaluate(timeStep), destinationGradient.Evaluate(timeStep), value);
    }
	#endregion

	#region Properties

    public List<ParticleInfo> particleSystems
    {
        get { return _particles; }
    }
	public WreckSpawner wreckSpawner {
		get { return _wreckSpawner; }
	}

	public bool detachOnParentActorRemove {
		get { return _detachOnParentActorRemove;  }
		set { _detachOnParentActorRemove = value; }
	}
	public SimpleParticleTrail simpleTrail {
		get { return _spt; }
	}
    public List<LightInfo> lightInfos
    {
        get { return _lights;  }
    }

    /// <summary>
    /// Guaranteed way of getting correct delta time (scaled/unscaled) based on this FX setting.
    /// </summary>
    public float deltaTime
    {
        get
        {
            if (_useUnscaledDeltaTime)
            {
                return Time.unscaledDeltaTime;
            }
            else
            {
                return Time.deltaTime;
            }
        }
    }
	#endregion

    #region Serialization
    /// <summary>
    /// Stores only flags that are true: active, faded out and finished.
    /// </summary>
    public override bool Serialize(ref SaveList data)
    {
        SerializationStorage s = new SerializationStorage();
        if (gameObject.activeSelf) {
            s.set<bool>("active", true);
        }
        if (IsFadedOut()) {
            s.set<bool>("fadedOut", true);
        }
        if (IsFinished()) {
            s.set<bool>("finished", true);
        }
        return Serialization.Serialize(s, ref data);
    }

    /// <summary>
    /// Checks in order: a saved inactive effect that is active now is removed without destroying
    /// unpooled objects, a faded-out one is hidden, and one saved as finished but still running is
    /// stopped.
    /// </summary>
    public override bool Deserialize(ref SaveList data)
    {
        SerializationStorage s;
        if ((s = Serialization.Deserialize<SerializationStorage>(ref data)) != null) {
            if (!s.contains("active") && gameObject.activeSelf) {
                RemoveFromScene(false, true);
            } else if (s.contains("fadedOut")) {
                Hide();
            } else if (gameObject.activeSelf && !IsFinished() && s.contains("finished")) {
                Stop();
            }
            return true;
        }
        return false;
    }
    #endregion
}
#endregion
