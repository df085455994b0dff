// Stand-in of Unity's Post-processing Stack v1: BloomModel (plain holder of its settings).
namespace UnityEngine.PostProcessing
{
    [System.Serializable]
    public class BloomModel : PostProcessingModel
    {
        [System.Serializable]
        public struct BloomSettings
        {
            public float intensity;
            public float threshold;
            public float softKnee;
            public float radius;
            public bool antiFlicker;
        }

        /// <summary>
        /// Unlike the library's Settings, this has no lensDirt part.
        /// </summary>
        [System.Serializable]
        public struct Settings
        {
            public BloomSettings bloom;
        }

        [SerializeField] Settings m_Settings;

        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }
    }
}
