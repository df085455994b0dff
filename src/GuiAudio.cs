/*
 * Plays interface sound effects through one persistent GuiAudio object, which is instantiated from
 * the Resources prefab gui/GuiAudio when the game loads. Static PlaySFX calls forward to that
 * instance. An SFX value is looked up in the inspector list m_sfxClips and a random clip from the
 * matching container is played; listed types also vibrate the controller. Containers flagged for
 * the secondary source play there and cut off whatever it was playing. All other sounds share the
 * primary source, where a busy sound is interrupted only by an equal or higher priority of a
 * different type. SkipNextSound suppresses one primary-source request.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class GuiAudio : MonoBehaviour
{
    /// <summary>
    /// Each AudioContainer's sfxClipType is compared against these values; SFX_CUSTOM is the type
    /// recorded for clips passed in directly instead of looked up.
    /// </summary>
    public enum SFX
    {
        SFX_CLICK_MAIN_MENU = 0,
        SFX_INVENTORY_CHANGE_CATEGORY,
        SFX_ADD_SKILL_ATTRIBUTE_TALENT,
        SFX_INVENTORY_CLOSE,
        SFX_INVENTORY_OPEN,
        SFX_INVENTORY_DESTROY_ITEM,
        SFX_INVENTORY_HOVER,
        SFX_INVENTORY_SWITCH_PUPPET_VIEW,
        SFX_PARTY_PUPPET_ADD,
        SFX_PARTY_PUPPET_REMOVE,
        SFX_SHOP_BUY,
        SFX_SHOP_SELL,
        SFX_SELECT_BOOKS,
        SFX_ENCHANTMENT_PROCESS,
        SFX_ADD_SKILL_ATTRIBUTE_TALENT_DIALOGUE,
        SFX_ASSIGN_SKILL_ATTRIBUTE_TALENT,
        SFX_DIALOG_CLICK,
        SFX_MESSAGE_BOX_OPEN,
        SFX_MESSAGE_BOX_CLOSE,
        SFX_WORLD_MAP_OPEN,
        SFX_WORLD_MAP_CLOSE,
        SFX_RESURRECT,
        SFX_QUEST_HOVER,
        SFX_CUSTOM,
        SFX_ATTRIBUTE_POINT_INCREASE,
        SFX_ATTRIBUTES_CONFIRM,
        SFX_REMOVE_SKILL_FROM_SLOT,
        SFX_ASSIGN_SKILL_TO_SLOT,
        SFX_INGAME_GUI_HOVER,
        SFX_MAP_MOVE,
        SFX_ITEM_TO_JUNK,
        SFX_ITEM_FROM_JUNK
    }

    private static GuiAudio m_instance = null;

    public List<AudioContainer> m_sfxClips = new List<AudioContainer>();

    /// <summary>
    /// When this is null, containers flagged for the secondary source fall back to the
    /// primary-source path.
    /// </summary>
    [HideInInspector]
    public AudioSource secondaryAudioSource;

    private AudioSource m_audioSource;

    [Header("Controller vibrations")]
    [Range(0.0f, 1.0f)]
    public float vib_intensity = 0.3f;
    [Range(0.0f, 1.0f)]
    public float vib_duration = 0.1f;

    // Sounds that forces the controller to vibrate
    private List<SFX> m_allowedVibrations = new List<SFX> { SFX.SFX_ADD_SKILL_ATTRIBUTE_TALENT,
        SFX.SFX_INVENTORY_DESTROY_ITEM,
        SFX.SFX_PARTY_PUPPET_ADD,
        SFX.SFX_PARTY_PUPPET_REMOVE,
        SFX.SFX_SHOP_BUY,
        SFX.SFX_SHOP_SELL,
        SFX.SFX_DIALOG_CLICK, };

    /// <summary>
    /// The first request that reaches the primary-source branch consumes this flag: that request
    /// plays nothing and clears it. Secondary-source plays neither check it nor clear it.
    /// </summary>
    private bool m_skipNextSound = false;

    /// <summary>
    /// Priority and type of the last sound started on the primary source, used to decide whether a
    /// new request may interrupt it.
    /// </summary>
    private int m_lastAudioClipPriority = 0;
    private SFX m_lastPlayedSFX;

    private void Start()
    {
        if (m_instance) {
            m_audioSource = GetComponent<AudioSource>();
        }
        // All playback here goes through PlayOneShot, which takes its clip as an argument, so the
        // source's own clip is cleared.
        m_audioSource.clip = null;
    }

    /// <summary>
    /// With the default timing, Unity calls this after the first scene loads, so PlaySFX works
    /// without the object being placed in any scene.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    protected static void CreateInstance()
    {
        if (m_instance == null) {
            var obj = Instantiate (Resources.Load ("gui/GuiAudio")) as GameObject;
            obj.name = "GuiAudio";
            m_instance = obj.GetComponent<GuiAudio> ();
            DontDestroyOnLoad (obj);
        }
    }

    /// <summary>
    /// Calls made before the instance exists are dropped without a message.
    /// </summary>
    public static void PlaySFX(AudioClip clip, float volume = 1.0f, int priority = 10)
    {
        if (m_instance != null) {
            m_instance.PlayGuiSound (clip, volume, priority);
        }
    }

    public static void PlaySFX(SFX type)
    {
        if (m_instance != null) {
            m_instance.PlayGuiSound (type);
        }
    }

    /// <summary>
    /// Returns {intensity, duration}; without an instance it returns the same values as the field
    /// initializers.
    /// </summary>
    public static float[] GetVibrationValues()
    {
        if (m_instance != null) {
            return new float[] { m_instance.vib_intensity, m_instance.vib_duration };
        }
        return new float[] { 0.3f, 0.1f };
    }

    public static void SkipNextSound(bool value)
    {
        if (m_instance != null) {
            m_instance.m_skipNextSound = value;
        }
    }

    private void Vibrate(SFX type, float intensity, float duration)
    {
        if (m_allowedVibrations.Contains (type)) {
            VInput.Vibrate (intensity, duration);
        }
    }

    /// <summary>
    /// Custom clips always record SFX_CUSTOM as the last type, so while one custom clip is still
    /// playing on the primary source, another is dropped whatever its priority; a null clip only
    /// logs a warning.
    /// </summary>
    private void PlayGuiSound(AudioClip clip, float volume, int priority)
    {
        if (m_allowedVibrations.Contains (SFX.SFX_CUSTOM)) {
            VInput.Vibrate (vib_intensity, vib_duration);
        }
        if (m_audioSource && !m_skipNextSound) {
            if (clip != null) {
                if (!m_audioSource.isPlaying) {
                    m_audioSource.PlayOneShot (clip, volume);
                    m_lastAudioClipPriority = priority;
                    m_lastPlayedSFX = SFX.SFX_CUSTOM;
                } else if (priority >= m_lastAudioClipPriority && m_lastPlayedSFX != SFX.SFX_CUSTOM) {
                    m_audioSource.Stop ();
                    m_audioSource.PlayOneShot (clip, volume);
                    m_lastAudioClipPriority = priority;
                    m_lastPlayedSFX = SFX.SFX_CUSTOM;
                }
            } else {
                Debug.LogWarning ("Missing audio clip!");
            }
        } else if (m_skipNextSound) {
            m_skipNextSound = false;
        }
    }

    private void PlayGuiSound(SFX type)
    {
        if (m_allowedVibrations.Contains (type)) {
            VInput.Vibrate (vib_intensity, vib_duration);
        }
        var audioData = GetAudioData (type);
        // The secondary source ignores priority and the skip flag: if it is busy it is stopped,
        // and the new random clip starts.
        if (audioData.secondaryAudioSource && secondaryAudioSource) {
            if (audioData.audioClips != null && audioData.audioClips.Count > 0) {
                if (secondaryAudioSource.isPlaying) {
                    secondaryAudioSource.Stop ();
                }
                secondaryAudioSource.PlayOneShot (GetRandomAudioClip (audioData), audioData.volume);
            } else {
                Debug.LogWarning ("Missing audio clips for: " + type.ToString ());
            }
        } else if (m_audioSource && !m_skipNextSound) {
            if (audioData.audioClips != null && audioData.audioClips.Count > 0) {
                if (!m_audioSource.isPlaying) {
                    m_audioSource.PlayOneShot (GetRandomAudioClip (audioData), audioData.volume);
                    m_lastAudioClipPriority = audioData.priority;
                    m_lastPlayedSFX = type;
                } else if (audioData.priority >= m_lastAudioClipPriority && m_lastPlayedSFX != type) {
                    m_audioSource.Stop ();
                    m_audioSource.PlayOneShot (GetRandomAudioClip (audioData), audioData.volume);
                    m_lastAudioClipPriority = audioData.priority;
                    m_lastPlayedSFX = type;
                }
            } else {
                Debug.LogWarning ("Missing audio clips for: " + type.ToString ());
            }

        } else if (m_skipNextSound) {
            m_skipNextSound = false;
        }
    }

    /// <summary>
    /// A linear search returns the first container whose type matches; an unlisted type gets a new
    /// AudioContainer, and its default fields then drive the checks in PlayGuiSound.
    /// </summary>
    private AudioContainer GetAudioData(SFX sfxClip)
    {
        for (int i = 0; i < m_sfxClips.Count; i++) {
            if (m_sfxClips[i].sfxClipType == sfxClip) {
                return m_sfxClips[i];
            }
        }
        return new AudioContainer ();
    }

    /// <summary>
    /// With ints, Random.Range excludes the upper bound, so the index runs from 0 to Count-1.
    /// </summary>
    private AudioClip GetRandomAudioClip(AudioContainer container)
    {
        if (container.audioClips.Count > 0) {
            return container.audioClips[UnityEngine.Random.Range (0, container.audioClips.Count)];
        }
        return null;
    }
}
