/*
 * A Text component that keeps the full string but displays a copy shortened to fit the rect width.
 * It cuts by letter or whole word and appends an ending. Assigning text stores the original and
 * truncates at once. With m_CheckRectOverTime set, Update re-truncates whenever sizeDelta changes.
 * The two static helpers measure width differently: TruncateTextG with a TextGenerator and this
 * component's settings, TruncateTextS with an IMGUI GUIStyle. Both pick the nearest font for the
 * font size, falling back to the component's font.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class TruncatedText : Text
{
	public enum TruncateOn
	{
		Letter,
		Word
	}

	[SerializeField]
	private TruncateOn m_TruncateOn;
    [SerializeField]
    private string m_Ending = "...";
    [SerializeField]
    private bool m_CheckRectOverTime;
    [SerializeField, ReadOnly]
    private string m_OriginalText = string.Empty;

    private Vector2 	m_previousSize = new Vector2();
    private RectTransform m_rectTransform;
    private TextGenerator m_textGenerator;

    private GUIStyle m_guiStyle;

	protected override void Awake ()
	{
		base.Awake ();
		m_rectTransform = rectTransform;
		m_textGenerator = new TextGenerator ();
	}

	protected void Update()
	{
        // Only sizeDelta is compared, so a size change with an unchanged sizeDelta does not
        // trigger truncation.
        if (m_CheckRectOverTime && m_previousSize != m_rectTransform.sizeDelta)
        {
            m_previousSize = m_rectTransform.sizeDelta;
            Truncate();
        }
	}

	private void Truncate()
	{
		// Writes base.text directly, bypassing the overridden setter so m_OriginalText is not
		// replaced by the shortened string.
		base.text = TruncateTextG( m_OriginalText, this, m_TruncateOn, m_Ending, m_textGenerator);
	}

    public static string TruncateTextG(string text, Text textComp, TruncateOn truncateOn, string ending, TextGenerator textGenerator = null )
    {
        string newString = text;

        if (textGenerator == null)
            textGenerator = new TextGenerator();

        TextGenerationSettings settings = textComp.GetGenerationSettings(textComp.rectTransform.rect.size);
        settings.font = GetFontToUse(textComp);

        // The first measurement excludes the ending; each later check in the loop includes it.
        float textWidth = textGenerator.GetPreferredWidth(newString, settings);
        float rectWidth = textComp.rectTransform.rect.width;

        bool wasTruncate = false;
        if (textWidth > rectWidth)
            wasTruncate = true;

        // Example, Word mode: a too-wide "Hello world" becomes "Hello" and "Hello..." is measured.
        // If that is still too wide, the string empties, the loop stops and the result is just the
        // ending.
        while (textWidth > rectWidth && newString.Length > 0 )
        {
            if (truncateOn == TruncateOn.Letter)
                newString = newString.Remove(newString.Length - 1, 1);
            else
                newString = TruncLastWord(newString);
            textWidth = textGenerator.GetPreferredWidth(newString + ending, settings);
        }

        // The ending is added only when the original string did not fit.
        if (wasTruncate)
            newString += ending;

        return newString;
    }

    public static string TruncateTextS(string text, Text textComp, TruncateOn truncateOn, string ending, GUIStyle guiStyle = null)
    {
        if (guiStyle == null)
            guiStyle = new GUIStyle();
        // Word wrap is turned off so CalcSize returns the single-line width.
        guiStyle.wordWrap = false;
        guiStyle.font = GetFontToUse(textComp);

        string newString = text;
        GUIContent label = new GUIContent(newString);
        float width = guiStyle.CalcSize(label).x;

        float controlWidth = textComp.rectTransform.rect.width;

        bool wasTruncate = false;
        if (width > controlWidth)
            wasTruncate = true;

        while (width > controlWidth && newString.Length > 0)
        {
            if (truncateOn == TruncateOn.Letter)
                newString = newString.Remove(newString.Length - 1, 1);
            else
                newString = TruncLastWord(newString);

            label.text = newString + ending;
            width = guiStyle.CalcSize(label).x;
        }

        if (wasTruncate)
            newString += ending;

        return newString;
    }

	/// <summary>
	/// Example: "Quest one, two" is cut to "Quest one," and the trailing comma is removed, giving
	/// "Quest one". A single word with no spaces becomes empty.
	/// </summary>
	private static string TruncLastWord( string text )
	{
		text = text.TrimEnd();
		while (text.Length > 0 && !char.IsWhiteSpace(text[text.Length-1]))
			text = text.Remove( text.Length - 1, 1 );
		text = text.TrimEnd();
		
		text = text.TrimEnd( ',', ':', '.');
		return text;
	}

    private static Font GetFontToUse(Text textComp)
    {
        Font fontToUse = null;
        fontToUse = UtilsGui.GetNearestFont(textComp.fontSize);
        if (!fontToUse)
            fontToUse = textComp.font;
        return fontToUse;
    }

    public override string text
    {
        get
        {
            return base.text;
        }

        set
        {
            m_OriginalText = value;
            Truncate();
        }
    }

    /// <summary>
    /// Returns the untruncated string last assigned through text.
    /// </summary>
    public string originalText
    {
        get
        {
            return m_OriginalText;
        }
    }
}
