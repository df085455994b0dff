/*
 * Runs a puzzle overlay that maps player actions to press, hold and release callbacks, with an
 * on-screen button prompt for each action. SetButton creates a prompt from buttonPrefab the first
 * time an action is seen and reuses that prompt afterwards. RemoveButton and ClearButtons only
 * blank the prompt and drop the callbacks, so the entries stay. Update polls every registered
 * action each frame: on a gamepad, stick directions use a 0.5 threshold, and all other inputs use
 * the action's pressed and released edges. Layout changes only set a flag, and LateUpdate rebuilds
 * the layouts at most once per frame.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class GuiPuzzleScreen : MonoBehaviour
{
    /// <summary>
    /// Per-action state: the three callbacks, the prompt widget, and the button type read from the
    /// device binding. Update uses the button type to choose analog or digital handling.
    /// </summary>
    private class InputActionConfig
    {
        public Action pressAction;
        public Action holdAction;
        public Action releaseAction;
        public GamepadButton gamepadBtn;
        public GamepadButton.ButtonType buttonType;
    }

    public GameObject buttonPrefab;
    public RectTransform buttonArea;

    /// <summary>
    /// Called by Disable with the success flag, before the camera moves and the screen deactivates.
    /// </summary>
    [HideInInspector]
    public Action<bool> onFinish;
    /// <summary>
    /// Called at the start of each Update, before any action callbacks run.
    /// </summary>
    [HideInInspector]
    public Action onUpdate;

    /// <summary>
    /// Entries are added only by SetButton and are never removed, so a cleared action keeps its
    /// prompt object for reuse.
    /// </summary>
    private Dictionary<PlayerAction, InputActionConfig> _buttonActions = new Dictionary<PlayerAction, InputActionConfig>();
    /// <summary>
    /// Only grows: one entry for each layout group found when a prompt is instantiated.
    /// </summary>
    private List<RectTransform> m_buttonsLayoutsToRefresh = new List<RectTransform>();
    private bool m_needRefreshLayout = false;

    private void OnEnable()
    {
        // Unsubscribing first keeps a repeated enable from adding the handler twice.
        VInput.onInputDeviceChanged -= DeviceChanged;
        VInput.onInputDeviceChanged += DeviceChanged;
    }

    private void OnDisable()
    {
        VInput.onInputDeviceChanged -= DeviceChanged;
    }

    private void Update()
    {
        if (onUpdate != null)
        {
            onUpdate();
        }
        foreach (var keyValue in _buttonActions)
        {
            PlayerAction playerAction = keyValue.Key;
            bool noSetAnalogButtons = true;
            // Analog handling applies only while the last active device is a gamepad. With
            // keyboard or mouse, stick-bound actions fall through to the digital path below.
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
            {
                switch (keyValue.Value.buttonType)
                {
                    case GamepadButton.ButtonType.LSleft:
                    case GamepadButton.ButtonType.LSright:
                    case GamepadButton.ButtonType.LSup:
                    case GamepadButton.ButtonType.LSdown:
                    case GamepadButton.ButtonType.RSleft:
                    case GamepadButton.ButtonType.RSright:
                    case GamepadButton.ButtonType.RSup:
                    case GamepadButton.ButtonType.RSdown:
                    {
                        noSetAnalogButtons = false;
                        
                        // Edges are found by comparing this frame's value with the last one
                        // against 0.5. For example, LastValue 0.3 and Value 0.7 runs hold and then
                        // press on the same frame, while 0.7 falling to 0.3 runs release.
                        if (playerAction.Value >= 0.5f)
                        {
                            if (keyValue.Value.holdAction != null)
                            {
                                keyValue.Value.holdAction();
                            }
                            if (playerAction.LastValue < 0.5f && keyValue.Value.pressAction != null)
                            {
                                keyValue.Value.pressAction();       
                            }
                        }
                        else if (playerAction.LastValue >= 0.5f && keyValue.Value.releaseAction != null)
                        {
                            keyValue.Value.releaseAction();
                        }
             
                        break;
                    }
                }
            }
            if (noSetAnalogButtons)
            {
                // The branches are exclusive, so only pressAction runs on the first frame of a
                // press. holdAction starts on the frames after it.
                if (playerAction.WasPressed)
                {
                    if (keyValue.Value.pressAction != null)
                    {
                        keyValue.Value.pressAction();
                    }
                }
                else if (playerAction.IsPressed)
                {
                    if (keyValue.Value.holdAction != null)
                    {
                        keyValue.Value.holdAction();
                    }
                }
                else if (playerAction.WasReleased)
                {
                    if (keyValue.Value.releaseAction != null)
                    {
                        keyValue.Value.releaseAction();
                    }
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (m_needRefreshLayout)
        {
            // Cleared before rebuilding, so a request made during this pass waits for the next
            // frame.
            m_needRefreshLayout = false;

            // Prompts that are inactive in the hierarchy are skipped. The button area itself is
            // rebuilt after all of its prompts.
            for (int i = m_buttonsLayoutsToRefresh.Count - 1; i >= 0; i--)
            {
                RectTransform t = m_buttonsLayoutsToRefresh[i];
                if (t.gameObject.activeInHierarchy)
                {
                    LayoutRebuilder.ForceRebuildLayoutImmediate(m_buttonsLayoutsToRefresh[i]);
                }
            }
            LayoutRebuilder.ForceRebuildLayoutImmediate(buttonArea);
        }
    }

    /// <summary>
    /// Order of steps: onFinish runs while the screen is still active. The camera then moves back
    /// to the player, unless it is already moving to an object. Last, the screen hides and player
    /// input is switched back on.
    /// </summary>
    public void Disable(bool success)
    {
        if (onFinish != null)
        {
            onFinish(success);
        }
        if (Game.Instance.isometricCamera.mode != IsometricCamera.CameraMode.TransitionToObject)
        {
            Script.camera.cameraTransition(Game.player.gameObject, 0.5f, 0.15f, 0.15f, 1f, true, false, true,
                                           IsometricCamera.TransitionMode.Default,
                                           (IsometricCamera.TransitionFlags)
                                           (4 | 8));
        }
        gameObject.SetActive(false);
        GuiMain.Instance.SetVisibleMainPanel(true);
        Game.player.SetIgnoreInput(false);
    }

    /// <summary>
    /// actionDescription is a text id looked up through GFLanguageManager. Each of the action's
    /// bindings is applied in turn, but only device bindings set buttonType, so the last device
    /// binding decides analog handling in Update. A hidden button still gets its callbacks and
    /// buttonType, but its prompt shows no button.
    /// </summary>
    public void SetButton(PlayerAction inputAction, int actionDescription, Action pressAction, Action holdAction, Action releaseAction, bool hiddenButton = false)
    {
        if (_buttonActions.ContainsKey(inputAction))
        {
            InputActionConfig cfg = _buttonActions[inputAction];
            // Reuse path: the text, icon and the press, hold and release callbacks are replaced.
            cfg.pressAction = pressAction;
            cfg.holdAction = holdAction;
            cfg.releaseAction = releaseAction;
            cfg.gamepadBtn.mainText.text = GFLanguageManager.GetText(actionDescription);

            // If the action has no device binding, the buttonType left from an earlier call is
            // kept; after ClearConfig that value is None.
            foreach (BindingSource binding in inputAction.Bindings)
            {
                switch (binding.BindingSourceType)
                {
                    case BindingSourceType.DeviceBindingSource:
                    {
                        DeviceBindingSource dbs = binding as DeviceBindingSource;

                        if (!hiddenButton)
                        {
                            cfg.gamepadBtn.SetGamepadButton(dbs.Control);
                        }
                        cfg.buttonType = GamepadButton.GetButtonType(dbs.Control);
                        break;
                    }
                    case BindingSourceType.KeyBindingSource:
                    {
                        KeyBindingSource kbs = binding as KeyBindingSource;

                        if (!hiddenButton)
                        {
                            // Only the first key of the key binding is shown on the prompt.
                            cfg.gamepadBtn.SetKeyboardButton(kbs.Control.Get(0));
                        }
                        break;
                    }
                    case BindingSourceType.MouseBindingSource:
                    {
                        MouseBindingSource mbs = binding as MouseBindingSource;

                        if (!hiddenButton)
                        {
                            cfg.gamepadBtn.SetMouseButton(mbs.Control);
                        }
                        break;
                    }
                }
            }

            // The loop above skipped every display call for a hidden button, so the prompt is
            // blanked here.
            if (hiddenButton)
            {
                cfg.gamepadBtn.SetGamepadButton(GamepadButton.ButtonType.None, false);
            }
        }
        else
        {
            InputActionConfig cfg = new InputActionConfig();
            cfg.pressAction = pressAction;
            cfg.holdAction = holdAction;
            cfg.releaseAction = releaseAction;

            // The new prompt is parented under buttonArea, so it takes part in that area's layout.
            GameObject buttonObj = Instantiate(buttonPrefab, buttonArea);
            RectTransform rTransform = buttonObj.GetComponent<RectTransform>();
            GamepadButton gBtn = buttonObj.GetComponent<GamepadButton>();
            gBtn.mainText.text = GFLanguageManager.GetText(actionDescription);

            foreach (BindingSource binding in inputAction.Bindings)
            {
                switch (binding.BindingSourceType)
                {
                    case BindingSourceType.DeviceBindingSource:
                    {
                        DeviceBindingSource dbs = binding as DeviceBindingSource;

                        if (!hiddenButton)
                        {
                            gBtn.SetGamepadButton(dbs.Control);
                        }
                        cfg.buttonType = GamepadButton.GetButtonType(dbs.Control);
                        break;
                    }
                    case BindingSourceType.KeyBindingSource:
                    {
                        KeyBindingSource kbs = binding as KeyBindingSource;

                        if (!hiddenButton)
                        {
                            gBtn.SetKeyboardButton(kbs.Control.Get(0));
                        }
                        break;
                    }
                    case BindingSourceType.MouseBindingSource:
                    {
                        MouseBindingSource mbs = binding as MouseBindingSource;

                        if (!hiddenButton)
                        {
                            gBtn.SetMouseButton(mbs.Control);
                        }
                        break;
                    }
                }
            }

            if (hiddenButton)
            {
                gBtn.SetGamepadButton(GamepadButton.ButtonType.None, false);
            }

            cfg.gamepadBtn = gBtn;
            _buttonActions.Add(inputAction, cfg);

            // Nested layout groups are stored so that later LateUpdate passes, such as one after a
            // device change, rebuild them too.
            HorizontalOrVerticalLayoutGroup[] layouts = buttonObj.GetComponentsInChildren<HorizontalOrVerticalLayoutGroup>();
            foreach (HorizontalOrVerticalLayoutGroup layout in layouts)
            {
              m_buttonsLayoutsToRefresh.Add(layout.transform as RectTransform);
            }
            m_needRefreshLayout = true;
        }
    }

    /// <summary>
    /// Blanks the prompt and drops the callbacks but keeps the entry, so a later SetButton for the
    /// same action takes the reuse path. An unknown action only requests a layout refresh.
    /// </summary>
    public void RemoveButton(PlayerAction inputAction)
    {
        if (_buttonActions.ContainsKey(inputAction))
        {
            ClearConfig(_buttonActions[inputAction]);
        }
        m_needRefreshLayout = true;
    }

    public void ClearButtons()
    {
        foreach (KeyValuePair<PlayerAction, InputActionConfig> keyValuePair in _buttonActions)
        {
            ClearConfig(keyValuePair.Value);
        }

        m_needRefreshLayout = true;
    }

    /// <summary>
    /// With buttonType None, Update sends the action down the digital path, where the null
    /// callbacks do nothing.
    /// </summary>
    private void ClearConfig(InputActionConfig cfg)
    {
        cfg.buttonType = GamepadButton.ButtonType.None;
        cfg.gamepadBtn.SetGamepadButton(GamepadButton.ButtonType.None, false);
        cfg.pressAction = null;
        cfg.holdAction = null;
        cfg.releaseAction = null;
    }

    public bool open
    {
        get { return gameObject.activeSelf; }
        set
        {
            // SetActive is called only when the state actually changes.
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Only requests a layout rebuild on the next LateUpdate; no bindings are re-read here.
    /// </summary>
    private void DeviceChanged(VInput.InputDevice newDevice)
    {
      m_needRefreshLayout = true;
    }
}
