// Stand-in of the FullSerializer library: fsResult, the outcome of a (de)serialisation: failed or
// not, with the messages gathered on the way.
using System.Collections.Generic;

namespace FullSerializer
{
    public struct fsResult
    {
        /// <summary>
        /// The flag records failure, so a default fsResult counts as succeeded here, unlike
        /// FullSerializer, whose default result counts as failed.
        /// </summary>
        bool m_failed;
        List<string> m_messages;

        internal static readonly fsResult Success = new fsResult();

        internal static fsResult Fail(string message)
        {
            fsResult result = new fsResult();
            result.m_failed = true;
            result.m_messages = new List<string> { message };
            return result;
        }

        internal static fsResult Warn(string message)
        {
            fsResult result = new fsResult();
            result.m_messages = new List<string> { message };
            return result;
        }

        internal void AddMessages(fsResult other)
        {
            if (other.m_messages == null)
            {
                return;
            }
            if (m_messages == null)
            {
                m_messages = new List<string>();
            }
            m_messages.AddRange(other.m_messages);
        }

        public bool Succeeded
        {
            get { return !m_failed; }
        }

        internal bool HasWarnings
        {
            get { return !m_failed && m_messages != null && m_messages.Count > 0; }
        }

        string FormattedMessages
        {
            get { return m_messages == null ? string.Empty : string.Join("\n", m_messages); }
        }

        /// <summary>Throws when the operation failed or gave any warning.</summary>
        public fsResult AssertSuccessWithoutWarnings()
        {
            if (m_failed || HasWarnings)
            {
                throw new System.Exception(FormattedMessages);
            }
            return this;
        }
    }
}
