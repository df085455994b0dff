// Stand-in of the Unity engine: the ParticleSystem modules and the MinMaxCurve/MinMaxGradient values. Each
// module is a small struct that reads and writes its system, as in the engine.
namespace UnityEngine
{
    public sealed partial class ParticleSystem
    {
        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }

            public bool loop { get { return _ps._loop; } set { _ps._loop = value; } }
            public float duration { get { return _ps._duration; } set { _ps._duration = value; } }
            public MinMaxCurve startLifetime { get { return _ps._startLifetime; } set { _ps._startLifetime = value; } }
            public float simulationSpeed { get { return _ps._simulationSpeed; } set { _ps._simulationSpeed = value; } }
            public int maxParticles { get { return _ps.maxParticles; } set { _ps.maxParticles = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem _ps;
            internal EmissionModule(ParticleSystem ps) { _ps = ps; }

            public bool enabled { get { return _ps._emissionEnabled; } set { _ps._emissionEnabled = value; } }
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem _ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { _ps = ps; }

            public bool enabled { get { return _ps._colorOverLifetimeEnabled; } set { _ps._colorOverLifetimeEnabled = value; } }
            public MinMaxGradient color { get { return _ps._colorOverLifetime; } set { _ps._colorOverLifetime = value; } }
        }

        public struct TrailModule
        {
            readonly ParticleSystem _ps;
            internal TrailModule(ParticleSystem ps) { _ps = ps; }

            public bool enabled { get { return _ps._trailsEnabled; } set { _ps._trailsEnabled = value; } }
            public MinMaxGradient colorOverLifetime { get { return _ps._trailColorOverLifetime; } set { _ps._trailColorOverLifetime = value; } }
            public MinMaxGradient colorOverTrail { get { return _ps._trailColorOverTrail; } set { _ps._trailColorOverTrail = value; } }
        }

        /// <summary>A value that is a constant (the only mode kept here).</summary>
        public struct MinMaxCurve
        {
            /// <summary>
            /// This stub keeps only the constant; Unity's MinMaxCurve also carries a mode, curves,
            /// a curve multiplier and min/max constants.
            /// </summary>
            public MinMaxCurve(float constant) { this.constant = constant; }
            public float constant { get; set; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        /// <summary>A colour value: a constant colour or a gradient.</summary>
        public struct MinMaxGradient
        {
            /// <summary>
            /// This stub keeps only one colour or one gradient; Unity's MinMaxGradient also has a
            /// mode and min/max colours and gradients.
            /// </summary>
            public MinMaxGradient(Color color) { this.color = color; gradient = null; }
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; color = new Color(1f, 1f, 1f, 1f); }
            public Color color { get; set; }
            public Gradient gradient { get; set; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }
    }
}
