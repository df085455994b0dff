/*
 * Shows its GameObject only while the active input device equals inputType, and hides it
 * otherwise, in the in-game GUI, during an active subtitle video and in the main menu. It
 * subscribes in Awake and unsubscribes in OnDestroy, so it keeps listening while inactive and can
 * switch itself back on.
 */
using UnityEngine;

public class GuiSwitcherControls : MonoBehaviour
{
	public VInput.InputDevice inputType = VInput.InputDevice.Gamepad;

	private void Awake()
	{
		VInput.onInputDeviceChanged += OnInputChange;
	}

	public void Start()
	{
		// At start, a touchscreen is treated as a gamepad.
		OnInputChange(VInput.lastActiveDevice == VInput.InputDevice.Touchscreen ? VInput.InputDevice.Gamepad : VInput.lastActiveDevice);
	}

	public void OnEnable()
	{
		OnInputChange(VInput.lastActiveDevice);
	}

	private void OnDestroy()
	{
		if (VInput.onInputDeviceChanged != null)
			VInput.onInputDeviceChanged -= OnInputChange;
	}

	public void OnInputChange(VInput.InputDevice newDevice)
	{
		// The three checks apply the same rule; this first one is skipped while the GUI is hidden.
		if (GuiMain.Instance && !GuiMain.Instance.GuiHide)
		{
			if (inputType == newDevice)
				gameObject.SetActive(true);
			else
				gameObject.SetActive(false);
		}

		if (GuiMain.Instance)
		{
			if (GuiResources.Instance)
			{
				if (GuiResources.Instance.videoInstance)
				{
                    var video = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
					if (video && video.gameObject.activeSelf)
					{
						if (inputType == newDevice) gameObject.SetActive(true);
						else gameObject.SetActive(false);
					}
				}
			}
		}

		if (GuiMainMenu.Instance)
		{
			if (inputType == newDevice)
				gameObject.SetActive(true);
			else
				gameObject.SetActive(false);
		}
	}
}
