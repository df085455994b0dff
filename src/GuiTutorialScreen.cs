/*
 * Shows a tutorial list while this object is enabled. On enable it sets cursor visibility,
 * subscribes to input-device changes, shows the list, clears UI selection and blocks the in-game
 * menu's main canvas; on disable it reverses these and unregisters inventory buttons and hints.
 * Unity calls OnEnable before Start on first activation, so Start sets the flag and then calls
 * OnEnable itself.
 */
using UnityEngine;

public class GuiTutorialScreen : MonoBehaviour
{
	public GuiTutorialList tutorialList;
	private bool m_isStarted = false;
	
	private void Start()
	{
		m_isStarted = true;
		OnEnable();
	}
	
	private void OnEnable()
	{
		if (m_isStarted)
		{
			Cursor.visible = Game.mouseEnabled;
			VInput.onInputDeviceChanged += ChangeDevice;
			if (tutorialList)
			{
				tutorialList.gameObject.SetActive(true);
			}
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
			GuiIngameMenu.Instance.mainCanvasGroup.interactable = false;
		}
	}
	
	private void OnDisable()
	{
		if (m_isStarted)
		{
			tutorialList.gameObject.SetActive(false);
			VInput.onInputDeviceChanged -= ChangeDevice;
			InventoryButtonsController.UnregisterAllButon();
			InventoryHintsController.UnregisterAllHints();
			UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
			GuiIngameMenu.Instance.mainCanvasGroup.interactable = true;
		}
	}
	
	/// <summary>
	/// Hides the cursor for a gamepad and shows it for any other device, then rebuilds the tutorial
	/// list.
	/// </summary>
	public void ChangeDevice(VInput.InputDevice newDevice)
	{
		if (newDevice == VInput.InputDevice.Gamepad)
		{
			Cursor.visible = false;
		}
		else
		{
			Cursor.visible = true;
		}
		tutorialList.RefillTutorialList();
	}

}
