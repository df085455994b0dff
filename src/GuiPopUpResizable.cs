/*
 * Pop-up drawable whose height can be set while its width is kept.
 */
using UnityEngine;

public class GuiPopUpResizable : GuiPopUpDrawable {

	public virtual void SetSize(float size) {
		var rectTransform = transform as RectTransform;
		rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, size);
	}
}
