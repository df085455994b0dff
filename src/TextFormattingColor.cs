/*
 * Rewrites named colors inside color tags of rich text into hex codes taken from an inspector
 * list, and exposes the last awoken instance through a static field.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using System;

public sealed class TextFormattingColor : MonoBehaviour
{
    [Serializable]
    public struct FormattingEllements
    {
        public string tagName;
        public Color color;
    }


    [HideInInspector]
    public static TextFormattingColor Instance = null;

    public List<FormattingEllements> formattingEllements = new List<FormattingEllements>();

    void Awake()
    {
        Instance = this;
    }

    public string ReplaceText(string text)
    {
        // Matches opening tags only: the first character inside the brackets cannot be a slash, so
        // closing tags such as </color> are skipped.
        Regex rx = new Regex(@"\<([^\/].+?)\>");
        MatchCollection matches = rx.Matches(text);
        var sb = new StringBuilder(text);
        int index = 0;

        foreach (Match m in matches)
        {
            var temp = m.Groups[1].Value.Split('=');

            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] == "color")
                {
                    foreach (var el in formattingEllements)
                    {
                        if (el.tagName == temp[i + 1])
                        {
                            var htmlColorString = "#" + ColorUtility.ToHtmlStringRGBA(el.color);
                            // Replaces the tag name only within this match's span, shifted by the
                            // length change of earlier replacements; e.g. with red mapped to
                            // opaque pure red, "<color=red>" becomes "<color=#FF0000FF>", adding 6
                            // to the offset for later matches.
                            sb.Replace(el.tagName, htmlColorString, m.Index + index, m.Length);

                            if (el.tagName.Length != htmlColorString.Length)
                                index += htmlColorString.Length - el.tagName.Length;
                        }
                    }
                }
            }
        }

        return sb.ToString();
    }
}
