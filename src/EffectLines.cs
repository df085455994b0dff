/*
 * Builds multi-line descriptions in which each line is a template with numbered placeholders such
 * as {0}, filled by chained Param calls. EffectLine.MakeString colours the template with one
 * colour and each parameter with either the text or the parameter colour, and EffectLines joins
 * the lines with newlines. The Compare and Image variants attach a sprite, and for Compare a
 * colour, to a line, and their list types return the new line from Add so Param calls can be
 * chained onto it.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectLine
{
    protected class Parameter
    {
        public bool isText;
        public string text;

        public Parameter(string text, bool isText = false)
        {
            this.isText = isText;
            this.text = text;
        }
    }

    public enum ParamTag
    {
        Text,
        Param
    }

    protected string text;
    protected List<Parameter> paramList = new List<Parameter>();

    public EffectLine(EffectLine effectLine)
    {
        text = effectLine.text;
        // The list reference is shared, not copied, so parameters added to either line afterwards
        // appear in both.
        paramList = effectLine.paramList;
    }
    
    public EffectLine(string text)
    {
        this.text = text;
    }

    public EffectLine Param(string param, bool isText = false)
    {
        paramList.Add(new Parameter(param, isText));
        return this;
    }

    public EffectLine Param(int paramKey, bool isText = false)
    {
        // The key is turned into text through GFLanguageManager.GetText before being stored like
        // any other parameter.
        return Param(GFLanguageManager.GetText(paramKey), isText);
    }

    public string MakeString(Color textColor, Color paramColor)
    {
        // The template is coloured first, then each {i} in the result is replaced in order; e.g.
        // "Deals {0} to {1}" with two parameters swaps {0}, then {1}. A placeholder with no
        // parameter stays literal, and a parameter whose own text holds a later tag such as {1} is
        // also replaced.
        string result = Utils.Color(text, textColor);

        for (int i = 0; i < paramList.Count; i++)
        {
            string tag = "{" + i + "}";
            string formatted = Utils.Color(paramList[i].text, paramList[i].isText ? textColor : paramColor);
            result = result.Replace(tag, formatted);
        }

        return result;
    }
}

public class EffectLines : List<EffectLine>
{
    public EffectLine Add(string text)
    {
        EffectLine result = new EffectLine(text);
        Add(result);
        return result;
    }

    public EffectLine Add(int textKey)
    {
        return Add(GFLanguageManager.GetText(textKey));
    }

    public void AddEmpty()
    {
        // Adds a line with empty text, which shows as a blank line between its neighbours in
        // MakeString.
        Add(string.Empty);
    }

    public string MakeString(Color textColor, Color paramColor)
    {
        string result = string.Empty;

        for (int i = 0; i < Count; i++)
        {
            // The newline goes only between lines, so there is no trailing newline and an empty
            // list yields an empty string.
            if (i != 0)
                result += "\n";

            result += this[i].MakeString(textColor, paramColor);
        }

        return result;
    }
}


public class CompareEffectLine : EffectLine
{
    public Sprite img;
    public Color paramColor;

    public CompareEffectLine(Sprite img, string text, Color paramColor)
        : base(text)
    {
        this.img = img;
        this.paramColor = paramColor;
    }
}

public class CompareAttributeLines : List<CompareEffectLine>
{
    public CompareEffectLine Add(Sprite img, string text, Color paramColor)
    {
        CompareEffectLine result = new CompareEffectLine(img, text, paramColor);
        Add(result);
        return result;
    }
}

public class ImageEffectLine : EffectLine
{
    public Sprite sprite;
    public ImageEffectLine(string text, Sprite sprite)
        : base(text)
    {
        this.sprite = sprite;
    }
    public ImageEffectLine(EffectLine effectLine, Sprite sprite)
        : base(effectLine)
    {
        this.sprite = sprite;
    }
}

public class ImageEffectLines : List<ImageEffectLine>
{
    public ImageEffectLine Add(string text, Sprite sprite)
    {
        ImageEffectLine result = new ImageEffectLine(text, sprite);
        Add(result);
        return result;
    }

    public ImageEffectLine Add(EffectLine effectLine, Sprite sprite)
    {
        ImageEffectLine result = new ImageEffectLine(effectLine, sprite);
        Add(result);
        return result;
    }
}
