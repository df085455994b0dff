/*
 * Gives static access to two audio mixers, one loaded from Resources and one from the "common"
 * asset bundle. LoadMixers loads them lazily, and almost every public method calls it first.
 * Volume changes and snapshot transitions go to both mixers under the same name, while group
 * lookup uses only the main mixer. Snapshots and groups are cached by name after the first lookup.
 * The last snapshot name other than "pause" is remembered so
 * TransitionToPreviousAudioMixerSnapshot can go back to it. Loading the main mixer triggers
 * Restore, which moves to the "main" snapshot over one second.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Audio;
using AssetBundles;

public static class AudioManager 
{
    private static AudioMixer

    _mainMixer = null,
    _bundleMixer = null;

    private static Dictionary<string, AudioMixerGroup>
    m_audioGroups = new Dictionary<string, AudioMixerGroup>();

    private static Dictionary<string, AudioMixerSnapshot>

    _mainAudioSnapshots = new Dictionary<string, AudioMixerSnapshot>(),
    _bundlesAudioSnapshots = new Dictionary<string, AudioMixerSnapshot>();

    /// <summary>
    /// Reset to "main" by Restore and read by TransitionToPreviousAudioMixerSnapshot.
    /// </summary>
    private static string _lastSetSnapshot = "main";

    /// <summary>
    /// Each mixer is loaded only while its field is null, so a failed load is tried again on the
    /// next call. UnscaledTime keeps snapshot transitions running while Time.timeScale is 0.
    /// </summary>
    private static void LoadMixers()
    {
        // Get the bundleMixer
        if (_bundleMixer == null)
        {
            if (!AssetBundleManager.Initialized)
                AssetBundleManager.InitializeSync();

            string error;
            // An already loaded "common" bundle is used directly; otherwise the asset is loaded
            // synchronously.
            var bundle = AssetBundleManager.GetLoadedAssetBundle("common", out error);

            if (bundle != null)
            {
                _bundleMixer = bundle.m_AssetBundle.LoadAsset<AudioMixer>("main_mixer");
            }
            else
            {
                _bundleMixer = AssetBundleManager.LoadAssetSync<AudioMixer>("common", "main_mixer");
            }

            if (_bundleMixer != null)
            {
                _bundleMixer.updateMode = AudioMixerUpdateMode.UnscaledTime;
            }
        }

        // Get the main mixer
        if (_mainMixer == null)
        {
            _mainMixer = Resources.Load("sound/main_mixer") as AudioMixer;

            if (_mainMixer != null)
            {
                _mainMixer.updateMode = AudioMixerUpdateMode.UnscaledTime;
                // Restore calls LoadMixers again, but both fields have already been handled, so it
                // does not recurse.
                Restore(1f);
            }
        }        
    }

    public static AudioMixer mainMixer
    {
        get
        {
            if (_mainMixer == null)
            {
                LoadMixers();
            }

            return _mainMixer;
        }
    }

    public static AudioMixer bundleMixer
    {
        get
        {
            if (_bundleMixer == null)
            {
                LoadMixers();
            }
            return _bundleMixer;
        }
    }

    public static void Restore ( float time = 0.5f)
    {
        LoadMixers();

        TransitionToAudioMixerSnapshot("main", time, -80f);
        _lastSetSnapshot = "main";
    }
    /// <summary>
    /// Reads the exposed parameter "volume_&lt;name&gt;" from the main mixer only; for "music" that
    /// is "volume_music". Returns 0 when the mixer or parameter is missing, which looks the same as
    /// a real 0 dB setting.
    /// </summary>
    public static float GetAudioMixerGroupVolume( string name)
    {
        LoadMixers();

        if ( _mainMixer != null)
        {
            float value = 0f;

            if (_mainMixer.GetFloat(string.Format("volume_{0}", name), out value))
                return value;
        }
        return 0f;
    }
    /// <summary>
    /// Writes the same parameter to both mixers so they stay in step; the result of SetFloat is not
    /// checked.
    /// </summary>
    public static void SetAudioMixerGroupVolume( string name, float volume)
    {
        LoadMixers();

        var arg = string.Format("volume_{0}", name);

        if (_mainMixer != null)        
            _mainMixer.SetFloat(arg, volume);

        if (_bundleMixer != null)
            _bundleMixer.SetFloat(arg, volume);
    }

    public static void TransitionToAudioMixerSnapshot(string name, float time, float zeroVolume=-80f)
    {
        LoadMixers();

        // Under this demo condition every snapshot except "video" is ignored, and _lastSetSnapshot
        // is not updated.
        if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON && ch1_lower_crypts_demo_mapscript.newGame && name != "video") // Don't leak sounds.. steady for God's sake!
            return;

        // "pause" is never recorded, so returning to the previous snapshot restores the one active
        // before pausing.
        if (name != "pause")    // Spaghetti code!
            _lastSetSnapshot = name;

        if (_mainMixer != null)
        {
            AudioMixerSnapshot snap = null;

            if (_mainAudioSnapshots.ContainsKey(name))
            {
                snap = _mainAudioSnapshots[name];
            }
            else
            {
                snap = _mainMixer.FindSnapshot(name);
                // A null lookup result is cached too, so a missing snapshot name is searched only
                // once per mixer.
                _mainAudioSnapshots[name] = snap;
            }

            if (snap != null)
                snap.TransitionTo(time);
        }

        if (_bundleMixer != null)
        {
            AudioMixerSnapshot snap = null;

            if (_bundlesAudioSnapshots.ContainsKey(name))
            {
                snap = _bundlesAudioSnapshots[name];
            }
            else
            {
                snap = _bundleMixer.FindSnapshot(name);
                _bundlesAudioSnapshots[name] = snap;
            }

            if (snap != null)
                snap.TransitionTo(time);
        }
    }

    public static void TransitionToPreviousAudioMixerSnapshot(float time)
    {
        TransitionToAudioMixerSnapshot(_lastSetSnapshot, time);
    }


    public enum AudioType
    {
        Default,
        Wood,
        Rock,
        Metal
    }

    /// <summary>
    /// The source is left unchanged when no group has exactly this name.
    /// </summary>
    public static void AssignAudioMixerGroupIfPossible( string name, AudioSource source)
    {
        var group = FindAndRememberAudioGroup(name);

        if (group)
        {
            source.outputAudioMixerGroup = group;
        }
    }

    static AudioMixerGroup FindAndRememberAudioGroup( string name)
    {
        LoadMixers();

		AudioMixerGroup value = null;

        if (m_audioGroups.ContainsKey(name))
        {
            value = m_audioGroups[name];
        }
        else if (_mainMixer)
        {
            // FindMatchingGroups can return several groups, so the loop keeps only exact name
            // matches, and the last one wins. A name that is not found is not cached and is
            // searched again next time.
            var mixerGroups = _mainMixer.FindMatchingGroups(name);

            for (int i = 0; i < mixerGroups.Length; i++)
            {
                if (mixerGroups[i].name == name)
                {
                    value = mixerGroups[i];
                    m_audioGroups[name] = value;
                }
            }
        }

		return value;
    }
}
