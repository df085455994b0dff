// Stand-in of Unity's Post-processing Stack v1: VignetteModel (plain holder of its settings).
namespace UnityEngine.PostProcessing
{
    [System.Serializable]
    public class VignetteModel : PostProcessingModel
    {
        [System.Serializable]
        public struct Settings
        {
            public Color color;
            public float intensity;
            public float smoothness;
            public float opacity;
        }

        [SerializeField] Settings m_Settings;

        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }
    }
}
