// Stand-in of Unity's Post-processing Stack v1: AmbientOcclusionModel (plain holder of its settings).
namespace UnityEngine.PostProcessing
{
    [System.Serializable]
    public class AmbientOcclusionModel : PostProcessingModel
    {
        [System.Serializable]
        public struct Settings
        {
            public float intensity;
            public float radius;
        }

        [SerializeField] Settings m_Settings;

        public Settings settings
        {
            get { return m_Settings; }
            set { m_Settings = value; }
        }
    }
}
