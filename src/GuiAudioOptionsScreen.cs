/*
 * Takes a snapshot of the saved settings each time the audio options screen is enabled, then
 * refreshes the audio values and opens the panel. On disable it saves the game only if the
 * settings differ from that snapshot.
 */
using UnityEngine;

using static VikingSerialization.Current;

public class GuiAudioOptionsScreen : MonoBehaviour
{
	public GuiAudioOptions optionsAudio;
	private Settings _origSettings;

	//----------------------------------------------------
	// API
	//----------------------------------------------------

	public void OnEnable()
	{
		// A new Settings built from the current ones serves as the baseline that settingsChanged
		// compares against.
		_origSettings = new Settings(VikingSerialization.settings);

		if (AudioOptions.Instance != null)
		{
			AudioOptions.Instance.RefreshValues();
		}

		optionsAudio.Open();
	}

	//----------------------------------------------------
	// Unity API
	//----------------------------------------------------
	void OnDisable()
	{
		if (settingsChanged)
		{
			// Note: don't need change set flag because this is persistent data
			VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SkipSerialization, true);
		}
	}
	
	//////////////////////////////////////////////////////////////////////////

	bool settingsChanged
	{
		get
		{
			// False until OnEnable has first run, since no baseline exists before then.
			return _origSettings != null && !VikingSerialization.settings.Equals(_origSettings);
		}
	}
}
