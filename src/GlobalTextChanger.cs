/*
 * Swaps a Text component's font for one picked by GuiResources from the font size, once per
 * enable, and Update retries each frame until the swap succeeds and then disables this component.
 * For four language codes the font is always replaced and wrap, overflow and geometry alignment
 * are set, with the size lowered by one in Start; otherwise the swap needs the matching high or
 * low global font.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class GlobalTextChanger : MonoBehaviour
{
	public bool wrap = false; 
	private Text textComponent;
	private bool wasReset;


	void Start()
	{
		if (GFLanguageManager.language == "zhs" || GFLanguageManager.language == "kor" || GFLanguageManager.language == "zho" || GFLanguageManager.language == "jpn")
		{
			// Start runs after the first OnEnable, so a font chosen then was picked from the size
			// before this reduction.
			text.fontSize = text.fontSize - 1;
		}
	}

	void OnEnable ()
	{
		wasReset = false;
		ResetText();
	}

	void Update()
	{
		ResetText();

		if (wasReset)
		{
			enabled = false;
		}
	}

	public void ResetText()
	{
		
		// Returning without setting wasReset keeps Update retrying until GuiResources exists.
		if (wasReset || !GuiResources.Instance)
		{
			return;
		}

		if (GFLanguageManager.language == "zhs" || GFLanguageManager.language == "kor" || GFLanguageManager.language == "zho" || GFLanguageManager.language == "jpn")
		{		
			text.font = GuiResources.Instance.GetUsableFont(text.fontSize);
			text.horizontalOverflow = (wrap ? HorizontalWrapMode.Wrap : HorizontalWrapMode.Overflow);
			text.verticalOverflow = VerticalWrapMode.Overflow;
			text.alignByGeometry = true;
		}
		else
		{
			// Sizes of 20 and above use the high font; when the matching global font is not set,
			// the early return leaves wasReset false so the check repeats.
			var fontHigh = text.fontSize >= 20;

			if (fontHigh && !GuiResources.Instance.globalFontHigh)
			{
				return;
			}
			if (!fontHigh && !GuiResources.Instance.globalFontLow)
			{
				return;
			}
			
			text.font = GuiResources.Instance.GetUsableFont(text.fontSize);
		}

		wasReset = true;
	}

	private Text text
	{
		get
		{
			if (!textComponent)
			{
				textComponent = GetComponent<Text>();
			}

			return textComponent;
		}
	}
}
