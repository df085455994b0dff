using UnityEngine;

public class GuiAudioOptions: MonoBehaviour
{
	[Header("Audio Options HUD")]
	public GuiSlider masterSlider;
	public GuiSlider effectsSlider;
	public GuiSlider voiceOverSlider;
	public GuiSlider musicSlider;
	public GuiSlider ambientSlider;

	//////////////////////////////////////////////////////////////////////////

	public void Awake()
	{
		// Reads AudioOptions.Instance without a null check, unlike Open.
		Refresh();
	}

	public void Open()
	{
		if (AudioOptions.Instance == null)
		{
			return;
		}

		Refresh();
		// Clears stale controller highlights before picking one selected slider.
		DeselectButtons();
		SelectFirstButton();
		gameObject.SetActive(true);
		// Called again once the object is active, since selection made while inactive may not take
		// effect.
		SelectFirstButton();
	}

	//////////////////////////////////////////////////////////////////////////

	#region XboxOneInput

	/// <summary>
	/// We are in a state when <c>Xbox One controller</c> is in use and we have some buttons get selected despite of actually no selected GameObjects.
	/// </summary>
	public void DeselectButtons()
	{
		masterSlider.OnButtonDeselect();
		ambientSlider.OnButtonDeselect();
		effectsSlider.OnButtonDeselect();
		musicSlider.OnButtonDeselect();
		voiceOverSlider.OnButtonDeselect();
	}

	/// <summary>
	/// Force select a button if we are in XOne controller state and unselected.
	/// </summary>
	public void SelectFirstButton()
	{
		// Only controller navigation needs a forced selection; with the mouse enabled nothing is
		// selected.
		if (Game.mouseEnabled)
		{
			return;
		}

		if (masterSlider.selected ||
			ambientSlider.selected ||
			effectsSlider.selected ||
			musicSlider.selected ||
			voiceOverSlider.selected)
		{
			return;
		}

		masterSlider.OnButtonSelect();
	}

	#endregion

	//////////////////////////////////////////////////////////////////////////

	private void Refresh()
	{
		if (masterSlider != null)
		{
			masterSlider.currentValue = AudioOptions.Instance.master;
			masterSlider.Refresh();
		}

		if (effectsSlider != null)
		{
			effectsSlider.currentValue = AudioOptions.Instance.sound;
			effectsSlider.Refresh();
		}

		if (voiceOverSlider != null)
		{
			voiceOverSlider.currentValue = AudioOptions.Instance.voiceover;
			voiceOverSlider.Refresh();
		}

		if (musicSlider != null)
		{
			musicSlider.currentValue = AudioOptions.Instance.music;
			musicSlider.Refresh();
		}

		if (ambientSlider != null)
		{
			ambientSlider.currentValue = AudioOptions.Instance.ambient;
			ambientSlider.Refresh();
		}
	}

}
