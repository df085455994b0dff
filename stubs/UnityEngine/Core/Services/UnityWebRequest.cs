// Stand-in of the Unity engine: UnityEngine.Networking.UnityWebRequest (GET only). There is no network
// here: Send finishes at once without fetching anything.
namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        bool m_Done;

        UnityWebRequest() { }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest();

        public bool isDone => m_Done;

        public AsyncOperation Send()
        {
            m_Done = true;
            AsyncOperation op = new AsyncOperation();
            op.m_IsDone = true;
            op.m_Progress = 1f;
            return op;
        }
    }
}
