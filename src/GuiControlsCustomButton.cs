using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Generic class to create GUI buttons with all of the functionality needed in VM.
/// </summary>
public class GuiControlsCustomButton : MonoBehaviour
{
	public Image background;
	public Text text;

	//////////////////////////////////////////////////////////////////////////

	public void ControlSchemeCliced()
	{
		if (GuiControlsOptionsScreen.Instance)
		{
			GuiControlsOptionsScreen.Instance.ChangeControlType();
			// Text is refreshed only after the change, so it shows the new scheme.
			RefreshText();
		}
	}
	
	public void RefreshText()
	{
		if (text)
		{
			// Shows the input device in use: keyboard/mouse or gamepad.
			text.text = VInput.lastActiveDevice.ToString();
		}
	}

	public virtual void Selected(UnityEngine.UI.Button button)
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
		if(background != null)
		{
			// Children are enabled individually since Deselected turns them off one by one as
			// well.
			for(int i = 0; i < background.transform.childCount; i++)
			{
				background.transform.GetChild(i).gameObject.SetActive(true);
			}
			
			background.gameObject.SetActive(true);
		}
	}
	
	public virtual void Deselected()
	{
		// if mouse button is being pressed, then don't deselect to avoid blocking interaction
		var mousePressed = CustomInputModule.MousePressing;
		// Keeps the highlight while the mouse is held on anything under this button's parent, so a
		// press in progress is not cut off by deselection.
		if (mousePressed && UnityUtils.IsTransformChildRecursive(mousePressed.transform, transform.parent))
		{
			return;
		}

		if(background != null)
		{
			for(int i = 0; i < background.transform.childCount; i++)
			{
				background.transform.GetChild(i).gameObject.SetActive(false);
			}
			
			background.gameObject.SetActive(false);
		}
	}
}
