/*
 * Keeps the row of character top bars in step with the party. Each slot index ties one
 * GuiCharacterTopBar to one Actor through the parallel arrays m_actors and m_topBars.
 * RegisterCharacter fills a slot, and UnregisterCharacter or ClearCharacters empties it. Each
 * frame Update reads input from whichever device was used last: number keys pick a slot directly,
 * while shoulder buttons or scroll cycle left or right. Cycling moves the cursor fakeSelectedActor
 * to the next usable living slot, asks Game.SwitchPlayer to switch, then snaps the cursor back to
 * Game.currentActorId. Game's death and player-changed events re-run the highlight for the current
 * player's bar.
 */
using System.Collections.Generic;
using UnityEngine;

public class GuiCharactersManager : MonoBehaviour
{
    /// <summary>
    /// Bars in slot order; a slot's index here is the same index passed to Game.SwitchPlayer and
    /// used by the number keys 0 to 3.
    /// </summary>
    public List<GuiCharacterTopBar> charactersTopBar = new List<GuiCharacterTopBar>();
    public Material guiInactiveMaterial;

    [Range(0f, 1f)]
    public float slowTimeScale = 0.1f;
    public float slowingDuration = 1f;
    [Range(0f, 1f)]
    public float trasparencyStretched = 1f;
    [Range(0f, 1f)]
    public float trasparencyCollapsed = 0.4f;
    public GuiFlasher LBFlasher;
    public GuiFlasher RBFlasher;

    /// <summary>
    /// Selector state; OpenSelector and CloseSelector keep these in step.
    /// </summary>
    bool m_selectorOpen;
    float m_slowAmount;
    float m_speedAmount;
    bool m_deadActor;
    float m_messageTimer;
    float m_switchTimer;
    /// <summary>
    /// Seconds of unscaled time that m_switchTimer is set to after a successful switch.
    /// </summary>
    const float m_switchCooldown = 0.2f;
    /// <summary>
    /// Parallel arrays sized in Awake to charactersTopBar.Count; a null entry marks a free slot,
    /// and both arrays are set or cleared together.
    /// </summary>
    Actor[] m_actors = new Actor[0];
    GuiCharacterTopBar[] m_topBars = new GuiCharacterTopBar[0];
    Color m_fadeColor = Color.black;
    bool m_resurrectionCalled = false;
    bool m_playerSelected = false;
    List<Material> m_materialInstances = new List<Material>();

    /// <summary>
    /// Slot cursor for left/right cycling; after each cycling attempt it is reset to
    /// Game.currentActorId.
    /// </summary>
    int fakeSelectedActor;

    public Actor[] registeredCharacters
    {
        get { return m_actors; }
    }

    public bool isSelectorOpen
    {
        get { return m_selectorOpen; }
    }

    /// <summary>
    /// Set in Awake and cleared in OnDestroy.
    /// </summary>
    public static GuiCharactersManager Instance = null;

    void Awake()
    {
        Instance = this;

        // Sizing here means registration can only use as many slots as there are bars in the list.
        m_actors = new Actor[charactersTopBar.Count];
        m_topBars = new GuiCharacterTopBar[charactersTopBar.Count];

        // Every bar is shown and then emptied with UnregisterActor(null), so all slots start
        // without an actor.
        for (int i = 0; i < charactersTopBar.Count; i++)
        {
            charactersTopBar[i].gameObject.SetActive(true);
            charactersTopBar[i].UnregisterActor(null);
        }
    }

    void Start()
    {
        fakeSelectedActor = Game.currentActorId;

        // Subscribes only when Game exists; OnDestroy unsubscribes under the same condition.
        if (Game.Instance != null)
        {
            Game.playerDeathDelegate += OnPlayerDeath;
            Game.playerChanged += OnPlayerChanged;
        }

        RefreshCharacterSelectionHightlight();
    }

