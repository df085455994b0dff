// Stand-in of the Unity engine: ParticleSystem (play state, time and module settings kept as values; the
// module structs write back to their system as in the engine). Nothing is emitted by itself: particles exist
// only when set through SetParticles, and they age and die with time. Time runs lazily from Time.time.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed partial class ParticleSystem : Component
    {
        // Settings behind the modules (value fields, so a copy made by Instantiate is independent).
        bool _loop = true;
        float _duration = 5f;
        MinMaxCurve _startLifetime = 5f;
        float _simulationSpeed = 1f;
        int _maxParticles = 1000;
        bool _emissionEnabled = true;
        bool _colorOverLifetimeEnabled;
        MinMaxGradient _colorOverLifetime = new Color(1f, 1f, 1f, 1f);
        bool _trailsEnabled;
        MinMaxGradient _trailColorOverLifetime = new Color(1f, 1f, 1f, 1f);
        MinMaxGradient _trailColorOverTrail = new Color(1f, 1f, 1f, 1f);

        // Play state.
        bool _playing, _paused;
        float _time, _lastSync;
        Particle[] _particles = new Particle[0];

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ColorOverLifetimeModule colorOverLifetime { get { return new ColorOverLifetimeModule(this); } }
        public TrailModule trails { get { return new TrailModule(this); } }

        /// <summary>The older names of main.maxParticles and main.simulationSpeed.</summary>
        public int maxParticles { get { return _maxParticles; } set { _maxParticles = value < 0 ? 0 : value; } }
        public float playbackSpeed { get { return _simulationSpeed; } set { _simulationSpeed = value; } }

        /// <summary>Kept as a value: nothing plays by itself here, every system waits for Play.</summary>
        public bool playOnAwake { get; set; } = true;

        /// <summary>Playback position within the duration.</summary>
        public float time
        {
            get { Sync(); return _time; }
            set { Sync(); _time = Mathf.Clamp(value, 0f, _duration); }
        }

        public bool isPlaying { get { Sync(); return _playing && !_paused; } }
        public bool isPaused { get { Sync(); return _paused; } }
        public bool isStopped { get { Sync(); return !_playing && !_paused && _particles.Length == 0; } }
        public int particleCount { get { Sync(); return _particles.Length; } }

        // Advances the playback time and the particles' ages by the scaled time passed since the last look.
        void Sync()
        {
            float now = Time.time;
            float dt = now - _lastSync;
            _lastSync = now;
            if (_paused || dt <= 0f) return;
            dt *= _simulationSpeed;
            if (_playing)
            {
                _time += dt;
                if (_time >= _duration)
                {
                    if (_loop && _duration > 0f) _time %= _duration;
                    else { _time = _duration; _playing = false; }
                }
            }
            if (_particles.Length > 0)
            {
                var alive = new List<Particle>(_particles.Length);
                foreach (Particle p in _particles)
                {
                    Particle q = p;
                    q.remainingLifetime -= dt;
                    if (q.remainingLifetime > 0f) alive.Add(q);
                }
                _particles = alive.ToArray();
            }
        }

        IEnumerable<ParticleSystem> WithChildren(bool withChildren)
        {
            if (!withChildren) return new[] { this };
            return GetComponentsInChildren<ParticleSystem>(true);
        }

        public void Play() { Play(true); }

        public void Play(bool withChildren)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                ps.Sync();
                if (!ps._playing && !ps._paused) ps._time = 0f;
                ps._playing = true;
                ps._paused = false;
            }
        }

        /// <summary>Stops emitting; particles already out live on until their lifetime ends.</summary>
        public void Stop() { Stop(true); }

        public void Stop(bool withChildren)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                ps.Sync();
                ps._playing = false;
                ps._paused = false;
                ps._time = 0f;
            }
        }

        public void Pause() { Pause(true); }

        public void Pause(bool withChildren)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                ps.Sync();
                ps._paused = true;
            }
        }

        public void Clear() { Clear(true); }

        public void Clear(bool withChildren)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren)) ps._particles = new Particle[0];
        }

        /// <summary>True while it (or a child) still plays or has live particles.</summary>
        public bool IsAlive() { return IsAlive(true); }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem ps in WithChildren(withChildren))
            {
                ps.Sync();
                if (ps._playing || ps._paused || ps._particles.Length > 0) return true;
            }
            return false;
        }

        public int GetParticles(Particle[] particles)
        {
            Sync();
            int n = System.Math.Min(particles.Length, _particles.Length);
            System.Array.Copy(_particles, particles, n);
            return n;
        }

        public void SetParticles(Particle[] particles, int size)
        {
            Sync();
            int n = System.Math.Min(System.Math.Min(size, particles.Length), _maxParticles);
            var a = new Particle[n < 0 ? 0 : n];
            System.Array.Copy(particles, a, a.Length);
            _particles = a;
        }

        public struct Particle
        {
            public float startLifetime { get; set; }
            public float remainingLifetime { get; set; }
            public Vector3 velocity { get; set; }
            public Vector3 angularVelocity3D { get; set; }
        }
    }
}
