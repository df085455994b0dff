/*
 * Runs the talent screen of the inventory: on opening it shows its panels, registers context
 * buttons and hints, subscribes to device and player changes, and lays out the talent slots from
 * the current player's stored talents and level; closing undoes each of these. With a gamepad,
 * focus moves between a scrolling talent list and a grid of slots whose indexes 0–4 form the upper
 * row and 5 and up the lower row. A learn-then-pick-a-slot flow is tracked in m_waitingForLearn,
 * m_waitingForSlot and m_selectedTalent. Other components set these through the properties at the
 * end, while this class only ever clears them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class GuiTalents : MonoBehaviour
{
    /// <summary>
    /// Mirrors the GameObject's active state, so opening and closing the screen runs OnEnable and
    /// OnDisable. The setter skips SetActive when the state already matches.
    /// </summary>
    public bool open {
        get {
            return gameObject.activeSelf;
        }
        set {
            if( gameObject.activeSelf != value )
                gameObject.SetActive( value );
        }
    }

    public GameObject               character = null;
    public GuiInventoryTopBar       topBar = null;

    public GameObject               background = null;

    public GuiTalentList            talentList = null;
    public System.Collections.Generic.List< GuiTalentSlot >    talentSlots = null;

    public GameObject               attributes = null;

    /// <summary>
    /// Set in Start. Unity calls OnEnable before Start on the first activation, so both OnEnable
    /// and OnDisable do nothing until Start has run; Start then calls OnEnable itself so the first
    /// opening still gets its setup.
    /// </summary>
    private bool m_isStarted = false;

    /// <summary>
    /// Seconds left before the upper slot row becomes interactable again. DisableUpper sets it to
    /// 0.2, and Update counts it down in unscaled time.
    /// </summary>
    private float m_selectionDelay = 0.0f;

    /// <summary>
    /// Indexes into talentSlots; IsLowerRow treats m_currentlySelected above 4 as the lower row.
    /// Both are reset to 0 each time the screen opens.
    /// </summary>
    private int m_lastSelected = 0;
    private int m_currentlySelected = 0;

    private bool m_waitingForLearn = false;
    private bool m_waitingForSlot = false;

    /************ Checks ************/
    private RPGSkill   m_selectedTalent  = null;
    private string     m_currentCharacter = string.Empty;
    /********************************/

    private readonly float m_sideThreshold = 0.2f;

    private void Start()
    {
        m_isStarted = true;
        OnEnable();
    }

    private void OnEnable()
    {
        if( m_isStarted )
        {
            // reset cursor state when we open and close the menu
            Cursor.visible = Game.mouseEnabled;
            m_lastSelected = 0;
            m_currentlySelected = 0;

            topBar.gameObject.SetActive( true );
            background.SetActive( true );
            attributes.SetActive( true );

            GuiPopUpManager.ShowPopUpEmpty();

            topBar.Selected( GuiInventoryTopBar.SelectedType.Talents );

            // Because m_lastSelected was just set to 0, this compares the player's level with slot
            // 0's required level. Below it, or with no player, RefreshEmpty registers the buttons
            // without SelectTalentSlot.
            if( Game.player && Game.player.level >= talentSlots[ m_lastSelected ].requiredLevel )
                Refresh();
            else
                RefreshEmpty();

            // Delegates with the same target and method compare equal, so the new instances
            // created in OnDisable and OnDestroy remove these subscriptions.
            VInput.onInputDeviceChanged += new VInput.InputDeviceChanged( ChangeDevice );
            Game.playerChanged += new Game.PlayerChangedDelegate( _PlayerSwitchListener );

            // fromOnEnable makes ShowTalentSlots end with EnableSlotInteraction(false), so on a
            // gamepad the screen opens with the list focused and the slots not interactable.
            ShowTalentSlots( false, true );
        }
    }

    private void OnDisable()
    {
        if( m_isStarted )
        {
            topBar.gameObject.SetActive( false );
            GuiPopUpManager.HidePopUp( 0 );
            background.SetActive( false );
            attributes.SetActive( false );

            Game.playerChanged -= new Game.PlayerChangedDelegate( _PlayerSwitchListener );
            VInput.onInputDeviceChanged -= new VInput.InputDeviceChanged( ChangeDevice );
            InventoryButtonsController.UnregisterAllButon();
            InventoryHintsController.UnregisterAllHints();

            // Clears the learn and slot flags so a half-finished learn flow does not survive
            // reopening.
            ResetChecks();
        }
    }

    private void Update()
    {
        // The shoulder switches go to the neighbouring screens. The left one passes the first
        // vibration value as the first argument and the right one passes it as the second; both
        // pass the second value last.
        if( VInput.InventorySwitchLeft.WasPressed && !MessageBox.IsShown() )
        {
            float[] volDur = GuiAudio.GetVibrationValues();
            VInput.Vibrate( volDur[ 0 ], 0.0f, volDur[ 1 ] );

            GuiMain.Instance.SetSkillTreeEnabled( true );
            GuiMain.Instance.inventory.topBar.flasherLT.Flash();
        }
        
        if( VInput.InventorySwitchRight.WasPressed && !MessageBox.IsShown() )
        {
            float[] volDur = GuiAudio.GetVibrationValues();
            VInput.Vibrate( 0.0f, volDur[ 0 ], volDur[ 1 ] );

            GuiMain.Instance.SetPlayerStatsEnable( true );
            GuiMain.Instance.inventory.topBar.flasherRT.Flash();
        }

        // Down while the slots have focus (fake mode) and a lower-row slot is current hands focus
        // back to the talent list.
        if( VInput.GuiLSDown.Value > m_sideThreshold || VInput.GuiDown.WasPressed )
        {
            // This return leaves Update for the rest of the frame, so the Up check and the
            // m_selectionDelay countdown are also skipped whenever Down is held for that player.
            if( Game.player && Game.player.uniqueName == "rat_meta" )
                return; // no talent interaction shuold be done for rat_meta

            if( talentList.IsFakeModeActive() && IsLowerRow() )
            {
                EnableSlotInteraction( false );
                talentList.MakeScrollDelay( Gui.Scroll.ScrollTimer.ScrollThreshold.FirstThreshold );

                // below is hack for PS3 (left stick analog handling)
                if ( VInput.lastActiveDevice == VInput.InputDevice.Gamepad )
                    VInput.ResetInput();
            }
        }

        // Up while the list has focus on its first element moves focus to the slots. Default
        // selection is suppressed so that slot 5 can be selected explicitly, and the upper row is
        // disabled for 0.2 seconds.
        if( VInput.GuiLSUp.Value > m_sideThreshold || VInput.GuiUp.WasPressed )
        {
            if( !talentList.IsFakeModeActive() && talentList.SelectedElementIndex == 0 )
            {
                EnableSlotInteraction( true, true );

                // register custom element as 'selected'
                talentSlots[ 5 ].selectable.Select();
                DisableUpper( true );

                m_waitingForLearn = false;
            }
        }

        // When the countdown reaches zero, DisableUpper(false) makes slots 0–4 interactable again
        // and zeroes the delay.
        if( m_selectionDelay > 0.0f )
        {
            m_selectionDelay -= Time.unscaledDeltaTime;
            if( m_selectionDelay <= 0.0f )
            {
                DisableUpper( false );
            }
        }
    }

    private void OnDestroy()
    {
        Game.playerChanged -= new Game.PlayerChangedDelegate( _PlayerSwitchListener );
        VInput.onInputDeviceChanged -= new VInput.InputDeviceChanged( ChangeDevice );
    }

    private void ChangeDevice( VInput.InputDevice newDevice )
    {
        // A device change is ignored while a message box is visible.
        if( MessageBox.visible )
            return;

        // if device changed then we disable field border, because UI looses control over it
        Cursor.visible = ( newDevice == VInput.InputDevice.KeyboardMouse );
        // On keyboard and mouse this makes every slot interactable and turns fake mode off. On
        // other devices it returns focus to the list.
        EnableSlotInteraction( false );

        Gui.DragAndDrop.Reset();
    }

    /// <summary>
    /// Replaces every registered button with the visibility toggle, slot selection and Close, then
    /// maps the Esc hint to Close.
    /// </summary>
    public void Refresh()
    {
        InventoryButtonsController.UnregisterAllButon();
        InventoryButtonsController.RegisterButton( GuiButton.ButtonAction.SetTalentVisibility, GuiMain.Instance.talents.talentList.SwitchTalentVisibility );
        InventoryButtonsController.RegisterButton( GuiButton.ButtonAction.SelectTalentSlot );
        InventoryButtonsController.RegisterButton( GuiButton.ButtonAction.Close, CloseTalents  );

        InventoryHintsController.UnregisterAllHints();
        InventoryHintsController.RegisterHint( InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close );
    }

    /// <summary>
    /// Like Refresh, but without SelectTalentSlot. It is used when the player does not meet slot
    /// 0's level, or there is no player.
    /// </summary>
    public void RefreshEmpty()
    {
        InventoryButtonsController.UnregisterAllButon();
        InventoryButtonsController.RegisterButton( GuiButton.ButtonAction.Close, CloseTalents );
        InventoryButtonsController.RegisterButton( GuiButton.ButtonAction.SetTalentVisibility, GuiMain.Instance.talents.talentList.SwitchTalentVisibility );

        InventoryHintsController.UnregisterAllHints();
        InventoryHintsController.RegisterHint( InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close );
    }

    /// <summary>
    /// Returns the first slot, in list order, whose state is Unlocked, skipping Used and locked
    /// slots, or null if none is. For example, if slot 0 is Used and slot 1 is Unlocked, slot 1 is
    /// returned.
    /// </summary>
    public GuiTalentSlot GetFreeSlot()
    {
        for( int i = 0;  i < talentSlots.Count; ++i )
        {
            if( talentSlots[ i ].GetTalentSlotState() == GuiTalentSlot.TalentStates.Unlocked )
                return talentSlots[ i ];
        }
        return null;
    }

    /// <summary>
    /// With a gamepad, Close works in two stages. If the list has focus (fake mode off) or a slot
    /// is being awaited, it returns focus to the slots and stops there. Otherwise, and always on
    /// keyboard and mouse, it closes the whole screen.
    /// </summary>
    public void CloseTalents()
    {
        if( VInput.lastActiveDevice == VInput.InputDevice.Gamepad )
        {
            if( !talentList.IsFakeModeActive() || m_waitingForSlot )
            {
                talentList.GoToTop( false );
                // With a gamepad and no suppression this selects slot 0, but the next line moves
                // the selection to slot 5.
                EnableSlotInteraction( true );
                talentSlots[ 5 ].selectable.Select();

                // below is hack for PS3 (left stick analog handling)
                if ( VInput.lastActiveDevice == VInput.InputDevice.Gamepad )
                    VInput.ResetInput();

                ResetChecks();
                talentSlots[ m_currentlySelected ].UpdateIconState( true );

                // Undoes the Close-to-Back swap made by EnableSlotInteraction(false), so the next
                // press of this button closes the screen.
                InventoryButtonsController.ChangeButton( GuiButton.ButtonAction.Back, GuiButton.ButtonAction.Close, CloseTalents );
                InventoryHintsController.UnregisterHint( InventoryHintsController.Hint.Esc );
                InventoryHintsController.RegisterHint( InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close );
                return;
            }
        }

        // below is hack for PS3 (left stick analog handling)
        if ( VInput.lastActiveDevice == VInput.InputDevice.Gamepad )
            VInput.ResetInput();

        GuiMain.Instance.SetTalentsEnable( false );
        GuiAudio.PlaySFX( GuiAudio.SFX.SFX_INVENTORY_CLOSE );
        GuiMain.Instance.SetVisibleMainPanel( true );
        GuiMain.Instance.NotifyFullscreenMenu( false );

        Gui.DragAndDrop.Reset();
    }

    /// <summary>
    /// On keyboard and mouse, value is ignored: every slot stays interactable and fake mode is off.
    /// On any other device, value decides whether the slots (true) or the list (false) have focus.
    /// Every slot's background is reset to its locked sprite in both cases.
    /// </summary>
    public void EnableSlotInteraction( bool value, bool disableDefaultSelection = false )
    {
        if ( VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse )
        {
            for( int i = 0; i < talentSlots.Count; ++ i )
            {
                talentSlots[ i ].selectable.interactable = true;
                talentSlots[ i ].background.sprite = talentSlots[ i ].lockedBackground;
            }
            talentList.SetFakeModeActive( false, true );
        }
        else
        {
            for( int i = 0; i < talentSlots.Count; ++ i )
            {
                talentSlots[ i ].selectable.interactable = value;
                talentSlots[ i ].background.sprite = talentSlots[ i ].lockedBackground;
            }

            talentList.SetFakeModeActive( value, true );
            // Leaving the slots also scrolls the list back to its top.
            if( !value )
                talentList.GoToTop( false );

            if( value )
            {
                // Moving onto the slots swaps the LearnTalent button for SelectTalentSlot and ends
                // the learn flow.
                InventoryButtonsController.UnregisterButton( GuiButton.ButtonAction.LearnTalent );
                InventoryButtonsController.RegisterButton( GuiButton.ButtonAction.SelectTalentSlot );
                
                // The else branch covers every device except keyboard and mouse, so this extra
                // check limits the default selection of slot 0 to gamepads.
                if( VInput.lastActiveDevice == VInput.InputDevice.Gamepad && !disableDefaultSelection )
                {
                    // register custom element as 'selected'
                    talentSlots[ 0 ].selectable.Select();
                    talentSlots[ 0 ].background.sprite = talentSlots[ 0 ].unlockedBackgroundSelected;
                }

                m_waitingForLearn = false;
            }
            else
            {
                InventoryButtonsController.UnregisterButton( GuiButton.ButtonAction.SelectTalentSlot );

                if( m_waitingForLearn )
                {
                    // if we wanted to learn a talent, but we 'escaped' before selecting slot, then we should get back to 'learn' button
                    InventoryButtonsController.RegisterButton( GuiButton.ButtonAction.LearnTalent, GuiMain.Instance.talents.talentList.LearnTalent );
                }

                // Close is relabelled Back but keeps CloseTalents, whose gamepad branch then
                // returns focus to the slots instead of closing.
                InventoryButtonsController.ChangeButton( GuiButton.ButtonAction.Close, GuiButton.ButtonAction.Back, CloseTalents );

                m_waitingForSlot = false;
                m_selectedTalent = null;
            }
        }
    }

    /// <summary>
    /// Does nothing without a player. Slot i shows talent i when storedTalents has key i. Otherwise
    /// the slot is unlocked or locked by level: for example, at level 10 a slot requiring 12 is
    /// locked, while one requiring 10 is unlocked.
    /// </summary>
    public void ShowTalentSlots( bool disableDefaultSelection = false, bool fromOnEnable = false )
    {
        if( !Game.player )
            return;

        for( int i = 0; i < talentSlots.Count; ++i )
        {
            if( Game.player.storedTalents.ContainsKey( i ) )
            {
                talentSlots[ i ].foreground.sprite = Game.player.storedTalents[ i ].icon;
                talentSlots[ i ].SetTalentSlotState( GuiTalentSlot.TalentStates.Used );
                talentSlots[ i ].UpdateIconState( false );
            }
            else
            {
                if( Game.player && Game.player.level >= talentSlots[ i ].requiredLevel )
                    talentSlots[ i ].UnlockTalentSlot();
                else
                    talentSlots[ i ].LockTalentSlot();
                
                // For any state whose numeric value is not 0, the required-level label is hidden.
                if( ( int )talentSlots[ i ].GetTalentSlotState() != 0 )
                    talentSlots[ i ].requiredLevelText.gameObject.SetActive( false );

                talentSlots[ i ].UpdateIconState( false );
            }
        }

        // Without a mouse the last selected slot is highlighted. With a mouse the EventSystem
        // selection is cleared so that no slot looks focused.
        if( !Game.mouseEnabled )
            talentSlots[ m_lastSelected ].UpdateIconState( true );
        else
            EventSystem.current.SetSelectedGameObject( null );

        if( fromOnEnable )
            EnableSlotInteraction( false );
        else
            EnableSlotInteraction( false, disableDefaultSelection );

        m_waitingForLearn = false;
    }

    /// <summary>
    /// Indexes 0–4 are the upper row, matching IsLowerRow. Disabling the row starts a 0.2-second
    /// timer that Update uses to re-enable it, and enabling it zeroes the timer.
    /// </summary>
    private void DisableUpper( bool value )
    {
        for( int i = 0; i < 5; ++i )
            talentSlots[ i ].selectable.interactable = !value;

        if( !value ) m_selectionDelay = 0.0f;
        else m_selectionDelay = 0.2f;
    }

    private bool IsLowerRow()
    {
        if( m_currentlySelected > 4 )
            return true;

        return false;
    }

    /// <summary>
    /// Clears the learn and slot flags, the chosen talent and the stored character name. It is
    /// called on close, on player switch and when Close returns focus to the slots.
    /// </summary>
    public void ResetChecks()
    {
        m_waitingForSlot = false;
        m_waitingForLearn = false;
        m_selectedTalent = null;
        m_currentCharacter = string.Empty;
    }

    /// <summary>
    /// A player switch drops any pending flow and refills the list to match the showUsable toggle
    /// before redrawing the slots. m_lastSelected is reset only after ShowTalentSlots, so the
    /// highlight there still uses the old index.
    /// </summary>
    private void _PlayerSwitchListener( PlayerController oldP, PlayerController newP )
    {
        ResetChecks();
        talentList.GoToTop( false );

        if( GuiMain.Instance.talents.talentList.showUsable.isOn )
            GuiMain.Instance.talents.talentList.RefillUsableTalentList();
        else
            GuiMain.Instance.talents.talentList.RefillFullTalentList();

        GuiPopUpManager.ShowPopUpEmpty();

        ShowTalentSlots( false, false );
        m_lastSelected = 0;

        if( Game.mouseEnabled )
            EventSystem.current.SetSelectedGameObject(null);

        Gui.DragAndDrop.Reset();
    }

    #region Auto properties
    public int lastSelected
    {
        get { return m_lastSelected; }
        set { m_lastSelected = value; }
    }

    public int currentlySelected
    {
        get { return m_currentlySelected; }
        set { m_currentlySelected =  value; }
    }

    public bool waitingForLearn
    {
        get { return m_waitingForLearn; }
        set { m_waitingForLearn = value; }
    }

    public bool waitingForSlot
    {
        get { return m_waitingForSlot; }
        set { m_waitingForSlot = value; }
    }

    public RPGSkill selectedTalent
    {
        get { return m_selectedTalent; }
        set { m_selectedTalent = value; }
    }

    public string currentCharacter
    {
        get { return m_currentCharacter; }
        set { m_currentCharacter = value; }
    }
    #endregion
}
