/*
 * Runs a party-editing window: it builds one selectable portrait per configured character, lets
 * the player resurrect characters and add, remove or reassign them among party slots, and applies
 * the edited roster to the running game. Opening the window (OnEnable) copies the current roster
 * into an original list and an editable list, hides nearby UI and takes over the close button;
 * OnDisable puts all of that back. Each edit changes only the editable list, and SetActors and
 * RefreshActiveParty then redraw the portraits and the slot preview. Selection is deferred:
 * methods store an index that Update applies on the next frame. Apply, or a close the player
 * confirms, runs ConfirmAsync, which disables or creates players slot by slot and then closes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class GuiPartyWindow : MonoBehaviour
{
    /// <summary>
    /// Shown while the window is open and hidden again by OnDisable.
    /// </summary>
    public GameObject backgroundBack;
    /// <summary>
    /// Its active state when the window opens is saved and restored on close; it is hidden while
    /// the window is open.
    /// </summary>
    public GameObject characterSelection;
    /// <summary>
    /// While the window is open this button's click event is replaced with one that calls
    /// CloseButton. The saved event is put back by OnDisable.
    /// </summary>
    public GameObject closeButton;
    public GameObject separator;

    [Header("Prefabs")]
    public GuiPartyActor actorPrefab;

    [Header("Components")]
    public GuiPartyWindowAssignment guiPartyWindowAssignment;
    /// <summary>
    /// Disabled while the slot-assignment dialog is up, so the portraits cannot be clicked behind
    /// it.
    /// </summary>
    public CanvasGroup selectablesCanvasGroup;
    public Transform actorsArea;

    [Space]
    public Text warriorsText;
    public Text huntersText;
    public Text magesText;

    [Space]
    public Text actorTitleText;
    public Text actorNotAvailableText;
    public Text actorDescriptionText;
    public Image actorArtImage;

    [Header("Resources")]
    public Sprite emptySprite;
    public Sprite devourerSprite;

    [Space]
    public Vector2 warriorsFirstPosition = new Vector2(0f, 0f);
    public Vector2 warriorsOffset = new Vector2(0f, 0f);

    public Vector2 huntersFirstPosition = new Vector2(0f, 0f);
    public Vector2 huntersOffset = new Vector2(0f, 0f);

    public Vector2 magesFirstPosition = new Vector2(0f, 0f);
    public Vector2 magesOffset = new Vector2(0f, 0f);

    [Header("Actors info")]
    public List<GuiPartyActor.Info> guiActorsInfoWarriors = new List<GuiPartyActor.Info>();
    public List<GuiPartyActor.Info> guiActorsInfoHunters = new List<GuiPartyActor.Info>();
    public List<GuiPartyActor.Info> guiActorsInfoMages = new List<GuiPartyActor.Info>();

    /// <summary>
    /// Index into guiActors that Update will select on the next frame; -1 means no selection is
    /// pending.
    /// </summary>
    int m_needSelectWithIndex = -1;
    /// <summary>
    /// Portraits in creation order (warriors, then hunters, then mages), minus any entries skipped
    /// in Awake; indexes used for deferred selection refer to this list.
    /// </summary>
    List<GuiPartyActor> guiActors = new List<GuiPartyActor>();
    /// <summary>
    /// Set once Start has run, so OnEnable and OnDisable do nothing during the first activation
    /// that precedes Start and the deactivation in Awake.
    /// </summary>
    bool m_isStarted;
    /// <summary>
    /// When true, the next deferred selection stays highlighted even with keyboard and mouse;
    /// Update clears it at the end of every frame.
    /// </summary>
    bool m_needSelectAlsoWithMouse;
    GuiPartyActor m_selectedActor;
    /// <summary>
    /// Roster captured when the window opened; ConfirmAsync and IsPartyChanged compare the edited
    /// list against it.
    /// </summary>
    List<string> m_usablePlayersOriginal;
    /// <summary>
    /// Edited roster, one unique name per slot, in slot order.
    /// </summary>
    List<string> m_usablePlayersNew;
    /// <summary>
    /// Characters revived in this window that were not in the original roster; CloseWindow decides
    /// whether their revival stands.
    /// </summary>
    List<string> m_needToRevivePlayers;
    bool m_characterSelectionState;
    bool m_closeButtonState;
    bool m_separatorState;
    Button.ButtonClickedEvent m_closeButtonEvent;

    /// <summary>
    /// Creates all portraits once. Inside each group i still advances past a skipped entry, so that
    /// entry's position stays empty instead of the later ones moving up.
    /// </summary>
    private void Awake()
    {
        //warriors
        for (int i = 0; i < guiActorsInfoWarriors.Count; i++)
        {
            // This character is left out when the named DLC is not available.
            if (guiActorsInfoWarriors[i].actorUniqueName == "chromaton_meta" &&
                DLCManager.IsDLCAvailable("dlc_arcanum") == false)
                continue;

            GuiPartyActor newGuiActor = Instantiate(actorPrefab, actorsArea);
            (newGuiActor.transform as RectTransform).anchoredPosition = new Vector2(warriorsFirstPosition.x + warriorsOffset.x * i, warriorsFirstPosition.y + warriorsOffset.y * i);
            newGuiActor.info = guiActorsInfoWarriors[i];
            guiActors.Add(newGuiActor);
        }

        //hunters
        for (int i = 0; i < guiActorsInfoHunters.Count; i++)
        {
            GuiPartyActor newGuiActor = Instantiate(actorPrefab, actorsArea);
            (newGuiActor.transform as RectTransform).anchoredPosition = new Vector2(huntersFirstPosition.x + huntersOffset.x * i, huntersFirstPosition.y + huntersOffset.y * i);
            newGuiActor.info = guiActorsInfoHunters[i];
            guiActors.Add(newGuiActor);
        }

        //mages
        for (int i = 0; i < guiActorsInfoMages.Count; i++)
        {
            if (guiActorsInfoMages[i].actorUniqueName == "necromancer_meta" &&
                DLCManager.IsDLCAvailable("dlc_necropolis") == false)
                continue;

            GuiPartyActor newGuiActor = Instantiate(actorPrefab, actorsArea);
            (newGuiActor.transform as RectTransform).anchoredPosition = new Vector2(magesFirstPosition.x + magesOffset.x * i, magesFirstPosition.y + magesOffset.y * i);
            newGuiActor.info = guiActorsInfoMages[i];
            guiActors.Add(newGuiActor);
        }

        // Deactivates the window at startup. OnDisable then returns at once because m_isStarted is
        // still false.
        open = false;
    }

    /// <summary>
    /// Runs on the first activation, after an OnEnable call that did nothing because m_isStarted
    /// was false, so OnEnable is called here by hand to set the window up.
    /// </summary>
    private void Start()
    {
        foreach (GuiPartyActor guiActor in guiActors)
        {
            // Hover or selection goes to PartyActorSelected, which fills the detail panel; a click
            // goes to ResurrectAddOrRemoveCallback.
            guiActor.partyActorSelected += PartyActorSelected;
            guiActor.partyActorClicked += ResurrectAddOrRemoveCallback;
        }

        if (warriorsText)
            warriorsText.text = GFLanguageManager.GetText(2278); // WARRIOR
        if (huntersText)
            huntersText.text = GFLanguageManager.GetText(2279); // HUNTER
        if (magesText)
            magesText.text = GFLanguageManager.GetText(2280); // MAGE

        // Assigned rather than added, so PartyActorChosen is the only handler the assignment
        // dialog calls.
        guiPartyWindowAssignment.partyActorChosen = PartyActorChosen;

        m_isStarted = true;

        OnEnable();
    }

    /// <summary>
    /// Applies any pending selection and handles the keyboard Submit shortcut for Apply.
    /// </summary>
    private void Update()
    {
        if (m_needSelectWithIndex != -1)
        {
            int toSelectGuiActor = m_needSelectWithIndex;
            // Cleared before use, so a failed selection is not retried on every frame.
            m_needSelectWithIndex = -1;

            if (EventSystem.current && guiActors.Count > toSelectGuiActor && guiActors[toSelectGuiActor].selectable)
            {
                // Clearing first makes the event system send a fresh select even when the same
                // object is already selected.
                EventSystem.current.SetSelectedGameObject(null);
                EventSystem.current.SetSelectedGameObject(guiActors[toSelectGuiActor].selectable.gameObject);

                // With keyboard and mouse the focus is still moved, but the highlight is removed
                // unless the action asked to keep it (m_needSelectAlsoWithMouse).
                if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
                {
                    if (m_needSelectAlsoWithMouse == false)
                        guiActors[toSelectGuiActor].OnDeselect();
                }
            }
        }

        if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
        {
            // Submit applies only when the party differs from the one captured on open and no
            // message box (such as the one ConfirmAsync shows while it works) is up.
            // IsPartyChanged ignores the first two slots.
            if (VInput.Submit.WasPressed && IsPartyChanged() && !MessageBox.visible)
            {
                ApplyButton();
            }
        }

        m_needSelectAlsoWithMouse = false;
    }

    /// <summary>
    /// Sets up the window each time it opens after Start: it saves and overrides the surrounding
    /// UI, copies the roster, redraws the portraits and registers the buttons.
    /// </summary>
    private void OnEnable()
    {
        if (m_isStarted)
        {
            SetInteractable(true);

            // Saves player stats before any change; ConfirmAsync calls the same method again when
            // it applies the changes.
            VikingSerialization.StorePlayerStats();

            backgroundBack.SetActive(true);

            m_characterSelectionState = characterSelection.activeSelf;
            // The original click event is kept here and the button gets a new event that only
            // calls CloseButton; OnDisable swaps the original back in.
            m_closeButtonEvent = closeButton.GetComponent<Button>().onClick;
            closeButton.GetComponent<Button>().onClick = null;
            closeButton.GetComponent<Button>().onClick = new Button.ButtonClickedEvent();
            closeButton.GetComponent<Button>().onClick.AddListener(CloseButton);
            m_closeButtonState = closeButton.activeSelf;
            m_separatorState = separator.activeSelf;

            characterSelection.SetActive(false);
            closeButton.SetActive(true);
            separator.SetActive(false);
            guiPartyWindowAssignment.gameObject.SetActive(false);

            m_usablePlayersOriginal = new List<string>();
            m_usablePlayersNew = new List<string>();
            m_needToRevivePlayers = new List<string>();

            // Both lists start as equal copies, so IsPartyChanged reports no change until the
            // player edits something.
            foreach (string uniqueName in PlayerManager.GetUsablePlayers())
            {
                m_usablePlayersOriginal.Add(uniqueName);
                m_usablePlayersNew.Add(uniqueName);
            }

            SetActors();

            // Cleared before the deferred selection, which will set it again through
            // PartyActorSelected.
            m_selectedActor = null;

            if (actorArtImage)
                actorArtImage.sprite = emptySprite;

            SelectFirstAvailableActor();

            RegisterButtons();

            RefreshActiveParty();

            // OnDisable removes this handler, so each open adds exactly one subscription.
            VInput.onInputDeviceChanged += OnDeviceChanged;

            Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);
        }
    }

    /// <summary>
    /// Returns true when the name is in any slot of the edited roster.
    /// </summary>
    public bool GetActiveState(string name)
    {
        for (int i = 0; i < m_usablePlayersNew.Count; i++)
        {
            if (m_usablePlayersNew[i] == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An index past the end of the roster, or a missing roster, gives an empty string.
    /// </summary>
    public string GetActivePlayerUniqueName(int index)
    {
        if (m_usablePlayersNew != null && index <= m_usablePlayersNew.Count - 1)
        {
            return m_usablePlayersNew[index];
        }
        return string.Empty;
    }

    /// <summary>
    /// Swaps two slots only when the roster is full (four entries); otherwise the call is ignored.
    /// </summary>
    public void SwapSlots(int indexA, int indexB)
    {
        if (m_usablePlayersNew != null && m_usablePlayersNew.Count == 4)
        {
            string temp = m_usablePlayersNew[indexA];
            m_usablePlayersNew[indexA] = m_usablePlayersNew[indexB];
            m_usablePlayersNew[indexB] = temp;
            RefreshActiveParty();
        }
    }

    /// <summary>
    /// Puts the actor's name in a slot and redraws every portrait. An index at or beyond the end
    /// appends the name, so with two entries, index 3 writes to position 2. A null actor changes
    /// nothing.
    /// </summary>
    public void SetSelectedActor(GuiPartyActor actor, int index)
    {
        if (actor)
        {
            m_selectedActor = actor;

            if (m_usablePlayersNew.Count <= index)
                m_usablePlayersNew.Add(actor.info.actorUniqueName);
            else
                m_usablePlayersNew[index] = actor.info.actorUniqueName;
            RefreshActiveParty();

            //refreshed actors state
            foreach (GuiPartyActor guiActor in guiActors)
            {
                // Same state rules as SetActors, except that the apply button is not registered
                // again here.
                guiActor.Reset();
                bool isPlayerLearned = PlayerManager.IsPlayerLearned(guiActor.info.actorUniqueName);
                bool isPlayerBanned = PlayerManager.IsPlayerBanned(guiActor.info.actorUniqueName);

                if (isPlayerLearned)
                {
                    bool isPlayerDead = IsPlayerDead(guiActor.info.actorUniqueName);
                    bool isPlayerInParty = m_usablePlayersNew.Contains(guiActor.info.actorUniqueName);

                    guiActor.SetLearned(isPlayerInParty, isPlayerDead);
                }
                else if (isPlayerBanned)
                {
                    guiActor.SetBanned();
                }

            }
        }
    }

    /// <summary>
    /// True only for the character in the PlayerIndex.Second slot; a roster too short to have that
    /// slot gives false.
    /// </summary>
    public bool IsMain(GuiPartyActor actor)
    {
        if (!actor || m_usablePlayersNew.Count <= (int)GuiMain.PlayerIndex.Second)
            return false;

        return actor.info.actorUniqueName == m_usablePlayersNew[(int)GuiMain.PlayerIndex.Second];
    }

    /// <summary>
    /// Builds the slot preview from the edited roster: the Second slot gives a sprite, and the
    /// Third and Fourth slots give full info; empty slots stay null. Each portrait fills at most
    /// one slot because every match continues the loop.
    /// </summary>
    public void RefreshActiveParty()
    {
        Sprite playerOneImage = null;
        GuiPartyActor.Info playerTwoInfo = null;
        GuiPartyActor.Info playerThreeInfo = null;
        foreach (GuiPartyActor guiActor in guiActors)
        {
            if (m_usablePlayersNew.Count > (int)GuiMain.PlayerIndex.Second
                && m_usablePlayersNew[(int)GuiMain.PlayerIndex.Second] == guiActor.info.actorUniqueName)
            {
                playerOneImage = guiActor.info.actorSprite;
                continue;
            }

            if (m_usablePlayersNew.Count > (int)GuiMain.PlayerIndex.Third
                && m_usablePlayersNew[(int)GuiMain.PlayerIndex.Third] == guiActor.info.actorUniqueName)
            {
                playerTwoInfo = guiActor.info;
                continue;
            }

            if (m_usablePlayersNew.Count > (int)GuiMain.PlayerIndex.Fourth
                && m_usablePlayersNew[(int)GuiMain.PlayerIndex.Fourth] == guiActor.info.actorUniqueName)
            {
                playerThreeInfo = guiActor.info;
                continue;
            }
        }

        // No character is passed in the selected position, and the last argument is true here.
        // AddOrRemoveButton passes the selected character and false when it opens the same view as
        // a dialog.
        guiPartyWindowAssignment.Set(devourerSprite, playerOneImage, playerTwoInfo, playerThreeInfo, null, true);
    }

    /// <summary>
    /// Undoes OnEnable: it restores the saved UI states and the original close event, clears
    /// selection and registered buttons, and unsubscribes from device changes.
    /// </summary>
    private void OnDisable()
    {
        if (m_isStarted)
        {
            characterSelection.SetActive(m_characterSelectionState);
            closeButton.SetActive(m_closeButtonState);
            separator.SetActive(m_separatorState);
            backgroundBack.SetActive(false);
            // The saved event is cleared after restoring it, so a second disable cannot restore it
            // again.
            if (m_closeButtonEvent != null)
            {
                closeButton.GetComponent<Button>().onClick.RemoveAllListeners();
                closeButton.GetComponent<Button>().onClick = m_closeButtonEvent;
                m_closeButtonEvent = null;
            }

            m_selectedActor = null;

            if (EventSystem.current)
                EventSystem.current.SetSelectedGameObject(null);

            InventoryButtonsController.UnregisterAllButon();
            InventoryHintsController.UnregisterAllHints();

            VInput.onInputDeviceChanged -= OnDeviceChanged;

            if (GuiCharactersManager.Instance != null)
                GuiCharactersManager.Instance.RefreshNotificators();
        }
    }

    /// <summary>
    /// Shows or hides the window. Unity then calls OnEnable or OnDisable, and only when the state
    /// really changes.
    /// </summary>
    public bool open
    {
        get { return gameObject.activeSelf; }
        set
        {
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Redraws each portrait from current data. Learned characters show whether they are in the
    /// edited party and dead, banned ones show as banned, and all others stay in their reset state.
    /// The apply button is then registered again to match the edits.
    /// </summary>
    private void SetActors()
    {
        foreach (GuiPartyActor guiActor in guiActors)
        {
            guiActor.Reset();
            bool isPlayerLearned = PlayerManager.IsPlayerLearned(guiActor.info.actorUniqueName);
            bool isPlayerBanned = PlayerManager.IsPlayerBanned(guiActor.info.actorUniqueName);

            if (isPlayerLearned)
            {
                bool isPlayerDead = IsPlayerDead(guiActor.info.actorUniqueName);
                bool isPlayerInParty = m_usablePlayersNew.Contains(guiActor.info.actorUniqueName);

                guiActor.SetLearned(isPlayerInParty, isPlayerDead);
            }
            else if (isPlayerBanned)
            {
                guiActor.SetBanned();
            }

        }

        RegisterApplyButton();
    }

    /// <summary>
    /// Starts from an empty registration: close with its Esc hint, then apply.
    /// </summary>
    private void RegisterButtons()
    {
        InventoryButtonsController.UnregisterAllButon();
        InventoryHintsController.UnregisterAllHints();

        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, CloseButton);

        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);

        RegisterApplyButton();

        VInput.ResetInput();
    }

    /// <summary>
    /// The apply action is registered again with a third argument that is true while the roster
    /// matches the original. The Enter hint is bound to it only when something has changed.
    /// </summary>
    private void RegisterApplyButton()
    {
        InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.UseConfigure);

        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.UseConfigure, ApplyButton, !(IsPartyChanged()));

        if (IsPartyChanged())
        {
            InventoryHintsController.UnregisterHint(InventoryHintsController.Hint.Enter);
            InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Enter, GuiButton.ButtonAction.UseConfigure);
        }
    }

    /// <summary>
    /// Applies the edited roster. Players in original positions past the new length are disabled,
    /// starting from the last, and a player is created for each slot whose name is new or
    /// different. For example, original [a, b, c, d] and new [a, b, e] disables d, then creates e
    /// in slot 2.
    /// </summary>
    private IEnumerator ConfirmAsync()
    {
        // Progress box kept up until the work finishes; while it is visible, Update ignores
        // Submit.
        var waiting = MessageBox.Show(8, MessageBox.Style.InfiniteProgress);

        VikingSerialization.StorePlayerStats();

        if (m_usablePlayersNew.Count < m_usablePlayersOriginal.Count)
        {
            for (int i = m_usablePlayersOriginal.Count - 1; i >= m_usablePlayersNew.Count; i--)
                Game.Instance.DisablePlayer(m_usablePlayersOriginal[i]);
        }

        for (int i = 0; i < m_usablePlayersNew.Count; ++i)
        {
            if (m_usablePlayersOriginal.Count <= i || m_usablePlayersNew[i] != m_usablePlayersOriginal[i])
                yield return Game.DoCoroutine(Game.Instance.CreatePlayerAsync(i, m_usablePlayersNew[i]));
        }

        // Waits in steps of about one second of unscaled time while a prefab destroy is still
        // pending, then checks again.
        while (PlayerManager.isDestroyPrefabPending)
        {
            float duration = 1.0f;
            while (duration > 0.0f)
            {
                duration -= Utils.unscaledDeltaTimeCap;
                yield return new WaitForEndOfFrame();
            }
        }

        waiting.HideImpl();
        CloseWindow();
    }

    /// <summary>
    /// Settles revivals done in this window, then asks GuiMain to close it. A revived character now
    /// in the party is revived in the game; one left out has its saved isDead flag set again.
    /// </summary>
    private void CloseWindow()
    {
        m_needToRevivePlayers.ForEach(uniqueName =>
        {
            if (m_usablePlayersNew.Contains(uniqueName))
                Game.Instance.RevivePlayer(uniqueName);
            else
            {
                VikingSerialization.Current.SaveData.PlayerBlock.Player playerData = VikingSerialization.GetPlayerData(uniqueName);
                if (playerData != null)
                {
                    playerData.isDead = true;
                }
            }
        });

        GuiMain.Instance.SetPartyWindowEnable(false);
        GuiMain.Instance.SetVisibleMainPanel(true);
        GuiMain.Instance.NotifyFullscreenMenu(false);
    }

    /// <summary>
    /// Queues the first learned or banned portrait for selection on the next frame; if none exists,
    /// nothing is queued.
    /// </summary>
    private void SelectFirstAvailableActor()
    {
        for (int i = 0; i < guiActors.Count; i++)
        {
            if (PlayerManager.IsPlayerLearned(guiActors[i].info.actorUniqueName) ||
                PlayerManager.IsPlayerBanned(guiActors[i].info.actorUniqueName))
            {
                m_needSelectWithIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// Queues the stored selected portrait again; with no selected actor nothing matches and
    /// nothing is queued.
    /// </summary>
    private void SelectLastSelectedActor()
    {
        for (int i = 0; i < guiActors.Count; i++)
        {
            if (guiActors[i] == m_selectedActor)
            {
                m_needSelectWithIndex = i;
                break;
            }
        }
    }

    /// <summary>
    /// Turns clicks and raycasts on the portrait group on or off together.
    /// </summary>
    private void SetInteractable(bool interactable)
    {
        if (selectablesCanvasGroup)
        {
            selectablesCanvasGroup.interactable = interactable;
            selectablesCanvasGroup.blocksRaycasts = interactable;
        }
    }

    /// <summary>
    /// A device change cancels an open assignment dialog (choice 0) and moves focus back to the
    /// first available portrait.
    /// </summary>
    private void OnDeviceChanged(VInput.InputDevice newDevice)
    {
        if (guiPartyWindowAssignment.gameObject.activeSelf)
        {
            PartyActorChosen(0);
        }
        SelectFirstAvailableActor();
    }

    /// <summary>
    /// Handles the assignment dialog result: 0 cancels, 1 places the selected character in slot 2,
    /// 2 places it in slot 3. Afterwards trailing empty slots are removed and the portraits and
    /// buttons are redrawn.
    /// </summary>
    private void PartyActorChosen(int which)
    {
        const int kPlayerOne = 2;
        const int kPlayerTwo = 3;

        SetInteractable(true);
        guiPartyWindowAssignment.gameObject.SetActive(false);

        // Resizing to four entries filled with empty strings makes slots 2 and 3 readable even for
        // a shorter roster.
        Utils.Resize(m_usablePlayersNew, 4, string.Empty);
        string playerOne = m_usablePlayersNew[kPlayerOne];
        string playerTwo = m_usablePlayersNew[kPlayerTwo];
        switch (which)
        {
            // cancel
            case 0:
                break;

            // add/remove new player
            case 1:
                // Refused when the slot-2 character is necessary and slot 3 is taken, since that
                // character would be pushed out. Otherwise the old slot-2 character moves to slot
                // 3 only if slot 3 was empty: [a, b, x, ""] with y chosen gives [a, b, y, x].
                if (PlayerManager.IsPlayerNeccessary(playerOne) && playerTwo != string.Empty)
                {
                    ShowPlayerNeccessaryMessage(result =>
                    {
                        SelectLastSelectedActor();
                    });
                }
                else
                {
                    m_usablePlayersNew[kPlayerOne] = m_selectedActor.info.actorUniqueName;
                    m_usablePlayersNew[kPlayerTwo] = playerTwo != string.Empty ? playerTwo : playerOne;
                }
                break;

            // add/remove spare player
            case 2:
                // An empty slot 2 is filled first, so the roster never has a gap at slot 2 with
                // slot 3 filled.
                if (playerOne == string.Empty)
                {
                    m_usablePlayersNew[kPlayerOne] = m_selectedActor.info.actorUniqueName;
                }
                else
                {
                    // Here slot 2 is occupied, so the slot-3 character is replaced: [a, b, x, z]
                    // with y chosen gives [a, b, x, y], and z leaves the party unless it is
                    // necessary.
                    if (PlayerManager.IsPlayerNeccessary(playerTwo) && playerOne != string.Empty)
                    {
                        ShowPlayerNeccessaryMessage(result =>
                        {
                            SelectLastSelectedActor();
                        });
                    }
                    else
                    {
                        m_usablePlayersNew[kPlayerTwo] = m_selectedActor.info.actorUniqueName;
                        m_usablePlayersNew[kPlayerOne] = playerOne != string.Empty ? playerOne : playerTwo;
                    }
                }
                break;
        }

        // Removes padding. An empty slot 2 shortens the roster to two entries, and an empty slot 3
        // shortens it to three, so [a, b, y, ""] becomes [a, b, y].
        if (m_usablePlayersNew.Count > kPlayerOne && m_usablePlayersNew[kPlayerOne] == string.Empty)
            Utils.Resize(m_usablePlayersNew, 2, string.Empty);
        else if (m_usablePlayersNew.Count > kPlayerTwo && m_usablePlayersNew[kPlayerTwo] == string.Empty)
            Utils.Resize(m_usablePlayersNew, 3, string.Empty);

        SetActors();
        SelectLastSelectedActor();
        RegisterButtons();
    }

    /// <summary>
    /// Fills the detail panel for the hovered or selected portrait and registers the resurrect and
    /// add/remove actions with their current availability. It reads the PlayerIndex.First slot
    /// without checking the length, so the roster must not be empty.
    /// </summary>
    private void PartyActorSelected(GuiPartyActor selectedGuiPartyActor)
    {

        m_selectedActor = selectedGuiPartyActor;
        bool isPlayerBanned = PlayerManager.IsPlayerBanned(m_selectedActor.info.actorUniqueName);
        bool isPlayerDead = IsPlayerDead(m_selectedActor.info.actorUniqueName);
        bool isPlayerInParty = m_usablePlayersNew.Contains(m_selectedActor.info.actorUniqueName);

        // The First and Second slots count as the main party; their members cannot be added or
        // removed here.
        bool isPlayerInMainParty = m_selectedActor.info.actorUniqueName == m_usablePlayersNew[(int)GuiMain.PlayerIndex.First] ||
                                   (m_usablePlayersNew.Count > (int)GuiMain.PlayerIndex.Second &&
                                   m_selectedActor.info.actorUniqueName == m_usablePlayersNew[(int)GuiMain.PlayerIndex.Second]);

        if (actorArtImage)
            actorArtImage.sprite = isPlayerBanned ? m_selectedActor.info.actorArtHidden : m_selectedActor.info.actorArt;

        if (actorTitleText)
            actorTitleText.text = m_selectedActor.info.actorNameText.text;

        if (actorNotAvailableText)
        {
            actorNotAvailableText.gameObject.SetActive(isPlayerBanned);
            if (isPlayerBanned)
                actorNotAvailableText.text = GFLanguageManager.GetText(2283/*NO*/);
        }

        if (actorDescriptionText)
            actorDescriptionText.text = m_selectedActor.info.actorDescriptionText.text;

        InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.Resurrect);
        InventoryHintsController.UnregisterHint(InventoryHintsController.Hint.MouseLeftClick);

        // The third argument is true unless the character is dead and not banned.
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Resurrect, ResurrectButton, isPlayerBanned || !isPlayerDead);

        InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.RemoveFromParty);
        InventoryButtonsController.UnregisterButton(GuiButton.ButtonAction.AddToParty);

        // Only one of add or remove is registered, chosen by current party membership.
        InventoryButtonsController.RegisterButton((isPlayerInParty ? GuiButton.ButtonAction.RemoveFromParty : GuiButton.ButtonAction.AddToParty), AddOrRemoveButton,
            isPlayerDead || isPlayerBanned || isPlayerInMainParty);


        if (isPlayerDead)
            InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.Resurrect);
        else
            InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, isPlayerInParty ? GuiButton.ButtonAction.RemoveFromParty : GuiButton.ButtonAction.AddToParty);

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
    }

    /// <summary>
    /// Revives the selected character, redraws the portraits and keeps the same portrait selected
    /// on the next frame, with the highlight kept for mouse input too.
    /// </summary>
    private void ResurrectButton()
    {
        RevivePlayer(m_selectedActor.info.actorUniqueName);
        // The index is read before SetActors so the same portrait can be selected again
        // afterwards.
        int selectedIndex2 = guiActors.IndexOf(m_selectedActor);

        SetActors();

        m_needSelectWithIndex = selectedIndex2;
        m_needSelectAlsoWithMouse = true;

        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_RESURRECT);
    }

    /// <summary>
    /// Removes the selected character from the roster, or starts adding it. Dead, banned and
    /// main-party characters are ignored.
    /// </summary>
    private void AddOrRemoveButton()
    {
        bool isPlayerDead = IsPlayerDead(m_selectedActor.info.actorUniqueName);
        bool isPlayerBanned = PlayerManager.IsPlayerBanned(m_selectedActor.info.actorUniqueName);
        bool isPlayerInMainParty = m_selectedActor.info.actorUniqueName == m_usablePlayersNew[(int)GuiMain.PlayerIndex.First] ||
                                   (m_usablePlayersNew.Count > (int)GuiMain.PlayerIndex.Second &&
                                   m_selectedActor.info.actorUniqueName == m_usablePlayersNew[(int)GuiMain.PlayerIndex.Second]);

        if (isPlayerDead || isPlayerBanned || isPlayerInMainParty)
            return;

        bool isPlayerInParty = m_usablePlayersNew.Contains(m_selectedActor.info.actorUniqueName);

        if (isPlayerInParty)
        {
            // Removal needs at least three living members first. For example, [a, b, x] with all
            // alive counts 3 and may drop to two, but with x dead it counts 2 and is refused.
            int aliveCount = 0;
            foreach (string uniqueName in m_usablePlayersNew)
            {
                if (!IsPlayerDead(uniqueName))
                    ++aliveCount;
            }

            if (aliveCount < 3)
            {
                MessageBox.Show(203920, MessageBox.Style.Ok);
                return;
            }

            if (PlayerManager.IsPlayerNeccessary(m_selectedActor.info.actorUniqueName))
            {
                ShowPlayerNeccessaryMessage();
                return;
            }
            // Remove closes the gap, so later slots move up: [a, b, x, y] without x becomes [a, b,
            // y].
            m_usablePlayersNew.Remove(m_selectedActor.info.actorUniqueName);
            int selectedIndex = guiActors.IndexOf(m_selectedActor);
            SetActors();

            m_needSelectWithIndex = selectedIndex;
            m_needSelectAlsoWithMouse = true;

            RefreshActiveParty();

            GuiAudio.PlaySFX(GuiAudio.SFX.SFX_PARTY_PUPPET_REMOVE);
        }
        else
        {
            bool isPlayerLearned = PlayerManager.IsPlayerLearned(m_selectedActor.info.actorUniqueName);
            if (isPlayerLearned && !isPlayerBanned)
            {
                if (isPlayerInMainParty)
                    return;

                Sprite playerOneImage = null;
                GuiPartyActor.Info playerTwoInfo = null;
                GuiPartyActor.Info playerThreeInfo = null;
                GuiPartyActor.Info selectedPlayerInfo = null;
                foreach (GuiPartyActor guiActor in guiActors)
                {
                    if (m_usablePlayersNew.Count > (int)GuiMain.PlayerIndex.Second
                        && m_usablePlayersNew[(int)GuiMain.PlayerIndex.Second] == guiActor.info.actorUniqueName)
                    {
                        playerOneImage = guiActor.info.actorSprite;
                        continue;
                    }

                    if (m_usablePlayersNew.Count > (int)GuiMain.PlayerIndex.Third
                        && m_usablePlayersNew[(int)GuiMain.PlayerIndex.Third] == guiActor.info.actorUniqueName)
                    {
                        playerTwoInfo = guiActor.info;
                        continue;
                    }

                    if (m_usablePlayersNew.Count > (int)GuiMain.PlayerIndex.Fourth
                        && m_usablePlayersNew[(int)GuiMain.PlayerIndex.Fourth] == guiActor.info.actorUniqueName)
                    {
                        playerThreeInfo = guiActor.info;
                        continue;
                    }

                    if (m_selectedActor.info.actorUniqueName == guiActor.info.actorUniqueName)
                    {
                        selectedPlayerInfo = guiActor.info;
                        continue;
                    }
                }

                // With fewer than three entries, slot 2 is free, so the character goes straight in
                // as if choice 1 had been picked. Otherwise the assignment dialog opens with the
                // rest of the window disabled, so the player can pick a slot.
                if (m_usablePlayersNew.Count < 3)
                {
                    PartyActorChosen(1);
                    m_needSelectAlsoWithMouse = true;
                    RefreshActiveParty();
                }
                else
                {
                    SetInteractable(false);
                    guiPartyWindowAssignment.gameObject.SetActive(true);
                    guiPartyWindowAssignment.Set(devourerSprite, playerOneImage, playerTwoInfo, playerThreeInfo, selectedPlayerInfo, false);
                }

                GuiAudio.PlaySFX(GuiAudio.SFX.SFX_PARTY_PUPPET_ADD);
            }
        }
    }

    /// <summary>
    /// Handles a click on a portrait. With keyboard and mouse a dead character is resurrected and
    /// any other is added or removed; other devices always add or remove.
    /// </summary>
    private void ResurrectAddOrRemoveCallback()
    {
        if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
        {
            bool isPlayerDead = IsPlayerDead(m_selectedActor.info.actorUniqueName);

            if (isPlayerDead)
                ResurrectButton();
            else
                AddOrRemoveButton();
        }
        else
        {
            AddOrRemoveButton();
        }
    }

    /// <summary>
    /// Runs through Game.DoCoroutine, so applying does not stop if this window is deactivated.
    /// </summary>
    private void ApplyButton()
    {
        Game.DoCoroutine(ConfirmAsync());
    }

    /// <summary>
    /// Closes at once when nothing changed; otherwise asks whether to apply. Yes applies and then
    /// closes, and no closes without applying the edited roster.
    /// </summary>
    private void CloseButton()
    {
        bool isPartyChanged = IsPartyChanged();
        if (isPartyChanged == false)
        {
            CloseWindow();
        }
        else
        {
            MessageBox.Show(202846, MessageBox.Style.YesNo, result =>
            {
                if (result)
                    Game.DoCoroutine(ConfirmAsync());
                else
                {
                    CloseWindow();
                }
            });
        }
    }

    /// <summary>
    /// True when the roster length changed, or when any slot from PlayerIndex.Third onward differs.
    /// For example, [a, b, x, y] against [a, b, y, x] is a change, while differences only in the
    /// first two slots are not.
    /// </summary>
    private bool IsPartyChanged()
    {
        if (m_usablePlayersNew.Count == m_usablePlayersOriginal.Count)
        {
            for (int i = (int)GuiMain.PlayerIndex.Third; i < m_usablePlayersNew.Count; i++)
            {
                if (m_usablePlayersNew[i] != m_usablePlayersOriginal[i])
                    return true;
            }
        }
        else
            return true;

        return false;

    }

    /// <summary>
    /// Checks the live player instance first and falls back to saved data. A name found in neither
    /// counts as alive.
    /// </summary>
    private static bool IsPlayerDead(string uniqueName)
    {
        foreach (PlayerController player in PlayerManager.playerInstances)
        {
            if (player.uniqueName == uniqueName)
                return player.isDead;
        }

        VikingSerialization.Current.SaveData.PlayerBlock.Player playerData = VikingSerialization.GetPlayerData(uniqueName);
        if (playerData != null)
        {
            return playerData.isDead;
        }
        return false;
    }

    /// <summary>
    /// Revives in the game at once. For a character outside the original roster it also clears the
    /// saved death flag and records the name, so CloseWindow can undo the revival if the character
    /// is not kept in the party.
    /// </summary>
    private void RevivePlayer(string uniqueName)
    {
        Game.Instance.RevivePlayer(uniqueName);
        if (!m_usablePlayersOriginal.Contains(uniqueName))
        {
            VikingSerialization.Current.SaveData.PlayerBlock.Player playerData = VikingSerialization.GetPlayerData(uniqueName);
            if (playerData != null)
            {
                playerData.isDead = false;
                m_needToRevivePlayers.Add(uniqueName);
            }
        }
    }

    /// <summary>
    /// Shows the message for trying to displace or remove a necessary character; the optional
    /// callback receives the dialog result.
    /// </summary>
    private void ShowPlayerNeccessaryMessage(System.Action<MessageBox.DialogResult> action = null)
    {
        MessageBox.Show(203921, MessageBox.Style.Ok, action);//"Cannot remove main player"
    }
}
