/*
 * Mirrors the gameplay toggles of the current profile in a singleton that is created on first
 * access and survives scene loads. RefreshValues copies the profile values into the fields and
 * takes a baseline snapshot of the settings. Each Change method flips one flag and writes it back
 * into the profile; a few also apply it at once to the live player or HUD. SaveGameplayOptions
 * saves only when the settings no longer match that baseline. The language is handled apart from
 * the profile: ChangeLanguage only marks it as changed, and SaveLanguage writes it to PlayerPrefs.
 */
using UnityEngine;

public class GameplayOptions : MonoBehaviour
{
	[HideInInspector]
	public bool subtitles = true;
	[HideInInspector]
	public bool hpBarEnabled = true;
	[HideInInspector]
	public bool damageNumbersEnabled = true;
	[HideInInspector]
	public string language = "eng";
	[HideInInspector]
	public bool helmDisplayEnabled = true;
	[HideInInspector]
	public bool notificatorIconsEnabled = true;
	[HideInInspector]
	public bool detailedItemNotificatorEnabled = true;
	[HideInInspector]
	public bool swapMouseButtonsEnabled;
	[HideInInspector]
	public bool instantCastEnabled;
	[HideInInspector]
	public bool vibrationsEnabled = true;
	[HideInInspector]
	public bool halloweenEventEnabled = true;
	/// <summary>
	/// Set by ChangeLanguage and cleared by SaveLanguage, so PlayerPrefs is written only after the
	/// language has actually been cycled.
	/// </summary>
	private bool m_languageChanged;
	private static GameplayOptions m_instance;
	/// <summary>
	/// Baseline for settingsChanged; stays null until RefreshValues runs, and until then
	/// SaveGameplayOptions never saves.
	/// </summary>
	private VikingSerialization.Current.Settings _origSettings;

	/// <summary>
	/// True only once a baseline exists and the current VikingSerialization.settings no longer
	/// equal it.
	/// </summary>
	private bool settingsChanged => _origSettings != null && !VikingSerialization.settings.Equals(_origSettings);

	public static GameplayOptions Instance => GetOrCreateInstance();

	/// <summary>
	/// Call this before editing so the fields and the baseline match the profile; calling it again
	/// resets the baseline, and any edit not yet saved stops counting as a change.
	/// </summary>
	public void RefreshValues()
	{
		subtitles = VikingSerialization.currentProfile.settings.subtitlesEnabled;
		hpBarEnabled = VikingSerialization.currentProfile.settings.hpBarEnabled;
		damageNumbersEnabled = VikingSerialization.currentProfile.settings.damageNumbersEnabled;
		helmDisplayEnabled = VikingSerialization.currentProfile.settings.helmDisplayEnabled;
		notificatorIconsEnabled = VikingSerialization.currentProfile.settings.notificatorIconsEnabled;
		detailedItemNotificatorEnabled = VikingSerialization.currentProfile.settings.detailedItemNotificatorEnabled;
		swapMouseButtonsEnabled = VikingSerialization.currentProfile.settings.swapMouseButtonsEnabled;
		instantCastEnabled = VikingSerialization.currentProfile.settings.instantCastEnabled;
		vibrationsEnabled = VikingSerialization.currentProfile.settings.vibrationsEnabled;
		halloweenEventEnabled = VikingSerialization.currentProfile.settings.halloweenEventEnabled;
		// The snapshot is constructed after the profile reads so that later toggles show up as
		// differences from it.
		_origSettings = new VikingSerialization.Current.Settings(VikingSerialization.settings);
		language = PlayerPrefs.GetString("lang", "eng");
	}

	public bool GetEventStatus(string currentEvent)
	{
		// GetInt defaults to 1, so an event with no stored value counts as enabled.
		return PlayerPrefs.GetInt(currentEvent, 1) == 1;
	}

	/// <summary>
	/// Only Halloween has a key; None and any other value return false. This reads PlayerPrefs, not
	/// the halloweenEventEnabled field.
	/// </summary>
	public bool GetEventStatus(HolidaySwitcher.HolidayType currentEvent)
	{
		switch (currentEvent)
		{
		case HolidaySwitcher.HolidayType.Halloween:
			return PlayerPrefs.GetInt("halloween_event", 1) == 1;
		default:
			return false;
		}
	}

	public void ChangeSubtitles()
	{
		subtitles = !subtitles;
		VikingSerialization.currentProfile.settings.subtitlesEnabled = subtitles;
	}

	public void ChangeHpBarNumbers()
	{
		hpBarEnabled = !hpBarEnabled;
		VikingSerialization.currentProfile.settings.hpBarEnabled = hpBarEnabled;
		// Turning bars off hides those already on screen; turning them back on does not re-show
		// anything here.
		if (!hpBarEnabled && InfobarController.Instance)
		{
			InfobarController.Instance.HideAllOverHeadBars();
		}
	}

	public void ChangeDamageNumbers()
	{
		damageNumbersEnabled = !damageNumbersEnabled;
		VikingSerialization.currentProfile.settings.damageNumbersEnabled = damageNumbersEnabled;
	}

