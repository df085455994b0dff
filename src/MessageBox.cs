using UnityEngine.Events;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System;
using System.Collections.Generic;

/// <summary>
/// Controller class for message box prefabs to be shown in game.
/// Uses static methods to create and public methods to destroy this message boxes.
/// Several configurations supported, including yes/no, ok or infinite progress (for load screens).
/// Also shows gamepad buttons if gamepad is connected.
///
/// There are two overlapped message boxes allowed to be shown at the same time.
/// </summary>
public class MessageBox : MonoBehaviour
{
	public const int MaxInstances = 2;

	public Text caption;
	public Text message;
	public Text timeOutText;
	public Button okButton;
	public Button yesButton;
	public Button noButton;
	public Button customButton1;
	public Button customButton2;
	public Button customButton3;
	public GameObject background;
	public GridLayoutGroup textInputLayout;
	public InputField textField;
	public GridLayoutGroup progressLayout;
	public Image progressIcon;
	public Image progressBar;

	public List<RectTransform> layoutsToRefresh;

	[Header("Sounds")]
	public AudioClip infoSound;
	public AudioClip warningSound;
	public AudioClip errorSound;

	[Header("ImagePool")]
	[SerializeField] private MessageImagePool m_imagePool;

	[Serializable]
	public class MessageImagePool : ObjectPool<MessageBoxImageElement> { }

	public LayoutElement maxSizeLayoutElement;

	public enum ResultButton
	{
		None,
		Ok,
		Yes,
		No,
		CustomButton1,
		CustomButton2,
		CustomButton3
	}

	public enum Style
	{
		NoButtons = 0,                                   /* Has no buttons */
		Ok = 1,                                          /* Has an OK button */
		YesNo = 2,                                       /* Has a YES button and a NO button */
		Info = 4,                                        /* Plays "info" sound */
		Warning = 8,                                     /* Play "warning" sound */
		Error = 16,                                      /* Plays "error" sound */
		AlignLeft = 32,                                  /* Aligns message to the left */
		AlignCenter = 64,                                /* Align message to the center */
		AlignRight = 128,                                /* Aligns message to the right */
		InfiniteProgress = 256,
		ForceGamepadButtons = 512,                       /* Forces display of gamepad buttons */
		NoPause = 1024,                                  /* Do not pause the game when showing this message box */
		CountDown = 2048,                                /* Adds a count down which runs when message box is visible and hides it on finish */
		ShowProgressIcon = 4096,                         /* Shows the progress icon */
		PercentageProgress = 8192,                       /* Enables a percentage progress text */
		ShowProgressBar = 16384,                         /* Shows the progress bar */
		No = 32768,                                      /* Only a "no" button will be shown */
		HideWhenOtherBoxAppears = 65536,                 /* Hides this message box when a new message box appears */
		Text = 131072,                                   /* Shows a text input field */
		Custom1Button = 262144,                          /* Shows first custom button */
		Custom2Buttons = 524288,                         /* Shows second custom button */
		Custom3Buttons = 1048576,                        /* Shows third custom button */
		Invisible = 2097152,                             /* Hides the background */
		CustomImages = 4194304,
		AnyoneCanAccept = 8388608,
		AnyoneCanDecline = 16777216
	}

	public class DialogResult
	{
		public ResultButton button;
		public string text;

		public override string ToString()
		{
			switch (button)
			{
				case ResultButton.Ok:
				default:
					return "OK";
				case ResultButton.Yes:
					return "YES";
				case ResultButton.No:
					return "NO";
				case ResultButton.CustomButton1:
					return "CUSTOMBUTTON1";
				case ResultButton.CustomButton2:
					return "CUSTOMBUTTON2";
				case ResultButton.CustomButton3:
					return "CUSTOMBUTTON3";
			}
		}

		public static implicit operator bool(DialogResult res)
		{
			return res.button == ResultButton.Ok || res.button == ResultButton.Yes;
		}
	}

	public class DialogConfig
	{
		public int okButtonTextID = -1;
		public int yesButtonTextID = -1;
		public int noButtonTextID = -1;
		public int customButton1TextID = -1;
		public int customButton2TextID = -1;
		public int customButton3TextID = -1;
		public float buttonsDelay = 0;
		public string text = string.Empty;
		public string placeholder = string.Empty;
		public List<string> chars;
		public int characterLimit = 0;

