/*
 * Shows three gamepad button prompts above an overhead bar. Show moves the element under the bar,
 * fills the prompts and flags the bar as showing it. Hide parks the element under another parent
 * and clears that flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiRotationElement : MonoBehaviour
{
	public List<GamepadButton> gamepadButtons = new List<GamepadButton>();

	private GuiOverHeadBar m_overHeadBar;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void Hide(Transform parent)
	{
		base.gameObject.SetActive(false);
		base.transform.SetParent(parent, false);
		if (m_overHeadBar)
		{
			m_overHeadBar.visibleRotationElement = false;
			m_overHeadBar = null;
		}
	}

	public void Show(GuiOverHeadBar overheadBar, GamepadButton.ButtonType buttonType1, string buttonText1, GamepadButton.ButtonType buttonType2, string buttonText2, GamepadButton.ButtonType buttonType3, string buttonText3)
	{
		base.transform.SetParent(overheadBar.transform, false);
		base.gameObject.SetActive(true);
		// gamepadButtons must hold at least three entries, which are filled in argument order.
		gamepadButtons[0].SetGamepadButton(buttonType1, false);
		gamepadButtons[1].SetGamepadButton(buttonType2, false);
		gamepadButtons[2].SetGamepadButton(buttonType3, false);
		gamepadButtons[0].mainText.text = buttonText1;
		gamepadButtons[1].mainText.text = buttonText2;
		gamepadButtons[2].mainText.text = buttonText3;
		// Resets the position to the new parent's anchor point.
		GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
		m_overHeadBar = overheadBar;
		m_overHeadBar.visibleRotationElement = true;
	}
}
