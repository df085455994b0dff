// Stand-in of the FullSerializer library: fsData, a JSON value (null, bool, integer, double, string,
// array or object with its keys in written order).
using System.Collections.Generic;

namespace FullSerializer
{
    /// <summary>
    /// These constructors and the Type, AsList, AsBool, AsInt64 and AsDouble members are internal
    /// in this stub, whereas FullSerializer makes them public. Code outside this assembly therefore
    /// cannot build or inspect most values by hand.
    /// </summary>
    public sealed class fsData
    {
        readonly object m_value;

        fsData(fsDataType type, object value)
        {
            Type = type;
            m_value = value;
        }

        internal static readonly fsData Null = new fsData(fsDataType.Null, null);

        internal fsData(bool value) : this(fsDataType.Boolean, value) { }

        internal fsData(long value) : this(fsDataType.Int64, value) { }

        internal fsData(double value) : this(fsDataType.Double, value) { }

        internal fsData(string value) : this(value == null ? fsDataType.Null : fsDataType.String, value) { }

        internal fsData(List<fsData> list) : this(fsDataType.Array, list) { }

        internal fsData(Dictionary<string, fsData> dict) : this(fsDataType.Object, dict) { }

        internal fsDataType Type { get; private set; }

        public Dictionary<string, fsData> AsDictionary
        {
            get { return Get<Dictionary<string, fsData>>(fsDataType.Object); }
        }

        public string AsString
        {
            get { return Get<string>(fsDataType.String); }
        }

        internal List<fsData> AsList
        {
            get { return Get<List<fsData>>(fsDataType.Array); }
        }

        internal bool AsBool
        {
            get { return Get<bool>(fsDataType.Boolean); }
        }

        internal long AsInt64
        {
            get { return Get<long>(fsDataType.Int64); }
        }

        internal double AsDouble
        {
            get { return Get<double>(fsDataType.Double); }
        }

        T Get<T>(fsDataType expected)
        {
            if (Type != expected)
            {
                throw new System.InvalidOperationException("fsData holds " + Type + ", not " + expected);
            }
            return (T)m_value;
        }
    }
}