		public DialogConfig()
		{
		}

		public DialogConfig(float buttonsDelay)
		{
			this.buttonsDelay = buttonsDelay;
		}

		public DialogConfig(int okButtonTextID)
		{
			this.okButtonTextID = okButtonTextID;
		}

		public DialogConfig(int yesButtonTextID, int noButtonTextID)
		{
			this.yesButtonTextID = yesButtonTextID;
			this.noButtonTextID = noButtonTextID;
		}

		public DialogConfig(int customButton1TextID, int customButton2TextID, int customButton3TextID)
		{
			this.customButton1TextID = customButton1TextID;
			this.customButton2TextID = customButton2TextID;
			this.customButton3TextID = customButton3TextID;
		}

		public DialogConfig(int customButton1TextID, int customButton2TextID, int customButton3TextID, List<string> chars)
		{
			this.customButton1TextID = customButton1TextID;
			this.customButton2TextID = customButton2TextID;
			this.customButton3TextID = customButton3TextID;
			this.chars = chars;
		}
	}

	public delegate bool PercentageProgressDelegate(out float progress);

	public PercentageProgressDelegate progressFunction = null;

	public delegate void UpdateDelegate(MessageBox src);

	public UpdateDelegate onUpdateDelegate = null;

	private Action<DialogResult> m_action = null;

	private float m_prevTimeScale = 1.0f;

	private GameObject m_prevSelectedGameObject = null;

	private float m_buttonsDisplayTime = 0;

	private float m_timeShown = 0;

	private bool m_isShown = false;

	private AudioSource m_infoSound = null;

	private AudioSource m_warningSound = null;

	private AudioSource m_errorSound = null;

	private Style m_style = Style.Ok;

	private Canvas m_canvas;

	private CanvasScaler m_canvasScaler;

	private EventSystem m_prevEventSystem = null;

	private GamepadButton m_okGamepadButton = null;

	private GamepadButton m_yesGamepadButton = null;

	private GamepadButton m_noGamepadButton = null;

	private GamepadButton m_customGamepadButton1 = null;

	private GamepadButton m_customGamepadButton2 = null;

	private GamepadButton m_customGamepadButton3 = null;

	private static MessageBox[] m_instances = null;

	private static MessageBox m_topLevelMessageBox = null;

	private void Awake()
	{
		// Instantiate sounds
		m_infoSound = CreateAudioSource(infoSound);
		m_warningSound = CreateAudioSource(warningSound);
		m_errorSound = CreateAudioSource(errorSound);

		// Get canvas and scaler
		m_canvas = GetComponent<Canvas>();
		m_canvasScaler = GetComponent<CanvasScaler>();
	}

	private void Start()
	{
		// Setup button events
		okButton.onClick.RemoveAllListeners();
		okButton.onClick.AddListener(OnOK);

		yesButton.onClick.RemoveAllListeners();
		yesButton.onClick.AddListener(OnYes);

		noButton.onClick.RemoveAllListeners();
		noButton.onClick.AddListener(OnNo);

		customButton1.onClick.RemoveAllListeners();
		customButton1.onClick.AddListener(OnCustomButton1);

		customButton2.onClick.RemoveAllListeners();
		customButton2.onClick.AddListener(OnCustomButton2);

		customButton3.onClick.RemoveAllListeners();
		customButton3.onClick.AddListener(OnCustomButton3);

		// Setup gamepad buttons
		m_okGamepadButton = okButton.GetComponent<GamepadButton>();
		m_yesGamepadButton = yesButton.GetComponent<GamepadButton>();
		m_noGamepadButton = noButton.GetComponent<GamepadButton>();
		m_customGamepadButton1 = customButton1.GetComponent<GamepadButton>();
		m_customGamepadButton2 = customButton2.GetComponent<GamepadButton>();
		m_customGamepadButton3 = customButton3.GetComponent<GamepadButton>();
	}

	private void OnEnable()
	{
		VInput.onInputDeviceChanged -= DeviceChanged;
		VInput.onInputDeviceChanged += DeviceChanged;
	}

