using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

using LorvoZa.ImageEffects;

/// <summary>
/// Модуль отвечающий за интерфейс
/// </summary>
[RequireComponent(typeof(GuiInventory))]
public class GuiMain : MonoBehaviour {

	/// <summary>
	/// Positions in the party's list of usable players.
	/// </summary>
	public enum PlayerIndex { First, Second, Third, Fourth }

	/// <summary>
	/// Ссылка на этот компонент
	/// поиск компонента.
	/// </summary>
	[HideInInspector]
	public static GuiMain Instance = null;

	/// <summary>
	/// Компонент меню инвентаря
	/// </summary>
	public GuiInventory inventory;

	/// <summary>
	/// The panel.
	/// </summary>
	public GuiMainPanel panel;

	/// <summary>
	/// Окно консоли
	/// </summary>
	public GameObject console;

	/// <summary>
	/// ссылка на BossBar
	/// </summary>
	public GuiBossBar bossBar;

	/// <summary>
	/// Окно меню
	/// </summary>
	public GameObject menu;

    public GuiQuickQuest quickQuest;

	/// <summary>
	/// Окно shopBuy
	/// </summary>
	public GuiShopBuy shopBuy;

	/// <summary>
	/// Окно shopSell
	/// </summary>
	public GuiShopSell shopSell;

	/// <summary>
	/// Окно takeStash
	/// </summary>
	public GuiStashTake stashTake;

	/// <summary>
	/// Окно giveStash
	/// </summary>
	public GuiStashGive stashGive;

	/// <summary>
	/// Ссылка на окно talents
	/// </summary>
	public GuiTalents talents;

	/// <summary>
	/// Окно рейда
	/// </summary>
	public GuiRaidMenu raids;

	/// <summary>
	/// The stats.
	/// </summary>
	public GuiStatsWindow stats;

	/// <summary>
	/// Ссылка на окно journal
	/// </summary>
	public GuiJournal journal;

	/// <summary>
	/// Ссылка на окно books
	/// </summary>
	public GuiBooks books;

	/// <summary>
	/// skillTree
	/// </summary>
	public GuiSkillTree skillTree;

	/// <summary>
	/// Окно party
	/// </summary>
	public GuiPartyWindow party;

	/// <summary>
	/// runes
	/// </summary>
	public GuiRunesWindow runes;

	/// <summary>
	/// newQuestNotificator
	/// </summary>
	public GuiQuestNotificator newQuestNotificator;

	/// <summary>
	/// Comparison
	/// </summary>
	public GuiComparisonWindow comparison;

	/// <summary>
	/// bloodAttributeIcon
	/// </summary>
	public Sprite bloodAttributeIcon;

	/// <summary>
	/// goldAttributeIcon
	/// </summary>
	public Sprite goldAttributeIcon;

	/// <summary>
	/// ironAttributeIcon
	/// </summary>
	public Sprite ironAttributeIcon;

	/// <summary>
	/// woodAttributeIcon
	/// </summary>
	public Sprite woodAttributeIcon;

	/// <summary>
	/// jotunjarnAttributeIcon
	/// </summary>
	public Sprite jotunjarnAttributeIcon;

	/// <summary>
	/// damageAttributeIcon
	/// </summary>
	public Sprite damageAttributeIcon;

	/// <summary>
	/// armorAttributeIcon
	/// </summary>
	public Sprite armorAttributeIcon;

	/// <summary>
	/// healtAttributeIcon
	/// </summary>
	public Sprite healtAttributeIcon;

	/// <summary>
	/// таймер
	/// </summary>
	public GuiTimer guiTimer;

    /// <summary>
    /// Fake loading
    /// </summary>
    public GameObject fakeLoading;

    /// <summary>
    /// filmMod
    /// </summary>
    public GameObject filmMod;

    /// <summary>
    /// Всплывающее сообщение о сбросе
    /// </summary>
    public Text infoRage;

	/// <summary>
	/// Аттребут который появляется при покупки 
	/// </summary>
	public GameObject attribute;

	/// <summary>
	/// Аттребут который появляется при покупки голда
	/// </summary>
	public GameObject attributeGold;

	/// <summary>
	/// Аттребут который появляется при улучшении предмета
	/// </summary>
	public GameObject attributeUp;

    /// <summary>
    /// characterCameraControl
    /// </summary>
    public GuiCharacterCameraControl characterCameraControl;

	/// <summary>
	/// Компонект управлeния спела 
	/// </summary>
	public GuiCharactersManager actorSelector;

	/// <summary>
	/// Игра окончена
	/// </summary>
	[HideInInspector]
	public bool gameOver = false;

	/// <summary>
	/// Индикаторы слотов
	/// </summary>
	[HideInInspector]
	public Utils.NotificatorItemCounter notificatorItemCounter;

    public GameObject demoVersionText;

    public GuiPuzzleScreen puzzleScreen;

    public GuiTooltipWindow tooltipWindow;

    public GuiSkillPopupWindow skillPopupWindow;

    public GuiKbShortcuts kbShortcuts;

    public GuiSkillPopupWindow skillPopup;

	/// <summary>
	/// The hide game object.
	/// </summary>
	public List<GameObject> hideGameObject = new List<GameObject> ();

	/// <summary>
	/// Объекты скрытые с кат сцены
	/// </summary>
	public List<Image> hideImageObject = new List<Image> ();

	/// <summary>
	/// Объекты скрытые с кат сцены
	/// </summary>
	public List<Text> hideTextObject = new List<Text> ();

	/// <summary>
	/// The hide panel game object.
	/// </summary>
	public List<GameObject> hidePanelGameObject = new List<GameObject> ();

	/// <summary>
	/// Был ли открыт инвентарь при открытии меню
	/// </summary>
	private bool m_inventoryEnabledOnMenu = false;

	/// <summary>
	/// m_gameIsPaused
	/// </summary>
	private bool m_gameIsPaused = false;

	/// <summary>
	/// Последний вход в инвентарь
	/// </summary>
	private List<Item.Slot> lastRefreshInventory = new List<Item.Slot>();

	/// <summary>
	/// The m_gamepad prev gift button.
	/// </summary>
	private float m_gamepadPrevGiftBtn;

	/// <summary>
	/// The m_gamepad prev raid button.
	/// </summary>
	private float m_gamepadPrevRaidBtn;

	/// <summary>
	/// The m_game started.
	/// </summary>
	private bool m_gameStarted;

	/// <summary>
	/// m_guiHide
	/// </summary>
	private bool m_guiHide;

	/// <summary>
	/// m_panelHide
	/// </summary>
	private bool m_panelHide;

	/// <summary>
	/// m_mapEnable
	/// </summary>
	private bool m_mapEnable;

	/// <summary>
	/// m_fullscreenMenuEnabled
	/// </summary>
	private bool m_fullscreenMenuEnabled = false;

	/// <summary>
	/// The m_cached character.
	/// </summary>
	private string m_cachedCharacter = string.Empty;

