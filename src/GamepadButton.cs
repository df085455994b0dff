/*
 * Shows which gamepad button or keyboard/mouse input triggers a UI Button, and clicks that Button
 * when its mapped gamepad input is pressed. Icon sprites for the current gamepad family are loaded
 * from Resources and stored in static fields shared by every instance: AssignIcons fills them by
 * sprite name and GetButtonIcon reads them back by ButtonType. Awake subscribes ChangeDevice to
 * VInput.onInputDeviceChanged and OnDestroy removes it; Start loads icons, draws the graphics and
 * applies the current device. Each frame Update calls UpdateStyle, which switches between Gamepad
 * and Mouse style through SetStyle, and then polls gamepad input when no message box blocks it.
 * SetStyle shows or hides the glyph and keyboard hint, sizes any grid cell and tells the parent
 * MessageBox to refresh.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// RequireComponent makes Unity add a Button alongside this component, so the
/// GetComponent&lt;Button&gt; in Awake has one to find.
/// </summary>
[RequireComponent(typeof(Button))]
public class GamepadButton : MonoBehaviour
{

    /// <summary>
    /// Each member gets a sprite only through GetButtonIcon and reacts to presses only through
    /// UpdateInput, so a new member needs a case in those switches. When no sprite is found,
    /// UpdateButtonGraphisc falls back to the member's name as the label, so renaming a member
    /// changes the visible text.
    /// </summary>
    public enum ButtonType
    {
        X, Y, A, B,
        LB, RB,
        LT, RT,
        UP,
        LS, RS,
        LSr, RSr,
        None, LSp, RSp,
        DOWN, LEFT, RIGHT, LSleft, LSright, LSup, LSdown, RSleft, RSright, RSup, RSdown

    }

    /// <summary>
    /// Gamepad style shows the controller glyph and makes the Button non-interactable; Mouse style
    /// makes it clickable and shows the keyboard or mouse hint.
    /// </summary>
    public enum Style
    {
        Gamepad,
        Mouse
    }

    /// <summary>
    /// These are Resources-relative paths; LoadAll returns every sprite stored under the path, and
    /// AssignIcons picks among them by sprite name.
    /// </summary>
    private const string XboxIconsPath = "gui/gamepad_icons/xbox_button_new";
    private const string Ps4IconsPath = "gui/gamepad_icons/ps4_button";
    private const string SwitchIconsPath = "gui/gamepad_icons/switch_button";
    /// <summary>
    /// When set, ChangeDevice returns at once, so device events neither reload icons nor change
    /// style; UpdateStyle in Update still calls SetStyle.
    /// </summary>
    [HideInInspector]
    public bool forceDisabled;

    public ButtonType type;
    /// <summary>
    /// UpdateKeyboardParts checks keyType before mouseType, and SetKeyboardButton and
    /// SetMouseButton each clear the other, so only one hint is shown.
    /// </summary>
    public InControl.Key keyType;
    public InControl.Mouse mouseType;
    public Image buttonIcon;
    public Text mainText;
    public Text buttonText;
    public Image rotationIcon;
    /// <summary>
    /// A gamepadOnly button is never interactable, hides its keyboard icon, disables its own Image
    /// in UpdateButtonGraphisc, and has its input polled in Update whatever the style.
    /// </summary>
    public bool gamepadOnly = false;
    /// <summary>
    /// SetStyle turns any requested style into Gamepad, so the glyph stays visible and the button
    /// stays non-interactable even while mouse input is active.
    /// </summary>
    public bool visibleAllTime = false;
    /// <summary>
    /// Only changes the look: when GuiResources exists, buttonIcon gets the grayscale material.
    /// UpdateInput does not read this flag.
    /// </summary>
    public bool locked = false;
    public Image background;
    public Image keyboardIcon;
    public Text keyboardText;

    protected Button m_button;
    protected Style m_style;

    /// <summary>
    /// Stays null until Start or RefreshIcons loads a set; SetStyle enables buttonText only while
    /// it is null, so a gamepad type with no case in the load switch keeps the text label.
    /// </summary>
    protected Sprite[] iconSprites;
    /// <summary>
    /// Static, so every instance reads the set loaded last. AssignIcons only overwrites fields
    /// whose sprite name it finds, so a name absent from a newly loaded set keeps the sprite from
    /// the earlier set.
    /// </summary>
    protected static Sprite iconY = null;
    protected static Sprite iconA = null;
    protected static Sprite iconB = null;
    protected static Sprite iconX = null;
    protected static Sprite iconLB = null;
    protected static Sprite iconRB = null;
    protected static Sprite iconLT = null;
    protected static Sprite iconRT = null;
    protected static Sprite iconUp = null;
    protected static Sprite iconDown = null;
    protected static Sprite iconRight = null;
    protected static Sprite iconLeft = null;
    protected static Sprite iconLS = null;
    protected static Sprite iconRS = null;
    protected static Sprite iconRotation1 = null;
    protected static Sprite iconRotation2 = null;
    protected static Sprite iconRSpress = null;
    protected static Sprite iconLSpress = null;
    /// <summary>
    /// Found in Start. When present, Update polls input even while MessageBox.visible is set, and
    /// SetStyle asks it to refresh after a style change.
    /// </summary>
    protected MessageBox _parentMessageBox;
    /// <summary>
    /// Compared with Game.CurrentGamepadType in ChangeDevice to reload icons only when the gamepad
    /// family changes.
    /// </summary>
    protected VInput.GamepadType _previousGamepadType;

    /// <summary>
    /// UpdateStyle treats a gamepad as active while this is set, except when the last device is
    /// None, where only VInput.gamepadConnected counts.
    /// </summary>
    public bool forceGamepad { get; set; }

    public Button button { get { return m_button; } }

    private void Awake()
    {
        m_button = GetComponent<Button>();
        // Paired with the removal in OnDestroy; without it the static event would keep calling
        // into a destroyed component.
        VInput.onInputDeviceChanged += ChangeDevice;
    }

    private void Start()
    {
        _parentMessageBox = GetComponentInParent<MessageBox>();
        // Loads the sprite set for the current gamepad family; XBox, PS4 and Switch each read
        // their own path, and any other type leaves iconSprites null.
        if (iconSprites == null)
        {
            iconSprites = null;
            switch (Game.CurrentGamepadType)
            {
                case VInput.GamepadType.XBox:
                    iconSprites = Resources.LoadAll<Sprite>(XboxIconsPath);
                    break;
                case VInput.GamepadType.PS4:
                    iconSprites = Resources.LoadAll<Sprite>(Ps4IconsPath);
                    break;
                case VInput.GamepadType.Switch:
                    iconSprites = Resources.LoadAll<Sprite>(SwitchIconsPath);
                    break;
            }
            AssignIcons(iconSprites);
        }
        // Graphics are drawn before the style is applied, and ChangeDevice then picks Gamepad or
        // Mouse style from the last active device.
        UpdateButtonGraphisc();
        ChangeDevice(VInput.lastActiveDevice);
    }

    private void OnEnable()
    {
        // Unity calls OnEnable before Start, so on the first enable the static sprites may still
        // be null and the label falls back to text until Start loads them. Passing false also
        // clears locked each time the object is enabled.
        SetGamepadButton(type, false);
    }

    private void Update()
    {
        UpdateStyle();
        // Buttons behind an open message box ignore gamepad presses; buttons inside the message
        // box keep working.
        if (!MessageBox.visible || _parentMessageBox != null)
        {
            // In Mouse style clicks come through the Button itself, so gamepad polling is skipped
            // unless the button is gamepadOnly.
            if (gamepadOnly || m_style == Style.Gamepad)
            {
                UpdateInput();
            }
        }
    }

    void OnDestroy()
    {
        VInput.onInputDeviceChanged -= ChangeDevice;
    }

    /// <summary>
    /// Any device other than Gamepad, None included, selects Mouse style here, while UpdateStyle
    /// decides None by VInput.gamepadConnected, so the next Update can switch the style again.
    /// </summary>
    public void ChangeDevice(VInput.InputDevice newDevice)
    {
        if (forceDisabled)
        {
            return;
        }
        // Reloaded before SetStyle because SetStyle reads iconSprites to decide whether buttonText
        // shows; for example, moving from an XBox pad to a PS4 pad swaps every glyph.
        if (_previousGamepadType != Game.CurrentGamepadType)
        {
            RefreshIcons();
        }
        if (newDevice == VInput.InputDevice.Gamepad)
        {
            SetStyle(Style.Gamepad);
        }
        else
        {
            SetStyle(Style.Mouse);
        }
        _previousGamepadType = Game.CurrentGamepadType;
    }
    /// <summary>
    /// Gamepad only button on enable toggle parents
    /// </summary>
    /// <param name="style"></param>
    protected void SetStyle(Style style)
    {
        // Style has only two values, so showMouse || showController below is true for either, and
        // those SetActive calls keep the object active.
        if (visibleAllTime)
        {
            style = Style.Gamepad;
        }

        bool showMouse = (style == Style.Mouse);
        bool showController = (style == Style.Gamepad);
        // A normal button is clickable with the pointer in Mouse style and shows its glyph instead
        // in Gamepad style.
        if (!gamepadOnly)
        {
            gameObject.SetActive(showMouse || showController);
            m_button.interactable = showMouse;
            buttonIcon.gameObject.SetActive(showController);
            if (keyboardIcon != null)
            {
                keyboardIcon.gameObject.SetActive(showMouse);
            }
            // When buttonIcon sits in its own container, that container is toggled too; when the
            // icon's parent is this object, toggling the parent would deactivate the button
            // itself.
            if (transform != buttonIcon.gameObject.transform.parent)
            {
                buttonIcon.gameObject.transform.parent.gameObject.SetActive(showController);
            }
            if (mainText)
            {
                mainText.gameObject.SetActive(showMouse || showController);
            }
        }
        else
        {
            // A gamepadOnly button is never clickable, never shows the keyboard icon, and shows
            // its main text only in Gamepad style.
            gameObject.SetActive(showMouse || showController);
            m_button.interactable = false;
            buttonIcon.gameObject.SetActive(showController);
            if (keyboardIcon != null)
            {
                keyboardIcon.gameObject.SetActive(false);
            }
            if (transform != buttonIcon.gameObject.transform.parent)
            {
                buttonIcon.gameObject.transform.parent.gameObject.SetActive(showController);
            }
            if (mainText)
            {
                mainText.gameObject.SetActive(showController);
            }
        }
        // This has to run before the grid sizing below, which reads the activeSelf state of the
        // keyboard icon and text that this call sets.
        UpdateKeyboardParts(style);
        // Cell width follows the style: Mouse with no hint objects gives the full rect width and
        // centred text; Mouse with an active hint gives 80 and left-aligned text; Gamepad gives
        // 40. Mouse with hint objects that are both inactive leaves the size as it was.
        GridLayoutGroup grid = GetComponent<GridLayoutGroup>();
        if (grid != null)
        {
            var size = grid.cellSize;
            if (style == Style.Mouse)
            {
                if (keyboardText == null && keyboardIcon == null)
                {
                    size.x = GetComponent<RectTransform>().rect.width;
                    if (mainText)
                    {
                        mainText.alignment = TextAnchor.MiddleCenter;
                    }
                }
                else if (keyboardIcon != null && keyboardIcon.gameObject.activeSelf)
                {
                    size.x = 80;
                    if (mainText)
                    {
                        mainText.alignment = TextAnchor.MiddleLeft;
                    }
                }
                else if (keyboardText != null && keyboardText.gameObject.activeSelf)
                {
                    size.x = 80;
                    if (mainText)
                    {
                        mainText.alignment = TextAnchor.MiddleLeft;
                    }
                }
            }
            else
            {
                size.x = 40;
                if (mainText)
                {
                    mainText.alignment = TextAnchor.MiddleLeft;
                }
            }
            grid.cellSize = size;
        }
        // The text label is the fallback only while this instance has no sprite set loaded.
        buttonText.enabled = (iconSprites == null);
        m_style = style;
        // Called after m_style is stored so the message box reads the new style.
        if (_parentMessageBox != null)
        {
            _parentMessageBox.RefreshButtonVisibility();
        }
    }

    /// <summary>
    /// Names are compared exactly and case-sensitively, unknown names are ignored, and a null array
    /// changes nothing. The parameter shares the field's name, so here iconSprites means the
    /// argument.
    /// </summary>
    protected void AssignIcons(Sprite[] iconSprites)
    {
        if (iconSprites != null)
        {
            for (int i = 0; i < iconSprites.Length; i++)
            {
                Sprite s = iconSprites[i];
                if (s.name == "A")
                {
                    iconA = s;
                }
                else if (s.name == "B")
                {
                    iconB = s;
                }
                else if (s.name == "X")
                {
                    iconX = s;
                }
                else if (s.name == "Y")
                {
                    iconY = s;
                }
                else if (s.name == "LB")
                {
                    iconLB = s;
                }
                else if (s.name == "RB")
                {
                    iconRB = s;
                }
                else if (s.name == "LT")
                {
                    iconLT = s;
                }
                else if (s.name == "RT")
                {
                    iconRT = s;
                }
                else if (s.name == "up")
                {
                    iconUp = s;
                }
                else if (s.name == "down")
                {
                    iconDown = s;
                }
                else if (s.name == "right")
                {
                    iconRight = s;
                }
                else if (s.name == "left")
                {
                    iconLeft = s;
                }
                else if (s.name == "LS")
                {
                    iconLS = s;
                }
                else if (s.name == "RS")
                {
                    iconRS = s;
                }

                else if (s.name == "rotation1")
                {
                    iconRotation1 = s;
                }
                else if (s.name == "rotation2")
                {
                    iconRotation2 = s;
                }

                else if (s.name == "right_stick")
                {
                    iconRSpress = s;
                }
                else if (s.name == "left_stick")
                {
                    iconLSpress = s;
                }
            }
        }
    }

    /// <summary>
    /// Unlike Start, this loads unconditionally. An unknown gamepad type sets the array to null and
    /// keeps the earlier static sprites, and the graphics are then redrawn.
    /// </summary>
    protected void RefreshIcons()
    {
        iconSprites = null;
        switch (Game.CurrentGamepadType)
        {
            case VInput.GamepadType.XBox:
                iconSprites = Resources.LoadAll<Sprite>(XboxIconsPath);
                break;
            case VInput.GamepadType.PS4:
                iconSprites = Resources.LoadAll<Sprite>(Ps4IconsPath);
                break;
            case VInput.GamepadType.Switch:
                iconSprites = Resources.LoadAll<Sprite>(SwitchIconsPath);
                break;
        }
        AssignIcons(iconSprites);
        UpdateButtonGraphisc();
    }

    /// <summary>
    /// Hints can appear only in Mouse style; in Gamepad style both stay hidden. For keys, Escape
    /// shows "Esc" and any other key shows its enum name. Mouse buttons and axis movement use
    /// GuiResources sprites and show nothing when the sprite or GuiResources is absent; other mouse
    /// values show their enum name as text.
    /// </summary>
    protected void UpdateKeyboardParts(Style style)
    {
        bool showIcon = false;
        bool showText = false;
        if (style == Style.Mouse)
        {
            if (keyType != InControl.Key.None)
            {
                if (keyboardText != null)
                {
                    if (keyType == InControl.Key.Escape)
                    {
                        keyboardText.text = "Esc";
                    }
                    else
                    {
                        keyboardText.text = keyType.ToString();
                    }
                    showText = true;
                }
            }
            else if (mouseType != InControl.Mouse.None)
            {
                switch (mouseType)
                {
                    case InControl.Mouse.LeftButton:
                        if (keyboardIcon && GuiResources.Instance && GuiResources.Instance.mouse_leftButton)
                        {
                            keyboardIcon.sprite = GuiResources.Instance.mouse_leftButton;
                            showIcon = true;
                        }
                        break;
                    case InControl.Mouse.RightButton:
                        if (keyboardIcon && GuiResources.Instance && GuiResources.Instance.mouse_rightButton)
                        {
                            keyboardIcon.sprite = GuiResources.Instance.mouse_rightButton;
                            showIcon = true;
                        }
                        break;
                    case InControl.Mouse.NegativeX:
                    case InControl.Mouse.PositiveX:
                    case InControl.Mouse.NegativeY:
                    case InControl.Mouse.PositiveY:
                        if (keyboardIcon && GuiResources.Instance && GuiResources.Instance.mouse_cursorDefault)
                        {
                            keyboardIcon.sprite = GuiResources.Instance.mouse_cursorDefault;
                            showIcon = true;
                        }
                        break;
                    default:
                        if (keyboardText != null)
                        {
                            keyboardText.text = mouseType.ToString();
                            showText = true;
                        }
                        break;
                }
            }
        }
        // Runs for both styles, so switching to Gamepad hides hints left on from Mouse style.
        if (keyboardText)
        {
            keyboardText.gameObject.SetActive(showText);
        }
        if (keyboardIcon)
        {
            keyboardIcon.gameObject.SetActive(showIcon);
        }
    }

    /// <summary>
    /// Only X, Y, A, B, LEFT, RIGHT, LSp and RSp are polled; for example A reads Button1 and X
    /// reads Button3. Other types show a glyph but never click from the gamepad. WasPressed fires
    /// on the press frame, so one press invokes onClick once.
    /// </summary>
    protected void UpdateInput()
    {
        bool pressed = false;
        switch (type)
        {
            case ButtonType.X:
                pressed = VInput.Button3.WasPressed;
                break;
            case ButtonType.Y:
                pressed = VInput.Button4.WasPressed;
                break;
            case ButtonType.A:
                pressed = VInput.Button1.WasPressed;
                break;
            case ButtonType.B:
                pressed = VInput.Button2.WasPressed;
                break;
            case ButtonType.LEFT:
                pressed = VInput.GuiLeft.WasPressed;
                break;
            case ButtonType.RIGHT:
                pressed = VInput.GuiRight.WasPressed;
                break;
            case ButtonType.RSp:
                pressed = VInput.JunkUnjunkPressed.WasPressed;
                break;
            case ButtonType.LSp:
                pressed = VInput.SellJunkPressed.WasPressed;
                break;
            default:
                break;
        }
        if (pressed)
        {
            if (m_button.onClick != null)
            {
                // UnityEvent.Invoke does not check Button.interactable, which is why the gamepad
                // press still fires while Gamepad style leaves the button non-interactable.
                m_button.onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// Hide and show buttons on state changed
    /// </summary>
    protected void UpdateStyle()
    {
        // Last device Gamepad, or forceGamepad set, selects Gamepad; last device None selects
        // Gamepad only if a gamepad is connected; anything else selects Mouse. SetStyle is called
        // only when this differs from m_style.
        bool currentGamepadConnected = (VInput.lastActiveDevice == VInput.InputDevice.Gamepad || forceGamepad);
        if (VInput.lastActiveDevice == VInput.InputDevice.None)
        {
            currentGamepadConnected = VInput.gamepadConnected;
        }
        if (currentGamepadConnected && m_style != Style.Gamepad)
        {
            SetStyle(Style.Gamepad);
        }
        else if (!currentGamepadConnected && m_style != Style.Mouse)
        {
            SetStyle(Style.Mouse);
        }
    }

    /// <summary>
    /// Resets the rotation icon and background, then applies the sprite for type. A None type
    /// deactivates the object, and otherwise a type with no sprite shows a text label. It ends by
    /// refreshing the keyboard hints for the current m_style.
    /// </summary>
    protected void UpdateButtonGraphisc()
    {
        var image = gameObject.GetComponent<Image>();
        if (image && gamepadOnly)
        {
            image.enabled = false;
        }
        if (rotationIcon)
        {
            rotationIcon.enabled = false;
        }
        // Activated first so that a button hidden earlier for the None type reappears when given a
        // real type.
        gameObject.SetActive(true);
        if (buttonIcon)
        {
            buttonIcon.material = locked && GuiResources.Instance ? GuiResources.Instance.material_grayscale : null;

            if (background)
            {
                background.enabled = true;
            }
            if (type == ButtonType.None)
            {
                gameObject.SetActive(false);
            }
            else
            {
                Sprite icon = GetButtonIcon(type);
                if (icon)
                {
                    buttonIcon.sprite = icon;
                    // Shoulder, trigger and stick-press glyphs are drawn without the background
                    // image, but only when their sprite exists.
                    switch (type)
                    {
                        case ButtonType.LB:
                        case ButtonType.RB:
                        case ButtonType.LT:
                        case ButtonType.RT:
                        case ButtonType.LSp:
                        case ButtonType.RSp:
                            if (background)
                            {
                                background.enabled = false;
                            }
                            break;
                    }
                }
                else
                {
                    // Starts from the enum name and replaces it with readable labels, so LSp with
                    // no press sprite reads "LS" and DOWN reads "Down".
                    buttonText.text = type.ToString();

                    switch (type)
                    {
                        case ButtonType.UP:
                            buttonText.text = "Up";
                            break;
                        case ButtonType.DOWN:
                            buttonText.text = "Down";
                            break;
                        case ButtonType.RIGHT:
                            buttonText.text = "Right";
                            break;
                        case ButtonType.LEFT:
                            buttonText.text = "Left";
                            break;
                        case ButtonType.LSr:
                        case ButtonType.LSp:
                            buttonText.text = "LS";
                            break;
                        case ButtonType.RSr:
                        case ButtonType.RSp:
                            buttonText.text = "RS";
                            break;
                    }
                }
                // Stick-rotation types show the rotation overlay whether a sprite or a text label
                // was used.
                switch (type)
                {
                    case ButtonType.LSr:
                    case ButtonType.RSr:
                        if (rotationIcon)
                        {
                            rotationIcon.enabled = true;
                        }
                        break;
                }
            }
            buttonIcon.preserveAspect = true;
        }
        UpdateKeyboardParts(m_style);
    }

    public void SetKeyboardButton(InControl.Key key)
    {
        keyType = key;
        mouseType = InControl.Mouse.None;
        UpdateButtonGraphisc();
    }

    public void SetMouseButton(InControl.Mouse mouse)
    {
        mouseType = mouse;
        keyType = InControl.Key.None;
        UpdateButtonGraphisc();
    }

    /// <summary>
    /// UpdateButtonGraphisc runs before locked is stored and so applies the earlier locked value's
    /// material; the material is then set again below with the new value.
    /// </summary>
    public void SetGamepadButton(ButtonType button, bool locked = false)
    {
        type = button;
        UpdateButtonGraphisc();
        this.locked = locked;
        if (buttonIcon)
        {
            buttonIcon.material = locked && GuiResources.Instance ? GuiResources.Instance.material_grayscale : null;
        }
    }

    /// <summary>
    /// Takes the default locked value of false, so the icon is shown unlocked.
    /// </summary>
    public void SetGamepadButton(InControl.InputControlType button)
    {
        SetGamepadButton(GetButtonType(button));
    }

    /// <summary>
    /// Any control not listed returns X, so callers cannot tell an unmapped control from Action3.
    /// </summary>
    public static ButtonType GetButtonType(InControl.InputControlType control)
    {
        switch (control)
        {
            case InControl.InputControlType.Action1:
                return ButtonType.A;
            case InControl.InputControlType.Action2:
                return ButtonType.B;
            case InControl.InputControlType.Action3:
                return ButtonType.X;
            case InControl.InputControlType.Action4:
                return ButtonType.Y;

            case InControl.InputControlType.DPadLeft:
                return ButtonType.LEFT;
            case InControl.InputControlType.DPadRight:
                return ButtonType.RIGHT;
            case InControl.InputControlType.DPadUp:
                return ButtonType.UP;
            case InControl.InputControlType.DPadDown:
                return ButtonType.DOWN;

            case InControl.InputControlType.LeftBumper:
                return ButtonType.LB;
            case InControl.InputControlType.RightBumper:
                return ButtonType.RB;
            case InControl.InputControlType.LeftTrigger:
                return ButtonType.LT;
            case InControl.InputControlType.RightTrigger:
                return ButtonType.RT;
            case InControl.InputControlType.LeftStickButton:
                return ButtonType.LSp;
            case InControl.InputControlType.LeftStickLeft:
                return ButtonType.LSleft;
            case InControl.InputControlType.LeftStickRight:
                return ButtonType.LSright;
            case InControl.InputControlType.LeftStickDown:
                return ButtonType.LSdown;
            case InControl.InputControlType.LeftStickUp:
                return ButtonType.LSup;
            case InControl.InputControlType.RightStickButton:
                return ButtonType.RSp;
            case InControl.InputControlType.RightStickLeft:
                return ButtonType.RSleft;
            case InControl.InputControlType.RightStickRight:
                return ButtonType.RSright;
            case InControl.InputControlType.RightStickDown:
                return ButtonType.RSdown;
            case InControl.InputControlType.RightStickUp:
                return ButtonType.RSup;
        }
        return ButtonType.X;
    }

    /// <summary>
    /// Stick directions and rotations share the plain stick sprite, while stick presses use their
    /// own sprite. None, unlisted types and names absent from the loaded set return null, which
    /// UpdateButtonGraphisc treats as a cue to show text.
    /// </summary>
    public static Sprite GetButtonIcon(ButtonType buttonType)
    {

        switch (buttonType)
        {
            case ButtonType.A:
                return iconA;
            case ButtonType.B:
                return iconB;
            case ButtonType.X:
                return iconX;
            case ButtonType.Y:
                return iconY;
            case ButtonType.LEFT:
                return iconLeft;
            case ButtonType.UP:
                return iconUp;
            case ButtonType.RIGHT:
                return iconRight;
            case ButtonType.DOWN:
                return iconDown;
            case ButtonType.LB:
                return iconLB;
            case ButtonType.RB:
                return iconRB;
            case ButtonType.LT:
                return iconLT;
            case ButtonType.RT:
                return iconRT;
            case ButtonType.LS:
            case ButtonType.LSr:
            case ButtonType.LSleft:
            case ButtonType.LSright:
            case ButtonType.LSup:
            case ButtonType.LSdown:
                return iconLS;
            case ButtonType.LSp:
                return iconLSpress;
            case ButtonType.RS:
            case ButtonType.RSr:
            case ButtonType.RSleft:
            case ButtonType.RSright:
            case ButtonType.RSup:
            case ButtonType.RSdown:
                return iconRS;
            case ButtonType.RSp:
                return iconRSpress;
            default:
                return null;
        }
    }
}
