using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Video;

/// <summary>
/// Plays a cutscene, pauses scene rendering while it runs and handles skipping and a separately
/// loaded audio track.
/// </summary>
public class VideoPlayerController : MonoBehaviour {

    public string videoName = string.Empty;
    [Tooltip( "Whether this video is skippable" )]
    public bool skippable = true;
    [Tooltip("Skip by pressing any button once, don't show skipper")]
    public bool oneClickSkip = false;
    [Tooltip( "Event called when video finishes playing." )]
    public UnityEvent onFinish;
    [Tooltip("Event called when video is skipped. If not defined, onFinish will be used.")]
    public UnityEvent onSkip;

    [Header("PS4")]
    public PS4VideoPlayer ps4Video;

    [Header("XboxOne")]
    public XboxOneVideoPlayer xboxVideo;
    public UnityEngine.UI.Image xboxImage;

    [System.Serializable]
    public struct VideoOverride {
        public string name;
        public VideoClip clip;
    }

    [Header("Overrides")]
    public VideoOverride[] videoOverrides;

    protected bool _isSkipped = false;
    protected bool _isFinished = false;
    private bool _isFinalized = false;

    int _sceneCameraCullingMask = 0;
    float _originalFixedTimeStep = 0.0f;

    protected VideoPlayer _player;
    protected bool _isInitialized = false;

    private bool _customAudioStarted = false;
    protected AudioSource _customAudioSource = null;

    #region mono implementation
    public virtual void Awake() {
        Initialized();
    }

    public void Initialized() {
        if (!_isInitialized) {
            _isInitialized = true;
            _player = GetComponentInChildren<VideoPlayer>(true);
            _isSkipped = false;
            _isFinished = false;
            _isFinalized = false;

            // Listeners added from code are dropped once; listeners assigned in the inspector are
            // not affected.
            onFinish.RemoveAllListeners();
            onSkip.RemoveAllListeners();
        }
    }

	protected virtual void OnEnable () {
        _isSkipped = false;
        _isFinished = false;
        _isFinalized = false;
    }
    protected virtual void OnDisable () {
        // Restores the camera and music even when the object is disabled mid-video.
        EnableSceneRendering ();
        // stop - no need, we don't update in this state
        if (_player != null) {
            // clear rendertexture content
            RenderTexture oldRT = RenderTexture.active;
            // Clears the target texture so the last frame is not shown the next time it is used.
            RenderTexture.active = _player.targetTexture;
            GL.Clear (true, true, Color.clear);
            RenderTexture.active = oldRT;
        }
    }
    protected void OnDestroy() {
        if(_customAudioSource) {
            UnityEngine.Object.Destroy(_customAudioSource);
            _customAudioSource = null;
        }
    }
    public virtual void Update () {
        // The separate track starts on the first frame the video plays and seeks to the video
        // time; the flag stops it from restarting after it ends.
        if(_customAudioSource != null && _player.isPlaying && !_customAudioSource.isPlaying && !_customAudioStarted) {
            _customAudioSource.Play();
            _customAudioSource.time = (float)_player.time;
            _customAudioStarted = true;
        }
        
        if(_player && _player.isPrepared) {
            // Frame is cast to ulong to compare with frameCount; reaching the last frame counts as
            // finished.
            if(!_isSkipped && (ulong)_player.frame >= _player.frameCount) {
                Skipper.Instance._Hide();
                OnVideoFinished();
            }
        }

        // Skipping needs any key while playing, no message box open and no prior skip or finish.
        if (skippable && !MessageBox.IsShown()&& Input.anyKeyDown && !_isSkipped && !_isFinished && _player != null && _player.isPlaying)
        {
            if(oneClickSkip) {
                _isSkipped = true;
                OnVideoSkipped();
            } else {
                Skipper.Instance.Show(()=> {
                    _isSkipped = true;
                    OnVideoSkipped();
                }, Skipper.SkipperType.Normal, null, 3);
            }
        } else if (_isFinished && CanFinalize() && !_isFinalized) {
            InternalFinalize();
        }
    }
    #endregion

    public void Play(string videoName, AudioClip overrideClip = null) {
        DisableSceneRendering();
        // Switches to the "video" mixer snapshot.
        AudioManager.TransitionToAudioMixerSnapshot("video", 0.01f, -80.0f);

        // override with our audio - need to use our codec for audio
        TryCreateAudioSource(videoName, overrideClip);

        // Subtitles are reloaded for the new name before the source changes.
        SubtitleVideoPlayer subtitleScript = this as SubtitleVideoPlayer;
        if(subtitleScript != null) {
            subtitleScript.ReloadSubtitles(videoName);
        }

        bool videoOverrided = false;
        // Every matching override is applied, so the last one with this name wins.
        foreach(VideoOverride input in videoOverrides) {
            if (input.name == videoName) {
                _player.source = VideoSource.VideoClip;
                _player.clip = input.clip;
                videoOverrided = true;
            }
        }
        if(!videoOverrided) {
            _player.source = VideoSource.Url;
            // Without an override the file is streamed from StreamingAssets/videos/<name>.mp4.
            _player.url = "file://" + Application.streamingAssetsPath + "/videos/" + videoName + ".mp4";
        }

        Play();
    }

