/*
 * Pop-up drawable showing one image over optional background images. SetImage and
 * SetBackgroundImages fill it, then PostSet sizes the content parent and its layout minimum width
 * to the largest of them.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GuiPopUpImageFlexible : GuiPopUpFlexible {

	[SerializeField]
	protected Transform m_contentParent = null;

  [SerializeField]
	protected Image m_image = null;
  private LayoutElement m_contentLayoutElement = null;

	protected List<Image> m_backgroundImages = new List<Image>();

  public virtual void SetImage(GuiPopUpImage.Image image) {
		m_image.sprite = image.sprite;
    // A zero size with a sprite means the sprite's native size; otherwise the given size is
    // applied, even zero. A null material keeps the current one.
    if (image.size == default(Vector2) && image.sprite) {
			m_image.SetNativeSize();
		}
		else {
			m_image.rectTransform.sizeDelta = image.size;
		}
		if (image.material != null) {
			m_image.material = image.material;
		}
  }

	public virtual void SetBackgroundImages(params GuiPopUpImage.Image[] backgroundImages) {
		GuiPopUpDrawableUtils.SetBackgroundImages(m_backgroundImages, m_contentParent, backgroundImages);
	}

	public override void PostSet() {
		base.PostSet();

		// The content parent has to be a RectTransform for this cast. The width also becomes the
		// LayoutElement's minimum when one exists.
		var size = GuiPopUpDrawableUtils.GetImageWithBackgroundsMaxSize(m_image, m_backgroundImages);
		(m_contentParent as RectTransform).sizeDelta = size;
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
