/*
 * A row button in the video options that displays and changes one setting, chosen by buttonType.
 * ResetButton writes the setting's current value into visibleText. Clicked steps the setting down
 * for dir 0 and up for any other dir, then writes the result to QualitySettings, Application, the
 * VideoOptions singleton or the current profile's settings. After that it asks both menus' video
 * screens to refresh their buttons and marks VideoOptions as changed. Resolution and scale buttons
 * cache the current resolution and its list index when enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuiVideoOptionsButton : GuiRowButton
{
	public enum ButtonType
	{
		None,
		Resolution,
		ScreenMode,
		Quality,
		AntiAliasing,
		VSync,
		FrameLimiter,
		DisplaySelecor,
		ScreenScale
	}

	public UnityEngine.UI.Text visibleText;
	public GuiVideoOptionsButton.ButtonType buttonType;
	public UnityEngine.UI.Text framerateLabel;
	protected Button m_button;
	/// <summary>
	/// Index into VideoOptions.Instance.availableResolutions; -1 means no entry has been located
	/// yet.
	/// </summary>
	private int m_currentResolutionIndex = -1;
	private VideoOptions._Resolution m_currentResolution;
	/// <summary>
	/// Minimum size for stepping the resolution down; an entry is refused only if both its width
	/// and height fall below these values.
	/// </summary>
	private const int m_widthMin = 1024;
	private const int m_heightMin = 768;
	/// <summary>
	/// Lower bound for scaleIndex; at 5% per step this is 50%, and the upper bound of 40 in
	/// ChangeScale is 200%.
	/// </summary>
	private const int m_scaleMin = 10;

	/// <summary>
	/// On first activation OnEnable runs before Start, while m_button is still null, so ResetButton
	/// runs again here with the button available.
	/// </summary>
	private void Start()
	{
		m_button = GetComponent<Button>();
		ResetButton();
	}
	
	private void OnEnable()
	{
		if (buttonType == GuiVideoOptionsButton.ButtonType.Resolution || buttonType == GuiVideoOptionsButton.ButtonType.ScreenScale)
		{
			m_currentResolution = GetCurrentResolution(out m_currentResolutionIndex);
		}
		ResetButton();
	}
	
	public void ResetButton()
	{
		// Without a text target there is nothing to display, so the setting stays untouched.
		if (visibleText == null)
		{
			return;
		}
		switch (buttonType)
		{
		case GuiVideoOptionsButton.ButtonType.Resolution:
			
			// Falls back to the live screen size when nothing is cached, for example when
			// VideoOptions is missing and GetCurrentResolution returned null.
			if (m_currentResolution != null)
			{
				visibleText.text = string.Format("{0}x{1}", m_currentResolution.width, m_currentResolution.height);
			}
			else
			{
				visibleText.text = string.Format("{0}x{1}", Screen.width, Screen.height);
			}
			break;
		case GuiVideoOptionsButton.ButtonType.ScreenMode:
			// Only screen modes 0 to 2 have labels; any other value leaves the previous text in
			// place.
			switch (VideoOptions.Instance.screenMode)
			{
			case 0:
				visibleText.text = GFLanguageManager.GetTextValue(203934);
				break;
			case 1:
				visibleText.text = GFLanguageManager.GetTextValue(203935);
				break;
			case 2:
				visibleText.text = GFLanguageManager.GetTextValue(204373);
				break;
			}
			break;
		case GuiVideoOptionsButton.ButtonType.Quality:
			// Quality levels outside 0 to 5 leave the previous text unchanged.
			switch (QualitySettings.GetQualityLevel())
			{
			case 0:
				visibleText.text =  GFLanguageManager.GetTextValue(203937);
				break;
			case 1:
				visibleText.text =  GFLanguageManager.GetTextValue(1285);
				break;
			case 2:
				visibleText.text =  GFLanguageManager.GetTextValue(203938);
				break;
			case 3:
				visibleText.text =  GFLanguageManager.GetTextValue(203939);
				break;
			case 4:
				visibleText.text =  GFLanguageManager.GetTextValue(203940);
				break;
			case 5:
				visibleText.text =  GFLanguageManager.GetTextValue(203941);
				break;
			}
			break;
		case GuiVideoOptionsButton.ButtonType.VSync:
			// Refreshing this button also applies the stored vSync value to the engine.
			QualitySettings.vSyncCount = VideoOptions.Instance.vSync;
			switch (QualitySettings.vSyncCount)
			{
			case 0:
				visibleText.text =  GFLanguageManager.GetTextValue(203943);
				break;
			case 1:
				visibleText.text =  GFLanguageManager.GetTextValue(203942);
				break;
			case 2:
				visibleText.text =  GFLanguageManager.GetTextValue(203944);
				break;
			}
			break;
		case GuiVideoOptionsButton.ButtonType.FrameLimiter:
			// The frame limiter only applies while vSync is off; with vSync on, the button is
			// disabled and its label is greyed to 148/255.
			if (QualitySettings.vSyncCount == 0)
			{
				// A target of -1 or 200 shows the same text as vSync 0; any other value shows the
				// number followed by a unit text, for example 60 becomes "60 " plus that text.
				visibleText.text = ((Application.targetFrameRate == -1 || Application.targetFrameRate == 200) ? GFLanguageManager.GetTextValue(203943) : (Application.targetFrameRate + " " + GFLanguageManager.GetText(203947)));
				if (m_button)
				{
					m_button.interactable = true;
				}
				if (framerateLabel)
				{
					framerateLabel.color = new Color(1f, 1f, 1f, 1f);
				}
			}
			else
			{
				visibleText.text =  GFLanguageManager.GetTextValue(203943);
				if (m_button)
				{
					m_button.interactable = false;
				}
				if (framerateLabel)
				{
					framerateLabel.color = (Color)new Color32(148, 148, 148, 255);
				}
			}
			break;
		case GuiVideoOptionsButton.ButtonType.DisplaySelecor:
			// The display index is zero-based but shown one-based, so display 0 reads "1".
			visibleText.text = (VideoOptions.Instance.display + 1).ToString();
			break;
		case GuiVideoOptionsButton.ButtonType.ScreenScale:
			if (VikingSerialization.currentProfile != null && VikingSerialization.currentProfile.settings != null)
			{
				int currentScale = VikingSerialization.currentProfile.settings.scaleIndex;
				// Each scale step is 5%: scaleIndex 15 on a 1920x1080 screen gives ceil(1440) by
				// ceil(810), shown as "75% (1440x810)".
				int currentWidthInPixels = Mathf.CeilToInt(Screen.width * currentScale * 0.05f);
				int currentHeightInPixels = Mathf.CeilToInt(Screen.height * currentScale * 0.05f);
				visibleText.text = string.Format("{2}% ({0}x{1})", currentWidthInPixels, currentHeightInPixels, currentScale * 5);
			}
			break;
		}
	}
	
	public override void Clicked(int dir)
	{
		base.Clicked(dir);
		// Without VideoOptions nothing changes, and neither the refresh nor the changed flag
		// happens.
		if (!VideoOptions.Instance)		{ return; }
		switch (buttonType)
		{
		case GuiVideoOptionsButton.ButtonType.Resolution:
			ChangeResolution((dir));
			// The stored value concatenates the digits of width and height, so 1920x1080 becomes
			// 19201080.
			VikingSerialization.currentProfile.settings.resolution = int.Parse(m_currentResolution.width.ToString() + m_currentResolution.height.ToString());
			break;
		case GuiVideoOptionsButton.ButtonType.ScreenMode:
			ChangeScreenMode(dir);
			break;
		case GuiVideoOptionsButton.ButtonType.Quality:
			if (dir == 0)
			{
				QualitySettings.DecreaseLevel();
			}
			else
			{
				QualitySettings.IncreaseLevel();
			}
			// The saved level is read back after stepping, so the profile holds whatever level the
			// engine actually reached.
			VikingSerialization.currentProfile.settings.quality = QualitySettings.GetQualityLevel();
			break;
		case GuiVideoOptionsButton.ButtonType.VSync:
			// vSync stays within 0 to 2; VideoOptions is updated only when the value moves, but
			// the profile is always written.
			if (dir == 0)
			{
				if (QualitySettings.vSyncCount > 0)
				{
					QualitySettings.vSyncCount--;
					VideoOptions.Instance.vSync = QualitySettings.vSyncCount;
				}
			}
			else
			{
				if (QualitySettings.vSyncCount < 2)
				{
					QualitySettings.vSyncCount++;
					VideoOptions.Instance.vSync = QualitySettings.vSyncCount;
				}
			}
			VikingSerialization.currentProfile.settings.vSync = QualitySettings.vSyncCount;
			break;
		case GuiVideoOptionsButton.ButtonType.FrameLimiter:
			// While vSync is on, this returns early, which also skips the refresh and the changed
			// flag below.
			if (QualitySettings.vSyncCount != 0)
			{
				return;
			}
			ChangeFrameRate(dir);
			break;
		case GuiVideoOptionsButton.ButtonType.DisplaySelecor:
			ChangeDisplay(dir);
			VikingSerialization.currentProfile.settings.monitor = VideoOptions.Instance.display;
			break;
		case GuiVideoOptionsButton.ButtonType.ScreenScale:
			ChangeScale(dir);
			break;
		}
		
		// Every button in both menus is refreshed because one change can alter another button's
		// text, such as vSync disabling the frame limiter.
		if (GuiIngameMenu.Instance && GuiIngameMenu.Instance.videoScreen && GuiIngameMenu.Instance.videoScreen.optionsVideo)
		{
			GuiIngameMenu.Instance.videoScreen.optionsVideo.RefreshButtons();
		}
		if (GuiMainMenu.Instance && GuiMainMenu.Instance.videoScreen && GuiMainMenu.Instance.videoScreen.optionsVideo)
		{
			GuiMainMenu.Instance.videoScreen.optionsVideo.RefreshButtons();
		}
		// This flag is set after every handled click, even when a clamp left the value unchanged.
		VideoOptions.Instance.changed = true;
	}
	
	/// <summary>
	/// Keeps scaleIndex within 10 to 40 and changes only the profile; ResetButton later reads it
	/// back from there.
	/// </summary>
	private void ChangeScale(int dir)
	{
		if (dir == 0)
		{
			if (VikingSerialization.currentProfile.settings.scaleIndex > m_scaleMin)
			{
				VikingSerialization.currentProfile.settings.scaleIndex--;
			}
		}
		else if (VikingSerialization.currentProfile.settings.scaleIndex < 40)
		{
			VikingSerialization.currentProfile.settings.scaleIndex++;
		}
	}
	
	/// <summary>
	/// Keeps the display within the count of Display.displays and reloads the available resolutions
	/// for the new display.
	/// </summary>
	private void ChangeDisplay(int dir)
	{
		if (dir == 0)
		{
			if (Display.displays.Length > 0 && VideoOptions.Instance.display > 0)
			{
				VideoOptions.Instance.display--;
				VideoOptions.GetAvailableResolutions(ref VideoOptions.Instance.availableResolutions, VideoOptions.Instance.display);
			}
		}
		else if (Display.displays.Length > 0 && VideoOptions.Instance.display < Display.displays.Length - 1)
		{
			VideoOptions.Instance.display++;
			VideoOptions.GetAvailableResolutions(ref VideoOptions.Instance.availableResolutions, VideoOptions.Instance.display);
		}
	}
	
	/// <summary>
	/// Keeps screenMode within 0 to 2.
	/// </summary>
	private void ChangeScreenMode(int dir)
	{
		if (VideoOptions.Instance)
		{
			if (dir == 0)
			{
				if (VideoOptions.Instance.screenMode > 0)
				{
					VideoOptions.Instance.screenMode--;
				}
			}
			else
			{
				if (VideoOptions.Instance.screenMode < 2)
				{
					VideoOptions.Instance.screenMode++;
				}
			}
		}
	}
	
	private void ChangeFrameRate(int dir)
	{
		int currentIndex = 0;
		// If the current target is not in the table, currentIndex stays 0, so the first step goes to index
		// 1 or stays put when decreasing.
		for (int i = 0; i < VideoOptions.framerateTable.Length; i++)
		{
			if (Application.targetFrameRate == VideoOptions.framerateTable[i])
			{
				currentIndex = i;
				break;
			}
		}
		if (dir == 0)
		{
			if (currentIndex != 0)
			{
				Application.targetFrameRate = VideoOptions.framerateTable[currentIndex - 1];
				// The stored index is the index of the new target.
				VikingSerialization.currentProfile.settings.framerateIndex = currentIndex - 1;
			}
		}
		else if (currentIndex < VideoOptions.framerateTable.Length - 1)
		{
			Application.targetFrameRate = VideoOptions.framerateTable[currentIndex + 1];
			VikingSerialization.currentProfile.settings.framerateIndex = currentIndex + 1;
		}
	}
	
	private void ChangeResolution(int dir)
	{
		if (!VideoOptions.Instance)
		{
			return;
		}
		// The list may have been reloaded for another monitor, so locate the current entry again.
		int found = -1;
		for (int i = 0; m_currentResolution != null && i < VideoOptions.Instance.availableResolutions.Count; i++)
		{
			if (VideoOptions.Instance.availableResolutions[i].width == m_currentResolution.width && VideoOptions.Instance.availableResolutions[i].height == m_currentResolution.height)
			{
				found = i;
				break;
			}
		}
		if (found >= 0)
		{
			m_currentResolutionIndex = found;
		}
		else if (VideoOptions.Instance.availableResolutions.Count > 0)
		{
			m_currentResolution = GetCurrentResolution(out m_currentResolutionIndex);
		}
		if (dir == 0)
		{
			if (m_currentResolutionIndex > 0)
			{
				// Example: 800x600 is refused, but 1280x720 is accepted because its width reaches
				// 1024 even though its height is below 768.
				if (VideoOptions.Instance.availableResolutions[m_currentResolutionIndex - 1].width < m_widthMin && VideoOptions.Instance.availableResolutions[m_currentResolutionIndex - 1].height < m_heightMin)
				{
					return;
				}
				m_currentResolution = VideoOptions.Instance.availableResolutions[m_currentResolutionIndex - 1];
				m_currentResolutionIndex--;
				// The chosen resolution is handed to VideoOptions and flagged as changed.
				VideoOptions.Instance.resolution = m_currentResolution;
				VideoOptions.Instance.changed = true;
			}
		}
		else if (m_currentResolutionIndex < VideoOptions.Instance.availableResolutions.Count - 1)
		{
			m_currentResolution = VideoOptions.Instance.availableResolutions[m_currentResolutionIndex + 1];
			m_currentResolutionIndex++;
			VideoOptions.Instance.resolution = m_currentResolution;
			VideoOptions.Instance.changed = true;
		}
	}
	
	/// <summary>
	/// Returns the entry matching the current screen size together with its index; if none matches,
	/// it returns the last entry and that entry's index.
	/// </summary>
	private VideoOptions._Resolution GetCurrentResolution(out int index)
	{
		index = -1;
		if (!VideoOptions.Instance)
		{
			return null;
		}
		
		for (int i = 0; i < VideoOptions.Instance.availableResolutions.Count; i++)
		{
			if (VideoOptions.Instance.availableResolutions[i].width == Screen.width && VideoOptions.Instance.availableResolutions[i].height == Screen.height)
			{
				index = i;
				return VideoOptions.Instance.availableResolutions[i];
			}
		}
		
		index = VideoOptions.Instance.availableResolutions.Count - 1;
		return VideoOptions.Instance.availableResolutions[index];
	}
	
	public override void Selected(Button button)
	{
		base.Selected(button);
	}
	
	public override void Deselected()
	{
		base.Deselected();
	}
}
