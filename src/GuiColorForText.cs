/*
 * Applies a serialized GuiColor to the sibling Text component in Awake; ResetColor reapplies it,
 * and the text property fetches the component once and caches it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class GuiColorForText : MonoBehaviour
{
	Text textComponent;

	[SerializeField]
	GuiColor m_guiColor = GuiColor.Default;

	void Awake()
	{
		ResetColor();
	}

	public void ResetColor()
	{
		text.color = m_guiColor;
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
