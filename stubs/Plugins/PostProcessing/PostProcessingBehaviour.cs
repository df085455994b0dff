// Stand-in of Unity's Post-processing Stack v1: PostProcessingBehaviour, the camera component that
// holds the profile in use (nothing is rendered).
namespace UnityEngine.PostProcessing
{
    public class PostProcessingBehaviour : MonoBehaviour
    {
        public PostProcessingProfile profile;
    }
}
