using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class RangeAttribute : ShowWhenAttribute
{
	public float fMin;
	public float fMax;

	public int iMin;
	public int iMax;

    public RangeAttribute(float min, float max)
	{
		fMin = min;
		fMax = max;
	}

    public RangeAttribute(float min, float max, string propertyName) : base(propertyName)
    {
        fMin = min;
        fMax = max;
    }

    public RangeAttribute(float min, float max, string propertyName, Condition cond, bool value) : base(propertyName, cond, value)
    {
        fMin = min;
        fMax = max;
    }

    public RangeAttribute(float min, float max, string propertyName, Condition cond, float value) : base(propertyName, cond, value)
    {
        fMin = min;
        fMax = max;
    }

    public RangeAttribute(float min, float max, string propertyName, Condition cond, int value) : base(propertyName, cond, value)
    {
        fMin = min;
        fMax = max;
    }

    public RangeAttribute(float min, float max, string propertyName, Condition cond, Object value) : base(propertyName, cond, value)
    {
        fMin = min;
        fMax = max;
    }

    public RangeAttribute(float min, float max, string propertyName, Condition cond, string value) : base(propertyName, cond, value)
    {
        fMin = min;
        fMax = max;
    }

    public RangeAttribute(int min, int max)
    {
        iMin = min;
        iMax = max;
    }

    public RangeAttribute(int min, int max, string propertyName) : base(propertyName)
    {
        iMin = min;
        iMax = max;
    }

    public RangeAttribute(int min, int max, string propertyName, Condition cond, bool value) : base(propertyName, cond, value)
    {
        iMin = min;
        iMax = max;
    }

    public RangeAttribute(int min, int max, string propertyName, Condition cond, float value) : base(propertyName, cond, value)
    {
        iMin = min;
        iMax = max;
    }

    public RangeAttribute(int min, int max, string propertyName, Condition cond, int value) : base(propertyName, cond, value)
    {
        iMin = min;
        iMax = max;
    }

    public RangeAttribute(int min, int max, string propertyName, Condition cond, Object value) : base(propertyName, cond, value)
    {
        iMin = min;
        iMax = max;
    }

    public RangeAttribute(int min, int max, string propertyName, Condition cond, string value) : base(propertyName, cond, value)
    {
        iMin = min;
        iMax = max;
    }
}