	private void OnDisable()
	{
		VInput.onInputDeviceChanged -= DeviceChanged;
	}

	private void Update()
	{
		// This is not the top level message box, just check to hide it
		if (this != m_topLevelMessageBox)
		{
			// This box wants to be hidden if other box appears, hide it now
			if (IsStyle(m_style, Style.HideWhenOtherBoxAppears))
				HideImpl();
			return;
		}

		bool isVisible = IsVisible();

		// m_buttonsDisplayTime is an absolute realtime stamp, and zero means no delay is pending.
		// It is compared against unscaled time so a delay still elapses while the game is paused.
		if (m_buttonsDisplayTime > 0.001f && Time.realtimeSinceStartup >= m_buttonsDisplayTime)
		{
			m_buttonsDisplayTime = 0;
			SetButtonsVisible(true, m_style);
		}

		// Pauses game and sets tim scale to 0.0f
		if (!IsStyle(m_style, Style.NoPause) && isVisible)
			UpdatePauseGame();

		// Update count down
		if (IsStyle(m_style, Style.CountDown))
			UpdateCountDown();

		// Update infinite progress icon
		if (IsStyle(m_style, Style.ShowProgressIcon))
			UpdateInfiniteProgress();

		// Update percentage progress
		if (IsStyle(m_style, Style.PercentageProgress))
			UpdatePercentageProgress();

		// User callback update
		if (onUpdateDelegate != null)
			onUpdateDelegate(this);

		// Check for selected button
		if (isVisible)
		{
			// Focus on text field
			if (IsStyle(m_style, Style.Text) && EventSystem.current)
			{
				if (EventSystem.current.currentSelectedGameObject != textField.gameObject)
					EnsureButtonsSelected();
			}
			// Focus on a button
			else
			{
				EnsureButtonsSelected();
			}
			if (maxSizeLayoutElement && m_canvasScaler)
				maxSizeLayoutElement.preferredWidth = Screen.width * 0.8f * UtilsGui.GetScalerFactor(m_canvasScaler).x;
		}
	}

	public bool HasStyle(Style check)
	{
		// True when any bit of check is set in the current style.
		return UnityUtils.Unmask((int)m_style, (int)check);
	}

	public void ForceOK()
	{
		OnOK();
	}

	public void ForceNo()
	{
		OnNo();
	}

	/// <summary>
	/// Returns the input text of the highest visible box, or of instance 0 when none is visible, so
	/// it still reads the last typed text after the box has closed.
	/// </summary>
	public static string LastText()
	{
		MessageBox box = GetLastUsedInstance();

		if (box && box.textField)
			return box.textField.text;

		return string.Empty;
	}

	// Returns if message box is shown
	public static bool IsShown()
	{
		if (!m_topLevelMessageBox)
			return false;
		return m_topLevelMessageBox.IsVisible();
	}

	// Returns visible message box (if any)
	public static MessageBox Current()
	{
		// Searches from the highest index down, as boxes are normally opened in index order.
		for (int idx = MaxInstances - 1; idx >= 0; --idx)
		{
			if (m_instances[idx].IsVisible())
				return m_instances[idx];
		}

		return null;
	}

	// Displays / hides all message boxes
	public static void Display(bool enabled)
	{
		foreach (MessageBox instance in m_instances)
			instance.m_canvas.enabled = enabled;
	}

	// Displays an info message box
	public static MessageBox Show(string caption, string message, Style style = Style.Ok | Style.Info, Action<DialogResult> action = null, DialogConfig config = null)
	{
		MessageBox messageBox = GetFirstUnusedInstance();
		messageBox.ShowImpl(caption, message, style, action, config);
		m_topLevelMessageBox = messageBox;
		return messageBox;
	}

	// Displays an info message box
	public static MessageBox Show(string message, Style style = Style.Ok | Style.Info, Action<DialogResult> action = null, DialogConfig config = null)
	{
		return Show(string.Empty, message, style, action, config);
	}

