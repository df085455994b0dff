/*
 * Provides an in-game text console for debug and cheat commands. Opening it through the isVisible
 * setter pauses the game, saves time scale, UI selection and input binding mode, and gives the
 * text field focus; hiding puts them back. Each active frame, Update polls Enter, Escape, the
 * arrow keys for history, Tab for accepting completions and user key bindings, while every text
 * change autocompletes from the Suggestions list. A submitted line goes to SubmitCommand, which
 * hides the console, splits the line at commas and semicolons, and passes each name with its
 * space-separated arguments to ExecuteCommand, a large switch acting on the game's static
 * singletons. Many cases feed new lines back through SubmitCommand, so commands like quickdev or
 * exec expand into others, and Start runs the AutoExec script the same way.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using InControl;

/*
 * Console that is used for debugging, and for "cheats".
 */
public partial class GuiConsole : MonoBehaviour
{
    // Constants
    private const Suggestion.SType TText = Suggestion.SType.Text;
    private const Suggestion.SType TBool = Suggestion.SType.Bool;

    // Static fields related to developer console
    [HideInInspector] public static bool developerMode = false;

    // Variables filled from GUI
    public GameObject graphics;
    /// <summary>
    /// Must carry a UI InputField: the isVisible setter fetches it with GetComponent on every
    /// change, and Start caches the same component as m_inputField for the per-frame handlers and
    /// autocompletion.
    /// </summary>
    public GameObject commandText;

    // Private instance fields
    private bool m_visible;
    /// <summary>
    /// Pause flag captured on the false-to-true edge of isVisible and written back on every hide.
    /// Before the first opening it keeps this default, so a hide with no prior open, such as the
    /// one SubmitCommand does from Start, unpauses the game.
    /// </summary>
    private bool _gameWasPaused = false;
    /// <summary>
    /// Time scale captured together with the pause flag; every hide writes it back to
    /// Game.timeScale. The default of 1.0 means a hide before the first opening sets normal speed.
    /// </summary>
    private float _originalTimeScale = 1.0f;
    /// <summary>
    /// UI element that was selected before the console took focus; the hide path reselects it, and
    /// it may be null when nothing was selected.
    /// </summary>
    private GameObject _prevSelectedGameObject = null;

    // history
    private static List<string> m_history = new List<string>();
    /// <summary>
    /// Index of the history entry the Up key shows next. m_history is static and so shared by every
    /// console instance, while this index belongs to the instance; opening the console and each
    /// Enter reset it to the last entry, clamped to 0 for an empty history.
    /// </summary>
    private int m_historyCmdIdx = 0;

    // autocomplete
    private UnityEngine.UI.InputField m_inputField;
    /// <summary>
    /// Prefix up to the caret seen by the previous OnValueChange call. Completion only fills in
    /// text when the new prefix is longer than this one, so deleting characters never triggers a
    /// fresh completion.
    /// </summary>
    private string m_prevPart = string.Empty;

    // Tutorials
    private BindingSourceType m_prevBindingsource = BindingSourceType.None;

    // Visual helpers
    [HideInInspector] public static bool visibleHpInfo = false;

    // Variables
    [HideInInspector] public static bool supamida = false;
    /// <summary>
    /// speedm, speeda and megaDamage are flipped by the commands speedm, speeda and damage, so
    /// repeating a command, or a chain such as supamida that contains it, switches the flag back
    /// off.
    /// </summary>
    [HideInInspector] public static bool speedm = false;
    [HideInInspector] public static bool speeda = false;
    [HideInInspector] public static bool megaDamage = false;
    /// <summary>
    /// Set rather than toggled: disable_cooldowns sets it and enable_cooldowns clears it, so chains
    /// like uber and quickdev can run it any number of times and it stays on.
    /// </summary>
    [HideInInspector] public static bool disableCooldown = false;
    /// <summary>
    /// Flipped by debug_enemies; switching it off also clears the minimap's debug actor when a
    /// minimap controller exists.
    /// </summary>
    [HideInInspector] public static bool debugEnemies = false;
    /// <summary>
    /// Starts enabled; the gore command flips it and logs the new state.
    /// </summary>
    [HideInInspector] public static bool GoreEnabled = true;

    // Quick debug v0.9.35
    [HideInInspector] public static int switchGamepadScheme = 0;

    // Bindings
    private Dictionary<string, string> _bindings = new Dictionary<string, string>();

    private int m_armorIndex = 0;
    private int m_helmIndex = 0;




    //--- Public Instance Properties ---//

    /*
     * Instance of Console.
     */
    public static GuiConsole Instance
    {
        // Looked up through GuiMain on every access rather than cached, so GetComponent runs each
        // time. The result is null whenever GuiMain.Instance is missing or destroyed, because
        // Unity's object test treats a destroyed object as false.
        get
        {
            if (GuiMain.Instance)
                return GuiMain.Instance.console.GetComponent<GuiConsole>();

            return null;
        }
    }

    /*
     * Visibility state of Console.
     */
    public static bool visible
    {
        // Static shortcut that reports false when no console instance can be found, so callers
        // need no null check of their own.
        get { return Instance != null && Instance.isVisible; }
    }

    /*
     * Visibility state of Console.
     */
    public bool isVisible
    {
        get { return m_visible; }

        // Order matters here: state is captured before the flag changes, the GameObject is
        // switched with the flag, the input text is cleared, pause and time scale are set, and
        // only then are focus and input mode moved. The hide branch runs on every false
        // assignment, even when the console is already hidden, so each SubmitCommand call restores
        // pause and time scale from the values saved at the last opening.
        set
        {
            // Capture only on the rising edge; setting true while already visible would otherwise
            // overwrite the saved pause flag and time scale with the console's own paused state.
            if (m_visible == false && value == true)
            {
                // Just show the console
                _gameWasPaused = Game.Instance.paused;
                _originalTimeScale = Game.timeScale;
                _prevSelectedGameObject = EventSystem.current.currentSelectedGameObject;
            }

            // The whole GameObject follows visibility, so Update, and with it key polling,
            // bindings and lastTimeActive, runs only while the console is shown.
            m_visible = value;
            gameObject.SetActive(m_visible);

            // Always reset text; after closing console and again opening again; text is converted to lowercase (?)
            commandText.GetComponent<UnityEngine.UI.InputField>().text = string.Empty;

            // Showing always pauses; hiding restores the flag from before the opening instead of
            // plainly unpausing, so a console opened from an already paused game leaves the game
            // paused.
            if (value)
            {
                Game.Instance.SetPaused(true);
            }
            else
            {
                // Time scale is put back after the pause call. A time_scale command runs after
                // SubmitCommand has already hidden the console, so the value it sets stays in
                // place unless a later piece of the same line hides the console again through
                // another SubmitCommand.
                Game.Instance.SetPaused(_gameWasPaused);
                Game.timeScale = _originalTimeScale;
            }

            // show
            if (m_visible)
            {
                // Gives the input field UI selection and activates it, so keystrokes go to the
                // console from the first frame it is shown.
                EventSystem.current.SetSelectedGameObject(commandText.GetComponent<UnityEngine.UI.InputField>().gameObject, null);
                commandText.GetComponent<InputField>().ActivateInputField();

                // save previous mode
                VInput.ResetInput();
                // Input state is reset first, then the current binding source is remembered so the
                // hide branch can restore it after console typing has possibly changed it.
                m_prevBindingsource = VInput.bindingSource;
                // Up then starts from the newest entry; Max keeps the index at 0 when the history
                // is empty, where Count - 1 would be -1.
                m_historyCmdIdx = Mathf.Max(m_history.Count - 1, 0);
            }
            // hide
            else
            {
                // restore previous mode
                if (m_prevBindingsource != BindingSourceType.None)
                { 
                    // None means nothing was saved, so the current binding source is kept as it
                    // is.
                    VInput.bindingSource = m_prevBindingsource;
                }

                // Hands UI selection back to whatever was selected before opening, possibly
                // nothing.
                EventSystem.current.SetSelectedGameObject(_prevSelectedGameObject, null);
                commandText.GetComponent<InputField>().DeactivateInputField();
                // Runs on every hide, including the hides done by each SubmitCommand call while
                // the console is already closed.
                ErrorGuard.DeactiveCheckGamepadConnectError();
            }
        }
    }

    /// <summary>
    /// Set in Update to Time.realtimeSinceStartup, which ignores time scale and pause; since Update
    /// only runs while the console is shown, it records the real time of the last frame the console
    /// was open.
    /// </summary>
    public float lastTimeActive
    {
        get;
        set;
    }




    //--- Private Static Methods ---//

    /*
     * Create suggestion.
     */ 
    private static Suggestion ns(string keyword,
                                    int argsCount = -1)
    {
        // Short factories that keep the Suggestions initializer compact; each forwards to the
        // Suggestion constructor with the same parameters. This form gives a fixed argument count,
        // -1 meaning unknown, with no hint and no argument types.
        return new Suggestion(keyword, argsCount);
    }

    /// <summary>
    /// Argument types given; the count becomes their number, or -1 when no types are passed.
    /// </summary>
    private static Suggestion ns(string keyword,
                                    params Suggestion.SType[] args)
    {
        return new Suggestion(keyword, args);
    }

    /// <summary>
    /// Hint text with a fixed argument count, as used for get_volume with -1.
    /// </summary>
    private static Suggestion ns(string keyword,
                                    string hint,
                                    int argsCount = -1)
    {
        return new Suggestion(keyword, hint, argsCount);
    }

    /// <summary>
    /// Hint text plus argument types, as used for demo with one Text argument or set_volume.
    /// </summary>
    private static Suggestion ns(string keyword,
                                    string hint,
                                    params Suggestion.SType[] args)
    {
        return new Suggestion(keyword, hint, args);
    }



    //--- Methods ---//

    /*
     * Called before the first frame update.
     */
    private void Start()
    {
        // Start runs once, on the first frame the component is active; it reapplies the current
        // visibility to the GameObject before wiring up input.
        gameObject.SetActive(m_visible);

        m_inputField = commandText.GetComponent<UnityEngine.UI.InputField>();
        // Autocompletion hooks into every text change of the field, including changes the handler
        // itself makes.
        m_inputField.onValueChanged.AddListener(OnValueChange);

        // Runs the AutoExec script through the normal command path: exec tries a file named
        // AutoExec, then AutoExec.txt, and does nothing when neither exists. SubmitCommand hides
        // the console first, which writes the saved pause flag and time scale back before any
        // script line runs.
        SubmitCommand( "exec AutoExec" );
    }

    /*
     * Called on every frame update.
     */
    private void Update()
    {
        // Handlers run in this order each active frame, so Enter is handled before Escape. A
        // submit hides the console and deactivates the GameObject, but the remaining handlers of
        // this frame still run to the end.
        HandleSubmit();
        HandleEscape();
        HandleUndoRedo();
        HandleSuggestionEvents();
        HandleBindings();

        lastTimeActive = Time.realtimeSinceStartup;
    }

    /*
     * Run [the content of the] script.
     */
    public void RunScript(string[] args,
                          bool callRPC = true)
    {
        // Check script exists
        string typeStr = args[0];
        // Type.GetType with a plain name only searches the calling assembly and the core library,
        // and returns null instead of throwing when nothing matches. Example: 'run MyTool Go a b'
        // resolves MyTool, finds its public Go method and calls it with the strings a and b.
        Type type = Type.GetType(typeStr);

        // An unresolved type name ends the command silently, with no message.
        if (type == null)
        {
        }
        // Non MonoBehaviour script
        else if (type.IsSubclassOf(typeof(MonoBehaviour)) == false)
        {
            // Non MonoBehaviour script with function call
            if (args.Length >= 2)
            {
                string funcName = args[1];
                // GetMethod(string) finds public methods only, returns null when the name is
                // absent so nothing runs, and throws AmbiguousMatchException when the name is
                // overloaded.
                MethodInfo method = type.GetMethod(funcName);

                // A fresh instance is created on each run, so nothing carries over between runs;
                // Activator.CreateInstance needs a public parameterless constructor.
                if (method != null)
                {
                    // Create instance of obj
                    object o = Activator.CreateInstance(type);

                    // Prepare script parameters
                    string[] invokeArgs = null;

                    if (args.Length > 2)
                    {
                        // Every word after the method name becomes a string argument. With none,
                        // invokeArgs stays null, which Invoke accepts only for a parameterless
                        // method; otherwise the parameter count must match or Invoke throws.
                        invokeArgs = new string[args.Length - 2];
                        for (int i = 2; i < args.Length; ++i)
                            invokeArgs[i - 2] = args[i];
                    }

                    // Invoke function and pass arguments
                    method.Invoke(o, invokeArgs);
                }
            }
            // Non MonoBehaviour script with default Start call
            else
            {
                // Without a method name, a public Start method is called with no arguments if the
                // type has one; otherwise nothing happens.
                MethodInfo method = type.GetMethod("Start");

                if (method != null)
                {
                    // Create instance of obj
                    object o = Activator.CreateInstance(type);

                    // Invoke function and pass arguments
                    method.Invoke(o, null);
                }
            }
        }
        // MonoBehaviour script
        else
        {
            // Find or create object
            const string scriptCategoryName = "debug_run_scripts";
            // MonoBehaviour scripts are hosted on child objects of one shared root named
            // debug_run_scripts, created on first use and reused by later runs.
            GameObject category = GameObject.Find(scriptCategoryName);

            if (category == null)
                category = new GameObject("debug_run_scripts");

            // Remove old instance of script if already exists
            string gname = "debug_run_" + typeStr;
            // A previous host for the same type is found by its name and destroyed. Destroy takes
            // effect at the end of the frame, so the old and new hosts briefly coexist under the
            // same name.
            Transform old = category.transform.Find(gname);

            if (old != null)
                Destroy(old.gameObject);

            // Create instance of game object
            GameObject o = new GameObject();
            o.name = gname;
            o.transform.parent = category.transform;

            // Add behaviour
            Component behaviour = o.AddComponent(type);

            // MonoBehaviour script with function call
            if (args.Length >= 2)
            {
                // Find function call
                string funcName = args[1];
                // AddComponent has already run Awake and OnEnable; a named method is invoked right
                // away on the new component, before Unity calls its Start ahead of its first
                // Update.
                MethodInfo method = type.GetMethod(funcName);

                if (method != null)
                {
                    // Prepare script parameters
                    string[] invokeArgs = null;

                    if (args.Length > 2)
                    {
                        invokeArgs = new string[args.Length - 2];
                        for (int i = 2; i < args.Length; ++i)
                            invokeArgs[i - 2] = args[i];
                    }

                    // Invoke function and pass arguments
                    method.Invoke(behaviour, invokeArgs);
                }
            }
            // MonoBehaviour script with default Start call
            else
            {
                // Nothing to do, script was already started when created instance of game object
            }
        }
    }

