/*
 * Decides whether a given AudioSource should play for the current game language, using a
 * per-language table in which an entry tagged Unknown is the fallback when no entry matches the
 * current language. The one-argument overload reads the language from GFLanguageManager and passes
 * it to the two-argument one.
 */
using UnityEngine;

[RequireComponent(typeof(FX))]
public class FxAudioLocalizer : MonoBehaviour
{
    [System.Serializable]
    public class LocalizedAudio
    {
        public AudioSource audio;
        public SystemLanguage language;
    }

    [Tooltip("Per-language audios. For fallback audio set 'Unknown' language.")]
    public LocalizedAudio[] localizedAudios;

    public bool IsCurrentLanguageAudio(AudioSource src)
    {
        var curLang = GFLanguageManager.GetSystemLanguageFromId(GFLanguageManager.language);
        return IsCurrentLanguageAudio(src, curLang);
    }

    /// <summary>
    /// Example with entries English→A and Unknown→B: for German, A gives false and B gives true;
    /// for English, A gives true and B gives false. A source absent from the table, or a null
    /// table, yields true.
    /// </summary>
    public bool IsCurrentLanguageAudio(AudioSource src, SystemLanguage currentLanguage)
    {
        if (localizedAudios != null)
        {
            var matched = false;

            for (var i = 0; i < localizedAudios.Length; i++)
            {
                var localizedAudio = localizedAudios[i];
                if (localizedAudio == null) continue;
                if (localizedAudio.language == currentLanguage)
                {
                    matched = true;
                    break;
                }
            }

            for (var i = 0; i < localizedAudios.Length; i++)
            {
                var localizedAudio = localizedAudios[i];
                if (localizedAudio == null) continue;
                if (localizedAudio.audio == src)
                {
                    // if current language doesn't have audio -> use unknown/fallback audio
                    if (localizedAudio.language == SystemLanguage.Unknown)
                    {
                        return !matched;
                    }
                    else
                    {
                        return localizedAudio.language == currentLanguage;
                    }
                }
            }
        }

        return true;
    }
}
