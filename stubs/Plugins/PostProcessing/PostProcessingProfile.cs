// Stand-in of Unity's Post-processing Stack v1: PostProcessingProfile, the asset holding one model per
// effect the game reads (the custom fog model is the game's own CustomFogModel).
namespace UnityEngine.PostProcessing
{
    public class PostProcessingProfile : ScriptableObject
    {
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public BloomModel bloom = new BloomModel();
        public ColorGradingModel colorGrading = new ColorGradingModel();
        public VignetteModel vignette = new VignetteModel();
        public CustomFogModel customFog = new CustomFogModel();
    }
}
