/*
 * Keeps five volume levels (master, sound, music, voiceover, ambient) in step with the current
 * save profile and pushes the profile's volumes into the main and bundle audio mixers as decibel
 * values. One persistent instance is created from a Resources prefab the first time Instance is
 * read. The Change methods always set the local level, but write the profile setting and call
 * VolumeChanged only once save data is loaded. VolumeChanged maps the profile's float volumes
 * through a fixed step table into each mixer and recomputes AudioEnabled. RefreshValues takes a
 * snapshot of the settings, and SaveAudioOptions saves only when the settings differ from that
 * snapshot.
 */
using UnityEngine;

public class AudioOptions : MonoBehaviour
{
    public static AudioOptions Instance {
        get {
            return GetOrCreateInstance ();
        }
    }

    public static bool AudioEnabled = true;
    /// <summary>
    /// True only after RefreshValues has taken a snapshot and the current settings no longer
    /// compare Equal to it; before any snapshot it stays false, so nothing is saved.
    /// </summary>
    private bool settingsChanged {
        get {
            return _origSettings != null && !VikingSerialization.settings.Equals (_origSettings);
        }
    }

    private static AudioOptions m_instance = null;

    private float m_defaultMasterVolume = 1.0f;

    private float m_defaultSoundVolume = 1.0f;

    private float m_defaultMusicVolume = 1.0f;
    private float m_defaultVoiceOverVolume = 1.0f;
    private float m_defaultAmbientVolume = 1.0f;

    /// <summary>
    /// Step table read by VolumeToDbTable: index n serves volumes up to n tenths, plus 0.001 slack.
    /// </summary>
    private static float[] dbTable = new float[] { -80f, -25f, -14.5f, -10.65f, -8f, -6.02f, -4.44f, -3.1f, -1.94f, -0.92f, 0.0f };
    private VikingSerialization.Current.Settings _origSettings;

    [HideInInspector]
    public int master = 10;

    [HideInInspector]
    public int sound = 10;

    [HideInInspector]
    public int music = 10;

    [HideInInspector]
    public int voiceover = 10;

    [HideInInspector]
    public int ambient = 10;

    public void Awake()
    {
        // While the initial save is loading, the profile's stored integer levels replace the
        // inspector defaults of 10.
        if (VikingSerialization.IsLoadingInitialSave ()) {
            master = VikingSerialization.currentProfile.settings.master;
            sound = VikingSerialization.currentProfile.settings.sound;
            music = VikingSerialization.currentProfile.settings.music;
            voiceover = VikingSerialization.currentProfile.settings.voiceOver;
            ambient = VikingSerialization.currentProfile.settings.ambient;
        }
        // Default volumes are defined in the Unity project by the audio engineers
        var tmp = AudioManager.mainMixer;
        // GetFloat writes through the out argument, so these fields are overwritten with whatever
        // the main mixer holds for each exposed parameter when this object wakes.
        tmp.GetFloat ("volume_master", out m_defaultMasterVolume);
        tmp.GetFloat ("volume_voiceovers", out m_defaultVoiceOverVolume);
        tmp.GetFloat ("volume_music", out m_defaultMusicVolume);
        tmp.GetFloat ("volume_effects", out m_defaultSoundVolume);
        tmp.GetFloat ("volume_ambient", out m_defaultAmbientVolume);
    }

    public void RefreshValues()
    {
        // Call this before the Change calls whose edits should be saved; edits made before the
        // snapshot become part of the baseline and do not trigger a save.
        _origSettings = new VikingSerialization.Current.Settings (VikingSerialization.settings);
    }

    /// <summary>
    /// If no save data is loaded, only this component's field changes: the profile and the mixers
    /// are left as they are.
    /// </summary>
    public void ChangeMasterVolume(int value)
    {
        master = value;
        if (VikingSerialization.IsSaveDataLoaded ()) {
            VikingSerialization.currentProfile.settings.master = value;
            VolumeChanged ();
        }
    }

    public void ChangeSound(int value)
    {
        sound = value;
        if (VikingSerialization.IsSaveDataLoaded ()) {
            VikingSerialization.currentProfile.settings.sound = value;
            VolumeChanged ();
        }
    }

    public void ChangeMusic(int value)
    {
        music = value;
        if (VikingSerialization.IsSaveDataLoaded ()) {
            VikingSerialization.currentProfile.settings.music = value;
            VolumeChanged ();
        }
    }

    public void ChangeVoiceover(int value)
    {
        voiceover = value;
        if (VikingSerialization.IsSaveDataLoaded ()) {
            VikingSerialization.currentProfile.settings.voiceOver = value;
            VolumeChanged ();
        }
    }

