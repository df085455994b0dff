// Stand-in of Unity's Post-processing Stack v1: ColorGradingModel (plain holder of its settings:
// basic, colour wheels, channel mixer, tonemapping).
namespace UnityEngine.PostProcessing
{
    [System.Serializable]
    public class ColorGradingModel : PostProcessingModel
    {
        public enum Tonemapper
        {
            None,
            ACES,
            Neutral
        }

        public enum ColorWheelMode
        {
            Linear,
            Log
        }

        [System.Serializable]
        public struct TonemappingSettings
        {
            public Tonemapper tonemapper;
            public float neutralBlackIn;
            public float neutralWhiteIn;
            public float neutralBlackOut;
            public float neutralWhiteOut;
            public float neutralWhiteLevel;
            public float neutralWhiteClip;
        }

        [System.Serializable]
        public struct BasicSettings
        {
            public float postExposure;
            public float temperature;
            public float tint;
            public float hueShift;
            public float saturation;
            public float contrast;
        }

        [System.Serializable]
        public struct ChannelMixerSettings
        {
            public Vector3 red;
            public Vector3 green;
            public Vector3 blue;
            public int currentEditingChannel;
        }

        [System.Serializable]
        public struct LogWheelsSettings
        {
            public Color slope;
            public Color power;
            public Color offset;
        }

        [System.Serializable]
        public struct LinearWheelsSettings
        {
            public Color lift;
            public Color gamma;
            public Color gain;
        }

        [System.Serializable]
        public struct ColorWheelsSettings
        {
            public ColorWheelMode mode;
            public LogWheelsSettings log;
            public LinearWheelsSettings linear;
        }

        /// <summary>
        /// The library's Settings also has a curves part; this one has none.
        /// </summary>
        [System.Serializable]
        public struct Settings
        {
            public TonemappingSettings tonemapping;
            public BasicSettings basic;
            public ChannelMixerSettings channelMixer;
            public ColorWheelsSettings colorWheels;
        }

        /// <summary>
        /// Starts zeroed, not at the library's defaults.
        /// </summary>
        [SerializeField] Settings m_Settings;

        public Settings settings
        {
            get { return m_Settings; }
            // Only stores the value; the library's setter also marks the model dirty, so its
            // colour lookup texture is built again.
            set { m_Settings = value; }
        }
    }
}
