// Stand-in of the Unity engine: WWW. It reads file:// addresses and local paths at once (isDone is true
// when the constructor returns); other addresses fail with an error, as there is no network here.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly byte[] m_Bytes;

        public WWW(string url)
        {
            string error;
            m_Bytes = StandInFetch.Read(url, out error);
        }

        public bool isDone => true;

        public override bool keepWaiting => false;

        // Empty when the read failed.
        public string text => m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes);

        // URL-encodes the text (spaces become '+').
        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }

    // Reads what a file:// address or a local path names; anything else is reported as unreachable.
    internal static class StandInFetch
    {
        internal static byte[] Read(string url, out string error)
        {
            error = null;
            string path = url;
            if (url == null)
            {
                error = "Empty URL";
                return null;
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = Uri.UnescapeDataString(url.Substring(7));
            }
            else if (url.Contains("://"))
            {
                error = "Cannot connect to destination host";
                return null;
            }
            try
            {
                return File.ReadAllBytes(path);
            }
            catch (Exception e)
            {
                error = e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot find the file: " + path : e.Message;
                return null;
            }
        }
    }
}