	public void ChangeHelmDisplay()
	{
		helmDisplayEnabled = !helmDisplayEnabled;
		VikingSerialization.currentProfile.settings.helmDisplayEnabled = helmDisplayEnabled;
		// The player is looked up only when a Game exists; without one, only the stored setting
		// changes.
		PlayerController playerController = null;
		if (Game.Instance)
		{
			playerController = Game.player;
		}
		if (playerController)
		{
			if (helmDisplayEnabled)
			{
				playerController.ShowHelm();
			}
			else
			{
				playerController.HideHelm();
			}
		}
	}

	public void ChangeNotificatorIcons()
	{
		notificatorIconsEnabled = !notificatorIconsEnabled;
		VikingSerialization.currentProfile.settings.notificatorIconsEnabled = notificatorIconsEnabled;
	}

	public void ChangeMouseSwapButtons()
	{
		swapMouseButtonsEnabled = !swapMouseButtonsEnabled;
		// The live input is updated only when it is a MousePlayerInput; otherwise only the profile
		// value changes.
		if (Game.Instance && Game.player && Game.player.input is MousePlayerInput)
		{
			(Game.player.input as MousePlayerInput).swapMouseButtons = swapMouseButtonsEnabled;
		}
		VikingSerialization.currentProfile.settings.swapMouseButtonsEnabled = swapMouseButtonsEnabled;
	}

	public void ChangeInstantCast()
	{
		instantCastEnabled = !instantCastEnabled;
		VikingSerialization.currentProfile.settings.instantCastEnabled = instantCastEnabled;
	}

	public void ChangeVibrations()
	{
		vibrationsEnabled = !vibrationsEnabled;
		VikingSerialization.currentProfile.settings.vibrationsEnabled = vibrationsEnabled;
	}

	public void ChangeDetailedItemNotificator()
	{
		detailedItemNotificatorEnabled = !detailedItemNotificatorEnabled;
		VikingSerialization.currentProfile.settings.detailedItemNotificatorEnabled = detailedItemNotificatorEnabled;
	}

	public void ChangeHalloweenEvent()
	{
		halloweenEventEnabled = !halloweenEventEnabled;
		VikingSerialization.currentProfile.settings.halloweenEventEnabled = halloweenEventEnabled;
	}

	/// <summary>
	/// A positive dir moves to the next language and zero or a negative dir to the previous one,
	/// wrapping at both ends. With three languages at index 2, dir 1 gives 3, which wraps to 0; at
	/// index 0, dir -1 gives -1, which wraps to 2. A language missing from the list jumps to index
	/// 0 whatever dir is.
	/// </summary>
	public void ChangeLanguage(int dir)
	{
		int currentLanguageIndex = -1;
		for (int i = 0; i < GFLanguageManager.availableSupportedLanguages.Count; i++)
		{
			if (GFLanguageManager.availableSupportedLanguages[i] == language)
			{
				currentLanguageIndex = i;
				break;
			}
		}
		if (currentLanguageIndex != -1)
		{
			if (dir > 0)
			{
				currentLanguageIndex++;
			}
			else
			{
				currentLanguageIndex--;
			}
		}
		else
		{
			currentLanguageIndex = 0;
		}
		if (currentLanguageIndex <= -1)
		{
			currentLanguageIndex = GFLanguageManager.availableSupportedLanguages.Count - 1;
		}
		else if (currentLanguageIndex >= GFLanguageManager.availableSupportedLanguages.Count)
		{
			currentLanguageIndex = 0;
		}
		language = GFLanguageManager.availableSupportedLanguages[currentLanguageIndex];
		// Nothing is persisted here; SaveLanguage does the write.
		m_languageChanged = true;
	}

	public void ApplySettings()
	{
		VikingSerialization.Current.Profile profile = VikingSerialization.currentProfile;
		if (profile != null)
		{
		}
	}

	public void SaveLanguage()
	{
		// The flag is cleared whether or not the stored value differed, and PlayerPrefs.Save runs
		// only when "lang" really changes.
		if (m_languageChanged)
		{
			if (PlayerPrefs.GetString("lang") != language)
			{
				PlayerPrefs.SetString("lang", language);
				PlayerPrefs.Save();
			}
			m_languageChanged = false;
		}
	}

	public void SaveGameplayOptions()
	{
		// Needs both a current profile and a difference from the RefreshValues baseline.
		if (VikingSerialization.currentProfile != null && settingsChanged)
		{
			VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SkipSerialization, true, null, null, null, null);
		}
	}

	protected static GameplayOptions GetOrCreateInstance()
	{
		// Unity's null check also treats a destroyed instance as missing, so a new one is
		// instantiated from the "gameplay/GameplayOptions" resource, renamed, and kept across
		// scene loads.
		if (m_instance == null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(Resources.Load("gameplay/GameplayOptions") as GameObject);
			gameObject.name = "GameplayOptions";
			m_instance = gameObject.GetComponent<GameplayOptions>();
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
		}
		return m_instance;
	}
}
