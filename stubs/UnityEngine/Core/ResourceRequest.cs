// Stand-in of the Unity engine: ResourceRequest (what Resources.LoadAsync answers). The asset is read
// when the request is made, so the request is done at once.
namespace UnityEngine
{
    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;

        public Object asset { get { return m_Asset; } }
    }
}
