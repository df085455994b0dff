/*
 * Shows a modal tutorial popup that pauses the game until the player presses the confirm input for
 * that tutorial. Awake registers the static instance and builds a name-to-sprite icon table for
 * the current gamepad type, and Start hides the popup. Show resolves text ids and calls ShowImpl,
 * which stores every argument so ChangeDevice can rebuild the popup for a new device. ShowImpl
 * then pauses, sets the prompt, image, placeholder-replaced text and layout. Each frame ProccesKey
 * watches the confirm input; on confirm it runs the action, then the reflected command, then Hide.
 * Hide unpauses unless the game was already paused and fires a one-shot close callback.
 */
using System.Reflection;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.UI.Extensions;

public class TutorialMessage : MonoBehaviour
{
    public enum KeyTutorial
    {
        Default,
        Tergeting,
        SwitchCharacter
    }

	public delegate void OnTutorialCloseDelegate();
	/// <summary>
	/// One-shot callback. Hide calls and then clears it, and OnDestroy clears it. ForceHide leaves
	/// it in place without calling it.
	/// </summary>
	public static OnTutorialCloseDelegate tutorialCloseDelegate = null;
	
	public delegate void UpdateDelegate(TutorialMessage src);

	/// <summary>
	/// Called every frame before key handling, including in preview mode.
	/// </summary>
	public UpdateDelegate onUpdateDelegate;

    public TextPic message;
    public Text caption;
    public Text gamepadButtonText;
    public Image imgSprite;
    public Image buttonSprite;
    public Image background;
    public Text buttonText;
    public Sprite[] tutorialSprite;
    public Sprite[] xboxSprite;
    public Sprite[] ps4Sprite;
    public Sprite[] switchSprite;
    public RectTransform dialog;
    public GameObject closeButton;
    public RectTransform line;
    /// <summary>
    /// oldText is a placeholder in the message. newText replaces it on a gamepad or when pcText is
    /// empty; otherwise pcText, colored white, replaces it.
    /// </summary>
    [System.Serializable]
    public struct replaceTutorial
    {
        public string oldText;
        public string newText;
        public string pcText;
    }
    public replaceTutorial[] replaceText;

    //Singletone fields:
    static TutorialMessage m_instances;

    /// <summary>
    /// Recomputed in every ShowImpl. It picks the prompt style and which message text is shown.
    /// </summary>
    bool m_gamepadConnected = false;

    /// <summary>
    /// The gamepad icon set chosen in Awake, keyed by sprite name.
    /// </summary>
    protected Sprite[] iconSprites;

    /// <summary>
    /// The confirm key, action, command, preview and map flags below are kept so ChangeDevice can
    /// replay the same popup.
    /// </summary>
    private KeyTutorial m_confirmKey = KeyTutorial.Default;
    private UnityEngine.Events.UnityAction m_comfirmAction;
    private bool m_previewMode = false;
	private bool m_mapTutorial = false;

    private string m_command = string.Empty;

    /// <summary>
    /// True when the game was already paused before the popup opened, so Hide must leave the pause
    /// on.
    /// </summary>
    bool _wasPaused = false;
    float m_prevTimeScale = 1f;

    /// <summary>
    /// Last resolved strings and image name passed to ShowImpl; ChangeDevice reuses them.
    /// </summary>
    string m_captionDefault = string.Empty;
    string m_messageGamepadDefault = string.Empty;
    string m_messageKeyboardDefault = string.Empty;
    string m_imgNameDefault = string.Empty;
    string m_buttonTextDefault = string.Empty;