    /// <summary>
    /// Searches slots after the cursor first, then wraps to slot 0. For example, with 4 slots and
    /// cursor 2, it checks 3, then 0, 1, 2. Because the wrap includes the cursor's own slot, that
    /// slot is returned when it is the only usable one. Returns -1 when no slot has a living,
    /// usable actor.
    /// </summary>
    int findFirstActiveCharacterRight()
    {
        for (int i = fakeSelectedActor + 1; i < charactersTopBar.Count; i++)
        {
            if (isAliveCharacterInTopBar(i) && CanUsePlayer(i))
                return i;
        }

        for (int i = 0; i < charactersTopBar.Count; i++)
        {
            if (isAliveCharacterInTopBar(i) && CanUsePlayer(i))
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Mirror of the right search. With 4 slots and cursor 1, it checks 0, then 4, 3, 2, 1, 0.
    /// Index 4 equals the count and is rejected by isAliveCharacterInTopBar before CanUsePlayer is
    /// evaluated.
    /// </summary>
    int findFirstActiveCharacterLeft()
    {
        for (int i = fakeSelectedActor - 1; i >= 0; i--)
        {
            if (isAliveCharacterInTopBar(i) && CanUsePlayer(i))
                return i;
        }

        for (int i = charactersTopBar.Count; i >= 0; i--)
        {
            if (isAliveCharacterInTopBar(i) && CanUsePlayer(i))
                return i;
        }


        return -1;
    }

    /// <summary>
    /// Real time since startup, so the scroll repeat delay is not affected by slowed time scale.
    /// </summary>
    private float _lastScrollCharacterChangeTime = 0;

    /// <summary>
    /// Gamepad switching is edge-triggered, so one press gives one step. If both shoulder buttons
    /// are pressed in the same frame, right wins.
    /// </summary>
    void UpdateIfGamepad()
    {
        // Input is blocked only when all three objects exist and Game reports menus.
        if (GuiInventory.Instance && GuiMain.Instance && Game.Instance.inMenus)
            return;

        // Also blocked during dialogue and cutscenes, and while the player ignores input, unless
        // the tutorial allows switching.
        if (Script.dialogue.isDialogue || Game.camera.isCutsceneMode || (Game.player.IsIgnoreInput(true) && !TutorialMessage.isAllowedSwitchCharacter))
            return;

        if (VInput.SwitchLeft.WasPressed && !VInput.SwitchRight.WasPressed)
        {
            if (LBFlasher)
                LBFlasher.Flash();

            SwitchToLeftPlayer();
        }
        else if (VInput.SwitchRight.WasPressed)
        {
            if (RBFlasher)
                RBFlasher.Flash();

            SwitchToRightPlayer();
        }
    }

    void UpdateIfKb()
    {
        if (GuiInventory.Instance && GuiMain.Instance && Game.Instance.inMenus)
            return;

        if (Script.dialogue.isDialogue || Game.camera.isCutsceneMode || (Game.player.IsIgnoreInput(true) && !TutorialMessage.isAllowedSwitchCharacter))
            return;

        // Number keys map to slots 0 to 3; each index must exist in charactersTopBar.
        if (VInput.SwitchToActor1.WasPressed)
            SelectAndSwitchActor(0);

        else if (VInput.SwitchToActor2.WasPressed)
            SelectAndSwitchActor(1);

        else if (VInput.SwitchToActor3.WasPressed)
            SelectAndSwitchActor(2);

        else if (VInput.SwitchToActor4.WasPressed)
            SelectAndSwitchActor(3);

        // Keyboard and mouse cycling reads the switch axes as values above 0.1. A held value
        // repeats at most every 0.25 real seconds and is ignored while a tutorial message is
        // visible.
        if (TutorialMessage.visible == false && Time.realtimeSinceStartup - _lastScrollCharacterChangeTime > 0.25f)
        {
            if (VInput.SwitchLeft.Value > 0.1f)
            {
                SwitchToLeftPlayer();
                _lastScrollCharacterChangeTime = Time.realtimeSinceStartup;
            }
            else if (VInput.SwitchRight.Value > 0.1f)
            {
                SwitchToRightPlayer();
                _lastScrollCharacterChangeTime = Time.realtimeSinceStartup;
            }
        }
    }

    void Update()
    {
        // Cleared every frame before input handling. If Game reports a resurrection while this
        // flag is still clear, Game is asked to reset it.
        m_resurrectionCalled = false;

        if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
        {
            UpdateIfGamepad();
        }
        else if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
        {
            UpdateIfKb();
        }

        if (Game.isResurrecting && !m_resurrectionCalled)
            Game.Instance.ResetResurrecting();

        // Counts down in unscaled time and clamps at 0. For example, 0.2 reaches 0 after about 0.2
        // real seconds at any time scale.
        if (m_switchTimer >= 0f)
        {
            m_switchTimer -= Time.unscaledDeltaTime;

            if (m_switchTimer < 0f)
                m_switchTimer = 0f;
        }

        // Runs once, on the first Update. Both branches of the conditional yield
        // fakeSelectedActor's value.
        if (!m_playerSelected)
        {
            HighlightActor(Game.currentActorId == fakeSelectedActor ? Game.currentActorId : fakeSelectedActor);
            m_playerSelected = true;
        }
    }

    /// <summary>
    /// Needs a registered actor in the bar and CanUsePlayer. On a successful switch it starts the
    /// cooldown and re-syncs the cursor to the id Game now reports.
    /// </summary>
    public void SelectAndSwitchActor(int index)
    {
        Actor newPlayer = charactersTopBar[index].GetActor();

        if (newPlayer != null && CanUsePlayer(index))
        {
            if (Game.Instance.SwitchPlayer(index))
            {
                m_switchTimer = m_switchCooldown;
                fakeSelectedActor = Game.currentActorId;
            }
        }
    }

    /// <summary>
    /// Entry point for on-screen buttons; it does nothing while a tutorial message is visible.
    /// </summary>
    public void SelectAndSwitchActorButton(int index)
    {
        if (TutorialMessage.visible == false)
            SelectAndSwitchActor(index);
    }

    /// <summary>
    /// The first open stores the death flag and the slow amount, for example 1 - 0.1 = 0.9 at
    /// normal time scale. While already open, only a death call changes m_deadActor, and it can
    /// only set it to true.
    /// </summary>
    public void OpenSelector(bool death = false)
    {
        if (!m_selectorOpen)
        {
            m_deadActor = death;
            m_selectorOpen = true;
            m_slowAmount = Game.timeScale - slowTimeScale;

            //Set to zero so that the message is instantly displayed
            m_messageTimer = 0f;
        }
        else if (death)
        {
            m_deadActor = death;
        }
    }

    /// <summary>
    /// Closing restores player input and stores the speed-up amount as 1 - Game.timeScale, for
    /// example 0.9 when time runs at 0.1.
    /// </summary>
    public void CloseSelector()
    {
        if (m_selectorOpen)
        {
            m_deadActor = false;
            m_selectorOpen = false;
            m_fadeColor.a = 0f;
            Game.player.SetIgnoreInput(false);
            m_speedAmount = 1f - Game.timeScale;
        }
    }

    /// <summary>
    /// A position of -1 or less takes the first free slot, and nothing happens if none is free. An
    /// explicit position overwrites that slot without checking it and must be below
    /// charactersTopBar.Count. The players mask is regenerated after each registration.
    /// </summary>
    public void RegisterCharacter(Actor actor, string name = "", int position = -1)
    {
        GuiCharacterTopBar topBar = null;
        int index = position;

        if (index <= -1)
        {
            for (int i = 0; i < m_actors.Length; i++)
            {
                if (m_actors[i] == null)
                {
                    index = i;
                    break;
                }
            }
        }

        if (index > -1)
        {
            topBar = charactersTopBar[index];

            topBar.RegisterActor(actor, name);
            topBar.gameObject.SetActive(true);

            m_actors[index] = actor;
            m_topBars[index] = topBar;

            VikingSerialization.currentUserData = Utils.GeneratePlayersMask();
        }
    }

    /// <summary>
    /// Finds the actor by reference at its first matching slot. An actor that is not registered is
    /// ignored without touching the mask.
    /// </summary>
    public void UnregisterCharacter(Actor actor)
    {
        GuiCharacterTopBar topBar = null;
        int index = -1;

        for (int i = 0; i < m_actors.Length; i++)
        {
            if (m_actors[i] == actor)
            {
                index = i;
                break;
            }
        }

        if (index == -1)
            return;

        topBar = charactersTopBar[index];

        topBar.UnregisterActor(actor);

        m_actors[index] = null;
        m_topBars[index] = null;

        VikingSerialization.currentUserData = Utils.GeneratePlayersMask();
    }

    /// <summary>
    /// Each UnregisterCharacter call clears slot i itself, because earlier slots are already null
    /// by then.
    /// </summary>
    public void ClearCharacters()
    {
        for (int i = 0; i < m_actors.Length; i++)
        {
            if (m_actors[i] != null)
            {
                UnregisterCharacter(m_actors[i]);
            }
        }
    }

    public void RefreshCharacters()
    {
        for (int i = 0; i < m_topBars.Length; i++)
        {
            if (m_topBars[i] != null)
                m_topBars[i].RefreshActorPortrait();
        }
    }

    public void RefreshNotificators()
    {
        for (int i = 0; i < charactersTopBar.Count; i++)
        {
            if (charactersTopBar[i] != null)
                charactersTopBar[i].RefreshNotificator();
        }
    }

    /// <summary>
    /// An out-of-range or empty position returns early and leaves the previous highlight as it was.
    /// Otherwise only the bar at that position is highlighted among the filled slots.
    /// </summary>
    public void HighlightActor(int position, bool highlightOnly = false)
    {
        if (position >= m_topBars.Length || position < 0)
            return;

        if (m_topBars[position] == null)
            return;

        for (int i = 0; i < m_topBars.Length; i++)
        {
            if (m_topBars[i] == null)
                continue;


            if (i == position)
            {
                m_topBars[i].SetHighlight(true);
            }
            else
            {
                m_topBars[i].SetHighlight(false);
            }
        }
    }

    /// <summary>
    /// Rebuilds every slot from Game's usable players, keeping each player at its own index i.
    /// Players beyond the bar count are skipped, and the loop stops if Game.Instance becomes null.
    /// </summary>
    public void RefreshActorBoxes()
    {
        ClearCharacters();

        for (int i = 0; i < Game.usableActors.Length && Game.Instance != null; i++)
        {
            PlayerController usablePlayer = Game.Instance.GetUsablePlayer(i);

            if (usablePlayer && i < m_actors.Length)
                RegisterCharacter(usablePlayer, "", i);
        }

        // Highlighting comes after re-registration because HighlightActor ignores empty slots.
        HighlightActor(Game.currentActorId);

        for (int i = 0; i < m_topBars.Length; i++)
        {
            if (m_topBars[i] != null)
            {
                m_topBars[i].SetDeathIcon();
            }
        }
    }

    /// <summary>
    /// Indices outside the bar list are ignored.
    /// </summary>
    public void ChangeActorPortret(int index, Sprite portret)
    {
        if (index >= charactersTopBar.Count || index < 0)
            return;

        GuiCharacterTopBar topBar = charactersTopBar[index];

        topBar.ChangeActorPortret(portret);
    }

    /// <summary>
    /// Relies on m_topBars[i] being set whenever m_actors[i] is, which Register and Unregister keep
    /// true.
    /// </summary>
    public void RefreshDeathIcons()
    {
        for (int i = 0; i < m_actors.Length; i++)
        {
            if (m_actors[i] == null)
                continue;

            m_topBars[i].SetDeathIcon();
        }
    }

    /// <summary>
    /// Has no range check on index. Enabling swaps the portrait to the shared inactive material.
    /// </summary>
    public void SetGrayScaleIcons(int index, bool enable)
    {
        if (m_actors[index] == null)
            return;

        if (enable)
        {
            m_topBars[index].portret_singl.material = guiInactiveMaterial;
        }
        else
        {
            // Disabling first destroys the tracked material instances, then clears the portrait's
            // material.
            DestroyMaterialInstances();
            Material mat = m_topBars[index].portret_singl.material;
            m_topBars[index].portret_singl.material = null;
            if (mat != null)
                if (m_materialInstances.Contains(mat))
                    m_materialInstances.Add(mat);
        }
    }

    /// <summary>
    /// Locking shows the lock sprite, greys the portrait and hides the key binding. Unlocking hides
    /// the status icon and lets SetDeathIcon decide what to show.
    /// </summary>
    public void SetLockIcons(int index, bool enable)
    {
        if (m_actors[index] == null)
            return;

        if (enable)
        {
            m_topBars[index].statusIcon.sprite = m_topBars[index].lockSprite;
            m_topBars[index].portret_singl.material = Instance.guiInactiveMaterial;
            m_topBars[index].statusIcon.gameObject.SetActive(true);
            m_topBars[index].kmBinding.SetActive(false);
        }
        else
        {
            m_topBars[index].statusIcon.gameObject.SetActive(false);
            m_topBars[index].SetDeathIcon();
        }
    }

    public void ShowMessage(string message)
    {
        m_messageTimer = 2f;
    }

    /// <summary>
    /// Fixed button-to-slot map: Button1 to slot 2, Button2 to 1, Button3 to 3, Button4 to 0. Only
    /// the first held button in that order is considered, and a switch happens only on its press
    /// frame to a living actor.
    /// </summary>
    void UpdateActorSelection()
    {
        // Manage character selection
        if (VInput.Button1.IsPressed)
        {
            if (m_topBars[2] != null && m_topBars[2].GetActor() != null && !m_topBars[2].GetActor().isDead)
            {
                if (VInput.Button1.WasPressed)
                {
                    if (Game.Instance.SwitchPlayer(2))
                        m_switchTimer = m_switchCooldown;
                }
            }
        }
        else if (VInput.Button2.IsPressed)
        {
            if (m_topBars[1] != null && m_topBars[1].GetActor() != null && !m_topBars[1].GetActor().isDead)
            {
                if (VInput.Button2.WasPressed)
                {
                    if (Game.Instance.SwitchPlayer(1))
                        m_switchTimer = m_switchCooldown;
                }
            }
        }
        else if (VInput.Button3.IsPressed)
        {
            if (m_topBars[3] != null && m_topBars[3].GetActor() != null && !m_topBars[3].GetActor().isDead)
            {
                if (VInput.Button3.WasPressed)
                {
                    if (Game.Instance.SwitchPlayer(3))
                        m_switchTimer = m_switchCooldown;
                }
            }
        }
        else if (VInput.Button4.IsPressed)
        {
            if (m_topBars[0] != null && m_topBars[0].GetActor() != null && !m_topBars[0].GetActor().isDead)
            {
                if (VInput.Button4.WasPressed)
                {
                    if (Game.Instance.SwitchPlayer(0))
                        m_switchTimer = m_switchCooldown;

                }
            }
        }
    }

    public void ResetFakeSelectedActor(int id)
    {
        fakeSelectedActor = id;
    }

    /// <summary>
    /// Unsubscribes under the same condition Start used, then frees the tracked materials.
    /// </summary>
    void OnDestroy()
    {
        if (Game.Instance != null)
        {
            Game.playerDeathDelegate -= OnPlayerDeath;
            Game.playerChanged -= OnPlayerChanged;
        }

        DestroyMaterialInstances();
        Instance = null;
    }

    void DestroyMaterialInstances()
    {
        for (int i = 0; i < m_materialInstances.Count; i++)
        {
            if (m_materialInstances[i] != null)
                UnityEngine.Object.Destroy(m_materialInstances[i]);
        }

        m_materialInstances.Clear();
    }

    Vector3 defaultActorScale = new Vector3(1f, 1f, 1f);
    Vector3 selectedActorScale = new Vector3(1.3f, 1.3f, 1.0f);

    /// <summary>
    /// Resets each bar's single-player portrait scale to 1, then highlights the current player's
    /// slot.
    /// </summary>
    public void RefreshCharacterSelectionHightlight()
    {
        for (int i = 0; i < charactersTopBar.Count; i++)
        {
            charactersTopBar[i].singlplayer.GetComponent<RectTransform>().localScale = defaultActorScale;
        }

        int selectedActor = Game.currentActorId;
        HighlightActor(Game.currentActorId);
    }

    /// <summary>
    /// Loops over charactersTopBar.Count while indexing m_topBars, which Awake sized to the same
    /// length.
    /// </summary>
    int getAliveCharactersInTopBar()
    {
        int count = 0;
        for (int i = 0; i < charactersTopBar.Count; i++)
        {
            if (m_topBars[i] != null && m_topBars[i].GetActor() != null && !m_topBars[i].GetActor().isDead)
                count++;
        }

        return count;
    }

    /// <summary>
    /// An index equal to or above the count returns false. The left search depends on this when it
    /// starts at the count.
    /// </summary>
    bool isAliveCharacterInTopBar(int index)
    {
        if (index >= charactersTopBar.Count)
            return false;

        return (m_topBars[index] != null && m_topBars[index].GetActor() != null && !m_topBars[index].GetActor().isDead);
    }

    bool CanUsePlayer(int index)
    {
        // Uses Unity's implicit bool, so destroyed bars or actors count as missing.
        if (m_topBars[index] && m_topBars[index].GetActor())
        {
            // In RECORD games any registered actor is usable; otherwise PlayerManager decides by
            // the actor's uniqueName.
            if (Game.gameType == Game.GAME_TYPE.RECORD)
                return true;

            string playerUniqueName = m_topBars[index].GetActor().uniqueName;

            if (PlayerManager.CanUsePlayer(playerUniqueName))
                return true;
        }

        return false;
    }

    void OnPlayerDeath(Actor source, GameObject killer)
    {
        RefreshCharacterSelectionHightlight();
    }

    void OnPlayerChanged(PlayerController oldPlayer, PlayerController newPlayer)
    {
        RefreshCharacterSelectionHightlight();
    }

    /// <summary>
    /// For example, with the current player at 2, slot 1 dead and slot 0 usable, the cursor moves
    /// to 0 and the switch to 0 is attempted. Whether or not it succeeds, the cursor then returns
    /// to the current id.
    /// </summary>
    void SwitchToLeftPlayer()
    {
        int firstActiveCharacterLeft = findFirstActiveCharacterLeft();

        if (firstActiveCharacterLeft != -1)
            fakeSelectedActor = firstActiveCharacterLeft;

        if (fakeSelectedActor != Game.currentActorId && isAliveCharacterInTopBar(fakeSelectedActor) && Game.Instance.SwitchPlayer(fakeSelectedActor))
            m_switchTimer = m_switchCooldown;

        fakeSelectedActor = Game.currentActorId;
    }
    /// <summary>
    /// Right-hand counterpart of SwitchToLeftPlayer, using the wrapping right search.
    /// </summary>
    void SwitchToRightPlayer()
    {
        int firstActiveCharacterRight = findFirstActiveCharacterRight();

        if (firstActiveCharacterRight != -1)
            fakeSelectedActor = firstActiveCharacterRight;

        if (fakeSelectedActor != Game.currentActorId && isAliveCharacterInTopBar(fakeSelectedActor) && Game.Instance.SwitchPlayer(fakeSelectedActor))
            m_switchTimer = m_switchCooldown;

        fakeSelectedActor = Game.currentActorId;
    }
}
