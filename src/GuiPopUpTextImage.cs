/*
 * Pop-up image drawable with a text label, arranged by an inherited horizontal layout group.
 * Spacing and vertical alignment change only when that group exists.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiPopUpTextImage : GuiPopUpImage {

  [SerializeField]
	protected Text m_text = null;
	private LayoutElement m_contentLayoutElement = null;

	/// <summary>
	/// A null font and a size of 0 keep the label's current settings.
	/// </summary>
	public virtual void SetText(GuiPopUpText.Text text, Font font) {
		if (font) {
			m_text.font = font;
		}
		if (text.size > 0) {
			m_text.fontSize = text.size;
		}
    m_text.text = text;
	}

	public virtual void SetSpacing(float spacing) {
		if (horizontalLayoutGroup) {
			horizontalLayoutGroup.spacing = spacing;
		}
	}

	public virtual void SetVerticalAlignment(VerticalAlignment alignment) {
		if (horizontalLayoutGroup) {
			horizontalLayoutGroup.childAlignment = ConvertAlignment(alignment, horizontalLayoutGroup.childAlignment);
		}
	}

	/// <summary>
	/// Only the minimum width is set from the image and backgrounds; the content parent keeps its
	/// size.
	/// </summary>
	public override void PostSet() {
		base.PostSet();

		var size = GuiPopUpDrawableUtils.GetImageWithBackgroundsMaxSize(m_image, m_backgroundImages);
		if (contentLayoutElement) {
			contentLayoutElement.minWidth = size.x;
		}
	}

	protected LayoutElement contentLayoutElement {
		get {
			if (!m_contentLayoutElement) {
				m_contentLayoutElement = m_contentParent.gameObject.GetComponent<LayoutElement>();
			}
			return m_contentLayoutElement;
		}
	}

}
