/*
 * Shows a single persistent skip prompt and runs a caller's action when the player skips.
 * GetOrCreateInstance builds it from the "gui/Skipper" prefab when the game loads. Show stores the
 * action chained with _Hide, styles the prompt for the skipper type and last input device, moves
 * the button, starts an optional timeout and subscribes to device changes. Update polls input each
 * frame and counts unscaled time toward the timeout. _Hide clears the action, hides everything and
 * drops the device subscription, so a later Show starts from a clean state.
 */
using UnityEngine;
using UnityEngine.UI;

public class Skipper : MonoBehaviour
{
    public enum SkipperType
    {
        Normal,
        PressAnyKeyToContinue
    }

    public GamepadButton skippButton;
    public GameObject skippKMButton;
    public Text skippKMButtonText;
    public Transform defaultTransform;
    public GameObject buttonTransform;
    public SkipperType skipperType;
    public GameObject pressAnyKeyButton;

    /// <summary>
    /// Single instance created by GetOrCreateInstance; the Instance property returns it.
    /// </summary>
    static Skipper m_instance;

    // Controlls to be disabled on Skipper.
    public static bool skipperEnable = true;

    /// <summary>
    /// Multicast delegate: the caller's action followed by _Hide, so one Invoke both runs the skip
    /// action and closes the prompt. It is null while hidden.
    /// </summary>
    UnityEngine.Events.UnityAction m_skipAction;

    /// <summary>
    /// Timeout in seconds; zero or less means the prompt stays until skipped.
    /// </summary>
    float m_duration;
    float m_currentTime;

    void Awake()
    {
        // Starts hidden, so nothing shows or polls input until Show activates the object.
        _Hide();
    }

    void Update()
    {
        // While recording, input and the timeout timer are both frozen.
        if (TravelogScript.isTravelogRecording)
        {
            return;
        }

        // While a message box is open, skip input is ignored and the timer does not advance.
        if (!MessageBox.IsShown())
        {
            // Normal mode reacts only to GuiSubmit; PressAnyKeyToContinue uses
            // VInput.CheckForSkip. Either path also hides, through the chained _Hide.
            if (VInput.GuiSubmit.WasPressed && skipperType == SkipperType.Normal)
            {
                if (m_skipAction != null)
                {
                    m_skipAction.Invoke();
                }
            }
            else if (VInput.CheckForSkip() && skipperType == SkipperType.PressAnyKeyToContinue)
            {
                if (m_skipAction != null)
                {
                    m_skipAction.Invoke();
                }
            }
            // Unscaled time keeps the countdown running while the game is paused. For example,
            // with duration 3 the prompt hides on the first frame where the total reaches 3
            // seconds.
            if (m_duration > 0f)
            {
                m_currentTime += Time.unscaledDeltaTime;
                if (m_currentTime >= m_duration)
                {
                    _Hide();
                }
            }

        }
    }

    /// <summary>
    /// Replaces any earlier action. It copies only the anchored position and anchors from
    /// transformButton, or from defaultTransform when it is null, onto buttonTransform. Pivot and
    /// size keep their current values.
    /// </summary>
    public void Show(UnityEngine.Events.UnityAction skipAction, SkipperType skipperType = SkipperType.Normal, Transform transformButton = null, float duration = 0f)
    {
        if (!skipperEnable)
        {
            return;
        }

        this.skipperType = skipperType;

        // Reset first, so a second Show replaces the previous action instead of adding to it.
        m_skipAction = null;
        m_skipAction += skipAction;
        m_skipAction += _Hide;
        gameObject.SetActive(true);
        // No click listener is added back. Skipping runs only through the input polling in Update.
        skippButton.GetComponent<Button>().onClick.RemoveAllListeners();
        SetStyleSkipper();
        if (transformButton != null)
        {
            RectTransform rt = transformButton.gameObject.GetComponent<RectTransform>();
            buttonTransform.GetComponent<RectTransform>().anchoredPosition = rt.anchoredPosition;
            buttonTransform.GetComponent<RectTransform>().anchorMax = rt.anchorMax;
            buttonTransform.GetComponent<RectTransform>().anchorMin = rt.anchorMin;
        }
        else
        {
            RectTransform rt = defaultTransform.gameObject.GetComponent<RectTransform>();
            buttonTransform.GetComponent<RectTransform>().anchoredPosition = rt.anchoredPosition;
            buttonTransform.GetComponent<RectTransform>().anchorMax = rt.anchorMax;
            buttonTransform.GetComponent<RectTransform>().anchorMin = rt.anchorMin;
        }

        // Restart the timer for every Show, so a repeated Show gets the full duration again.
        m_currentTime = 0f;
        m_duration = duration;
        // Removing before adding keeps exactly one subscription, even when Show is called while
        // already shown.
        VInput.onInputDeviceChanged -= OnInputChanged;
        VInput.onInputDeviceChanged += OnInputChanged;
    }

