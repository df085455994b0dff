// Stand-in of Unity's Post-processing Stack v1: PostProcessingModel, the base of every effect model
// of a profile (a plain holder of its on/off switch; nothing is rendered).
namespace UnityEngine.PostProcessing
{
    [System.Serializable]
    public abstract class PostProcessingModel
    {
        [SerializeField] bool m_Enabled;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }
}
