/*
 * Pop-up drawable that shows one text, applying an optional font, alignment and size.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiPopUpText : GuiPopUpDrawable {

  [SerializeField]
	protected UnityEngine.UI.Text m_text = null;

	/// <summary>
	/// A size of 0 or less keeps the label's current font size; the implicit string conversion lets
	/// the struct be assigned to the label text.
	/// </summary>
	public struct Text {
		public string text;
		public int size;

		public Text(string text, int size = 0) {
			this.text = text;
			this.size = size;
		}

		public static implicit operator string(Text thisText) {
			return thisText.text;
		}
	}

  public virtual void SetText(Text text, HorizontalAlignment alignment, Font font) {
		if (font) {
			m_text.font = font;
		}
		m_text.alignment = ConvertAlignment(alignment, m_text.alignment);
		if (text.size > 0) {
			m_text.fontSize = text.size;
		}
    m_text.text = text;
	}
}