	// Displays an info message box
	public static MessageBox Show(int captionTextID, int messageTextID, Style style = Style.Ok | Style.Info, Action<DialogResult> action = null, DialogConfig config = null)
	{
		return Show(GFLanguageManager.GetTextValue(captionTextID), GFLanguageManager.GetTextValue(messageTextID), style, action, config);
	}

	// Displays an info message box
	public static MessageBox Show(int messageTextID, Style style = Style.Ok | Style.Info, Action<DialogResult> action = null, DialogConfig config = null)
	{
		return Show(string.Empty, GFLanguageManager.GetTextValue(messageTextID), style, action, config);
	}

	// Hides a message box by its reference
	public static void Hide(ref MessageBox box)
	{
		if (box != null)
		{
			box.HideImpl();
			// The caller's reference is cleared so that a later Hide on the same variable does
			// nothing.
			box = null;
		}
	}

	// True when a message box is visible, false otherwise
	public static bool visible { get { return GetLastUsedInstance().IsVisible(); } }

	// Hides this message box
	public void HideImpl()
	{
		// Hiding reports ResultButton.None, so Close skips the result callback.
		if (!IsVisible())
			return;
		Close(ResultButton.None);
	}

	// Custom user setup integer
	public int userData { get; set; }

	// Time shown in seconds
	public float timeVisible { get { return IsVisible() ? Time.realtimeSinceStartup - m_timeShown : 0; } }

	// Events to be executed on count down timer end (only one allowed at the moment)
	public float timeOut { get; private set; }
	public Action timeOutAction { get; private set; }

	// Adds a count down event
	public void CountDown(float duration, Action action)
	{
		timeOut = duration;
		timeOutAction = action;
	}

	public void RefreshButtonVisibility()
	{
		if (background.activeSelf)
			SetButtonsVisible(true, m_style);
	}

	// Run automatically on application start up
	[RuntimeInitializeOnLoadMethod]
	protected static void CreateInstances()
	{
		if(m_instances != null)
			return;
		
		m_instances = new MessageBox[MaxInstances];
		GameObject prefabInstance = Resources.Load("gui/MessageBox") as GameObject;

		for (int order = 0; order < MaxInstances; ++order)
		{
			GameObject newInstance = Instantiate(prefabInstance);
			newInstance.name = "MessageBox_" + order;
			m_instances[order] = newInstance.GetComponent<MessageBox>();
			Canvas canvas = newInstance.GetComponent<Canvas>();
			canvas.sortingOrder = order + 50; // Make sure to appear on top of everything
			DontDestroyOnLoad(newInstance);
		}
	}

	// Gets first unused message box instance
	protected static MessageBox GetFirstUnusedInstance()
	{
		for (int idx = 0; idx < MaxInstances; ++idx)
		{
			if (!m_instances[idx].IsVisible())
				return m_instances[idx];
		}

		// When every instance is visible, the second one is reused; ShowImpl then returns early
		// because it is already visible, so the new content is dropped while this box still
		// becomes the top level one.
		return m_instances[1];
	}

	// Gets last used message box instance
	protected static MessageBox GetLastUsedInstance()
	{
		for (int idx = MaxInstances - 1; idx >= 0; --idx)
		{
			if (m_instances[idx].IsVisible())
				return m_instances[idx];
		}
		
		return m_instances[0];
	}