    /*
     * Turn on god mode to player.
     */
    public void SwitchPlayerGodMode(PlayerController player,
                                    bool callRPC = true)
    {
        // Toggles by reading minimumLife: above 1.0 counts as on and is switched off by zeroing
        // it; otherwise life is refilled and minimumLifePercent is set to 1.0.
        if (player.minimumLife > 1.0f)
        {
            LogSideMessage("God mode OFF");
            player.minimumLife = 0.0f;
        }
        else
        {
            LogSideMessage("God mode ON");
            player.life = Game.player.maximumLife;
            player.minimumLifePercent = 1.0f;
        }
    }

    /// <summary>
    /// Enter on a non-empty line stores the raw line, commas and all, in history before running it,
    /// so recalling it later replays every piece. An empty line is neither stored nor run, and the
    /// console stays open.
    /// </summary>
    private void HandleSubmit()
    {
        // Check if submit is done (enter)
        if (KeyDown(KeyCode.Return) || KeyDown(KeyCode.KeypadEnter))
        {
            // Check for empty input
            string command = m_inputField.text;

            if (command.Length > 0)
            {
                // Save command into history
                m_history.Add(command);
                
                // Execute command
                SubmitCommand(true, command);
            }

            // Reset command history index
            m_historyCmdIdx = Mathf.Max(m_history.Count - 1, 0);
        }
    }

    /// <summary>
    /// Escape closes through the isVisible setter, so pause, time scale, selection and binding
    /// source are restored exactly as on any other hide.
    /// </summary>
    private void HandleEscape()
    {
        // Check if escape button is pressed
        if (KeyDown(KeyCode.Escape))
        {
            isVisible = false;
        }
    }

    /// <summary>
    /// Up shows the entry at the index and then steps back; Down steps forward first and clears the
    /// field past the end. Example with history a, b, c and index 2: Up shows c, Up shows b, Up
    /// shows a and stays at 0, Down shows b, Down shows c, a further Down clears the text and keeps
    /// the index at 2.
    /// </summary>
    private void HandleUndoRedo()
    {
        // Undo
        if (KeyDown(KeyCode.UpArrow))
        {
            if (m_history.Count > 0)
            {
                // The field is switched off while its text and caret are replaced, then switched
                // on again, and ActivateInputField gives it typing focus back; the caret lands at
                // the end of the recalled line.
                m_inputField.gameObject.SetActive(false);
                m_inputField.text = m_history[m_historyCmdIdx];
                m_inputField.caretPosition = m_inputField.text.Length;
                m_inputField.gameObject.SetActive(true);
                m_inputField.ActivateInputField();
                m_historyCmdIdx--;

                if (m_historyCmdIdx < 0)
                {
                    m_historyCmdIdx = 0;
                }
            }
        }
        // Redone
        else if (KeyDown(KeyCode.DownArrow))
        {
            m_historyCmdIdx++;
            string cmd = string.Empty;

            if (m_historyCmdIdx > m_history.Count-1)
            {
                m_historyCmdIdx = m_history.Count-1;
            }
            else
            {
                cmd = m_history[m_historyCmdIdx];
            }

            m_inputField.gameObject.SetActive(false);
            m_inputField.text = cmd;
            m_inputField.caretPosition = m_inputField.text.Length;
            m_inputField.gameObject.SetActive(true);
            m_inputField.ActivateInputField();
        }
    }

    /// <summary>
    /// Legacy Input polling: true only in the frame the key went down, so holding a key fires once.
    /// </summary>
    private bool KeyDown(KeyCode key)
    {
        return Input.GetKeyDown(key);
    }

