/*
 * Builds and runs the inventory screen's row of character portraits: one for each usable actor in
 * party order, then one for each learned playable actor outside the party, all taken from a pool
 * under charactersGroupParent. Enabling clears and refills the row through SetActive(true), which
 * also hides the main actor selector. Disabling clears the row and refreshes the characters
 * manager's actor boxes. While active, gamepad bumper presses or the keyboard/mouse switch axes
 * move to the neighbouring portrait, wrapping at both ends, and a click goes through
 * SelectCharacterByKM. m_currentSelected indexes m_instantiatedCharSelectors, so any switch needs
 * a filled row.
 */
using UnityEngine;
using UnityEngine.UI;
using InControl;
using System.Collections.Generic;
using System.Linq;

public class GuiCharacterSelectionInventory : MonoBehaviour 
{
    #region public editable variables
    public const float resurrectionDuration = 4.0f;

    /// <summary>
    /// Prefab and parent handed to the pool built in Awake; every portrait in the row is a pooled
    /// copy placed under charactersGroupParent.
    /// </summary>
    public CharacterSelectorInventory characterSelectorPrefab;
    public Transform charactersGroupParent;
    public GameObject activableChild;
    public Text buttonResurrectText;

    /// <summary>
    /// FillCharacters uses these as bookends among the siblings: LB is moved to index 0 and RB goes
    /// just after the last portrait.
    /// </summary>
    public GamepadButton RBbutton;
    public GamepadButton LBbutton;
    /// <summary>
    /// Flashed on each left or right switch when assigned; either may be left empty.
    /// </summary>
    public GuiFlasher RBFlasher;
    public GuiFlasher LBFlasher;

    #endregion public editable variables

    #region private variables
    /// <summary>
    /// Portraits in display order. It is emptied by ClearSpawned and rebuilt only by
    /// FillCharacters.
    /// </summary>
    List<CharacterSelectorInventory> m_instantiatedCharSelectors = new List<CharacterSelectorInventory>();
    string m_playerOnActive = string.Empty;
    bool m_active;
    /// <summary>
    /// Index of the highlighted portrait. ClearSpawned does not reset it, and FillCharacters only
    /// overwrites it when some entry matches Game.player.
    /// </summary>
    int m_currentSelected;
    bool m_wasUpdate;

    ObjectPool<CharacterSelectorInventory> m_elementPool;
    /// <summary>
    /// Real time of the last keyboard/mouse switch, used to allow at most one such switch per 0.25
    /// seconds.
    /// </summary>
    float _lastScrollCharacterChangeTime;

    #endregion private variables

    #region unity methods

    /// <summary>
    /// The pool must exist before OnEnable reaches FillCharacters; Unity runs Awake before the
    /// first OnEnable.
    /// </summary>
    protected void Awake()
    {
        m_elementPool = new ObjectPool<CharacterSelectorInventory>(characterSelectorPrefab, charactersGroupParent);
    }

    /// <summary>
    /// ClearSpawned runs here and again inside SetActive(true), so the row is always rebuilt from
    /// scratch when the panel is shown.
    /// </summary>
    protected void OnEnable()
    {
        ClearSpawned();
        SetActive(true);
    }

