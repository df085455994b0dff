/*
 * Wraps InControl in a single static input layer. Two PlayerActionSet subclasses create the
 * actions, store them in VInput's static fields and give them default gamepad and keyboard/mouse
 * bindings. Create must run first: it builds the unsaved set before the rebindable one, because
 * the rebindable set's default gamepad bindings write to scroll actions owned by the unsaved set.
 * Each Update call does three things: it drives controller rumble, turns D-pad GUI presses into
 * EventSystem move events, and derives a game state whose change switches actions on or off. Only
 * the rebindable set goes through SaveBindings, LoadBindings, Serialize and Deserialize.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;

using FullSerializer;

using InControl;

/// <summary>
/// All state is static, so every caller shares one pair of action sets, one rumble timer and one
/// game state. The public action fields stay null until Create has run.
/// </summary>
public static class VInput 
{
    /// <summary>
    /// Rebindable set. Its constructor assigns the outer class's static action fields, so building
    /// a new instance replaces every action a caller may have cached earlier.
    /// </summary>
    private class ActionSet : PlayerActionSet
    {
        public ActionSet() 
        {
            // Passing true routes through the private overload below, which also records the
            // action in m_resetActions for ResetInput. Actions created without it keep their state
            // when input is reset; these include the direction parts of Move, Roll and
            // GamepadTarget and the composite actions themselves.
            RightMouseButton = CreatePlayerAction("Right Mouse button", true);

            Left = CreatePlayerAction("Move Left");
            Right = CreatePlayerAction("Move Right");
            Up = CreatePlayerAction("Move Up");
            Down = CreatePlayerAction("Move Down");
            // Two-axis actions take their parts as negative X, positive X, negative Y, positive Y.
            // So Down pushes Move's Y below zero and Up pushes it above zero.
            Move = CreateTwoAxisPlayerAction(Left, Right, Down, Up);

            RollLeft = CreatePlayerAction("Roll Left");
            RollRight = CreatePlayerAction("Roll Right");
            RollUp = CreatePlayerAction("Roll Up");
            RollDown = CreatePlayerAction("Roll Down");
            Roll = CreateTwoAxisPlayerAction(RollLeft, RollRight, RollDown, RollUp);
            RollPC = CreatePlayerAction("Roll PC");

            CharacterScreen = CreatePlayerAction("Character Screen");
            SkillScreen = CreatePlayerAction("Skill Screen");

            Fire1 = CreatePlayerAction("Fire1", true);
            Inventory = CreatePlayerAction("Inventory", true);

            Console = CreatePlayerAction("Console", true);
            Menu = CreatePlayerAction("Menu", true);

            Submit = CreatePlayerAction("Submit", true);
            Cancel = CreatePlayerAction("Cancel", true);

            RaidWindow = CreatePlayerAction("RaidWindow", true);
            Skill_1 = CreatePlayerAction("Skill_1", true);
            Skill_2 = CreatePlayerAction("Skill_2", true);
            Skill_3 = CreatePlayerAction("Skill_3", true);
            HealForCharg = CreatePlayerAction("HealForCharg", true);
            ManaForCharg = CreatePlayerAction("ManaForCharg", true);
            QuickLoad = CreatePlayerAction("QuickLoad", true);
            QuickSave = CreatePlayerAction("QuickSave", true);
            ToggleWalk = CreatePlayerAction("ToggleWalk", true);
            StationaryAttack = CreatePlayerAction("StationaryAttack", true);
            // The action is named Drop although the field is DestroyItem, so any lookup by action
            // name must use Drop.
            DestroyItem = CreatePlayerAction("Drop", true);

            InventoryRotateLeft = CreatePlayerAction("InventoryRotateLeft");
            InventoryRotateRight = CreatePlayerAction("InventoryRotateRight");
            // One-axis actions take the negative side first, so InventoryRotateLeft yields values
            // below zero and InventoryRotateRight values above zero.
            InventoryRotation = CreateOneAxisPlayerAction(InventoryRotateLeft, InventoryRotateRight);

            StatsSelectLeft = CreatePlayerAction("StatsSelectLeft");
            StatsSelectRight = CreatePlayerAction("StatsSelectRight");
            StatsSelect = CreateOneAxisPlayerAction(StatsSelectLeft, StatsSelectRight);

            InventoryZoomIn = CreatePlayerAction("InventoryZoomIn");
            InventoryZoomOut = CreatePlayerAction("InventoryZoomOut");
            // Zoom out is passed first and so is the negative side. With the defaults, right stick
            // down gives InventoryZoom a value below zero and right stick up a value above zero.
            InventoryZoom = CreateOneAxisPlayerAction(InventoryZoomOut, InventoryZoomIn);

            InventorySwitchLeft = CreatePlayerAction("InventorySwitchLeft", true);
            InventorySwitchRight = CreatePlayerAction("InventorySwitchRight", true);

            Equipped = CreatePlayerAction("Equipped", true);

            Button1 = CreatePlayerAction("Button1", true);
            Button2 = CreatePlayerAction("Button2", true);
            Button3 = CreatePlayerAction("Button3", true);
            Button4 = CreatePlayerAction("Button4", true);

            ZoomStart = CreatePlayerAction("ZoomStart", true);
            ZoomIn = CreatePlayerAction("ZoomIn", true);
            ZoomOut = CreatePlayerAction("ZoomOut", true);
            MapOpen = CreatePlayerAction("MapOpen", true);

            // The action is named SetTargeting; lookups by name use that string, not the field
            // name.
            EnableGamepadTargeting = CreatePlayerAction("SetTargeting", true);

            TargetLeft = CreatePlayerAction("Target Left");
            TargetRight = CreatePlayerAction("Target Right");
            TargetUp = CreatePlayerAction("Target Up");
            TargetDown = CreatePlayerAction("Target Down");
            GamepadTarget = CreateTwoAxisPlayerAction(TargetLeft, TargetRight, TargetDown, TargetUp);

            ItemHighlight = CreatePlayerAction("ItemHighlight", true);
            GuiLeft = CreatePlayerAction("GUI Move Left", true);
            GuiRight = CreatePlayerAction("GUI Move Right", true);
            GuiUp = CreatePlayerAction("GUI Move Up", true);
            GuiDown = CreatePlayerAction("GUI Move Down", true);

            GuiLSLeft = CreatePlayerAction("GUI LS Move Left", true);
            GuiLSRight = CreatePlayerAction("GUI LS Move Right", true);
            GuiLSUp = CreatePlayerAction("GUI LS Move Up", true);
            GuiLSDown = CreatePlayerAction("GUI LS Move Down", true);

            GuiRSLeft = CreatePlayerAction("GUI RS Move Left", true);
            GuiRSRight = CreatePlayerAction("GUI RS Move Right", true);
            GuiRSUp = CreatePlayerAction("GUI RS Move Up", true);
            GuiRSDown = CreatePlayerAction("GUI RS Move Down", true);

            JunkUnjunkPressed = CreatePlayerAction("GUI JunkUnjunkPressed", true);
            SellJunkPressed = CreatePlayerAction("GUI SellJunkPressed", true);

            GuiEnableSkillSwap = CreatePlayerAction("GuiEnableSkillSwap");
            GuiSubmit = CreatePlayerAction("GuiSubmit", true);

            ChatWheel = CreatePlayerAction("ChatWheel", true);

            SwitchActor = CreatePlayerAction("SwitchActor", true);        
            SwitchLeft = CreatePlayerAction("SwitchLeft", true);
            SwitchRight = CreatePlayerAction("SwitchRight", true);
            SwitchToActor1 = CreatePlayerAction("SwitchToActor1", true);
            SwitchToActor2 = CreatePlayerAction("SwitchToActor2", true);
            SwitchToActor3 = CreatePlayerAction("SwitchToActor3", true);
            SwitchToActor4 = CreatePlayerAction("SwitchToActor4", true);
            InventoryResurrection = CreatePlayerAction("InventoryResurrection", true);
            AddRemoveParty = CreatePlayerAction("AddRemoveParty", true);

            SwitchItemActivation = CreatePlayerAction("SwitchItemActivation", true);

            MapChangeWorld = CreatePlayerAction("MapChangeWorld");
            Item1 = CreatePlayerAction("Item1");
            // The field Gamepad_up holds the action named Item2.
            Gamepad_up = CreatePlayerAction("Item2");
            Item3 = CreatePlayerAction("Item3");
            Item4 = CreatePlayerAction("Item4");

            JournalScreen = CreatePlayerAction("JournalScreen");

            // Defaults are added during construction, so every set made by Create has bindings
            // before any saved string is loaded into it.
            AddDefaultGamepadBindings();
            AddDefaultKeyboardMouseBindings();

            // Lets mouse buttons be captured while an action listens for a new binding.
            ListenOptions.IncludeMouseButtons = true;
            // Runs for each input caught while an action listens for a new binding. Returning
            // false keeps that input from being bound; returning true lets InControl go on to add
            // it or reject it as a duplicate.
            ListenOptions.OnBindingFound = delegate ( PlayerAction action, BindingSource binding) 
            {
                // Escape ends listening without binding anything, so it works as the cancel key
                // during rebinding.
                if (binding == new KeyBindingSource(Key.Escape))
                {
                    action.StopListeningForBinding();
                    return false;
                }

                // Tab, left click, Return and both scroll wheel directions are refused, but
                // listening goes on, so the player must press something else. The defaults still
                // bind Return and the scroll wheel to several actions, so those bindings can come
                // only from defaults, not from rebinding.
                if (binding == new KeyBindingSource(Key.Tab) || 
                    binding == new MouseBindingSource(Mouse.LeftButton) ||
                    binding == new KeyBindingSource(Key.Return) ||
                    binding == new MouseBindingSource(Mouse.NegativeScrollWheel) ||
                    binding == new MouseBindingSource(Mouse.PositiveScrollWheel))
                {
                    return false;
                }

                return true;
            };
            // Tells the controls options screen first, if one exists, then any subscriber of
            // onInputBindingAdded.
            ListenOptions.OnBindingAdded += delegate (PlayerAction action, BindingSource binding) 
            {            
                Debug.Log("Binding added... " + binding.DeviceName + ": " + binding.Name);

                if (GuiControlsOptionsScreen.Instance)
                {
                    GuiControlsOptionsScreen.Instance.BindingAdded(action, binding);
                }

                if (VInput.onInputBindingAdded != null)
                {
                    VInput.onInputBindingAdded(action, binding);
                }
            };
            // Duplicate rejections are passed to the options screen through the helpers below.
            // Every rejection, whatever its reason, then goes to onInputBindingRejected and the
            // log.
            ListenOptions.OnBindingRejected += delegate (PlayerAction action, BindingSource binding, BindingSourceRejectionType reason) 
            {
                if (reason == BindingSourceRejectionType.DuplicateBindingOnActionSet)
                {
                    DuplicateBindingOnSet(binding);
                }
                else if (reason == BindingSourceRejectionType.DuplicateBindingOnAction)
                {
                    DuplicateBindingOnAction(binding);
                }

                if (VInput.onInputBindingRejected != null)
                {
                    VInput.onInputBindingRejected(action, binding, reason);
                }

                Debug.Log("Binding rejected... " + reason);
            };         
        }

        /// <summary>
        /// Delegates to the InControl set's Reset; VInput.ClearBindings calls this on both sets.
        /// </summary>
        public void ClearBindings()
        {
            Reset();
        }

        /// <summary>
        /// Several actions share one control; for example, Action1 is bound to Fire1, Submit,
        /// Equipped and Button1. SetGameState decides which of them are enabled: in the Gameplay
        /// state Action1 reaches Fire1 and Button1 but not Submit or Equipped, while in MessageBox
        /// it reaches all four.
        /// </summary>
        public void AddDefaultGamepadBindings()
        {
            Left.AddDefaultBinding(InputControlType.LeftStickLeft);
            Right.AddDefaultBinding(InputControlType.LeftStickRight);
            Up.AddDefaultBinding(InputControlType.LeftStickUp);
            Down.AddDefaultBinding(InputControlType.LeftStickDown);

            TargetRight.AddDefaultBinding(InputControlType.RightStickRight);
            TargetDown.AddDefaultBinding(InputControlType.RightStickDown);
            TargetLeft.AddDefaultBinding(InputControlType.RightStickLeft);
            TargetUp.AddDefaultBinding(InputControlType.RightStickUp);

            Fire1.AddDefaultBinding(InputControlType.Action1);
            Inventory.AddDefaultBinding(InputControlType.Start);
            Inventory.AddDefaultBinding(InputControlType.TouchPadTap);
            Menu.AddDefaultBinding(InputControlType.Back);

            Menu.AddDefaultBinding(InputControlType.Options);    // Ps4.

            Submit.AddDefaultBinding(InputControlType.Action1);
            Cancel.AddDefaultBinding(InputControlType.Action2);

            Skill_1.AddDefaultBinding(InputControlType.Action3);
            Skill_2.AddDefaultBinding(InputControlType.Action4);
            Skill_3.AddDefaultBinding(InputControlType.Action2);
            HealForCharg.AddDefaultBinding(InputControlType.LeftTrigger);
            ManaForCharg.AddDefaultBinding(InputControlType.RightTrigger);
            DestroyItem.AddDefaultBinding(InputControlType.Action3);

            // The right stick feeds both the Target actions and inventory rotation and zoom. The
            // Target actions are enabled in every state, while rotation and zoom are enabled only
            // in GUI and message box states.
            InventoryRotateLeft.AddDefaultBinding(InputControlType.RightStickLeft);
            InventoryRotateRight.AddDefaultBinding(InputControlType.RightStickRight);

            InventoryZoomIn.AddDefaultBinding(InputControlType.RightStickUp);
            InventoryZoomOut.AddDefaultBinding(InputControlType.RightStickDown);

            // These two actions belong to ActionSetNoBinding. Create builds that set first, so
            // both fields already hold actions when this line runs.
            ScrollUpGamepad.AddDefaultBinding(InputControlType.RightStickUp);
            ScrollDownGamepad.AddDefaultBinding(InputControlType.RightStickDown);

            // The triggers also drive HealForCharg and ManaForCharg. Those are enabled for
            // gameplay, while these two are enabled for GUI, so both pairs are live at once only
            // in the MessageBox state or when controlsOpened is set.
            InventorySwitchLeft.AddDefaultBinding(InputControlType.LeftTrigger);
            InventorySwitchRight.AddDefaultBinding(InputControlType.RightTrigger);

            StatsSelectLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
            StatsSelectRight.AddDefaultBinding(InputControlType.LeftStickRight);

            Equipped.AddDefaultBinding(InputControlType.Action1);

            Button1.AddDefaultBinding(InputControlType.Action1);
            Button2.AddDefaultBinding(InputControlType.Action2);
            Button3.AddDefaultBinding(InputControlType.Action3);
            Button4.AddDefaultBinding(InputControlType.Action4);

            GuiLeft.AddDefaultBinding(InputControlType.DPadLeft);
            GuiRight.AddDefaultBinding(InputControlType.DPadRight);
            GuiUp.AddDefaultBinding(InputControlType.DPadUp);
            GuiDown.AddDefaultBinding(InputControlType.DPadDown);

            GuiLSLeft.AddDefaultBinding(InputControlType.LeftStickLeft);
            GuiLSRight.AddDefaultBinding(InputControlType.LeftStickRight);
            GuiLSUp.AddDefaultBinding(InputControlType.LeftStickUp);
            GuiLSDown.AddDefaultBinding(InputControlType.LeftStickDown);

            GuiRSLeft.AddDefaultBinding(InputControlType.RightStickLeft);
            GuiRSRight.AddDefaultBinding(InputControlType.RightStickRight);
            GuiRSUp.AddDefaultBinding(InputControlType.RightStickUp);
            GuiRSDown.AddDefaultBinding(InputControlType.RightStickDown);

            JunkUnjunkPressed.AddDefaultBinding(InputControlType.RightStickButton);
            SellJunkPressed.AddDefaultBinding(InputControlType.LeftStickButton);

            GuiEnableSkillSwap.AddDefaultBinding(InputControlType.RightStickButton);
            GuiSubmit.AddDefaultBinding(InputControlType.Action3);

            ChatWheel.AddDefaultBinding(InputControlType.DPadDown);

            SwitchActor.AddDefaultBinding(InputControlType.LeftBumper);
            SwitchLeft.AddDefaultBinding(InputControlType.LeftBumper);
            SwitchRight.AddDefaultBinding(InputControlType.RightBumper);
            InventoryResurrection.AddDefaultBinding(InputControlType.DPadUp);
            AddRemoveParty.AddDefaultBinding(InputControlType.Action4);

            SwitchItemActivation.AddDefaultBinding(InputControlType.DPadRight);

            EnableGamepadTargeting.AddDefaultBinding(InputControlType.RightStickButton);

            JournalScreen.AddDefaultBinding(InputControlType.DPadLeft);

            // DPadDown reaches GuiDown, ChatWheel, Item4 and MapOpen. Only GuiDown is switched off
            // by SetGameState, so in gameplay the others still see the press.
            Gamepad_up.AddDefaultBinding(InputControlType.DPadUp);
            Item3.AddDefaultBinding(InputControlType.DPadRight);
            Item4.AddDefaultBinding(InputControlType.DPadDown);
            MapOpen.AddDefaultBinding(InputControlType.DPadDown);
        }

        /// <summary>
        /// Keyboard defaults reuse keys as well. Escape drives both Menu and Cancel, and Return
        /// drives Submit, GuiSubmit, Equipped and MapChangeWorld, with SetGameState choosing which
        /// of them are enabled.
        /// </summary>
        public void AddDefaultKeyboardMouseBindings()
        {
            Skill_1.AddDefaultBinding(Key.Q);
            Skill_2.AddDefaultBinding(Key.W);
            Skill_3.AddDefaultBinding(Key.E);
            HealForCharg.AddDefaultBinding(Key.Key2);
            ManaForCharg.AddDefaultBinding(Key.Key3);

            SwitchItemActivation.AddDefaultBinding(Key.LeftAlt);

            Console.AddDefaultBinding(Key.Backquote);
            Menu.AddDefaultBinding(Key.Escape);

            Submit.AddDefaultBinding(Key.Return);
            Cancel.AddDefaultBinding(Key.Escape);

            ZoomIn.AddDefaultBinding(Key.PadPlus);
            ZoomOut.AddDefaultBinding(Key.PadMinus);

            GuiSubmit.AddDefaultBinding(Key.Return);
            // InControl's Key.Control stands for either control key rather than one side.
            RollPC.AddDefaultBinding(Key.Control);
            MapOpen.AddDefaultBinding(Key.M);

            Inventory.AddDefaultBinding(Key.I);

            InventorySwitchLeft.AddDefaultBinding(Key.LeftArrow);
            InventorySwitchRight.AddDefaultBinding(Key.RightArrow);
            Equipped.AddDefaultBinding(Key.Return);

            CharacterScreen.AddDefaultBinding(Key.C);

            SkillScreen.AddDefaultBinding(Key.T);

            SwitchToActor1.AddDefaultBinding(Key.A);
            SwitchToActor2.AddDefaultBinding(Key.S);
            SwitchToActor3.AddDefaultBinding(Key.D);
            SwitchToActor4.AddDefaultBinding(Key.F);

            MapChangeWorld.AddDefaultBinding(Key.Return);
            JournalScreen.AddDefaultBinding(Key.J);

            QuickSave.AddDefaultBinding(Key.F5);
            QuickLoad.AddDefaultBinding(Key.F9);
            StationaryAttack.AddDefaultBinding(Key.LeftShift);
            ToggleWalk.AddDefaultBinding(Key.Z);

            RightMouseButton.AddDefaultBinding(Mouse.RightButton);
            SwitchLeft.AddDefaultBinding(Mouse.NegativeScrollWheel);
            SwitchRight.AddDefaultBinding(Mouse.PositiveScrollWheel);

        }

        /// <summary>
        /// Clears the current pressed state of only those actions recorded by the resettable
        /// overload; their bindings stay as they are.
        /// </summary>
        public void ResetInput()
        {
            foreach (PlayerAction action in m_resetActions)
            {
                action.ResetState();
            }
        }

        /// <summary>
        /// Wraps the base CreatePlayerAction. Because m_resetActions is a set, recording the same
        /// action twice has no effect.
        /// </summary>
        PlayerAction CreatePlayerAction(string name, bool resettable)
        {
            PlayerAction action = CreatePlayerAction(name);

            if (resettable)
            {
                m_resetActions.Add(action);
            }

            return action;
        }

        /// <summary>
        /// Forwards the binding only while the options screen exists; with no screen, nothing more
        /// happens here.
        /// </summary>
        void DuplicateBindingOnSet(BindingSource binding)
        {
            if (GuiControlsOptionsScreen.Instance)
            {
                GuiControlsOptionsScreen.Instance.DuplicateBindingOnSet(binding);
            }            
        }

        void DuplicateBindingOnAction(BindingSource binding)
        {
            if (GuiControlsOptionsScreen.Instance)
            {
                GuiControlsOptionsScreen.Instance.DuplicateBindingOnSet(binding);
            }
        }

        /// <summary>
        /// Filled during construction. Each new ActionSet starts with an empty set, so ResetInput
        /// touches only actions of the current set.
        /// </summary>
        HashSet<PlayerAction> m_resetActions = new HashSet<PlayerAction>();
    }

    /// <summary>
    /// Holds actions whose bindings are not saved: SaveBindings, LoadBindings, Serialize,
    /// Deserialize and ResetInput all use only m_actionSet. These actions therefore get their
    /// bindings from the defaults below at each Create, and their pressed state is not cleared by
    /// ResetInput.
    /// </summary>
    class ActionSetNoBinding : PlayerActionSet
    {
        public ActionSetNoBinding()
        {
            ConsoleButton1 = CreatePlayerAction("ConsoleButton1");
            ConsoleButton2 = CreatePlayerAction("ConsoleButton2");

            PuzzleSwitchMode = CreatePlayerAction("PuzzleSwitchMode");
            PuzzleSwitchModeBack = CreatePlayerAction("PuzzleSwitchModeBack");
            PuzzleActionLeft = CreatePlayerAction("PuzzleActionLeft");
            PuzzleActionRight = CreatePlayerAction("PuzzleActionRight");
            PuzzleActionReset = CreatePlayerAction("PuzzleActionReset");
            PuzzleExit = CreatePlayerAction("PuzzleExit");

            MapReset = CreatePlayerAction("MapReset");
            MapResetZoom = CreatePlayerAction("MapResetZoom");

            ScrollUpGamepad = CreatePlayerAction("ScrollUpGamepad");
            ScrollDownGamepad = CreatePlayerAction("ScrollDownGamepad"); 
            // Up is the negative side, so ScrollGamepad reads below zero when the right stick is
            // pushed up. That stick binding is added by ActionSet, not by this set.
            ScrollGamepad = CreateOneAxisPlayerAction(ScrollUpGamepad, ScrollDownGamepad);

            ScrollUpMouse = CreatePlayerAction("ScrollUpMouse");
            ScrollDownMouse = CreatePlayerAction("ScrollDownMouse");
            // Same layout: a positive wheel step fires ScrollUpMouse and so gives ScrollMouse a
            // value below zero.
            ScrollMouse = CreateOneAxisPlayerAction(ScrollUpMouse, ScrollDownMouse);

            ScrollUpKeyboard = CreatePlayerAction("ScrollUpKeyboard");
            ScrollDownKeyboard = CreatePlayerAction("ScrollDownKeyboard");  
            ScrollKeyboard = CreateOneAxisPlayerAction(ScrollUpKeyboard, ScrollDownKeyboard);

            MenuCharacterRotationLeft = CreatePlayerAction("MenuCharacterRotationLeft");
            MenuCharacterRotationRight = CreatePlayerAction("MenuCharacterRotationRight");
            MenuCharacterRotation = CreateOneAxisPlayerAction(MenuCharacterRotationLeft, MenuCharacterRotationRight);

            AddDefaultGamepadBindings();
            AddDefaultKeyboardMouseBindings();
        }

        public void ClearBindings()
        {
            Reset();
        }

        public void AddDefaultGamepadBindings()
        {
            // LeftStickButton is bound to ConsoleButton1, PuzzleSwitchMode and MapReset at once.
            // SetGameState switches none of them, so all three report the press and the caller
            // decides which one matters.
            ConsoleButton1.AddDefaultBinding(InputControlType.LeftStickButton);
            ConsoleButton2.AddDefaultBinding(InputControlType.DPadUp);

            PuzzleSwitchMode.AddDefaultBinding(InputControlType.LeftStickButton);
            PuzzleActionLeft.AddDefaultBinding(InputControlType.LeftBumper);
            PuzzleActionRight.AddDefaultBinding(InputControlType.RightBumper);
            PuzzleActionReset.AddDefaultBinding(InputControlType.Action4);
            PuzzleExit.AddDefaultBinding(InputControlType.Action2);

            MapReset.AddDefaultBinding(InputControlType.LeftStickButton);
            MapResetZoom.AddDefaultBinding(InputControlType.RightStickButton);

            MenuCharacterRotationLeft.AddDefaultBinding(InputControlType.RightStickLeft);
            MenuCharacterRotationRight.AddDefaultBinding(InputControlType.RightStickRight);
        }

        public void AddDefaultKeyboardMouseBindings()
        {
            PuzzleSwitchMode.AddDefaultBinding(Key.W);
            PuzzleActionLeft.AddDefaultBinding(Key.A);
            PuzzleActionRight.AddDefaultBinding(Key.D);
            PuzzleActionReset.AddDefaultBinding(Key.R);
            PuzzleExit.AddDefaultBinding(Key.Escape);

            MapReset.AddDefaultBinding(Mouse.RightButton);
            MapResetZoom.AddDefaultBinding(Mouse.MiddleButton);

            // The wheel drives both scrolling and character rotation. A positive step is
            // ScrollUpMouse and MenuCharacterRotationLeft, the negative side of both ScrollMouse
            // and MenuCharacterRotation.
            ScrollUpMouse.AddDefaultBinding(Mouse.PositiveScrollWheel);
            ScrollDownMouse.AddDefaultBinding(Mouse.NegativeScrollWheel);

            ScrollUpKeyboard.AddDefaultBinding(Key.UpArrow);
            ScrollDownKeyboard.AddDefaultBinding(Key.DownArrow);

            MenuCharacterRotationLeft.AddDefaultBinding(Mouse.PositiveScrollWheel);
            MenuCharacterRotationRight.AddDefaultBinding(Mouse.NegativeScrollWheel);
        }
    }

    // The name of the windows joystick is "Wireless Controller"
    const string GamepadNamePs4 = "wireless";
    /// <summary>
    /// Both names are matched by CurrentGamepadType as case-insensitive substrings of joystick
    /// names.
    /// </summary>
    const string GamepadNameSwitch = "pro";

    public enum GamepadType
    {
        XBox,
        PS4,
        Switch
    }

    /// <summary>
    /// Checks joysticks 1 to 4 in order and returns the first whose numbered button went down this
    /// frame, or -1 if none did. For button 3 it checks names such as "joystick 2 button 3".
    /// </summary>
    public static int WasJoystickButtonPressed(int button)
    {
        for (int i = 1; i <= 4; i++)
        {
            if (Input.GetButtonDown("joystick " + i + " button " + button))
            {
                return i;
            }
        }

        return -1;
    }

    /// <summary>
    /// Returns the first joystick, 1 to 4, whose raw reading on the named analog axis is beyond 0.1
    /// in either direction, or -1 if none is. A reading of -0.25 counts; 0.05 does not.
    /// </summary>
    public static int WasJoystickAxisMoved(int axis)
    {
        for (int i = 1; i <= 4; i++)
        {
            if (Mathf.Abs(Input.GetAxisRaw("joystick " + i + " analog " + axis)) > 0.1f)
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Must run before any member that reads actions or bindings. ActionSetNoBinding is built first
    /// because ActionSet's default gamepad bindings write to its ScrollUpGamepad and
    /// ScrollDownGamepad; on a first call in the other order those fields would be null. Calling
    /// Create again replaces both sets and every action field, while the last input type is copied
    /// over from the old set.
    /// </summary>
    public static void Create()
    {
        m_actionSetNoBinding = new ActionSetNoBinding();

        ActionSet oldActionSet = m_actionSet;

        m_actionSet = new ActionSet();

        if (oldActionSet != null)
        {
            m_actionSet.LastInputType = oldActionSet.LastInputType;
        }
    }

    /// <summary>
    /// Each set is checked for null, so this does nothing before Create.
    /// </summary>
    public static void ClearBindings()
    {
        if (m_actionSet != null)
        {
            m_actionSet.ClearBindings();
        }

        if (m_actionSetNoBinding != null)
        {
            m_actionSetNoBinding.ClearBindings();
        }
    }

    /// <summary>
    /// Adds defaults to both sets but clears nothing itself; ClearBindings is a separate call.
    /// </summary>
    public static void DefaultBindings()
    {
        if (m_actionSet != null)
        {
            m_actionSet.AddDefaultGamepadBindings();
            m_actionSet.AddDefaultKeyboardMouseBindings();
        }

        if (m_actionSetNoBinding != null)
        {
            m_actionSetNoBinding.AddDefaultGamepadBindings();
            m_actionSetNoBinding.AddDefaultKeyboardMouseBindings();
        }
    }

    /// <summary>
    /// Hands the string to the rebindable set's Load. ActionSetNoBinding keeps its defaults, and
    /// nothing happens before Create.
    /// </summary>
    public static void LoadBindings(string name)
    {
        if (m_actionSet != null)
        {
            m_actionSet.Load(name);
        }
    }

    /// <summary>
    /// Returns the rebindable set's saved bindings, or an empty string before Create. LoadBindings
    /// takes this string back.
    /// </summary>
    public static string SaveBindings()
    {
        if (m_actionSet != null)
        {
            return m_actionSet.Save();
        }

        return string.Empty;
    }

    /// <summary>
    /// Maps the last binding source type to a device: key or mouse gives KeyboardMouse, device
    /// gives Gamepad, and any other type also gives KeyboardMouse. None is returned only before
    /// Create. The Vibrate overloads read this to skip rumble when keyboard and mouse were used
    /// last.
    /// </summary>
    public static InputDevice lastActiveDevice
    {
        get
        {
            if (m_actionSet == null)
            {
                return InputDevice.None;
            }

            switch (m_actionSet.LastInputType)
            {
                case BindingSourceType.KeyBindingSource:
                case BindingSourceType.MouseBindingSource:
                    return InputDevice.KeyboardMouse;

                case BindingSourceType.DeviceBindingSource:
                    return InputDevice.Gamepad;

                default:
                    return InputDevice.KeyboardMouse;
            }
        }
    }

    /// <summary>
    /// Gives direct access to the set's last input type; unlike lastActiveDevice, it expects Create
    /// to have run.
    /// </summary>
    public static BindingSourceType bindingSource
    {
        get
        {
            return m_actionSet.LastInputType;
        }

        set
        {
            m_actionSet.LastInputType = value;
        }
    }

    /// <summary>
    /// Scans joystick names in slot order, skipping empty ones, and returns on the first name that
    /// contains either substring. Within one name the PS4 test comes first. With no match, or no
    /// joysticks, the result is XBox, so any controller whose name lacks both substrings is treated
    /// as XBox.
    /// </summary>
    public static GamepadType CurrentGamepadType
    {
        get
        {
            string[] joysticks = Input.GetJoystickNames();
            int n = joysticks.Length;
            if ((joysticks != null) && (n > 0))
            {
                for (int i = 0; i < n; ++i)
                {
                    string name = joysticks[i];
                    if (string.IsNullOrEmpty(name))
                    {
                        continue;
                    }

                    if (Utils.Contains(name, GamepadNamePs4, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return GamepadType.PS4;
                    }
                    else if (Utils.Contains(name, GamepadNameSwitch, System.StringComparison.OrdinalIgnoreCase))
                    {
                        return GamepadType.Switch;
                    }
                }
            }

            return GamepadType.XBox;
        }
    }

    /// <summary>
    /// Skipping is off while a travelog is recording. Otherwise any key or mouse button going down
    /// this frame counts, as does a press of Skill_1.
    /// </summary>
    public static bool CheckForSkip()
    {
        if (TravelogScript.isTravelogRecording) return false;
        return Input.anyKeyDown || Skill_1.WasPressed;
    }

	/// <summary>
	/// A key or mouse button going down this frame updates the last input type; stick movement
	/// alone does not, since it is not a key press. If any of joystick buttons 0 to 19 is held, the
	/// type becomes a device source; otherwise it becomes a key source, so a mouse click counts as
	/// keyboard input. Expects Create to have run.
	/// </summary>
	public static void CheckForLastInput()
	{
        if (Input.anyKeyDown)
        {
            // This is a bit hacky as it suggests that we don't have an actual action for which kind of input type was last active, but just key codes.

            if (
                // 0-19
                Input.GetKey(KeyCode.JoystickButton0)
                || Input.GetKey(KeyCode.JoystickButton1)
                || Input.GetKey(KeyCode.JoystickButton2)
                || Input.GetKey(KeyCode.JoystickButton3)
                || Input.GetKey(KeyCode.JoystickButton4)
                || Input.GetKey(KeyCode.JoystickButton5)
                || Input.GetKey(KeyCode.JoystickButton6)
                || Input.GetKey(KeyCode.JoystickButton7)
                || Input.GetKey(KeyCode.JoystickButton8)
                || Input.GetKey(KeyCode.JoystickButton9)
                || Input.GetKey(KeyCode.JoystickButton10)
                || Input.GetKey(KeyCode.JoystickButton11) 
                || Input.GetKey(KeyCode.JoystickButton12)
                || Input.GetKey(KeyCode.JoystickButton13)
                || Input.GetKey(KeyCode.JoystickButton14)
                || Input.GetKey(KeyCode.JoystickButton15)
                || Input.GetKey(KeyCode.JoystickButton16)
                || Input.GetKey(KeyCode.JoystickButton17)
                || Input.GetKey(KeyCode.JoystickButton18)
                || Input.GetKey(KeyCode.JoystickButton19)
                )
            {
                // The test is whether a button is held, not whether it was just pressed. A gamepad
                // button kept down while a keyboard key goes down therefore still marks device
                // input.
                m_actionSet.LastInputType = BindingSourceType.DeviceBindingSource;
            }
            else
            {
                m_actionSet.LastInputType = BindingSourceType.KeyBindingSource;
            }
        }
	}

    /// <summary>
    /// Clears Unity's input axes, then stores the next frame number in
    /// CustomInputModule.LastSubmitFrame, then clears the pressed state of ActionSet's resettable
    /// actions. The actions of ActionSetNoBinding are not reset.
    /// </summary>
    public static void ResetInput()
	{
        Input.ResetInputAxes();
        // Frame number plus one, so for example at frame 500 the stored value is 501.
        CustomInputModule.LastSubmitFrame = Time.frameCount + 1;

        if (m_actionSet != null)
        {
            m_actionSet.ResetInput();
        }
	}

    /// <summary>
    /// Skips rumble when vibration is off in the options, when rumbleEnabled is false, when the
    /// mouse is in use or keyboard and mouse were used last, or when the duration is not positive.
    /// Each accepted call overwrites the motor values and the timer left by earlier calls rather
    /// than adding to them.
    /// </summary>
    public static void Vibrate(float intensity, float duration)
    {
        if (GameplayOptions.Instance && !GameplayOptions.Instance.vibrationsEnabled)
        {
            return;
        }

        if (!m_rumbleEnabled)
        {
            return;
        }

        if (Game.mouseEnabled || lastActiveDevice == InputDevice.KeyboardMouse)
        {
            return;
        }

        if (duration <= 0f)
        {
            return;
        }

        // Motors take intensity times the current attenuation, and the call then halves
        // attenuation. For example, three calls at intensity 1 in one frame set the motors to 1,
        // then 0.5, then 0.25, and leave attenuation at 0.125.
        m_rumbleLeftMotor = intensity * m_vibrationAttenuation;
        m_rumbleRightMotor = intensity * m_vibrationAttenuation;
        m_rumbleTimer = Mathf.Clamp(duration, 0f, MaxVibrationDuration);

        // UpdateRumble regrows this at 0.25 per second, so a drop from 1 to 0.5 takes two seconds
        // to recover fully.
        m_vibrationAttenuation *= 0.5f;
    }
    /// <summary>
    /// Same gates, clamping and attenuation as the single-intensity overload, except that
    /// Game.mouseEnabled is not checked. The two motors are scaled separately.
    /// </summary>
    public static void Vibrate(float leftMotor, float rightMotor, float duration)
    {
        if (GameplayOptions.Instance && !GameplayOptions.Instance.vibrationsEnabled)
        {
            return;
        }

        if (!m_rumbleEnabled || lastActiveDevice == InputDevice.KeyboardMouse)
        {
            return;
        }

        if (duration <= 0f)
        {
            return;
        }

        m_rumbleLeftMotor = leftMotor * m_vibrationAttenuation;
        m_rumbleRightMotor = rightMotor * m_vibrationAttenuation;
        m_rumbleTimer = Mathf.Clamp(duration, 0f, MaxVibrationDuration);

        m_vibrationAttenuation *= 0.5f;
    }

    /// <summary>
    /// Same gates as the other overloads; here the motors are set from direction rather than from
    /// one strength. Both world points are projected through the camera, and each motor gets the
    /// angle between the resulting direction and screen left or right.
    /// </summary>
    public static void Vibrate(float intensity, Camera camera, Vector3 source, Vector3 actor, float duration)
    {
        if (GameplayOptions.Instance && !GameplayOptions.Instance.vibrationsEnabled)
        {
            return;
        }

        if (!m_rumbleEnabled || lastActiveDevice == InputDevice.KeyboardMouse)
        {
            return;
        }

        if (duration <= 0f)
        {
            return;
        }
        
        Vector3 sourcePos = camera.WorldToScreenPoint(source);
        Vector3 actorPos = camera.WorldToScreenPoint(actor);

        Vector3 direction = Utils.DirectionTo(actorPos, sourcePos).normalized;

        for (int i = 0; i < 2; i++)
        {
            // The angle runs from 0 to 180, so the value runs from 0 to 2 before attenuation. A
            // direction pointing straight right gives 180/90 = 2 on the left motor and 0 on the
            // right; a direction pointing straight up gives 1 on both.
            float degree = Mathf.Abs(Vector3.Angle(i == 0 ? Vector3.left : Vector3.right, direction)) / 90.0f;
            
            if (i == 0)
            {
                m_rumbleLeftMotor = degree * m_vibrationAttenuation;
            }
            else
            {
                m_rumbleRightMotor = degree * m_vibrationAttenuation;
            }
        }
        
        m_rumbleTimer = Mathf.Clamp(duration, 0f, MaxVibrationDuration);

        m_vibrationAttenuation *= 0.5f;
    }

    /// <summary>
    /// Stops rumble at once and restores full attenuation, so the next Vibrate call runs at full
    /// strength. Any exception from finding or calling the device is caught and ignored.
    /// </summary>
    public static void ResetVibration()
    {
        m_rumbleTimer = 0.0f;

        m_vibrationAttenuation = 1.0f;

        if (m_actionSet != null)
        {
            try
            {
                // Uses the set's own device when it has one, otherwise InControl's active device;
                // UpdateRumble picks its device the same way.
                InControl.InputDevice device = (m_actionSet.Device == null) ? InputManager.ActiveDevice : m_actionSet.Device;
                if (device)
                {
                    device.Vibrate(0.0f, 0.0f);
                }
            }
            catch (System.Exception)
            {

            }
        }
    }

    /// <summary>
    /// Call once per frame after Create. Rumble is handled first, then GUI navigation, then the
    /// game-state check, which calls SetGameState only when the state has changed.
    /// </summary>
    public static void Update()
	{
        UpdateRumble();
        UpdateUI();
        UpdateGameState();      
	}

    /// <summary>
    /// Attenuation always grows first, by 0.25 per unscaled second, capped at 1. The timer counts
    /// down in unscaled time, so a time scale of 0 does not stop it.
    /// </summary>
    static void UpdateRumble()
    {
        m_vibrationAttenuation = Mathf.Clamp01(m_vibrationAttenuation + Time.unscaledDeltaTime * 0.25f);

        if (m_rumbleTimer > 0.0f)
        {
            // The motors are scaled by 1 minus the remaining time over m_rumbleDuration. With 0.75
            // seconds left the scale is 0.25; with 0.25 seconds left it is 0.75.
            float multiplier = 1f - (m_rumbleTimer / m_rumbleDuration);

            InControl.InputDevice device = null;

            if (m_actionSet != null)
            {
                device = (m_actionSet.Device == null) ? InputManager.ActiveDevice : m_actionSet.Device;
                if (device)
                {
                    device.Vibrate(m_rumbleLeftMotor * multiplier, m_rumbleRightMotor * multiplier);
                }
            }

            m_rumbleTimer -= Time.unscaledDeltaTime;
            // Having no device also ends the rumble, so the timer does not keep running until a
            // controller appears.
            if (m_rumbleTimer <= 0.0f || device == null)
            {
                m_rumbleTimer = 0.0f;

                if (device)
                {
                    device.Vibrate(0.0f);
                }
            }          
        }
    }
    
    /// <summary>
    /// Turns the D-pad-bound GUI actions into a Unity move event on the selected object. Nothing is
    /// sent when no EventSystem exists or no object is selected.
    /// </summary>
    static void UpdateUI()
    {
        if (GuiUp.WasPressed || GuiDown.WasPressed || GuiLeft.WasPressed || GuiRight.WasPressed)
        {
            if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != null)
            {
                AxisEventData eventData = new AxisEventData(EventSystem.current);
                
                // Only one direction is sent per frame, tested in the order Up, Down, Left, Right,
                // so pressing Up and Left together moves up.
                if (GuiUp.WasPressed)
                {
                    eventData.moveDir = MoveDirection.Up;
                }
                else if (GuiDown.WasPressed)
                {
                    eventData.moveDir = MoveDirection.Down;
                }
                else if (GuiLeft.WasPressed)
                {
                    eventData.moveDir = MoveDirection.Left;
                }
                else if (GuiRight.WasPressed)
                {
                    eventData.moveDir = MoveDirection.Right;
                }
                
                ExecuteEvents.Execute(EventSystem.current.currentSelectedGameObject, eventData, ExecuteEvents.moveHandler);
            }
        }
    }
    
    /// <summary>
    /// A visible message box or tutorial message takes priority. Otherwise the state is Gameplay
    /// only when a game instance and a player exist and the player is not ignoring input, and
    /// GuiOrMenus in every other case.
    /// </summary>
    static void UpdateGameState()
    {
        GameState newState = GameState.GuiOrMenus;

        if (MessageBox.visible || TutorialMessage.visible)
        {
            newState = GameState.MessageBox;
        }
        else if (Game.Instance != null && Game.player != null && !Game.player.IsIgnoreInput(true))
        {
            newState = GameState.Gameplay;
        }

        // m_gameState starts as None, which this method never produces, so the first Update always
        // applies a state.
        if (m_gameState != newState)
        {
            SetGameState(newState);
        }
    }

    static void UpdateSocialInput()
    {
        if (Input.GetKeyDown(KeyCode.F8))
        {

            string url = "https://steamcommunity.com/app/YOUR_APP_ID/discussions/1/";

            if (Steamworks.SteamAPI.IsSteamRunning() && Steamworks.SteamUtils.IsOverlayEnabled())
            {
                Steamworks.SteamFriends.ActivateGameOverlayToWebPage(url);
            }
            else
            {
                Application.OpenURL(url);
            }

            GameAnalytics.OnSocialFeatureAccessed("community");
        }  
        else if (Input.GetKeyDown(KeyCode.F10))
        {
            UnityUtils.MailTo("support@studio.example", GFLanguageManager.GetText(202849), GFLanguageManager.GetText(202850));  
        }
    }

    /// <summary>
    /// Setting this to false blocks new rumble in every Vibrate overload but does not stop rumble
    /// already running; ResetVibration does that.
    /// </summary>
    public static bool rumbleEnabled
    {
        get
        {
            return m_rumbleEnabled;
        }

        set
        {
            m_rumbleEnabled = value;
        }
    }

    public static bool gamepadConnectedOrConsole
    {
        get
        {
            return gamepadConnected;
        }
    }

    /// <summary>
    /// Uses InControl's device list when it exists, and then any device in that list counts.
    /// </summary>
    public static bool gamepadConnected
    {
        get
        {
            if (InputManager.Devices != null)
            {
                return InputManager.Devices.Count > 0;
            }
            
            // Only without that list does the check fall back to Unity's joystick names, where any
            // non-empty name counts as connected.
            string[] joystickNames = Input.GetJoystickNames();

            if (joystickNames == null)
            {
                return false;
            }

            for (int i = 0; i < joystickNames.Length; i++)
            {
                if (joystickNames[i].Length > 0)
                {
                    return true;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// Reapplies the enable flags for the current state. This is needed after controlsOpened
    /// changes, because Update calls SetGameState only when the state itself changes.
    /// </summary>
    public static void RefreshGameState()
    {
        SetGameState(m_gameState);
    }

    /// <summary>
    /// Directional, targeting and roll actions stay enabled in every state. Actions not listed
    /// here, such as Item1, JournalScreen, QuickSave, QuickLoad and the puzzle actions, keep
    /// whatever Enabled value they already had.
    /// </summary>
    static void SetGameState(GameState state)
    {
        m_gameState = state;

        // Gameplay gives gameplay true and gui false, and GuiOrMenus gives the reverse. MessageBox
        // sets both to true, so actions limited to either one are on while a message shows. None,
        // reached through RefreshGameState before the first Update, leaves both false.
        bool gameplay = state == GameState.Gameplay || state == GameState.MessageBox;
        bool gui = state == GameState.GuiOrMenus || state == GameState.MessageBox;

        // Directional movement actions

        Left.Enabled = true;
        Right.Enabled = true;
        Up.Enabled = true;
        Down.Enabled = true;
        Move.Enabled = true;
        
        TargetLeft.Enabled = true;
        TargetRight.Enabled = true;
        TargetUp.Enabled = true;
        TargetDown.Enabled = true;
        GamepadTarget.Enabled = true;

        RollLeft.Enabled = true;
        RollRight.Enabled = true;
        RollUp.Enabled = true;
        RollDown.Enabled = true;
        Roll.Enabled = true;
        
        // General user actions

        Fire1.Enabled = gameplay;
        Inventory.Enabled = true;
        Console.Enabled = true;
        Menu.Enabled = true;
        Submit.Enabled = gui;
        Cancel.Enabled = gui;

        RaidWindow.Enabled = true;
        // controlsOpened keeps the skill actions enabled even in the None state. It also enables
        // HealForCharg and ManaForCharg in GuiOrMenus, where they would otherwise be off.
        Skill_1.Enabled = gameplay || gui || controlsOpened;
        Skill_2.Enabled = gameplay || gui || controlsOpened;
        Skill_3.Enabled = gameplay || gui || controlsOpened;
        HealForCharg.Enabled = gameplay || controlsOpened;
        ManaForCharg.Enabled = gameplay || controlsOpened;
        
        SwitchLeft.Enabled = gameplay || gui;
        SwitchRight.Enabled = gameplay || gui;

        SwitchToActor1.Enabled = gameplay || gui;
        SwitchToActor2.Enabled = gameplay || gui;
        SwitchToActor3.Enabled = gameplay || gui;
        SwitchToActor4.Enabled = gameplay || gui;

        RightMouseButton.Enabled = gameplay || gui;
        DestroyItem.Enabled = gui;

        // Actions tied to gui alone are off in plain gameplay; this includes inventory rotation
        // and zoom, which share the right stick with targeting.
        InventoryRotateLeft.Enabled = gui;
        InventoryRotateRight.Enabled = gui;
        InventoryRotation.Enabled = gui;

        StatsSelectLeft.Enabled = gui;
        StatsSelectRight.Enabled = gui;
        StatsSelect.Enabled = gui;

        InventoryZoomIn.Enabled = gui;
        InventoryZoomOut.Enabled = gui;
        InventoryZoom.Enabled = gui;

        ScrollUpGamepad.Enabled = gui;
        ScrollDownGamepad.Enabled = gui;
        ScrollGamepad.Enabled = gui;

        // Mouse scrolling also stays on in gameplay, unlike gamepad and keyboard scrolling.
        ScrollUpMouse.Enabled = gameplay || gui;
        ScrollDownMouse.Enabled = gameplay || gui;
        ScrollMouse.Enabled = gameplay || gui;

        ScrollUpKeyboard.Enabled = gui;
        ScrollDownKeyboard.Enabled = gui;
        ScrollKeyboard.Enabled = gui;

        MenuCharacterRotationLeft.Enabled = gui;
        MenuCharacterRotationRight.Enabled = gui;
        MenuCharacterRotation.Enabled = gui;

        InventorySwitchLeft.Enabled = gui;
        InventorySwitchRight.Enabled = gui;
        Equipped.Enabled = gui;

        Button1.Enabled = true;
        Button2.Enabled = true;
        Button3.Enabled = true;
        Button4.Enabled = true;

        // Zoom actions work only in the Gameplay and MessageBox states.
        ZoomStart.Enabled = gameplay;
        ZoomIn.Enabled = gameplay;
        ZoomOut.Enabled = gameplay;
        

        MapOpen.Enabled = true;

        ItemHighlight.Enabled = true;
            
        GuiLeft.Enabled = gui;
        GuiRight.Enabled = gui;
        GuiUp.Enabled = gui;
        GuiDown.Enabled = gui;

        GuiLSLeft.Enabled = gui;
        GuiLSRight.Enabled = gui;
        GuiLSUp.Enabled = gui;
        GuiLSDown.Enabled = gui;

        GuiRSLeft.Enabled = gui;
        GuiRSRight.Enabled = gui;
        GuiRSUp.Enabled = gui;
        GuiRSDown.Enabled = gui;

        GuiEnableSkillSwap.Enabled = gui;
        // GuiSubmit stays enabled in every state, unlike the GUI direction actions.
        GuiSubmit.Enabled = true;

        ChatWheel.Enabled = true;

        SwitchItemActivation.Enabled = gameplay || gui;
    }

    /// <summary>
    /// True only on the frame the left button goes down.
    /// </summary>
    public static bool MouseLeftPress()
    {
        return Input.GetMouseButtonDown(0);
    }
    /// <summary>
    /// Unlike MouseLeftPress, this is true on every frame the right button is held.
    /// </summary>
    public static bool MouseRightPress()
    {
        return Input.GetMouseButton(1);
    }

    public static bool MouseLeftHold()
    {
        return Input.GetMouseButton(0);
    }

    /// <summary>
    /// False when no EventSystem exists; otherwise reports whether the pointer is over a UI object.
    /// </summary>
    public static bool MouseOverToGUI()
    {
        if( EventSystem.current != null )
            return EventSystem.current.IsPointerOverGameObject();

        return false;
    }

    /// <summary>
    /// The value is only stored. It affects which actions are enabled at the next SetGameState, so
    /// call RefreshGameState after changing it.
    /// </summary>
    public static bool controlsOpened
    {
        get
        {
            return m_controlsOpened;
        }
        set
        {
            m_controlsOpened = value;
        }
    }
    
    /// <summary>
    /// Wraps the rebindable set's saved string in SerializeStorage and passes it to Serialization;
    /// ActionSetNoBinding is not included. Expects Create to have run.
    /// </summary>
    public static bool Serialize(ref SaveList data)
    {
        SerializeStorage storage = new SerializeStorage()
        {
            data = m_actionSet.Save()
        };

        return Serialization.Serialize(storage, ref data);
    }

    /// <summary>
    /// On success, loads the stored string into the rebindable set and returns true. A null result
    /// leaves the bindings as they are and returns false.
    /// </summary>
    public static bool Deserialize(ref SaveList data)
    {
        SerializeStorage instance;
        if ((instance = Serialization.Deserialize<SerializeStorage>(ref data)) != null)
        {
            m_actionSet.Load(instance.data);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Lets the binding string go through the generic serializer as an object with a single field.
    /// </summary>
    [System.Serializable]
    public class SerializeStorage
    {
        public string data = string.Empty;
    }

    public static InputDeviceChanged onInputDeviceChanged;
    /// <summary>
    /// Called from ActionSet's listen callbacks, after the options screen has been told, when a
    /// subscriber exists.
    /// </summary>
    public static InputBindingAdded onInputBindingAdded;
    public static InputBindingRejected onInputBindingRejected;

    /// <summary>
    /// Changed through rumbleEnabled and checked by every Vibrate overload.
    /// </summary>
    static bool m_rumbleEnabled = true;
    /// <summary>
    /// Seconds of rumble left, in unscaled time; Vibrate caps it at MaxVibrationDuration.
    /// </summary>
    static float m_rumbleTimer;
    /// <summary>
    /// Divisor for the fade multiplier in UpdateRumble; no member of this class assigns it.
    /// </summary>
    static float m_rumbleDuration = 1.0f;
    static float m_rumbleLeftMotor, m_rumbleRightMotor;
    /// <summary>
    /// Halved by each Vibrate call and regrown by UpdateRumble within 0 to 1, so a burst of calls
    /// rumbles more weakly each time.
    /// </summary>
    static float m_vibrationAttenuation = 1f;

    /// <summary>
    /// Both stay null until Create. Many members check for null, while others expect Create to have
    /// run.
    /// </summary>
    static ActionSet m_actionSet;
    static ActionSetNoBinding m_actionSetNoBinding;

    /// <summary>
    /// Caps each Vibrate duration, in seconds.
    /// </summary>
    const float MaxVibrationDuration = 2.0f;

    /// <summary>
    /// The action fields are assigned by the set constructors, and each Create replaces them.
    /// </summary>
    public static PlayerAction Submit;
    public static PlayerAction Cancel;
    public static PlayerAction Fire1;
    public static PlayerTwoAxisAction Move;
    public static PlayerTwoAxisAction Roll;

    public static PlayerAction Inventory;
    public static PlayerAction Console;
    public static PlayerAction Menu;
    public static PlayerAction RaidWindow;

    public static PlayerAction Skill_1;
    public static PlayerAction Skill_2;
    public static PlayerAction Skill_3;
    public static PlayerAction HealForCharg;
    public static PlayerAction ManaForCharg;

    public static PlayerOneAxisAction InventoryRotation;
    public static PlayerOneAxisAction InventoryZoom;
    public static PlayerOneAxisAction ScrollGamepad;
    public static PlayerOneAxisAction ScrollMouse;
    public static PlayerOneAxisAction ScrollKeyboard;

    public static PlayerAction InventorySwitchLeft;
    public static PlayerAction InventorySwitchRight;

    public static PlayerAction Equipped;
    public static PlayerAction DestroyItem;
    public static PlayerOneAxisAction StatsSelect;

    public static PlayerOneAxisAction MenuCharacterRotation;

    public static PlayerAction JournalScreen;
    
    public static PlayerAction SwitchActor;
    public static PlayerAction SwitchLeft;
    public static PlayerAction SwitchRight;
    public static PlayerAction SwitchToActor1;
    public static PlayerAction SwitchToActor2;
    public static PlayerAction SwitchToActor3;
    public static PlayerAction SwitchToActor4;
    public static PlayerAction InventoryResurrection;
    public static PlayerAction AddRemoveParty;

    public static PlayerAction SwitchItemActivation;

    public static PlayerAction Item1;
    public static PlayerAction Gamepad_up;
    public static PlayerAction Item3;
    public static PlayerAction Item4;

    public static PlayerAction ZoomStart;
    public static PlayerAction ZoomIn;
    public static PlayerAction ZoomOut;
    public static PlayerAction MapOpen;
    public static PlayerAction MapReset;
    public static PlayerAction MapResetZoom;
    public static PlayerAction ItemHighlight;

    public static PlayerAction ChatWheel;

    public static PlayerAction EnableGamepadTargeting;

    public static PlayerAction PuzzleSwitchMode;
    public static PlayerAction PuzzleSwitchModeBack;
    public static PlayerAction PuzzleActionLeft;
    public static PlayerAction PuzzleActionRight;
    public static PlayerAction PuzzleActionReset;
    public static PlayerAction PuzzleExit;

    public static PlayerAction Button1;
    public static PlayerAction Button2;
    public static PlayerAction Button3;
    public static PlayerAction Button4;

    public static PlayerAction RollPC;

    public static PlayerAction CharacterScreen;
    public static PlayerAction SkillScreen;

    #region Action handlers

    public static PlayerAction GuiSubmit;

    /// <summary>
    /// The parts of composite actions are private, so callers read the composite action instead.
    /// </summary>
    static PlayerAction InventoryRotateLeft;
    static PlayerAction InventoryRotateRight;

    static PlayerAction Up;
    static PlayerAction Down;
    static PlayerAction Left;
    static PlayerAction Right;

    static PlayerAction RollUp;
    static PlayerAction RollDown;
    static PlayerAction RollLeft;
    static PlayerAction RollRight;

    static PlayerAction InventoryZoomIn;
    static PlayerAction InventoryZoomOut;

    static PlayerAction StatsSelectLeft;
    static PlayerAction StatsSelectRight;

    static PlayerAction ScrollUpGamepad;
    static PlayerAction ScrollDownGamepad;

    static PlayerAction ScrollUpMouse;
    static PlayerAction ScrollDownMouse;

    static PlayerAction ScrollUpKeyboard;
    static PlayerAction ScrollDownKeyboard;

    static PlayerAction MenuCharacterRotationLeft;
    static PlayerAction MenuCharacterRotationRight;

    /// <summary>
    /// The GUI direction actions are public; UpdateUI turns the D-pad ones into EventSystem move
    /// events.
    /// </summary>
    public static PlayerAction GuiUp;
    public static PlayerAction GuiDown;
    public static PlayerAction GuiLeft;
    public static PlayerAction GuiRight;

    public static PlayerAction GuiLSUp;
    public static PlayerAction GuiLSDown;
    public static PlayerAction GuiLSLeft;
    public static PlayerAction GuiLSRight;

    public static PlayerAction GuiRSUp;
    public static PlayerAction GuiRSDown;
    public static PlayerAction GuiRSLeft;
    public static PlayerAction GuiRSRight;

    public static PlayerAction JunkUnjunkPressed;
    public static PlayerAction SellJunkPressed;

    public static PlayerAction MapChangeWorld;

    public static PlayerAction GuiEnableSkillSwap;

    public static PlayerAction TargetRight;
    public static PlayerAction TargetUp;
    public static PlayerAction TargetLeft;
    public static PlayerAction TargetDown;
    public static PlayerTwoAxisAction GamepadTarget;

    public static PlayerAction ConsoleButton1;
    public static PlayerAction ConsoleButton2;

    public static PlayerAction QuickSave;
    public static PlayerAction QuickLoad;
    public static PlayerAction ToggleWalk;
    public static PlayerAction StationaryAttack;

    public static PlayerAction RightMouseButton; 

    #endregion

    static bool m_controlsOpened = false;

    /// <summary>
    /// Starts at None, which UpdateGameState never produces.
    /// </summary>
    static GameState m_gameState;

    enum GameState
    {
        None,
        Gameplay,
        GuiOrMenus,
        MessageBox
    }

    /// <summary>
    /// lastActiveDevice returns only None, KeyboardMouse or Gamepad.
    /// </summary>
    public enum InputDevice
    {
        None,
        KeyboardMouse,
        Gamepad,
        Touchscreen
    }

    public delegate void InputDeviceChanged(InputDevice newDevice);
    public delegate void InputBindingAdded(PlayerAction action, BindingSource source);
    public delegate void InputBindingRejected(PlayerAction action, BindingSource source, BindingSourceRejectionType type);
}
