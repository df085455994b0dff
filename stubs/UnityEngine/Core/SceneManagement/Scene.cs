// Stand-in of the Unity engine: Scene (a handle to a loaded scene of the stand-in's player loop).
using UnityEngine.StandIn;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        public string name { get { return m_Data == null ? null : m_Data.name; } }
    }
}