    protected void Update()
    {
        if (!m_wasUpdate)
        {
            m_wasUpdate = true;
        }

        if (m_active)
        {
            // Se hace chequeo de que el mensaje de menu no esté arriba

            if (!MessageBox.IsShown() || TutorialMessage.visible)
            {
                // While the skill assignment panel is open, switching is suppressed so the
                // character cannot change underneath it.
                if (GuiSkillAssignment.isVisible)
                {
                    return;
                }

                // Gamepad switching reacts to WasPressed, so holding a bumper switches once per
                // press.
                if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                {
                    if (VInput.SwitchLeft.WasPressed)
                    {
                        SwitchToLeftPlayer();
                    }

                    if (VInput.SwitchRight.WasPressed)
                    {
                        SwitchToRightPlayer();
                    }
                }

                if (VInput.SwitchToActor1.WasPressed)
                {
                }
                else if (VInput.SwitchToActor2.WasPressed)
                {
                    
                }
                else if (VInput.SwitchToActor3.WasPressed)
                {
                    
                }
                else if (VInput.SwitchToActor4.WasPressed)
                {
                    
                }

                // Skips the switch axes while the pointer is over any scroll area, so that input
                // scrolls the list under the pointer instead of changing characters.
                if (VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse && 
                    !Gui.Scroll.ScrollRect.IsPointerOverScrollArea && 
                    !AGuiScroller.IsPointerOverScrollArea && 
                    !Gui.Scroll.AScroller.IsPointerOverScrollArea)
                {
                    // realtimeSinceStartup ignores Time.timeScale, so the throttle still works
                    // while the game is paused. Example: a switch at 10.0 s blocks input at 10.2
                    // s, and the next one can happen at 10.3 s.
                    if (Time.realtimeSinceStartup - _lastScrollCharacterChangeTime > 0.25f)
                    {
                        // Left is tested first, so if both axes exceed 0.1 in the same frame only
                        // the left switch happens.
                        if (VInput.SwitchLeft.Value > 0.1f)
                        {
                            SwitchToLeftPlayer();
                            _lastScrollCharacterChangeTime = Time.realtimeSinceStartup;
                        }
                        else if (VInput.SwitchRight > 0.1f)
                        {
                            SwitchToRightPlayer();
                            _lastScrollCharacterChangeTime = Time.realtimeSinceStartup;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// OnDisable tolerates a missing GuiCharactersManager, whereas Refresh does not.
    /// </summary>
    protected void OnDisable()
    {
        ClearSpawned();
        SetActive(false);
        if (GuiCharactersManager.Instance)
        {
            GuiCharactersManager.Instance.RefreshActorBoxes();
        }
    }

    #endregion unity methods
    #region public methods

    /// <summary>
    /// Needs a filled row, because the current entry is deselected before the search. If no entry
    /// shares charSelector's UniqueName, the old index is simply reselected, yet SwitchPlayer still
    /// receives charSelector's name. Tutorial messages block the click.
    /// </summary>
    public void SelectCharacterByKM(CharacterSelectorInventory charSelector)
    {
        if (charSelector == null || TutorialMessage.visible)
        {
            return;
        }

        m_instantiatedCharSelectors[m_currentSelected].Deselect();
        for (int i = 0; i < m_instantiatedCharSelectors.Count; i++)
        {
            CharacterSelectorInventory selector = m_instantiatedCharSelectors[i];
            if (selector.UniqueName == charSelector.UniqueName)
            {
                m_currentSelected = i;
                break;
            }
        }
        m_instantiatedCharSelectors[m_currentSelected].Select();

        // After the switch, Refresh re-evaluates which portraits belong to the party and asks the
        // characters manager to redraw.
        Game.Instance.SwitchPlayer(charSelector.UniqueName, true, false, true, true);
        Refresh();

        // Game.player is read after SwitchPlayer, so the light is reset on the newly chosen
        // character's inventory camera.
        InventoryCamera inventoryCam = Game.player.inventoryCamera.GetComponent<InventoryCamera>();
        if (inventoryCam)
        {
            inventoryCam.InitializeLight();
        }
    }

    /// <summary>
    /// activableChild and the main actor selector are always set to opposite visibility. Activation
    /// rebuilds the row, and deactivation only empties it.
    /// </summary>
    public void SetActive(bool active)
    {
        m_active = active;
        activableChild.SetActive(active);
        if (GuiMain.Instance)
        {
            GuiMain.Instance.actorSelector.gameObject.SetActive(!active);
        }

        if (m_active)
        {
            ClearSpawned();
            FillCharacters();
            RefreshPositionsScales();
        }
        else
        {
            ClearSpawned();
        }
    }

    /// <summary>
    /// The Unity null check skips portraits whose objects were destroyed.
    /// </summary>
    public void RefrestNotificator()
    {
        for (int i = 0; i < m_instantiatedCharSelectors.Count; i++)
        {
            if (m_instantiatedCharSelectors[i])
            {
                m_instantiatedCharSelectors[i].RefreshNotificator();
            }
        }
    }
    #endregion public methods
    #region private methods
    /// <summary>
    /// When the list is already empty, the pool is left untouched.
    /// </summary>
    protected void ClearSpawned()
    {
        if (m_instantiatedCharSelectors.Count > 0)
        {
            m_elementPool.DisableAll();

            m_instantiatedCharSelectors.Clear();
        }
    }
    /// <summary>
    /// Finds the portrait whose UniqueName equals Game.player's; if several match, the last one is
    /// kept.
    /// </summary>
    protected void RefreshPositionsScales()
    {
        CharacterSelectorInventory currentSelector = null;

        for (int i = 0; i < m_instantiatedCharSelectors.Count; i++)
        {
            if (m_instantiatedCharSelectors[i].UniqueName == Game.player.uniqueName)
            {
                currentSelector = m_instantiatedCharSelectors[i];
            }
        }
    }

    /// <summary>
    /// An exact, case-sensitive match against four fixed actor names.
    /// </summary>
    protected bool IsStaticMember(string actualName)
    {
        return (actualName == "evia_meta" || actualName == "devourer_meta" || actualName == "kalig_meta" || actualName == "jasker_meta");
    }

    /// <summary>
    /// Each portrait gets the usable look only if its name is in Game.usableActors.
    /// GuiCharactersManager.Instance must exist here.
    /// </summary>
    protected void Refresh()
    {
        for (int i = 0; i < m_instantiatedCharSelectors.Count; i++)
        {
            m_instantiatedCharSelectors[i].SetUsableVisual(Game.usableActors.Contains(m_instantiatedCharSelectors[i].UniqueName));
        }
        GuiCharactersManager.Instance.RefreshCharacters();

        GuiCharactersManager.Instance.RefreshActorBoxes();
    }

    protected bool CharIsInParty(string name)
    {
        return Game.usableActors.Contains(name);
    }

    /// <summary>
    /// Returns 0 both for a match in slot 0 and for no match. Example: with ["a","b"], both "a" and
    /// "c" give 0.
    /// </summary>
    protected int GetIndexUsableCharacter(string character)
    {
        for (int i = 0; i < Game.usableActors.Length; i++)
        {
            if (Game.usableActors[i] == character)
            {
                return i;
            }
        }

        return 0;
    }

    /// <summary>
    /// A linear scan giving the same answer as CharIsInParty.
    /// </summary>
    protected bool IseUsableCharacter(string name)
    {
        for (int i = 0; i < Game.usableActors.Length; i++)
        {
            if (Game.usableActors[i] == name)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first non-null playable actor whose uniqueName equals name. It returns null when
    /// there is no match or when Game.playableActors is null.
    /// </summary>
    public PlayerController GetPlayer(string name)
    {
        PlayerController player = null;

        if (Game.playableActors != null)
        {
            for (int i = 0; i < Game.playableActors.Length; i++)
            {
                if (Game.playableActors[i] != null && Game.playableActors[i].uniqueName == name)
                {
                    player = Game.playableActors[i];
                    break;
                }
            }
        }

        return player;
    }

    /// <summary>
    /// Order is party slots first, skipping any slot without a PlayerController, then learned
    /// non-party actors. The last pass deselects every portrait, marks party members as usable and
    /// selects the one belonging to Game.player.
    /// </summary>
    protected void FillCharacters()
    {
        // Leaves the row alone when there are no playable actors or the party array exists but is
        // empty.
        if (Game.playableActors == null || (Game.playableActors == null && Game.playableActors.Length <= 0 && Game.usableActors == null) || (Game.usableActors != null && Game.usableActors.Length <= 0))
        {
            return;
        }

        LBbutton.gameObject.transform.SetSiblingIndex(0);
        ClearSpawned();
        for (int i = 0; i < Game.usableActors.Length; i++)
        {
            PlayerController player = GetPlayer(Game.usableActors[i]);

            if (player != null)
            {
                CharacterSelectorInventory charSelector = m_elementPool.Get(true);
                // LB holds index 0, so each new portrait takes the next slot: the first gets 1 and
                // the second gets 2.
                charSelector.gameObject.transform.SetSiblingIndex(m_instantiatedCharSelectors.Count + 1);
                charSelector.Initialize(player.portretInventory, player.uniqueName);
                charSelector.SetDead(player.isDead);
                charSelector.selectionPanel = this;
                // The Contains check keeps a pooled item from being listed twice.
                if (!m_instantiatedCharSelectors.Contains(charSelector))
                {
                    m_instantiatedCharSelectors.Add(charSelector);
                }
            }
        }

        for (int j = 0; j < Game.playableActors.Length; j++)
        {
            // Null entries and actors that ScriptShadows does not report as learned get no
            // portrait.
            if ((Game.playableActors[j] && !ScriptShadows.is_learned_player(Game.playableActors[j].uniqueName)) || Game.playableActors[j] == null)
            {
                continue;
            }

            if (!IseUsableCharacter(Game.playableActors[j].uniqueName))
            {
                CharacterSelectorInventory charSelector = m_elementPool.Get(true);
                charSelector.gameObject.transform.SetSiblingIndex(m_instantiatedCharSelectors.Count + 1);
                charSelector.Initialize(Game.playableActors[j].portretInventory, Game.playableActors[j].uniqueName);
                charSelector.SetDead(Game.playableActors[j].isDead);
                charSelector.selectionPanel = this;
                if (!m_instantiatedCharSelectors.Contains(charSelector))
                {
                    m_instantiatedCharSelectors.Add(charSelector);
                }
            }
        }

        for (int i = 0; i < m_instantiatedCharSelectors.Count; i++)
        {
            m_instantiatedCharSelectors[i].Deselect();
            m_instantiatedCharSelectors[i].SetUsableVisual(Game.usableActors.Contains(m_instantiatedCharSelectors[i].UniqueName));
            if (Game.player && m_instantiatedCharSelectors[i].UniqueName == Game.player.uniqueName)
            {
                m_instantiatedCharSelectors[i].Select();
                m_currentSelected = i;
            }
        }
        // Example: three portraits at sibling indices 1 to 3 put RB at 4.
        RBbutton.transform.SetSiblingIndex(m_instantiatedCharSelectors.Count + 1);
    }

    /// <summary>
    /// Counts only non-empty party slots. Example: ["a", "", null, "b"] gives 2.
    /// </summary>
    private int GetUsableActorLength()
    {
        int value = 0;

        for (int i = 0; i < Game.usableActors.Length; i++)
        {
            if (!string.IsNullOrEmpty(Game.usableActors[i]))
            {
                value += 1;
            }
        }

        return value;
    }

    /// <summary>
    /// The left switch passes GuiAudio's first vibration value as the first argument, and the right
    /// switch passes it as the second, so the two directions mirror each other.
    /// </summary>
    private void SwitchToLeftPlayer()
    {
        if (TutorialMessage.visible)
        {
            return;
        }

        if (LBFlasher)
        {
            LBFlasher.Flash();
        }
        float[] vibrationValues = GuiAudio.GetVibrationValues();
        VInput.Vibrate(vibrationValues[0], 0.0f, vibrationValues[1]);

        // The loop stops after one pass, so the net effect is a single step back. Example: index 2
        // becomes 1, and index 0 wraps to Count-1, which is 3 with four portraits. An empty row
        // would throw here.
        if (m_currentSelected != 0)
        {
            m_instantiatedCharSelectors[m_currentSelected].Deselect();
            for (int i = m_currentSelected; i > 0; i--)
            {
                m_currentSelected = i - 1;
                break;
            }
            m_instantiatedCharSelectors[m_currentSelected].Select();
        }
        else
        {
            m_instantiatedCharSelectors[m_currentSelected].Deselect();
            m_currentSelected = m_instantiatedCharSelectors.Count - 1;
            m_instantiatedCharSelectors[m_currentSelected].Select();
        }

        Game.Instance.SwitchPlayer(m_instantiatedCharSelectors[m_currentSelected].UniqueName, true, false, true, true);
        RefreshPositionsScales();

        InventoryCamera inventoryCam = Game.player.inventoryCamera.GetComponent<InventoryCamera>();
        // The light is not reinitialized while the shop's buy mode is enabled.
        if (inventoryCam && !GuiMain.Instance.shopBuyEnabled)
        {
            inventoryCam.InitializeLight();
        }
    }

    private void SwitchToRightPlayer()
    {
        if (TutorialMessage.visible)
        {
            return;
        }

        if (RBFlasher)
        {
            RBFlasher.Flash();
        }
        float[] vibrationValues = GuiAudio.GetVibrationValues();
        VInput.Vibrate(0.0f, vibrationValues[0], vibrationValues[1]);

        // Steps forward one portrait; the last index wraps to 0. Example with four portraits:
        // index 1 becomes 2, and index 3 becomes 0.
        if (m_currentSelected != m_instantiatedCharSelectors.Count - 1)
        {
            m_instantiatedCharSelectors[m_currentSelected].Deselect();
            for (int i = m_currentSelected; i < m_instantiatedCharSelectors.Count; i++)
            {
                m_currentSelected = i + 1;
                break;
            }
            m_instantiatedCharSelectors[m_currentSelected].Select();
        }
        else
        {
            m_instantiatedCharSelectors[m_currentSelected].Deselect();
            m_currentSelected = 0;
            m_instantiatedCharSelectors[m_currentSelected].Select();
        }

        Game.Instance.SwitchPlayer(m_instantiatedCharSelectors[m_currentSelected].UniqueName, true, false, true, true);
        RefreshPositionsScales();

        InventoryCamera inventoryCam = Game.player.inventoryCamera.GetComponent<InventoryCamera>();
        if (inventoryCam && !GuiMain.Instance.shopBuyEnabled)
        {
            inventoryCam.InitializeLight();
        }
    }

    /// <summary>
    /// Unpauses every non-null NPC flagged animateWhenPaused and leaves the others as they are.
    /// </summary>
    private void RefreshAnimateWhenPaused()
    {
        for (int i = 0; i < Game.Instance.npc.Count; i++)
        {
            AIController aiController = Game.Instance.npc[i];

            if (aiController != null && aiController.animateWhenPaused)
            {
                aiController.SetPaused(false);
            }
        }
    }
    #endregion private methods
    #region getters & setters

    /// <summary>
    /// Becomes false as soon as any slot is null or empty. An empty party array counts as full.
    /// </summary>
    protected bool PartyIsFull
    {
        get
        {
            bool isFull = true;

            for (int i = 0; i < Game.usableActors.Length; i++)
            {
                if (Game.usableActors[i] == null || string.IsNullOrEmpty(Game.usableActors[i]))
                {
                    isFull = false;
                }
            }

            return isFull;
        }
    }

    #endregion getters & setters
}