    /// <summary>
    /// Called directly, through the chained skip action, or by the timeout. It unsubscribes so a
    /// hidden prompt is not restyled on device changes.
    /// </summary>
    public void _Hide()
    {
        m_skipAction = null;
        skippButton.gameObject.SetActive(false);
        pressAnyKeyButton.SetActive(false);
        skippButton.GetComponent<Button>().onClick.RemoveAllListeners();
        VInput.onInputDeviceChanged -= OnInputChanged;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unity runs this on load, and Instance calls it lazily. The prefab must carry a Skipper
    /// component. DontDestroyOnLoad keeps it across scene loads.
    /// </summary>
    [RuntimeInitializeOnLoadMethod]
    protected static Skipper GetOrCreateInstance()
    {
        if (m_instance == null)
        {
            GameObject obj = Instantiate((Resources.Load("gui/Skipper")) as GameObject);
            obj.name = "Skipper";

            m_instance = obj.GetComponent<Skipper>();

            DontDestroyOnLoad(obj);
        }
        return m_instance;
    }

    /// <summary>
    /// Normal mode shows the keyboard/mouse button or the gamepad button (set to type X) based on
    /// VInput.lastActiveDevice. PressAnyKeyToContinue hides the gamepad button and shows the
    /// press-any-key text, which is filled only when GetText returns non-null.
    /// </summary>
    private void SetStyleSkipper()
	{		
        switch (skipperType)
        {
            case SkipperType.Normal:
                {
                    bool kbmOn = VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse;
                    skippKMButton.SetActive(kbmOn);
                    skippButton.gameObject.SetActive(!kbmOn);
                    pressAnyKeyButton.SetActive(false);
                    if (kbmOn)
                    {
                        skippKMButtonText.text = GFLanguageManager.GetTextValue(GFLanguageManager.TextId.Skipper_Skip);
                    }
                    else
                    {
                        skippButton.mainText.text = GFLanguageManager.GetTextValue(GFLanguageManager.TextId.Skipper_Skip);
                        skippButton.type = GamepadButton.ButtonType.X;
                    }
                }
                break;
            case SkipperType.PressAnyKeyToContinue:
                {
                skippButton.gameObject.SetActive(false);
                pressAnyKeyButton.SetActive(true);
                    string key = null;
                    if (VInput.gamepadConnectedOrConsole)
                    {
                        key = GFLanguageManager.GetText(1243);
                    }
                    else
                    {
                        key = GFLanguageManager.GetText(1243);
                    }

                    if (key != null)
                    {
                        pressAnyKeyButton.GetComponent<Text>().text = key;
                    }
                }
                break;
        }
	}

	/// <summary>
	/// Restyles the open prompt when the player switches between keyboard and gamepad.
	/// </summary>
	private void OnInputChanged(VInput.InputDevice newDevice)
	{
		SetStyleSkipper();
	}

	public static Skipper Instance
	{
		get
		{
			return GetOrCreateInstance();
		}
	}

	/// <summary>
	/// True between Show and _Hide.
	/// </summary>
	public bool isActive
	{
		get
		{
			return gameObject.activeSelf;
		}
	}
}
