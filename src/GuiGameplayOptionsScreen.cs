/*
 * Opens the gameplay options panel when enabled. When disabled, it saves the language and saves
 * the profile only if the settings changed while the screen was open.
 */
using UnityEngine;

public class GuiGameplayOptionsScreen : MonoBehaviour
{
	public GuiGameplayOptions optionsGameplay;
	
	public void OnEnable()
	{
	    // Snapshot of the settings that settingsChanged compares against on disable.
	    _origSettings = new VikingSerialization.Current.Settings(VikingSerialization.settings);
	    if (GameplayOptions.Instance)
		{
			GameplayOptions.Instance.RefreshValues();
		}
		optionsGameplay.Open();
	}
	
	public void OnDisable()
	{
		// The language is saved every time; the profile save below happens only on change.
		GameplayOptions.Instance.SaveLanguage();

        if (settingsChanged)
        {
            VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SkipSerialization);
        }
	}

    private VikingSerialization.Current.Settings _origSettings = null;
    private bool settingsChanged { get {
            return (_origSettings != null && !VikingSerialization.settings.Equals(_origSettings)); } }
}
