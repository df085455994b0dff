// Stand-in of the Unity engine: puts the static state of rendering, audio and analytics back to its start
// (global shader values and keywords, found shaders, culling groups, fog, the active render texture, the
// listener's volume and pause, the analytics log). For Engine.Reset.
namespace UnityEngine.StandIn
{
    internal static class RenderState
    {
        internal static void Reset()
        {
            Shader.ResetStatics();
            CullingGroup.ResetStatics();
            RenderSettings.ResetStatics();
            RenderTexture.active = null;
            AudioListener.ResetStatics();
            AnalyticsLog.Clear();
        }
    }
}