	// Shows this message box
	protected void ShowImpl(string caption, string message, Style style, Action<DialogResult> action, DialogConfig config)
	{
		// A box that is already open keeps its current content, and the new request is ignored.
		if (IsVisible())
			return;

		// Input is reset here so that the press which opened the box is not also read as a press
		// on its buttons.
		VInput.ResetInput();

		m_style = style;

		// SetVisibleImpl
		SetVisible(style);

		// set message
		if (message != null && message.Length > 0)
		{
			this.message.enabled = true;
			this.message.text = message;
		}
		else
		{
			this.message.enabled = false;
		}

		// set caption
		if (caption != null && caption.Length > 0)
		{
			this.caption.enabled = true;
			this.caption.text = caption;
		}
		else
		{
			this.caption.enabled = false;
		}

		timeOutText.enabled = false;

		// Apply user config
		ApplyConfig(config);

		// Select action
		m_action = action;

		// Play one sound or the other
		if (IsStyle(style, Style.Info) && m_infoSound)
			m_infoSound.Play();
		else if (IsStyle(style, Style.Warning) && m_warningSound)
			m_warningSound.Play();
		else if (IsStyle(style, Style.Error) && m_errorSound)
			m_errorSound.Play();

		// Trigger buttons, but only disable event system for display type
		bool anyButtonActive = okButton.gameObject.activeSelf || yesButton.gameObject.activeSelf || noButton.gameObject.activeSelf
			|| customButton1.gameObject.activeSelf || customButton2.gameObject.activeSelf || customButton3.gameObject.activeSelf;

		// A box with no buttons disables the event system so that input cannot reach the UI
		// underneath. Close re-enables it using the same button check, so the button states must
		// not change in between.
		if (!anyButtonActive && EventSystem.current)
		{
			m_prevEventSystem = EventSystem.current;
			EventSystem.current.SetSelectedGameObject(null);
			EventSystem.current.enabled = false;
		}

		// Show progress icon if needed
		progressLayout.gameObject.SetActive(IsStyle(style, Style.ShowProgressIcon) || IsStyle(style, Style.ShowProgressBar));
		// UpdateInfiniteProgress turns the icon back on each frame while ShowProgressIcon is set.
		progressIcon.enabled = false; // This has to be re-enabled every frame as an effect

		// Show text input if needed
		textInputLayout.gameObject.SetActive(IsStyle(style, Style.Text));
		// The field is looked up again under the text layout. With the Text style, config must not
		// be null because its text, placeholder and limit are read.
		textField = textInputLayout.GetComponentInChildren<InputField>();
		if (IsStyle(style, Style.Text))
		{
			textField.text = config.text;
			textField.placeholder.GetComponent<Text>().text = config.placeholder;
			textField.characterLimit = config.characterLimit;

			if (EventSystem.current)
				EventSystem.current.SetSelectedGameObject(textField.gameObject);
		}

		// Clear callbacks
		progressFunction = null;
		timeOutAction = null;
		timeOut = 0;
		userData = 0;

		// Mark time shown
		m_timeShown = Time.realtimeSinceStartup;

		// Make sure we are the last in sorting order withing box level
		Canvas canvas = this.GetComponent<Canvas>();
		if (canvas)
		{
			foreach (MessageBox other in m_instances)
			{
				if (other != this && other.m_canvas.sortingOrder > canvas.sortingOrder)
				{
					int order = other.m_canvas.sortingOrder;
					other.m_canvas.sortingOrder = canvas.sortingOrder;
					canvas.sortingOrder = order;
				}
			}
		}

		RefreshLayouts();
	}

	// Closes this message box
	protected void Close(ResultButton button)
	{
		VInput.ResetInput();
		DisableImages();

		// Unpause
		if (!IsStyle(m_style, Style.NoPause))
			Game.timeScale = m_prevTimeScale;

		// Hide
		background.SetActive(false);
		m_isShown = false;

		// Re-enable event system
		bool anyButtonActive = okButton.gameObject.activeSelf || yesButton.gameObject.activeSelf || noButton.gameObject.activeSelf
			|| customButton1.gameObject.activeSelf || customButton2.gameObject.activeSelf || customButton3.gameObject.activeSelf;

		if (!anyButtonActive)
		{
			if (EventSystem.current)
				EventSystem.current.enabled = true;
			else if (m_prevEventSystem)
				m_prevEventSystem.enabled = true;
			m_prevEventSystem = null;
		}

		// Reselect buttons
		if (EventSystem.current && VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse)
			EventSystem.current.SetSelectedGameObject(m_prevSelectedGameObject);
		m_prevSelectedGameObject = null;

		// Clear callback events
		timeOutAction = null;

		// set the top level message box
		m_topLevelMessageBox = GetLastUsedInstance();

		// Play sound
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_MESSAGE_BOX_CLOSE);

		// Reset delegates
		onUpdateDelegate = null;
		progressFunction = null;

		VInput.ResetInput();