	/// <summary>
	/// The m_active fx in inventory.
	/// </summary>
	private List<FX> m_activeFxInInventory = new List<FX>();

	/// <summary>
	/// The m_cached camera culling mask.
	/// </summary>
	private int m_cachedCameraCullingMask = 0;

	/// <summary>
	/// The m_combo bind used.
	/// </summary>
	private bool m_comboBindUsed = false;

	/// <summary>
	/// m_currentOpenedWindow
	/// </summary>
	private Gui.Windows.IWindow m_currentOpenedWindow = null;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Включить
	/// </summary>
	void OnEnable(){
		// Set again on enable, because OnDisable clears it.
		Instance = this;
		/// Включить курсор
		Cursor.visible = Game.mouseEnabled;
		VInput.onInputDeviceChanged += ChangeDevice;
		if(kbShortcuts){
			// Shortcut hints show only with mouse input.
			kbShortcuts.gameObject.SetActive(Game.mouseEnabled);
			if(kbShortcuts.gameObject.activeSelf){
				kbShortcuts.ShowShortCuts();
			}
		}
	}

	/// <summary>
	/// Выключить
	/// </summary>
	void OnDisable () { 
		Instance = null;
		/// UnSubscribe event's
		VInput.onInputDeviceChanged -= ChangeDevice;
	}

	/// <summary>
	/// Старт объекта.
	/// </summary>
	void Start () {
		/// Скрыть окно инвентаря
		SetInventoryWindowEnable (false); 
		/// скрыть окно меню
		SetMenuEnabled (false);
		/// Скрыть окно shopBuy
		SetShopBuyEnable (false);
		/// Скрываем страницу игрока
		SetPlayerStatsEnable (false);
        /// Зкрываем режим съемки
        filmMod.SetActive (false);
        /// Всплывающее сообщение о сбросе
        infoRage.text = GFLanguageManager.GetTextValue (8262);
        infoRage.gameObject.SetActive (false);
		// Set before the later closes, so closes from here on play the close sound.
		m_gameStarted = true;
		/// Скрываем окно рейда
		SetRaidMenuEnable (false, true);
		/// Скрываем окно shopSell
		SetShopSellEnable (false);
		/// Скрываем элемент управления спела
		SetActorSelectionEnabled (false);
		/// Скрываем дерево умений
		SetSkillTreeEnabled (false);
		/// Скрываем страницу пати
		SetPartyWindowEnable (false);
		/// Скрываем страницу таланти
		SetTalentsEnable (false);
		/// Скрываем окно рейда
		SetRaidMenuEnable (false, true);
		/// Скрываем страницу рун
		SetRunesWindowEnable (false);
		/// Скрываем экран тайминг головоломок
		SetPuzzleWindowEnable(false);
		/// Скрываем окно сравнения
		SetComparisonWindowEnable(false);
        /// Скрываем отображение персонажа
        SetCharacterDisplayEnabled (false);
		/// Скрываем экрана окна сундука
		SetStashGiveEnable(false);
		SetStashTakeEnable(false);
		/// Сбрасываем текущее окна на null
		SetCurrentWindow (null);
        /// Демо версия
        if( demoVersionText != null && Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON ){
            demoVersionText.SetActive( true );
        }
		/// Create item notificator counter
		notificatorItemCounter = new Utils.NotificatorItemCounter();
		// Unseen inventory items are counted by slot and rarity for the slot indicators.
		Item[] playerInventory = Game.player.GetInventoryBySlot(Item.Slot.Inventory, false);
        for( int i = 0; i < playerInventory.Length; i++ ){
			if(playerInventory[i] != null && !playerInventory[i].isSeen){
				notificatorItemCounter.Increment(playerInventory[i].slotType, playerInventory[i].itemRarity);
			}
		}
	}

	/// <summary>
	/// Обработка обновлений
	/// </summary>
	void Update(){
        // Tab toggles the inventory directly without the MessageBox and combo checks.
        // ActivateInventory still applies its own checks.
        if( UnityEngine.Input.GetKeyDown( KeyCode.Tab ) ){
			ActivateInventory ();
		}
		/// Открытие инвентаря
		if(VInput.Inventory.WasReleased && !MessageBox.IsShown() && !m_comboBindUsed){
			ActivateInventory ();
		}
		/// Открытие умений
		if(VInput.SkillScreen.WasPressed && !MessageBox.IsShown()){
			ActivateSkills ();
		}
		/// Открытие процессии
        if( VInput.JournalScreen.WasPressed && !MessageBox.IsShown () ){
			ActivateJournal();
		}
		/// Открытие карти
		if(VInput.MapOpen.WasReleased && !m_comboBindUsed){
			ActivateMap ();
		}
        /// Quick Save
        if( VInput.QuickSave.WasPressed || (VInput.Inventory.IsPressed && VInput.MapOpen.WasPressed || VInput.MapOpen.IsPressed && VInput.Inventory.WasPressed) ){
            if( !DialogueController.Instance.visible &&
                !DialogueController.Instance.isActiveDialogue &&
                !console.GetComponent<GuiConsole> ().isVisible &&
                !disableMenuOpening &&
                !shopOpen &&
                !Game.player.IsIgnoreInput (true) &&
                !UnityUtils.Unmask (Game.player.capabilities, 2u) &&
                !menuEnabled &&
                !puzzleScreenEnabled &&
                !Game.Instance.IsSwitchingWorlds &&
                !Game.player.isDead &&
                !Script.cutscene.isCutscene ){
                // Saving is blocked while a screen fade is running.
                if( GuiFaderController.Instance == null || (GuiFaderController.Instance != null && !GuiFaderController.Instance.isActive) ) {
                    if( Game.canSaveGame ){
                        Game.SaveOnSlot (VikingSerialization.SaveSlot.QuickSave, true);
                        m_comboBindUsed = true;
                    }
                }
            }
        }
        /// Quick Load
        if( VInput.QuickLoad.WasPressed || (VInput.Inventory.IsPressed && VInput.Gamepad_up.WasPressed || VInput.Gamepad_up.IsPressed && VInput.Inventory.WasPressed) ){
            if( !DialogueController.Instance.visible &&
                !DialogueController.Instance.isActiveDialogue &&
                !console.GetComponent<GuiConsole> ().isVisible &&
                !disableMenuOpening &&
                !shopOpen &&
                !Game.player.IsIgnoreInput (true) &&
                !UnityUtils.Unmask (Game.player.capabilities, 2u) &&
                !menuEnabled &&
                !puzzleScreenEnabled &&
                !Game.Instance.IsSwitchingWorlds &&
                !Game.player.isDead &&
                !Script.cutscene.isCutscene ){
                if( GuiFaderController.Instance == null || (GuiFaderController.Instance != null && !GuiFaderController.Instance.isActive) ) {
                    if( Game.canLoadGame ){
                        if( GuiIngameMenu.Instance ){
                            GuiIngameMenu.Instance.LoadQuickSave ();
                        }
                        m_comboBindUsed = true;
                    }
                }
            }
        }
		/// Открытие консоли
		if (Game.gameType == Game.GAME_TYPE.RECORD) {
			if (VInput.Console.WasPressed || (VInput.ConsoleButton1.IsPressed && VInput.ConsoleButton2.WasPressed)) {
                console.GetComponent<GuiConsole> ().isVisible = ! console.GetComponent<GuiConsole> ().isVisible;
			}
		}
        // The combo flag is cleared only when neither chord key is held. Releasing just one key
        // would otherwise still open the inventory or map.
        if (!VInput.Inventory.IsPressed && !VInput.MapOpen.IsPressed && m_comboBindUsed){
            m_comboBindUsed = false;
        }

        // The interface post effect is fully on only for the inventory, menu or raid menu, not for
        // other windows.
        if (inventoryEnabled || menuEnabled || raidsEnabled) {
            PostFX.interfaceStrength = 1f;
        } else {
            PostFX.interfaceStrength = 0f;
        }
    }