    public void ChangeAmbient(int value)
    {
        ambient = value;
        if (VikingSerialization.IsSaveDataLoaded ()) {
            VikingSerialization.currentProfile.settings.ambient = value;
            VolumeChanged ();
        }
    }

    /// <summary>
    /// The mixers are set from the profile's float volume settings, not from the integer levels
    /// held on this component.
    /// </summary>
    public void VolumeChanged()
    {
        if (VikingSerialization.IsSaveDataLoaded ()) {
            ApplyVolumeForMixer (AudioManager.mainMixer);
            ApplyVolumeForMixer (AudioManager.bundleMixer);

            // Audio counts as enabled when master is above zero and at least one of the four
            // channels is above zero too; master 0.5 with all four channels at 0 gives false.
            AudioEnabled = VikingSerialization.currentProfile.settings.masterVolume > 0
                                            && (VikingSerialization.currentProfile.settings.voiceOverVolume > 0
                                                || VikingSerialization.currentProfile.settings.musicVolume > 0
                                                || VikingSerialization.currentProfile.settings.soundVolume > 0
                                                || VikingSerialization.currentProfile.settings.ambientVolume > 0);
        }
    }

    /// <summary>
    /// Picks the first bucket whose upper bound (n/10 + 0.001) covers the volume: 0.35 fails 0.301
    /// and passes 0.401, which gives dbTable[4] = -8. Zero and negative values get dbTable[0];
    /// values above 1.001 match no branch and return the initial -80.
    /// </summary>
    public static float VolumeToDbTable(float volume)
    {
        var decibels = -80.0f;
        if (volume <= 0.001f) {
            decibels = dbTable[0];
        } else if (volume <= 0.101f) {
            decibels = dbTable[1];
        } else if (volume <= 0.201f) {
            decibels = dbTable[2];
        } else if (volume <= 0.301f) {
            decibels = dbTable[3];
        } else if (volume <= 0.401f) {
            decibels = dbTable[4];
        } else if (volume <= 0.501f) {
            decibels = dbTable[5];
        } else if (volume <= 0.601f) {
            decibels = dbTable[6];
        } else if (volume <= 0.701f) {
            decibels = dbTable[7];
        } else if (volume <= 0.801f) {
            decibels = dbTable[8];
        } else if (volume <= 0.901f) {
            decibels = dbTable[9];
        } else if (volume <= 1.001f) {
            decibels = dbTable[10];
        }

        return decibels;
    }

    /// <summary>
    /// Replays the stored profile levels through the Change methods so the fields, profile and
    /// mixers agree; with save data loaded, each call re-applies both mixers, five times in all.
    /// </summary>
    public void ApplySettings()
    {
        var profile = VikingSerialization.currentProfile;
        if (profile == null) {
            return;
        }
        ChangeMasterVolume (profile.settings.master);
        ChangeMusic (profile.settings.music);
        ChangeSound (profile.settings.sound);
        ChangeVoiceover (profile.settings.voiceOver);
        ChangeAmbient (profile.settings.ambient);
    }

    public void SaveAudioOptions()
    {
        // SaveGame runs with 0 and SkipSerialization only when a profile exists and the settings
        // differ from the RefreshValues snapshot.
        if (VikingSerialization.currentProfile != null && settingsChanged) {
            VikingSerialization.SaveGame (0, VikingSerialization.SerializeMode.SkipSerialization);
        }
    }

    /// <summary>
    /// Lazily instantiates the prefab at Resources path audio/AudioOptions, names it and marks it
    /// DontDestroyOnLoad, so the single instance survives scene changes.
    /// </summary>
    protected static AudioOptions GetOrCreateInstance()
    {
        if (m_instance == null) {
            var obj = Instantiate (Resources.Load ("audio/AudioOptions")) as GameObject;
            obj.name = "AudioOptions";
            m_instance = obj.GetComponent<AudioOptions> ();
            DontDestroyOnLoad (obj);
        }

        return m_instance;
    }

    /// <summary>
    /// Both mixers take the same five exposed parameter names; each one is set to the decibel step
    /// for its matching float setting.
    /// </summary>
    private static void ApplyVolumeForMixer(UnityEngine.Audio.AudioMixer mixer)
    {
        mixer.SetFloat ("volume_master", VolumeToDbTable (VikingSerialization.currentProfile.settings.masterVolume));
        mixer.SetFloat ("volume_voiceovers", VolumeToDbTable (VikingSerialization.currentProfile.settings.voiceOverVolume));
        mixer.SetFloat ("volume_music", VolumeToDbTable (VikingSerialization.currentProfile.settings.musicVolume));
        mixer.SetFloat ("volume_effects", VolumeToDbTable (VikingSerialization.currentProfile.settings.soundVolume));
        mixer.SetFloat ("volume_ambient", VolumeToDbTable (VikingSerialization.currentProfile.settings.ambientVolume));
    }
}
