// Stand-in of the FullSerializer library: fsDataType, the kinds of JSON value an fsData holds.
namespace FullSerializer
{
    public enum fsDataType
    {
        Array,
        Object,
        Double,
        Int64,
        Boolean,
        String,
        Null
    }
}