		// Action callback
		if (button != ResultButton.None)
		{
			// Fill dialog result
			DialogResult result = new DialogResult();
			result.button = button;
			if (IsStyle(m_style, Style.Text))
				result.text = textField.text;

			// Disable buttons pause
			m_buttonsDisplayTime = 0;

			// Perform action
			if (m_action != null)
			{
				// m_action is cleared before it is invoked, so a callback that opens a new box on
				// this same instance keeps its new action.
				Action<DialogResult> action = m_action;
				m_action = null;
				action(result);
			}
		}
	}

	// Sets message box visibility using configuration
	protected void SetVisible(Style buttons)
	{
		// Show background
		if (IsStyle(buttons, Style.Invisible))
			background.SetActive(false);
		else
			background.SetActive(true);
		m_isShown = true;

		// Pause
		if (!IsStyle(buttons, Style.NoPause))
		{
			// The scale is saved before pausing; a box opened over a pausing box takes that box's
			// saved scale, otherwise an already paused game saves 0 and Close restores 0.
			MessageBox other = m_topLevelMessageBox;
			if (other && other != this && other.IsVisible() && !IsStyle(other.m_style, Style.NoPause))
				m_prevTimeScale = other.m_prevTimeScale;
			else
				m_prevTimeScale = Game.timeScale;
			PauseGame();
		}

		// Set buttons visible
		SetButtonsVisible(true, buttons);

		// Enable buttons
		if(EventSystem.current)
		{
			m_prevSelectedGameObject = EventSystem.current.currentSelectedGameObject;
			if (okButton.gameObject.activeSelf)
				EventSystem.current.SetSelectedGameObject(okButton.gameObject);
			else if (yesButton.gameObject.activeSelf)
				EventSystem.current.SetSelectedGameObject(yesButton.gameObject);
		}
		else
		{
			m_prevSelectedGameObject = null;
		}

		// Align the message text
		if (IsStyle(buttons, Style.AlignLeft))
			message.alignment = TextAnchor.MiddleLeft;
		else if (IsStyle(buttons, Style.AlignRight))
			message.alignment = TextAnchor.MiddleRight;
		else
			message.alignment = TextAnchor.MiddleCenter;

		// Set button instructions
		bool forceGamepadButtons = IsStyle(buttons, Style.ForceGamepadButtons);
		// Every instance needs a GamepadButton component on each button; these fields are filled
		// in Start.
		m_okGamepadButton.forceGamepad = forceGamepadButtons;
		m_yesGamepadButton.forceGamepad = forceGamepadButtons;
		m_noGamepadButton.forceGamepad = forceGamepadButtons;
		m_customGamepadButton1.forceGamepad = forceGamepadButtons;
		m_customGamepadButton2.forceGamepad = forceGamepadButtons;
		m_customGamepadButton3.forceGamepad = forceGamepadButtons;

		// Play sound
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_MESSAGE_BOX_OPEN);
	}

	// Sets only buttons visible using configuration
	protected void SetButtonsVisible(bool visible, Style buttons)
	{
		okButton.gameObject.SetActive(visible && IsStyle(buttons, Style.Ok));
		yesButton.gameObject.SetActive(visible && IsStyle(buttons, Style.YesNo));
		noButton.gameObject.SetActive(visible && (IsStyle(buttons, Style.YesNo) || IsStyle(buttons, Style.No)));
		customButton1.gameObject.SetActive(visible && (IsStyle(buttons, Style.Custom1Button) || IsStyle(buttons, Style.Custom2Buttons) || IsStyle(buttons, Style.Custom3Buttons)));
		customButton2.gameObject.SetActive(visible && (IsStyle(buttons, Style.Custom2Buttons) || IsStyle(buttons, Style.Custom3Buttons)));
		customButton3.gameObject.SetActive(visible && IsStyle(buttons, Style.Custom3Buttons));
	}

	// Ugly helper function to get and change "main_text" of a button
	protected void SetButtonText(Button btn, int textID)
	{
		Text[] texts = btn.GetComponentsInChildren<Text>();
		string tx = GFLanguageManager.GetTextValue(textID);
		foreach (Text txt in texts)
		{
			if (txt.name == "main_text")
			{
				txt.text = tx;
			}
		}
	}

	/// <summary>
	/// Each call takes one element from the pool; DisableImages gives them all back when the box
	/// closes.
	/// </summary>
	protected void SetImage(string character)
	{
		// Enable images parent
		if (!m_imagePool.Parent.gameObject.activeSelf)
			m_imagePool.Parent.gameObject.SetActive(true);

		// Get next image element from the pool
		MessageBoxImageElement newElement = m_imagePool.Get(true);
		newElement.Assign(character, null);
	}

	protected void DisableImages()
	{
		// Disable all items
		m_imagePool.DisableAll();

		// Disable images parent
		if (m_imagePool.Parent.gameObject.activeSelf)
			m_imagePool.Parent.gameObject.SetActive(false);
	}

	protected void ApplyConfig(DialogConfig config)
	{
		// Clear buttons
		m_buttonsDisplayTime = 0;
		SetButtonText(okButton, 10);
		SetButtonText(yesButton, 1246);
		SetButtonText(noButton, 1247);

		// Config not used
		if (config == null)
			return;

		// Set texts
		if (config.okButtonTextID > 0)
			SetButtonText(okButton, config.okButtonTextID);
		if (config.yesButtonTextID > 0)
			SetButtonText(yesButton, config.yesButtonTextID);
		if (config.noButtonTextID > 0)
			SetButtonText(noButton, config.noButtonTextID);
		if (config.customButton1TextID > 0)
			SetButtonText(customButton1, config.customButton1TextID);
		if (config.customButton2TextID > 0)
			SetButtonText(customButton2, config.customButton2TextID);
		if (config.customButton3TextID > 0)
			SetButtonText(customButton3, config.customButton3TextID);

		if (config.chars != null && config.chars.Count > 0)
		{
			for (int idx = 0; idx < config.chars.Count; ++idx)
			{
				SetImage(config.chars[idx]);
			}
		}

		// Buttons will be displayed after a while if desired
		m_buttonsDisplayTime = Time.realtimeSinceStartup + config.buttonsDelay;
		if (config.buttonsDelay > 0.001f)
			SetButtonsVisible(false, m_style);
	}

	// Checks if including style configuration
	protected bool IsStyle(Style src, Style check)
	{
		return UnityUtils.Unmask((int)src, (int)check);
	}

	// Creates a audio source
	protected AudioSource CreateAudioSource(AudioClip clip)
	{
		if (clip == null)
			return null;
		
		AudioSource source = gameObject.AddComponent<AudioSource>();

		source.clip = clip;
		source.volume = 1.0f;
		source.loop = false;
		source.playOnAwake = false;
		source.Stop();

		return source;
	}

	// Updates a count down
	protected void UpdateCountDown()
	{
		// Uses capped unscaled time, so the countdown keeps running while the game is paused.
		timeOut -= Utils.unscaledDeltaTimeCap;

		timeOutText.enabled = true;
		// Floor shows whole seconds, so 2.7 seconds left displays 2.
		timeOutText.text = Mathf.Floor(timeOut).ToString();
		
		if (timeOut <= 0.0f)
		{
			// The action is read before HideImpl, because Close clears timeOutAction.
			Action action = timeOutAction;
			HideImpl();

			if (action != null)
			{
				timeOutAction = null;
				action();
			}
		}
	}

	protected void UpdatePercentageProgress()
	{
		if (progressFunction == null)
			return; // Only update percentage when percentage function is defined

		// Call user percentage progress in stead of auto-update, this prevents the message box from not showing anything when no progress is reported
		float progress = 0;
		bool haveProgress = progressFunction(out progress);

		timeOutText.enabled = haveProgress;
		// Ceil rounds up, so a progress of 0.421 shows 43%; the percentage text is hidden whenever
		// the function returns false.
		timeOutText.text = ((int)Mathf.Ceil(progress * 100)).ToString() + "%";
		if (IsStyle(m_style, Style.ShowProgressBar))
			UpdatePercentageProgressBar(progress);
	}

	// Updates the percentage fill bar
	protected void UpdatePercentageProgressBar(float progressBarFill)
	{
		// Disable progress icon
		progressIcon.gameObject.SetActive(false);
		progressIcon.enabled = false;

		// Update percentage fill bar
		progressBar.enabled = true;
		progressBar.gameObject.SetActive(true);

		// The fill image is expected to be the first child of progressBar.
		Image progressFill = progressBar.transform.GetChild(0).GetComponent<Image>();
		progressFill.fillAmount = progressBarFill;
	}

	// Updates an infinitely progressing icon
	protected void UpdateInfiniteProgress()
	{
		// Disable progress bar
		progressBar.gameObject.SetActive(false);

		// Make progress icon visible
		progressIcon.gameObject.SetActive(true);
		progressIcon.enabled = true;

		// Fade in-out
		progressIcon.canvasRenderer.SetAlpha((Mathf.Sin(timeVisible * Mathf.PI * 1.5f - Mathf.PI / 2) + 1) / 2);
	}

	// Sets time scale to 0
	protected void UpdatePauseGame()
	{
		PauseGame();
	}

	protected void PauseGame()
	{
		Game.timeScale = 0f;
	}

	// Make sure that at least one button gets selected
	protected void EnsureButtonsSelected()
	{
		if (EventSystem.current == null)
			return;

		GameObject selected = EventSystem.current.currentSelectedGameObject;

		// OK takes priority. With Yes/No shown, either button may keep focus; otherwise focus is
		// moved to Yes.
		if (okButton.gameObject.activeSelf && selected != okButton.gameObject)
			EventSystem.current.SetSelectedGameObject(okButton.gameObject);
		else if (yesButton.gameObject.activeSelf || noButton.gameObject.activeSelf)
		{
			if (selected != yesButton.gameObject && selected != noButton.gameObject)
				EventSystem.current.SetSelectedGameObject(yesButton.gameObject);
		}
	}

	// Forces rebuild of layouts when needed
	private void RefreshLayouts()
	{
		foreach (RectTransform rt in layoutsToRefresh)
		{
			if (rt && rt.gameObject.activeInHierarchy)
				LayoutRebuilder.ForceRebuildLayoutImmediate(rt);
		}
	}

	private void DeviceChanged(VInput.InputDevice newDevice)
	{
		RefreshLayouts();
	}

	// Determines whether the object is visible or invisible; a box shown with the Invisible style
	// counts as visible until it is closed, though its background stays hidden
	protected bool IsVisible()
	{
		if (background)
			return m_isShown;
		return false;
	}

	// Event fired when ok button is pressed
	protected void OnOK()
	{
		// Input not active
		if (!m_canvas.isActiveAndEnabled)
			return;
		// Only the top level box responds to buttons, so clicks on a covered box are ignored.
		if (this != m_topLevelMessageBox)
			return;
		Close(ResultButton.Ok);

		VInput.ResetInput();
	}

	// Event fired when yes button is pressed
	protected void OnYes()
	{
		// Input not active
		if (!m_canvas.isActiveAndEnabled)
			return;
		if (this != m_topLevelMessageBox)
			return;
		Close(ResultButton.Yes);

		VInput.ResetInput();
	}

	// Event fired when no button is pressed
	protected void OnNo()
	{
		// Input not active
		if (!m_canvas.isActiveAndEnabled)
			return;
		if (this!= m_topLevelMessageBox)
			return;
		Close(ResultButton.No);

		VInput.ResetInput();
	}

	// Event fired when custom button #1 is pressed
	protected void OnCustomButton1()
	{
		// Input not active
		if (!m_canvas.isActiveAndEnabled)
			return;
		if (this != m_topLevelMessageBox)
			return;
		Close(ResultButton.CustomButton1);

		VInput.ResetInput();
	}

	// Event fired when custom button #2 is pressed
	protected void OnCustomButton2()
	{
		// Input not active
		if (!m_canvas.isActiveAndEnabled)
			return;
		if (this != m_topLevelMessageBox)
			return;
		Close(ResultButton.CustomButton2);

		VInput.ResetInput();
	}

	// Event fired when custom button #3 is pressed
	protected void OnCustomButton3()
	{
		// Input not active
		if (!m_canvas.isActiveAndEnabled)
			return;
		if (this != m_topLevelMessageBox)
			return;
		Close(ResultButton.CustomButton3);

		VInput.ResetInput();
	}
}
