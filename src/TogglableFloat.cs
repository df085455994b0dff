using UnityEngine;

//Stores bool and float and let other code operate float only if bool value equals true
[System.Serializable]
public struct TogglableFloat
{
    [SerializeField]
    private bool m_Checked;
    [SerializeField]
    private float m_Value;

    public TogglableFloat(bool isChecked, float value)
    {
        m_Checked = isChecked;
        m_Value = value;
    }

    public float Value { get { return m_Value; } set { m_Value = value; } }
    public bool IsChecked { get { return m_Checked; } set { m_Checked = value; } }

    /// <summary>
    /// The conversion returns the value whatever the checked flag says, so callers must check
    /// IsChecked themselves.
    /// </summary>
    public static implicit operator float(TogglableFloat value)
    {
        return value.m_Value;
    }
}
