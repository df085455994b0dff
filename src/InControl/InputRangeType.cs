/*
 * Value ranges an input can cover, with None at zero and the rest numbered upward.
 */
namespace InControl
{
    public enum InputRangeType
    {
        None = 0,
        MinusOneToOne,
        ZeroToOne,
        ZeroToMinusOne,
        ZeroToNegativeInfinity,
        ZeroToPositiveInfinity,
        Everything
    }
}