    /// <summary>
    /// Each Awake overwrites the static instance, so the last TutorialMessage to wake is the one
    /// Show uses.
    /// </summary>
    void Awake()
    {
        VInput.onInputDeviceChanged += this.ChangeDevice;
        m_instances = this;
        // Nineteen slots, one per name the switch below recognizes. Sprites with other names are
        // skipped, and index counts only the matched ones.
        message.inspectorIconList = new TextPic.IconName[19];
        if (iconSprites == null)
        {
            switch (Game.CurrentGamepadType)
            {
                case VInput.GamepadType.XBox:
                    iconSprites = xboxSprite;
                    break;
                case VInput.GamepadType.PS4:
                    iconSprites = ps4Sprite;
                    break;
                case VInput.GamepadType.Switch:
                    // The Switch set falls back to the Xbox set when switchSprite is null.
                    iconSprites = switchSprite == null ? xboxSprite : switchSprite;
                    break;
            }
            int index = 0;
            TextPic.IconName icon;
            icon = new TextPic.IconName();
            foreach (Sprite sprite in iconSprites)
            {
                switch (sprite.name)
                {
                    case "A":
                        {
                            icon.name = "A";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "B":
                        {
                            icon.name = "B";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "X":
                        {
                            icon.name = "X";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "Y":
                        {
                            icon.name = "Y";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "LB":
                        {
                            icon.name = "LB";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "RB":
                        {
                            icon.name = "RB";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "LT":
                        {
                            icon.name = "LT";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "RT":
                        {
                            icon.name = "RT";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "up":
                        {
                            icon.name = "up";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "LS":
                        {
                            icon.name = "LS";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "RS":
                        {
                            icon.name = "RS";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "plus":
                        {
                            icon.name = "plus";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "left":
                        {
                            icon.name = "left";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "right":
                        {
                            icon.name = "right";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "RS_push":
                        {
                            icon.name = "RS_push";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "inventory":
                        {
                            icon.name = "inventory";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "x_tutorial":
                        {
                            // Stored as "x_off", not "x_tutorial", so lookups and text must use
                            // the stored name. The same goes for "plus_off" below.
                            icon.name = "x_off";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "plus_tutorial":
                        {
                            icon.name = "plus_off";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                    case "right_stick":
                        {
                            icon.name = "right_stick";
                            icon.sprite = sprite;
                            message.inspectorIconList[index] = icon;
                            index++;
                        }
                        break;
                }
            }
        }
    }
    /// <summary>
    /// Hidden at start. Awake has already set the instance, so Show can open it later.
    /// </summary>
    void Start()
    {
        gameObject.SetActive(false);
    }
    void Update()
    {
        if (onUpdateDelegate != null)
            onUpdateDelegate(this);

		ProccesKey();
    }

    /// <summary>
    /// Drops the device subscription and any pending close callback along with the object.
    /// </summary>
    void OnDestroy()
    {
        VInput.onInputDeviceChanged -= this.ChangeDevice;

        TutorialMessage.tutorialCloseDelegate = null;
    }

    /// <summary>
    /// Returns null when no popup instance exists. Otherwise it resolves the four text ids and
    /// returns the instance shown by ShowImpl.
    /// </summary>
    public static TutorialMessage Show(int captionTextID, int messageTextID_gamepad, int messageTextId_keyboard, string imageName, int buttonTextID, KeyTutorial keyType, UnityEngine.Events.UnityAction buttonAction = null, string command = "", bool previewMode = false, bool mapTutorial = false)
    {
        if (m_instances == null)
    	    return null;

        return m_instances.ShowImpl(GFLanguageManager.GetText(captionTextID), GFLanguageManager.GetText(messageTextID_gamepad), GFLanguageManager.GetText(messageTextId_keyboard), imageName, GFLanguageManager.GetText(buttonTextID), keyType, buttonAction, command, previewMode, mapTutorial);
    }
    /// <summary>
    /// Rebuilds an open popup for the new device. The stored command is passed on, so after a device
    /// change confirming still runs the method named by the command.
    /// </summary>
    public void ChangeDevice(VInput.InputDevice newDevice)
    {
        // Rebuilds only while visible. Because the popup is already active, ShowImpl does not
        // change _wasPaused.
        if(gameObject.activeSelf)
        {
            this.ShowImpl(m_captionDefault, m_messageGamepadDefault, m_messageKeyboardDefault, m_imgNameDefault, m_buttonTextDefault, m_confirmKey, m_comfirmAction, m_command, m_previewMode, m_mapTutorial);
        }
    }
    /// <summary>
    /// True only for a visible popup opened in preview mode.
    /// </summary>
    public static bool visiblePreviewMod
    {
        get
        {
            return m_instances != null && m_instances.IsVisible() && m_instances.IsPreviewMode();
        }
    }
    public static bool visible
    {
        get
        {
            return m_instances != null && m_instances.IsVisible();
        }
    }
	
	/// <summary>
	/// True while a visible popup waits for the character-switch input, so callers can let that
	/// input through.
	/// </summary>
	public static bool isAllowedSwitchCharacter
	{
		get
		{
			return m_instances != null && m_instances.IsAllowedSwitchInput() && m_instances.IsVisible();
		}
	}
	
    /// <summary>
    /// Hides without unpausing, without running the confirm action and without calling the close
    /// callback. Preview mode is not reset.
    /// </summary>
    public static void ForceHide()
    {
        if (m_instances != null)
        {
            m_instances.gameObject.SetActive(false);
            m_instances._wasPaused = false;
        }
    }

    /// <summary>
    /// Unpauses only if this popup caused the pause. The callback is cleared after the call, so a
    /// delegate assigned during the call is also cleared.
    /// </summary>
    public void Hide()
    {
        if (!_wasPaused)
            Game.SetPausedSafe(false, true);
        _wasPaused = false;
        m_previewMode = false;

        gameObject.SetActive(false);
        

        // If we have callback - call it here.
        if (tutorialCloseDelegate != null)
        {
            tutorialCloseDelegate();
            tutorialCloseDelegate = null;
        }
    }

    /// <summary>
    /// Stores all inputs first so a device change can replay this exact popup.
    /// </summary>
    private TutorialMessage ShowImpl(string caption, string p_gamepad, string p_keyboard, string imgName, string buttonText, KeyTutorial comfirmKey, UnityEngine.Events.UnityAction buttonAction = null, string command = "", bool previewMode = false, bool mapTutorial = false)
    {
        closeButton.SetActive(false);

        m_captionDefault = caption;
        m_messageGamepadDefault = p_gamepad;
        m_messageKeyboardDefault = p_keyboard;
        m_imgNameDefault = imgName;
        m_buttonTextDefault = buttonText;
        
        // Only checked when opening from hidden. Example: a menu has paused the game, so
        // _wasPaused becomes true and closing the tutorial leaves the game paused.
        if (Game.Instance && Game.Instance.paused && !gameObject.activeSelf)
            _wasPaused = true;

        Game.SetPausedSafe(true, true);

        m_gamepadConnected = VInput.lastActiveDevice == VInput.InputDevice.Gamepad;
        
        m_confirmKey = comfirmKey;
        m_comfirmAction = buttonAction;
        m_command = command;
        m_previewMode = previewMode;
        m_mapTutorial = mapTutorial;
        // Gamepad prompts show an icon from the Awake table: X for Default, RB for
        // SwitchCharacter, right_stick for Tergeting. The icon is null if that name is missing.
        if (m_gamepadConnected)
        {
            this.buttonText.text = buttonText;
            buttonSprite.enabled = true;
            switch (m_confirmKey)
            {
                case KeyTutorial.Default:
                    {
                        buttonSprite.sprite = ReplaceTutorialButton("X");
                    }
                    break;
                case KeyTutorial.SwitchCharacter:
                    {
                        buttonSprite.sprite = ReplaceTutorialButton("RB");
                    }
                    break;
                case KeyTutorial.Tergeting:
                    {
                        buttonSprite.sprite = ReplaceTutorialButton("right_stick");
                    }
                    break;
            }
        }
        else
        {
            // Keyboard prompts have no icon. Default shows the close button and fills localized
            // format 200421 with the Submit key in quotes, colored white. SwitchCharacter puts the
            // SwitchToActor2 key before the button text. Tergeting uses the Default text without
            // the close button.
            this.buttonText.text = buttonText;
            buttonSprite.enabled = false;
            switch(m_confirmKey)
            {
                case KeyTutorial.Default:
                    {
                        closeButton.SetActive(true);
                        this.buttonText.text = string.Format(GFLanguageManager.GetText(200421), Utils.Color("'" + KeyboardControlIcon.GetKeyText(VInput.Submit, false) + "'", Color.white));
                    }
                    break;
                case KeyTutorial.SwitchCharacter:
                    {
                        this.buttonText.text = Utils.Color("'" + KeyboardControlIcon.GetKeyText(VInput.SwitchToActor2, false) + "'", Color.white) + " " + buttonText;
                    }
                    break;
                case KeyTutorial.Tergeting:
                    {

                        this.buttonText.text = string.Format(GFLanguageManager.GetText(200421), Utils.Color("'" + KeyboardControlIcon.GetKeyText(VInput.Submit, false) + "'", Color.white));
                    }
                    break;
            }
        }
        // Null when no tutorialSprite has this exact name.
        imgSprite.sprite = ReplaceSprite(imgName);
        // An empty caption hides the caption component instead of showing a blank line.
        if (caption.Length > 0)
        {
            this.caption.enabled = true;
            this.caption.text = caption;
        }
        else
        {
            this.caption.enabled = false;
            this.caption.text = string.Empty;
        }
        // Message text follows the same device choice as the prompt, after placeholder
        // replacement.
        if (m_gamepadConnected)
        {
            message.text = ReplaceText(p_gamepad);
        }
        else
        {
            message.text = ReplaceText(p_keyboard);
        }

        // Activated before the layout is set, so the active check in the next call to ShowImpl
        // sees it as open.
        gameObject.SetActive(true);
        if (background)
            background.enabled = !m_previewMode;

        if (gamepadButtonText)
            gamepadButtonText.gameObject.SetActive(!m_previewMode);

        // Preview mode anchors the dialog at the left middle with its pivot on the right. When
        // Camera.current exists, it uses x 1320 at scale 0.85 for an exact 1.25 aspect, else x
        // 1430 at scale 1. The normal layout anchors at the right middle, at x -47.25. "kor" and
        // "jpn" get fixed sizes and line offsets; other languages keep whatever size was set last.
        if (dialog)
        {
            if (m_previewMode)
            {
                m_instances.closeButton.SetActive(false);
                m_instances.dialog.anchorMin = new Vector2(0f, 0.5f);
                m_instances.dialog.anchorMax = new Vector2(0f, 0.5f);
                m_instances.dialog.pivot = new Vector2(1f, 0.5f);
                if(Camera.current)
                {
                    if (Camera.current.aspect == 1.25f)
                    {
                        m_instances.dialog.localScale = new Vector3(0.85f, 0.85f, 1f);
                        m_instances.dialog.anchoredPosition = new Vector3(1320f, 0f, 0f);
                    }
                    else
                    {
                        m_instances.dialog.localScale = new Vector3(1f, 1f, 1f);
                        m_instances.dialog.anchoredPosition = new Vector3(1430f, 0f, 0f);
                    }
                    if (GFLanguageManager.language == "kor")
                    {
                        m_instances.dialog.sizeDelta = new Vector2(721f, 940f);
                        if (m_instances.line)
                            m_instances.line.anchoredPosition = new Vector2(0f, 54f);
                    }
                    if (GFLanguageManager.language == "jpn")
                    {
                        m_instances.dialog.sizeDelta = new Vector2(721f, 930f);
                        if (m_instances.line)
                            m_instances.line.anchoredPosition = new Vector2(0f, 50f);
                    }
                }
            }
            else
            {
                m_instances.dialog.anchoredPosition = new Vector3(-47.25f, 0f, 0f);
                m_instances.dialog.anchorMin = new Vector2(1f, 0.5f);
                m_instances.dialog.anchorMax = new Vector2(1f, 0.5f);
                m_instances.dialog.pivot = new Vector2(1f, 0.5f);
                m_instances.dialog.localScale = Vector3.one;

                if (GFLanguageManager.language == "kor")
                {
                    m_instances.dialog.sizeDelta = new Vector2(721f, 940f);
                    if (m_instances.line)
                        m_instances.line.anchoredPosition = new Vector2(0f, 54f);
                }
                if (GFLanguageManager.language == "jpn")
                {
                    m_instances.dialog.sizeDelta = new Vector2(721f, 981f);
                    m_instances.dialog.anchoredPosition = new Vector3(-47.25f, 25f, 0f);
                    if (m_instances.line)
                        m_instances.line.anchoredPosition = new Vector2(0f, 72f);
                }
            }
        }

        return this;
    }
    /// <summary>
    /// Linear search for the first exact name match in tutorialSprite, or null if none.
    /// </summary>
    Sprite ReplaceSprite(string p)
    {
        Sprite sprite = null;
        for (int x = 0; x < tutorialSprite.Length; x++)
        {
            if (p.Equals(tutorialSprite[x].name))
            {
                sprite = tutorialSprite[x];
                break;
            }
        }
        return sprite;
    }
    /// <summary>
    /// Looks up a button icon by stored name in the table built by Awake. Returns null when the
    /// name is absent.
    /// </summary>
    Sprite ReplaceTutorialButton(string p)
    {
        if (message.inspectorIconList != null && message.inspectorIconList.Length > 0)
        {
            for (int x = 0; x < message.inspectorIconList.Length; x++)
            {
                if(message.inspectorIconList[x].name == p)
                {
                    return message.inspectorIconList[x].sprite;
                }
            }
        }
        return null;
    }
    /// <summary>
    /// Entries apply in array order, each to the result of the previous ones. Example: with "Press
    /// {k}", oldText "{k}", newText "A" and pcText "Space", a gamepad shows "Press A". Keyboard
    /// shows "Press " plus "Space" colored white, and the whole string then goes through
    /// ConvertTaggedText.
    /// </summary>
    string ReplaceText(string p)
    {
        string replText = p;
        for (int x = 0; x < replaceText.Length; x++)
        {
            if (replText.Contains(replaceText[x].oldText))
            {
                if(VInput.lastActiveDevice == VInput.InputDevice.Gamepad || string.IsNullOrEmpty(replaceText[x].pcText))
                {
                    replText = replText.Replace(replaceText[x].oldText, replaceText[x].newText);
                }
                else
                {
                    replText = replText.Replace(replaceText[x].oldText, Utils.Color(replaceText[x].pcText, Color.white));
                    replText = KeyboardControlIcon.ConvertTaggedText(replText);
                }
            }
        }
        return replText;
    }
	
	/// <summary>
	/// Preview popups ignore keys. On a gamepad Default waits for Button3, SwitchCharacter for
	/// either switch direction, and Tergeting for EnableGamepadTargeting. Otherwise Default takes
	/// Submit or Cancel, SwitchCharacter takes SwitchToActor2, and Tergeting takes only Submit.
	/// Each confirm runs the action, then the command, then Hide, in that order.
	/// </summary>
	protected void ProccesKey()
	{
        if (m_previewMode)
            return;
		if(VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
        {
            switch (m_confirmKey)
            {
                case KeyTutorial.Default:
                    {
                        if (VInput.Button3.WasPressed)
                        {
                            if (m_comfirmAction != null)
                            {
                                m_comfirmAction();
                            }
                            if (m_command != string.Empty)
                            {
                                InvokeStringMethod(m_command);
                            }
                            Hide();
                        }
                    }
                    break;
                case KeyTutorial.SwitchCharacter:
                    {
                        if (VInput.SwitchRight.WasPressed || VInput.SwitchLeft.WasPressed)
                        {
                            if (m_comfirmAction != null)
                            {
                                m_comfirmAction();
                            }
                            if (m_command != string.Empty)
                            {
                                InvokeStringMethod(m_command);
                            }
                            Hide();
                        }
                    }
                    break;
                case KeyTutorial.Tergeting:
                    {
                        if (VInput.EnableGamepadTargeting.WasPressed)
                        {
                            if (m_comfirmAction != null)
                            {
                                m_comfirmAction();
                            }
                            if (m_command != string.Empty)
                            {
                                InvokeStringMethod(m_command);
                            }
                            Hide();
                        }
                    }
                    break;
            }
        }
        else
        {
            switch (m_confirmKey)
            {
                case KeyTutorial.Default:
                    {
                        if (VInput.Submit.WasPressed || VInput.Cancel.WasPressed)
                        {
                            if (m_comfirmAction != null)
                            {
                                m_comfirmAction();
                            }
                            if (m_command != string.Empty)
                            {
                                InvokeStringMethod(m_command);
                            }
                            Hide();
                        }
                    }
                    break;
                case KeyTutorial.SwitchCharacter:
                    {
                        if (VInput.SwitchToActor2.WasPressed)
                        {
                            if (m_comfirmAction != null)
                            {
                                m_comfirmAction();
                            }

                            if (m_command != string.Empty)
                            {
                                InvokeStringMethod(m_command);
                            }
                            Hide();
						}
					}
                    break;
                case KeyTutorial.Tergeting:
					{
						if(VInput.Submit.WasPressed)
						{
						    if (m_comfirmAction != null)
						    {
						        m_comfirmAction();
						    }
						    if (m_command != string.Empty)
						    {
						        InvokeStringMethod(m_command);
						    }
						    Hide();
						}
					}
					break;
            }
        }
 	}

    /// <summary>
    /// Same sequence as a key confirm: action, command, then Hide.
    /// </summary>
    public void CloseKb()
    {
        if (m_comfirmAction != null)
        {
            m_comfirmAction();
        }
        if (m_command != string.Empty)
        {
            InvokeStringMethod(m_command);
        }
        Hide();
    }

    /// <summary>
    /// Splits on '.' and uses only the first two parts as class and method names, so "A.B.C" calls
    /// method B on class A. The class is resolved with Type.GetType, and a public static method
    /// with no parameters is invoked with no target. A missing method is skipped.
    /// </summary>
    void InvokeStringMethod(string command)
    {
        if (command == string.Empty)
            return;

        string[] info = command.Split(new[] { '.' });
        string className = info[0];
        string methodName = info[1];

        if (className != string.Empty && methodName != string.Empty)
        {
            System.Type type = System.Type.GetType(className);
            MethodInfo method = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public);

            if (method != null)
                method.Invoke(null, null);
        }
    }

    protected bool IsVisible()
    {
        return gameObject.activeSelf;
    }
	
	/// <summary>
	/// Only the SwitchCharacter confirm key counts as allowing switch input.
	/// </summary>
	protected bool IsAllowedSwitchInput()
	{
		return m_confirmKey == KeyTutorial.SwitchCharacter;
	}

    protected bool IsPreviewMode()
    {
        return m_previewMode;
    }
}
