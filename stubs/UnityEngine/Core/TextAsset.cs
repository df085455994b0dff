// Stand-in of the Unity engine: TextAsset (a text or binary file loaded by Resources).
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public byte[] bytes { get { return m_Bytes; } }

        // UTF-8 (or the encoding its byte order mark names), without the mark.
        public string text
        {
            get
            {
                using (StreamReader r = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
                    return r.ReadToEnd();
            }
        }

        public override string ToString() { return text; }
    }
}