    public void Play() {
        DisableSceneRendering();

        // With a clip source the audio track is looked up by the clip's name, which replaces a
        // track made from videoName.
        if(_player.clip != null) {
            TryCreateAudioSource(_player.clip.name);
        }

        // Clears the state flags so a replay can finish and finalize again.
        if (_player) {
            _isSkipped = false;
            _isFinished = false;
            _isFinalized = false;
            _player.Prepare();
            _player.Play();

        }
    }

    public void Stop() {
        if(_player) {
            _player.Stop();
        }
        if(_customAudioSource) {
            _customAudioSource.Stop();
        }
    }

    public void Pause() {
        if (_player) {
            _player.Pause();
        }
        if (_customAudioSource) {
            _customAudioSource.Pause();
        }
    }

    public bool isPlaying  {
        get {
            if(_player) {
                return _player.isPlaying;
            }
            return false;
        }
    }

    public void OnVideoFinished () {
		_isFinished = true;

        if (CanFinalize()) {
            InternalFinalize();
        }
    }
    public void Prepared () {
        _player.Prepare ();
    }

    public bool isPrepared { get {
            return _player.isPrepared;
        }
    }

    protected void OnVideoSkipped() {
        // A UnityEvent field created by serialization is usually non-null, so the fallback to
        // OnVideoFinished runs only when the field is null.
        if(onSkip != null) {
            onSkip.Invoke();
        } else {
            OnVideoFinished();
        }
    }

    protected virtual void OnVideoLoaded() {
        _isFinished = false;
    }

    protected virtual bool CanFinalize() {
        return true;
    }

    void InternalFinalize() {
        if(_customAudioSource != null) {
            _customAudioSource.Stop();
            UnityEngine.Object.Destroy(_customAudioSource);
            _customAudioSource = null;
        }

        _isFinished = false;
        // _isFinalized stops Update from calling onFinish a second time.
        _isFinalized = true;
        if(onFinish != null) {
            onFinish.Invoke();
        }
        EnableSceneRendering();
    }

    void DisableSceneRendering() {
        if(GuiMain.Instance) {
            GuiMain.Instance.CloseAllWindow();
        }

        Camera camera = null;
        // A non-zero saved mask means rendering is already disabled; the first saved mask is kept
        // rather than overwritten with the UI-only mask.
        if (_sceneCameraCullingMask == 0 ) {
            if (Game.Instance != null && Game.Instance.isometricCamera != null) {
                camera = Game.Instance.isometricCamera.GetCamera ();
            } else if (GuiMainMenu.Instance != null) {
                camera = Camera.main;
            }
        }

        if (camera) {
            _sceneCameraCullingMask = camera.cullingMask;
            camera.cullingMask = 1 << LayerMask.NameToLayer ( "UI" ); // only UI, we render it separately
            _originalFixedTimeStep = Time.fixedDeltaTime;
            // A large fixed step makes physics steps rare while the video covers the scene.
            Time.fixedDeltaTime = 10f; // do not waste cpu time
        }

        MusicPlayer.Pause(0.5f);
    }

    void EnableSceneRendering() {
        Camera camera = null;
        // Restores only when a mask was saved; a saved mask of 0 cannot be told apart from nothing
        // saved.
        if (_sceneCameraCullingMask != 0) {
            if (Game.Instance != null && Game.Instance.isometricCamera != null) {
                camera = Game.Instance.isometricCamera.GetCamera();
            } else if(GuiMainMenu.Instance != null) {
                camera = Camera.main;
            }
        }

        if (camera) {
            camera.cullingMask = _sceneCameraCullingMask;
            // Reset to 0 so the next disable saves the mask again.
            _sceneCameraCullingMask = 0;
            Time.fixedDeltaTime = _originalFixedTimeStep;
        }

        MusicPlayer.Resume(0.5f);
        
    }

    void TryCreateAudioSource(string audioName, AudioClip overrideClip = null) {
        AudioClip load = null;
        if(overrideClip == null) {
            string dataFile = "videos/audio/" + GFLanguageManager.language + "/" + audioName;
            load = Resources.Load<AudioClip>(dataFile);
            // Falls back to the "eng" track when there is none for the current language.
            if (load == null && GFLanguageManager.language != "eng") {
                dataFile = "videos/audio/eng/" + audioName;
                load = Resources.Load<AudioClip>(dataFile);
            }
        } else {
            load = overrideClip;
        }

        if(load == null) {
            return;
        }

        if(_customAudioSource) {
            // Only one extra source is kept on the object.
            Destroy(_customAudioSource);
        }
        _customAudioSource = gameObject.AddComponent<AudioSource>();

        string audioMixerGroupName = "voiceovers_eng";
        if (GFLanguageManager.language == "deu") {
            audioMixerGroupName = "voiceovers_deu"; // use german mixer group
        }

        AudioManager.AssignAudioMixerGroupIfPossible(audioMixerGroupName, _customAudioSource);
        _customAudioSource.loop = false;
        _customAudioSource.clip = load;
        _customAudioSource.spatialBlend = 0.0f;
        // Stays stopped until Update sees the video playing.
        _customAudioSource.Stop();
        _customAudioStarted = false;
    }
}
