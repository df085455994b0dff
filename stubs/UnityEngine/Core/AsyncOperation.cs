// Stand-in of the Unity engine: AsyncOperation (isDone, progress, priority, allowSceneActivation).
// A scene load reaches progress 0.9 one frame after it starts and is activated at the start of the
// next frame once allowSceneActivation is true (UnityEngine.StandIn.PlayerLoop does it).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool m_IsDone;
        internal float m_Progress;
        internal string m_SceneName;
        internal int m_StartFrame;

        public AsyncOperation() { allowSceneActivation = true; }

        public bool isDone { get { return m_IsDone; } }
        public float progress { get { return m_Progress; } }
        public int priority { get; set; }
        public bool allowSceneActivation { get; set; }
    }
}
