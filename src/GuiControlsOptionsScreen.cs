/*
 * Runs the controls options screen, which shows either a grid of rebindable keyboard and mouse
 * buttons or a picture of the current gamepad, depending on the last active input device. Open
 * switches between the two layouts and reruns whenever VInput reports a device change. Rebinding
 * is a state machine shared by ButtonClicked, LateUpdate, DuplicateBindingOnSet, OverwriteBinding
 * and KeepBinding, held in m_action, m_key, m_bindingKey, m_binding and m_waitingForKeyPress. On
 * disable the screen saves the controls, and it saves the profile only when the settings differ
 * from the copy taken in OnEnable.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class GuiControlsOptionsScreen : MonoBehaviour
{		
	public static GuiControlsOptionsScreen Instance;
	public GuiControlsList controlsList;

	public Image padImage;

	public Transform pcButtons;
	public GameObject main_pcButtons;
	public CanvasGroup main_pcButtonsCG;

	/// <summary>
	/// Position of the first key button in the grid; Init offsets the others from it.
	/// </summary>
	private Vector2 m_initKeyPos = new Vector2(0, 300);

	public Sprite xboxPad;
	public Sprite ps4Pad;
	public Sprite switchPad;

	public GameObject xboxTexts;
	public GameObject ps4Texts;
	public GameObject switchTexts;

	public Text quickSaveLoadText;

	public RectTransform background;
	public GuiControlsCustomButton controlSchemeButton;

	public GameObject keyPrefab;

	public Text mouseButtonSwap;
    public Text instantCast;

	public Text xboxMenuText;
	public Text xboxInventoryText;

	/// <summary>
	/// The key button whose rebind is still pending; it stays set until LateUpdate,
	/// OverwriteBinding or KeepBinding finishes the rebind.
	/// </summary>
	private GuiKeyBind m_bindingKey;
	private bool m_opened = false;

	private BindingSource m_binding;

	private List<GuiKeyBind> m_keyButtons;
	/// <summary>
	/// Set by RefreshText, OverwriteBinding and KeepBinding; LateUpdate then refills the list and
	/// unlocks the buttons, but only while keyboard and mouse are the active device.
	/// </summary>
	private bool m_draw;

	void Awake()
	{
		Instance = this;
	}

    void Start()
    {
        // Removing before adding keeps a single subscription, since OnEnable runs before Start and
        // has already subscribed.
        VInput.onInputDeviceChanged -= Open;
        VInput.onInputDeviceChanged += Open;
    }

    void OnDestroy()
    {
        VInput.onInputDeviceChanged -= Open;
    }
	void LateUpdate()
	{
		// Open sets this flag so the pad image is resized to its sprite one frame later, in
		// LateUpdate, after the sprite has been swapped.
		if (m_opened)
		{
			m_opened = false;
			padImage.SetNativeSize();
		}

		if (m_action != null)
		{
			// Listening has stopped with no duplicate prompt open. Once the action has no bindings
			// left to remove and no message box is visible, the new binding is final, so the
			// labels are redrawn and all rebind state is cleared.
			if (!m_action.IsListeningForBinding && m_waitingForKeyPress && m_bindingKey)
			{
				if (m_action.HasBindingsToRemove() == false)
				{
					if (!MessageBox.visible)
					{
						RefreshText();
						m_waitingForKeyPress = false;
						m_bindingKey = null;

						m_binding = null;
						m_key = null;
					}
				}
			}
		}

		if (m_draw)
		{
			// The button grid is refilled and unlocked only on keyboard and mouse. On a gamepad
			// m_draw stays true until the device switches back.
			if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
			{
				controlsList.RefillElements(m_keyButtons);
				main_pcButtonsCG.interactable = true;
				main_pcButtonsCG.blocksRaycasts = true;
				m_draw = false;
			}
		}
	}

	public void OnEnable()
	{
	    // Snapshot of the current settings; settingsChanged compares against it when the screen
	    // closes.
	    _origSettings = new VikingSerialization.Current.Settings(VikingSerialization.settings);
	    VInput.onInputDeviceChanged -= Open;
	    VInput.onInputDeviceChanged += Open;
	    // Builds the layout for whichever device is active at the moment the screen opens.
	    Open(VInput.lastActiveDevice);
		RefreshButtons();
	}

	public void OnDisable()
	{
		VInput.onInputDeviceChanged -= Open;
		VInput.controlsOpened = false;
		VInput.RefreshGameState();

		// SaveControls runs after the subscription is removed and VInput.controlsOpened is
		// cleared.
		SaveControls();
	}

	public void Open(VInput.InputDevice newDevice)
	{
		// Keyboard/mouse layout: show the button grid, hide all gamepad visuals, build the buttons
		// once, then draw their labels.
		if (newDevice == VInput.InputDevice.KeyboardMouse)
		{
			if (m_action != null)
			{
				// A rebind left pending when the device changes is cancelled by keeping the key's
				// old binding.
				if (m_waitingForKeyPress)
				{
					m_key.KeepBinding();
				}
			}

			m_waitingForKeyPress = false;
			m_bindingKey = null;
			m_binding = null;
			m_key = null;

			if (controlsList)
			{
				controlsList.gameObject.SetActive(true);
			}

			if (padImage)
			{
				padImage.gameObject.SetActive(false);
			}

			if (xboxTexts)
			{
				xboxTexts.SetActive(false);
			}
			if (ps4Texts)
			{
				ps4Texts.SetActive(false);
			}
			if (switchTexts)
			{
				switchTexts.SetActive(false);
			}

			if (main_pcButtons)
			{
				main_pcButtons.SetActive(true);
			}

			if (quickSaveLoadText)
			{
				quickSaveLoadText.gameObject.SetActive(false);
			}

			// Init must come before RefreshText, because RefreshText walks m_keyButtons, which
			// Init creates.
			Init();

			RefreshText();
			if (background)
			{
				// Half-width panel shifted left by half its width, e.g. 512 wide at x = -256.
				background.sizeDelta = new Vector2(512, background.sizeDelta.y);
				background.anchoredPosition = new Vector2(-256, 0);
			}
		}
		else
		{
			// Gamepad layout: any pending keyboard rebind is cancelled the same way, the PC
			// controls are hidden, and the pad sprite and label set are chosen by gamepad type.
			if (m_action != null)
			{
				if (m_waitingForKeyPress)
				{
					m_key.KeepBinding();
				}
			}

			m_waitingForKeyPress = false;
			m_bindingKey = null;
			m_binding = null;
			m_key = null;

			if (main_pcButtons)
			{
				main_pcButtons.SetActive(false);
			}

			if (controlsList)
			{
				controlsList.gameObject.SetActive(false);
			}

			if (pcButtons)
			{
				pcButtons.gameObject.SetActive(false);
			}

			if (controlsList)
			{
				controlsList.gameObject.SetActive(false);
			}

			// A gamepad type with no case here leaves the pad image and label sets as they were.
			switch (Game.CurrentGamepadType)
			{
				case VInput.GamepadType.XBox:
					
					if (padImage)
					{
						padImage.gameObject.SetActive(true);
						padImage.sprite = xboxPad;
					}
					if (xboxTexts)
					{
						xboxTexts.SetActive(true);
					}
					if (ps4Texts)
					{
						ps4Texts.SetActive(false);
					}
                    if (switchTexts)
                    {
                        switchTexts.SetActive(false);
                    }

                    break;

				case VInput.GamepadType.PS4:
						
					if (padImage)
					{
						padImage.gameObject.SetActive(true);
						padImage.sprite = ps4Pad;
					}
					if (xboxTexts)
					{
						xboxTexts.SetActive(false);
					}
					if (ps4Texts)
					{
						ps4Texts.SetActive(true);
					}
                    if (switchTexts)
                    {
                        switchTexts.SetActive(false);
                    }

                    break;

                case VInput.GamepadType.Switch:

                    if (padImage)
                    {
                        padImage.gameObject.SetActive(true);
                        padImage.sprite = switchPad;
                    }
                    if (xboxTexts)
                    {
                        xboxTexts.SetActive(false);
                    }
                    if (ps4Texts)
                    {
                        ps4Texts.SetActive(false);
                    }
                    if (switchTexts)
                    {
                        switchTexts.SetActive(true);
                    }

                    break;
			}

			RefreshQSaveLoadTexts(Game.CurrentGamepadType);
			if (background)
			{
				// Full 1024-wide panel, centred.
				background.sizeDelta = new Vector2(1024, background.sizeDelta.y);
				background.anchoredPosition = Vector2.zero;
			}
		}
		// Every path through Open marks the controls screen as open and refreshes the game state.
		VInput.controlsOpened = true;
		VInput.RefreshGameState();
		m_opened = true;
	}

	private void RefreshQSaveLoadTexts(VInput.GamepadType type)
	{
		if (quickSaveLoadText)
		{
			// Both lines share argument {1}, so each reads "<label>: <shared button> + <button>".
			// XBox and Switch use one pair of button texts and PS4 another. For any other type the
			// text is left unchanged but still shown.
			switch (type)
			{
				case VInput.GamepadType.XBox:
				case VInput.GamepadType.Switch:
					quickSaveLoadText.text = string.Format("{0}: {1} + {2}\n{3}: {1} + {4}", GFLanguageManager.GetTextValue(204425), GFLanguageManager.GetTextValue(90011), GFLanguageManager.GetTextValue(2387), GFLanguageManager.GetTextValue(204426), GFLanguageManager.GetTextValue(2386));
					break;

				case VInput.GamepadType.PS4:
					quickSaveLoadText.text = string.Format("{0}: {1} + {2}\n{3}: {1} + {4}", GFLanguageManager.GetTextValue(204425), GFLanguageManager.GetTextValue(90011), GFLanguageManager.GetTextValue(204376), GFLanguageManager.GetTextValue(204426), GFLanguageManager.GetTextValue(204375));
					break;
			}

			quickSaveLoadText.gameObject.SetActive(true);
		}
	}

	private bool m_initialized;
	/// <summary>
	/// Runs only once per instance. It creates one key button under pcButtons for every KeyType
	/// value, in enum order.
	/// </summary>
	public void Init()
	{
		if (m_initialized)
		{
			return;
		}
		m_keyButtons = new List<GuiKeyBind>();

		List<string> keyNamesToadd = new List<string>(); ;
		int enumCount = Enum.GetNames(typeof(GuiKeyBind.KeyType)).Length;
		int i = 0;
		foreach (GuiKeyBind.KeyType kType in Enum.GetValues(typeof(GuiKeyBind.KeyType)))
		{
			GameObject button = GameObject.Instantiate(keyPrefab, pcButtons) as GameObject;
			RectTransform buttonRect = button.GetComponent<RectTransform>();
			Vector2 currPos = m_initKeyPos;
			// Buttons go in columns of 13 rows, 50 units apart. For example, i = 14 gives y = 300
			// + (14 % 13) * -50 = 250 and x = 300, which is the second row of the right column.
			currPos.y += (i % 13) * -50;
			if (i < 13)
				currPos.x = -300;
			else
				currPos.x = 300;
			buttonRect.localPosition = currPos;
			buttonRect.localScale = Vector3.one;
			GuiKeyBind keyBind = button.GetComponent<GuiKeyBind>();
			keyBind.keyType = kType;
			m_keyButtons.Add(keyBind);
			i++;
		}
		m_initialized = true;
	}

	public void RefreshText()
	{
		// Each button redraws itself from the action GetAction maps it to, which may be null.
		for (int i = 0; i < m_keyButtons.Count; i++)
		{
			PlayerAction action = GetAction(m_keyButtons[i]);
			m_keyButtons[i].Refresh(action);
		}

		if (controlSchemeButton)
		{
			controlSchemeButton.RefreshText();
		}
        m_draw = true;
	}

	public void SelectButton(GuiSelector selector)
	{
		selector.Select();

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
	}

	public void DesellectButton(GuiSelector selector)
	{
		selector.Deselect();
	}

	private PlayerAction m_action;

	private GuiKeyBind m_key;

	private bool m_waitingForKeyPress;
	/// <summary>
	/// Starts listening for a new key or mouse input for the clicked button.
	/// </summary>
	public void ButtonClicked(GuiKeyBind key)
	{
		if (key)
		{
			// The button's current label is kept so DuplicateBindingOnSet can name it in its
			// prompt.
			m_clickedKey = key.keyText.text;
		}
		PlayerAction action = GetAction(key);
		if (m_action != null)
		{
			// Clicking a different button while a rebind is pending cancels the earlier one and
			// keeps its old binding.
			if (m_key && m_waitingForKeyPress && action != m_action)
			{
				m_key.KeepBinding();
			}
		}

		m_key = key;
		m_action = action;

		// KeyTypes without a mapping in GetAction cannot be rebound, so the click ends here.
		if (m_action == null)
		{
			return;
		}
		// Remembers the first keyboard or mouse binding of the action, if any, as the binding
		// currently being replaced.
		for (int i = 0; i < m_action.Bindings.Count; i++)
		{
			if (m_action.Bindings[i].DeviceName == "Keyboard" || m_action.Bindings[i].DeviceName == "Mouse")
			{
				m_binding = m_action.Bindings[i];
				break;
			}
		}
		m_action.ListenForBinding();
		key.SetListeningText();
		m_waitingForKeyPress = true;

		// The grid stays locked until LateUpdate handles m_draw, so no other button can be clicked
		// during listening.
		main_pcButtonsCG.interactable = false;
		main_pcButtonsCG.blocksRaycasts = false;

		m_bindingKey = key;
	}

	public void BindingAdded(PlayerAction action, BindingSource source)
	{
		// Requires m_key, which is set by ButtonClicked. The newly added source is passed to the
		// key so it can clear its other PC bindings.
		m_key.ClearPcBindings(source);
		m_binding = null;
	}

	/// <summary>
	/// Maps a button's KeyType to its VInput action. Types not listed return null.
	/// </summary>
	private PlayerAction GetAction(GuiKeyBind key)
	{
		PlayerAction action = null;
		switch (key.keyType)
		{
			case GuiKeyBind.KeyType.Skillslot1:
				action = VInput.Skill_1;
				break;

			case GuiKeyBind.KeyType.Skillslot2:
				action = VInput.Skill_2;
				break;

			case GuiKeyBind.KeyType.Skillslot3:
				action = VInput.Skill_3;
				break;

			case GuiKeyBind.KeyType.Character1:
				action = VInput.SwitchToActor1;
				break;

			case GuiKeyBind.KeyType.Character2:
				action = VInput.SwitchToActor2;
				break;

			case GuiKeyBind.KeyType.Character3:
				action = VInput.SwitchToActor3;
				break;

			case GuiKeyBind.KeyType.Character4:
				action = VInput.SwitchToActor4;
				break;

			case GuiKeyBind.KeyType.Inventory:
				action = VInput.Inventory;
				break;

			case GuiKeyBind.KeyType.Skills:
				action = VInput.SkillScreen;
				break;

			case GuiKeyBind.KeyType.Map:
				action = VInput.MapOpen;
				break;

			case GuiKeyBind.KeyType.Journal:
				action = VInput.JournalScreen;
				break;

			case GuiKeyBind.KeyType.HealSoul:
				action = VInput.HealForCharg;
				break;

			case GuiKeyBind.KeyType.ManaSoul:
				action = VInput.ManaForCharg;
				break;

			case GuiKeyBind.KeyType.HighLight:
				action = VInput.SwitchItemActivation;
				break;

			case GuiKeyBind.KeyType.QuickSave:
				action = VInput.QuickSave;
				break;

			case GuiKeyBind.KeyType.QuickLoad:
				action = VInput.QuickLoad;
				break;

			case GuiKeyBind.KeyType.StationaryAttack:
				action = VInput.StationaryAttack;
				break;

			case GuiKeyBind.KeyType.Walk:
				action = VInput.ToggleWalk;
				break;

			case GuiKeyBind.KeyType.ZoomIn:
				action = VInput.ZoomIn;
				break;

			case GuiKeyBind.KeyType.ZoomOut:
				action = VInput.ZoomOut;
				break;

			case GuiKeyBind.KeyType.RightMouseButton:
				action = VInput.RightMouseButton;
				break;

			case GuiKeyBind.KeyType.SwitchLeft:
				action = VInput.SwitchLeft;
				break;

			case GuiKeyBind.KeyType.SwitchRight:
				action = VInput.SwitchRight;
				break;
		}

		return action;
	}

	public bool IsWaiting()
	{
		return m_waitingForKeyPress;
	}

	private string m_clickedKey;

	/// <summary>
	/// Asks whether to move an input that is already bound elsewhere onto the button being rebound.
	/// Nothing happens while another message box is up.
	/// </summary>
	public void DuplicateBindingOnSet(BindingSource binding)
	{
		if (MessageBox.visible)
		{
			return;
		}

		if (m_bindingKey != null)
		{
			// The default label is the binding's own name, quoted and coloured, with any "Num "
			// prefix removed.
			string bindingText = "\"" + binding.Name.Color(ColorsConfig.GuiColors.SECONDARY_ACCENT) + "\"";
			bindingText = bindingText.Replace("Num ", string.Empty);
			for (int i = 0; i < m_keyButtons.Count; i++)
			{
				// If a button already holds the binding, its label is used instead. When that
				// label equals localized text 1243, the label recorded on click is shown.
				if (m_keyButtons[i].HasBinding(binding))
				{
					bindingText = m_keyButtons[i].keyText.text;

					if (bindingText == GFLanguageManager.GetTextValue(1243))
					{
						bindingText = "\"" + m_clickedKey.Color(ColorsConfig.GuiColors.SECONDARY_ACCENT) + "\"";
					}
					else
					{
						bindingText = "\"" + m_keyButtons[i].keyText.text.Color(ColorsConfig.GuiColors.SECONDARY_ACCENT) + "\"";
					}

					break;
				}
			}

			MessageBox.Show(string.Format(GFLanguageManager.GetTextValue(202877), bindingText), MessageBox.Style.YesNo, delegate (MessageBox.DialogResult result)
			{
				try
				{
					// Yes moves the binding to the pending button, and No restores that button's
					// old binding.
					if (result)
					{
						OverwriteBinding();
					}
					else
					{
						KeepBinding();
					}
				}
				catch (Exception) { }
			});
			// Stored for OverwriteBinding, which looks for the button currently holding this
			// binding.
			m_binding = binding;
		}
		// Clearing this flag stops LateUpdate from finishing the rebind on its own, so rebind
		// state is cleared by OverwriteBinding or KeepBinding.
		m_waitingForKeyPress = false;
	}

	/// <summary>
	/// Takes the conflicting binding from whichever button holds it and gives it to the pending
	/// button. It does nothing unless keyboard and mouse are active.
	/// </summary>
	public void OverwriteBinding()
	{
		if (VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse)
		{
			return;
		}
		if (m_bindingKey != null && m_binding != null)
		{
			// The pending state is cleared only when a holder is found, but a redraw is requested
			// either way.
			foreach (GuiKeyBind button in m_keyButtons)
			{
				if (button.HasBinding(m_binding))
				{
					button.ClearPcBindings();
					m_bindingKey.SetBinding(m_binding);
					m_bindingKey = null;
					m_binding = null;
					break;
				}
			}
			m_draw = true;
		}
	}

    /// <summary>
    /// Cancels the pending rebind by restoring the key's previous binding, then requests a redraw.
    /// It does nothing unless keyboard and mouse are active.
    /// </summary>
    public void KeepBinding()
    {
        if (VInput.lastActiveDevice != VInput.InputDevice.KeyboardMouse)
        {
            return;
        }
        if (m_bindingKey != null)
        {
            m_bindingKey.KeepBinding();
            m_bindingKey = null;
            m_binding = null;
            m_draw = true;
        }
    }

	public void SwapMouseButtons()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

		if (GameplayOptions.Instance)
		{
			GameplayOptions.Instance.ChangeMouseSwapButtons();
			
			// The label is built as "<option>: <state>", with text 1203 when swapping is enabled
			// and 1204 when it is not.
			string str = GFLanguageManager.GetTextValue(1292);

			if (GameplayOptions.Instance.swapMouseButtonsEnabled)
			{
				str += ": " + GFLanguageManager.GetTextValue(1203);
			}
			else
			{
				str += ": " + GFLanguageManager.GetTextValue(1204);
			}

			mouseButtonSwap.text = str;
		}
	}

	public void SwapMouseButtons2()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

		if (GameplayOptions.Instance)
		{
			GameplayOptions.Instance.ChangeMouseSwapButtons();
			if (mouseButtonSwap)
			{
				// Same toggle as SwapMouseButtons, but the whole label is one of two localized
				// texts; RefreshButtons uses the same format.
				mouseButtonSwap.text = GameplayOptions.Instance.swapMouseButtonsEnabled ? GFLanguageManager.GetTextValue(1246) : GFLanguageManager.GetTextValue(1247);
			}
		}
	}

    public void InstantCast()
    {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        GameplayOptions.Instance.ChangeInstantCast();

        // The label uses the same "<option>: <state>" format as SwapMouseButtons, based on the
        // state after toggling.
        string str = GFLanguageManager.GetTextValue(203201);

        if (GameplayOptions.Instance.instantCastEnabled)
        {
            str += ": " + GFLanguageManager.GetTextValue(1203);
        }
        else
        {
            str += ": " + GFLanguageManager.GetTextValue(1204);
        }

        instantCast.text = str;
    }

	private void RefreshButtons()
	{
        // Makes the mouse-swap label match the current option when the screen opens.
        if (mouseButtonSwap && GameplayOptions.Instance)
        {
            mouseButtonSwap.text = GameplayOptions.Instance.swapMouseButtonsEnabled ? GFLanguageManager.GetTextValue(1246) : GFLanguageManager.GetTextValue(1247);
        }
	}

	public void ResetClicked()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
		MessageBox.Show(GFLanguageManager.GetTextValue(202876), MessageBox.Style.YesNo, delegate (MessageBox.DialogResult result)
		{
			try
			{
				if (result)
				{
					// Removes every binding before the defaults are applied, then redraws the
					// labels.
					VInput.ClearBindings();
					VInput.DefaultBindings();
					RefreshText();
				}
			}
			catch (Exception) { }
		});
	}

	public void SaveControls()
	{
		// Controls are always saved. The profile is saved only if one is loaded and the settings
		// differ from the OnEnable snapshot.
		GameStats.SaveControls();
		
		if (VikingSerialization.currentProfile != null && settingsChanged)
		{
			VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SkipSerialization);
		}
	}

	public void ChangeControlType()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
	}

    private VikingSerialization.Current.Settings _origSettings = null;
    /// <summary>
    /// False before OnEnable has taken a snapshot.
    /// </summary>
    private bool settingsChanged { get {
            return (_origSettings != null && !VikingSerialization.settings.Equals(_origSettings)); } }
}
