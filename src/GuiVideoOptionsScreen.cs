/*
 * Saves the settings when the video options screen closes, but only if they changed while it was
 * open. OnEnable stores a copy of the settings and opens the panel, and OnDisable compares the
 * current settings with that copy.
 */
using UnityEngine;

public class GuiVideoOptionsScreen : MonoBehaviour
{
    public GuiVideoOptions optionsVideo;

    private VikingSerialization.Current.Settings _origSettings;

    public void OnEnable()
    {
        _origSettings = new VikingSerialization.Current.Settings(VikingSerialization.settings);

        if (VideoOptions.Instance)
        {
            VideoOptions.Instance.RefreshValues();
        }
        optionsVideo.Open();
    }

    private void OnDisable()
    {
        if (settingsChanged)
        {
			VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SkipSerialization, true, null, null, null, null);
        }
    }

    /// <summary>
    /// False until OnEnable has taken a copy, so a disable without an earlier enable saves nothing.
    /// </summary>
    private bool settingsChanged
    {
        get
        {
            return _origSettings != null && !VikingSerialization.settings.Equals(_origSettings);
        }
    }
}
