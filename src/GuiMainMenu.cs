/*
 * Runs the main menu. It gathers every child object whose name contains "scr_", shows one at a
 * time, and keeps keyboard, gamepad and mouse focus inside the active screen or panel. It also
 * handles back presses and sequences the startup splash, the options panels, the load list and the
 * credits video. Each frame, Update polls the save system: it marks the splash ready once saves
 * are usable, writes a scheduled save once every save operation is idle, and, when a game start is
 * pending, waits for saving and loading to finish before switching to the loading scene.
 * Save-system callbacks registered in Start and cleared in OnDestroy turn load results and errors
 * into screen changes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LorvoZa.ImageEffects;
using Steamworks;
using System.IO;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class GuiMainMenu : MonoBehaviour {
    /// <summary>
    /// Seconds, measured from GuiMainMenuLoad.ShowTime, that UpdateSplashScreen keeps the autosave
    /// notice visible and refuses to leave the splash. The count only matters once the splash has
    /// been marked ready.
    /// </summary>
    public static readonly float AutoSaveTextMinDuration = 6f;
    /// <summary>
    /// Start first copies the current quality shadow distance into Game.OriginalShadowDistance and
    /// then replaces it with this value while the menu is shown.
    /// </summary>
    public static readonly float MainMenuShadowDistance = 150f;
    public const string DefaultHeroName = "Urz'Rha";
    /// <summary>
    /// The screen names must equal the GameObject names collected by InitializeScreens, because
    /// SetScreen matches screens by exact name. UpdateKeyboardControls switches on
    /// m_currentScreenName using these same constants.
    /// </summary>
    public const string SplashScreenName = "scr_splash";
    public const string MainScreenName = "scr_main";
    public const string ConfigSettingsScreenName = "scr_config_settings";
    public const string DifficultyScreenName = "scr_difficulty";
    public const string OptionsScreenName = "scr_options";
    public const string CreditsScreenName = "scr_credits";
    /// <summary>
    /// The audio, video, gameplay, controls and chapters names are not separate screen objects
    /// here. The Enable*Panel methods write them into m_currentScreenName so that the back handling
    /// knows which panel is open.
    /// </summary>
    public const string AudioScreenName = "scr_audio";
    public const string LoadGameScreenName = "scr_load_game";
    public const string IntroScreenName = "scr_intro";
    public const string VideoScreenName = "scr_video";
    public const string GameplayScreenName = "scr_gameplay";
    public const string ControlsScreenName = "scr_controls";
    public const string ChaptersScreenName = "scr_test_chapters";

    /// <summary>
    /// Set in Awake and reset to null in OnDestroy, so it is only valid while this menu object
    /// exists.
    /// </summary>
    public static GuiMainMenu Instance = null;
    /// <summary>
    /// When this is true, the next SetMainScreen clears it and plays the credits video, returning
    /// to the main screen when the video finishes or is skipped. GoToSplashScreen clears it without
    /// playing anything.
    /// </summary>
    public static bool CreditsQueued = false;

    // Panel control
    public UnityEngine.UI.CanvasScaler scaler;
    public GameObject slotDeleteButton = null;
    public InputField slotNameField = null;
    public GameObject slotNameSelector = null;
    public GameObject continueGameButton = null;
    public GameObject newGameButton = null;
    public GameObject newGameButtonPlus = null;
    public GameObject loadGameButton = null;
    public GameObject switchUserButton = null;
    public GameObject sendFeedbackButton = null;

    public GameObject loadChaptersButton = null;

    public GameObject backButtonCreation = null;

    public GameObject platformObject;
    public Transform platformOrigPosition;

    public Text godMajorText;
    public Text godMinorText;
    public Text versionText;
    public Text hardCoreText;

    public GuiFakeLoading fakeLoading;

    public GameObject rcMessage;
    public Text rcHyperlink;
    public GameObject linkButtons;

    public GuiTooltipWindow tooltipWindow;
    public GameObject line;
    public GameObject deleteSaveButton;

    public Toggle rcToggle;
    public NavigationController mainNavigation;
    public GuiMainMenuSceneSwitcher switcher;
    public List<GameObject> slots = new List<GameObject>();

    // Options
    [Header("Options")]
    public GameObject audioOptionsPanel = null;
    public GameObject videoOptionsPanel = null;
    public GameObject gameplayOptionsPanel = null;
    public GameObject controlOptionsPanel = null;
    public GameObject creditsOptionsPanel = null;

    public GuiAudioOptionsScreen audioScreen;
    public GuiVideoOptionsScreen videoScreen;
    public GuiGameplayOptionsScreen gameplayScreen;
    public GuiControlsOptionsScreen controlsScreen;

    public GameObject optionsControllButtons;
    public GameObject loadGamePanel = null;
    public GuiLoadList guiLoadList;

    public GameObject testChaptersPanel;
    public GameObject newGamePanel = null;

    // ME-5812: To make fast switch user possible
    public CanvasGroup mainCanvasGroup = null;

    // ME-5905: optionsScreen reference to easily disable options from different screens
    public GameObject optionScreen;
    /// <summary>
    /// EnableOptionsButtons toggles every entry. m_lastOptionSelected indexes into this list: 0
    /// video, 1 audio, 2 gameplay, 3 controls, 4 credits. The list therefore needs at least five
    /// entries in that order.
    /// </summary>
    public List<Button> optionsButtons = new List<Button>();


    // Difficulty screen
    [Header("Difficulty screen")]
    public GameObject easyDifficultyBtn;
    public GameObject normalDifficultyBtn;
    public GameObject hardDifficultyBtn;
    public GameObject insaneDifficultyBtn;
    public Text difficultyDescription;
    public Toggle hardcoreToggle;
    public Toggle oldschoolToggle;
    public GameObject exitButton;

    // Save snapshot filling variables
    public List<GameObject> loadGameButtons;
    public GameObject loadGameButtonPrefab;
    /// <summary>
    /// m_currentScreen is the active scr_ object. m_currentPanel is the region Update keeps gamepad
    /// focus inside. SetScreen sets both to the same object, while the Enable*Panel methods point
    /// the panel at a sub-panel or reset it to null.
    /// </summary>
    protected GameObject m_currentScreen = null;
    private GameObject m_currentPanel = null;
    protected List<GameObject> m_screens = new List<GameObject>();
    protected string m_currentScreenName = string.Empty;
    protected AsyncOperation m_firstSceneAsync = null;
    /// <summary>
    /// Set by GoIntoGame, usually as a fade's completion callback. Update clears it and enters the
    /// game once saving and loading are done and no message box is shown. OnLoadingError also
    /// clears it.
    /// </summary>
    protected bool m_wantsToPlay = false;
    protected MessageBox m_deleteSlotDataBox = null;
    private MessageBox m_deleteSlotBox = null;
    private MessageBox m_clearSaveConfirmBox = null;
    protected bool m_waitAfterSlotDeleted = false;
    protected bool m_waitAfterSlotCleared = false;
    /// <summary>
    /// True from PreLoadPlayer until OnSaveDataLoadedFromDisk or OnLoadingError runs. While it is
    /// set, the splash cannot be left and the scheduled save in Update is held back.
    /// </summary>
    private bool m_loadingPlayerStats = false;
    private MessageBox m_loadingPlayerBox = null;

    /// <summary>
    /// Holds the search results in the order ConstructLoadGameScreen indexed them.
    /// GetSnapshotFilename and LoadSnapshot take indices into this list, not positions of visible
    /// buttons.
    /// </summary>
    private List<Serialization.FileMetaData> _loadSaveNames = new List<Serialization.FileMetaData>();
    private List<GameObject> loadButtonSlots = new List<GameObject>();

    // Options for user & save file settings
    public Text playerNameXbox;
    public TranslatableText pcAutoSaveText;
    public TranslatableText ps4AutoSaveText;
    public TranslatableText xboxAutoSaveText;
    public Image saveIcon;
    public Text autoSaveText;

    private int m_loadSelectIndexPrev = -1;
    private int m_prevSelectSlot = -1;
    /// <summary>
    /// While the save data or storage is still unavailable, Update adds frame time to the timer.
    /// Once it reaches 2 seconds, it shows an endless-progress box, which is hidden again when the
    /// wait ends.
    /// </summary>
    private MessageBox _waitLoadSlotsBox = null;
    private float _waitLoadSlotsTimer = 0;
    /// <summary>
    /// Starts true. While it is true, Update waits for saves instead of marking the splash ready
    /// directly, and UpdateSplashScreen accepts skip input.
    /// </summary>
    private bool m_engaged = true;

    // Cursor Control
    [Header("Cursor")]
    public Texture2D cursorTexture;

    [Header("Demo")]
    public GameObject menuLogo;
    public GameObject menuLogoDemo;
    public GameObject menuBackground;
    public RectTransform diffButtons;
    public RectTransform diffHeader;
    public RectTransform diffLine;

    public VideoPlayerController m_videoPlayer = null;

    private bool m_splashScreenVisible = false;
    /// <summary>
    /// Set by SetSplashScreenReady after the player preload or on load errors. Cleared while the
    /// initial save loads and whenever the splash is left.
    /// </summary>
    private bool m_splashScreenReady = false;
    private bool m_firstFrame = true;
    private int m_lastOptionSelected = -1;

    // show auto save progress and btn for loading save game
    private int m_loadCounterScroll = 0;
    private bool m_settingsApply = false;
    /// <summary>
    /// Set when the autosave notice disappears, so that the splash continues on its own without a
    /// key press. SetSplashScreen resets it only when the splash was not already visible.
    /// </summary>
    private bool m_forceContinue = false;
    private bool m_splashScreenBlocked = false;
    private Transform m_splashScreenAnyKeyLabel = null;
    #region UnityEngineCallback
    // Use this for initialization
    void Awake() {
        // Instance is set before anything else so that other components can reach the menu from
        // their own Awake or Start.
        Instance = this;

        Game.InitializeDemoMode();

        playerNameXbox.gameObject.SetActive(false);


        // The catch ignores any exception raised while copying the PC autosave text, for example
        // when a referenced text object is missing, so the rest of Awake still runs.
        try {
            autoSaveText.text = pcAutoSaveText.text;
        }
        catch (Exception) {

        }

        if (sendFeedbackButton != null) {
            sendFeedbackButton.SetActive(false);
        }
    }

    /// <summary>
    /// Runs as a coroutine. The save callbacks are assigned, not added, which replaces any earlier
    /// handler. The input handler is removed before it is added so that it is never subscribed
    /// twice.
    /// </summary>
    IEnumerator Start() {
        VikingSerialization.Initialize();
        VikingSerialization.onSaveDataLoadedFromDisk = OnSaveDataLoadedFromDisk;
        VikingSerialization.onLoadingError = OnLoadingError;
        VikingSerialization.onInvalidSaveFilesFound = OnInvalidSaveFilesFound;

        VInput.Create();
        VInput.onInputDeviceChanged -= OnInputDeviceChanged;
        VInput.onInputDeviceChanged += OnInputDeviceChanged;

        InitializeScreens();

        // Game.numStarts is 0 only on the first menu visit of a session, which shows the splash.
        // Later visits go straight to the main screen. The increment below makes
        // UpdateSplashScreen's numStarts == 1 check mean "first visit".
        bool shouldGoToSplash = (Game.numStarts == 0);
        if (shouldGoToSplash) {
            GoToSplashScreen();
            GameAnalytics.OnGameEnter();
        }
        else {
            SetMainScreen();
        }

        Game.numStarts++;

        AudioManager.Restore(1.5f);


        if (versionText != null) {
            versionText.gameObject.SetActive(true);
            if (Game.demo_mode == Game.GAME_MODE.CLOSED_BETA) {
                versionText.text = "Closed Beta v" + Game.GetVersion();
            }
            else {
                versionText.text = "Build v1.31.PC"; // Build changelog
            }
        }

        GuiLoadingProgress.SetActive(false);

        if (cursorTexture != null) {
            Cursor.SetCursor(cursorTexture, new Vector2(0, 0), CursorMode.Auto);
        }

        PostFX.Reset();
        // The original distance is stored before it is overwritten so that code outside the menu
        // can restore it later.
        Game.OriginalShadowDistance = QualitySettings.shadowDistance;
        QualitySettings.shadowDistance = MainMenuShadowDistance;



        GameStats.LoadControls();

        // The coroutine ends only after the in-game GUI has loaded asynchronously.
        yield return Game.LoadIngameGUIAsync();
    }

    void OnEnable() {
        if (Camera.main) {
            // The canvas matches screen width for 5:4 or 4:3 cameras and matches height otherwise.
            // For example, 1024x768 gives 1.333, which matches width, while 1920x1080 gives 1.777,
            // which matches height. The test uses exact float equality.
            if (Camera.main.aspect == 1.25f || Camera.main.aspect == 4f / 3f) {
                scaler.matchWidthOrHeight = 0;
            }
            else {
                scaler.matchWidthOrHeight = 1;
            }
        }

        // The RC message appears only when both preferences read 1. "show_rc" defaults to 1, and
        // "thole_visited" defaults to 0, so by default it stays hidden until that key has been
        // set. TemporaryShowRC repeats this same test.
        int showRC = PlayerPrefs.GetInt("show_rc", 1);
        int had_chance_to_see_rc = PlayerPrefs.GetInt("thole_visited", 0);

        if (had_chance_to_see_rc == 1 && showRC == 1 && rcMessage) {
            rcMessage.SetActive(true);

            if (rcHyperlink) {
                rcHyperlink.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
            }
        }

        if (linkButtons) {
            linkButtons.SetActive(true);
        }

        if (line) {
            line.SetActive(true);
        }

        if (deleteSaveButton) {
            deleteSaveButton.SetActive(true);
        }
    }

    void OnInputDeviceChanged(VInput.InputDevice newDevice) {
        // Switching to a gamepad hides the cursor and, when a screen is active, focuses its first
        // usable button unless one is already selected. Switching to anything else shows the
        // cursor and clears the button selection inside the audio or gameplay options panel,
        // whichever is open first in this order.
        if (newDevice == VInput.InputDevice.Gamepad) {
            if (m_currentScreen != null && EventSystem.current != null) {
                _FocusFirstButtonIfNoneSelected();
            }
            Cursor.visible = false;
        }
        else {
            Cursor.visible = true;
            if (videoOptionsPanel.activeSelf && videoScreen) {
                return;
            }
            else if (audioOptionsPanel.activeSelf && audioScreen) {
                audioScreen.optionsAudio.DeselectButtons();
                return;
            }
            else if (gameplayOptionsPanel.activeSelf && gameplayScreen) {
                gameplayScreen.optionsGameplay.DeselectButtons();
                return;
            }
            else if (controlOptionsPanel.activeSelf && controlsScreen) {
                return;
            }
        }
    }

    void OnDestroy() {
        // Both input handlers are removed, and the save callbacks are reset to null, so that the
        // static save and input systems hold no references to this destroyed menu.
        VInput.onInputDeviceChanged -= OnInputChanged;
        VInput.onInputDeviceChanged -= OnInputDeviceChanged;

        VikingSerialization.onProfileDeleted = null;
        VikingSerialization.onSaveDataLoadedFromDisk = null;
        VikingSerialization.onLoadingError = null;
        VikingSerialization.onInvalidSaveFilesFound = null;

        VikingSerialization.Clear();
        Instance = null;
    }

    void Update() {
        // The time scale is forced back to 1 every frame, so the menu still runs if a previous
        // scene left the game paused or slowed.
        Game.timeScale = 1f;

        UpdateKeyboardControls();

        // MessageBox.Display(true) is called once, on the first Update rather than in Start.
        if (m_firstFrame) {
            m_firstFrame = false;
            MessageBox.Display(true);
        }

        // In the trade-show demo, any key opens the difficulty screen unless the new-game panel is
        // already showing or a game start is pending.
        if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON) {
            if (!m_wantsToPlay) {
                if (Input.anyKeyDown && !newGamePanel.activeSelf) {
                    SetDifficultyScreen();
                }
            }
        }

        VInput.Update();
        VikingSerialization.Update();

        NetworkManager.SetPresence(NetworkManager.Presence.InMenus);


        // With mouse input off and no message box up, an empty selection is refilled. The first
        // button of the current panel is selected, or of the main screen when no panel is set, so
        // the gamepad always has something to move from.
        if (!Game.mouseEnabled && !MessageBox.IsShown() && EventSystem.current && EventSystem.current.currentSelectedGameObject == null) {
            if (m_currentPanel != null) {
                SelectFirstButtonOnScreen(m_currentPanel);
            }
            else if (m_currentScreenName == MainScreenName) {
                SelectFirstButtonOnScreen(m_currentScreen);
            }
        }

        // If gamepad focus has wandered outside the current panel, it is pulled back to the
        // panel's first button.
        if (!Game.mouseEnabled && !MessageBox.IsShown() && EventSystem.current && EventSystem.current.currentSelectedGameObject != null && m_currentPanel != null) {
            if (!EventSystem.current.currentSelectedGameObject.transform.IsChildOf(m_currentPanel.transform)) {
                SelectFirstButtonOnScreen(m_currentPanel);
            }
        }

        // The checks below are exclusive and run in order: initial save loading, then saves not
        // yet usable, then a scheduled save with everything idle, and otherwise dismissing the
        // wait box. Because the wait box is dismissed only in the last branch, it can stay up for
        // one more frame while the scheduled save is issued.
        if (VikingSerialization.IsLoadingInitialSave()) {
            m_splashScreenReady = false;
        }
        else if (VikingSerialization.IsSaveDataLoaded() == false || VikingSerialization.IsStorageObtained() == false) {
            if (!m_engaged) {
                if (m_splashScreenReady == false) {
                    SetSplashScreenReady();
                }
            }
            else {
                // Example: at 60 frames per second, the timer reaches 2 after about 120 frames,
                // and the progress box is created on the following check. The null test keeps it
                // to one box.
                if (_waitLoadSlotsBox == null && _waitLoadSlotsTimer >= 2) {
                    _waitLoadSlotsBox = MessageBox.Show(8, MessageBox.Style.InfiniteProgress);
                }
                _waitLoadSlotsTimer += Time.deltaTime;
            }
        }
        else if (saveSlotsScheduled &&
                VikingSerialization.IsLoadingInitialSave() == false &&
                VikingSerialization.isDeleting == false &&
                VikingSerialization.IsLoadingDone() &&
                VikingSerialization.isReady &&
                VikingSerialization.IsSavingDone() &&
                m_loadingPlayerStats == false) {
            // The flag is cleared before saving so that the save is issued only once, even though
            // its conditions stay true on later frames.
            saveSlotsScheduled = false;
            VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SerializeEverything, true, null, null);
        }
        else if (_waitLoadSlotsBox != null) {
            MessageBox.Hide(ref _waitLoadSlotsBox);
            _waitLoadSlotsBox = null;
            _waitLoadSlotsTimer = 0;
        }

        // Entering the game is deferred until saving and loading are finished and no dialog is
        // open, so a save triggered by the menu completes before the scene changes.
        if (m_wantsToPlay) {
            if (VikingSerialization.IsSavingDone() &&
            VikingSerialization.IsLoadingDone() &&
            MessageBox.IsShown() == false) {
                m_wantsToPlay = false;
                _DoGoIntoGame();
            }
        }

        // The splash counts as blocked until UpdateSplashScreen reports that the autosave minimum
        // duration has passed. Other screens are never blocked.
        if (m_currentScreenName == SplashScreenName) {
            m_splashScreenBlocked = !UpdateSplashScreen();
        }
        else {
            m_splashScreenBlocked = false;
        }

        Game.SetCursorEnabled(Game.mouseEnabled);
    }

    public bool splashScreenBlocked {
        get {
            return m_splashScreenBlocked;
        }
    }

	public bool isVideoPlayerVisible
	{
		get
		{
			return m_videoPlayer != null && m_videoPlayer.isPlaying;
		}
	}

    /// <summary>
    /// This is decided by the current screen name, not by the video player's state.
    /// </summary>
    public bool IsPlayingVideo() {
        return m_currentScreenName == IntroScreenName;
    }

    public void _ForceStopIntroVideo() {
    }

    public void _ForcePlayIntroVideo() {
    }

    #endregion

    #region ScreenControl

    /// <summary>
    /// Clears any queued credits and closes the open confirmation boxes before showing the splash,
    /// without starting a player preload.
    /// </summary>
    public void GoToSplashScreen() {
        CreditsQueued = false;
        DismissDialogues();
        MusicPlayer.Resume(2);
        AudioManager.Restore(1.5f);
        SetSplashScreen(false);
        if (fakeLoading != null) {
            fakeLoading.gameObject.SetActive(false);
        }
    }

    public void ExitToSystem() {
        Application.Quit();
    }

    /// <summary>
    /// Shows the screen whose name matches and deactivates every other collected screen. If nothing
    /// matches, for example with string.Empty, all screens are hidden, the method returns false,
    /// and m_currentScreen and m_currentScreenName keep their old values.
    /// </summary>
    public bool SetScreen(string screenName) {
        if (!screenName.Equals(MainScreenName)) {
            TemporaryHideRC();
        }
        else {
            TemporaryShowRC();
        }

        bool screenExists = false;

        VInput.ResetInput();

        // GuiSelector highlights on the outgoing screen are cleared first, so that no stale
        // highlight remains when the screen is shown again.
        if (m_currentScreen) {
            GuiSelector[] selectors = m_currentScreen.GetComponentsInChildren<GuiSelector>();
            if (selectors != null) {
                foreach (GuiSelector selector in selectors) {
                    selector.Deselect();
                }
            }
        }

        foreach (GameObject screen in m_screens) {
            if (screen.name == screenName) {
                screen.SetActive(true);
                m_currentScreenName = screenName;
                m_currentScreen = screen;
                m_currentPanel = screen;

                // Focus is only moved automatically when the gamepad was used last, so a mouse
                // user's hover state is left alone.
                if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad) {
                    _FocusFirstButton();
                }
                screenExists = true;
            }
            else {
                screen.SetActive(false);
            }
        }

        return screenExists;
    }


    private bool m_backPressed = false;
    /// <summary>
    /// Back only raises a flag. UpdateKeyboardControls consumes it on a later frame, and the flag
    /// stays set until the mouse is enabled, no message box is open and no video is playing.
    /// </summary>
    public void Back() {
        m_backPressed = true;
    }

    /// <summary>
    /// The index counts only active buttons, in hierarchy order, because GetComponentsInChildren
    /// skips inactive objects by default. For example, i = 1 selects the second active button.
    /// Nothing happens if that button is not interactable or the index is out of range.
    /// </summary>
    public void _FocusButton(GameObject panel, int i) {
        if (panel) {
            Button[] buttons = panel.transform.GetComponentsInChildren<Button>();
            if (buttons.Length > i) {
                Button firstButton = buttons[i];
                if (firstButton.isActiveAndEnabled && firstButton.interactable && EventSystem.current) {
                    GuiSelector[] selectors = firstButton.GetComponentsInChildren<GuiSelector>();
                    foreach (GuiSelector selector in selectors) {
                        selector.Select();
                    }
                    EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Selects the first active, interactable button on the current screen and highlights its
    /// GuiSelector children. Disabled buttons are skipped rather than stopping the search.
    /// </summary>
    public void _FocusFirstButton() {
        if (m_currentScreen) {
            Button[] buttons = m_currentScreen.transform.GetComponentsInChildren<Button>();

            foreach (Button button in buttons) {
                if (button.isActiveAndEnabled && button.interactable && EventSystem.current) {
                    GuiSelector[] selectors = button.GetComponentsInChildren<GuiSelector>();
                    foreach (GuiSelector selector in selectors) {
                        selector.Select();
                    }
                    EventSystem.current.SetSelectedGameObject(button.gameObject);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// If the current selection is already a usable button, it is cleared and set again so that the
    /// selection is refreshed without moving. The GuiSelector highlight is applied only when
    /// falling back to the first usable button.
    /// </summary>
    public void _FocusFirstButtonIfNoneSelected() {
        if (m_currentScreen && EventSystem.current) {
            Button[] buttons = m_currentScreen.transform.GetComponentsInChildren<Button>();
            Button mainButton = null;
            foreach (Button button in buttons) {
                if (button.isActiveAndEnabled && button.interactable) {
                    if (EventSystem.current.currentSelectedGameObject == button.gameObject) {
                        EventSystem.current.SetSelectedGameObject(null);
                        EventSystem.current.SetSelectedGameObject(button.gameObject);
                        return;
                    }
                    if (mainButton == null) {
                        mainButton = button;
                    }
                }
            }
            if (mainButton != null) {
                GuiSelector[] selectors = mainButton.GetComponentsInChildren<GuiSelector>();
                foreach (GuiSelector selector in selectors) {
                    selector.Select();
                }
                EventSystem.current.SetSelectedGameObject(mainButton.gameObject);
            }
        }
    }

    public void _SetSwitchUserButtonEnabled(bool enabled) {
        Button switchUserButtonComp = switchUserButton.GetComponent<Button>();
        switchUserButtonComp.interactable = enabled;
    }

    public void StartGame() {
        SetPlayScreen();

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
    }

    public void SetScrGender() {
        SetScreen(ConfigSettingsScreenName);
    }

    public void SendFeedback() {
        // Passes a fixed recipient and two localized texts to UnityUtils.MailTo.
        UnityUtils.MailTo("support@studio.example", GFLanguageManager.GetText(202849), GFLanguageManager.GetText(202850));
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
    }

    /// <summary>
    /// Both mode toggles are reset every time the screen opens. The second active button of the
    /// new-game panel gets focus.
    /// </summary>
    public void SetDifficultyScreen() {
        SetScreen(DifficultyScreenName);
        _FocusButton(newGamePanel, 1);

        oldschoolToggle.isOn = false;
        hardcoreToggle.isOn = false;

        // In the trade-show demo, the two hardest buttons are hidden and the layout is moved to
        // close the gap. The method then leaves the difficulty screen again: it hides all screens
        // when the new-game panel is active, and returns to the main screen otherwise.
        if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON) {
            if (hardDifficultyBtn) {
                hardDifficultyBtn.SetActive(false);
            }

            if (insaneDifficultyBtn) {
                insaneDifficultyBtn.SetActive(false);
            }

            diffButtons.anchoredPosition = new Vector2(14, -345);
            diffHeader.anchoredPosition = new Vector2(14, -39);
            diffLine.anchoredPosition = new Vector2(14, -56);

            if (newGamePanel.activeSelf) {
                SetScreen(string.Empty);
            }
            else {
                SetMainScreen();
            }
        }
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
    }

    /// <summary>
    /// Values 0 to 3 map to Easy, Normal, Hard and Insane, with the last two marking
    /// stayedHardOrExtreme. Any other value leaves the previous difficulty in place but still fades
    /// into the game.
    /// </summary>
    public void SetDifficulty(int difficulty) {
        switch (difficulty) {
            case 0:
                GameStats.difficulty = GameSettings.GameDifficulty.Easy;
                GameStats.stayedHardOrExtreme = false;
                break;
            case 1:
                GameStats.difficulty = GameSettings.GameDifficulty.Normal;
                GameStats.stayedHardOrExtreme = false;
                break;
            case 2:
                GameStats.difficulty = GameSettings.GameDifficulty.Hard;
                GameStats.stayedHardOrExtreme = true;
                break;
            case 3:
                GameStats.difficulty = GameSettings.GameDifficulty.Insane;
                GameStats.stayedHardOrExtreme = true;
                break;
        }

        GameStats.oldschoolMode = oldschoolToggle.isOn;
        GameStats.difficultyChanged = false;

        GameAnalytics.OnDifficultyChosen(GameStats.difficulty);

        // GoIntoGame runs as the fade's completion callback. It only sets m_wantsToPlay, and
        // Update performs the actual scene change.
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0.0f, 1f, null, GoIntoGame);
    }

    /// <summary>
    /// With resetProgress false, the menu hides and fades out over 0.25 seconds before entering the
    /// game. With true, a profile without progress goes straight to difficulty selection, while one
    /// with progress must first confirm that it will be cleared.
    /// </summary>
    public void ContinueGame(bool resetProgress) {
        if (!resetProgress) {
            SetScreen(string.Empty);
            GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_TO_BLACK, 0, 0.25f, null, GoIntoGame);
        }
        else {
            if (VikingSerialization.currentProfile.hasProgress == false) {
                SetDifficultyScreen();
                return;
            }

            // The box reference is cleared in the callback for either answer, so DismissDialogues
            // will not try to hide a box that is already closed.
            m_clearSaveConfirmBox = MessageBox.Show(10319, MessageBox.Style.YesNo, delegate (MessageBox.DialogResult result) {
                if (result) {
                    ClearCurrentProfile();
                }

                m_clearSaveConfirmBox = null;
            });
        }

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
    }

    /// <summary>
    /// Music pauses and the mixer moves to the cutscene snapshot. Then _DoPlayIntroVideo, passed as
    /// the fade's first callback, switches to the intro screen.
    /// </summary>
    public void PlayIntroVideo() {
        MusicPlayer.Pause(2);
        AudioManager.TransitionToAudioMixerSnapshot("cutscene", 0.0f, -80f);
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0, 1f, _DoPlayIntroVideo, null);
    }

    public void SelectButton(GuiSelector selector) {
        selector.Select();

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
    }

    public void DeselectButton(GuiSelector selector) {
        selector.Deselect();
        // Clearing the description on any deselect keeps difficulty text from lingering after
        // focus leaves the difficulty buttons.
        if (difficultyDescription.text != string.Empty) {
            difficultyDescription.text = string.Empty;
        }
    }

    /// <summary>
    /// Each known index shows a localized description, and any other value blanks it. With no
    /// description object assigned, the method does nothing.
    /// </summary>
    public void SelectDifficulty(int diff) {
        if (difficultyDescription != null) {
            switch (diff) {
                case -1:
                    difficultyDescription.text = GFLanguageManager.GetTextValue(202899);
                    break;
                case -2:
                    difficultyDescription.text = GFLanguageManager.GetTextValue(203200);
                    break;
                case 0:
                    difficultyDescription.text = GFLanguageManager.GetTextValue(10324);
                    break;
                case 1:
                    difficultyDescription.text = GFLanguageManager.GetTextValue(10325);
                    break;
                case 2:
                    difficultyDescription.text = GFLanguageManager.GetTextValue(203907);
                    break;
                case 3:
                    difficultyDescription.text = GFLanguageManager.GetTextValue(203908);
                    break;
                default:
                    difficultyDescription.text = string.Empty;
                    break;
            }
        }
    }

    public void SwitchUser() {
    }

    #endregion

    public void SetSceneSelectionScreen() {
        SetScreen("scr_all_scenes");
    }

    /// <summary>
    /// Clears the selection, re-enables the switch-user button, and shows the splash. A gamepad or
    /// console shows an upper-cased prompt, and keyboard and mouse show a different localized
    /// prompt. The prompt starts hidden until UpdateSplashScreen reveals it.
    /// </summary>
    public void SetSplashScreen(bool preLoadPlayer) {
        if (EventSystem.current != null) {
            EventSystem.current.SetSelectedGameObject(null);
        }
        _SetSwitchUserButtonEnabled(true);
        SetScreen(SplashScreenName);

        if (m_currentScreen) {
            m_splashScreenAnyKeyLabel = m_currentScreen.transform.Find("splash_ready");
            string label = null;
            if (VInput.gamepadConnectedOrConsole) {
                label = GFLanguageManager.GetText(1462).ToUpper();
            }
            else {
                label = GFLanguageManager.GetText(1243);
            }
            Text text = m_splashScreenAnyKeyLabel.gameObject.GetComponent<Text>();
            text.text = label;
        }

        // m_forceContinue is reset only when the splash was not already showing, so calling this
        // again while on the splash keeps a pending auto-continue.
        if (!m_splashScreenVisible) {
            m_forceContinue = false;
        }

        m_splashScreenVisible = true;
        if (m_splashScreenAnyKeyLabel) {
            m_splashScreenAnyKeyLabel.gameObject.SetActive(false);
        }

        if (preLoadPlayer) {
            PreLoadPlayer();
        }
    }

    public void SetSplashScreenReady() {
        m_splashScreenReady = true;
    }

    public void SetMainScreenAndDismissDialogues() {
        DismissDialogues();
        SetMainScreen();
    }

    /// <summary>
    /// Only boxes that are currently showing are hidden. MessageBox.Hide also clears the passed
    /// field.
    /// </summary>
    public void DismissDialogues() {
        if (m_clearSaveConfirmBox) {
            MessageBox.Hide(ref m_clearSaveConfirmBox);
        }
        if (m_deleteSlotBox) {
            MessageBox.Hide(ref m_deleteSlotBox);
        }
        if (m_deleteSlotDataBox) {
            MessageBox.Hide(ref m_deleteSlotDataBox);
        }
    }

    public void SetMainScreen() {
        // Nothing changes while the video options panel is the current panel, so back actions that
        // reach here from video options leave the menu where it is.
        if (m_currentPanel && m_currentPanel.name == "scr_video_options") {
            return;
        }

        if (m_currentPanel && m_currentPanel.name == OptionsScreenName) {
            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
        }

        if (autoSaveText != null) {
            autoSaveText.gameObject.SetActive(false);
        }

        // The main screen buttons are refreshed before the screen is shown, and the splash flags
        // are cleared so that UpdateSplashScreen stops acting.
        RefreshMainScreen();

        m_splashScreenVisible = false;
        m_splashScreenReady = false;

        if (CreditsQueued) {
            CreditsQueued = false;
            _PlayCreditsVideo(_OnCreditsFinishedReturnToMainScreen);
        }
        else {
            if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON) {
                SetScreen("scr_main_demo");

                if (menuLogoDemo) {
                    menuLogoDemo.SetActive(true);
                }

                if (menuLogo) {
                    menuLogo.SetActive(false);
                }

                if (menuBackground) {
                    menuBackground.SetActive(false);
                }
            }
            else {
                if (menuLogo) {
                    menuLogo.SetActive(true);
                }

                if (menuBackground) {
                    menuBackground.SetActive(true);
                }

                SetScreen(MainScreenName);
            }
        }
    }

    /// <summary>
    /// Continue appears only when the profile has progress. Load also appears when profile 0 has
    /// more than one save file, so two files with no progress still show Load. With save data not
    /// loaded, both are hidden.
    /// </summary>
    public void RefreshMainScreen() {
        if (VikingSerialization.IsSaveDataLoaded()) {
            continueGameButton.SetActive(VikingSerialization.currentProfile.hasProgress);
            loadGameButton.SetActive(VikingSerialization.currentProfile.hasProgress || (VikingSerialization.saveFiles.GetSaveFilesForProfile(0) != null ? VikingSerialization.saveFiles.GetSaveFilesForProfile(0).Count > 1 : false));
        }
        else {
            continueGameButton.SetActive(false);
            loadGameButton.SetActive(false);
        }
        // Exactly one of the two new-game buttons is shown, chosen by whether the game has been
        // finished once.
        newGameButton.SetActive(GameStats.isGameFinishOne() == false);
        newGameButtonPlus.SetActive(GameStats.isGameFinishOne() == true);
        exitButton.SetActive(true);
        switchUserButton.SetActive(false);

        if (m_currentScreenName == MainScreenName) {
            _FocusFirstButton();
        }
    }

    public void SetPlayScreen() {
        MusicPlayer.Resume(2);
        AudioManager.Restore(1.5f);
        SetScreen(MainScreenName);

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
    }

    /// <summary>
    /// While the video panel's graphics quality buttons are open, this goes back to the main video
    /// buttons instead of the options screen. While the controls screen reports IsWaiting, the call
    /// is ignored.
    /// </summary>
    public void SetOptionsScreen() {
        if (videoScreen && videoScreen.optionsVideo && videoScreen.optionsVideo.graphicsQualityButtons && videoScreen.optionsVideo.graphicsQualityButtons.activeSelf) {
            videoScreen.optionsVideo.ShowMainButtons();
            return;
        }

        if (GuiControlsOptionsScreen.Instance && GuiControlsOptionsScreen.Instance.IsWaiting()) {
            return;
        }

        SetScreen(OptionsScreenName);

        RefreshOptions();

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        EnableOptionsButtons(true);
    }

    public void SetChaptersScreen() {
        SetScreen(ChaptersScreenName);
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);
    }

    /// <summary>
    /// Disabling resets m_currentPanel to null but leaves m_currentScreenName as it was, so callers
    /// restore the name through SetOptionsScreen or SetScreen. The same applies to the video,
    /// gameplay and controls panel methods below.
    /// </summary>
    public void EnableAudioOptionsPanel(bool enable) {
        if (enable) {
            m_currentPanel = audioOptionsPanel;
        }
        else {
            m_currentPanel = null;
        }
        audioOptionsPanel.SetActive(enable);
        if (enable) {
            m_currentScreenName = AudioScreenName;
        }
    }

    public void EnableVideoOptionsPanel(bool enable) {
        if (enable) {
            m_currentPanel = videoOptionsPanel;
        }
        else {
            m_currentPanel = null;
        }

        videoOptionsPanel.SetActive(enable);

        if (enable) {
            m_currentScreenName = VideoScreenName;
        }
    }

    public void EnableGameplayOptionsPanel(bool enable) {
        if (enable) {
            m_currentPanel = gameplayOptionsPanel;
        }
        else {
            m_currentPanel = null;
        }
        gameplayOptionsPanel.SetActive(enable);

        if (enable) {
            m_currentScreenName = GameplayScreenName;
        }
    }

    public void EnableControllsOptionsPanel(bool enable) {
        if (enable) {
            m_currentPanel = controlOptionsPanel;
        }
        else {
            m_currentPanel = null;
        }

        controlOptionsPanel.SetActive(enable);

        if (enable) {
            m_currentScreenName = ControlsScreenName;
        }
    }

    public void EnableCreditsOptionsPanel(bool enable) {
        // Every call first hides all screens, even when disabling. Enabling plays the credits
        // video, which returns to the options screen through _OnCreditsFinished when it finishes
        // or is skipped.
        SetScreen(string.Empty);
        if (enable) {
            _PlayCreditsVideo(_OnCreditsFinished);
        }
        else if (m_videoPlayer != null) {
            m_videoPlayer.gameObject.SetActive(false);
            m_videoPlayer.Stop();
        }
    }

    public void CloseRC() {
        if (rcMessage && rcToggle) {
            // A ticked toggle stores 0, so the RC message stays hidden on later checks. An
            // unticked toggle stores 1.
            int show = rcToggle.isOn ? 0 : 1;

            PlayerPrefs.SetInt("show_rc", show);

            rcMessage.SetActive(false);
        }
    }

    public void PointerClickRC() {
        // Outside the "zhs" language, a web page opens in the Steam overlay, and only when Steam
        // is running. With "zhs", the system's URL handler is started with a different address.
        // Analytics is recorded in either case.
        if (SteamAPI.IsSteamRunning() && GFLanguageManager.language != "zhs") {
            SteamFriends.ActivateGameOverlayToWebPage("https://store.steampowered.com/recommended/recommendgame/<STEAM_APP_ID>");
        }

        if (GFLanguageManager.language == "zhs") {
            System.Diagnostics.Process.Start("https://jq.qq.com/?_wv=1027&k=<QQ_GROUP_KEY>");
        }

        GameAnalytics.OnSocialFeatureAccessed("review");
    }

    public void PointerEnterRC() {
        if (rcHyperlink) {
            rcHyperlink.color = ColorsConfig.GuiColors.KM_GRAPHICS_SELECTED;
        }
    }

    public void PointerExitRC() {
        if (rcHyperlink) {
            rcHyperlink.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
        }
    }

    public void TemporaryHideRC() {
        if (rcMessage) {
            rcMessage.SetActive(false);
        }
    }

    public void TemporaryShowRC() {
        int showRC = PlayerPrefs.GetInt("show_rc", 1);
        int had_chance_to_see_rc = PlayerPrefs.GetInt("thole_visited", 0);

        if (had_chance_to_see_rc == 1 && showRC == 1 && rcMessage) {
            rcMessage.SetActive(true);

            if (rcHyperlink) {
                rcHyperlink.color = ColorsConfig.GuiColors.ITEM_EQUIPPED;
            }
        }
    }

    public void PointerEnterLinks(GameObject selector) {
        if (selector) {
            selector.SetActive(true);
        }
    }

    public void PointerExitLinks(GameObject selector) {
        if (selector) {
            selector.SetActive(false);
        }
    }

    public void OpenFacebook() {

        // Nothing happens, not even analytics, unless Steam is running. The page opens in the
        // Steam overlay when it is enabled, and in the system browser otherwise. The "deu"
        // language picks an alternate page, and the same pattern repeats in the newsletter and
        // Twitter methods.
        if (SteamAPI.IsSteamRunning()) {
            string website = "https://www.facebook.com/PublisherInt/";

            if (GFLanguageManager.language == "deu") {
                website = "https://www.facebook.com/PublisherDE";
            }

            if (SteamUtils.IsOverlayEnabled()) {
                SteamFriends.ActivateGameOverlayToWebPage(website);
            }
            else {
                Application.OpenURL(website);
            }
            GameAnalytics.OnSocialFeatureAccessed("facebook");
        }


    }

    public void OpenNewsletter() {

        if (SteamAPI.IsSteamRunning()) {
            string website = "https://www.publisher.example/eu/account/profile";

            if (GFLanguageManager.language == "deu") {
                website = "https://www.publisher.example/de/account/profile";
            }

            if (SteamUtils.IsOverlayEnabled()) {
                SteamFriends.ActivateGameOverlayToWebPage(website);
            }
            else {
                Application.OpenURL(website);
            }

            GameAnalytics.OnSocialFeatureAccessed("newsletter");
        }


    }

    public void OpenTwitter() {

        if (SteamAPI.IsSteamRunning()) {
            string website = "https://twitter.com/PublisherUK";

            if (GFLanguageManager.language == "deu") {
                website = "https://twitter.com/Publisher";
            }

            if (SteamUtils.IsOverlayEnabled()) {
                SteamFriends.ActivateGameOverlayToWebPage(website);
            }
            else {
                Application.OpenURL(website);
            }

            GameAnalytics.OnSocialFeatureAccessed("twitter");
        }


    }

    public void OpenYoutube() {

        // Same flow as the other social links, but with a single page for every language.
        if (SteamAPI.IsSteamRunning()) {
            string website = "https://www.youtube.com/user/publisher";

            if (SteamUtils.IsOverlayEnabled()) {
                SteamFriends.ActivateGameOverlayToWebPage(website);
            }
            else {
                Application.OpenURL(website);
            }

            GameAnalytics.OnSocialFeatureAccessed("youtube");
        }
    }

    public void OpenTwitch() {

        if (SteamAPI.IsSteamRunning()) {
            string website = "https://www.twitch.tv/publisher";

            if (SteamUtils.IsOverlayEnabled()) {
                SteamFriends.ActivateGameOverlayToWebPage(website);
            }
            else {
                Application.OpenURL(website);
            }

            GameAnalytics.OnSocialFeatureAccessed("twitch");
        }
    }

    /// <summary>
    /// The video player is created on first use through GuiResources. Existing listeners are
    /// removed before the new one is added, so finishing and skipping both call only the given
    /// listener, once.
    /// </summary>
    private void _PlayCreditsVideo(UnityAction listener) {
        if (GuiResources.Instance && !m_videoPlayer) {
            GuiResources.Instance.CreateVideoPlayer();
            m_videoPlayer = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        }

        if (m_videoPlayer != null) {
            m_videoPlayer.skippable = true;
            m_videoPlayer.gameObject.SetActive(true);
            m_videoPlayer.Initialized();

            m_videoPlayer.onFinish.RemoveAllListeners();
            m_videoPlayer.onFinish.AddListener(listener);

            m_videoPlayer.onSkip.RemoveAllListeners();
            m_videoPlayer.onSkip.AddListener(listener);

            m_videoPlayer.Play("credits");
            AudioManager.TransitionToAudioMixerSnapshot("video", 0.5f, -80f);
        }
    }

    public void EnableChaptersPanel(bool enable) {
        if (enable) {
            m_currentPanel = testChaptersPanel;
        }
        else {
            m_currentPanel = null;
        }

        // Toggles testChaptersPanel, the same panel focus is tracked on.
        testChaptersPanel.SetActive(enable);
        // The screen name is set only when opening, which lets back handling return to the play
        // screen.
        if (enable) {
            m_currentScreenName = ChaptersScreenName;
        }
    }

    public void EnableLoadGamePanel(bool enable) {
        if (enable) {
            m_currentPanel = loadGamePanel;
        }
        else {
            m_currentPanel = null;
        }

        loadGamePanel.SetActive(enable);
        if (enable) {
            m_currentScreenName = LoadGameScreenName;
        }

        // Main navigation is turned off while the load panel is open so that directional input
        // stays in the save list.
        if (mainNavigation) {
            mainNavigation.enabled = !enable;
        }
    }

    public void EnableNewGamePanel(bool enable) {
        if (enable) {
            m_currentPanel = newGamePanel;
        }
        else {
            m_currentPanel = null;
        }
        newGamePanel.SetActive(enable);
    }

    /// <summary>
    /// Closes the other option panels and then toggles credits. Index 4 is recorded so that a
    /// gamepad later refocuses the fifth options button.
    /// </summary>
    public void SetCreditsScreen() {
        EnableVideoOptionsPanel(false);
        EnableGameplayOptionsPanel(false);
        EnableControllsOptionsPanel(false);
        EnableAudioOptionsPanel(false);
        EnableCreditsOptionsPanel(!creditsOptionsPanel.activeSelf);
        if (!creditsOptionsPanel.activeSelf) {
            _FocusFirstButton();
        }
        else {
            SelectFirstButtonOnScreen(creditsOptionsPanel);
        }

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        m_lastOptionSelected = 4;
    }

    public void SetAudioScreen() {
        EnableVideoOptionsPanel(false);
        EnableGameplayOptionsPanel(false);
        EnableControllsOptionsPanel(false);
        EnableCreditsOptionsPanel(false);

        // The audio panel is toggled only after every other panel is closed, so at most one option
        // panel is open. Focus moves only when mouse input is off. Index 1 is remembered for
        // EnableOptionsButtons.
        EnableAudioOptionsPanel(!audioOptionsPanel.activeSelf);

        if (!Game.mouseEnabled) {
            if (!audioOptionsPanel.activeSelf) {
                _FocusFirstButton();
            }
            else {
                SelectFirstButtonOnScreen(audioOptionsPanel);
            }
        }

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        EnableOptionsButtons(false);

        m_lastOptionSelected = 1;
    }

    public void FinishIntroVideo() {
        MusicPlayer.Resume(2);
        AudioManager.Restore(1.5f);

        // The skip prompt is hidden first. GoIntoGame is passed as the fade's first callback, so
        // the pending game start is set during the fade.
        Skipper.Instance._Hide();
        GuiFaderController.Instance.Fade(GuiFaderController.FadeType.GAME_BLACK_GAME, 0, 1f, GoIntoGame, null);
    }

    public void SkipIntroVideo() {
        // Skipping only shows the prompt. FinishIntroVideo runs once the prompt confirms.
        Skipper.Instance.Show(FinishIntroVideo);
    }

    public void SwitchSubtitles() {
        VikingSerialization.currentProfile.settings.subtitlesEnabled = !VikingSerialization.currentProfile.settings.subtitlesEnabled;

        RefreshOptions();
    }

    public bool UpdateSplashScreen() {
        // Example: a ShowTime of 10 seconds and a current time of 14 give 4, which is below 6, so
        // the autosave notice stays. At 16.5 the value is 6.5 and the minimum has passed, but only
        // if the splash is also ready.
        float diffTime = Time.realtimeSinceStartup - GuiMainMenuLoad.ShowTime;
        bool autoSaveMinDurationPassed = ((m_splashScreenReady && (diffTime > AutoSaveTextMinDuration)));

        if (autoSaveText != null) {
            bool autoSaveVisible = !autoSaveMinDurationPassed;
            autoSaveText.gameObject.SetActive(autoSaveVisible);

            // When the notice hides, the splash continues without input, and the input module is
            // told the mouse was not active before.
            if (!autoSaveVisible) {
                m_forceContinue = true;
                CustomInputModule.PreviouslyMouseEnabled = false;
            }
        }

        if (m_splashScreenAnyKeyLabel) {
            bool condition = true;
            // While a message box is visible, the prompt hides. Once the box closes, the prompt
            // reappears only after the minimum duration has passed.
            if (m_splashScreenReady == true && condition) {
                if (m_splashScreenAnyKeyLabel.gameObject.activeSelf && MessageBox.visible) {
                    m_splashScreenAnyKeyLabel.gameObject.SetActive(false);
                }
                else if (!m_splashScreenAnyKeyLabel.gameObject.activeSelf && !MessageBox.visible) {
                    m_splashScreenAnyKeyLabel.gameObject.SetActive(autoSaveMinDurationPassed);
                }
            }
            else {
                m_splashScreenAnyKeyLabel.gameObject.SetActive(false);
            }
        }

        if (m_splashScreenReady == true && MessageBox.visible == false) {
            if (m_engaged && (VInput.CheckForSkip() || m_forceContinue)) {
                // Leaving the splash also requires the initial save not to be loading, storage to
                // be obtained and the player preload to be finished, so a skip pressed earlier
                // does nothing.
                if (VikingSerialization.IsLoadingInitialSave() == false && VikingSerialization.IsStorageObtained() && !m_loadingPlayerStats && autoSaveMinDurationPassed) {
                    m_forceContinue = false;

                    // Audio settings are applied only the first time the splash is left in the
                    // lifetime of this menu object.
                    if (!m_settingsApply) {
                        m_settingsApply = true;

                        AudioOptions.Instance.ApplySettings();
                    }
                    VInput.ResetInput();
                    m_splashScreenVisible = false;
                    m_splashScreenReady = false;
                    SetMainScreen();
                    // The closed beta shows an extra message only on the first menu visit of a
                    // session.
                    if (Game.numStarts == 1 && Game.demo_mode == Game.GAME_MODE.CLOSED_BETA) {
                        MessageBox.Show(202901, 202900);
                    }
                }
            }
        }

        return autoSaveMinDurationPassed;
    }

    public void SetLoadGameScreen() {
        SetLoadGameScreen(false);
    }

    public void SetLoadGameScreen(bool fromDeleteSave) {
        TemporaryHideRC();

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        // A pointer-exit event is sent to the current selection so that its hover visuals end
        // before the panel changes.
        if (EventSystem.current.currentSelectedGameObject != null) {
            ExecuteEvents.Execute<IPointerExitHandler>(EventSystem.current.currentSelectedGameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerExitHandler);
        }

        // Without fromDeleteSave, the load panel toggles, and closing it returns focus to the
        // current screen and stops. With fromDeleteSave, the panel is forced open and the list is
        // rebuilt.
        if (!fromDeleteSave) {
            EnableLoadGamePanel(!loadGamePanel.activeSelf);
            if (!loadGamePanel.activeSelf) {
                _FocusFirstButton();
                return;
            }
        }
        else {
            EnableLoadGamePanel(true);
        }

        foreach (GameObject g in loadButtonSlots) {
            Destroy(g);
        }
        LoadResetScroll();

        loadButtonSlots.Clear();
        guiLoadList.Clear();

        // The search is asynchronous. Results are limited to profile 0, sorted by time, and only
        // then turned into buttons.
        VikingSerialization.Search(string.Empty, delegate (List<Serialization.FileMetaData> saveNames) {
            List<Serialization.FileMetaData> saveNames_Filtered = VikingSerialization.FilterSaveNamesForProfile(saveNames, 0);
            List<Serialization.FileMetaData> searchResult = VikingSerialization.SortSaveNamesByTime(saveNames_Filtered);

            ConstructLoadGameScreen(searchResult);
        });

        VInput.ResetInput();
    }

    void ConstructLoadGameScreen(List<Serialization.FileMetaData> searchResults) {
        _loadSaveNames = searchResults;

        List<GuiLoadList.LoadSlotInfo> slotInfos = new List<GuiLoadList.LoadSlotInfo>();
        var createdInstances = 0;
        for (int i = 0; i < searchResults.Count; i++) {
            var saveInfo = VikingSerialization.saveFiles.GetSaveInfo(searchResults[i].saveName);
            // The slot-0 autosave is left out when the profile has no progress. Its index i is not
            // reused, so button indices can skip a number while still matching _loadSaveNames.
            if (saveInfo.slotIndex == 0 && VikingSerialization.currentProfile != null && VikingSerialization.currentProfile.hasProgress == false) {
                continue; // skip the autosave if has no progress
            }

            // Buttons are stacked 94 units apart by created count, not by i. For example, the
            // third created button sits at y = -188 even if one result was skipped.
            GameObject button = (GameObject)GameObject.Instantiate(loadGameButtonPrefab, new Vector3(0, createdInstances * -94, 0), Quaternion.identity);
            createdInstances += 1;

            GuiSnapshotButton guiSnapshot = button.GetComponent<GuiSnapshotButton>();
            guiSnapshot.index = i;

            DateTime dateTime = saveInfo.GetTimeCreated();
            string timeString = Utils.FormatTimeAccordingToLanguage(dateTime);
            guiSnapshot.mapInfo.text = timeString;

            guiSnapshot.mapName.text = GFLanguageManager.GetTextValue(saveInfo.displayName);

            loadButtonSlots.Add(button);

            // default
            if (i == 0) {
                // Only result 0 gets the default selection, so if the autosave at index 0 is
                // skipped, no button is preselected here.
                button.GetComponent<Button>().Select();
            }

            // create snapshot list screen
            GuiLoadList.LoadSlotInfo slotI = new GuiLoadList.LoadSlotInfo();
            // Slot 0 and slot 1 get the display name plus a localized suffix. Other slots use a
            // non-empty custom name when one exists, and fall back to the display name.
            slotI.snapShotIndex = guiSnapshot.index;
            if (saveInfo.slotIndex == 0)    // small text
            {
                slotI.name = GFLanguageManager.GetTextValue(saveInfo.displayName) + " (" + GFLanguageManager.GetTextValue(10305) + ")";
            }
            else if (saveInfo.slotIndex == 1) {
                slotI.name = GFLanguageManager.GetTextValue(saveInfo.displayName) + " (" + GFLanguageManager.GetTextValue(204425) + ")";
            }
            else if (searchResults[i] != null && searchResults[i].details != null && searchResults[i].details.customName != String.Empty) // big text when custom name
            {
                slotI.name = searchResults[i].details.customName;
            }
            else {
                slotI.name = GFLanguageManager.GetTextValue(saveInfo.displayName);
            }

            slotI.date = timeString;
            slotI.mask = saveInfo.userData;
            slotInfos.Add(slotI);

            // The instantiated buttons are deactivated after setup. guiLoadList receives the same
            // data through RefillSlots and shows it.
            button.SetActive(false);
        }

        // Change navigation
        for (int i = 0; i < loadButtonSlots.Count; i++) {
            // Each button links explicitly to its neighbours, without wrapping. With three
            // buttons, the first only has down, the middle has both, and the last only has up.
            Button load_button = loadButtonSlots[i].GetComponent<Button>();
            UnityEngine.UI.Navigation nav;
            nav = new UnityEngine.UI.Navigation();
            nav.mode = UnityEngine.UI.Navigation.Mode.Explicit;
            if (i + 1 < loadButtonSlots.Count) {
                nav.selectOnDown = loadButtonSlots[i + 1].GetComponent<Button>();
            }

            if (i - 1 >= 0) {
                nav.selectOnUp = loadButtonSlots[i - 1].GetComponent<Button>();
            }

            load_button.navigation = nav;
        }

        // The handler is removed before it is added so that repeated rebuilds never subscribe it
        // twice.
        VInput.onInputDeviceChanged -= OnInputChanged;
        VInput.onInputDeviceChanged += OnInputChanged;
        if (Game.mouseEnabled) {
            OnInputChanged(VInput.InputDevice.KeyboardMouse);
        }

        if (!loadGamePanel.activeSelf) {
            _FocusFirstButton();
        }
        else {
            SelectFirstButtonOnScreen(loadGamePanel);
        }

        guiLoadList.RefillSlots(slotInfos);
    }

    public void OnInputChanged(VInput.InputDevice device) {
    }

    public string GetSnapshotFilename(int idx) {
        // idx must be a valid index into the last search results. It is resolved through the save
        // file table to the stored name.
        var saveInfo = VikingSerialization.saveFiles.GetSaveInfo(_loadSaveNames[idx].saveName);
        return saveInfo.name;
    }

    /// <summary>
    /// All screens are hidden and an endless-progress box is shown. OnSaveDataLoadedFromDisk or
    /// OnLoadingError hides the box when the full load reports back.
    /// </summary>
    public void LoadSnapshot(int idx) {
        SetScreen(string.Empty);
        var saveInfo = VikingSerialization.saveFiles.GetSaveInfo(_loadSaveNames[idx].saveName);
        m_loadingPlayerBox = MessageBox.Show(GFLanguageManager.GetTextValue(8), MessageBox.Style.Ok | MessageBox.Style.InfiniteProgress);
        VikingSerialization.LoadGameFromDisk(saveInfo.name, VikingSerialization.SerializeMode.SerializeEverything, true, null);
    }

    public void LoadChapterTest(string fileName) {
        var lastSave = VikingSerialization.saveFiles.GetLastSavedInfo(0);

        // The load directory is pointed at a test folder under the data path before the initial
        // save loads. The coroutine later restores the default directory.
        StandaloneSerialization.LoadDirectoryName = Application.dataPath + "/saves_test/" + fileName;


        VikingSerialization.LoadInitialSave(-1);
        StartCoroutine(SaveAndLoadFirstSnapshot(lastSave));
    }

    /// <summary>
    /// Waits for pending save operations, saves slot 0 without serializing and passes the earlier
    /// last save info, waits again, restores the default directory, then loads the newest slot-0
    /// save if one exists.
    /// </summary>
    IEnumerator SaveAndLoadFirstSnapshot(VikingSerialization.SaveFileInfo deleteSaveInfo) {
        yield return VikingSerialization.WaitForAsyncOps();

        VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SkipSerialization, true, null, null, deleteSaveInfo);

        yield return VikingSerialization.WaitForAsyncOps();

        StandaloneSerialization.LoadDirectoryName = StandaloneSerialization.DefaultLoadDirectoryName;
        var saveInfo = VikingSerialization.saveFiles.GetLastSavedInfo(0);
        if (saveInfo != null) {
            VikingSerialization.LoadGameFromDisk(saveInfo.name, VikingSerialization.SerializeMode.SerializeEverything, true, null);
        }
    }

    #region UIButtons

    public void LoadScrollCounter(GuiSnapshotButton snapButton) {
        LoadScrollDown(snapButton);
        LoadScrollUp(snapButton);
    }

    public void LoadScrollDown(GuiSnapshotButton snapButton) {
    }

    public void LoadScrollUp(GuiSnapshotButton snapButton) {
    }

    public void LoadResetScroll() {
    }
    #endregion

    public void SaveAudioOptions() {
        if (AudioOptions.Instance != null) {
            AudioOptions.Instance.SaveAudioOptions();
        }
    }

    public void SaveVideoOptions() {
        if (VideoOptions.Instance != null) {
            VideoOptions.Instance.SaveVideoOptions();
        }
    }

    public void SaveGameplayOptions() {
        if (GameplayOptions.Instance != null) {
            GameplayOptions.Instance.SaveGameplayOptions();
        }
    }

    public void SetVideoScreen() {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        EnableCreditsOptionsPanel(false);
        EnableGameplayOptionsPanel(false);
        EnableControllsOptionsPanel(false);
        EnableAudioOptionsPanel(false);

        // The video panel is toggled after the others close. The video screen always resets to its
        // main buttons, so the quality sub-buttons never stay open after switching.
        EnableVideoOptionsPanel(!videoOptionsPanel.activeSelf);

        if (!Game.mouseEnabled) {
            if (!videoOptionsPanel.activeSelf) {
                _FocusFirstButton();
            }
            else {
                SelectFirstButtonOnScreen(videoOptionsPanel);
            }
        }

        EnableOptionsButtons(false);
        m_lastOptionSelected = 0;

        if (videoScreen && videoScreen.optionsVideo) {
            videoScreen.optionsVideo.ShowMainButtons();
        }
    }

    public void SetGameplayScreen() {

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        EnableCreditsOptionsPanel(false);
        EnableVideoOptionsPanel(false);
        EnableControllsOptionsPanel(false);
        EnableAudioOptionsPanel(false);

        // Same toggle-and-focus pattern as the audio panel. Index 2 is remembered for gamepad
        // refocus.
        EnableGameplayOptionsPanel(!gameplayOptionsPanel.activeSelf);

        if (!Game.mouseEnabled) {
            if (!gameplayOptionsPanel.activeSelf) {
                _FocusFirstButton();
            }
            else {
                SelectFirstButtonOnScreen(gameplayOptionsPanel);
            }
        }

        EnableOptionsButtons(false);
        m_lastOptionSelected = 2;
    }

    public void SetControlsScreen() {
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_CLICK_MAIN_MENU);

        EnableCreditsOptionsPanel(false);
        EnableVideoOptionsPanel(false);
        EnableGameplayOptionsPanel(false);
        EnableAudioOptionsPanel(false);

        // Same toggle-and-focus pattern. Index 3 is remembered for gamepad refocus.
        EnableControllsOptionsPanel(!controlOptionsPanel.activeSelf);

        if (!Game.mouseEnabled) {
            if (!controlOptionsPanel.activeSelf) {
                _FocusFirstButton();
            }
            else {
                SelectFirstButtonOnScreen(controlOptionsPanel);
            }
        }

        EnableOptionsButtons(false);
        m_lastOptionSelected = 3;
    }

    public void EnableOptionsButtons(bool value) {
        // The selection is cleared before the buttons change interactability, so a button that
        // becomes disabled is not left selected.
        EventSystem.current.SetSelectedGameObject(null);
        for (int i = 0; i < optionsButtons.Count; i++) {
            optionsButtons[i].interactable = value;
        }

        // With the gamepad used last, the button of the last opened option panel is reselected,
        // and with none recorded the first button of the screen. This requires
        // m_lastOptionSelected to be a valid index into optionsButtons.
        if (value && m_currentScreen && VInput.lastActiveDevice == VInput.InputDevice.Gamepad) {
            if (m_lastOptionSelected != -1) {
                if (optionsButtons[m_lastOptionSelected] != null) {
                    optionsButtons[m_lastOptionSelected].Select();
                }
            }
            else {
                SelectFirstButtonOnScreen(m_currentScreen);
            }
        }

        if (optionScreen) {
            optionScreen.SetActive(true);
        }
    }

    public void UpdateKeyboardControls() {
        if (VInput.Cancel.WasPressed || Input.GetMouseButtonDown(1) || m_backPressed) {
            // Back acts only when the mouse is enabled, no message box is visible and no video is
            // playing. Otherwise the request, including a Back flag, is kept for a later frame.
            if (Game.mouseEnabled && MessageBox.visible == false) {
                //fake video is playing and we have "Esc" or "RMB" pressed

                if (m_videoPlayer == null || (m_videoPlayer != null && m_videoPlayer.isPlaying == false)) {
                    // For panel cases, SetOptionsScreen runs before the panel is disabled.
                    // SetScreen first sets the screen name back to the options screen, and the
                    // disable then resets m_currentPanel to null.
                    m_backPressed = false;
                    switch (m_currentScreenName) {
                        case DifficultyScreenName:
                            SetMainScreen();
                            break;
                        case OptionsScreenName:
                            SetMainScreen();
                            break;
                        case CreditsScreenName:
                            SetOptionsScreen();
                            EnableCreditsOptionsPanel(false);
                            break;
                        case AudioScreenName:
                            SetOptionsScreen();
                            EnableAudioOptionsPanel(false);
                            break;
                        case VideoScreenName:
                            if (videoScreen && videoScreen.optionsVideo && videoScreen.optionsVideo.graphicsQualityButtons && videoScreen.optionsVideo.graphicsQualityButtons.activeSelf) {
                                videoScreen.optionsVideo.ShowMainButtons();
                                break;
                            }

                            SetOptionsScreen();
                            SaveVideoOptions();
                            EnableVideoOptionsPanel(false);
                            break;
                        case LoadGameScreenName:
                            SetPlayScreen();
                            EnableLoadGamePanel(false);
                            break;
                        case GameplayScreenName:
                            SetOptionsScreen();
                            EnableGameplayOptionsPanel(false);
                            break;
                        case ControlsScreenName:
                            SetOptionsScreen();
                            break;
                        case ChaptersScreenName:
                            SetPlayScreen();
                            EnableChaptersPanel(false);
                            break;
                        default:
                            break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides and stops the player, returns to the options screen and restores the main mixer
    /// snapshot.
    /// </summary>
    private void _OnCreditsFinished() {
        if (m_videoPlayer != null) {
            m_videoPlayer.gameObject.SetActive(false);
            m_videoPlayer.Stop();
        }

        SetOptionsScreen();
        AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f, -80f);
    }

    /// <summary>
    /// Used for credits queued from elsewhere. The same cleanup returns to the main screen instead
    /// of the options screen.
    /// </summary>
    private void _OnCreditsFinishedReturnToMainScreen() {
        if (m_videoPlayer != null) {
            m_videoPlayer.gameObject.SetActive(false);
            m_videoPlayer.Stop();
        }

        SetMainScreen();
        AudioManager.TransitionToAudioMixerSnapshot("main", 0.5f, -80f);
    }



    /// <summary>
    /// Pushes the newly loaded profile's settings into audio volume, video gamma and values, and
    /// the gameplay option values. Each part is skipped when its singleton is missing.
    /// </summary>
    private void ConfigurePerSlotOptions() {
        if (AudioOptions.Instance) {
            AudioOptions.Instance.VolumeChanged();
        }

        if (VideoOptions.Instance) {
            VideoOptions.Instance.GammaChanged();
            VideoOptions.Instance.RefreshValues();
        }

        if (GameplayOptions.Instance) {
            GameplayOptions.Instance.RefreshValues();
        }
    }


    protected void GoIntoGame() {
        m_wantsToPlay = true;
    }

    protected void _DoGoIntoGame() {
        // Without loaded save data, this returns. Update has already cleared m_wantsToPlay, so the
        // start request is dropped.
        if (!VikingSerialization.IsSaveDataLoaded()) {
            return;
        }

        // For a profile without progress, the save data is wiped, but a copy of the settings is
        // made first and restored afterwards. The quest manager is also cleared so that the new
        // game starts empty.
        if (VikingSerialization.currentProfile != null && VikingSerialization.currentProfile.hasProgress == false) {
            VikingSerialization.Current.Settings settingsT = VikingSerialization.settings == null ? null : new VikingSerialization.Current.Settings(VikingSerialization.settings);
            VikingSerialization.ClearSaveData(true);
            if (settingsT != null) {
                VikingSerialization.settings = settingsT;
            }

            if (QuestManager.Instance != null) {
                QuestManager.Instance.ClearQuestManager();
            }
        }


        GuiLoading.sceneName = loadSceneName;
        Game.fromMenu = true;

        // Loading the loading scene in single mode unloads the menu, which triggers OnDestroy. The
        // target scene is passed through GuiLoading.sceneName.
        SceneManager.LoadScene("loading", LoadSceneMode.Single);
    }

    protected void _DoPlayIntroVideo() {
        SetScreen(IntroScreenName);
    }

    protected void InitializeScreens() {
        // Inactive children are included. Any descendant whose name contains "scr_" becomes a
        // screen, nested ones too, and SetScreen deactivates each one whose name differs from the
        // requested screen.
        var transform = GetComponentsInChildren<Transform>(true);
        foreach (var child in transform) {
            if (child.name.Contains("scr_")) {
                m_screens.Add(child.gameObject);
            }
        }
    }

    protected int FindSelectedSlot() {
        // Returns the index, among active buttons, of the first one whose GuiSelector is selected,
        // or -1. It needs m_currentScreen to be set.
        Button[] buttons = m_currentScreen.GetComponentsInChildren<Button>();
        for (int i = 0; i < buttons.Length; ++i) {
            var selector = buttons[i].GetComponentInChildren<GuiSelector>();
            if (selector && selector.isSelected) {
                return i;
            }
        }

        return -1;
    }

    protected void SelectFirstButtonOnScreen(GameObject screen) {
        if (screen != null) {
            // Takes the first active Button on the object or its children, without checking
            // whether it is interactable.
            Button firstButton = screen.transform.GetComponentInChildren<Button>();
            if (firstButton != null) {
                EventSystem.current.SetSelectedGameObject(firstButton.gameObject);
            }
        }
    }

    string loadSceneName {
        get {
            // A profile without progress starts at a fixed first scene chosen by demo mode.
            // Otherwise, play resumes in the last scene recorded in the save.
            if (VikingSerialization.currentProfile.hasProgress == false) {
                if (Game.demo_mode == Game.GAME_MODE.DEMO_PUBLISHER) {
                    return "ch1_lower_crypts";
                }

                if (Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON) {
                    return "ch1_lower_crypts_demo";
                }

                if (Game.demo_mode == Game.GAME_MODE.MILESTONE1) {
                    return "ch4_fallen_eagle_pass";
                }

                return "ch1_sacred_tombs";
            }
            else {
                return VikingSerialization.gameSave.GetLastSceneName();
            }
        }
    }

    protected void RefreshOptions() {
    }

    protected void OnSlotCleared(Serialization.DeleteResult res) {
        // If the delete progress box has been visible for less than 1.5 seconds, only a flag is
        // set. Otherwise the box closes and the menu moves on right away.
        if (m_deleteSlotDataBox && m_deleteSlotDataBox.timeVisible < MinMessageBoxDuration) {
            m_waitAfterSlotCleared = true;
        }
        else {
            _OnSlotCleared();
        }
    }

    private void _OnSlotCleared() {
        MessageBox.Hide(ref m_deleteSlotDataBox);

        // The cleared slot is saved later by Update, once every save operation is idle, and the
        // difficulty screen opens now.
        saveSlotsScheduled = true;

        SetDifficultyScreen();
    }

    public static readonly float MinMessageBoxDuration = 1.5f;

    void PreLoadPlayer() {
        m_loadingPlayerStats = true;
        StartCoroutine(_SafePreLoadPlayer());
    }

    /// <summary>
    /// Waits for pending save operations, then loads only player data from the newest slot-0 save.
    /// That load does not restore the full game.
    /// </summary>
    IEnumerator _SafePreLoadPlayer() {
        yield return VikingSerialization.WaitForAsyncOps();
        var latestSaveFileInfo = VikingSerialization.saveFiles.GetLastSavedInfo(0);
        if (latestSaveFileInfo != null) {
            VikingSerialization.LoadGameFromDisk(latestSaveFileInfo.name, VikingSerialization.SerializeMode.SerializePlayersOnly, false, null);
        }
    }

    protected void OnSaveDataLoadedFromDisk(string saveName, VikingSerialization.State state) {
        // Only the Loading state triggers the refresh: quests are deserialized, the splash becomes
        // ready, main screen buttons and controls update, and the per-slot options are applied.
        if (state == VikingSerialization.State.Loading) {
            MessageBox.Hide(ref m_loadingPlayerBox);
            m_loadingPlayerStats = false;
            VikingSerialization.DeserializeQuestManager();

            SetSplashScreenReady();
            RefreshMainScreen();

            GameStats.LoadControls();

            ConfigurePerSlotOptions();

            if (switcher) {
                switcher.Refresh();
            }
        }
    }

    /// <summary>
    /// Every error closes the loading box and cancels the preload flag and any pending game start
    /// before deciding how to recover.
    /// </summary>
    protected void OnLoadingError(string saveName, Serialization.LoadError err, VikingSerialization.State state) {
        MessageBox.Hide(ref m_loadingPlayerBox);
        m_loadingPlayerStats = false;
        m_wantsToPlay = false;

        if (VikingSerialization.IsSaveDataLoaded()) {
            if (state == VikingSerialization.State.Loading) {
                var profile = VikingSerialization.currentProfile;
                if (profile != null) {
                    // On a failed load, the profile's saves are searched and the first match is
                    // loaded. Success returns to the splash. Failure shows an error with the save
                    // name, deletes a save and returns to the main screen. With no saves left, the
                    // profile is marked as having no progress.
                    VikingSerialization.Search(string.Empty, delegate (List<Serialization.FileMetaData> saveNames) {
                        var autoSaves = VikingSerialization.FilterSaveNamesForProfile(saveNames, VikingSerialization.currentProfileIndex);
                        if (autoSaves.Count > 0) {
                            VikingSerialization.SaveFileInfo saveFileInfo = VikingSerialization.saveFiles.GetSaveInfo(autoSaves[0].saveName);
                            VikingSerialization.LoadGameFromDisk(saveFileInfo.name, VikingSerialization.SerializeMode.SerializeEverything, false,
                                delegate (string name, VikingSerialization.State res) {
                                    SetSplashScreenReady();
                                    SetSplashScreen(false);
                                },
                                delegate (string _save, Serialization.LoadError _err, VikingSerialization.State _type) {
                                    VikingSerialization.Delete(saveName,
                                        delegate (Serialization.DeleteResult _res) {
                                        }
                                    );
                                    MessageBox.Show(
                                        string.Format("{0}\n{1}", GFLanguageManager.GetText(202200), _save), MessageBox.Style.Ok, delegate (MessageBox.DialogResult res) {
                                            SetMainScreen();
                                        }
                                    );
                                }
                            );
                        }
                        else {
                            SetSplashScreenReady();
                            SetSplashScreen(false);
                            profile.hasProgress = false;
                        }
                    }
                    );
                }
                else {
                    SetSplashScreenReady();
                    SetSplashScreen(false);
                }
            }
            else {
                SetSplashScreenReady();
                SetSplashScreen(false);
            }
        }
        else {
            // If save data never loaded, missing storage shows a message and schedules a save.
            // Corrupted data loads the initial save when none has been loaded or failed yet;
            // otherwise it shows an error, deletes the save and loads the initial one. Other
            // errors just mark the splash ready.
            switch (err) {
                case Serialization.LoadError.NoDataStorage:
                    MessageBox.Show(19500, MessageBox.Style.Ok, delegate (MessageBox.DialogResult res) {
                    }
                    );
                    saveSlotsScheduled = true;
                    break;
                case Serialization.LoadError.SaveDataCorrupted:
                    if (VikingSerialization.IsLoadingOrFailedInitialSave() == false)     // If there is no initial save, we want to load this
					  {
                        VikingSerialization.LoadInitialSave(-1);
                    }
                    else {
                        MessageBox.Show(GFLanguageManager.GetText(202200) + '\n' + saveName, MessageBox.Style.Ok, delegate (MessageBox.DialogResult res) {
                            SetSplashScreenReady();
                            SetSplashScreen(false);

                            VikingSerialization.Delete(saveName,
                                delegate (Serialization.DeleteResult _res) {
                                    // We will load a new game in here.
                                    VikingSerialization.LoadInitialSave(-1);
                                }
                            );
                        }
                        );
                    }
                    break;
                default:
                    SetSplashScreenReady();
                    break;
            }
        }
    }

    private void OnInvalidSaveFilesFound(List<string> invalidSaveNames) {
        var lastSaveInfo = VikingSerialization.saveFiles.GetLastSavedInfo(0);
        if (lastSaveInfo != null) {
            return;
        }

        foreach (var saveName in invalidSaveNames) {
            var info = VikingSerialization.SaveFileInfo.GetFromSaveName(saveName);
            if (info != null && info.fileVersion >= 0 && info.fileVersion < VikingSerialization.SaveFileInfo.APP_VERSION) {
                break;
            }
        }
    }

    /// <summary>
    /// All screens are hidden behind a progress box. Stats, profile progress and static gameplay
    /// fields are reset before slot 0 is saved. A successful save opens difficulty selection, and a
    /// failed one returns to the main screen.
    /// </summary>
    private void ClearCurrentProfile() {
        SetScreen(string.Empty);
        var box = MessageBox.Show(8, MessageBox.Style.InfiniteProgress);
        // After one finished game the only new game offered is the game plus, which keeps the count.
        GameStats.Reset(GameStats.isGameFinishOne());

        VikingSerialization.currentProfile.ClearProgress();
        VikingSerialization.ZeroStaticGameplayFields();

        VikingSerialization.SaveGame(0, VikingSerialization.SerializeMode.SerializeEverything, true,
            delegate (VikingSerialization.State state) {
                MessageBox.Hide(ref box);
                SetDifficultyScreen();
            },
            delegate (Serialization.SaveError err, VikingSerialization.State state) {
                MessageBox.Hide(ref box);
                SetMainScreen();
            }
        );
    }

    /// <summary>
    /// Set after a slot is cleared or when no storage is found. Update consumes it with one full
    /// save of slot 0.
    /// </summary>
    private bool saveSlotsScheduled { get; set; }
}
