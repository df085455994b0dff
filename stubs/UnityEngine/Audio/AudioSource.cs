// Stand-in of the Unity engine: AudioSource (settings kept as values; no sound). Play/Stop/Pause/UnPause set
// the play state, and a clip that does not loop ends after its length (divided by the pitch) of real time
// has passed, as sound plays on when the game's time is scaled. Time runs lazily from Time.unscaledTime.
using UnityEngine.Audio;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool _playing, _paused;
        float _time, _delay, _lastSync, _oneShotLeft;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float maxDistance { get; set; } = 500f;
        public float panStereo { get; set; }
        public float reverbZoneMix { get; set; } = 1f;
        public float dopplerLevel { get; set; } = 1f;
        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }

        /// <summary>No custom curve is kept (nothing is heard): an empty curve.</summary>
        public AnimationCurve GetCustomCurve(AudioSourceCurveType type) { return new AnimationCurve(); }

        /// <summary>Brings the play state up to now: paused sources and a paused listener hold still.</summary>
        internal void Sync()
        {
            float now = Time.unscaledTime;
            float dt = now - _lastSync;
            _lastSync = now;
            if (dt <= 0f || _paused || AudioListener.pause) return;
            float rate = System.Math.Abs(pitch);
            if (_oneShotLeft > 0f) _oneShotLeft -= dt * rate;
            if (!_playing) return;
            if (_delay > 0f)
            {
                float wait = System.Math.Min(_delay, dt);
                _delay -= wait;
                dt -= wait;
            }
            _time += dt * rate;
            float length = clip != null ? clip.length : 0f;
            if (_time >= length)
            {
                if (loop && length > 0f) _time %= length;
                else { _playing = false; _time = 0f; }
            }
        }

        public bool isPlaying
        {
            get { Sync(); return !_paused && (_playing || _oneShotLeft > 0f); }
        }

        /// <summary>Position in the clip, in seconds.</summary>
        public float time
        {
            get { Sync(); return _time; }
            set { Sync(); _time = System.Math.Max(0f, value); }
        }

        public int timeSamples
        {
            get { return (int)(time * (clip != null ? clip.frequency : 44100)); }
            set { time = value / (float)(clip != null ? clip.frequency : 44100); }
        }

        /// <summary>Plays the clip from its start (nothing plays without a clip).</summary>
        public void Play()
        {
            Sync();
            _paused = false;
            _delay = 0f;
            _time = 0f;
            _playing = clip != null;
        }

        public void PlayDelayed(float delay)
        {
            Play();
            _delay = System.Math.Max(0f, delay);
        }

        /// <summary>Plays a clip over whatever plays, without changing clip or position.</summary>
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null) return;
            Sync();
            _oneShotLeft = System.Math.Max(_oneShotLeft, clip.length);
        }

        public void Stop()
        {
            Sync();
            _playing = false;
            _paused = false;
            _delay = 0f;
            _time = 0f;
            _oneShotLeft = 0f;
        }

        public void Pause()
        {
            Sync();
            _paused = true;
        }

        public void UnPause()
        {
            Sync();
            _paused = false;
        }

        // Player loop messages: a source with playOnAwake starts when enabled; disabling it stops it.
        void OnEnable()
        {
            if (playOnAwake && clip != null) Play();
        }

        void OnDisable()
        {
            Stop();
        }
    }

    public enum AudioSourceCurveType { CustomRolloff = 0, SpatialBlend = 1, ReverbZoneMix = 2, Spread = 3 }
}
