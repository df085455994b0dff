/*
 * Serializable colour reference that pairs a name with a colour and resolves both against the
 * public static Color fields of ColorsConfig.GuiColors, read once by reflection into static
 * arrays. The first read of color or name calls RefreshColor, which prefers a name match, then the
 * first field with an equal colour, and otherwise the first field. The implicit conversion lets it
 * be assigned straight to Unity colour properties.
 */
using System;
using System.Reflection;
using UnityEngine;

[Serializable]
public struct GuiColor
{

	/// <summary>
	/// As a readonly struct field, reading color here refreshes a temporary copy, so Default's own
	/// fields never record the refresh.
	/// </summary>
	public static readonly GuiColor Default = new GuiColor() {m_Name = "PLACEHOLDER", m_Color = ColorsConfig.GuiColors.PLACEHOLDER};
    static string[] namesArray = new string[0];
    static Color[] colorsArray = new Color[0];
    static bool hasArrays = false;
    bool colorRefreshed;

    [SerializeField]
    string m_Name;
    [SerializeField]
    Color m_Color;

    public Color color { get { RefreshColor(); return m_Color; } }

    public string name { get { RefreshColor(); return m_Name; } }

    public static implicit operator Color(GuiColor guiColor)
    {
        return guiColor.color;
    }

    public static explicit operator string(GuiColor guiColor)
    {
        return guiColor.name;
    }

    public void RefreshColor()
    {
        // The flag lives in each struct copy, so a copy taken before the first read resolves again
        // on its own.
        if(colorRefreshed) return;
        colorRefreshed = true;
        InitArrays();
        int matchIndex = -1;
        int firetsEqualColorIndex = -1;
        for(int i = 0; i < namesArray.Length; i++)
        {
            if (namesArray[i] == m_Name)
            {
                matchIndex = i;
                m_Color = colorsArray[matchIndex];
                break;
            }
            else if(firetsEqualColorIndex < 0 && colorsArray[i] == m_Color)
            {
                firetsEqualColorIndex = i;
            }
        }
        if(matchIndex < 0 && firetsEqualColorIndex >= 0) 
        {
            matchIndex = firetsEqualColorIndex;
            m_Name = namesArray[matchIndex];
        }
        // Neither name nor colour matched, so the first field replaces both.
        if(matchIndex < 0 && namesArray.Length > 0) 
        {
            matchIndex = 0;
            m_Color = colorsArray[0];
            m_Name = namesArray[0];
        }
    }

    static void InitArrays()
    {
        if(hasArrays) return;
        // Set before filling, so the reflection scan runs only once.
        hasArrays = true;
        var publicStatic = BindingFlags.Public | BindingFlags.Static;
        var fields = typeof(ColorsConfig.GuiColors).GetFields(publicStatic);
        Array.Resize(ref namesArray, fields.Length);
        Array.Resize(ref colorsArray, fields.Length);
        for(int i = 0; i < fields.Length; i++)
        {
            var field = fields[i];
            var value = field.GetValue(null);
            // Non-Color fields leave a null name and default colour in their slot, since the
            // arrays are sized to all public static fields.
            if(!(value is Color)) continue;
            namesArray[i] = field.Name;
            colorsArray[i] = (Color) value;
        }
    }

    public static string[] GetNamesArray() 
    {
        InitArrays();
        return namesArray;
    }

    public static Color[] GetColorsArray() 
    {
        InitArrays();
        return colorsArray;
    }
}
