/*
 * Plays scenario-based music through one persistent instance reached by static methods,
 * crossfading between AudioSources it preloads. Awake builds one paused AudioSource per clip for
 * each scenario's real and shadow lists and registers scenarios by name. Play,
 * SwitchMusicPlayerWorld, Pause and Resume only choose a destination source or change a state;
 * Update does all the volume work each frame. Update waits out playDelay, scales volume by the
 * fade-in and pause fades, crossfades source into destination, and moves to the next track when
 * one ends. A newer player replaces the old one, which fades out and destroys itself.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MusicPlayer : MonoBehaviour
{
    [Header("Music scenarios")]
    public MusicScenario[] scenarios;
    public bool musicSynchronize;

    [Header("General settings")]
    [HideInInspector] public float playDelay;
    /// <summary>
    /// Volume ramps from 0 to volume over this many seconds of m_timer, and values under 0.01 count
    /// as 0.01. Because m_timer also counts the playDelay wait, playDelay 1 with fadeInDuration 2
    /// starts the music at half volume.
    /// </summary>
    [HideInInspector] public float fadeInDuration;
    /// <summary>
    /// Gap after a track ends before the next one starts, re-rolled after each track and only
    /// waited for in the base scenario.
    /// </summary>
    public RandomFloat delayBetweenSongs = new RandomFloat(0f, 0f);
    /// <summary>
    /// Minimum real time between two automatic track starts in Update; a track that ends sooner
    /// waits until 5 seconds have passed since the last start.
    /// </summary>
    private static readonly float MinSafePlayInterval = 5f;
    /// <summary>
    /// Only this scenario uses the random gap between songs and keeps its playback position when
    /// switched to; other scenarios restart at sample 0.
    /// </summary>
    private static readonly string baseScenario = "common";
    [Range(0.0f, 1.0f)][Tooltip("Main volume")] public float volume = 1f;
    [Tooltip("How long it should take to fadeout music and destroy this MusicPlayer")]
    public float destroyDuration = 1f;
    [Tooltip("When checked, all created AudioSources will bypass effects/listener effects/reverb zones")]
    public bool bypassEffectsAndReverbs = true;
    public string uniqueName = string.Empty;
    public string dontDestroyName = string.Empty;
    /// <summary>
    /// These three mirror playback times and the scenario name, written at the end of each Update
    /// for display only.
    /// </summary>
    [ReadOnly] public float destinationAudioSourceTime;
    [ReadOnly] public float sourceAudioSourceTime;
    [ReadOnly] public string currentScenarioName;

    /// <summary>
    /// Name lookup filled in Awake and used by _Play and GetScenario.
    /// </summary>
    protected Dictionary<string, MusicScenario> m_scenarios = new Dictionary<string, MusicScenario>();
    /// <summary>
    /// Crossfade length in seconds; the source fade-out and the destination fade-in both run over
    /// it.
    /// </summary>
    protected const float m_crossFadeDuration = 0.49f;
    /// <summary>
    /// m_srcMusic is the source being heard and m_dstMusic the one fading in. Update promotes the
    /// destination to source when the crossfade ends, or at once when there is no source.
    /// </summary>
    protected AudioSource m_srcMusic;
    protected AudioSource m_dstMusic;
    protected float m_fadeDuration = 0.49f;
    protected float m_crossFadeTimer;
    protected MusicScenario m_currentScenario;
    /// <summary>
    /// The single active player; the static methods do nothing while it is null or destroyed.
    /// </summary>
    protected static MusicPlayer m_instance;
    /// <summary>
    /// Set by FadeOutAndDestroy so Update stops changing volumes during the fade-out.
    /// </summary>
    protected bool m_destroying;
    /// <summary>
    /// Seconds since Awake finished, counting toward playDelay and the fade-in.
    /// </summary>
    protected float m_timer;
    /// <summary>
    /// Realtime of the last automatic track start, checked against MinSafePlayInterval. It starts
    /// at 0, so the first automatic start needs 5 seconds since startup.
    /// </summary>
    protected float m_lastPlayTime;
    /// <summary>
    /// True while a crossfade comes from a world switch; the incoming track is then held at the
    /// outgoing one's sample position until it becomes audible.
    /// </summary>
    protected bool m_crossfadeFromWorldChange;
    protected float m_currentDelay;
    protected float m_delayTimer;
    protected State m_state;
    protected float m_fadeTimer;
    /// <summary>
    /// Decides which of a scenario's two source lists is used; as the enum's default it starts at
    /// Real.
    /// </summary>
    protected WorldTypeMusicState m_currentWorld;

    public enum PlayMode
    {
        InOrder,
        Shuffle,
    }

    public enum WorldTypeMusicState
    {
        Real,
        Shadows,
        None
    }

    [Serializable]
    public class MusicScenario
    {
        public string name;
        public PlayMode playMode;
        public bool playOnAwake;
        public AudioClip[] musicReal;
        public AudioClip[] musicShadow;
        [HideInInspector] public AudioSource[] sourceReal;
        [HideInInspector] public AudioSource[] sourceShadow;
        /// <summary>
        /// Starts at 0; GetAudioSource reads it and GetNextSource advances it before reading.
        /// </summary>
        int m_currentIdx = 0;
        int[] m_shuffleIdxReal;
        int[] m_shuffleIdxShadow;
        private bool m_initialized = false;

        /// <summary>
        /// Advances the shared index before picking, wrapping at the length of the current world's
        /// list, where None uses the real list. Example: with three real sources and index 2, the
        /// index becomes 3, wraps to 0, and the first source (or first shuffled one) is returned.
        /// </summary>
        public AudioSource GetNextSource(WorldTypeMusicState world)
        {
            if (!m_initialized)
            {
                Initialize();
            }
            m_currentIdx++;
            switch (world)
            {
                case WorldTypeMusicState.None:
                case WorldTypeMusicState.Real:
                    if (m_currentIdx >= sourceReal.Length)
                    {
                        m_currentIdx = 0;
                    }
                    break;
                case WorldTypeMusicState.Shadows:
                    if (m_currentIdx >= sourceShadow.Length)
                    {
                        m_currentIdx = 0;
                    }
                    break;
            }

            AudioSource result = null;
            switch (playMode)
            {
                case PlayMode.InOrder:
                    result = world != WorldTypeMusicState.Shadows ? sourceReal[m_currentIdx] : sourceShadow[m_currentIdx];
                    break;
                case PlayMode.Shuffle:
                    result = world != WorldTypeMusicState.Shadows ? sourceReal[m_shuffleIdxReal[m_currentIdx]] : sourceShadow[m_shuffleIdxShadow[m_currentIdx]];
                    break;
            }

            return result;
        }

        /// <summary>
        /// Returns the source at the current index without advancing it. Returns null when the
        /// index is past the chosen world's list, and also for None, which has no case here.
        /// </summary>
        public AudioSource GetAudioSource(WorldTypeMusicState world)
        {
            AudioSource source = null;

            if (!m_initialized)
            {
                Initialize();
            }
            switch (world)
            {
                case WorldTypeMusicState.Real:
                    if (m_currentIdx >= sourceReal.Length)
                    {
                        return null;
                    }
                    switch (playMode)
                    {
                        case PlayMode.InOrder:
                            source = sourceReal[m_currentIdx];
                            break;
                        case PlayMode.Shuffle:
                            source = sourceReal[m_shuffleIdxReal[m_currentIdx]];
                            break;
                    }
                    break;
                case WorldTypeMusicState.Shadows:
                    if (m_currentIdx >= sourceShadow.Length)
                    {
                        return null;
                    }
                    switch (playMode)
                    {
                        case PlayMode.InOrder:
                            source = sourceShadow[m_currentIdx];
                            break;
                        case PlayMode.Shuffle:
                            source = sourceShadow[m_shuffleIdxReal[m_currentIdx]];
                            break;
                    }
                    break;
            }
            return source;
        }

        /// <summary>
        /// Builds identity index arrays and shuffles the real one with UnityUtils.Shuffle; the
        /// shadow order then refers to that same array, so both worlds read one shuffled order.
        /// Runs lazily on first use, after Awake has created the sources.
        /// </summary>
        void Initialize()
        {
            m_shuffleIdxReal = new int[musicReal.Length];
            m_shuffleIdxShadow = new int[musicShadow.Length];

            for (int i = 0; i < musicReal.Length; ++i)
            {
                m_shuffleIdxReal[i] = i;
            }

            for (int i = 0; i < musicShadow.Length; ++i)
            {
                m_shuffleIdxShadow[i] = i;
            }

            UnityUtils.Shuffle(m_shuffleIdxReal);
            m_shuffleIdxShadow = m_shuffleIdxReal;
            m_initialized = true;
        }
    }

    /// <summary>
    /// Paused makes Update return early; FadeOutPause and FadeIn scale the target volume by
    /// m_fadeTimer over m_fadeDuration.
    /// </summary>
    protected enum State
    {
        Playing,
        Paused,
        FadeOutPause,
        FadeIn
    }

    /// <summary>
    /// Decides which player survives. A new player whose dontDestroyName is empty or differs from
    /// the current player's uniqueName replaces it; a matching name keeps the current player and
    /// removes this component.
    /// </summary>
    void Awake()
    {
        if (m_instance != null && m_instance != this)
        {
            if (string.IsNullOrEmpty(dontDestroyName) || dontDestroyName != m_instance.uniqueName)
            {
                playDelay = m_instance.destroyDuration;
                // workaround to prevent one last Update() happening before we switch m_instance to this
                // that would break important logic as part of it will be called on the wrong instance
                m_instance.gameObject.name += "_FadingOutAndDestroy";
                m_instance.StartCoroutine(m_instance.FadeOutAndDestroy(m_instance.destroyDuration));
                m_instance = null;
            }
            else
            {
                Destroy(this);
                return;
            }
        }
        else if (m_instance != null)
        {
            Destroy(this);
            return;
        }
        else
        {
            playDelay = 0;
            fadeInDuration = 0;
        }

        m_instance = this;
        // Detached from its parent because DontDestroyOnLoad applies only to root objects.
        transform.parent = null;
        DontDestroyOnLoad(transform.gameObject);

        // The first gap between songs is rolled once here.
        m_currentDelay = delayBetweenSongs.Randomize();
        MusicScenario firstScenario = null;

        foreach (MusicScenario scenario in scenarios)
        {
            m_scenarios[scenario.name] = scenario;
            if (scenario.playOnAwake)
            {
                firstScenario = scenario;
            }
            if (scenario.musicReal != null)
            {
                scenario.sourceReal = new AudioSource[scenario.musicReal.Length];
                for (int i = 0; i < scenario.musicReal.Length; ++i)
                {
                    scenario.sourceReal[i] = gameObject.AddComponent<AudioSource>();
                    AudioSource src = scenario.sourceReal[i];
                    AudioManager.AssignAudioMixerGroupIfPossible("music", src);
                    src.clip = scenario.musicReal[i];
                    src.bypassEffects = bypassEffectsAndReverbs;
                    src.bypassReverbZones = bypassEffectsAndReverbs;
                    src.bypassListenerEffects = bypassEffectsAndReverbs;
                    // Starting at volume 1 makes the first _Play on this source call Play() rather
                    // than UnPause().
                    src.volume = 1f;
                    // I'm not quite sure why sound doesn't get loaded into memory when calling AudioSource.Load() like they say anymore
                    // so we need to trigger it by playing first and pausing instantly
                    src.loop = false;
                    src.playOnAwake = false;
                    src.priority = 127;
                    src.Play();
                    src.time = 0f;
                    src.Pause();
                }
            }
            if (scenario.musicShadow != null)
            {
                scenario.sourceShadow = new AudioSource[scenario.musicShadow.Length];
                for (int i = 0; i < scenario.musicShadow.Length; ++i)
                {
                    scenario.sourceShadow[i] = gameObject.AddComponent<AudioSource>();
                    AudioSource src = scenario.sourceShadow[i];
                    AudioManager.AssignAudioMixerGroupIfPossible("music", src);
                    src.clip = scenario.musicShadow[i];
                    src.bypassEffects = bypassEffectsAndReverbs;
                    src.bypassReverbZones = bypassEffectsAndReverbs;
                    src.bypassListenerEffects = bypassEffectsAndReverbs;
                    src.volume = 1f;
                    // I'm not quite sure why sound doesn't get loaded into memory when calling AudioSource.Load() like they say anymore
                    // so we need to trigger it by playing first and pausing instantly
                    src.loop = false;
                    src.playOnAwake = false;
                    src.priority = 127;
                    src.Play();
                    src.time = 0f;
                    src.Pause();
                }
            }
        }

        // With no playOnAwake scenario, nothing plays until Play is called.
        if (firstScenario != null)
        {
            _Play(firstScenario.name);
        }

        m_timer = 0;
    }

    /// <summary>
    /// Runs the whole volume and track state machine each frame on capped time, in this order:
    /// pause checks, start delay, fade-in and pause-fade factors, then source and destination
    /// handling.
    /// </summary>
    void Update()
    {
        if (m_destroying)
        {
            return;
        }

        if (m_state == State.Paused)
        {
            return;
        }

        // During the start delay both sources are held paused; on the frame the delay ends they
        // are unpaused and the frame continues.
        if (m_timer < playDelay)
        {
            m_timer += Utils.unscaledDeltaTimeCap;

            bool pause = m_timer < playDelay;
            if (m_srcMusic != null)
            {
                if (pause)
                {
                    m_srcMusic.Pause();
                }
                else
                {
                    m_srcMusic.UnPause();
                }
            }
            if (m_dstMusic != null)
            {
                if (pause)
                {
                    m_dstMusic.Pause();
                }
                else
                {
                    m_dstMusic.UnPause();
                }
            }

            if (pause)
            {
                return;
            }
        }

        float fadeIn = Mathf.Clamp01(m_timer / Mathf.Max(fadeInDuration, 0.01f));
        float volumeTarget = volume * fadeIn;
        if (m_state == State.FadeOutPause)
        {
            // Example: a 0.5-second fade-out at m_fadeTimer 0.25 halves the target. At the end the
            // source is paused and the state becomes Paused.
            volumeTarget *= 1f - (m_fadeTimer / m_fadeDuration);
            m_fadeTimer += Utils.unscaledDeltaTimeCap;
            if (m_fadeTimer >= m_fadeDuration)
            {
                if (m_srcMusic != null)
                {
                    m_srcMusic.Pause();
                }
                m_fadeTimer = 0f;
                m_state = State.Paused;
            }
        }
        else if (m_state == State.FadeIn)
        {
            // A resume counts from 0, so resuming during a fade-out drops to silence and ramps
            // back up.
            volumeTarget *= m_fadeTimer / m_fadeDuration;
            m_fadeTimer += Utils.unscaledDeltaTimeCap;
            if (m_fadeTimer >= m_fadeDuration)
            {
                m_fadeTimer = 0;
                m_state = State.Playing;
            }
        }

        // A destination with no source is promoted at once, without a crossfade.
        if (m_srcMusic == null && m_dstMusic != null)
        {
            m_srcMusic = m_dstMusic;
            m_srcMusic.volume = volumeTarget;

            if (!m_srcMusic.isPlaying)
            {
                m_srcMusic.Play();
            }

            m_dstMusic = null;
        }
        else if (m_srcMusic && m_dstMusic)
        {
            // Example: at m_crossFadeTimer 0.245 of 0.49 both sources sit at half the target
            // volume.
            float normalizedTime = m_crossFadeTimer / Mathf.Max(m_crossFadeDuration, 0.01f);
            m_srcMusic.volume = (1f - normalizedTime) * volumeTarget;
            m_dstMusic.volume = normalizedTime * volumeTarget;

            m_crossFadeTimer += Utils.unscaledDeltaTimeCap;
            if (m_crossFadeTimer >= m_crossFadeDuration)
            {
                // The outgoing source is paused rather than stopped, so it keeps its position for
                // a later UnPause.
                m_srcMusic.Pause();
                m_srcMusic.volume = 0f;
                m_dstMusic.volume = volumeTarget;

                m_srcMusic = m_dstMusic;
                m_dstMusic = null;
            }
            else if (m_dstMusic.volume < 0.1f && m_crossfadeFromWorldChange)
            {
                m_dstMusic.timeSamples = m_srcMusic.timeSamples;
            }
        }
        else if (m_srcMusic)
        {
            // With a single source, volume is first brought to the target; only when it matches
            // and the track has ended does the next-track logic run.
            if (!Mathf.Approximately(m_srcMusic.volume, volumeTarget))
            {
                m_srcMusic.volume = volumeTarget;
            }
            else if (!m_srcMusic.isPlaying)
            {
                // In the base scenario it waits out m_currentDelay; other scenarios go straight to
                // the else branch.
                if ((m_delayTimer < m_currentDelay) && m_currentScenario.name == baseScenario)
                {
                    m_delayTimer += Utils.unscaledDeltaTimeCap;
                }
                else
                {
                    m_delayTimer = 0.0f;
                    m_currentDelay = (m_currentScenario.name == baseScenario) ? delayBetweenSongs.Randomize() : 0.1f;
                    // The delay is re-rolled even when this guard blocks a start, so a blocked
                    // base-scenario track waits another full gap.
                    if (Time.realtimeSinceStartup - m_lastPlayTime > MinSafePlayInterval)
                    {
                        // If the scenario returns no source, the current source is replayed from
                        // the start.
                        AudioSource src = m_currentScenario.GetNextSource(m_currentWorld);
                        if (src)
                        {
                            m_srcMusic = src;
                        }
                        m_srcMusic.volume = volumeTarget;
                        m_srcMusic.Play();
                        m_srcMusic.time = 0;

                        m_lastPlayTime = Time.realtimeSinceStartup;
                    }
                }
            }
        }

        m_timer += Utils.deltaTimeCap;

        if (m_dstMusic)
        {
            destinationAudioSourceTime = m_dstMusic.time;
        }

        if (m_srcMusic)
        {
            sourceAudioSourceTime = m_srcMusic.time;
        }
        if (m_currentScenario != null)
        {
            currentScenarioName = m_currentScenario.name;
        }
    }

    /// <summary>
    /// Ramps the source volume linearly to zero over duration seconds of real time, then destroys
    /// the whole GameObject. Example: duration 1 and a starting volume of 0.8 give 0.4 after half a
    /// second.
    /// </summary>
    protected IEnumerator FadeOutAndDestroy(float duration)
    {
        m_destroying = true;

        if (m_srcMusic != null)
        {
            float srcVolume = m_srcMusic.volume;
            float t = Time.realtimeSinceStartup;
            while (Time.realtimeSinceStartup - t < duration)
            {
                float fac = (Time.realtimeSinceStartup - t) / duration;
                m_srcMusic.volume = srcVolume * (1f - fac);
                yield return null;
            }
            m_srcMusic.volume = 0f;
        }
        Destroy(gameObject);
    }

    /// <summary>
    /// Switches to a scenario by name and ignores unknown names. It targets the scenario's source
    /// at its current index in the current world without advancing it; if that source is already
    /// m_srcMusic, nothing changes.
    /// </summary>
    protected void _Play(string scenario)
    {
        if (m_scenarios.ContainsKey(scenario))
        {
            List<MusicScenario> scenarios = new List<MusicScenario>();
            foreach (KeyValuePair<string, MusicScenario> pair in m_scenarios)
            {
                if (pair.Key == scenario)
                {
                    scenarios.Add(pair.Value);
                }
            }
            MusicScenario newScenario = scenarios[UnityEngine.Random.Range(0, scenarios.Count)];
            m_currentScenario = (newScenario == null) ? m_scenarios[scenario] : newScenario;
            AudioSource src = m_currentScenario.GetAudioSource(m_currentWorld);
            if (src != null && m_srcMusic != src)
            {
                m_dstMusic = src;
                m_crossfadeFromWorldChange = false;
                // A near-silent source was paused by an earlier crossfade or by the preload and
                // resumes where it stopped; any other source is restarted with Play.
                if (m_dstMusic.volume < 0.01f)
                {
                    m_dstMusic.UnPause();
                }
                else
                {
                    m_dstMusic.Play();
                }
                m_dstMusic.volume = 0f;
                m_crossFadeTimer = 0f;
                // Only the base scenario keeps its position; the others start from the beginning.
                if (m_currentScenario.name != baseScenario)
                {
                    m_dstMusic.timeSamples = 0;
                }
            }
        }
    }

    /// <summary>
    /// Records the world first, so later track changes also use it, and flags the crossfade for
    /// sample alignment. With None, or with no current scenario, nothing else changes.
    /// </summary>
    protected void _SwitchWorldMusic(WorldTypeMusicState playWhat)
    {
        m_currentWorld = playWhat;
        m_crossfadeFromWorldChange = true;
        switch (playWhat)
        {
            case WorldTypeMusicState.Real:
                if (m_currentScenario != null)
                {
                    AudioSource src = m_currentScenario.GetAudioSource(playWhat);
                    if (src != null && m_srcMusic != src)
                    {
                        m_dstMusic = src;
                        if (m_dstMusic.volume < 0.01f)
                        {
                            m_dstMusic.UnPause();
                        }
                        else
                        {
                            m_dstMusic.Play();
                        }
                        m_dstMusic.volume = 0;
                        m_crossFadeTimer = 0f;
                    }
                }
                break;
            case WorldTypeMusicState.Shadows:
                if (m_currentScenario != null)
                {
                    AudioSource src = m_currentScenario.GetAudioSource(playWhat);
                    if (src != null && m_srcMusic != src)
                    {
                        m_dstMusic = src;
                        if (m_dstMusic.volume < 0.01f)
                        {
                            m_dstMusic.UnPause();
                        }
                        else
                        {
                            m_dstMusic.Play();
                        }
                        m_dstMusic.volume = 0;
                        m_crossFadeTimer = 0f;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Durations under 0.01 pause at once; longer ones let Update fade out and pause when done.
    /// </summary>
    protected void _Pause(float fadeOutDuration)
    {
        if (fadeOutDuration < 0.01f)
        {
            if (m_srcMusic)
            {
                m_srcMusic.Pause();
            }
            m_state = State.Paused;
        }
        else
        {
            m_state = State.FadeOutPause;
            m_fadeDuration = fadeOutDuration;
        }

        m_fadeTimer = 0f;
    }

    /// <summary>
    /// Acts only when paused or fading out. The source is unpaused right away and Update fades it
    /// back in over fadeInDuration, or at once for durations under 0.01.
    /// </summary>
    protected void _Resume(float fadeInDuration)
    {
        if (m_state != State.Paused && m_state != State.FadeOutPause)
        {
            return;
        }

        if (m_srcMusic)
        {
            m_srcMusic.UnPause();
        }

        if (fadeInDuration < 0.01f)
        {
            m_state = State.Playing;
        }
        else
        {
            m_state = State.FadeIn;
            m_fadeDuration = fadeInDuration;
        }

        m_fadeTimer = 0f;
    }

    /// <summary>
    /// These static entry points forward to the active instance and do nothing when there is none.
    /// </summary>
    public static void Play(string scenario)
    {
        if (m_instance)
        {
            m_instance._Play(scenario);
        }
    }

    public static void SwitchMusicPlayerWorld(WorldTypeMusicState world)
    {
        if (m_instance)
        {
            m_instance._SwitchWorldMusic(world);
        }
    }

    public static void Pause(float fadeOutDuration = 0.5f)
    {
        if (m_instance)
        {
            m_instance._Pause(fadeOutDuration);
        }
    }

    public static void Resume(float fadeInDuration = 0.5f)
    {
        if (m_instance)
        {
            m_instance._Resume(fadeInDuration);
        }
    }

    public static MusicScenario CurrentScenario
    {
        get
        {
            if (m_instance)
            {
                return m_instance.m_currentScenario;
            }
            else
            {
                return null;
            }
        }
    }

    /// <summary>
    /// Returns null for unknown names or when no player exists.
    /// </summary>
    public static MusicScenario GetScenario(string scenarioName)
    {
        if (m_instance && m_instance.m_scenarios.ContainsKey(scenarioName))
        {
            return m_instance.m_scenarios[scenarioName];
        }
        else
        {
            return null;
        }
    }
}
