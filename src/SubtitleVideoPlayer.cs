/*
 * Shows timed subtitles over a video and starts a voiceover for each subtitle entry as it becomes
 * active. Entry timings are loaded from a text resource for the current language, falling back to
 * the "eng" folder, on Awake and again whenever a video loads. Each Update compares the player
 * time with the entries, shows the localized text for the matching id, and either plays that id's
 * voiceover or queues it behind one still playing. When neither video nor voice is playing, all
 * display and voice state is cleared, and finalization waits until the current voice ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class SubtitleVideoPlayer : VideoPlayerController {
    #region source file

    [Header("Subtitles")]
    public string sourceText = string.Empty;
    public bool playVoiceOvers = true;

    public class SubTitleEntry {
        public int id;
        public float startTime;
        public float endTime;

        public SubTitleEntry(int id, float startTime, float endTime) {
            this.id = id;
            this.startTime = startTime;
            this.endTime = endTime;
        }
    }
    public Text subtitleText;
    public GameObject textBg;
    List<SubTitleEntry> m_subtitleEntries = new List<SubTitleEntry>();
    /// <summary>
    /// -1 means no entry is shown; comparing against it makes each entry's text and voice trigger
    /// once while that entry stays active.
    /// </summary>
    int m_currentID = -1;

    AudioSource m_currentVoice;
    /// <summary>
    /// Holds ids whose entries began while a voice was still playing; they are played in arrival
    /// order once that voice stops.
    /// </summary>
    Queue<int> m_voiceoverQueue = new Queue<int>();

    #endregion

    #region mono implementation

    public override void Awake() {
        base.Awake();
        ReadSubtitles(sourceText);
    }

    protected override void OnEnable() {
        base.OnEnable();

        if(subtitleText != null) {
            subtitleText.text = string.Empty;
        }

        if(textBg != null) {
            textBg.SetActive(false);
        }
    }

    public bool HasPlayingVoice() {
        return m_currentVoice && m_currentVoice.isPlaying;
    }

    public override void Update() {
        base.Update();

        if (_player != null) {
            if (_player.isPlaying || HasPlayingVoice()) {
                if (subtitleText != null) {

                    // Runs only after a started voice has ended; it keeps dequeuing until
                    // PlayVoiceover returns a source, so ids that return null are dropped.
                    if(m_currentVoice && !m_currentVoice.isPlaying) {
                        while(m_voiceoverQueue.Count > 0) {
                            m_currentVoice = VoiceoverManager.PlayVoiceover(m_voiceoverQueue.Dequeue(), Vector3.zero, VoiceoverManager.Priority.Normal, VoiceoverManager.VoiceoverType.Dialogue);

                            if(m_currentVoice != null) {
                                break;
                            }
                        }
                    }

                    if (m_subtitleEntries.Count > 0) {
                        subtitleText.enabled = true;
                        bool onEntry = false;

                        for (int i = 0; i < m_subtitleEntries.Count; i++) {
                            // Start is inclusive and end exclusive, and the first matching entry
                            // wins; an entry from 1.5 to 4.0 shows at time 1.5 but not at 4.0.
                            if (_player.time >= m_subtitleEntries[i].startTime && _player.time < m_subtitleEntries[i].endTime) {

                                if(m_currentID != m_subtitleEntries[i].id) {
                                    m_currentID = m_subtitleEntries[i].id;

                                    if(playVoiceOvers) {
                                        if(!m_currentVoice || !m_currentVoice.isPlaying) {
                                            m_currentVoice = VoiceoverManager.PlayVoiceover(m_currentID, Vector3.zero, VoiceoverManager.Priority.Normal, VoiceoverManager.VoiceoverType.Dialogue);
                                        } else {
                                            m_voiceoverQueue.Enqueue(m_currentID);
                                        }
                                    }

                                    if (VikingSerialization.settings != null) {
                                        if(VikingSerialization.settings.subtitlesEnabled && textBg && !textBg.activeSelf) {
                                            textBg.SetActive(true);
                                        }

                                        // The text is set whenever settings exist, while the
                                        // background is activated only when subtitles are enabled.
                                        subtitleText.text = GFLanguageManager.GetTextValue(m_currentID);
                                    }
                                }

                                onEntry = true;
                                break;
                            }
                        }

                        if (!onEntry) {
                            subtitleText.text = string.Empty;
                        }
                    } else {
                        // With no entries loaded, the display is hidden and voice state is reset.
                        _Reset();
                    }
                    return;
                }
            }
        }

        // Reached when there is no player, nothing is playing, or there is no text component.
        _Reset();
    }

    public void ReloadSubtitles(string file) {
        ReadSubtitles(file);
    }

    protected void _Reset() {
        // This clears the reference without stopping the source, so HasPlayingVoice and
        // CanFinalize stop waiting on it.
        m_currentVoice = null;
        m_voiceoverQueue.Clear();
        if(subtitleText != null) {
            subtitleText.enabled = false;
        }
        m_currentID = -1;
        if(textBg) {
            textBg.SetActive(false);
        }
    }

    protected override void OnVideoLoaded() {
        base.OnVideoLoaded();
        ReadSubtitles(sourceText);
    }

    #endregion

    #region implementation

    void ReadSubtitles(string value) {
        // A null or empty name keeps the entries already loaded.
        if (string.IsNullOrEmpty(value))
            return;

        m_subtitleEntries.Clear();
        m_currentID = -1;

        string _currentLanguage = GFLanguageManager.language;

        string _datafile = "videos/" + GFLanguageManager.language + "/" + value + "_sub";

        TextAsset _textAsset = Resources.Load(_datafile, typeof(TextAsset)) as TextAsset;
        if (_textAsset == null) {
            _datafile = "videos/eng/" + value + "_sub";
            _textAsset = Resources.Load(_datafile, typeof(TextAsset)) as TextAsset;
        }

        if (_textAsset != null) {
            // Each line is expected as "id,start,end"; a line whose first field is empty is
            // skipped.
            string[] lines = _textAsset.text.Split(new string[] { "\r\n", "\n" }, System.StringSplitOptions.None);

            for (int i = 0; i < lines.Length; i++) {
                // This tests the number of lines in the file, not fields per line, so a file of
                // two or fewer lines adds no entries.
                if (lines.Length > 2) {
                    string[] keys = lines[i].Split(new string[] { "," }, System.StringSplitOptions.None);

                    if (string.IsNullOrEmpty(keys[0])) continue;

                    // A non-numeric id or a line with fewer than three fields throws here and ends
                    // loading.
                    int id = int.Parse(keys[0]);
                    float startTime = GetTime(keys[1]);
                    float endTime = GetTime(keys[2]);

                    m_subtitleEntries.Add(new SubTitleEntry(id, startTime, endTime));
                }
            }
        }

        if (subtitleText != null) {
            subtitleText.enabled = false;
            subtitleText.text = string.Empty;
            if(textBg) {
                textBg.SetActive(false);
            }
        }
    }

    protected override bool CanFinalize() {
        // Holds finalization while a voiceover is still audible.
        if(m_currentVoice && m_currentVoice.isPlaying) {
            return false;
        }

        return true;
    }

    float GetTime(string value) {
        string[] strValues = value.Split(new string[] { ":" }, System.StringSplitOptions.None);

        int minutes = int.Parse(strValues[0].Trim());
        int seconds = int.Parse(strValues[1].Trim());
        int mils = int.Parse(strValues[2].Trim());

        // Fields are minutes:seconds:milliseconds; "01:02:500" gives 60 + 2 + 0.5 = 62.5 seconds.
        return (float)minutes * 60.0F + seconds + mils / 1000.0F;
    }
    #endregion
}
