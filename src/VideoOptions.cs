using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class VideoOptions : MonoBehaviour {
    public delegate void OnOptionsApplied();
    public OnOptionsApplied onOptionsApplied;
    public bool restartNeeded = false;

    public static float[] gammaTable = { 0.25f, 0.4f, 0.55f, 0.7f, 0.85f, 1.0f, 1.15f, 1.3f, 1.45f, 1.6f, 1.75f };
    public static int[] framerateTable = { -1, 30, 40, 50, 60, 70, 80, 90, 100, 110, 120, 130, 140 };

    public class _Resolution {
        public int width;
        public int height;

        public _Resolution() { }

        public bool IsValid() {
            return width > 0 && height > 0;
        }
    }

    [HideInInspector]
    public bool changed = false;

    [HideInInspector]
    public int gamma = 5;
    [HideInInspector]
    public _Resolution resolution = new _Resolution();
    [HideInInspector]
    public int screenMode = 0; // 0 FullScreen, 1 - Windowed, 2 - Borderless
    [HideInInspector]
    public int antiAliasing = 0;
    [HideInInspector]
    public int quality = 3;
    [HideInInspector]
    public int vSync = 0;
    [HideInInspector]
    public int framerate = 60;
    [HideInInspector]
    public int display = 0;

    [HideInInspector]
    public List<_Resolution> availableResolutions = new List<_Resolution>();

    [HideInInspector]
    public bool confineMouseCursorEnabled = false;

    bool m_displayChanged = false;

    public static void SetCorrectFont() {
        if (Instance == null) {
            return;
        }
        Text[] texts = Resources.FindObjectsOfTypeAll<Text>();
        foreach (Text txt in texts) {
            switch (GFLanguageManager.language) {
                case "zho":
                case "zhs":
                    txt.font = Instance.chineseFont;
                    break;
                default:
                    break;
            }
        }

    }
    #region mono implementation
    public void Awake() {
        changed = false;
        if (availableResolutions.Count == 0) {
            _RefreshResolutions();
        }
    }
    #endregion
    void _RefreshResolutions() {
        availableResolutions.Clear();
        GetAvailableResolutions(ref availableResolutions, display);
    }

    public void RefreshValues() {
        if (!VikingSerialization.IsSaveDataLoaded()) return;

        gamma = VikingSerialization.currentProfile.settings.gamma;
        LorvoZa.ImageEffects.PostFX.gammaCorrection = gammaTable[gamma];

        resolution.width = PlayerPrefs.GetInt("resolution_width", 0);
        resolution.height = PlayerPrefs.GetInt("resolution_height", 0);
        ValidateResolution(ref resolution, availableResolutions);

        screenMode = PlayerPrefs.GetInt("screen_mode", 0);

        antiAliasing = VikingSerialization.currentProfile.settings.antiAliasing;
        quality = VikingSerialization.currentProfile.settings.quality;
        if (quality < 0) {
            quality = QualitySettings.GetQualityLevel();
        } else if (quality >= QualitySettings.names.Length) {
            quality = QualitySettings.names.Length - 1;
        }
		vSync = VikingSerialization.currentProfile.settings.vSync;
        if (vSync < 0) {
        	vSync = QualitySettings.vSyncCount;
        }
		framerate = framerateTable[VikingSerialization.currentProfile.settings.framerateIndex];
        if (framerate < 0  || framerate >= framerateTable[framerateTable.Length - 1]) {
            framerate = -1;
        }
        display = PlayerPrefs.GetInt("display", PlayerPrefs.GetInt("UnitySelectMonitor", 0));
        if (Display.displays.Length <= display) {
            display = 0;
            PlayerPrefs.SetInt("display", display);
            m_displayChanged = true;
        }

        _RefreshResolutions();
    }

    public void ChangeGamma(int value) {
        gamma = value;
        VikingSerialization.currentProfile.settings.gamma = gamma;
        GammaChanged();
        changed = true;
    }

    public void PushValues() {
        // game
        VikingSerialization.currentProfile.settings.gamma = gamma;
        //resolution
        PlayerPrefs.SetInt("resolution_width", resolution.width);
        PlayerPrefs.SetInt("resolution_height", resolution.height);
        //quality/aa/vsync
        VikingSerialization.currentProfile.settings.quality = QualitySettings.GetQualityLevel();
        VikingSerialization.currentProfile.settings.fullScreenMode = Screen.fullScreen;
        PlayerPrefs.SetInt("screen_mode", screenMode);

        VikingSerialization.currentProfile.settings.vSync = QualitySettings.vSyncCount;
        VikingSerialization.currentProfile.settings.framerateIndex = GetFrameRateIndex();
        int oldDisplay = PlayerPrefs.GetInt("display", PlayerPrefs.GetInt("UnitySelectMonitor", 0));
        if (oldDisplay != display) {
            m_displayChanged = true;
        }
        PlayerPrefs.SetInt("display", display);

        changed = true;
    }

    public void ChangeConfineMouserCursor() {
        confineMouseCursorEnabled = !confineMouseCursorEnabled;
        // update and save
        VikingSerialization.currentProfile.settings.confineMouseCursorEnabled = confineMouseCursorEnabled;
        if (confineMouseCursorEnabled) {
            Cursor.lockState = CursorLockMode.Confined;
        } else {
            Cursor.lockState = CursorLockMode.None;
        }
    }

    public void GammaChanged() {
        if (VikingSerialization.IsSaveDataLoaded()) {
            int index = 0;
            if(gamma < 0) {
                index = 0;
            } else if(gamma > 10) {
                index = 10;
            } else {
                index = gamma;
            }
            LorvoZa.ImageEffects.PostFX.gammaCorrection = gammaTable[index];
        }
    }

    public void PCOptionsChanged() {
        RefreshValues();

        QualitySettings.SetQualityLevel(quality);

        QualitySettings.vSyncCount = vSync;

        if (framerate < 0) {
            Application.targetFrameRate = 200;
        } else {
            Application.targetFrameRate = Mathf.Min(framerate, 200);
        }

        if(VikingSerialization.currentProfile.settings.confineMouseCursorEnabled) {
            Cursor.lockState = CursorLockMode.Confined;
        } else {
            Cursor.lockState = CursorLockMode.None;
        }
    }

    public void ApplySettings() {
        StartCoroutine(_ApplySettingsRoutine());
    }

    IEnumerator _ApplySettingsRoutine() {
        VikingSerialization.Current.Profile saveSlot = VikingSerialization.currentProfile;

        if (saveSlot == null) {
            yield break;
        }

        restartNeeded = false;

        GammaChanged();
        PCOptionsChanged();

        // switching monitor
        if (m_displayChanged) {
            PlayerPrefs.SetInt("UnitySelectMonitor", display);
            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }

        _RefreshResolutions();
        ValidateResolution(ref resolution, availableResolutions);

        // check if we need to change resolution
        if (Screen.width != resolution.width || Screen.height != resolution.height || screenMode < 2 || m_displayChanged) {
            bool delayCall = true;
            if (delayCall) {
                Screen.SetResolution(resolution.width, resolution.height, IsFullscreen(screenMode));
            }
        }

        // apply screen mode
        if (Instance && Instance.screenMode == 1) { //Windowed
            AppWindowController.ForceNormal(resolution.width, resolution.height);
        }

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        if (Instance && Instance.screenMode == 2) { //Borderless
            AppWindowController.ForceBorderless(resolution.width, resolution.height);
        }

        if(Game.Instance && Game.Instance.isometricCamera) {
            Game.Instance.isometricCamera.UpdateScaledResolution();
        }

        if (IsFullscreen(screenMode)) {
            Cursor.lockState = CursorLockMode.Confined;
        } else {
            Cursor.lockState = CursorLockMode.None;
        }

        PlayerPrefs.Save();

        changed = false;
        m_displayChanged = false;

        if (onOptionsApplied != null) {
            onOptionsApplied();
        }
    }


    public void SaveVideoOptions() {
        VikingSerialization.Current.Profile saveSlot = VikingSerialization.currentProfile;

        if (saveSlot == null) {
            return;
        }

        if (changed) {
            PushValues();
            RefreshValues();
            ApplySettings();
        }
    }

    #region singleton implementation

    private static VideoOptions m_instance = null;
    protected static VideoOptions GetOrCreateInstance() {
        if (m_instance == null) {
            GameObject o = Instantiate(Resources.Load("videos/VideoOptions") as GameObject);
            o.name = "VideoOptions";
            m_instance = o.GetComponent<VideoOptions>();

            DontDestroyOnLoad(o);
        }
        return m_instance;
    }

    public static VideoOptions Instance {
        get {
            return GetOrCreateInstance();
        }
    }
    #endregion

    int GetFrameRateIndex() {
        int index = 0;
        for (int i = 0; i < framerateTable.Length; i++) {
            if (Application.targetFrameRate == framerateTable[i]) {
                index = i;
                break;
            }
        }
        return index;
    }

    public static void GetAvailableResolutions(ref List<_Resolution> _availableResolutions, int display) {
        foreach (Resolution res in Screen.resolutions) {
            if (IsResolutionPresent(_availableResolutions, res.width, res.height)) {
                continue;
            }
            if (res.height >= res.width) {
                continue;
            }
            _Resolution tmp = new _Resolution();
            tmp.width = res.width;
            tmp.height = res.height;
            _availableResolutions.Add(tmp);
        }
        _Resolution supportedRes = new _Resolution();
        supportedRes.width = Display.displays[display].systemWidth;
        supportedRes.height = Display.displays[display].systemHeight;
        if (!IsResolutionPresent(_availableResolutions, supportedRes.width, supportedRes.height) && supportedRes.height < supportedRes.width) {
            _availableResolutions.Add(supportedRes);
        }
        _availableResolutions.Sort(delegate (_Resolution product1, _Resolution product2) {
            return (product1.width + product1.height).CompareTo(product2.width + product2.height);
        });
    }

    protected static bool IsResolutionPresent(List<_Resolution> availableResolutions, int width, int height) {
        foreach (_Resolution res in availableResolutions) {
            if (res.width == width && res.height == height) {
                return true;
            }
        }
        return false;
    }

    public static void ValidateResolution(ref _Resolution resolution, List<_Resolution> availableResolution) {
        bool validatedResolution = true;
        if (!resolution.IsValid()) {
            resolution.width = Screen.currentResolution.width;
            resolution.height = Screen.currentResolution.height;
        } else {
            validatedResolution = false;
            for (int i = 0; i < availableResolution.Count; ++i) {
                _Resolution availableRes = availableResolution[i];
                if (availableRes.width == resolution.width && availableRes.height == resolution.height) {
                    validatedResolution = true;
                    break;
                }
            }
        }

        if (!validatedResolution && availableResolution.Count > 0) {
            //get max
            _Resolution maxResolution = availableResolution[availableResolution.Count - 1];
            resolution.width = maxResolution.width;
            resolution.height = maxResolution.height;
        }
    }

    public static bool IsFullscreen(int screenMode) {
        return screenMode == 0 ? true : false;
    }

    public Font chineseFont;

    public Vector2 scaledResolution {
        get {
            int scaleIndex = VikingSerialization.currentProfile != null && VikingSerialization.currentProfile.settings != null ? VikingSerialization.currentProfile.settings.scaleIndex : 20;
            int width = Mathf.CeilToInt(Screen.width * scaleIndex * 0.05f);
            int height = Mathf.CeilToInt(Screen.height * scaleIndex * 0.05f);
            return new Vector2(width, height);
        }
    }

    public bool isScaledResolution {
        get {
            return VikingSerialization.currentProfile != null && VikingSerialization.currentProfile.settings != null ?
                VikingSerialization.currentProfile.settings.scaleIndex != 20 : false;
        }
    }
}
