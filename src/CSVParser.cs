/*
 * Defines two plain data holders with no logic of their own: RPGParams pairs an array of value ids
 * with one operation kind, and CSVParserData pairs a skill id with a list of effect value strings.
 */
using System.Collections.Generic;
using FullSerializer;

public class RPGParams
{
    public enum OperationTypes
    {
        Empty,
        Ceil_int,
        Duration,
        GL_only,
        Math_floor,
        Math_floor_100_percentage,
        Math_floor_2,
        Math_round_multiply,
        Multiplier,
        Multiplier_2,
        Multiply_100_substract,
        Multiply_X,
        Percentage,
        Percentage_plus,
        Percentage_100,
        Percentage_math_floor,
        Plus,
        Plus_math_floor,
        Plus_percentage,
        Plus_round_percentage,
        Plus_round_to_percentage,
        Round_percentage,
        Percentage_complete,
        Percentage_100_complete,
        Empty_complete,
        Duration_complete,
        X_complete
    }

    public OperationTypes operatorChar;
    public int[] valueId = new int[2];
    /// <summary>
    /// The passed array is stored by reference and replaces the two-element default array, so later
    /// changes made by the caller show through here. The operation kind is Empty when omitted.
    /// </summary>
    public RPGParams(int[] _valueId, OperationTypes _operatorChar = OperationTypes.Empty)
    {
        valueId = _valueId;
        operatorChar = _operatorChar;
    }
}
public class CSVParserData
{
    public int skillID;
    public List<string> effectValues;
}