	/// <summary>
	/// Sets the character display enabled.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	private void SetCharacterDisplayEnabled( bool enabled ){
		inventory.character.SetActive (enabled);
	}
			
	#region ACTIVATION BOTTONS OF WEINDOWS
	/// <summary>
	/// ActivateMap
	/// </summary>
	public void ActivateMap()
	{
		// If any of these blocks opening, the map can still be closed when it is visible.
		if (DialogueController.Instance && !DialogueController.Instance.visible &&
			!DialogueController.Instance.isActiveDialogue &&
			!disableMenuOpening &&
			!menuEnabled &&
			!puzzleScreenEnabled &&
			!Game.Instance.IsSwitchingWorlds &&
			Game.player &&
			!Game.player.isDead &&
			!Game.player.IsIgnoreInput (true) &&
			!Script.cutscene.isCutscene &&
			MiniMapConroller.Instance != null &&
			!GuiChatWheel.IsActive &&
			!GuiConsole.visible &&
			!Instance.GuiHide &&
			(GuiFaderController.Instance == null || (GuiFaderController.Instance != null && !GuiFaderController.Instance.isActive))) {
			if (!CanCloseCurrentWindow ()) {
				return;
			}
			// No map while the video object is active.
			if(GuiResources.Instance && GuiResources.Instance.videoInstance && GuiResources.Instance.videoInstance.activeSelf){
				return;
			}
			if(Instance.kbShortcuts){
				Instance.kbShortcuts.gameObject.SetActive (false);
			}
			Instance.SetMapEnabled (true);
		} else if(MiniMapConroller.Instance && MiniMapConroller.Instance.visibleBigMap){
			SetMapEnabled (false);
		}
	}

	/// <summary>
	/// ActivateInventory
	/// </summary>
	public void ActivateInventory()
	{
        if( !DialogueController.Instance.visible && 
            !DialogueController.Instance.isActiveDialogue &&
            !console.GetComponent<GuiConsole> ().isVisible &&
            !disableMenuOpening &&
            !shopOpen &&
            !UnityUtils.Unmask (Game.player.capabilities, 2u) &&
            !menuEnabled &&
            !puzzleScreenEnabled &&
            !Game.Instance.IsSwitchingWorlds &&
            !Game.player.isDead &&
            !Script.cutscene.isCutscene ){
            if( GuiFaderController.Instance == null || (GuiFaderController.Instance != null && !GuiFaderController.Instance.isActive) ) {
                if (!CanCloseCurrentWindow()) {
                    return;
                }
                // Opening sets the inventory's forced-audio flag. Closing plays the close sound
                // here.
                if(!inventoryEnabled){
                    inventory.forceInventoryAudio = true;
                } else {
                    GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);
                }
				SetInventoryWindowEnable (! inventoryEnabled);
				// Once closed, the main panel is shown again and the fullscreen state is reset.
				if(!inventoryEnabled && Instance){
					Instance.SetVisibleMainPanel (true);
					Instance.NotifyFullscreenMenu (false);
				}
            }
        }
		// When capability bit 2 is set, every window request above is refused and this side
		// message is shown instead.
		if(UnityUtils.Unmask (Game.player.capabilities, 2u)){
			GuiScreenCaption.Instance.DisplaySideMessage(GFLanguageManager.GetText(8321), true, false, 1);
		}
	}

	/// <summary>
	/// ActivateSkills
	/// </summary>
	public void ActivateSkills()
	{
        if( !DialogueController.Instance.visible &&
            !DialogueController.Instance.isActiveDialogue &&
            !console.GetComponent<GuiConsole>().isVisible &&
            !disableMenuOpening &&
            !shopOpen &&
            !UnityUtils.Unmask (Game.player.capabilities, 2u) &&
            !menuEnabled &&
            !puzzleScreenEnabled &&
            !Game.Instance.IsSwitchingWorlds &&
            !Game.player.isDead &&
            !Script.cutscene.isCutscene ){
            if( GuiFaderController.Instance == null || (GuiFaderController.Instance != null && !GuiFaderController.Instance.isActive) ) {
				if (!CanCloseCurrentWindow()) {
					return;
				}
                // The close sound plays when opening, as with the journal, talents and stats.
                if( ! skillTreeEnabled ) {
                    GuiAudio.PlaySFX( GuiAudio.SFX.SFX_INVENTORY_CLOSE );
                }
				SetSkillTreeEnabled(! skillTreeEnabled);
				if(!skillTreeEnabled && Instance){
					Instance.SetVisibleMainPanel (true);
					Instance.NotifyFullscreenMenu (false);
				}
            }
        }
		if(UnityUtils.Unmask (Game.player.capabilities, 2u)){
			GuiScreenCaption.Instance.DisplaySideMessage(GFLanguageManager.GetText(8321), true, false, 1);
		}
	}

	/// <summary>
	/// ActivateTalents
	/// </summary>
	public void ActivateTalents()
	{
        if( !DialogueController.Instance.visible &&
            !DialogueController.Instance.isActiveDialogue &&
            !console.GetComponent<GuiConsole> ().isVisible &&
            !disableMenuOpening &&
            !shopOpen &&
            !UnityUtils.Unmask (Game.player.capabilities, 2u) &&
            !menuEnabled &&
            !puzzleScreenEnabled &&
            !Game.Instance.IsSwitchingWorlds &&
            !Game.player.isDead &&
            !Script.cutscene.isCutscene ){
			if (!CanCloseCurrentWindow ()) {
				return;
			}
            if( !talentsEnabled ) {
                GuiAudio.PlaySFX( GuiAudio.SFX.SFX_INVENTORY_CLOSE );
            }
			SetTalentsEnable(! talentsEnabled);
			if(!talentsEnabled && Instance){
				Instance.SetVisibleMainPanel (true);
				Instance.NotifyFullscreenMenu (false);
			}
        }
		if(UnityUtils.Unmask (Game.player.capabilities, 2u)){
			GuiScreenCaption.Instance.DisplaySideMessage(GFLanguageManager.GetText(8321), true, false, 1);
		}
	}

	/// <summary>
	/// ActivateJournal
	/// </summary>
	public void ActivateJournal()
	{
        if( !DialogueController.Instance.visible &&
            !DialogueController.Instance.isActiveDialogue &&
            !console.GetComponent<GuiConsole> ().isVisible &&
            !disableMenuOpening &&
            !shopOpen &&
            !Game.player.IsIgnoreInput (true) &&
            !UnityUtils.Unmask (Game.player.capabilities, 2u) &&
            !menuEnabled &&
            !puzzleScreenEnabled &&
            !Game.Instance.IsSwitchingWorlds &&
            !Game.player.isDead &&
            !Script.cutscene.isCutscene &&
            (GuiFaderController.Instance == null || (GuiFaderController.Instance != null && !GuiFaderController.Instance.isActive)) ){
			if (!CanCloseCurrentWindow ()) {
				return;
			}
            if( !journalEnabled ) {
                GuiAudio.PlaySFX( GuiAudio.SFX.SFX_INVENTORY_CLOSE );
            }
			SetJournalEnable (!journalEnabled);
			if(!journalEnabled && Instance){
				Instance.SetVisibleMainPanel (true);
				Instance.NotifyFullscreenMenu (false);
			}
		} 
		else if (journalEnabled) {
			SetJournalEnable (false);
			if(!journalEnabled && Instance){
				Instance.SetVisibleMainPanel (true);
				Instance.NotifyFullscreenMenu (false);
			}
		}
		if(UnityUtils.Unmask (Game.player.capabilities, 2u)){
			GuiScreenCaption.Instance.DisplaySideMessage(GFLanguageManager.GetText(8321), true, false, 1);
		}
	}

	/// <summary>
	/// ActivateStats
	/// </summary>
	public void ActivateStats()
	{
        if( !DialogueController.Instance.visible &&
            !DialogueController.Instance.isActiveDialogue &&
            !console.GetComponent<GuiConsole> ().isVisible &&
            !disableMenuOpening &&
            !shopOpen &&
            !UnityUtils.Unmask (Game.player.capabilities, 2u) &&
            !menuEnabled &&
            !puzzleScreenEnabled &&
            !Game.Instance.IsSwitchingWorlds &&
            !Game.player.isDead &&
            !Script.cutscene.isCutscene ){
			if (!CanCloseCurrentWindow ()) {
				return;
			}
            if( !statsEnabled ) {
                GuiAudio.PlaySFX( GuiAudio.SFX.SFX_INVENTORY_CLOSE );
            }
			SetPlayerStatsEnable (! statsEnabled);
			if(!statsEnabled && Instance){
				Instance.SetVisibleMainPanel (true);
				Instance.NotifyFullscreenMenu (false);
			}
        }
		if(UnityUtils.Unmask (Game.player.capabilities, 2u)){
			GuiScreenCaption.Instance.DisplaySideMessage(GFLanguageManager.GetText(8321), true, false, 1);
		}
	}

	/// <summary>
	/// Sets the m_ visible main panel.
	/// </summary>
	/// <param name="value">If set to <c>true</c> value.</param>
	public void SetVisibleMainPanel( bool value = true ){
		/// Скрыть объекты меню
		foreach (var item in hidePanelGameObject) {
			item.SetActive (value);
		}
		/// скрыть объекты текста
		foreach (var item in hideTextObject) {
			item.enabled = value;
		}
		m_panelHide = !value;
	}
	#endregion

	/// <summary>
	/// Runs its side effects only when the state actually changes. A repeated call with the same
	/// value just stores the flag, so calling false twice never switches the player or restores the
	/// camera twice.
	/// </summary>
	public void NotifyFullscreenMenu( bool enabled ){
		if(m_fullscreenMenuEnabled != enabled){
			SetCharacterDisplayEnabled (enabled);
			if(enabled){
				m_cachedCharacter = Game.player.uniqueName;
				{ /// Закроем GuiCamera
					Camera _camera = Game.Instance.isometricCamera.GetCamera ();
					// The culling mask is saved and set to 0 so the world camera draws nothing
					// while the fullscreen panel is up. Zero also serves as "nothing saved": a
					// real mask of 0 would not be restored on close.
					m_cachedCameraCullingMask = _camera.cullingMask;
					_camera.cullingMask = 0;
				}
				InventoryCamera invCamera = Game.player.inventoryCamera.GetComponent<InventoryCamera> ();
				if(invCamera){
					invCamera.InitializeLight ();
				}
				// While the panel is open the game is paused, so FX run on unscaled time and every
				// spawned FX is recorded through RegisterInventoryFx. On close they fade out over
				// 3 seconds, time type goes back to Default and the hook is removed.
				FX.fxTimeType = FX.FXTimeType.UnscaledDeltaTime;
				m_activeFxInInventory.Clear ();
				FX.onFxSpawnedDelegate = RegisterInventoryFx;

			} else {
				{
					Camera _camera = Game.Instance.isometricCamera.GetCamera ();
					// Restores only a saved mask. Closing without a matching open, when the saved
					// value is still 0, leaves the camera mask untouched instead of blanking it.
					if (m_cachedCameraCullingMask != 0) {
						_camera.cullingMask = m_cachedCameraCullingMask;
					}
					m_cachedCameraCullingMask = 0;
				}
				// Switches back to the character that was active when the panel opened, since the
				// panel may have changed the active character. The cached name is then cleared.
				Game.Instance.SwitchPlayer (m_cachedCharacter, true, false, true, false);
				m_cachedCharacter = string.Empty;
				if(inventory && inventory.topBar && tooltipWindow){
					inventory.topBar.HideAllSelectors ();
					inventory.topBar.HideAllChosen ();
					tooltipWindow.Reset ();
                    skillPopupWindow.Reset();
				}
				if(GuiCharactersManager.Instance){
					GuiCharactersManager.Instance.RefreshActorBoxes ();
				}
				FX.fxTimeType = FX.FXTimeType.Default;
				FX.onFxSpawnedDelegate = null;

				for( int i = 0; i < m_activeFxInInventory.Count; i++ ){
					m_activeFxInInventory [i].FadeOut (FX.ComponentMask.All, 3.0f);
				}
				m_activeFxInInventory.Clear ();
			}
            // Pauses on open and unpauses on close, with the same flag as the panel state.
            Game.Instance.SetPaused(enabled, false);
		}
		m_fullscreenMenuEnabled = enabled;
	}

	/// <summary>
	/// Registers the inventory fx.
	/// </summary>
	/// <param name="instance">Instance.</param>
	private void RegisterInventoryFx( FX instance ){
		m_activeFxInInventory.Add(instance);
	}

	public void DisplayCharacterScreen(bool fade){ 		
		Image[] allImages = inventory.character.GetComponentsInChildren<Image> ();
		foreach (var image in allImages) {
			image.enabled = !fade;
		}

		RawImage[] allRawImages = inventory.character.GetComponentsInChildren<RawImage> ();
		foreach (var rawImage in allRawImages) {
			rawImage.enabled = !fade;
		}

        if (attribute) {
			attribute.gameObject.SetActive( !fade );
		}
	}

	/// <summary>
	/// OpenCloseMenu
	/// </summary>
	public void OpenCloseMenu()
	{
		// Menu toggling is ignored while the fake loading screen is active.
		if (GuiFakeLoading.Instance && GuiFakeLoading.Instance.gameObject.activeSelf) {
			return;
		}
        SetMenuEnabled(!menuEnabled);
    }

	/// <summary>
	/// SetWindowEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public bool SetMenuEnabled(bool enabled)
	{
		if(menu == null){
			return false;
		}
        /// Close ingame gui if save window open and we can open it window system
		if( enabled && MessageBox.visible ||
			(enabled && (DialogueController.Instance.visible || DialogueController.Instance.isActiveDialogue)) ||
            (enabled && puzzleScreenEnabled) ||
			(menuEnabled && gameOver) || 
			disableMenuOpening ||
			raidsEnabled) {
			return false;
		}
		{
			GuiIngameMenu igm = menu.GetComponent<GuiIngameMenu> ();
			// Menu toggling is refused while the demo ending is in progress.
			if(igm && igm.IsEndingDemoGame()){
				return false;
			}
		}
		if (!CanCloseCurrentWindow ()) {
			return false;
		}
		// Every window is closed before the menu toggles. A window whose OnClose refuses has
		// already stopped this method at CanCloseCurrentWindow above.
		bool mapWasEnabled = mapEnabled;
		bool inventoryWasEnabled = inventoryEnabled;
		CloseAllWindow ();
		SetVisibleMainPanel (true);
        bool prevState = menuEnabled;
        menu.SetActive( enabled );

        // Pause bookkeeping runs only on a real state change. m_gameIsPaused is first cleared so
        // that SetAllGuiWindowsState and NotifyFullscreenMenu(false) can run, then set to
        // TutorialMessage.visible. That records whether a tutorial pause was already in effect, so
        // closing the menu does not unpause it.
        if( prevState != enabled ) {
            if( enabled ) {
                m_gameIsPaused = false;
                m_mapEnable = mapWasEnabled;
                // Remembers whether the inventory was open so that closing the menu can reopen it.
                // The map state is saved the same way in m_mapEnable.
                m_inventoryEnabledOnMenu = inventoryWasEnabled; 
                SetAllGuiWindowsState( false );
				NotifyFullscreenMenu (false);
                m_gameIsPaused = TutorialMessage.visible;
                if( skillPopup ) {
                    skillPopup.Reset();
                }
                if( tooltipWindow ) {
                    tooltipWindow.Reset();
                }
            } else {
                if( !m_gameIsPaused ) {
                    Game.Instance.SetPaused(false, true);
                }
                // Runs after menu.SetActive(false), so menuEnabled is already false.
                // SetInventoryWindowEnable returns early while the menu is active, so this order
                // is required.
                SetInventoryWindowEnable(m_inventoryEnabledOnMenu);
                if (Script.cutscene.isCutscene) {
                    SetVisibleMainPanel(false);
                }
            }
            // With the inventory reopened, NotifyFullscreenMenu(true) has already paused the game.
            // This call is skipped then, so the inventory's pause is not cleared.
            if( !inventoryEnabled && !m_gameIsPaused ){
                Game.Instance.SetPaused(enabled, true);
            }
        }

        if ( !enabled ) {
            if( m_gameStarted ) {
                GuiAudio.PlaySFX( GuiAudio.SFX.SFX_INVENTORY_CLOSE );
            }
            // Reopens the big map if it was open before the menu. Every call with enabled false
            // does this, even when the menu state did not change.
            SetMapEnabled(m_mapEnable);
        }
		return true;
	}

	/// <summary>
	/// Sets all gui windows state.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	private void SetAllGuiWindowsState(bool enabled){
		// The tracked window is cleared first. The Set...Enable calls below each check
		// CanCloseCurrentWindow, and this keeps a stored window from vetoing the mass close.
		SetCurrentWindow (null);
		SetInventoryWindowEnable(enabled);
        SetShopBuyEnable(enabled);
        SetShopSellEnable(enabled);
        SetSkillTreeEnabled(enabled);
        SetPlayerStatsEnable(enabled);
		SetJournalEnable(enabled);
        SetBooksEnable(enabled);
        SetMapEnabled(enabled);
		SetPartyWindowEnable(enabled);
		SetRunesWindowEnable(enabled);
		SetTalentsEnable(enabled);
		SetRaidMenuEnable(enabled, true);
		SetPuzzleWindowEnable(enabled);
		SetComparisonWindowEnable(enabled);
        // Closing all windows also hides the main panel objects and texts. Callers that close a
        // window and return to gameplay call SetVisibleMainPanel(true) afterwards.
        SetVisibleMainPanel(enabled);
		SetStashGiveEnable(enabled);
		SetStashTakeEnable(enabled);
    }

	/// <summary>
	/// Changes the device.
	/// </summary>
	/// <param name="newDevice">New device.</param>
	private void ChangeDevice( VInput.InputDevice newDevice ){
		if (newDevice == VInput.InputDevice.Gamepad) {
			Cursor.visible = false;
			if(kbShortcuts){
				kbShortcuts.gameObject.SetActive (false);
			}
		} else {
			Cursor.visible = true;
			if(kbShortcuts){
				// Shortcut hints stay hidden while subtitled video plays or the GUI or panel is
				// hidden.
				if(GuiResources.Instance && GuiResources.Instance.videoInstance){
					SubtitleVideoPlayer subtitle = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer> ();
					if(subtitle && subtitle.gameObject.activeSelf){
						return;
					}
				}
				if (GuiHide || PanelHide) {
					return;
				}
				kbShortcuts.gameObject.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Determines whether this instance is message visible.
	/// </summary>
	/// <returns><c>true</c> if this instance is message visible; otherwise, <c>false</c>.</returns>
	private bool IsMessageVisible(){
        return MessageBox.visible || TutorialMessage.visible;
    }

	/// <summary>
	/// SetWindowEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetRaidMenuEnable( bool enabled, bool worldMap = true )
	{
        if( raids == null || menuEnabled || (enabled && IsMessageVisible()) ) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
        if (raidsEnabled != enabled) {
			if(enabled){
				// The raid menu does not use NotifyFullscreenMenu. It pauses the game directly and
				// only on a real state change, so repeated calls do not pause or unpause again.
				SetAllGuiWindowsState (false);
			}
            Game.Instance.SetPaused(enabled, true);
        }
        // isWorldMap and open are written on every call that passes the checks, even when the open
        // state is unchanged.
        raids.isWorldMap = worldMap;
        raids.open = enabled;
	}

	/// <summary>
	/// SetInventoryWindowEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetInventoryWindowEnable(bool enabled)
	{
		// Here IsMessageVisible blocks closing as well as opening. Most other windows check it
		// only when enabling.
		if(inventory == null || menuEnabled || IsMessageVisible()) {
			return;
		}
		// Skipped entirely while cutscene hiding is active (HideGuiCutscene).
		if(m_guiHide){
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		bool isTheSameState = inventoryEnabled == enabled;
        /// Включили интерфейс игры
        if( ! isTheSameState && enabled ) {
            // Attribute listeners are notified before the inventory shows, so displayed stats are
            // current when it opens.
            if (GameStats.playerAttributeChanged != null) {
				GameStats.playerAttributeChanged.Invoke ();
			}
            // The map state is saved before SetAllGuiWindowsState closes the map, so the menu can
            // restore it later.
            m_mapEnable = mapEnabled;
            SetAllGuiWindowsState(false);
			// The panel hides the isometric camera, saves the active character, pauses the game
			// and routes FX to unscaled time. Closing through NotifyFullscreenMenu(false) undoes
			// all of this, so the two calls must stay paired.
			NotifyFullscreenMenu (true);
        }
        inventory.open = enabled;
		if (!enabled) {
			GuiSkillAssignment.Hide ();
		}
	}

	/// <summary>
	/// Sets the party window enable.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetPartyWindowEnable( bool enabled ){
		if(party == null || menuEnabled || IsMessageVisible()) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
        /// Включили интерфейс игры
        if( partyEnabled != enabled ) {
            if( enabled ) {
                SetAllGuiWindowsState( false );
				NotifyFullscreenMenu (true);
			}
            // Party, journal and books switch the character screen's images on when opening and
            // off when closing.
            DisplayCharacterScreen( enabled );
        }        
		party.open = enabled;
	}

	/// <summary>
	/// Sets the runes window enable.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetRunesWindowEnable( bool enabled ){
        if (runes == null || menuEnabled || (enabled && IsMessageVisible())) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		/// Включили интерфейс игры
        if( runesEnabled != enabled ) {
            if( enabled ) {
                SetAllGuiWindowsState( false );
				NotifyFullscreenMenu (true);
            }
        }        
		runes.open = enabled;
	}

    /// <summary>
    /// Sets the puzzle window enable.
    /// </summary>
    /// <param name="enabled">If set to <c>true</c> enabled.</param>
    public void SetPuzzleWindowEnable(bool enabled) {
        if (puzzleScreen == null ) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		/// Включили интерфейс игры
		if (puzzleScreenEnabled != enabled ) {
            if( enabled ) {
                SetAllGuiWindowsState( false );
            }
        }
		puzzleScreen.open = enabled;
    }

	/// <summary>
	/// Sets the shop buy enable.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetShopBuyEnable(bool enabled)
	{
		if(shopBuy == null || menuEnabled || (enabled && IsMessageVisible())) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		/// Включили интерфейс игры
		if( shopBuyEnabled != enabled && enabled ) {
			SetAllGuiWindowsState( false );
			NotifyFullscreenMenu (true);
        }
        shopBuy.open = enabled;
	}

	/// <summary>
	/// SetShopSellEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetShopSellEnable(bool enabled)
	{
		if(shopSell == null || menuEnabled || (enabled && IsMessageVisible())) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		/// Включили интерфейс игры
		if( shopSellEnabled != enabled && enabled ) {
			SetAllGuiWindowsState( false );
			NotifyFullscreenMenu (true);
        }
        shopSell.open = enabled;
	}

	/// <summary>
	/// SetStashTakeEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetStashTakeEnable(bool enabled = true)
	{
		if(stashTake == null || menuEnabled || (enabled && IsMessageVisible())) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		/// Включили интерфейс игры
		if( stashTakeEnabled != enabled && enabled ) {
			SetAllGuiWindowsState( false );
			NotifyFullscreenMenu (true);
        }
        stashTake.open = enabled;
	}

	/// <summary>
	/// SetStashGiveEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetStashGiveEnable(bool enabled)
	{
		if(stashGive == null || menuEnabled || (enabled && IsMessageVisible())) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		/// Включили интерфейс игры
		if( stashGiveEnabled != enabled && enabled ) {
			SetAllGuiWindowsState( false );
			NotifyFullscreenMenu (true);
        }
        stashGive.open = enabled;
	}

	/// <summary>
	/// SetTalentsEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetTalentsEnable(bool enabled)
	{
		if(talents == null || menuEnabled || (enabled && IsMessageVisible())) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
        /// Включили интерфейс игры
        if( talentsEnabled != enabled && enabled ) {
			SetAllGuiWindowsState (false);
			NotifyFullscreenMenu (true);
        }
        talents.open = enabled;
	}

	/// <summary>
	/// SetJournalEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetJournalEnable(bool enabled)
	{
        if( journal == null || menuEnabled || (enabled && IsMessageVisible()) ) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
        /// Включили интерфейс игры
        if( journalEnabled != enabled ) {
            if( enabled ) {
                SetAllGuiWindowsState( false );
				NotifyFullscreenMenu (true);
            }
            DisplayCharacterScreen( enabled );
        }
        journal.open = enabled;
	}

	/// <summary>
	/// SetBooksEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetBooksEnable(bool enabled)
	{
        if( books == null || menuEnabled || (enabled && IsMessageVisible()) ) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
        /// Включили интерфейс игры
        if( booksEnabled != enabled ) {
            if( enabled ) {
                SetAllGuiWindowsState( false );
				NotifyFullscreenMenu (true);
            }
            DisplayCharacterScreen( enabled );
        }
        books.open = enabled;
	}

	/// <summary>
	/// SetPlayerStatsEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetPlayerStatsEnable(bool enabled)
	{
        if( stats == null || menuEnabled || (enabled && IsMessageVisible())) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		/// Включили интерфейс игры
		if( statsEnabled != enabled && enabled ) {
			SetAllGuiWindowsState( false );
			NotifyFullscreenMenu (true);
			// Only the stats window registers itself as the current window. Its OnClose can then
			// veto later window changes through CanCloseCurrentWindow.
			SetCurrentWindow (stats);
        }
        stats.open = enabled;
	}

	/// <summary>
	/// Sets the comparison window enable.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetComparisonWindowEnable(bool enabled)
	{
		if(comparison == null || menuEnabled || (enabled && IsMessageVisible()) ) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		comparison.open = enabled;
	}

	/// <summary>
	/// SetMapEnabled
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetMapEnabled(bool enabled)
	{
		// The big map cannot open or close while any fullscreen window, the actor selector, the
		// menu or a dialogue is open. Closing it in that case is a no-op.
		if(stashTakeEnabled || 
			shopBuyEnabled || 
			shopSellEnabled || 
			menuEnabled || 
			actorSelectionEnabled ||
			raidsEnabled || 
			(enabled && IsMessageVisible()) || 
			inventoryEnabled || 
			statsEnabled || 
			stashGiveEnabled ||
			journalEnabled || 
			runesEnabled || 
			booksEnabled || 
			skillTreeEnabled || 
			partyEnabled || 
			talentsEnabled ||
			DialogueController.Instance.visible){
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		if( enabled != mapEnabled ) {
			if(enabled){
				SetAllGuiWindowsState (false);
				(MiniMapConroller.Instance.transform.parent).gameObject.SetActive (true);
			} else {
				SetVisibleMainPanel (true);
			}
			/// Show maps
			MiniMapConroller.Instance.VisibleBigMap( enabled );
			/// Pause game
			Game.Instance.SetPaused(enabled, true);
			if (enabled) {
				// The actor selector object is deactivated after the map is shown.
				actorSelector.gameObject.SetActive (false);
			}
		} 
	}

	/// <summary>
	/// Sets the actor selection enabled.
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	/// <param name="force">If set to <c>true</c> skips the state checks.</param>
	public void SetActorSelectionEnabled(bool enabled, bool force = false)
	{
		// force skips every state check. It does not skip the null check on actorSelector, which
		// is then dereferenced directly.
		if(!force){
			if(actorSelector == null || inventoryEnabled || shopBuyEnabled || stashTakeEnabled || menuEnabled || raidsEnabled || (enabled && MessageBox.visible)) {
				return;
			}
		}
		if(enabled){
			actorSelector.OpenSelector(false);
		} else {
			actorSelector.CloseSelector ();
		}
	}

    /// <summary>
    /// Включить-Отключить 
    /// </summary>
    /// <param name="enabled"></param>
    public void SetFilmModEnable( bool enabled, bool callRPC = true ) {
        // Film mode turns the in-game GUI off while enabled. Leaving film mode also ends the
        // cutscene flag, unless a dialogue is still running.
        Game.Instance.EnabledInGameGui( ! enabled );
        filmMod.SetActive (enabled);
		/// If we exit filmConstructor exit cutscene too.
		if (!enabled && !Script.dialogue.isDialogue) {
			Script.cutscene.isCutscene = false;
		}
    }

	/// <summary>
	/// SetPassiveSkillTreeEnable
	/// </summary>
	/// <param name="enabled">If set to <c>true</c> enabled.</param>
	public void SetSkillTreeEnabled(bool enabled)
	{
		if(skillTree==null || menuEnabled || (enabled && IsMessageVisible()) ) {
			return;
		}
		if (!CanCloseCurrentWindow ()) {
			return;
		}
		// Unlike the other windows, this has no changed-state check. Enabling again closes
		// everything and calls NotifyFullscreenMenu(true), which does nothing when already open.
		if (enabled) {
			SetAllGuiWindowsState (false);
			NotifyFullscreenMenu (true);
		}
		skillTree.open = enabled;
	}

	/// <summary>
	/// Hides the GUI Cutscene.
	/// </summary>
	public void HideGuiCutscene(){
		foreach( var item in hideGameObject ) {
			if(item!=null) {
				item.SetActive( false );
			}
		}
		foreach( var item in hideImageObject ) {
			if(item!=null) {
				item.enabled = false;
			}
		}
		foreach( var item in hideTextObject ) {
			if(item!=null) {
				item.enabled = false;
			}
		}
		m_guiHide = true;
	}

	/// <summary>
	/// Shows the GUI Cutscene.
	/// </summary>
	public void ShowGuiCutscene(){
		foreach( var item in hideGameObject ) {
			if(item!=null) {
				item.SetActive( true );
			}
		}
		foreach( var item in hideImageObject ) {
			if(item!=null) {
				item.enabled = true;
			}
		}
		foreach( var item in hideTextObject ) {
			if(item!=null) {
				item.enabled = true;
			}
		}
		m_guiHide = false;
	}

	/// <summary>
	/// CloseAllWindow
	/// </summary>
	public void CloseAllWindow()
	{
		SetJournalEnable( false );
        SetRaidMenuEnable( false, true );
        SetPlayerStatsEnable( false );
        SetMapEnabled( false );
        SetShopBuyEnable( false );
        SetShopSellEnable( false );
        SetInventoryWindowEnable( false );
		SetPartyWindowEnable( false );
		SetRunesWindowEnable( false );
		SetTalentsEnable( false );
        SetBooksEnable( false );
		SetPuzzleWindowEnable( false );
		SetComparisonWindowEnable( false );
        SetSkillTreeEnabled(false);
		SetStashGiveEnable( false );
		SetStashTakeEnable( false );
        // After every window closes, the fullscreen state is reset, which unpauses and restores
        // the camera and character if the panel was open.
        NotifyFullscreenMenu( false );
		SetCurrentWindow (null);
	}

	private bool CanCloseCurrentWindow(){
		// Asks the open window whether it may close; only a true answer clears the tracked window.
		// Every Set...Enable method returns early when this is false, so a window that refuses to
		// close blocks opening or closing any other window.
		bool result = ( m_currentOpenedWindow == null || m_currentOpenedWindow.OnClose () );
		if (result) {
			m_currentOpenedWindow = null;
		}
		return result;
	}

	void SetCurrentWindow( object window ){
		// Anything that does not implement IWindow, null included, clears the tracked window.
		if (window is Gui.Windows.IWindow) {
			m_currentOpenedWindow = window as Gui.Windows.IWindow;
		} else {
			m_currentOpenedWindow = null;
		}
	}

    public void SaveSnapshot(int idx)
    {
        VikingSerialization.SaveGame(
            idx,
            VikingSerialization.SerializeMode.SerializeEverything,
            true );
        GuiIngameMenu.Instance.SetSaveGameScreen();
    }

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> is fullscreen menu open.
	/// </summary>
	/// <value><c>true</c> if is fullscreen menu open; otherwise, <c>false</c>.</value>
	public bool isFullscreenMenuOpen{
		get {
			return m_fullscreenMenuEnabled;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> gui hide.
	/// </summary>
	/// <value><c>true</c> if gui hide; otherwise, <c>false</c>.</value>
	public bool GuiHide
	{
		get
		{
			return m_guiHide;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> panel hide.
	/// </summary>
	/// <value><c>true</c> if panel hide; otherwise, <c>false</c>.</value>
	public bool PanelHide
	{
		get
		{
			return m_panelHide;
		}
	}

	/// <summary>
	/// Обновление инвенторя
	/// </summary>
	/// <value>The last refresh inventory.</value>
	public List<Item.Slot> LastRefreshInventory
	{
		set
		{
			lastRefreshInventory = value;
		}

		get
		{
			return lastRefreshInventory;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> actor selection enabled.
	/// </summary>
	/// <value><c>true</c> if actor selection enabled; otherwise, <c>false</c>.</value>
	public bool actorSelectionEnabled
	{
		get
		{
			return actorSelector != null && actorSelector.isSelectorOpen;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> menu enabled.
	/// </summary>
	/// <value><c>true</c> if menu enabled; otherwise, <c>false</c>.</value>
	public bool menuEnabled
	{
		get
		{
			return menu != null && menu.activeSelf;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> inventory enabled.
	/// </summary>
	/// <value><c>true</c> if inventory enabled; otherwise, <c>false</c>.</value>
	public bool inventoryEnabled
	{
		get
		{
			return inventory != null && inventory.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> talents enabled.
	/// </summary>
	/// <value><c>true</c> if talents enabled; otherwise, <c>false</c>.</value>
	public bool talentsEnabled
	{
		get
		{
			return talents != null && talents.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> skill tree enabled.
	/// </summary>
	/// <value><c>true</c> if skill tree enabled; otherwise, <c>false</c>.</value>
	public bool skillTreeEnabled
	{
		get
		{
			return skillTree != null && skillTree.open;
		}
	}

	/// <summary>
	/// Видимость карти
	/// </summary>
	/// <value><c>true</c> if map enabled; otherwise, <c>false</c>.</value>
	public bool mapEnabled
	{
		get
		{
			return MiniMapConroller.Instance != null && MiniMapConroller.Instance.visibleBigMap;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> party enabled.
	/// </summary>
	/// <value><c>true</c> if party enabled; otherwise, <c>false</c>.</value>
	public bool partyEnabled
	{
		get
		{
			return party != null && party.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> runes enabled.
	/// </summary>
	/// <value><c>true</c> if runes enabled; otherwise, <c>false</c>.</value>
	public bool runesEnabled
	{
		get
		{
			return runes != null && runes.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> comparison enabled.
	/// </summary>
	/// <value><c>true</c> if comparison enabled; otherwise, <c>false</c>.</value>
	public bool comparisonEnabled
	{
		get
		{
			return comparison != null && comparison.open;
		}
	}

    public bool puzzleScreenEnabled {
        get {
            return ( puzzleScreen != null && puzzleScreen.open );
        }
    }

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> shop buy enabled.
	/// </summary>
	/// <value><c>true</c> if shop buy enabled; otherwise, <c>false</c>.</value>
	public bool shopBuyEnabled
	{
		get
		{
			return shopBuy != null && shopBuy.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> shop open.
	/// </summary>
	/// <value><c>true</c> if shop open; otherwise, <c>false</c>.</value>
	public bool shopOpen{
		get {
			return shopBuyEnabled || shopSellEnabled;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> shop sell enabled.
	/// </summary>
	/// <value><c>true</c> if shop sell enabled; otherwise, <c>false</c>.</value>
	public bool shopSellEnabled
	{
		get
		{
			return shopSell != null && shopSell.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> stash take enabled.
	/// </summary>
	/// <value><c>true</c> if stash take enabled; otherwise, <c>false</c>.</value>
	public bool stashTakeEnabled
	{
		get
		{	
			return stashTake != null && stashTake.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> stash open.
	/// </summary>
	/// <value><c>true</c> if stash open; otherwise, <c>false</c>.</value>
	public bool stashOpen{
		get{
			return stashGiveEnabled || stashTakeEnabled;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> stash put enabled.
	/// </summary>
	/// <value><c>true</c> if stash put enabled; otherwise, <c>false</c>.</value>
	public bool stashGiveEnabled
	{
		get
		{	
			return stashGive != null && stashGive.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> raids enabled.
	/// </summary>
	/// <value><c>true</c> if raids enabled; otherwise, <c>false</c>.</value>
	public bool raidsEnabled
	{
		get
		{
			return raids != null && raids.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> stats enabled.
	/// </summary>
	/// <value><c>true</c> if stats enabled; otherwise, <c>false</c>.</value>
	public bool statsEnabled
	{
		get
		{
			return stats != null && stats.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> journal enabled.
	/// </summary>
	/// <value><c>true</c> if journal enabled; otherwise, <c>false</c>.</value>
	public bool journalEnabled
	{
		get
		{
			return journal != null && journal.open;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> books enabled.
	/// </summary>
	/// <value><c>true</c> if books enabled; otherwise, <c>false</c>.</value>
	public bool booksEnabled
	{
		get
		{
			return books != null && books.open;
		}
	}

	/// <summary>
	/// Gets or sets the stored map visibility state.
	/// </summary>
	/// <value><c>true</c> if the map was enabled; otherwise, <c>false</c>.</value>
	public bool prevStateMapEnavle
	{
		get
		{
			return m_mapEnable;
		}
		set
		{
			m_mapEnable = value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> is enable chat wheel.
	/// </summary>
	/// <value><c>true</c> if is enable chat wheel; otherwise, <c>false</c>.</value>
	public bool enableChatWheel{
		get {
			return !shopBuyEnabled && !shopSellEnabled && !inventoryEnabled && !stashGiveEnabled && !stashTakeEnabled;
		}
	}

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="GuiMain"/> is disabled to open menu.
    /// </summary>
    /// <value><c>true</c> if disable menu opening; otherwise, <c>false</c>.</value>
    public bool disableMenuOpening { get; set; }

	/// <summary>
	/// Gets or sets a value indicating whether this <see cref="GuiMain"/> is fake no empty inventory.
	/// </summary>
	/// <value><c>true</c> if is fake no empty inventory; otherwise, <c>false</c>.</value>
	public bool fakeEmptyInventory { get; set; }

	/// <summary>
	/// Gets a value indicating whether any menu is open.
	/// </summary>
	/// <value><c>true</c> if any menu is open; otherwise, <c>false</c>.</value>
	public bool anyMenuEnabled{
		get {
			// Counts only the inventory, skill tree, menu and journal, not the shop, stash or
			// other windows.
			return inventoryEnabled || skillTreeEnabled || menuEnabled || journalEnabled;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this instance visiblecharacter screen.
	/// </summary>
	/// <value><c>true</c> if visiblecharacter screen; otherwise, <c>false</c>.</value>
	public bool visiblecharacterScreen{
		get{
			// The result is the enabled state of the last Image or RawImage found, not of all of
			// them. With no children it is false.
			bool value = false;
			Image[] allImages = inventory.character.GetComponentsInChildren<Image> ();
			foreach (var image in allImages) {
				value = image.enabled;
			}
			RawImage[] allRawImages = inventory.character.GetComponentsInChildren<RawImage> ();
			foreach (var rawImage in allRawImages) {
				value = rawImage.enabled;
			}
			return value;
		}
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="GuiMain"/> game started.
	/// </summary>
	/// <value><c>true</c> if game started; otherwise, <c>false</c>.</value>
	public bool gameStarted{
		get {
			return m_gameStarted;
		}
	}
}
