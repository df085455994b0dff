/*
 * The in-game pause menu. It shows one named "scr_" child object at a time as a screen, and can
 * open a panel on top of it. Update turns cancel/back input into a step back: from a sub-panel to
 * options, from options to main, and from main to resuming the game. Save and load lists are built
 * from asynchronous save-file searches. The results reach the menu through VikingSerialization
 * events, which close the progress boxes kept in fields and pick the next screen.
 * _buttonToSlotMapping ties each list button index to a save name and slot, and it is rebuilt on
 * every list build. LoadSnapshot and SaveSnapshot rely on indexes from the most recent build.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Instance points at the live menu from Awake until OnDestroy, and other code reaches it through
/// that static field.
/// </summary>
public class GuiIngameMenu : MonoBehaviour
{
	#region Inspector_fields

	[Tooltip("Button that will be selected when menu becames active.")]
	public GameObject initialButton;
	/// <summary>
	/// Hidden in Start when assigned; SendFeedback is its click target.
	/// </summary>
	public GameObject sendFeedbackButton;

	/// <summary>
	/// Deactivated in Start and not re-enabled anywhere in this class.
	/// </summary>
	public GameObject abandomRaid;

	public GameObject gamecardButton;
	public GameObject gamecardFriendsButton;

	/// <summary>
	/// Instantiated once per save-list entry by ConstructSaveGameScreen, and must carry
	/// GuiSnapshotButton and Button components.
	/// </summary>
	public GameObject saveGameButtonPrefab;
	public Transform saveButtonContainer;
	public GameObject saveScreenSlider;

	/// <summary>
	/// Instantiated once per found save by ConstructLoadGameScreen, and needs the same components
	/// as the save prefab.
	/// </summary>
	public GameObject loadGameButtonPrefab;
	public Transform loadButtonContainer;
	public GameObject loadScreenSlider;

	/// <summary>
	/// Receives the displayed load entries through RefillSlots; the instantiated load buttons
	/// themselves stay inactive.
	/// </summary>
	public GuiLoadList guiLoadList;
	/// <summary>
	/// Receives the displayed save entries, including the leading "new save" entry when a free slot
	/// exists.
	/// </summary>
	public GuiLoadList guiSaveList;

	public CanvasGroup mainCanvasGroup;
    public GuiTutorialScreen tutorialScreen;

    public GameObject tutorialButton;
	public GameObject deleteSaveButton;

    /// <summary>
    /// Disabled while the save or load lists are open, and re-enabled when returning to the main
    /// screen or after a save starts.
    /// </summary>
    public NavigationController mainScreenNavigation;
    public GameObject quitButton;

	[Header("Options screens")]
	public GuiAudioOptionsScreen audioScreen;
	public GuiVideoOptionsScreen videoScreen;
	public GuiGameplayOptionsScreen gameplayScreen;
	/// <summary>
	/// Right-click back input is ignored while this screen reports IsWaiting, so a right click
	/// during that state does not close anything.
	/// </summary>
	public GuiControlsOptionsScreen controlsScreen;

	[Header("Death Screen")]
	public GameObject baseLogo;
	public GameObject deadLogo;

	public RectTransform loadMainButtonArea;
	public RectTransform loadButtons;
	public RectTransform loadHeader;
	public RectTransform loadHeaderLine;

	public GameObject loadBackground;

	public Button loadLastGameButton;
	public Button exitGameButton;

	[Header("Demo")]
	public GameObject baseDemoLeaveScreen;
	public Image baseLeaveDemoImg;
	public Text blinkLeaveText;
	public RectTransform blackScreen;
	/// <summary>
	/// Driven to full alpha over the first second of the demo-exit fade in Update.
	/// </summary>
	public Image[] fullAlpha;
	/// <summary>
	/// Same fade as fullAlpha, but capped at 0.965 so it never becomes fully opaque.
	/// </summary>
	public Image blackAplha;

	#endregion

	#region Variables

	public List<GuiSelector> deactiveButton = new List<GuiSelector>();
	/// <summary>
	/// Indexed by m_lastOptionSelected (gameplay 0, controls 1, video 2, audio 3), so the inspector
	/// order must follow those indexes.
	/// </summary>
	public List<Button> optionsButtons = new List<Button>();

	/// <summary>
	/// Upward speed, in anchored units per unscaled second, of blackScreen during the second
	/// demo-exit phase.
	/// </summary>
	public float slideSpeed = 1f;

	public static GuiIngameMenu Instance = null;

	[Space]
	[SerializeField]
	private Button m_saveButton;

	/// <summary>
	/// Selection that was active before the menu opened. It is captured only when initialButton is
	/// assigned and restored in OnDisable.
	/// </summary>
	protected GameObject m_prevSelectedObject = null;
	/// <summary>
	/// Kept only for successful SetScreen calls, so SetScreen(string.Empty) leaves the previous
	/// name in place.
	/// </summary>
	protected string m_currentScreenName = string.Empty;
	/// <summary>
	/// Every descendant whose name contains "scr_", active or not. Screens and panels share this
	/// one list.
	/// </summary>
	protected List<GameObject> m_screens = new List<GameObject>();

	protected int m_friendsPage = 0;
	/// <summary>
	/// Panel opened inside the current screen. Null means back input acts at screen level.
	/// </summary>
	protected GameObject m_currentPanel = null;
	protected GameObject m_currentScreen = null;

	protected int[] saveGameButtonsSnapshotIdx;

	protected List<Serialization.FileMetaData> _foundSaveNames = new List<Serialization.FileMetaData>();
	protected List<GameObject> m_saveButtonSlots = new List<GameObject>();
	protected List<GameObject> m_loadButtonSlots = new List<GameObject>();

	/// <summary>
	/// A value of -1 makes the first selected save button count as a downward move.
	/// </summary>
	protected int m_saveSelectIndexPrev = -1;
	/// <summary>
	/// Row of the selection within a four-row visible window of the save list, used to decide when
	/// to shift the container.
	/// </summary>
	protected int m_saveCounterScroll = 0;
	protected int m_loadSelectIndexPrev = -1;
	protected int m_loadCounterScroll = 0;

	private MessageBox _loadingMsgBox;
	private MessageBox _overwriteSaveMsgBox;

	private Color m_tempColor;
	/// <summary>
	/// These three flags mark the demo-exit phases run by Update: fade, slide, then
	/// blink-and-wait-for-key. A running fade timer takes precedence over all three.
	/// </summary>
	private bool m_finalDemoScreenFade = false;
	private bool m_finalDemoScreenKeyPress = false;
	private float m_finalDemoScreenFadeTimer = 0;
	private float m_finalDemoScreenFadeValue = 0;
	private float m_finalDemoScreenBlinkValue = 0;
	private float m_finalDemoScreenBlinkMult = 1;
	/// <summary>
	/// Remembers which options button opened the current sub-panel, so EnableOptionsButtons can
	/// reselect it on return. -1 means none yet.
	/// </summary>
	private int m_lastOptionSelected = -1;
	/// <summary>
	/// Non-null only while a save started from this menu is running. OnSaveDataSaved uses this to
	/// tell its own saves from others.
	/// </summary>
	private MessageBox _savingWaitBox;

	/// <summary>
	/// Keyed by GuiSnapshotButton.index of the buttons from the latest list build.
	/// </summary>
	private Dictionary<int, ButtonSlot> _buttonToSlotMapping = new Dictionary<int, ButtonSlot>();
	/// <summary>
	/// Set by Back() and consumed by the next Update that is not blocked by a message box.
	/// </summary>
	private bool m_backPressed = false;

	#endregion

	/// <summary>
	/// Save entries carry both fields. The "new save" entry has no saveName, and load entries fill
	/// only saveName.
	/// </summary>
	private class ButtonSlot
	{
		public string saveName;
		public int slotIndex;
	}

	#region Initialization

	private void Awake()
	{
		// Screens must be collected before anything calls SetScreen or SetPanel, because both only
		// search m_screens.
		InitializeScreens();

		Instance = this;

		// Subscribed here, not in Start: the HUD closes the menu in its own Start, before this
		// one's, and the quick load (F9) reaches the menu while it has never been opened.
		VikingSerialization.onSaveDataLoadedFromDisk += OnSaveDataLoadedFromDisk;
		VikingSerialization.onSaveDataSaved += OnSaveDataSaved;
		VikingSerialization.onSavingError += OnSaveDataSavingError;
		VikingSerialization.onLoadingError += OnLoadingError;
	}

	// Use this for initialization
	private void Start()
	{
		// The cursor follows the current mouse setting at start; ChangeDevice updates it later.
		Cursor.visible = Game.mouseEnabled;

		abandomRaid.SetActive(false);

		if (gamecardButton != null)
			gamecardButton.SetActive( false );
		if (gamecardFriendsButton != null)
			gamecardFriendsButton.SetActive( false );

		// Unsubscribed in OnDestroy together with the serialization events.
		VInput.onInputDeviceChanged += ChangeDevice;

		if (sendFeedbackButton != null)
			sendFeedbackButton.SetActive(false);
	}

	private void Update()
	{
		// First demo-exit phase. The timer starts at 3, and alpha is min(1, 3 - timer), so after
		// 0.6 s the timer is 2.4 and alpha is 0.6, and full opacity arrives after one second.
		// Unscaled time keeps it running while the game is paused.
		if(m_finalDemoScreenFadeTimer > 0)
		{
			// The selection is cleared every frame in each demo phase, so menu buttons cannot be
			// activated during the sequence.
			if(EventSystem.current)
				EventSystem.current.SetSelectedGameObject(null);

			for(int a = 0; a < fullAlpha.Length; ++a)
			{
				m_tempColor = fullAlpha[a].color;
				m_tempColor.a = Mathf.Min(1, 3 - m_finalDemoScreenFadeTimer);
				fullAlpha[a].color = m_tempColor;
			}

			m_tempColor = blackAplha.color;
			m_tempColor.a = Mathf.Min(0.965f, 3 - m_finalDemoScreenFadeTimer);
			blackAplha.color = m_tempColor;

			m_finalDemoScreenFadeTimer -= Time.unscaledDeltaTime;

			if(m_finalDemoScreenFadeTimer <= 0)
			{
				m_finalDemoScreenFade = true;
			}
		}
		else if(m_finalDemoScreenFade)
		{
			if(EventSystem.current)
				EventSystem.current.SetSelectedGameObject(null);

			// Raises the black screen each frame, capped at y = -37. The check below ends the
			// phase once y passes -38, which is within one unit of that cap.
			blackScreen.anchoredPosition = new Vector2(blackScreen.anchoredPosition.x,
				Mathf.Min(blackScreen.anchoredPosition.y + Time.unscaledDeltaTime * slideSpeed, -37f));

			if(blackScreen.anchoredPosition.y > -38f)
			{
				m_finalDemoScreenFade = false;
				m_finalDemoScreenKeyPress = true;
				blinkLeaveText.gameObject.SetActive(true);
			}
		}
		else if(m_finalDemoScreenKeyPress)
		{
			if(EventSystem.current)
				EventSystem.current.SetSelectedGameObject(null);

			// The blink value climbs at 1.5 per second and, once it reaches 1, falls at 1.5 per
			// second, then turns back up at 0. The text alpha follows it, capped at 1.
			m_finalDemoScreenBlinkValue += Time.unscaledDeltaTime * m_finalDemoScreenBlinkMult;

			m_tempColor = blinkLeaveText.color;
			m_tempColor.a = Mathf.Min(1, m_finalDemoScreenBlinkValue);
			blinkLeaveText.color = m_tempColor;

			if(m_finalDemoScreenBlinkValue >= 1)
			{
				m_finalDemoScreenBlinkMult = -1.5f;
			}
			else if(m_finalDemoScreenBlinkValue <= 0)
			{
				m_finalDemoScreenBlinkMult = 1.5f;
			}

			// Any key ends the demo sequence by leaving to the main menu scene.
			if (Input.anyKeyDown)
			{
				_ExitToMainMenu();
			}
		}
		else if (VInput.Cancel.WasPressed ||
			(Input.GetMouseButtonDown(1) && !controlsScreen.IsWaiting()) ||
			VInput.Menu.WasPressed || m_backPressed)
		{
			// While a message box is up, the return comes before m_backPressed is cleared, so a
			// pending Back() still fires once the box closes.
			if (MessageBox.IsShown())
				return;

			m_backPressed = false;

			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

			// The graphics quality sub-buttons of the video screen are closed first, and the panel
			// stays open.
			if (videoScreen && videoScreen.optionsVideo && videoScreen.optionsVideo.graphicsQualityButtons && videoScreen.optionsVideo.graphicsQualityButtons.activeSelf)
			{
				videoScreen.optionsVideo.ShowMainButtons(true);
				return;
			}
			else if (IsScreenSet("scr_options"))
			{
				// Leaving the video panel saves the video options before the panel is dropped.
				if (m_currentPanel && m_currentPanel.name == "scr_video" && VideoOptions.Instance)
				{
					VideoOptions.Instance.SaveVideoOptions();
				}

				// With no panel open, back leaves options for the main screen. With a panel open,
				// it returns to the options list and re-enables its buttons.
				if (!m_currentPanel)
				{
					SetScreen("scr_main");
				}
				else
				{
					m_currentPanel = null;
					SetScreen("scr_options");
					EnableOptionsButtons(true);
				}
				return;
			}
			else if(tutorialScreen.gameObject.activeSelf)
			{
				TutorialMessage.ForceHide();
				m_currentPanel = null;
				SetScreen("scr_main");
				return;
			}
			else if(IsScreenSet("scr_main") && m_currentPanel == null)
			{
				ResumGame();
				return;
			}
			else if (m_currentPanel != null)
			{
				// A panel opened from the death screen returns to that screen, and a gamepad user
				// gets the load-last-game button selected.
				if(GuiMain.Instance.gameOver)
				{
					SetScreen("scr_main_dead");
					if (loadLastGameButton && VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
						loadLastGameButton.Select();
				}
				else
				{
					mainScreenNavigation.enabled = true;
					SetScreen("scr_main");
				}
				m_currentPanel = null;
			}
		}

        // Without mouse input, an empty selection is refilled with the first button of the open
        // panel, or else of the main screen, so gamepad navigation always has a starting point.
        if (!Game.mouseEnabled && !MessageBox.IsShown() && EventSystem.current)
        {
            if (EventSystem.current.currentSelectedGameObject == null)
            {
                if (m_currentPanel != null && !Game.mouseEnabled)
                {
                    SelectFirstButtonOnScreen(m_currentPanel);
                }
                else if (m_currentScreenName == "scr_main" && !Game.mouseEnabled)
                {
                    SelectFirstButtonOnScreen(m_currentScreen);
                }
            }
        }

		// If the selection has moved outside the open panel, it is pulled back to the panel's
		// first button.
		if (!Game.mouseEnabled && !MessageBox.IsShown() && EventSystem.current && EventSystem.current.currentSelectedGameObject != null)
		{
			if (m_currentPanel != null && !EventSystem.current.currentSelectedGameObject.transform.IsChildOf(m_currentPanel.transform))
			{
				if (!Game.mouseEnabled)
				{
					SelectFirstButtonOnScreen(m_currentPanel);
				}
			}
		}
	}

	//called when game is paused
	private void OnEnable()
	{
        // Awake normally sets Instance first. This covers an enable after OnDestroy cleared it on
        // another instance.
        if (Instance == null)
        {
			Instance = this;
        }

		if (initialButton != null)
		{
			// Stores the gameplay selection so OnDisable can give it back, then clears it so no
			// gameplay button stays selected in the menu.
			m_prevSelectedObject = EventSystem.current.currentSelectedGameObject;
			EventSystem.current.SetSelectedGameObject (null);
		}

		VInput.ResetVibration();

		Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);

		// Picks the main or death screen, applying it now and again after the frame ends.
		StartCoroutine(InitialSetMainScreen());

		if (m_saveButton)
		{
			m_saveButton.interactable = Game.savingEnabled;
		}
		if (deleteSaveButton)
		{
			deleteSaveButton.SetActive(true);
		}
		if (quitButton)
		{
			quitButton.SetActive(true);
		}
	}

	void OnDestroy()
	{
		VikingSerialization.onSaveDataLoadedFromDisk -= OnSaveDataLoadedFromDisk;
		VikingSerialization.onSaveDataSaved -= OnSaveDataSaved;
		VikingSerialization.onSavingError -= OnSaveDataSavingError;
		VikingSerialization.onLoadingError -= OnLoadingError;
		VInput.onInputDeviceChanged -= ChangeDevice;

		Instance = null;
	}

	//gets called on resume button
	private void OnDisable()
	{
		// Gives back the selection stored in OnEnable, then forgets it so a later disable does not
		// restore it twice.
		if (m_prevSelectedObject != null)
		{
			if (EventSystem.current)
			{
				EventSystem.current.SetSelectedGameObject(null);
				EventSystem.current.SetSelectedGameObject(m_prevSelectedObject);
			}
			m_prevSelectedObject = null;
		}

		// Shows the main HUD panel again and tells GuiMain that no fullscreen menu is open.
		if (GuiMain.Instance)
		{
			GuiMain.Instance.SetVisibleMainPanel(true);
			GuiMain.Instance.NotifyFullscreenMenu(false);
		}

		m_currentPanel = null;
	}

	#endregion

	#region GUI

	/// <summary>
	/// Only sets a flag; the step back itself happens in Update.
	/// </summary>
	public void Back()
	{
		m_backPressed = true;
	}

	public void ExitToSystem()
	{
		// After confirmation, the DEMO_GAMESCON mode plays the demo-exit sequence instead of
		// quitting the application.
		MessageBox.Show(10318, MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result)
		{
			if (result)
			{
				if(Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
				{
					_ShowGamesconDemoMessage();
				}
				else
				{
					Application.Quit();
				}
			}
		});
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
	}

	public void ResumGame()
	{
		// Ignored while a message box is visible, so a dialog cannot be left behind over gameplay.
		if (MessageBox.visible)
			return;

		// Input is reset and the game unpaused only when GuiMain accepts closing the menu. Play
		// stays paused while a tutorial message is visible.
		if (GuiMain.Instance.SetMenuEnabled(false))
		{
			VInput.ResetInput();

			Game.Instance.SetPaused(TutorialMessage.visible, true);
		}

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
	}

	public void ExitToMainMenu()
	{
		// Same confirmation as ExitToSystem, but a yes leads to _ExitToMainMenu outside the demo
		// mode.
		MessageBox.Show(10318, MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result)
		{
			if (result)
			{
				if(Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON)
				{
					_ShowGamesconDemoMessage();
				}
				else
				{
					_ExitToMainMenu();
				}
			}
		}
		);

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
	}

	public void LoadQuickSave()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

		// An empty name matches no screen, so every screen is hidden while the progress box shows.
		SetScreen(string.Empty);

		_loadingMsgBox = MessageBox.Show(GFLanguageManager.GetTextValue(8), MessageBox.Style.InfiniteProgress);

		// The search refreshes the save list before the quick-save info is read. A successful load
		// closes the progress box through OnSaveDataLoadedFromDisk, and a failure closes it
		// through OnLoadingError.
		VikingSerialization.Search(string.Empty, delegate (List<Serialization.FileMetaData> saveNames)
		{
			VikingSerialization.SaveFileInfo info = VikingSerialization.saveFiles.GetQuickSavedInfo(VikingSerialization.currentProfileIndex);
			if (info != null)
			{
				VikingSerialization.LoadGameFromDisk(info.name, VikingSerialization.SerializeMode.SkipSerialization, true);
			}
			else
			{
				// With no quick save the progress box is hidden and the main screen is restored.
				_loadingMsgBox.HideImpl();
				SetMainScreen();
			}
		});

	}

	public void LoadLastSave()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

		SetScreen(string.Empty);

		_loadingMsgBox = MessageBox.Show(GFLanguageManager.GetTextValue(8), MessageBox.Style.InfiniteProgress);

		VikingSerialization.Search(string.Empty, delegate (List<Serialization.FileMetaData> saveNames)
		{
			// Same flow as LoadQuickSave, but it picks the profile's most recent save.
			VikingSerialization.SaveFileInfo info = VikingSerialization.saveFiles.GetLastSavedInfo(VikingSerialization.currentProfileIndex);
			if (info != null)
			{
				VikingSerialization.LoadGameFromDisk(info.name, VikingSerialization.SerializeMode.SkipSerialization, true);
			}
			else
			{
				_loadingMsgBox.HideImpl();
				SetMainScreen();
			}
		});
	}

	/// <summary>
	/// Resets the blink state and starts the three-second fade timer that Update's demo phases run
	/// from.
	/// </summary>
	public void _ShowGamesconDemoMessage()
	{
		if(EventSystem.current)
			EventSystem.current.SetSelectedGameObject(null);

		SetScreen(string.Empty);

		m_finalDemoScreenBlinkValue = 0;
		m_finalDemoScreenBlinkMult = 1.5f;
		m_finalDemoScreenFadeValue = 0;
		baseDemoLeaveScreen.gameObject.SetActive(true);
		baseLeaveDemoImg.gameObject.SetActive(true);
		blinkLeaveText.gameObject.SetActive(false);
		m_finalDemoScreenFadeTimer = 3;
	}

	/// <summary>
	/// True from the moment the demo-exit image is shown by _ShowGamesconDemoMessage.
	/// </summary>
	public bool IsEndingDemoGame()
	{
		return baseLeaveDemoImg.gameObject.activeSelf;
	}

	public void _ExitToMainMenu()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
		// In the DEMO_GAMESCON mode the menu stays active, since its Update is what calls this at
		// the end of the demo sequence.
		if(Game.demo_mode != Game.GAME_MODE.DEMO_GAMESCON)
			gameObject.SetActive(false);
		// The game is unpaused before the scene change to the main menu.
		Game.Instance.SetPaused(false, true);
		Game.Instance.ChangeScene(Game.GetMainMenuScene(), true, false, Game.GetMainMenuScene());
	}

	public void SelectItem(Image image)
	{
		// The image must carry a GuiSelector, or GetComponent returns null and the call throws.
		image.GetComponent<GuiSelector>().Select();
	}

	public void DeselectItem(Image image)
	{
		image.GetComponent<GuiSelector>().Deselect();
	}

	public void SelectButton(GuiSelector selector)
	{
		selector.Select ();
	}
	
	public void DeselectButton(GuiSelector selector)
	{
		selector.Deselect ();
	}

	public void SetTutorialScreen()
	{
		// Sends a pointer-exit to the selected object so its hover highlight is cleared before the
		// screens switch.
		if (EventSystem.current.currentSelectedGameObject != null)
		{
			ExecuteEvents.Execute<IPointerExitHandler>(
				EventSystem.current.currentSelectedGameObject,
				new PointerEventData(EventSystem.current),
				ExecuteEvents.pointerExitHandler);
		}

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
		SetScreen("scr_tutorials");
	}

	public void SetOptionsScreen()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
        SetScreen("scr_options");
		// Re-enables the options buttons. For a gamepad, EnableOptionsButtons also reselects the
		// last chosen option.
		EnableOptionsButtons(true);                
    }
                
    public void SetVideoScreen()
    {
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
        SetPanel("scr_video");
		EnableOptionsButtons(false);
		// Stored so that returning from this panel reselects the video button, which is index 2 of
		// optionsButtons.
		m_lastOptionSelected = 2;

		if (videoScreen && videoScreen.optionsVideo)
			videoScreen.optionsVideo.ShowMainButtons(true);
    }

	public void SetGameplayScreen()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
		SetPanel("scr_gameplay");
		EnableOptionsButtons(false);
		m_lastOptionSelected = 0;
	}

	public void SetControlsScreen()
	{
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
		SetPanel("scr_controls");
		EnableOptionsButtons(false);
		m_lastOptionSelected = 1;
	}

	public void SetMainScreen()
	{
		mainScreenNavigation.enabled = true;
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
		SetScreen("scr_main");
	}

    public void SetAudioScreen()
    {
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
        SetPanel("scr_audio");
		EnableOptionsButtons(false);
		m_lastOptionSelected = 3;
    }

	public void SendFeedback()
	{
		// Opens a mail draft through UnityUtils.MailTo, with localized subject and body texts.
		UnityUtils.MailTo("support@studio.example", GFLanguageManager.GetText(202849), GFLanguageManager.GetText(202850));
		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
	}

	#endregion

	#region Helper_functions

	private void EnableOptionsButtons(bool value)
	{
		// Clears the selection first, so a button made non-interactable cannot stay selected.
		EventSystem.current.SetSelectedGameObject(null);

		for (int i = 0; i < optionsButtons.Count; i++)
			optionsButtons[i].interactable = value;

		// Only a gamepad gets an automatic selection. It is the last options button used, or the
		// screen's first button when none has been used yet.
		if (value && m_currentScreen && VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
		{
			if (m_lastOptionSelected != -1)
			{
				if (optionsButtons[m_lastOptionSelected] != null)
				{
					EventSystem.current.SetSelectedGameObject(optionsButtons[m_lastOptionSelected].gameObject);
					optionsButtons[m_lastOptionSelected].Select();
				}
			}
			else
			{
				SelectFirstButtonOnScreen(m_currentScreen);
			}
		}
	}

	/// <summary>
	/// Builds the save list. Slots from SlotReserveCount up to MaxSlotCount-1 start free, and each
	/// found save in a non-reserved slot removes its slot. For example, with a reserve of 2 and a
	/// maximum of 5, the free slots start as {2,3,4}; saves in slots 0 and 3 leave {2,4}.
	/// </summary>
	private void ConstructSaveGameScreen(List<Serialization.FileMetaData> searchResults)
	{
		_foundSaveNames = searchResults;

		var loadSlots = new List<GuiLoadList.LoadSlotInfo>();

		List<int> freeSlots = new List<int>();
		for (var i = VikingSerialization.SlotReserveCount; i < VikingSerialization.MaxSlotCount; ++i)
		{
			freeSlots.Add(i);
		}
		for (var i = 0; i < searchResults.Count; ++i)
		{
			VikingSerialization.SaveFileInfo info = VikingSerialization.saveFiles.GetSaveInfo(searchResults[i].saveName);
			// Saves in reserved slots are neither shown nor able to free a slot.
			if (info.slotIndex < VikingSerialization.SlotReserveCount) continue;
			freeSlots.RemoveAll(s => s == info.slotIndex);
		}

		_buttonToSlotMapping.Clear();

		// add new one
		if (freeSlots.Count > 0)
		{
			var buttonNew = (GameObject)Instantiate(saveGameButtonPrefab, new Vector3(0, 0, 0), Quaternion.identity);
			buttonNew.transform.SetParent(saveButtonContainer, false);

			var guiButtonNew = buttonNew.GetComponent<GuiSnapshotButton>();
			// Button indexes equal their position in m_saveButtonSlots, which SetSaveGameScreen
			// clears first, so the new entry gets index 0.
			guiButtonNew.index = m_saveButtonSlots.Count;

			var auxButtonToSlot = new ButtonSlot();
			auxButtonToSlot.slotIndex = freeSlots[0];

			_buttonToSlotMapping.Add(guiButtonNew.index, auxButtonToSlot);

			guiButtonNew.mapInfo.text = string.Empty;
			guiButtonNew.mapName.text = GFLanguageManager.GetText(200874);
			m_saveButtonSlots.Add(buttonNew);

			GuiLoadList.LoadSlotInfo slotInfo = new GuiLoadList.LoadSlotInfo();

			slotInfo.snapShotIndex = guiButtonNew.index;
			slotInfo.name = GFLanguageManager.GetTextValue(200874);
			slotInfo.date = string.Empty;

			loadSlots.Add(slotInfo);

			// The instantiated buttons stay inactive; guiSaveList shows the entries through
			// RefillSlots.
			buttonNew.SetActive(false);
		}

		for (var i = 0; i < searchResults.Count; ++i)
		{			
			string saveName = searchResults[i].saveName;

			VikingSerialization.SaveFileInfo info = VikingSerialization.saveFiles.GetSaveInfo(saveName);

			if (info.slotIndex < VikingSerialization.SlotReserveCount) continue;

			// Each save button sits 94 units below the previous one, matching the container height
			// set below.
			var button = (GameObject)Instantiate(saveGameButtonPrefab, new Vector3(0, m_saveButtonSlots.Count * -94, 0), Quaternion.identity);
			button.transform.SetParent(saveButtonContainer, false);
			
			var guiButton = button.GetComponent<GuiSnapshotButton>();
			guiButton.index = m_saveButtonSlots.Count;
			
			var auxButtonToSlot = new ButtonSlot();
			auxButtonToSlot.saveName = saveName;
			auxButtonToSlot.slotIndex = info.slotIndex;

			_buttonToSlotMapping.Add(guiButton.index, auxButtonToSlot);

			System.DateTime time = info.GetTimeCreated();
			string strTime = Utils.FormatTimeAccordingToLanguage(time);

			guiButton.mapInfo.text = strTime;
			guiButton.mapName.text = GFLanguageManager.GetTextValue(info.displayName);
			m_saveButtonSlots.Add(button);

			GuiLoadList.LoadSlotInfo slotInfo = new GuiLoadList.LoadSlotInfo();

			slotInfo.snapShotIndex = guiButton.index;

			// The custom name from the save details wins over the localized display name whenever
			// it differs from the empty string.
			if(searchResults[i] != null && searchResults[i].details != null && searchResults[i].details.customName != string.Empty)
			{
				slotInfo.name = searchResults[i].details.customName;
			}
			else
			{
				slotInfo.name = GFLanguageManager.GetTextValue(info.displayName);
			}
			slotInfo.date = strTime;
			slotInfo.mask = info.userData;

			loadSlots.Add(slotInfo);

			button.SetActive(false);
		}

		if (saveScreenSlider != null)
		{
			saveScreenSlider.SetActive(false);
		}

		// Explicit up/down links chain the buttons in list order, so the first has no up target
		// and the last has no down target.
		for (int i = 0; i < m_saveButtonSlots.Count; i++)
		{
			Button buttonInfo = m_saveButtonSlots[i].GetComponent<Button>();
			Navigation nav;
			nav = new Navigation();
			nav.mode = Navigation.Mode.Explicit;
			if (i + 1 < m_saveButtonSlots.Count)
			{
				nav.selectOnDown = m_saveButtonSlots[i + 1].GetComponent<Button>();
			}

			if (i - 1 >= 0)
			{
				nav.selectOnUp = m_saveButtonSlots[i - 1].GetComponent<Button>();
			}

			buttonInfo.navigation = nav;
		}

		Vector3 newSizeDelta = saveButtonContainer.GetComponent<RectTransform>().sizeDelta;
		// The container is 94 units tall per button; for example, five entries give a height of
		// 470.
		newSizeDelta.y = m_saveButtonSlots.Count * 94f;
		saveButtonContainer.GetComponent<RectTransform>().sizeDelta = newSizeDelta;

		guiSaveList.RefillSlots(loadSlots);
	}

	public void SetSaveGameScreen()
	{
        // Navigation of the main screen is turned off before the early return below, so a rejected
        // save screen leaves it off until another screen turns it back on.
        mainScreenNavigation.enabled = false;

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
		if (EventSystem.current.currentSelectedGameObject != null)
		{
			ExecuteEvents.Execute<IPointerExitHandler>(
				EventSystem.current.currentSelectedGameObject,
				new PointerEventData(EventSystem.current),
				ExecuteEvents.pointerExitHandler);
		}

		// With the game over or saving disabled, no save panel opens.
		if (GuiMain.Instance.gameOver || !Game.savingEnabled) {
			return;
		}

        SetPanel("scr_save");

		//clear current list of save game button slots
		foreach (GameObject go in m_saveButtonSlots)
		{
			Destroy(go);
		}

		SaveResetScroll();

		m_saveButtonSlots.Clear();

		guiSaveList.Clear();

		VikingSerialization.Search(string.Empty, delegate (List<Serialization.FileMetaData> saveNames)
		{
			// Only saves of profile 0 are listed.
			List<Serialization.FileMetaData> filteredSaveNames = VikingSerialization.FilterSaveNamesForProfile(saveNames, 0);

			ConstructSaveGameScreen(filteredSaveNames);
		});
    }

	/// <summary>
	/// Builds the load list from every found save, reserved slots included, in the order given.
	/// Each load mapping holds only the save name.
	/// </summary>
	private void ConstructLoadGameScreen(List<Serialization.FileMetaData> searchResults)
	{
		_foundSaveNames = searchResults;

		var loadSlots = new List<GuiLoadList.LoadSlotInfo>();

		int numberOfButtonsCreated = 0;

		_buttonToSlotMapping.Clear();

		for (var i = 0; i < searchResults.Count; ++i)
		{
			VikingSerialization.SaveFileInfo info = VikingSerialization.saveFiles.GetSaveInfo(searchResults[i].saveName);

			var button = (GameObject)Instantiate(loadGameButtonPrefab, new Vector3(0, numberOfButtonsCreated * -94, 0), Quaternion.identity);
			button.transform.SetParent(loadButtonContainer, false);

			numberOfButtonsCreated++;

			var guiButton = button.GetComponent<GuiSnapshotButton>();
			guiButton.index = m_loadButtonSlots.Count;
			
			var auxButtonToSlot = new ButtonSlot();
			auxButtonToSlot.saveName = info.name;
			
			_buttonToSlotMapping.Add(guiButton.index, auxButtonToSlot);
			
			System.DateTime time = info.GetTimeCreated();
			string strTime = Utils.FormatTimeAccordingToLanguage(time);

			guiButton.mapInfo.text = strTime;
			guiButton.mapName.text = GFLanguageManager.GetTextValue(info.displayName);
			m_loadButtonSlots.Add(button);

			GuiLoadList.LoadSlotInfo slotInfo = new GuiLoadList.LoadSlotInfo();

			slotInfo.snapShotIndex = guiButton.index;

			// Slots 0 and 1 get a localized suffix after the display name, and other slots use the
			// custom name when one is set.
			if (info.slotIndex == 0)
			{
				slotInfo.name = GFLanguageManager.GetTextValue(info.displayName) + " (" + GFLanguageManager.GetTextValue(10305) + ")";
			}
			else if (info.slotIndex == 1)
			{
				slotInfo.name = GFLanguageManager.GetTextValue(info.displayName) + " (" + GFLanguageManager.GetTextValue(204425) + ")";
			}
			else if(searchResults[i] != null && searchResults[i].details != null && searchResults[i].details.customName != string.Empty)
			{
				slotInfo.name = searchResults[i].details.customName;
			}
			else
			{
				slotInfo.name = GFLanguageManager.GetTextValue(info.displayName);
			}
			slotInfo.date = strTime;
			slotInfo.mask = info.userData;

			loadSlots.Add(slotInfo);

			button.SetActive(false);
		}

		if (loadScreenSlider != null)
		{
			loadScreenSlider.SetActive(false);
		}

		for (int i = 0; i < m_loadButtonSlots.Count; i++)
		{
			Button b = m_loadButtonSlots[i].GetComponent<Button>();
			Navigation nav;
			nav = new Navigation();
			nav.mode = Navigation.Mode.Explicit;
			if (i + 1 < m_loadButtonSlots.Count)
			{
				nav.selectOnDown = m_loadButtonSlots[i + 1].GetComponent<Button>();
			}
			
			if (i - 1 >= 0)
			{
				nav.selectOnUp = m_loadButtonSlots[i - 1].GetComponent<Button>();
			}

			b.navigation = nav;
		}

		Vector3 newSize = loadButtonContainer.GetComponent<RectTransform>().sizeDelta;
		newSize.y = numberOfButtonsCreated * 94f;
		loadButtonContainer.GetComponent<RectTransform>().sizeDelta = newSize;

		// On the death screen, SetScreen(string.Empty) hides every object without changing
		// m_currentScreen, and SetPanel then shows only the load panel.
		if (GuiMain.Instance.gameOver)
		{
			SetScreen(string.Empty);
			SetPanel("scr_load");
		}

		loadBackground.SetActive(true);

		guiLoadList.RefillSlots(loadSlots);
	}

	public void SetLoadGameScreen()
	{
        mainScreenNavigation.enabled = false;

		GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
		if (EventSystem.current != null)
		{
			ExecuteEvents.Execute<IPointerExitHandler>(
				EventSystem.current.currentSelectedGameObject,
				new PointerEventData(EventSystem.current),
				ExecuteEvents.pointerExitHandler);
		}

        SetPanel("scr_load");

		//clear current list of load game button slots
		foreach (GameObject go in m_loadButtonSlots)
		{
			Destroy(go);
		}

		LoadResetScroll();

		m_loadButtonSlots.Clear();

		guiLoadList.Clear();

		// Results are filtered to profile 0 and ordered by SortSaveNamesByTime before the buttons
		// are built.
		VikingSerialization.Search(string.Empty, delegate (List<Serialization.FileMetaData> saveNames)
		{
			List<Serialization.FileMetaData> filteredSaveNames = VikingSerialization.FilterSaveNamesForProfile(saveNames, 0);
			List<Serialization.FileMetaData> sortedPotions = VikingSerialization.SortSaveNamesByTime(filteredSaveNames);
			
			ConstructLoadGameScreen(sortedPotions);
		});
    }

	public void SaveResetScroll()
	{
		// The scroll state is reset only while the menu is active, so the save list then starts at
		// the top with the first selection counted as a downward move.
		if (gameObject.activeSelf)
		{
			m_saveSelectIndexPrev = -1;
			m_saveCounterScroll = 0;

			RectTransform rt = saveButtonContainer.GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 0);
		}
	}

	/// <summary>
	/// Only one of the two calls can act, since the new index is either above or below the previous
	/// one (or equal, when neither acts).
	/// </summary>
	public void SaveScrollCounter(GuiSnapshotButton snapButton)
	{
		SaveScrollDown(snapButton);
		SaveScrollUp(snapButton);
	}

	/// <summary>
	/// Counts rows moved down within a four-row window. Selecting indexes 0 to 3 raises the counter
	/// to 4; index 4 would make it 5, so it stays at 4 and the container moves up 94 units to bring
	/// the row into view.
	/// </summary>
	public void SaveScrollDown(GuiSnapshotButton snapButton)
	{
		if (m_saveSelectIndexPrev < snapButton.index)
		{
			m_saveSelectIndexPrev = snapButton.index;
			m_saveCounterScroll++;
			
			if (m_saveCounterScroll > 4)
			{
				m_saveCounterScroll--;
				saveButtonContainer.GetComponent<RectTransform>().anchoredPosition =
					new Vector2(saveButtonContainer.GetComponent<RectTransform>().anchoredPosition.x,
					saveButtonContainer.GetComponent<RectTransform>().anchoredPosition.y + 94);
			}
		}
	}

	/// <summary>
	/// The reverse of SaveScrollDown. When moving up would drop the counter to 0, it stays at 1 and
	/// the container moves down 94 units.
	/// </summary>
	public void SaveScrollUp(GuiSnapshotButton snapButton)
	{
		if (m_saveSelectIndexPrev > snapButton.index)
		{
			m_saveSelectIndexPrev = snapButton.index;
			m_saveCounterScroll--;

			if (m_saveCounterScroll <= 0)
			{
				m_saveCounterScroll++;
				saveButtonContainer.GetComponent<RectTransform>().anchoredPosition =
					new Vector2(saveButtonContainer.GetComponent<RectTransform>().anchoredPosition.x,
					saveButtonContainer.GetComponent<RectTransform>().anchoredPosition.y - 94);
			}
		}
	}

	/// <summary>
	/// Same reset as SaveResetScroll, applied to the load list.
	/// </summary>
	public void LoadResetScroll()
	{
		if (gameObject.activeSelf)
		{
			m_loadSelectIndexPrev = -1;
			m_loadCounterScroll = 0;

			RectTransform rt = loadButtonContainer.GetComponent<RectTransform>();
			rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 0);
		}
	}

	public void LoadScrollCounter(GuiSnapshotButton snapButton)
	{
		LoadScrollDown(snapButton);
		LoadScrollUp(snapButton);
	}

	/// <summary>
	/// Same four-row window logic as SaveScrollDown, applied to the load list.
	/// </summary>
	public void LoadScrollDown(GuiSnapshotButton snapButton)
	{
		if (m_loadSelectIndexPrev < snapButton.index)
		{
			m_loadSelectIndexPrev = snapButton.index;
			m_loadCounterScroll++;
			
			if (m_loadCounterScroll > 4)
			{
				m_loadCounterScroll--;
				loadButtonContainer.GetComponent<RectTransform>().anchoredPosition =
					new Vector2(loadButtonContainer.GetComponent<RectTransform>().anchoredPosition.x,
					loadButtonContainer.GetComponent<RectTransform>().anchoredPosition.y + 94);
			}
		}
	}

	/// <summary>
	/// Same logic as SaveScrollUp, applied to the load list.
	/// </summary>
	public void LoadScrollUp(GuiSnapshotButton snapButton)
	{
		if (m_loadSelectIndexPrev > snapButton.index)
		{
			m_loadSelectIndexPrev = snapButton.index;
			m_loadCounterScroll--;
			
			if (m_loadCounterScroll <= 0)
			{
				m_loadCounterScroll++;
				loadButtonContainer.GetComponent<RectTransform>().anchoredPosition =
					new Vector2(loadButtonContainer.GetComponent<RectTransform>().anchoredPosition.x,
					loadButtonContainer.GetComponent<RectTransform>().anchoredPosition.y - 94);
			}
		}
	}

	/// <summary>
	/// Switching to a gamepad hides the cursor and reselects a button in the open panel or screen.
	/// Switching to another device shows the cursor and drops gamepad highlights.
	/// </summary>
	public void ChangeDevice(VInput.InputDevice newDevice)
	{
		if(newDevice == VInput.InputDevice.Gamepad)
		{
			Cursor.visible = false;

			// The video and controls panels return without any change, leaving their selection as
			// it is.
			if (m_currentPanel)
			{
				if (m_currentPanel.name == "scr_gameplay" && gameplayScreen)
				{
					gameplayScreen.optionsGameplay.DeselectButtons();
					gameplayScreen.optionsGameplay.SelectFirstButton();
				}
				else if (m_currentPanel.name == "scr_video" && videoScreen)
				{
					return;
				}
				else if (m_currentPanel.name == "scr_audio" && audioScreen)
				{
					audioScreen.optionsAudio.DeselectButtons();
					audioScreen.optionsAudio.SelectFirstButton();
				}
				else if (m_currentPanel.name == "scr_controls" && controlsScreen)
				{
					return;
				}
			}
			else if (m_currentScreen)
			{
				if (m_currentScreen.name == "scr_options")
				{
					SelectFirstButtonOnScreen(m_currentScreen);
				}

				if (m_currentScreenName == "scr_main_dead" && loadLastGameButton)
				{
					loadLastGameButton.Select();
				}
			}
		}
		else
		{
			Cursor.visible = true;

			if (m_currentPanel)
			{
				if (m_currentPanel.name == "scr_gameplay" && gameplayScreen)
				{
					gameplayScreen.optionsGameplay.DeselectButtons();
				}
				else if (m_currentPanel.name == "scr_video" && videoScreen)
				{
					return;
				}
				else if (m_currentPanel.name == "scr_audio" && audioScreen)
				{
					audioScreen.optionsAudio.DeselectButtons();
				}
				else if (m_currentPanel.name == "scr_controls" && controlsScreen)
				{
					return;
				}
			}
			else if (m_currentScreen)
			{
				if (m_currentScreenName == "scr_main_dead" && loadLastGameButton)
				{
					if (EventSystem.current)
						EventSystem.current.SetSelectedGameObject(null);
				}
			}
		}
	}

	public void ShowGamecard()
	{
	}

	public void ShowCoopPartnerGamecard()
	{
	}

	public void _ShowGamecard(string target)
	{
	}

	protected void InitializeScreens()
	{
		// Passing true includes inactive children, so screens hidden in the scene are still found.
		Transform[] allTransforms = GetComponentsInChildren<Transform>(true);

		foreach (Transform child in allTransforms)
		{
			if (child.name.Contains("scr_"))
			{
				m_screens.Add(child.gameObject);
			}
		}
	}

	/// <summary>
	/// Looks at the first object with that exact name. It returns false when none exists, or when
	/// that object is inactive itself.
	/// </summary>
	public bool IsScreenSet(string screenName)
	{
		foreach (var screen in m_screens)
		{
			if (screen.name == screenName)
			{
				return screen.activeSelf;
			}
		}

		return false;
	}

	/// <summary>
	/// The Dictionary indexer throws for an index missing from the latest build. The "new save"
	/// entry returns a null name.
	/// </summary>
	public string GetSnapshotFilename(int idx)
	{
		ButtonSlot slot = _buttonToSlotMapping[idx];
		return slot.saveName;
	}

	public void LoadSnapshot(int idx)
	{
		// Hides every screen, shows the progress box, then loads the chosen save with full
		// serialization. The event handlers close the box.
		SetScreen(string.Empty);
		ButtonSlot buttonSlot = _buttonToSlotMapping[idx];

		_loadingMsgBox = MessageBox.Show(GFLanguageManager.GetTextValue(8), MessageBox.Style.InfiniteProgress);

		VikingSerialization.LoadGameFromDisk(buttonSlot.saveName, VikingSerialization.SerializeMode.SerializeEverything, true);
	}

	public void SaveSnapshot(int idx, string customName)
	{
		// Does nothing while another save or load is in progress.
		if (VikingSerialization.IsSavingDone() && VikingSerialization.IsLoadingDone())
		{
			ButtonSlot buttonSlot = _buttonToSlotMapping[idx];
			VikingSerialization.SaveFileInfo info = null;

			if (!string.IsNullOrEmpty(buttonSlot.saveName))
			{
				info = VikingSerialization.saveFiles.GetSaveInfo(buttonSlot.saveName);
			}

			// A slot with no save name, or with no stored info, is saved directly. An existing
			// save first asks for overwrite confirmation.
			if (info == null)
			{
				VikingSerialization.SaveGame(buttonSlot.slotIndex, VikingSerialization.SerializeMode.SerializeEverything, true, null, null, null, customName);
                mainScreenNavigation.enabled = true;
                // SetPanel(null) matches no panel, so it hides every object except the current
                // screen.
                SetPanel(null);
                _savingWaitBox = MessageBox.Show(8, MessageBox.Style.InfiniteProgress);
            }
			else
			{				
				SetPanel(null);

				_overwriteSaveMsgBox = MessageBox.Show(GFLanguageManager.GetText(10319), MessageBox.Style.YesNo, delegate (MessageBox.DialogResult result)
				{
					if (result.button == MessageBox.ResultButton.Yes)
					{
						VikingSerialization.SaveGame(buttonSlot.slotIndex, VikingSerialization.SerializeMode.SerializeEverything, true, null, null, info, customName);
                        mainScreenNavigation.enabled = true;
                        SetPanel(null);
                        _savingWaitBox = MessageBox.Show(8, MessageBox.Style.InfiniteProgress);
                    }
					else
					{
						// Declining the overwrite rebuilds and reopens the save list.
						SetSaveGameScreen();
					}
				});
			}
		}
	}

	/// <summary>
	/// Set the specified panelName on current screen.
	/// </summary>
	/// <param name="panelName">The name of the gameobject panel.</param>
	public bool SetPanel(string panelName)
	{
		// Deselects every selector on the current screen, shows the named panel, and hides
		// everything else except the current screen. It returns whether the panel exists.
		bool found = false;

		VInput.ResetInput();

		if (m_currentScreen)
		{
			GuiSelector[] allSelectorInCurrentScreen = m_currentScreen.GetComponentsInChildren<GuiSelector>();
			if (allSelectorInCurrentScreen != null)
			{
				foreach (GuiSelector gs in allSelectorInCurrentScreen)
				{
					gs.Deselect();
				}
			}
		}

		foreach (GameObject screen in m_screens)
		{
			if (screen.name == panelName)
			{
                screen.SetActive(true);

				Button[] buttons = screen.transform.GetComponentsInChildren<Button>();
				// Only the first active, interactable button gets attention. Without mouse input
				// its selectors are highlighted and it becomes the EventSystem selection.
				foreach (Button b in buttons)
				{
					if (b.gameObject.activeInHierarchy && b.interactable)
					{
						if(EventSystem.current)
						{
							GuiSelector[] selectors = b.GetComponentsInChildren<GuiSelector>();

							// A button with no GuiSelector of its own uses the selectors under its
							// parent, inactive ones included.
							if(selectors == null || selectors.Length == 0)
							{
								selectors = b.transform.parent.GetComponentsInChildren<GuiSelector>(true);
							}

							foreach (GuiSelector gs in selectors)
							{
								if(!Game.mouseEnabled)
								{
									gs.Select();
								}
							}

							if(!Game.mouseEnabled)
							{
								EventSystem.current.SetSelectedGameObject(b.gameObject);
							}
						}

						break;
					}
				}

				// m_currentPanel is replaced only when a panel is found.
				m_currentPanel = screen;
				found = true;
			}
			else if(screen.name != m_currentScreen.name)
			{
				screen.SetActive(false);
			}
		}

		return found;
	}

	/// <summary>
	/// Sets the first screen that match the screen name. This will deactivate all other screens if found.
	/// </summary>
	/// <param name="screenName">The name of the gameobject screen.</param>
	public bool SetScreen(string screenName)
	{
		// Unlike SetPanel, this hides every other object, including any open panel, and never sets
		// the EventSystem selection. Update fills that in on its next frame.
		EventSystem.current.SetSelectedGameObject(null);

		bool found = false;

		VInput.ResetInput();

		if (m_currentScreen)
		{
			GuiSelector[] allSelectorInCurrentScreen = m_currentScreen.GetComponentsInChildren<GuiSelector>();
			if (allSelectorInCurrentScreen != null)
			{
				foreach (GuiSelector gs in allSelectorInCurrentScreen)
				{
					gs.Deselect();
				}
			}
		}

		foreach (GameObject screen in m_screens)
		{
			if (screen.name == screenName)
			{
				screen.SetActive(true);

				Button[] buttons = screen.transform.GetComponentsInChildren<Button>();
				foreach (Button b in buttons)
				{
					if (b.gameObject.activeInHierarchy && b.interactable)
					{
						if(EventSystem.current)
						{
							GuiSelector[] selectors = b.GetComponentsInChildren<GuiSelector>();
							
							if(selectors == null || selectors.Length == 0)
							{
								selectors = b.transform.parent.GetComponentsInChildren<GuiSelector>(true);
							}
							
							foreach (GuiSelector gs in selectors)
							{
								// Options buttons are not highlighted here; EnableOptionsButtons
								// handles their selection.
								if(!Game.mouseEnabled && screenName != "scr_options")
								{
									gs.Select();
								}
							}
						}

						break;
					}
				}

				m_currentScreenName = screenName;
				m_currentScreen = screen;
				found = true;
			}
			else
			{
				screen.SetActive(false);
			}
		}

		return found;
	}

	private IEnumerator InitialSetMainScreen()
	{
		// Applies the screen immediately and again after the frame ends, then picks the load
		// button for a gamepad on the death screen.
		if(Game.dreamPlayer && GuiMain.Instance.gameOver)
		{
			baseLogo.SetActive(false);
			deadLogo.SetActive(true);
			SetScreen("scr_main_dead");

			yield return new WaitForEndOfFrame();
			SetScreen ("scr_main_dead");

			if (loadLastGameButton && VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
				loadLastGameButton.Select();
		}
		else
		{
			baseLogo.SetActive(true);
			deadLogo.SetActive(false);
			SetScreen("scr_main");

			yield return new WaitForEndOfFrame();
			SetScreen ("scr_main");

			if(tutorialButton)
			{
				// The tutorial button is shown only when at least one entry of
				// GameStats.availableTutorials is true.
				tutorialButton.SetActive(false);

				for (int i = 0; i < GameStats.availableTutorials.Length; i++)
				{
					if (GameStats.availableTutorials[i])
					{
						tutorialButton.SetActive(true);
					}
				}
			}
		}
	}

	#endregion Helper_functions

	#region Event_Handlers

	public void SaveOptions()
	{
		// Writes to slot 0 with SkipSerialization.
		VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SkipSerialization, true);
	}

	protected void SelectFirstButtonOnScreen(GameObject screen)
	{
		if (screen != null)
		{          
			// GetComponentInChildren without includeInactive finds only active buttons, so a
			// screen with none selects nothing.
			Button firstButton = screen.transform.GetComponentInChildren<Button>();
            if (firstButton != null)
            {
				EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
            }
		}
	}


	//called when game is starting
	protected void _DoGoIntoGame()
	{
		// Returns without action until save data is loaded. Then it loads the "loading" scene,
		// which should continue with the save's last scene.
		if(!VikingSerialization.IsSaveDataLoaded())
		{
			return;
		}

		GuiLoading.sceneName = VikingSerialization.gameSave.GetLastSceneName();
		Game.fromMenu = true;
		SceneManager.LoadScene("loading", LoadSceneMode.Single);
	}

	protected void OnSaveDataLoadedFromDisk(string saveName, VikingSerialization.State state)
	{
		// Only loads in the Loading state close the progress box.
		if (state != VikingSerialization.State.Loading)
		{
			return;
		}

		MessageBox.Hide(ref _loadingMsgBox);
	}

	private void OnSaveDataSaved(VikingSerialization.State serializationState)
	{
		// Check if it was started from the ingame menu
		if (_savingWaitBox != null && serializationState == VikingSerialization.State.Saving)
		{
			MessageBox.Hide(ref _savingWaitBox);

            if (gameObject.activeSelf)
            {
				// When the menu is still open, a confirmation box appears, and closing it resumes
				// the game.
				MessageBox.Show(GFLanguageManager.GetTextValue(90062), MessageBox.Style.Ok, delegate (MessageBox.DialogResult res)
                {
                    ResumGame();
                });
            }
		}
	}

	private void OnSaveDataSavingError(Serialization.SaveError err, VikingSerialization.State serializationState)
	{
		// The wait box is closed on any saving error. An open menu returns to a rebuilt save list.
		MessageBox.Hide(ref _savingWaitBox);

        if (gameObject.activeSelf)
        {
            SetSaveGameScreen();
        }
    }

	protected void OnLoadingError(string saveName, Serialization.LoadError err, VikingSerialization.State state)
	{
		MessageBox.Hide(ref _loadingMsgBox);

		// For a corrupted save, the box names the save, and on confirmation that save is deleted
		// before returning to the main screen. Other errors reopen the load list.
		if(err == Serialization.LoadError.SaveDataCorrupted)
		{
			MessageBox.Show(string.Format("{0}\n{1}", GFLanguageManager.GetText(202200), saveName), MessageBox.Style.Ok, delegate (MessageBox.DialogResult res)
			{
				VikingSerialization.Delete(saveName, delegate (Serialization.DeleteResult _res)
				{
					if (gameObject.activeSelf)
					{
						SetMainScreen();
					}
				});
			});
		}
		else if (gameObject.activeSelf)
		{
			SetLoadGameScreen();
		}

	}
	#endregion Event_Handlers

	/// <summary>
	/// Name of the open panel, or an empty string when none is open.
	/// </summary>
	public string currentPanel
	{
		get
		{
			return m_currentPanel != null ? m_currentPanel.name : string.Empty;
		}
	}
}