    /*
     * Executes command.
     * 
     * Executed when input is send through RPC as well.
     * 
     * @usedBy:   SubmitCommand()
     *            EspController.ExecuteServerFlag()
     */
    void ExecuteCommand(string command,
                        string[] args)
    {
        // Dispatches one command name with its argument array. Most cases read arguments by index
        // without a length check, so a missing argument throws IndexOutOfRangeException and a
        // malformed number from int.Parse, uint.Parse or float.Parse throws FormatException;
        // nothing here catches it, so the rest of the submitted line is skipped. Several cases
        // call SubmitCommand again, which hides the console once more and re-enters this method.
        switch (command)
        {
            /* Ladder */
            case "cruelty":
                // The four ladder commands each make a single karma increase call and take no
                // arguments.
                Script.karma.increaseCruelty();
                break;

            case "greed":
                Script.karma.increaseGreed();
                break;

            case "mercy":
                Script.karma.increaseMercy();
                break;

            case "charity":
                Script.karma.increaseCharity();
                break;

            /* Developer console */
            case "stash":
                ScriptShadows.open_stash();
                break;

            case "csv":
                // The CSV path is relative, so it resolves against the process working directory.
                UtilsGui.ParseCSVSkillDescription("./Assets/StreamingAssets/SkillDescription.csv");
                break;

            case "com":
                GuiMain.Instance.SetComparisonWindowEnable(true);
                break;

            case "notificators":
                GameplayOptions.Instance.ChangeNotificatorIcons();
                // The option is toggled first, then its new state is read back for the side
                // message.
                LogSideMessage("Notificators " + (GameplayOptions.Instance.notificatorIconsEnabled ? "ON" : "OFF"));
                break;

            case "detailed_item_notificator":
                GameplayOptions.Instance.ChangeDetailedItemNotificator();
                LogSideMessage("Detailed item notificator " + (GameplayOptions.Instance.detailedItemNotificatorEnabled ? "ON" : "OFF"));
                break;
            
            case "mceno":
                // Go to map
                Script.showCenotaphMap();
                break;

            case "mworld":
                // Go to map
                Script.showWorldMap();
                break;

            // Trophies
            case "trophy":

                // Arguments by position: event type, operation, value, each parsed as int. Enum
                // casts accept any integer, even one with no named member. Example: 'trophy 4 1
                // 10' sends event 4 with operation 1 and a one-element array holding 10.
                NetworkManager.EventValueOp op = (NetworkManager.EventValueOp) int.Parse(args[1]);

                ShadowNetwork.SendEvent((ShadowNetwork.EventType) int.Parse(args[0]),
                                        op,
                                        new object[]
                                        {
                                            int.Parse(args[2])
                                        });
                break;

            case "moontotems":
                
                // Set all 4 moontotems to inventory of Urshak

                Script.actor.addPlayerItem( "special_moontotem01",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem( "special_moontotem02",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem( "special_moontotem03",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem( "special_moontotem04",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);
                
                // This is to skip quest todo that people should go to Hexapod caverns and take all 4 items

                Script.quest.setQuestHelperState("ch3_moontotem_takecounter",
                                                 5);
                Script.quest.setQuestState("side_moon_3_104",
                                           2);
                break;

            case "sigils":
                {
                    // Set all sigils to inventory of Urshak
                    
                    Script.actor.addPlayerItem("special_sigilcold",
                                                IItem.DropRarity.COMMON,
                                                true,
                                                string.Empty,
                                                string.Empty, null, false);

                    Script.actor.addPlayerItem("special_sigilfire",
                                                IItem.DropRarity.COMMON,
                                                true,
                                                string.Empty,
                                                string.Empty, null, false);

                    Script.actor.addPlayerItem("special_sigilair",
                                                IItem.DropRarity.COMMON,
                                                true,
                                                string.Empty,
                                                string.Empty, null, false);

                    Script.actor.addPlayerItem("special_sigilpoison",
                                                IItem.DropRarity.COMMON,
                                                true,
                                                string.Empty,
                                                string.Empty, null, false);
                }
                break;

            // Evia - Day stones
            case "stones":

                // Day stones
                Script.actor.addPlayerItem("special_sun01",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("special_sun02",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("special_sun03",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("special_sun04",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);


                break;

            case "set_quest_state":
                {
                    // Arguments: quest id, then an integer state; the helper-state command below
                    // takes the same two arguments.
                    Script.quest.setQuestState(args[0], int.Parse(args[1]));
                    break;
                }

            case "set_quest_helper_state":
                {
                    Script.quest.setQuestHelperState(args[0], int.Parse(args[1]));
                    break;
                }

            case "set_volume":
                // The value is parsed before the channel is checked, so it must be numeric even
                // for an unknown channel; only global is handled, and it sets the listener-wide
                // AudioListener.volume.
                float newVolume = float.Parse(args[1]);
                switch (args[0])
                {
                    case "global":
                        AudioListener.volume = newVolume;
                        break;

                    default:
                        break;
                }
                break;

            case "get_volume":
                switch (args[0])
                {
                    case "global":
                        LogSideMessage(string.Format("Volume for '{0}' = {1}",
                                                     args[0],
                                                     AudioListener.volume));
                        break;

                    default:
                        break;
                }
                break;

            case "quest_info":
                
                // args[0] is the quest id; GetQuest returning null ends the command with no
                // message.
                Quest q = QuestManager.Instance.GetQuest( args[0] );

                if (q != null)
                {
                    string invoker;
                    string invokerParent;
                    string questName;
                    string map;
                    Vector3 pos;
                    // The out values arrive in the order invoker, invokerParent, map, questName,
                    // pos; the message prints questName under the label player and the position
                    // truncated to whole numbers.
                    q.GetDebugInfo(out invoker, out invokerParent, out map, out questName, out pos);
                    LogSideMessage("'" + args[0] + "',  completed= " + q.Completed + ",  active= " + q.Active + ",  failed= " + q.Failed+ ",  invoker= " + invoker + ":" + invokerParent + ",  map= " + map + ",  player= " + questName + ",  pos= " + (int)pos.x + ":" + (int)pos.y + ":" + (int)pos.z);

                    // Port to NPC [only if in same scene]
                    if (args.Length >= 2)
                    {
                        if (args[1] == "port")
                        {
                            if (Game.player != null)
                            {
                                // The teleport only happens when the quest's recorded map is the
                                // active scene, since pos is a position within that map.
                                if (SceneManager.GetActiveScene().name == map)
                                {
                                    Game.player.TeleportTo(pos);
                                }
                                else
                                {
                                    LogSideMessage("Cannot port - wrong map.");
                                }
                            }
                        }
                    }
                }
                break;

            case "quests":
            
                // Sets a fixed list of quests in this order, passing each state value through
                // unchanged; some use setQuestFailed or setQuestFinished instead of setQuestState.
                Script.quest.setQuestState("queen_side1_1023", 6);      // Last quest, now there is nothing to do
                Script.quest.setQuestState("main1_6", 2);
                Script.quest.setQuestState("main1_5C", 2);
                Script.quest.setQuestState("heirloom_side1_103", 2); 
                Script.quest.setQuestState("main1_4B", 2);  
                Script.quest.setQuestState("quest_ghostbrother", 2); 
                Script.quest.setQuestState("tariff_side1_108", 2); 
                Script.quest.setQuestState("ishkai_side1_109", 2); 
                Script.quest.setQuestState("main0_1", 2); 
                Script.quest.setQuestState("main1_4A", 2);  
                Script.quest.setQuestState("main1_5A", 2);  
                Script.quest.setQuestFailed("main1_7", 2); 
                Script.quest.setQuestFinished("main1_8", 3); 
                Script.quest.setQuestState("main2_1", 8); 
                Script.quest.setQuestState("main2_4", 2); 
                Script.quest.setQuestState("main2_7", 2); 
                Script.quest.setQuestState("main2_9", 2); 
                Script.quest.setQuestState("main3_6", 2); 
                Script.quest.setQuestState("main3_10A", 2); 
                Script.quest.setQuestState("main3_13_1", 2); 
                Script.quest.setQuestFailed("main4_3B", 2); 
                Script.quest.setQuestFinished("main4_7", 2);    // Last quest, now there is nothing to do
                Script.quest.setQuestFinished("main4_11", 2);    // Last quest, now there is nothing to do
                Script.quest.setQuestFailed("main4_13", 2); 
                Script.quest.setQuestState("main3_15", 2); 
                
                break;

            case "get_quest":

                // A bare get_quest prints usage instead of throwing on args[0].
                if (args.Length < 1)
                {
                    LogSideMessage("Provide quest name as 1st parameter, e.g. get_quest main1_4A");
                    break;
                }

                int qstate = -1;
                // -1 from the quest lookup is treated as not found, and the same name is then
                // tried as a helper state; -1 from both prints the not-found message.
                qstate = Script.quest.getQuestState(args[0]);

                // Try quest helper state
                if (qstate == -1)
                {
                    qstate = Script.quest.getQuestHelperState(args[0]);
                }

                if (qstate == -1)
                {
                    LogSideMessage(string.Format("guest {0} does not exist in questmanager!", args[0]));
                }
                else
                {
                    LogSideMessage(string.Format("guest {0} = {1}", args[0], qstate));
                }

                break;

            case "get_candies":
            
                LogSideMessage(string.Format("CANDIES={0}", GameStats.candy));
                break;

            case "get_thrown_candies":

                LogSideMessage("THROWN CANDIES=" + Script.quest.getQuestHelperState("candies_thrown"));
             
                break;

            case "tutorials":
                // Marks every entry of availableTutorials true in place; the array length is left
                // as it is.
                for (int i = 0; i < GameStats.availableTutorials.Length; ++i)
                    GameStats.availableTutorials[i] = true;
                break;

            case "books":

                booksCommand();

                break;

            case "keys":
                // Grants ten fixed items through the same addPlayerItem call used by moontotems,
                // sigils, stones and item, with COMMON rarity; only the item id differs.
                Script.actor.addPlayerItem( "special_prologuekey",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("special_slaverkey",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("special_cellarkey",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("special_oldrustykey",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("special_ironkey",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("special_skullkey",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("key05",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("key02",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("key07",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);

                Script.actor.addPlayerItem("special_smitherkey",
                                            IItem.DropRarity.COMMON,
                                            true,
                                            string.Empty,
                                            string.Empty, null, false);
                break;

            case "char":
                // Only indexes 0 to 3 switch the player; any other number is ignored without a
                // message, and a non-number throws.
                int index = int.Parse(args[0]);

                if (index >= 0 && index <= 3)
                {
                    Game.Instance.SwitchPlayer(index);
                }
                break;

            case "demo":
                // Valid parameters are 0, 1, 2
                // Warning: Some settings can be reverted just by selecting "Resume" button in pause screen :/
                if (args.Length < 1)
                {
                    LogSideMessage("USAGE: demo 0 = default, demo 1 = publisher, demo 2 = gamescon");
                }
                else
                {
                    // 0, 1 and 2 each select a mode and log it; any other number prints usage, and
                    // a non-number throws.
                    int demoMode = int.Parse(args[0]);

                    if (demoMode >= 0 && demoMode <= 2)
                    {
                        switch (demoMode)
                        {
                            case 0:
                                Game.demo_mode = Game.GAME_MODE.DEFAULT;
                                LogSideMessage("DEMO mode switched to GAME_MODE.DEFAULT");
                                break;

                            case 1:
                                Game.demo_mode = Game.GAME_MODE.DEMO_PUBLISHER;
                                LogSideMessage("DEMO mode switched to GAME_MODE.DEMO_PUBLISHER");
                                break;
                            
                            case 2:
                                Game.demo_mode = Game.GAME_MODE.DEMO_GAMESCON;
                                LogSideMessage("DEMO mode switched to GAME_MODE.DEMO_GAMESCON");
                                break;
                        }
                    }
                    else
                    {
                        LogSideMessage("USAGE: demo 0 = default, demo 1 = publisher, demo 2 = gamescon");
                    }
                }
                break;

            case "switchcontrol":   // Currently not supported
            
                break;

            case "items":
                itemsCommand();
                break;

            case "lina":
                // Refills mana, life and stamina of the current player only; stamina is set to
                // baseStamina.
                Game.player.mana = Game.player.maximumMana;
                Game.player.life = Game.player.maximumLife;
                Game.player.stamina = Game.player.baseStamina;
                break;

            case "mana":
                Game.player.mana = Game.player.maximumMana;
                break;

            case "revive_all":
                // Only dead actors are touched: their life is set to maximumLife, and the death
                // icons are refreshed afterwards so the party view matches.
                for (int i = 0; i < Game.playableActors.Length; ++i)
                {
                    if (Game.playableActors[i].isDead)
                    {
                        Game.playableActors[i].life = Game.playableActors[i].maximumLife;
                    }
                }

                // Update icons - red pentagrams
                GuiCharactersManager.Instance.RefreshDeathIcons();
                break;

            case "speedm":
                speedm = !speedm;
                break;

            case "speeda":
                speeda = !speeda;
                break;

            case "gold":
                // uint.Parse rejects negative numbers with OverflowException, so gold and candy
                // can only be added; soul parses an int and so accepts negatives.
                GameStats.AddGold(uint.Parse(args[0]));
                break;

            case "candy":
                GameStats.AddCandy(uint.Parse(args[0]));
                break;

            case "candyAmount":
                Debug.Log("CANDY AMOUNT: " + GameStats.candy);
                break;

            case "soul":
                GameStats.AddOnlySouls(int.Parse(args[0]));
                break;

            case "maxsouls":
                // The soul maximum is cast to int and added as souls, so the result depends on the
                // current soul count.
                GameStats.AddOnlySouls((int) GameStats.maxSouls);
                break;

            case "add_ishkai":
                // Each add_ command enables one fixed actor at the next free party position;
                // add_carrissa passes carissa_meta.
                Game.Instance.EnablePlayerOnNextFreePosition("ishkai_meta");
                break;

            case "add_evia":
                Game.Instance.EnablePlayerOnNextFreePosition("evia_meta");
                break;

            case "add_ironclad":
                Game.Instance.EnablePlayerOnNextFreePosition("ironclad_meta");
                break;

            case "add_zaar":
                Game.Instance.EnablePlayerOnNextFreePosition("zaar_meta");
                break;

            case "add_kalig":
                Game.Instance.EnablePlayerOnNextFreePosition("kalig_meta");
                break;

            case "add_carrissa":
                Game.Instance.EnablePlayerOnNextFreePosition("carissa_meta");
                break;

            case "change":
                int actorId = 0;
                int playerPos = 2;

                if (args.Length < 2 || playerPos > 4)
                {
                    LogSideMessage("Unknown command usage: " + command.Color(Color.yellow));
                    string a1 = "1. parameter = position ID, 2. parameter = actor ID";
                    string a2 = "use command: changelist to show available actors";
                    LogSideMessage("USAGE: " + a1.Color(Color.yellow));
                    LogSideMessage("USAGE: " + a2.Color(Color.yellow));
                    break;
                }

                // Success - both arguments are int
                if (int.TryParse(args[0], out playerPos) && int.TryParse(args[1], out actorId))
                {
                    // Position (2..4)
                    if (playerPos < 2 && playerPos > Game.usableActors.Length)
                        break;
                                      
                    // Position is one-based on the command line and passed as a zero-based index.
                    // Example: 'change 2 3' enables evia_meta, found through IdToActor, at index
                    // 1, then learn_player is called with the same actor name.
                    Game.Instance.EnablePlayerAtPosition(IdToActor(actorId), playerPos - 1);

                    // Learn gifts
                    ScriptShadows.learn_player(IdToActor(actorId));
                }
                // Invalid parameters
                else
                {
                    LogSideMessage("Unknown command usage: " + command.Color(Color.yellow));
                    string a1 = "1. parameter = position ID, 2. parameter = actor ID";
                    string a2 = "use command: changelist to show available actors";
                    LogSideMessage("USAGE: " + a1.Color(Color.yellow));
                    LogSideMessage("USAGE: " + a2.Color(Color.yellow));
                }
                break;

            case "changelist":
                // Lists playableActors numbered from 0 in array order, joined with spaces; nothing
                // is logged when the array is empty.
                StringBuilder sb = new StringBuilder();

                int i2 = -1;

                foreach (PlayerController p in Game.playableActors)
                {
                    sb.Append(++i2 + " = " + p.uniqueName + " ");
                }

                if (sb.Length > 0)
                {
                    LogSideMessage("Characters: " + sb.ToString());
                }
                break;

            case "uber":
                   // Chains four commands through SubmitCommand; god and fps toggle, so a second
                   // uber switches them back off, while disable_cooldowns only ever sets. The
                   // optional argument ninja also toggles critical chance.
                   SubmitCommand(true, "level 30");
                   SubmitCommand(true, "god");
                   SubmitCommand(true, "fps");
                    SubmitCommand( true, "disable_cooldowns" );

                if (args.Length > 0 && args[0] == "ninja")
                {
                    Game.player._debugCriticalChance = !Game.player._debugCriticalChance;
                    LogSideMessage("Ninja mode " + (Game.player._debugCriticalChance ? "ON" : "OFF"));
                }
                break;

            case "skill_point":
            {
                // Adds the parsed number to skillPoints, so a negative number subtracts points.
                int points = int.Parse(args[0]);
                Game.player.skillPoints += points;
                break;
            }

            case "level":
            {
                int level = int.Parse(args[0]);

                // Only raises the level: a target of 1 or below, or one not above the current
                // level, does nothing.
                if (level <= 1 || level <= Game.player.level)
                    break;

                // calculate missed exp to reach desired level
                ulong exp = GameStats.GetExperienceFromLevel(level - 1);
                // The missing experience is the total asked for level - 1 minus the current
                // experience, applied through the exp command. Example: 'level 30' asks
                // GetExperienceFromLevel(29) and submits 'exp' with the difference.
                exp -= GameStats.experience;

                SubmitCommand( true, "exp " + exp.ToString() );
                break;
            }

            case "difficulty":
                // 1 to 4 select Easy, Normal, Hard and Insane; any other number keeps the
                // difficulty but still runs the enemy update below.
                int difficulty = int.Parse(args[0]);
                switch (difficulty)
                {
                    case 1:
                        GameStats.difficulty = GameSettings.GameDifficulty.Easy;
                        break;

                    case 2:
                        GameStats.difficulty = GameSettings.GameDifficulty.Normal;
                        break;

                    case 3:
                        GameStats.difficulty = GameSettings.GameDifficulty.Hard;
                        break;

                    case 4:
                        GameStats.difficulty = GameSettings.GameDifficulty.Insane;
                        break;

                    default:
                        break;
                }

                // update enemies health
                for (int i = 0; i < Game.Instance.enemies.Count; ++i)
                {
                    // _FullHealRaw runs first, then life is set to maximumLife scaled by
                    // woundedFactor, for example 200 and 0.5 give 100; active and inactive enemies
                    // get the same treatment.
                    AIController enemy = Game.Instance.enemies[i];
                    enemy._FullHealRaw();
                    enemy.life = enemy.maximumLife * enemy.woundedFactor;
                }

                for (int i = 0; i < Game.Instance.enemiesUnactive.Count; ++i)
                {
                    AIController enemy = Game.Instance.enemiesUnactive[i];
                    enemy._FullHealRaw();
                    enemy.life = enemy.maximumLife * enemy.woundedFactor;
                }
                break;

            case "log_quest_state":
                QuestManager.Instance.LogQuestManager();
                break;

            case "supamida":
                { 
                    // Same chaining as uber; since god, fps, speedm, speeda and damage all toggle,
                    // a second supamida turns those off again while cooldowns stay disabled.
                    SubmitCommand(true, "god");
                    SubmitCommand(true, "fps");
                    SubmitCommand( true, "disable_cooldowns" );
                    SubmitCommand(true, "speedm");
                    SubmitCommand(true, "speeda");
                    SubmitCommand(true, "damage");
                }
                break;

            case "konzolahet":
                // Flips the visibility of Unity's on-screen development console.
                Debug.developerConsoleVisible = !Debug.developerConsoleVisible;
                break;

            case "heal":
                // Refills life and stamina but leaves mana as it is, unlike lina.
                Game.player.life = Game.player.maximumLife;
                Game.player.stamina = Game.player.baseStamina;
                break;

            case "suicide":
                Game.player.Kill(null);
                break;

            case "console":
                // Only one word reaches GameConsole, because SubmitCommand splits on spaces:
                // 'console hello world' adds hello.
                GameConsole.Instance.Add(args[0]);
                break;

            case "spawn":
                {
                    // Loads the item prefab from the Resources path in args[0] and instantiates it
                    // offset by five units on each axis from the player; for resource items
                    // args[1] sets the stack count, parsed as uint.
                    Item item = Resources.Load(args[0], typeof(Item)) as Item;

                    GameObject o = UnityEngine.Object.Instantiate(item.gameObject,
                                                                  Game.player.transform.position + new Vector3(5.0f, 5.0f, 5.0f),
                                                                  Game.player.transform.rotation) as GameObject;

                    ItemResource resource = o.GetComponent<ItemResource>();
                    if (resource != null)
                    {
                        resource.count = uint.Parse(args[1]);
                    }
                }
                break;

            case "teleport":
            case "tp":
                // Both names share one case; args[0] is the destination handed to actorTeleport.
                Script.actor.actorTeleport( Game.player, args[0] );
                break;

            case "drop":
                {
                    Item item = null;

                    // Default pickup
                    item = Resources.Load(args[0], typeof(Item)) as Item;

                    // Lookup order: the bare Resources path first, then each item folder in turn,
                    // stopping at the first hit. Example: for an id that exists only under
                    // items/slot_helm, the root and six folders are tried before it is found.
                    if ( item == null )
                        item = Resources.Load( "items/offhand/" + args[0], typeof( Item ) ) as Item;

                    if ( item == null )
                        item = Resources.Load( "items/resources/" + args[0], typeof( Item ) ) as Item;

                    if ( item == null )
                        item = Resources.Load( "items/slot_body/" + args[0], typeof( Item ) ) as Item;

                    if ( item == null )
                        item = Resources.Load( "items/slot_boots/" + args[0], typeof( Item ) ) as Item;

                    if ( item == null )
                        item = Resources.Load( "items/slot_cloak/" + args[0], typeof( Item ) ) as Item;

                    if ( item == null )
                        item = Resources.Load( "items/slot_hands/" + args[0], typeof( Item ) ) as Item;

                    if ( item == null )
                        item = Resources.Load( "items/slot_helm/" + args[0], typeof( Item ) ) as Item;

                    if ( item == null )
                        item = Resources.Load( "items/slot_mainhand/" + args[0], typeof( Item ) ) as Item;

                    if ( item == null )
                        item = Resources.Load( "items/collectibles/" + args[0], typeof( Item ) ) as Item;

                    // The new item appears 0.1 above the player with the player's rotation, is
                    // parented to the player, and ItemSnapper supplies the velocity passed to
                    // Dropped together with the player's position.
                    GameObject itemObj = UnityEngine.Object.Instantiate( item.gameObject,
                                                                         Game.player.transform.position + new Vector3( 0.0f, 0.1f, 0.0f ),
                                                                         Game.player.transform.rotation ) as GameObject;

                    itemObj.transform.parent = Game.player.transform;
                    Vector3 velocity = ItemSnapper.Instance.CalculateDropPos( Game.player.transform.position );
                    itemObj.GetComponent<Item>().Dropped( Game.player.transform.position, velocity );
                }
                break;

            case "hide":
                GuiMain.Instance.HideGuiCutscene();
                break;

            case "show":
                GuiMain.Instance.ShowGuiCutscene();
                break;

            case "run":
                {
                    RunScript(args);
                }
                break;

            case "item":
                {
                    string name = args[0];
                    // Adds any item id given as args[0] through the same call as the fixed item
                    // cheats.
                    Script.actor.addPlayerItem(name,
                                                IItem.DropRarity.COMMON,
                                                true,
                                                string.Empty,
                                                string.Empty, null, false);
                }
                break;

            case "set_fps":
                {
                    // vSync is switched off first because Application.targetFrameRate is ignored
                    // while vSyncCount is above 0.
                    QualitySettings.vSyncCount = 0;
                    Application.targetFrameRate = int.Parse(args[0]);
                }
                break;

            case "get_vsync":
                LogSideMessage("QualitySettings.vSyncCount = " + QualitySettings.vSyncCount);
                break;

            case "end_game":
                {
                    // A video player is created only when GuiResources exists and has none yet,
                    // with spawnVideoPlayer set first; then 0 or 1 triggers one of the two
                    // endings, and any other value only prepares the player.
                    if (GuiResources.Instance != null
                     && GuiResources.Instance.videoInstance == null)
                    {
                        Game.Instance.spawnVideoPlayer = true;
                        
                        GuiResources.Instance.CreateVideoPlayer();
                    }

                    switch (args[0])
                    {
                        case "0":
                            dialogue_mara_death.EndEveryoneDies();
                            break;

                        case "1":
                            dialogue_mara_death.EndNobleSacrifice();
                            break;

                        default:
                            break;
                    }
                }
                break;

            case "runes":
                {
                    foreach (Gem.GemType t in Enum.GetValues(typeof(Gem.GemType)))
                    {
                        Gem rune = RuneManager.Instance.GetRune(t);
                        if (rune != null)
                        {
                            // Integer Random.Range excludes its upper bound, so each gem type that
                            // has a rune gets 1 or 2; types without a rune are skipped.
                            GameStats.AddRune(t, UnityEngine.Random.Range(1, 3));
                        }
                    }
                }
                break;

            case "developer":
                // GetBool accepts on, 1, enable, yes or true; anything else turns developer mode
                // off.
                developerMode = GetBool(args[0]);
                break;

            case "kvacinka":
                developerMode = !developerMode;
                break;

            case "fx.enable":
                // Argument order: the effect name first, then the switch value read by GetBool.
                Script.fx.enableFX(GetBool(args[1]), args[0]);
                break;

            case "exp":
                // Experience is parsed as ulong, so negative input throws; the second argument to
                // AddExperience is always true here.
                GameStats.AddExperience(ulong.Parse(args[0]), true);
                break;

            case "likegod":
                // Unlike god, this toggles each playable actor separately, skipping null or
                // destroyed entries, and the on case uses 0.1 as minimumLifePercent; one message
                // is logged per actor.
                for (int i = 0; i < Game.playableActors.Length; ++i)
                {
                    PlayerController player = Game.playableActors[i];

                    if (!player)
                        continue;

                    if(player.minimumLife > 1.0f)
                    {
                        LogSideMessage("Likegod mode OFF");
                        player.minimumLife = 0.0f;
                    }
                    else
                    {
                        LogSideMessage("Likegod mode ON");
                        player.life = player.maximumLife;
                        player.minimumLifePercent = 0.1f;
                    }
                }
                break;

            case "god":

                // Dead players are left alone; SwitchPlayerGodMode is only called for a living
                // current player.
                if (Game.player.isDead == false)
                {
                    SwitchPlayerGodMode(Game.player, true);
                }
                
                break;

            case "fps":
                // Flips the stats overlay; every chain that includes fps flips it as well.
                GuiStatsText.statsEnabled = !GuiStatsText.statsEnabled;
                break;

            case "moveTo":
                // Two arguments are passed straight through as strings to moveTo.
                Script.actor.moveTo(args[0], args[1]);
                break;

            case "damage":
                megaDamage = !megaDamage;
                break;

            case "3":
                {
                   // Like uber without the level and cooldown steps; ninja as the argument also
                   // toggles critical chance.
                   SubmitCommand( true, "god" );
                   SubmitCommand( true, "fps" );

                    if (args.Length > 0 && args[0] == "ninja")
                    {
                        Game.player._debugCriticalChance = !Game.player._debugCriticalChance;
                        LogSideMessage("Ninja mode " + (Game.player._debugCriticalChance ? "ON" : "OFF"));
                    }
                }
                break;

            case "quickdev":
                {
                    // Runs all_skill, level 30, god, fps, disable_cooldowns and mana in this
                    // order; god and fps toggle, so each max command, which calls quickdev, flips
                    // them again.
                    SubmitCommand( true, "all_skill" );
                    SubmitCommand( true, "level 30" );
                    SubmitCommand( true, "god" );
                    SubmitCommand( true, "fps" );
                    SubmitCommand( true, "disable_cooldowns" );
                    SubmitCommand( true, "mana" );
                }
                break;

            case "4":
                {
                    // God mode
                    SubmitCommand( true, "god" );
                    SubmitCommand( true, "fps" );

                    // Allskills;
                    SubmitCommand( true, "all_skill" );

                    // Ninja mode - every hit is full critical hit
                    if ( args.Length > 0 && args[0] == "ninja" )
                    {
                        Game.player._debugCriticalChance = !Game.player._debugCriticalChance;
                        LogSideMessage("Ninja mode " + (Game.player._debugCriticalChance ? "ON" : "OFF"));
                    }
                }
                break;

            // Set all skills for characters
            case "all_skill":
            
                // For each character slot that has gifts, the matching playable actor is found by
                // slot; a slot with no actor leaves p null and its gifts are skipped.
                foreach ( GuiGift.characterSlot cs in Game.Instance.gifts.Keys )
                {
                    PlayerController p = null;

                    for ( int i = 0; i < Game.playableActors.Length; ++i )
                    {
                        if ( Utils.ActualCharacterSlot(Game.playableActors[i]) == cs )
                        {
                            p = Game.playableActors[i];
                            break;
                        }
                    }

                    // Only nodes that have at least one skill and a skill level below 1 are
                    // learned, each at the slot position derived from its tree position, so nodes
                    // at level 1 or more are left alone.
                    foreach ( GiftNode g in Game.Instance.gifts.GetValues( cs, true ) )
                    {
                        // fix: Cannot learn passive skills [in this editionof the game]
                        // Also learn slave skill once
                        if (p != null 
                         && g.skills.Count > 0
                         && g.skillLevel < 1 )
                        {
                            p.LearnGift(g, g.TreePositionToSlotPosition());
                        }
                    }
                }
                break;

            case "time_scale":

                // No argument gives 1.0. float.TryParse writes 0 into scale when parsing fails, so
                // 'time_scale abc' sets the scale to 0.
                float scale = 1.0f;

                if ( args.Length > 0 )
                    float.TryParse( args[0], out scale );

                Game.timeScale = scale;

                break;


            case "qs":
                // Saves into the quick save slot; the second argument is always true here.
                Game.SaveOnSlot( VikingSerialization.SaveSlot.QuickSave, true );
                break;

            case "disable_cooldowns":
                disableCooldown = true;
                break;

            case "enable_cooldowns":
                disableCooldown = false;
                break;

            case "invisible":
                {
                    // Switches the player's layer between player and Default: on player it goes to
                    // Default, and from any other layer it goes to player.
                    Game.player.gameObject.layer = (Game.player.gameObject.layer == LayerMask.NameToLayer("player")) ? LayerMask.NameToLayer("Default") : LayerMask.NameToLayer("player");
                }
                break;

            case "cpa":
            case "create_player_async":
                {
                    // The number becomes a zero-based slot; 0 or below does nothing, and the
                    // coroutine started through Game.DoCoroutine receives the slot and args[1].
                    int slot = int.Parse(args[0]) - 1;  // 1=Ishkai, 2=Evia, 3=Ironclad, ...
                    if (slot >= 0)
                    {
                        Game.DoCoroutine(Game.Instance.CreatePlayerAsync(slot, args[1]));
                    }
                }
                break;

            case "mailto":
                {
                    // Three arguments give recipient, subject and body, and fewer fall back to
                    // fixed values; each part is a single word, because arguments are split on
                    // spaces.
                    if (args.Length >= 3)
                    {
                        // Sends email by using default email client
                        UnityUtils.MailTo(args[0], args[1], args[2]);
                    }
                    else
                    {
                        UnityUtils.MailTo("support@studio.example", "Suggestion/Feedback", "Please Enter your message here.");
                    }
                }
                break;

            case "map":
                {
                    // Without arguments the current scene name is logged. With one, a shortcut is
                    // expanded and the scene changes only if it can be loaded, unpausing first; an
                    // unknown name does nothing.
                    if (args.Length == 0)
                    {
                        LogSideMessage(SceneManager.GetActiveScene().name);
                    }
                    else
                    {
                        string mapName = ShortcutMap(args[0]);
                        if (Application.CanStreamedLevelBeLoaded(mapName))
                        {
                            Game.Instance.SetPaused(false);
                            Game.Instance.ChangeScene(mapName);
                        }
                    }
                }
                break;

            case "free_cam":
                {
                    // Optional float argument with 1.0 as default; fly_cam below takes the same
                    // form.
                    Game.Instance.isometricCamera.FreeCam(args.Length > 0 ? float.Parse(args[0]) : 1.0f);
                    LogSideMessage("Free Camera mode enabled");
                }
                break;

            case "fly_cam":
                {
                    Game.Instance.isometricCamera.FlyCam(args.Length > 0 ? float.Parse(args[0]) : 1.0f);
                    LogSideMessage("Fly Camera mode enabled");
                }
                break;

            case "reset_cam":
                Game.Instance.isometricCamera.ResetInstantly(); // Works on WorldMap and Main camera of Isometric camera
                break;

            case "actor_culling":
                // Convert.ToBoolean accepts only true or false in any letter case, so
                // 'actor_culling 1' or 'on' throws FormatException, unlike commands that use
                // GetBool; an empty string argument turns culling off.
                Game.ActorCullingEnabled = (string.IsNullOrEmpty(args[0]) == false) && Convert.ToBoolean(args[0]);
                LogSideMessage("Actor culling " + (Game.ActorCullingEnabled ? "ON" : "OFF").Color(Color.yellow));
                break;

            case "remove_dropped_items":

                Script.spawn.removeAllDroppedItems();

                break;

            case "dlc":

                // To activate dlc, set dlc to true and restart game.
                bool result = DLCManager.DebugSetDLC(args[0], !DLCManager.IsDLCAvailable(args[0]));

                // The command flips the current availability of the named DLC; DebugSetDLC
                // returning false is reported as a name that does not exist.
                if (result)
                {
                    LogSideMessage(string.Format("DLC '{0}' is {1}", args[0], DLCManager.IsDLCAvailable(args[0]) ? "AVAILABLE".Color(Color.green) : "NOT AVAILABLE".Color(Color.red)));
                }
                else
                {
                    LogSideMessage(string.Format("DLC '{0}' does NOT EXIST", args[0]));
                }

                break;

            case "debug_enemies":
                debugEnemies = !debugEnemies;
                
                // Turning the flag off also clears the minimap's debug actor when a minimap
                // controller exists.
                if ((!debugEnemies) && (MiniMapConroller.Instance))
                {
                    MiniMapConroller.Instance.ClearDebugActor();
                }
                break;

            case "gore":        // Should be gib by default, but all logic about gibs is mess
                GoreEnabled = !GoreEnabled;
                LogSideMessage("Gore has been " + (GoreEnabled ? "enabled" : "disabled"));
                break;

            case "clear_inventory":
                Game.player.ClearGlobalInventory();
                break;

            case "full_charges":
                // Sets souls to the maximum rather than adding them, unlike maxsouls.
                GameStats.SetSouls(GameStats.maxSouls);
                break;

            case "party":
                Script.gui.setVisibilityPartyWindow(true);
                break;
                
            case "enchant":
                Script.gui.setVisibilityRunesWindow(true);
                break;


            // Check if save game exists
            case "save_exists":
                // The result arrives through the callback, which logs it with the save name it
                // receives.
                VikingSerialization.Exists(args[0], (saveName, exists) => {

                    LogSideMessage(string.Format("Save file '{0}' {1}", saveName, exists ? "EXISTS" : "DOES NOT EXIST"));
                
                } );    
                break;

            case "upgrade_save":
                VikingSerialization.UpgradeSave();
                break;

            // For training purposes
            case "drop_all":

                if ( Game.player != null )
                {
                    // The Inventory slot items are collected into an array first and then dropped
                    // one by one.
                    Item[] items = Game.player.GetInventoryBySlot( Item.Slot.Inventory );

                    for ( int i = 0; i < items.Length; ++i )
                        Game.player.Drop( items[i] );
                }

                break;



            // Exec
            // exec scriptname --> load file from file system :/
            case "exec":

                // Runs a text file line by line through SubmitCommand, so lines can hold comma
                // chains and further exec calls. The path is tried as given, then with .txt
                // appended; relative paths resolve against the process working directory.
                if ( args != null
                  && args.Length > 0 )
                {
                    string scriptName = args[0];

                    // PC only, (txt should be default)
                    if ( System.IO.File.Exists( scriptName ) == false )
                    {
                        scriptName += ".txt";
                    }

                    if ( System.IO.File.Exists( scriptName ) )
                    {

                        try
                        {
                            // Reading the file or any command throwing inside the loop jumps to
                            // the empty catch, so the remaining lines are skipped with no message.
                            string[] lines = System.IO.File.ReadAllLines( scriptName );

                            for ( int i = 0; i < lines.Length; ++i )
                            {
                                SubmitCommand( true, lines[i] );
                            }
                        }
                        catch  // Error while file reading logging
                        {
                        }
                    }
                }
                break;


            case "bind":
                
                // The key is args[0] and the rest is joined again with single spaces.
                // SubmitCommand splits at commas and semicolons before this runs, so 'bind f1
                // heal,mana' binds only heal to f1 and runs mana at once.
                if ( args != null
                  && args.Length >= 2 )
                {
                    string key = args[0];
                    string boundCommand = string.Empty;

                    for ( int i = 1; i < args.Length; ++i )
                    {
                        boundCommand += args[i];

                        if ( i < args.Length - 1 )
                            boundCommand += " ";
                    }

                    // An existing binding for the key is kept and the new one ignored. Bindings
                    // live only in this instance's dictionary.
                    if ( ! _bindings.ContainsKey( key ) )
                        _bindings.Add( key, boundCommand );
                }
                break;
            
            case "setGameType":
            {
                // Casts the number to the game type enum, then tells the audio options to reapply
                // volumes.
                Game.gameType = (Game.GAME_TYPE) int.Parse(args[0]);
                AudioOptions.Instance.VolumeChanged();
                break;
            }

            case "open":    // Open specified folder (PC Only)
                
                // Only the savedir argument does anything; other arguments, or none, are ignored.
                if (args.Length > 0 && args[0] == "savedir")
                {
                    UnityUtils.OpenSaveDataDirectory();
                }

                break;


            // Item cheat commands  - should be called with quickdev

            case "itemsall":

                // Clears the inventory and raises the cap before adding the item lists; unlike the
                // max commands, itemsall does not run quickdev.
                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items

                allHeavyArmorsCommand();
                allHeavyBladesCommand();
                allHeavyBluntsCommand();
                allHeavyBootsCommand();
                allHeavyGlovesCommand();
                allHeavyHelmsCommand();
                allStaffsCommand();
                allHeavyBowsCommand();
                allLightBowsCommand();

                break;

            case "maxkalig":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                // Every max command and the all_ item commands follow this pattern: clear the
                // inventory, raise the cap to 2000, run quickdev, then add a fixed set of item
                // lists.
                SubmitCommand( true, "quickdev" );

                allHeavyArmorsCommand();
                allHeavyBladesCommand();
                allHeavyBluntsCommand();
                allHeavyBootsCommand();
                allHeavyGlovesCommand();
                allHeavyHelmsCommand();

                break;

            case "maxevia":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allHeavyArmorsCommand();
                allStaffsCommand();
                allHeavyHelmsCommand();
                allHeavyGlovesCommand();
                allHeavyBootsCommand();

                break;

            case "maxjasker":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allHeavyArmorsCommand();
                allHeavyBowsCommand();
                allLightBowsCommand();
                allHeavyHelmsCommand();
                allHeavyGlovesCommand();
                allHeavyBootsCommand();

                break;

            case "maxurshak":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allIshkaiBodyCommand();
                allIshkaiHeadsCommand();

                allHeavyBowsCommand();
                allLightBowsCommand();

                break;
                
            case "maxironclad":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allIroncladBodyCommand();

                allFistsCommand();
                allHeavyHelmsCommand();
                allHeavyGlovesCommand();
                allHeavyBootsCommand();

                break;

            case "maxzaar":
                
                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allHeavyArmorsCommand();
                allHeavyHelmsCommand();
                allHeavyGlovesCommand();
                allHeavyBootsCommand();
                allLightBladesCommand();
                allLightBluntsCommand();

                break;

            case "maxwasp":
                
                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allWaspBodiesCommand();
                allWaspPincersCommand();

                break;

            case "maxwoodman":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allWoodBodiesCommand();
                allWoodHandsCommand();
                allHeavyBladesCommand();
                allHeavyBluntsCommand();

                break;

            case "maxcarissa":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allHeavyArmorsCommand();
                allLightBladesCommand();
                allLightBluntsCommand();
                allHeavyBootsCommand();
                allHeavyGlovesCommand();
                allHeavyHelmsCommand();
                allShieldsCommand();

                break;

            case "maxdevourer":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allRuneBodiesCommand();
                allRuneHelmsCommand();
                allRuneMeleeCommand();

                break;

            case "maxdarius":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allHeavyArmorsCommand();
                allHeavyBluntsCommand();
                allHeavyBladesCommand();
                allHeavyBootsCommand();
                allHeavyGlovesCommand();
                allHeavyHelmsCommand();
                allShieldsCommand();
                break;


            case "maxfalon":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allHeavyArmorsCommand();
                allHeavyBowsCommand();
                allLightBowsCommand();
                allHeavyBootsCommand();
                allHeavyGlovesCommand();
                allHeavyHelmsCommand();
                allShieldsCommand();
                break;

            case "maxshadowhand":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allHeavyArmorsCommand();
                allLightBladesCommand();
                allLightBluntsCommand();
                allHeavyBootsCommand();
                allHeavyGlovesCommand();
                allHeavyHelmsCommand();
                allShieldsCommand();
                break;

            case "maxdraconite":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allHeavyArmorsCommand();
                allStaffsCommand();
                allHeavyBootsCommand();
                allHeavyGlovesCommand();
                allHeavyHelmsCommand();                
                break;

            case "maxsebekan":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allSebekanBodyCommand();
                allSebekanHeadCommand();
                allStaffsCommand();
                break;

            case "all_soulstones":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allSoulstonesCommand();

                break;

            case "all_rings":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allRingsCommand();

                break;

            case "all_cloaks":

                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allCloaksCommand();

                break;

            case "all_belts":
                Game.player.ClearGlobalInventory();
                PlayerInventoryContainer.Instance.inventoryCapExpansion = 2000;     // To easily (at least) fit all items
                SubmitCommand( true, "quickdev" );

                allBeltsCommand();

                break;

            case "reveal_map":

                Script.RevealMap();
                break;

            case "res_obj_exists":
                {
                    // FindObjectsOfTypeAll also returns inactive objects and assets such as
                    // prefabs, so a hit may not be in the scene; the name test is a case-sensitive
                    // substring match, and every hit is logged with its parent.
                    UnityEngine.Object[] kox = Resources.FindObjectsOfTypeAll<GameObject>();

                    foreach (GameObject t in kox)
                    {
                        if (t.name.Contains(args[0]))
                        {
                            LogSideMessage("Exists! " + t.name + ", Parent=" + (t.transform.parent != null ? t.transform.parent.name : "null"));
                        }
                    }
                }
                break;

            case "unload_unused_assets":
                LogSideMessage("Unloading unused assets...");
                // UnloadUnusedAssets runs asynchronously, so the message is logged before the
                // unload finishes.
                Resources.UnloadUnusedAssets();
                break;

            default:
                // Unknown names, including the empty name left by a stray comma or semicolon, end
                // here with a message.
                LogSideMessage("Unknown command: " + command.Color(Color.yellow));
                break;
        }
    }

    /*
     * Gets boolean true/false value or "on"/"1"/"enable"/"yes" values.
     */
    bool GetBool(string arg)
    {
        // Exact, case-sensitive comparison: True or ON count as false.
        return arg == "on" || arg == "1" || arg == "enable" || arg == "yes" || arg == "true";
    }

    /*
     * Performs shortcut of map names.
     */ 
    string ShortcutMap(string shortcut)
    {
        // Unknown input is returned unchanged, so full scene names work with the map command too;
        // ch2oa becomes ch2_oasis, while ch2_oasis stays as typed.
        string mapName = shortcut;

        switch (shortcut)
        {
            default:
                break;

            // Prologue
            case "prol":
                mapName = "prologue_map";
                break;

            // Chapter 1
            case "ch1sc":
                mapName = "ch1_sacred_tombs";
                break;
            case "ch1hc":
                mapName = "ch1_house_cellar";
                break;
            case "ch1th":
                mapName = "ch1_thole";
                break;
            case "ch1cr":
                mapName = "ch1_crypts";
                break;
            case "ch1gc":
                mapName = "ch1_fighter_guild_cellar";
                break;
            case "ch1hi":
                mapName = "ch1_hideout";
                break;
            case "ch1ho":
                mapName = "ch1_hostel";
                break;
            case "ch1g":
                mapName = "ch1_merchant_guild";
                break;
            case "ch1lc":
                mapName = "ch1_lower_crypts";
                break;
            case "ch1it1":
                mapName = "ch1_imperial_tomb_I";
                break;
            case "ch1bg":
                mapName = "ch1_burial_grounds";
                break;

            // Chapter 2
            case "ch2nc":
                mapName = "ch2_nomads_camp";
                break;
            case "ch2ol":
                mapName = "ch2_outlands";
                break;
            case "ch2oa":
                mapName = "ch2_oasis";
                break;
            case "ch2ru":
                mapName = "ch2_ruins";
                break;
            case "ch2sh":
                mapName = "ch2_shrine";
                break;
            case "ch2sqc":
                mapName = "ch2_sun_queen_chamber";
                break;
            case "ch2kg":
                mapName = "ch2_kogogaak";
                break;
            case "ch2bsp":
                mapName = "ch2_broken_spear_pass";
                break;
            case "ch2ca":
                mapName = "ch2_canyon";
                break;
            case "ch2hc":
                mapName = "ch2_hexapod_cave";
                break;
            case "ch2it2":
                mapName = "ch2_imperial_tomb_II";
                break;

            case "ch2it3":
                mapName = "ch2_imperial_tomb_III";
                break;
            
            case "ch2ug":
                mapName = "ch2_underground";
                break;

            // Chapter 3
            case "ch3bc":
                mapName = "ch3_border_camp";
                break;
            case "ch3co":
                mapName = "ch3_conclave";
                break;
            case "ch3du":
                mapName = "ch3_duratyr";
                break;
            case "ch3dui":
                mapName = "ch3_duratyr_interier";
                break;
            case "ch3gl":
                mapName = "ch3_glade";
                break;
            case "ch3hc":
                mapName = "ch3_hermits_cavern";
                break;
            case "ch3hf":
                mapName = "ch3_hidden_fortress";
                break;
            case "ch3hfb":
                mapName = "ch3_hidden_fortress_boss";
                break;
            case "ch3rd":
                mapName = "ch3_roots_dream";
                break;
            case "ch3tw":
                mapName = "ch3_taymurian_wilds";
                break;
            case "ch3tw2":
                mapName = "ch3_taymurian_wilds2";
                break;
            case "ch3zig":
                mapName = "ch3_ziggurat_of_the_sun";
                break;

            case "ch3zig1":
                mapName = "ch3_ziggurat_test_01";
                break;

            case "ch3zig2":
                mapName = "ch3_ziggurat_test_02";
                break;

            case "ch3zig3":
                mapName = "ch3_ziggurat_test_03";
                break;

            // Chapter 4
            case "ch4cmv":
                mapName = "ch4_civil_mage_villa";
                break;
            case "ch4cr":
                mapName = "ch4_crypt_XIII";
                break;
            case "ch4fef":
                mapName = "ch4_fallen_eagle_fortress";
                break;
            case "ch4fep":
                mapName = "ch4_fallen_eagle_pass";
                break;
            case "ch4hm":
                mapName = "ch4_house_malfagon";
                break;
            case "ch4hoe":
                mapName = "ch4_house_of_eagle";
                break;
            case "ch4it4":
                mapName = "ch4_imperial_tomb_IV";
                break;
            case "ch4inn":
                mapName = "ch4_inn";
                break;
            case "ch4kya":
                mapName = "ch4_kyallisar";
                break;
            case "ch4lkya":
                mapName = "ch4_lower_kyallisar";
                break;
            case "ch4pr":
                mapName = "ch4_prison";
                break;
            case "ch4sew":
                mapName = "ch4_sewers";
                break;

            case "ch4sew2":
                mapName = "ch4_sewers2";
                break;

            // Chapter 5
            case "ch5bd":
                mapName = "ch5_border_defences";
                break;
            case "ch5ic":
                mapName = "ch5_ice_caverns";
                break;
            case "ch5it5":
                mapName = "ch5_imperial_tomb_V";
                break;
            case "ch5it6":
                mapName = "ch5_imperial_tomb_VI";
                break;
            case "ch5it7":
                mapName = "ch5_imperial_tomb_VII";
                break;
            case "ch5mb":
                mapName = "ch5_meltwater_bastion";
                break;
            case "ch5wa":
                mapName = "ch5_wastes";
                break;
        }

        return mapName;
    }

    /*
     * Resolve name of playable actor.
     * 
     * @usedBy:  GuiConsole.ExecuteCommand()
     */
    private string IdToActor(int actorId)
    {
        // Maps the one-based actor ids of the change command to actor names; 0, negative numbers
        // and numbers above 17 give an empty string.
        switch (actorId)
        {
            default:
                break;

            case 1:
                return "kalig_meta";

            case 2:
                return "jasker_meta";

            case 3:
                return "evia_meta";

            case 4:
                return "carissa_meta";

            case 5:
                return "ishkai_meta";

            case 6:
                return "ironclad_meta";

            case 7:
                return "zaar_meta";

            case 8:
                return "sebekan_meta";

            case 9:
                return "woodman_meta";

            case 10:
                return "wasp_meta";

            case 11:
                return "darius_meta";

            case 12:
                return "falon_meta";

            case 13:
                return "shadowhand_meta";

            case 14:
                return "draconite_meta";

            case 15:
                return "rat_meta";

            case 16:
                return "necromancer_meta";
            
            case 17:
                return "chromaton_meta";
        }

        return string.Empty;
    }

    void OnValueChange(string val)
    {
        // Only the text before the caret counts as the typed prefix. When the prefix grew and a
        // keyword starts with it, the first such keyword in list order replaces the text and the
        // caret goes back, leaving the completed tail after it. Example: typing h gives heal with
        // the caret after h; typing i then makes hi, which matches hide.
        string part = val.Substring(0, m_inputField.caretPosition);

        if (part.Length > 0)
        {
            List<Suggestion> find = Suggestions.FindAll(w => w.keyword.StartsWith(part));

            // Accessing the first element in the suggestions and filling the text value
            if (find.Count > 0 && m_prevPart.Length < part.Length)
            {
                int caret = m_inputField.caretPosition;
                m_inputField.text = find[0];
                m_inputField.caretPosition = caret;
            }
            else
            {
                // No match, or a prefix that did not grow, cuts the text back to the prefix, so
                // backspace also drops the suggested tail.
                m_inputField.text = part;
            }
        }
        else
        {
            // A caret at the start empties the whole field.
            m_inputField.text = string.Empty;
        }

        m_prevPart = part;
    }

    private void HandleSuggestionEvents()
    {
        // Autocomplete
        if ( KeyDown( KeyCode.Tab ) && m_inputField.caretPosition < m_inputField.text.Length )
        {
            // Tab accepts the inline completion: the caret jumps past the next space after it, or
            // to the end when there is none. Example: heal with the caret after h moves the caret
            // to 4; IndexOf gives -1 when no space follows, which the check below sends to the end
            // branch.
            int charIdx = m_inputField.text.IndexOf( ' ', m_inputField.caretPosition );

            if (charIdx > 0)
            {
                m_inputField.caretPosition = charIdx + 1;
            }
            else
            {
                m_inputField.caretPosition = m_inputField.text.Length;
            }
        }
    }

    private void LogSideMessage(string message)
    {
        // Messages are dropped when no screen caption instance exists.
        if (GuiScreenCaption.Instance)
        {
            GuiScreenCaption.Instance.DisplaySideMessage(message, false, false, 1);
        }
    }

    public void SubmitCommand( string cmd )
    {
        // Public entry used by Start, key bindings and other code; it always passes true.
        SubmitCommand( true, cmd );
    }

    /*
     * Sends command string.
     */
    protected void SubmitCommand(bool success,
                                 string text)
    {
        // Hiding comes first, even for empty text and even when already hidden, so each call
        // restores pause and time scale from the last opening before any command runs.
        isVisible = false;

        // Fix: Empty commands is bugging the gui screen - it cannot be filled with yellow color
        if (String.IsNullOrEmpty(text))
        {
            return;
        }

        // Opakovany prikaz tip podla vzoru: ":c level 10,lina;info"
        string[] cmds = text.Split(new char[] { ',', ';' });

        if (cmds != null)
        {
            for (int i = 0; i < cmds.Length; ++i)
            {
                // Pieces are trimmed but split on single spaces, so a double space yields an empty
                // argument. Example: 'level 10,lina;info' runs level with 10, then lina, then info
                // with no arguments.
                text = cmds[i].Trim();

                // Split key/value pair
                string[] pair = text.Split(new char[] { ' ' });
                string cmd = pair[0];
                string[] args = pair.Skip(1).ToArray();

                // Pieces run in order and synchronously; an exception in one piece skips the rest.
                ExecuteCommand(cmd, args);
            }
        }
    }

    private void HandleBindings()
    {
        // Polled once per active frame, and since Update only runs while the console is shown,
        // bindings fire only then. Each key name goes to Input.GetKeyDown(string), which needs a
        // name Unity recognises; a match runs the bound line through SubmitCommand.
        if ( _bindings.Count > 0 )
        {
            foreach ( KeyValuePair<string, string> key in _bindings )
            {
                if ( Input.GetKeyDown( key.Key ) )
                {
                    SubmitCommand( key.Value );
                }
            }
        }
    }

    /* New commands */

    /*
     * Adds book items.
     */
    private void booksCommand()
    {
        // Adds twelve numbered books and three chronicles through add_item; called by the books
        // command.
        ScriptShadows.add_item("book_01");
        ScriptShadows.add_item("book_02");
        ScriptShadows.add_item("book_03");
        ScriptShadows.add_item("book_04");
        ScriptShadows.add_item("book_05");
        ScriptShadows.add_item("book_06");
        ScriptShadows.add_item("book_07");
        ScriptShadows.add_item("book_08");
        ScriptShadows.add_item("book_09");
        ScriptShadows.add_item("book_10");
        ScriptShadows.add_item("book_11");
        ScriptShadows.add_item("book_12");

        ScriptShadows.add_item("book_chronicle01");
        ScriptShadows.add_item("book_chronicle02");
        ScriptShadows.add_item("book_chronicle03");
    }

    private void itemsCommand()
    {
        // Fixed mixed set used by the items command; unlike the max commands, it leaves the
        // inventory uncleared.
        ScriptShadows.add_item("special_imperialstave");
        ScriptShadows.add_item("light_bow_01");
        ScriptShadows.add_item("staff_01");
        ScriptShadows.add_item("special_reaper");
        ScriptShadows.add_item("key07");
        ScriptShadows.add_item("special_poisonphial");
        ScriptShadows.add_item("note_kenchletter");
        ScriptShadows.add_item("heavy_armor_11_prol");
        ScriptShadows.add_item("heavy_boots_11");
        ScriptShadows.add_item("shield_02_prol");
        ScriptShadows.add_item("light_armor_01");
        ScriptShadows.add_item("light_boots_01");
        ScriptShadows.add_item("light_gloves_01");
        ScriptShadows.add_item("light_helm_01");
        ScriptShadows.add_item("light_armor_10");
        ScriptShadows.add_item("light_boots_10");
        ScriptShadows.add_item("light_gloves_10");
        ScriptShadows.add_item("light_helm_10");
        ScriptShadows.add_item("light_blunt_01");
        ScriptShadows.add_item("light_blade_01");
        ScriptShadows.add_item("light_blunt_10");
        ScriptShadows.add_item("light_blade_10");
    }



    /* ALL ITEMS - gameplay char commands     */

    private void allBeltsCommand()
    {
        // Belt ids 01 to 29 in order; used by all_belts, which clears the inventory and raises the
        // cap first.
        ScriptShadows.add_item("belt_01");
        ScriptShadows.add_item("belt_02");
        ScriptShadows.add_item("belt_03");
        ScriptShadows.add_item("belt_04");
        ScriptShadows.add_item("belt_05");
        ScriptShadows.add_item("belt_06");
        ScriptShadows.add_item("belt_07");
        ScriptShadows.add_item("belt_08");
        ScriptShadows.add_item("belt_09");
        ScriptShadows.add_item("belt_10");
        ScriptShadows.add_item("belt_11");
        ScriptShadows.add_item("belt_12");
        ScriptShadows.add_item("belt_13");
        ScriptShadows.add_item("belt_14");
        ScriptShadows.add_item("belt_15");
        ScriptShadows.add_item("belt_16");
        ScriptShadows.add_item("belt_17");
        ScriptShadows.add_item("belt_18");
        ScriptShadows.add_item("belt_19");
        ScriptShadows.add_item("belt_20");
        ScriptShadows.add_item("belt_21");
        ScriptShadows.add_item("belt_22");
        ScriptShadows.add_item("belt_23");
        ScriptShadows.add_item("belt_24");
        ScriptShadows.add_item("belt_25");
        ScriptShadows.add_item("belt_26");
        ScriptShadows.add_item("belt_27");
        ScriptShadows.add_item("belt_28");
        ScriptShadows.add_item("belt_29");
    }

    private void allCloaksCommand()
    {
        // Used by all_cloaks: 29 numbered cloaks plus two leg_ ids.
        ScriptShadows.add_item("cloak_01");
        ScriptShadows.add_item("cloak_02");
        ScriptShadows.add_item("cloak_03");
        ScriptShadows.add_item("cloak_04");
        ScriptShadows.add_item("cloak_05");
        ScriptShadows.add_item("cloak_06");
        ScriptShadows.add_item("cloak_07");
        ScriptShadows.add_item("cloak_08");
        ScriptShadows.add_item("cloak_09");
        ScriptShadows.add_item("cloak_10");
        ScriptShadows.add_item("cloak_11");
        ScriptShadows.add_item("cloak_12");
        ScriptShadows.add_item("cloak_13");
        ScriptShadows.add_item("cloak_14");
        ScriptShadows.add_item("cloak_15");
        ScriptShadows.add_item("cloak_16");
        ScriptShadows.add_item("cloak_17");
        ScriptShadows.add_item("cloak_18");
        ScriptShadows.add_item("cloak_19");
        ScriptShadows.add_item("cloak_20");
        ScriptShadows.add_item("cloak_21");
        ScriptShadows.add_item("cloak_22");
        ScriptShadows.add_item("cloak_23");
        ScriptShadows.add_item("cloak_24");
        ScriptShadows.add_item("cloak_25");
        ScriptShadows.add_item("cloak_26");
        ScriptShadows.add_item("cloak_27");
        ScriptShadows.add_item("cloak_28");
        ScriptShadows.add_item("cloak_29");
        ScriptShadows.add_item("cloak_leg_01");
        ScriptShadows.add_item("cloak_leg_02");
    }

    private void allHeavyArmorsCommand()
    {
        // Five leg_ armors first, then 01 to 17; shared by itemsall and most max commands.
        ScriptShadows.add_item("heavy_armor_leg_01");
        ScriptShadows.add_item("heavy_armor_leg_02");
        ScriptShadows.add_item("heavy_armor_leg_03");
        ScriptShadows.add_item("heavy_armor_leg_04");
        ScriptShadows.add_item("heavy_armor_leg_05");

        ScriptShadows.add_item("heavy_armor_01");
        ScriptShadows.add_item("heavy_armor_02");
        ScriptShadows.add_item("heavy_armor_03");
        ScriptShadows.add_item("heavy_armor_04");
        ScriptShadows.add_item("heavy_armor_05");
        ScriptShadows.add_item("heavy_armor_06");
        ScriptShadows.add_item("heavy_armor_07");
        ScriptShadows.add_item("heavy_armor_08");
        ScriptShadows.add_item("heavy_armor_09");
        ScriptShadows.add_item("heavy_armor_10");
        ScriptShadows.add_item("heavy_armor_11");
        ScriptShadows.add_item("heavy_armor_12");
        ScriptShadows.add_item("heavy_armor_13");
        ScriptShadows.add_item("heavy_armor_14");
        ScriptShadows.add_item("heavy_armor_15");
        ScriptShadows.add_item("heavy_armor_16");
        ScriptShadows.add_item("heavy_armor_17");
    }

    private void allFistsCommand()
    {
        // Among the commands in this class, only maxironclad calls this list.
        ScriptShadows.add_item("fists_01");
        ScriptShadows.add_item("fists_02");
        ScriptShadows.add_item("fists_03");
        ScriptShadows.add_item("fists_04");
        ScriptShadows.add_item("fists_05");
        ScriptShadows.add_item("fists_06");
        ScriptShadows.add_item("fists_07");
        ScriptShadows.add_item("fists_08");
        ScriptShadows.add_item("fists_09");
        ScriptShadows.add_item("fists_10");
        ScriptShadows.add_item("fists_11");
        ScriptShadows.add_item("fists_12");
        ScriptShadows.add_item("fists_13");
        ScriptShadows.add_item("fists_14");
        ScriptShadows.add_item("fists_leg_01");
        ScriptShadows.add_item("fists_leg_02");
    }

    private void allHeavyBladesCommand()
    {
        // heavy_blade 01 to 34 plus four leg_ ids; called by itemsall, maxkalig, maxwoodman and
        // maxdarius.
        ScriptShadows.add_item("heavy_blade_01");
        ScriptShadows.add_item("heavy_blade_02");
        ScriptShadows.add_item("heavy_blade_03");
        ScriptShadows.add_item("heavy_blade_04");
        ScriptShadows.add_item("heavy_blade_05");
        ScriptShadows.add_item("heavy_blade_06");
        ScriptShadows.add_item("heavy_blade_07");
        ScriptShadows.add_item("heavy_blade_08");
        ScriptShadows.add_item("heavy_blade_09");
        ScriptShadows.add_item("heavy_blade_10");
        ScriptShadows.add_item("heavy_blade_11");
        ScriptShadows.add_item("heavy_blade_12");
        ScriptShadows.add_item("heavy_blade_13");
        ScriptShadows.add_item("heavy_blade_14");
        ScriptShadows.add_item("heavy_blade_15");
        ScriptShadows.add_item("heavy_blade_16");
        ScriptShadows.add_item("heavy_blade_17");
        ScriptShadows.add_item("heavy_blade_18");
        ScriptShadows.add_item("heavy_blade_19");
        ScriptShadows.add_item("heavy_blade_20");
        ScriptShadows.add_item("heavy_blade_21");
        ScriptShadows.add_item("heavy_blade_22");
        ScriptShadows.add_item("heavy_blade_23");
        ScriptShadows.add_item("heavy_blade_24");
        ScriptShadows.add_item("heavy_blade_25");
        ScriptShadows.add_item("heavy_blade_26");
        ScriptShadows.add_item("heavy_blade_27");
        ScriptShadows.add_item("heavy_blade_28");
        ScriptShadows.add_item("heavy_blade_29");
        ScriptShadows.add_item("heavy_blade_30");
        ScriptShadows.add_item("heavy_blade_31");
        ScriptShadows.add_item("heavy_blade_32");
        ScriptShadows.add_item("heavy_blade_33");
        ScriptShadows.add_item("heavy_blade_34");
        ScriptShadows.add_item("heavy_blade_leg_01");
        ScriptShadows.add_item("heavy_blade_leg_02");
        ScriptShadows.add_item("heavy_blade_leg_03");
        ScriptShadows.add_item("heavy_blade_leg_04");
    }

    private void allHeavyBluntsCommand()
    {
        // Same shape as the heavy blade list and called by the same four commands.
        ScriptShadows.add_item("heavy_blunt_01");
        ScriptShadows.add_item("heavy_blunt_02");
        ScriptShadows.add_item("heavy_blunt_03");
        ScriptShadows.add_item("heavy_blunt_04");
        ScriptShadows.add_item("heavy_blunt_05");
        ScriptShadows.add_item("heavy_blunt_06");
        ScriptShadows.add_item("heavy_blunt_07");
        ScriptShadows.add_item("heavy_blunt_08");
        ScriptShadows.add_item("heavy_blunt_09");
        ScriptShadows.add_item("heavy_blunt_10");
        ScriptShadows.add_item("heavy_blunt_11");
        ScriptShadows.add_item("heavy_blunt_12");
        ScriptShadows.add_item("heavy_blunt_13");
        ScriptShadows.add_item("heavy_blunt_14");
        ScriptShadows.add_item("heavy_blunt_15");
        ScriptShadows.add_item("heavy_blunt_16");
        ScriptShadows.add_item("heavy_blunt_17");
        ScriptShadows.add_item("heavy_blunt_18");
        ScriptShadows.add_item("heavy_blunt_19");
        ScriptShadows.add_item("heavy_blunt_20");
        ScriptShadows.add_item("heavy_blunt_21");
        ScriptShadows.add_item("heavy_blunt_22");
        ScriptShadows.add_item("heavy_blunt_23");
        ScriptShadows.add_item("heavy_blunt_24");
        ScriptShadows.add_item("heavy_blunt_25");
        ScriptShadows.add_item("heavy_blunt_26");
        ScriptShadows.add_item("heavy_blunt_27");
        ScriptShadows.add_item("heavy_blunt_28");
        ScriptShadows.add_item("heavy_blunt_29");
        ScriptShadows.add_item("heavy_blunt_30");
        ScriptShadows.add_item("heavy_blunt_31");
        ScriptShadows.add_item("heavy_blunt_32");
        ScriptShadows.add_item("heavy_blunt_33");
        ScriptShadows.add_item("heavy_blunt_34");
        ScriptShadows.add_item("heavy_blunt_leg_01");
        ScriptShadows.add_item("heavy_blunt_leg_02");
        ScriptShadows.add_item("heavy_blunt_leg_03");
        ScriptShadows.add_item("heavy_blunt_leg_04");
    }

    private void allHeavyBootsCommand()
    {
        // 17 numbered boots and five leg_ ids.
        ScriptShadows.add_item("heavy_boots_01");
        ScriptShadows.add_item("heavy_boots_02");
        ScriptShadows.add_item("heavy_boots_03");
        ScriptShadows.add_item("heavy_boots_04");
        ScriptShadows.add_item("heavy_boots_05");
        ScriptShadows.add_item("heavy_boots_06");
        ScriptShadows.add_item("heavy_boots_07");
        ScriptShadows.add_item("heavy_boots_08");
        ScriptShadows.add_item("heavy_boots_09");
        ScriptShadows.add_item("heavy_boots_10");
        ScriptShadows.add_item("heavy_boots_11");
        ScriptShadows.add_item("heavy_boots_12");
        ScriptShadows.add_item("heavy_boots_13");
        ScriptShadows.add_item("heavy_boots_14");
        ScriptShadows.add_item("heavy_boots_15");
        ScriptShadows.add_item("heavy_boots_16");
        ScriptShadows.add_item("heavy_boots_17");
        ScriptShadows.add_item("heavy_boots_leg_01");
        ScriptShadows.add_item("heavy_boots_leg_02");
        ScriptShadows.add_item("heavy_boots_leg_03");
        ScriptShadows.add_item("heavy_boots_leg_04");
        ScriptShadows.add_item("heavy_boots_leg_05");
    }

    private void allHeavyBowsCommand()
    {
        // 17 numbered heavy bows and three leg_ ids; every command that calls it also calls
        // allLightBowsCommand.
        ScriptShadows.add_item("heavy_bow_01");
        ScriptShadows.add_item("heavy_bow_02");
        ScriptShadows.add_item("heavy_bow_03");
        ScriptShadows.add_item("heavy_bow_04");
        ScriptShadows.add_item("heavy_bow_05");
        ScriptShadows.add_item("heavy_bow_06");
        ScriptShadows.add_item("heavy_bow_07");
        ScriptShadows.add_item("heavy_bow_08");
        ScriptShadows.add_item("heavy_bow_09");
        ScriptShadows.add_item("heavy_bow_10");
        ScriptShadows.add_item("heavy_bow_11");
        ScriptShadows.add_item("heavy_bow_12");
        ScriptShadows.add_item("heavy_bow_13");
        ScriptShadows.add_item("heavy_bow_14");
        ScriptShadows.add_item("heavy_bow_15");
        ScriptShadows.add_item("heavy_bow_16");
        ScriptShadows.add_item("heavy_bow_17");
        ScriptShadows.add_item("heavy_bow_leg_01");
        ScriptShadows.add_item("heavy_bow_leg_02");
        ScriptShadows.add_item("heavy_bow_leg_03");
    }

    private void allHeavyGlovesCommand()
    {
        // 17 numbered gloves and five leg_ ids.
        ScriptShadows.add_item("heavy_gloves_01");
        ScriptShadows.add_item("heavy_gloves_02");
        ScriptShadows.add_item("heavy_gloves_03");
        ScriptShadows.add_item("heavy_gloves_04");
        ScriptShadows.add_item("heavy_gloves_05");
        ScriptShadows.add_item("heavy_gloves_06");
        ScriptShadows.add_item("heavy_gloves_07");
        ScriptShadows.add_item("heavy_gloves_08");
        ScriptShadows.add_item("heavy_gloves_09");
        ScriptShadows.add_item("heavy_gloves_10");
        ScriptShadows.add_item("heavy_gloves_11");
        ScriptShadows.add_item("heavy_gloves_12");
        ScriptShadows.add_item("heavy_gloves_13");
        ScriptShadows.add_item("heavy_gloves_14");
        ScriptShadows.add_item("heavy_gloves_15");
        ScriptShadows.add_item("heavy_gloves_16");
        ScriptShadows.add_item("heavy_gloves_17");
        ScriptShadows.add_item("heavy_gloves_leg_01");
        ScriptShadows.add_item("heavy_gloves_leg_02");
        ScriptShadows.add_item("heavy_gloves_leg_03");
        ScriptShadows.add_item("heavy_gloves_leg_04");
        ScriptShadows.add_item("heavy_gloves_leg_05");
    }

    private void allHeavyHelmsCommand()
    {
        // 17 numbered helms and seven leg_ ids.
        ScriptShadows.add_item("heavy_helm_01");
        ScriptShadows.add_item("heavy_helm_02");
        ScriptShadows.add_item("heavy_helm_03");
        ScriptShadows.add_item("heavy_helm_04");
        ScriptShadows.add_item("heavy_helm_05");
        ScriptShadows.add_item("heavy_helm_06");
        ScriptShadows.add_item("heavy_helm_07");
        ScriptShadows.add_item("heavy_helm_08");
        ScriptShadows.add_item("heavy_helm_09");
        ScriptShadows.add_item("heavy_helm_10");
        ScriptShadows.add_item("heavy_helm_11");
        ScriptShadows.add_item("heavy_helm_12");
        ScriptShadows.add_item("heavy_helm_13");
        ScriptShadows.add_item("heavy_helm_14");
        ScriptShadows.add_item("heavy_helm_15");
        ScriptShadows.add_item("heavy_helm_16");
        ScriptShadows.add_item("heavy_helm_17");
        ScriptShadows.add_item("heavy_helm_leg_01");
        ScriptShadows.add_item("heavy_helm_leg_02");
        ScriptShadows.add_item("heavy_helm_leg_03");
        ScriptShadows.add_item("heavy_helm_leg_04");
        ScriptShadows.add_item("heavy_helm_leg_05");
        ScriptShadows.add_item("heavy_helm_leg_06");
        ScriptShadows.add_item("heavy_helm_leg_07");
    }

    private void allIroncladBodyCommand()
    {
        // Body ids 01 to 14 plus one leg_ id; used by maxironclad.
        ScriptShadows.add_item("ironclad_body_01");
        ScriptShadows.add_item("ironclad_body_02");
        ScriptShadows.add_item("ironclad_body_03");
        ScriptShadows.add_item("ironclad_body_04");
        ScriptShadows.add_item("ironclad_body_05");
        ScriptShadows.add_item("ironclad_body_06");
        ScriptShadows.add_item("ironclad_body_07");
        ScriptShadows.add_item("ironclad_body_08");
        ScriptShadows.add_item("ironclad_body_09");
        ScriptShadows.add_item("ironclad_body_10");
        ScriptShadows.add_item("ironclad_body_11");
        ScriptShadows.add_item("ironclad_body_12");
        ScriptShadows.add_item("ironclad_body_13");
        ScriptShadows.add_item("ironclad_body_14");
        ScriptShadows.add_item("ironclad_body_leg_01");
    }

    private void allIshkaiBodyCommand()
    {
        // Used by maxurshak together with the head list below.
        ScriptShadows.add_item("ishkai_body_01");
        ScriptShadows.add_item("ishkai_body_02");
        ScriptShadows.add_item("ishkai_body_03");
        ScriptShadows.add_item("ishkai_body_04");
        ScriptShadows.add_item("ishkai_body_05");
        ScriptShadows.add_item("ishkai_body_06");
        ScriptShadows.add_item("ishkai_body_07");
        ScriptShadows.add_item("ishkai_body_08");
        ScriptShadows.add_item("ishkai_body_09");
        ScriptShadows.add_item("ishkai_body_10");
        ScriptShadows.add_item("ishkai_body_11");
        ScriptShadows.add_item("ishkai_body_12");
        ScriptShadows.add_item("ishkai_body_13");
        ScriptShadows.add_item("ishkai_body_14");
        ScriptShadows.add_item("ishkai_body_15");
        ScriptShadows.add_item("ishkai_body_16");
        ScriptShadows.add_item("ishkai_body_17");
        ScriptShadows.add_item("ishkai_body_leg_01");
    }

    private void allIshkaiHeadsCommand()
    {
        // 17 numbered heads and two leg_ ids.
        ScriptShadows.add_item("ishkai_head_01");
        ScriptShadows.add_item("ishkai_head_02");
        ScriptShadows.add_item("ishkai_head_03");
        ScriptShadows.add_item("ishkai_head_04");
        ScriptShadows.add_item("ishkai_head_05");
        ScriptShadows.add_item("ishkai_head_06");
        ScriptShadows.add_item("ishkai_head_07");
        ScriptShadows.add_item("ishkai_head_08");
        ScriptShadows.add_item("ishkai_head_09");
        ScriptShadows.add_item("ishkai_head_10");
        ScriptShadows.add_item("ishkai_head_11");
        ScriptShadows.add_item("ishkai_head_12");
        ScriptShadows.add_item("ishkai_head_13");
        ScriptShadows.add_item("ishkai_head_14");
        ScriptShadows.add_item("ishkai_head_15");
        ScriptShadows.add_item("ishkai_head_16");
        ScriptShadows.add_item("ishkai_head_17");
        ScriptShadows.add_item("ishkai_head_leg_01");
        ScriptShadows.add_item("ishkai_head_leg_02");
    }

    private void allLightBladesCommand()
    {
        // Used by maxzaar, maxcarissa and maxshadowhand; the leg_ ids here use a double
        // underscore.
        ScriptShadows.add_item("light_blade_01");
        ScriptShadows.add_item("light_blade_02");
        ScriptShadows.add_item("light_blade_03");
        ScriptShadows.add_item("light_blade_04");
        ScriptShadows.add_item("light_blade_05");
        ScriptShadows.add_item("light_blade_06");
        ScriptShadows.add_item("light_blade_07");
        ScriptShadows.add_item("light_blade_08");
        ScriptShadows.add_item("light_blade_09");
        ScriptShadows.add_item("light_blade_10");
        ScriptShadows.add_item("light_blade_11");
        ScriptShadows.add_item("light_blade_12");
        ScriptShadows.add_item("light_blade_13");
        ScriptShadows.add_item("light_blade_14");
        ScriptShadows.add_item("light_blade_15");
        ScriptShadows.add_item("light_blade_16");
        ScriptShadows.add_item("light_blade_17");
        ScriptShadows.add_item("light_blade_18");
        ScriptShadows.add_item("light_blade_19");
        ScriptShadows.add_item("light_blade_20");
        ScriptShadows.add_item("light_blade_20");
        ScriptShadows.add_item("light_blade_21");
        ScriptShadows.add_item("light_blade_22");
        ScriptShadows.add_item("light_blade_23");
        ScriptShadows.add_item("light_blade_24");
        ScriptShadows.add_item("light_blade_25");
        ScriptShadows.add_item("light_blade_26");
        ScriptShadows.add_item("light_blade_27");
        ScriptShadows.add_item("light_blade_28");
        ScriptShadows.add_item("light_blade_29");
        ScriptShadows.add_item("light_blade_30");
        ScriptShadows.add_item("light_blade__leg_01");
        ScriptShadows.add_item("light_blade__leg_02");
        ScriptShadows.add_item("light_blade__leg_03");
        ScriptShadows.add_item("light_blade__leg_04");
        ScriptShadows.add_item("light_blade__leg_05");
    }

    private void allLightBluntsCommand()
    {
        // Used by the same three commands as the light blade list.
        ScriptShadows.add_item("light_blunt_01");
        ScriptShadows.add_item("light_blunt_02");
        ScriptShadows.add_item("light_blunt_03");
        ScriptShadows.add_item("light_blunt_04");
        ScriptShadows.add_item("light_blunt_05");
        ScriptShadows.add_item("light_blunt_06");
        ScriptShadows.add_item("light_blunt_07");
        ScriptShadows.add_item("light_blunt_08");
        ScriptShadows.add_item("light_blunt_09");
        ScriptShadows.add_item("light_blunt_10");
        ScriptShadows.add_item("light_blunt_11");
        ScriptShadows.add_item("light_blunt_12");
        ScriptShadows.add_item("light_blunt_13");
        ScriptShadows.add_item("light_blunt_14");
        ScriptShadows.add_item("light_blunt_15");
        ScriptShadows.add_item("light_blunt_16");
        ScriptShadows.add_item("light_blunt_17");
        ScriptShadows.add_item("light_blunt_18");
        ScriptShadows.add_item("light_blunt_19");
        ScriptShadows.add_item("light_blunt_20");
        ScriptShadows.add_item("light_blunt_21");
        ScriptShadows.add_item("light_blunt_22");
        ScriptShadows.add_item("light_blunt_23");
        ScriptShadows.add_item("light_blunt_24");
        ScriptShadows.add_item("light_blunt_25");
        ScriptShadows.add_item("light_blunt_26");
        ScriptShadows.add_item("light_blunt_27");
        ScriptShadows.add_item("light_blunt_28");
        ScriptShadows.add_item("light_blunt_29");
        ScriptShadows.add_item("light_blunt_30");
        ScriptShadows.add_item("light_blunt_31");
        ScriptShadows.add_item("light_blunt_32");
        ScriptShadows.add_item("light_blunt_33");
        ScriptShadows.add_item("light_blunt_34");
        ScriptShadows.add_item("light_blunt_leg_01");
        ScriptShadows.add_item("light_blunt_leg_02");
        ScriptShadows.add_item("light_blunt_leg_03");
        ScriptShadows.add_item("light_blunt_leg_04");
    }

    private void allLightBowsCommand()
    {
        // light_bow_01 is also granted by itemsCommand, so running both adds it twice.
        ScriptShadows.add_item("light_bow_01");
        ScriptShadows.add_item("light_bow_02");
        ScriptShadows.add_item("light_bow_03");
        ScriptShadows.add_item("light_bow_04");
        ScriptShadows.add_item("light_bow_05");
        ScriptShadows.add_item("light_bow_06");
        ScriptShadows.add_item("light_bow_07");
        ScriptShadows.add_item("light_bow_08");
        ScriptShadows.add_item("light_bow_09");
        ScriptShadows.add_item("light_bow_10");
        ScriptShadows.add_item("light_bow_11");
        ScriptShadows.add_item("light_bow_12");
        ScriptShadows.add_item("light_bow_13");
        ScriptShadows.add_item("light_bow_14");
        ScriptShadows.add_item("light_bow_15");
        ScriptShadows.add_item("light_bow_16");
        ScriptShadows.add_item("light_bow_17");
        ScriptShadows.add_item("light_bow_leg_01");
        ScriptShadows.add_item("light_bow_leg_02");
        ScriptShadows.add_item("light_bow_leg_03");
    }

    private void allNecklacesCommand()
    {
        // Necklace ids 01 to 29 plus two leg_ ids.
        ScriptShadows.add_item("necklace_01");
        ScriptShadows.add_item("necklace_02");
        ScriptShadows.add_item("necklace_03");
        ScriptShadows.add_item("necklace_04");
        ScriptShadows.add_item("necklace_05");
        ScriptShadows.add_item("necklace_06");
        ScriptShadows.add_item("necklace_07");
        ScriptShadows.add_item("necklace_08");
        ScriptShadows.add_item("necklace_09");
        ScriptShadows.add_item("necklace_10");
        ScriptShadows.add_item("necklace_11");
        ScriptShadows.add_item("necklace_12");
        ScriptShadows.add_item("necklace_13");
        ScriptShadows.add_item("necklace_14");
        ScriptShadows.add_item("necklace_15");
        ScriptShadows.add_item("necklace_16");
        ScriptShadows.add_item("necklace_17");
        ScriptShadows.add_item("necklace_18");
        ScriptShadows.add_item("necklace_19");
        ScriptShadows.add_item("necklace_20");
        ScriptShadows.add_item("necklace_21");
        ScriptShadows.add_item("necklace_22");
        ScriptShadows.add_item("necklace_23");
        ScriptShadows.add_item("necklace_24");
        ScriptShadows.add_item("necklace_25");
        ScriptShadows.add_item("necklace_26");
        ScriptShadows.add_item("necklace_27");
        ScriptShadows.add_item("necklace_28");
        ScriptShadows.add_item("necklace_29");
        ScriptShadows.add_item("necklace_leg_01");
        ScriptShadows.add_item("necklace_leg_02");
    }

    private void allRingsCommand()
    {
        // Only the listed ring numbers are added, so gaps such as 05 or 28 are left out, followed
        // by four leg_ ids and one special ring.
        ScriptShadows.add_item("ring_04");
        ScriptShadows.add_item("ring_06");
        ScriptShadows.add_item("ring_07");
        ScriptShadows.add_item("ring_08");
        ScriptShadows.add_item("ring_10");
        ScriptShadows.add_item("ring_12");
        ScriptShadows.add_item("ring_13");
        ScriptShadows.add_item("ring_14");
        ScriptShadows.add_item("ring_15");
        ScriptShadows.add_item("ring_16");
        ScriptShadows.add_item("ring_17");
        ScriptShadows.add_item("ring_18");
        ScriptShadows.add_item("ring_19");
        ScriptShadows.add_item("ring_20");
        ScriptShadows.add_item("ring_21");
        ScriptShadows.add_item("ring_22");
        ScriptShadows.add_item("ring_23");
        ScriptShadows.add_item("ring_24");
        ScriptShadows.add_item("ring_25");
        ScriptShadows.add_item("ring_26");
        ScriptShadows.add_item("ring_27");
        ScriptShadows.add_item("ring_29");
        ScriptShadows.add_item("ring_33");
        ScriptShadows.add_item("ring_34");
        ScriptShadows.add_item("ring_35");
        ScriptShadows.add_item("ring_36");
        ScriptShadows.add_item("ring_37");
        ScriptShadows.add_item("ring_38");
        ScriptShadows.add_item("ring_39");
        ScriptShadows.add_item("ring_40");
        ScriptShadows.add_item("ring_41");
        ScriptShadows.add_item("ring_42");
        ScriptShadows.add_item("ring_43");
        ScriptShadows.add_item("ring_44");
        ScriptShadows.add_item("ring_45");
        ScriptShadows.add_item("ring_46");
        ScriptShadows.add_item("ring_47");
        ScriptShadows.add_item("ring_48");
        ScriptShadows.add_item("ring_49");
        ScriptShadows.add_item("ring_50");
        ScriptShadows.add_item("ring_leg_01");
        ScriptShadows.add_item("ring_leg_02");
        ScriptShadows.add_item("ring_leg_03");
        ScriptShadows.add_item("ring_leg_04");
        ScriptShadows.add_item("ring_special_01");
    }

    private void allRuneBodiesCommand()
    {
        // Used by maxdevourer together with the rune helm and rune melee lists.
        ScriptShadows.add_item("rune_body_01");
        ScriptShadows.add_item("rune_body_02");
        ScriptShadows.add_item("rune_body_03");
        ScriptShadows.add_item("rune_body_04");
        ScriptShadows.add_item("rune_body_05");
        ScriptShadows.add_item("rune_body_06");
        ScriptShadows.add_item("rune_body_07");
        ScriptShadows.add_item("rune_body_08");
        ScriptShadows.add_item("rune_body_09");
        ScriptShadows.add_item("rune_body_10");
        ScriptShadows.add_item("rune_body_11");
        ScriptShadows.add_item("rune_body_12");
        ScriptShadows.add_item("rune_body_13");
        ScriptShadows.add_item("rune_body_14");
        ScriptShadows.add_item("rune_body_15");
        ScriptShadows.add_item("rune_body_16");
        ScriptShadows.add_item("rune_body_17");
        ScriptShadows.add_item("rune_body_leg_01");
        ScriptShadows.add_item("rune_body_leg_02");
    }

    private void allRuneHelmsCommand()
    {
        ScriptShadows.add_item("rune_helm_01");
        ScriptShadows.add_item("rune_helm_02");
        ScriptShadows.add_item("rune_helm_03");
        ScriptShadows.add_item("rune_helm_04");
        ScriptShadows.add_item("rune_helm_05");
        ScriptShadows.add_item("rune_helm_06");
        ScriptShadows.add_item("rune_helm_07");
        ScriptShadows.add_item("rune_helm_08");
        ScriptShadows.add_item("rune_helm_09");
        ScriptShadows.add_item("rune_helm_10");
        ScriptShadows.add_item("rune_helm_11");
        ScriptShadows.add_item("rune_helm_12");
        ScriptShadows.add_item("rune_helm_13");
        ScriptShadows.add_item("rune_helm_14");
        ScriptShadows.add_item("rune_helm_15");
        ScriptShadows.add_item("rune_helm_16");
        ScriptShadows.add_item("rune_helm_17");
        ScriptShadows.add_item("rune_helm_leg_01");
        ScriptShadows.add_item("rune_helm_leg_02");
    }

    private void allRuneMeleeCommand()
    {
        ScriptShadows.add_item("rune_melee_01");
        ScriptShadows.add_item("rune_melee_02");
        ScriptShadows.add_item("rune_melee_03");
        ScriptShadows.add_item("rune_melee_04");
        ScriptShadows.add_item("rune_melee_05");
        ScriptShadows.add_item("rune_melee_06");
        ScriptShadows.add_item("rune_melee_07");
        ScriptShadows.add_item("rune_melee_08");
        ScriptShadows.add_item("rune_melee_09");
        ScriptShadows.add_item("rune_melee_10");
        ScriptShadows.add_item("rune_melee_11");
        ScriptShadows.add_item("rune_melee_12");
        ScriptShadows.add_item("rune_melee_13");
        ScriptShadows.add_item("rune_melee_14");
        ScriptShadows.add_item("rune_melee_15");
        ScriptShadows.add_item("rune_melee_16");
        ScriptShadows.add_item("rune_melee_17");
        ScriptShadows.add_item("rune_melee_leg_01");
        ScriptShadows.add_item("rune_melee_leg_02");
    }

    private void allSebekanBodyCommand()
    {
        // Eight bodies plus one leg_ id; used by maxsebekan.
        ScriptShadows.add_item("sebekan_body_01");
        ScriptShadows.add_item("sebekan_body_02");
        ScriptShadows.add_item("sebekan_body_03");
        ScriptShadows.add_item("sebekan_body_04");
        ScriptShadows.add_item("sebekan_body_05");
        ScriptShadows.add_item("sebekan_body_06");
        ScriptShadows.add_item("sebekan_body_07");
        ScriptShadows.add_item("sebekan_body_08");
        ScriptShadows.add_item("sebekan_body_leg_01");
    }

    private void allSebekanHeadCommand()
    {
        ScriptShadows.add_item("sebekan_head_01");
        ScriptShadows.add_item("sebekan_head_02");
        ScriptShadows.add_item("sebekan_head_03");
        ScriptShadows.add_item("sebekan_head_04");
        ScriptShadows.add_item("sebekan_head_05");
        ScriptShadows.add_item("sebekan_head_06");
        ScriptShadows.add_item("sebekan_head_07");
        ScriptShadows.add_item("sebekan_head_08");
        ScriptShadows.add_item("sebekan_head_leg_01");
        ScriptShadows.add_item("sebekan_head_leg_02");
    }

    private void allShieldsCommand()
    {
        // Used by maxcarissa, maxdarius, maxfalon and maxshadowhand.
        ScriptShadows.add_item("shield_01");
        ScriptShadows.add_item("shield_02");
        ScriptShadows.add_item("shield_03");
        ScriptShadows.add_item("shield_04");
        ScriptShadows.add_item("shield_05");
        ScriptShadows.add_item("shield_06");
        ScriptShadows.add_item("shield_07");
        ScriptShadows.add_item("shield_08");
        ScriptShadows.add_item("shield_09");
        ScriptShadows.add_item("shield_10");
        ScriptShadows.add_item("shield_11");
        ScriptShadows.add_item("shield_12");
        ScriptShadows.add_item("shield_13");
        ScriptShadows.add_item("shield_14");
        ScriptShadows.add_item("shield_15");
        ScriptShadows.add_item("shield_16");
        ScriptShadows.add_item("shield_17");
        ScriptShadows.add_item("shield_leg_01");
    }

    private void allSoulstonesCommand()
    {
        // Used by all_soulstones: 29 numbered stones and two leg_ ids.
        ScriptShadows.add_item("soulstone_01");
        ScriptShadows.add_item("soulstone_02");
        ScriptShadows.add_item("soulstone_03");
        ScriptShadows.add_item("soulstone_04");
        ScriptShadows.add_item("soulstone_05");
        ScriptShadows.add_item("soulstone_06");
        ScriptShadows.add_item("soulstone_07");
        ScriptShadows.add_item("soulstone_08");
        ScriptShadows.add_item("soulstone_09");
        ScriptShadows.add_item("soulstone_10");
        ScriptShadows.add_item("soulstone_11");
        ScriptShadows.add_item("soulstone_12");
        ScriptShadows.add_item("soulstone_13");
        ScriptShadows.add_item("soulstone_14");
        ScriptShadows.add_item("soulstone_15");
        ScriptShadows.add_item("soulstone_16");
        ScriptShadows.add_item("soulstone_17");
        ScriptShadows.add_item("soulstone_18");
        ScriptShadows.add_item("soulstone_19");
        ScriptShadows.add_item("soulstone_20");
        ScriptShadows.add_item("soulstone_21");
        ScriptShadows.add_item("soulstone_22");
        ScriptShadows.add_item("soulstone_23");
        ScriptShadows.add_item("soulstone_24");
        ScriptShadows.add_item("soulstone_25");
        ScriptShadows.add_item("soulstone_26");
        ScriptShadows.add_item("soulstone_27");
        ScriptShadows.add_item("soulstone_28");
        ScriptShadows.add_item("soulstone_29");
        ScriptShadows.add_item("soulstone_leg_01");
        ScriptShadows.add_item("soulstone_leg_02");
    }

    private void allStaffsCommand()
    {
        // Each tier from 01 to 17 comes as four ids, the plain one and the _a, _e and _w variants,
        // followed by five leg_ ids.
        ScriptShadows.add_item("staff_01");
        ScriptShadows.add_item("staff_01_a");
        ScriptShadows.add_item("staff_01_e");
        ScriptShadows.add_item("staff_01_w");
        ScriptShadows.add_item("staff_02");
        ScriptShadows.add_item("staff_02_a");
        ScriptShadows.add_item("staff_02_e");
        ScriptShadows.add_item("staff_02_w");
        ScriptShadows.add_item("staff_03");
        ScriptShadows.add_item("staff_03_a");
        ScriptShadows.add_item("staff_03_e");
        ScriptShadows.add_item("staff_03_w");
        ScriptShadows.add_item("staff_04");
        ScriptShadows.add_item("staff_04_a");
        ScriptShadows.add_item("staff_04_e");
        ScriptShadows.add_item("staff_04_w");
        ScriptShadows.add_item("staff_05");
        ScriptShadows.add_item("staff_05_a");
        ScriptShadows.add_item("staff_05_e");
        ScriptShadows.add_item("staff_05_w");
        ScriptShadows.add_item("staff_06");
        ScriptShadows.add_item("staff_06_a");
        ScriptShadows.add_item("staff_06_e");
        ScriptShadows.add_item("staff_06_w");
        ScriptShadows.add_item("staff_07");
        ScriptShadows.add_item("staff_07_a");
        ScriptShadows.add_item("staff_07_e");
        ScriptShadows.add_item("staff_07_w");
        ScriptShadows.add_item("staff_08");
        ScriptShadows.add_item("staff_08_a");
        ScriptShadows.add_item("staff_08_e");
        ScriptShadows.add_item("staff_08_w");
        ScriptShadows.add_item("staff_09");
        ScriptShadows.add_item("staff_09_a");
        ScriptShadows.add_item("staff_09_e");
        ScriptShadows.add_item("staff_09_w");
        ScriptShadows.add_item("staff_10");
        ScriptShadows.add_item("staff_10_a");
        ScriptShadows.add_item("staff_10_e");
        ScriptShadows.add_item("staff_10_w");
        ScriptShadows.add_item("staff_11");
        ScriptShadows.add_item("staff_11_a");
        ScriptShadows.add_item("staff_11_e");
        ScriptShadows.add_item("staff_11_w");
        ScriptShadows.add_item("staff_12");
        ScriptShadows.add_item("staff_12_a");
        ScriptShadows.add_item("staff_12_e");
        ScriptShadows.add_item("staff_12_w");
        ScriptShadows.add_item("staff_13");
        ScriptShadows.add_item("staff_13_a");
        ScriptShadows.add_item("staff_13_e");
        ScriptShadows.add_item("staff_13_w");
        ScriptShadows.add_item("staff_14");
        ScriptShadows.add_item("staff_14_a");
        ScriptShadows.add_item("staff_14_e");
        ScriptShadows.add_item("staff_14_w");
        ScriptShadows.add_item("staff_15");
        ScriptShadows.add_item("staff_15_a");
        ScriptShadows.add_item("staff_15_e");
        ScriptShadows.add_item("staff_15_w");
        ScriptShadows.add_item("staff_16");
        ScriptShadows.add_item("staff_16_a");
        ScriptShadows.add_item("staff_16_e");
        ScriptShadows.add_item("staff_16_w");
        ScriptShadows.add_item("staff_17");
        ScriptShadows.add_item("staff_17_a");
        ScriptShadows.add_item("staff_17_e");
        ScriptShadows.add_item("staff_17_w");
        ScriptShadows.add_item("staff_leg_01");
        ScriptShadows.add_item("staff_leg_02");
        ScriptShadows.add_item("staff_leg_03");
        ScriptShadows.add_item("staff_leg_04");
        ScriptShadows.add_item("staff_leg_05");
    }

    private void allWaspBodiesCommand()
    {
        // maxwasp adds these bodies and the pincer list.
        ScriptShadows.add_item("wasp_body_01");
        ScriptShadows.add_item("wasp_body_02");
        ScriptShadows.add_item("wasp_body_03");
        ScriptShadows.add_item("wasp_body_04");
        ScriptShadows.add_item("wasp_body_05");
        ScriptShadows.add_item("wasp_body_06");
        ScriptShadows.add_item("wasp_body_07");
        ScriptShadows.add_item("wasp_body_08");
        ScriptShadows.add_item("wasp_body_leg_01");
    }

    private void allWaspPincersCommand()
    {
        ScriptShadows.add_item("wasp_pincer_01");
        ScriptShadows.add_item("wasp_pincer_02");
        ScriptShadows.add_item("wasp_pincer_03");
        ScriptShadows.add_item("wasp_pincer_04");
        ScriptShadows.add_item("wasp_pincer_05");
        ScriptShadows.add_item("wasp_pincer_06");
        ScriptShadows.add_item("wasp_pincer_07");
        ScriptShadows.add_item("wasp_pincer_08");
        ScriptShadows.add_item("wasp_pincer_leg_01");
    }

    private void allWoodBodiesCommand()
    {
        // maxwoodman adds these bodies, the wood hands, and the heavy blade and heavy blunt lists.
        ScriptShadows.add_item("wood_body_01");
        ScriptShadows.add_item("wood_body_02");
        ScriptShadows.add_item("wood_body_03");
        ScriptShadows.add_item("wood_body_04");
        ScriptShadows.add_item("wood_body_05");
        ScriptShadows.add_item("wood_body_06");
        ScriptShadows.add_item("wood_body_07");
        ScriptShadows.add_item("wood_body_08");
        ScriptShadows.add_item("wood_body_leg_01");
    }

    private void allWoodHandsCommand()
    {
        ScriptShadows.add_item("wood_hands_01");
        ScriptShadows.add_item("wood_hands_02");
        ScriptShadows.add_item("wood_hands_03");
        ScriptShadows.add_item("wood_hands_04");
        ScriptShadows.add_item("wood_hands_05");
        ScriptShadows.add_item("wood_hands_06");
        ScriptShadows.add_item("wood_hands_07");
        ScriptShadows.add_item("wood_hands_08");
        ScriptShadows.add_item("wood_hands_leg_01");
    }
}
