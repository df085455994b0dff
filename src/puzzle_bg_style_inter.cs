/*
 * Drives a three-ring rotation puzzle: interacting opens the puzzle screen, blurs the scene
 * through a camera animator zone, binds gamepad and mouse inputs and hands the puzzle id to
 * mainScript, which owns the rings and their moves. _currentRing is the state shared by every
 * input path. Mouse hover, stick moves and device changes set it through
 * SetPlatformAnimated(RingType), and the rotate handlers read it to pick which of mainScript's
 * clockwise or counter-clockwise moves to call. The selected ring's renderers pulse their emission
 * in a coroutine kept in _animCoroutine, so one ring glows at a time. When the puzzle screen
 * reports it has finished, the mouse actions, the device subscription, the glow and the blur are
 * undone.
 */
using System.Collections;
using UnityEngine;

public class puzzle_bg_style_inter : ObjectScript {
    
    public puzzle_bg_style_main mainScript;
   
    /// <summary>
    /// Handle of the running glow coroutine, kept so the next selection or the end of the puzzle
    /// can stop it before another one starts.
    /// </summary>
    private Coroutine _animCoroutine;
    [SerializeField]
    private puzzle_bg_style_main.PuzzleId m_puzzleId;

    /// <summary>
    /// Selection starts at Middle, so the first interaction highlights the middle ring; None means
    /// nothing is highlighted, it is set when the puzzle ends, and the rotate handlers then do
    /// nothing.
    /// </summary>
    enum RingType {
        None,
        Inner,
        Middle,
        Outer
    }

    //
    // Puzzle's Origin Variables
    //

    private RingType _currentRing = RingType.Middle;

    public override void OnInteract() {
        // OnPuzzleFinished is handed to the puzzle screen as its callback, and it is where the
        // hover and press actions set below are removed again.
        ScriptShadows.enable_puzzle_screen("camera_over_puzzle", "puzzle_dialogue", null, OnPuzzleFinished);
        // Post process so everything other than puzzle is blurred
        Script.camera.forceAnimatorZone("boss_arena", true);
        // firstTime is true only here, so the bindings that do not depend on the device are set
        // once per interaction.
        SetButtons(true);
        mainScript.Init(m_puzzleId);

        //
        // Set mouse actions here
        //
        mainScript.smallCircle.MouseEnterAction = () => { SetPlatformAnimated(RingType.Inner); };
        mainScript.mediumCircle.MouseEnterAction = () => { SetPlatformAnimated(RingType.Middle); };
        mainScript.bigCircle.MouseEnterAction = () => { SetPlatformAnimated(RingType.Outer); };

        // Every circle gets the same press handlers: left press turns counter-clockwise and right
        // press clockwise, and the ring turned is whichever _currentRing names, which hovering
        // over a circle has just set.
        mainScript.smallCircle.MouseLeftPressAction = RotateRingCCW;
        mainScript.mediumCircle.MouseLeftPressAction = RotateRingCCW;
        mainScript.bigCircle.MouseLeftPressAction = RotateRingCCW;
        
        mainScript.smallCircle.MouseRightPressAction = RotateRingCW;
        mainScript.mediumCircle.MouseRightPressAction = RotateRingCW;
        mainScript.bigCircle.MouseRightPressAction = RotateRingCW;

        // Subscribe to device changed
        VInput.onInputDeviceChanged -= DeviceChanged;
        // Removing before adding keeps a single subscription if the puzzle is opened again without
        // a finish in between.
        VInput.onInputDeviceChanged += DeviceChanged;

        // Set current selection
        if (_currentRing == RingType.None 
            && VInput.lastActiveDevice == VInput.InputDevice.Gamepad) {
            // Only reached when a finished puzzle left the selection at None; with a mouse the
            // selection stays None until a ring is hovered.
            _currentRing = RingType.Middle;
        }
        // Clears every ring's glow and, unless the selection is None, starts the pulse on the
        // selected ring.
        SetPlatformAnimated(_currentRing);
    }

    public override void OnHit(float damage) { }
    public override void OnDeath() {}

    /// <summary>
    /// success is not read, so teardown is the same for a solved and an abandoned puzzle.
    /// </summary>
    private void OnPuzzleFinished(bool success) {
        // Stop showing the ring stuff

        if (_animCoroutine != null) Game.DoStopCoroutine(_animCoroutine);
        // Cleared so SetPlatformAnimated(string[]) does not try to stop this coroutine again.
        _animCoroutine = null;

        //
        // Reset mouse actions here
        //
        mainScript.smallCircle.ResetActions();
        mainScript.mediumCircle.ResetActions();
        mainScript.bigCircle.ResetActions();
        
        // Unsubscribe to device changed
        VInput.onInputDeviceChanged -= DeviceChanged;

        // None resets all three rings to black emission and starts no pulse; the coroutine was
        // stopped above because this call alone would leave it running.
        SetPlatformAnimated(RingType.None);
        Script.camera.forceAnimatorZone("boss_arena", false);

    }

    //-----------

    private void DisablePuzzle() {
        // Bound to PuzzleExit; it closes the puzzle screen and lifts the blur.
        ScriptShadows.disable_puzzle_screen();
        // Post process so everything other than puzzle is blurred
        Script.camera.forceAnimatorZone("boss_arena", false);
    }

    //-----------
    
    private void ChangeRingSelection() {
        // Steps the gamepad selection outward, Inner to Middle to Outer and back to Inner; None
        // has no case and stays None.
        switch (_currentRing) {
            case RingType.Inner: _currentRing = RingType.Middle; break;
            case RingType.Middle: _currentRing = RingType.Outer; break;
            case RingType.Outer: _currentRing = RingType.Inner; break;
        }
        SetPlatformAnimated(_currentRing);
    }

    /// <summary>
    /// Reverse cycle: Outer to Middle to Inner and back to Outer.
    /// </summary>
    private void ChangeRingSelectionBack() {
        switch (_currentRing) {
            case RingType.Inner: _currentRing = RingType.Outer; break;
            case RingType.Middle: _currentRing = RingType.Inner; break;
            case RingType.Outer: _currentRing = RingType.Middle; break;
        }
        SetPlatformAnimated(_currentRing);
    }


    /// <summary>
    /// Chooses the counter-clockwise move on mainScript for the selected ring; with None selected
    /// nothing turns.
    /// </summary>
    private void RotateRingCCW() {
        switch (_currentRing) {
            case RingType.Inner: mainScript.ChoiceSmallCounterClockwise(); break;
            case RingType.Middle: mainScript.ChoiceMediumCounterClockwise(); break;
            case RingType.Outer: mainScript.ChoiceBigCounterClockwise(); break;
        }
    }
    
    /// <summary>
    /// Same mapping as RotateRingCCW, using the clockwise moves.
    /// </summary>
    private void RotateRingCW() {
        switch (_currentRing) {
            case RingType.Inner: mainScript.ChoiceSmallClockwise(); break;
            case RingType.Middle: mainScript.ChoiceMediumClockwise(); break;
            case RingType.Outer: mainScript.ChoiceBigClockwise(); break;
        }
    }

    // Reset the positions of all of the wanted rings
    private void ResetRings() {
        // Bound to PuzzleActionReset in SetButtons.
        mainScript.Reset();
    }

    //-----------

    private void SetButtons(bool firstTime = false) {
        
        // Read once per call; DeviceChanged calls SetButtons again so these bindings follow the
        // last active device.
        bool useGamepadCotrols = VInput.lastActiveDevice == VInput.InputDevice.Gamepad;
        
        // Switch mode for mouse or gamepad controls
        VInput.PuzzleSwitchMode.ClearBindings();
        // PuzzleSwitchMode is rebound on every call: stick up on a gamepad, positive mouse X
        // otherwise. Its handler still acts only when the gamepad was the last device, so moving
        // the mouse never changes the ring.
        if (useGamepadCotrols) {
            VInput.PuzzleSwitchMode.AddBinding(InControl.InputControlType.LeftStickUp);
        } else {
            VInput.PuzzleSwitchMode.AddBinding(InControl.Mouse.PositiveX);
        }
        
        ScriptShadows.set_puzzle_screen_button(VInput.PuzzleSwitchMode, 200887/*button_rotate_up*/, () => {
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                ChangeRingSelection();
        });

        // Switch back bindings
        if (firstTime) {
            // These bindings cover the stick, or the stick and mouse together, so they are set on
            // the first call and left alone on device changes.
            VInput.PuzzleSwitchModeBack.ClearBindings();
            VInput.PuzzleSwitchModeBack.AddBinding(InControl.InputControlType.LeftStickDown);
        
            ScriptShadows.set_puzzle_screen_button(VInput.PuzzleSwitchModeBack, 0, ChangeRingSelectionBack, null, null, true);

            VInput.PuzzleActionLeft.ClearBindings();
            VInput.PuzzleActionLeft.AddBinding(InControl.InputControlType.RightStickLeft);
            // The mouse buttons bound here do not rotate through these handlers, which act only
            // for a gamepad; mouse presses rotate through the circles' press actions instead.
            VInput.PuzzleActionLeft.AddBinding(InControl.Mouse.LeftButton);

            VInput.PuzzleActionRight.ClearBindings();
            VInput.PuzzleActionRight.AddBinding(InControl.InputControlType.RightStickRight);
            VInput.PuzzleActionRight.AddBinding(InControl.Mouse.RightButton);
        }
        
        // Rotate CCW bindings
        ScriptShadows.set_puzzle_screen_button(VInput.PuzzleActionLeft, 200889/*button_rotate_left*/, () => {
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                RotateRingCCW();
        }, null, null, useGamepadCotrols);

        // Rotate CW bindings
        ScriptShadows.set_puzzle_screen_button(VInput.PuzzleActionRight, (useGamepadCotrols) ? 203949/*button_rotate_right*/: 200888/*right_click*/, () => {
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                RotateRingCW();
        });

        if (firstTime) {
            // Restart Puzzle bindings
            VInput.PuzzleActionReset.ClearBindings();
            // Reset accepts the gamepad Action4 button or the R key.
            VInput.PuzzleActionReset.AddBinding(InControl.InputControlType.Action4);
            VInput.PuzzleActionReset.AddBinding(new InControl.Key[] { InControl.Key.R });
            ScriptShadows.set_puzzle_screen_button(VInput.PuzzleActionReset, 1250/*reset_puzzle*/, ResetRings);

            // Exit Puzzle bindings
            ScriptShadows.set_puzzle_screen_button(VInput.PuzzleExit, 1/*Back*/, DisablePuzzle);
        }
    }

    //-----------

    private void DeviceChanged(VInput.InputDevice newDevice) {
        // Refreshes only the device-dependent bindings; the firstTime bindings stay as they were.
        SetButtons();
        if (newDevice == VInput.InputDevice.Gamepad) {
            // Switching to a gamepad with nothing selected picks the middle ring so the stick has
            // a starting point; switching to the mouse keeps the current highlight.
            if (_currentRing == RingType.None) {
                SetPlatformAnimated(RingType.Middle);
            }
        }
    }

    //-----------

    private void SetPlatformAnimated(RingType choice) {
        // Each ring is reset under both its helper name and the circle object's name, so the
        // emission is cleared whichever of the two getHelper finds.
        ResetPlatformAnimation("Puzzle_03_object", mainScript.smallCircle.name);
        ResetPlatformAnimation("Puzzle_02_object", mainScript.mediumCircle.name);
        ResetPlatformAnimation("Puzzle_01_object", mainScript.bigCircle.name);
        
        // Assigned after the reset and before the switch, so the stored selection matches the ring
        // that starts pulsing.
        _currentRing = choice;

        switch (_currentRing) {
            case RingType.Inner: SetPlatformAnimated("Puzzle_03_object", mainScript.smallCircle.name); break;
            case RingType.Middle: SetPlatformAnimated("Puzzle_02_object", mainScript.mediumCircle.name); break;
            case RingType.Outer: SetPlatformAnimated("Puzzle_01_object", mainScript.bigCircle.name); break;
        }
    }
    
    //-----------

    public static class Uniforms {
        /// <summary>
        /// Shader property ids are looked up once and reused on every material write.
        /// </summary>
        public static readonly int _EmissionColor = Shader.PropertyToID("_EmissionColor");
        public static readonly int _EmissionMap = Shader.PropertyToID("_EmissionMap");
    }

    /// <summary>
    /// Yellow emission colour; the pulse moves between half of it and all of it.
    /// </summary>
    private static Color SelectedPlatformColor = new Color(225 / 255f, 210 / 255f, 6 / 255f);

    private void ResetPlatformAnimation(params string[] parentHelperNames) {
        foreach (var helperName in parentHelperNames) {
            // Parent just in case we set the mouse raycast objects instead of parents
            var parent = Script.getHelper(helperName);
            if (parent != null) {
                var renderers = parent.GetComponentsInChildren<Renderer>();
                    //Reset renders to default form
                    foreach (var rend in renderers) {
                        foreach (var mat in rend.materials) {
                            // The keyword is turned on rather than off, so a reset ring keeps
                            // emission enabled but black.
                            mat.EnableKeyword("_EMISSION");
                            mat.SetColor(Uniforms._EmissionColor, Color.black);
                        }
                    }        
            }
        }
    }
    
    //-----------

    // Set the platform animated, and disable others
    private void SetPlatformAnimated(params string[] parentHelperNames) {
        // One pulse runs at a time; the old one is stopped before the new one starts.
        if (_animCoroutine != null) Game.DoStopCoroutine(_animCoroutine);

        _animCoroutine = Game.DoCoroutine(AnimatePlatform(parentHelperNames));
    }
    
    private IEnumerator AnimatePlatform(params string[] helperNames) {
        var rends = new System.Collections.Generic.List<Renderer>();
        foreach (string helperName in helperNames) {
            var parentHelper = Script.getHelper(helperName);
            if (parentHelper != null) {
                // Renderers are gathered once when the coroutine starts, not on each frame.
                rends.AddRange(parentHelper.GetComponentsInChildren<Renderer>());
            }
        }
        // If no name resolves to a helper, the coroutine ends at once and nothing glows.
        if (rends.Count > 0) {
            while (true) {
                // The blend factor is 0.5 + 0.25 * (sin(3t) + 1), which stays between 0.5 and 1:
                // at sin = -1 it is 0.5, and at sin = 1 it is 1. It uses real time, so the pulse
                // repeats about every 2.1 seconds whatever the game's time scale.
                Color matColor = Color.Lerp(Color.black, SelectedPlatformColor, 0.5f + 0.5f * (Mathf.Sin(Time.realtimeSinceStartup * 3) + 1 ) * 0.5f);
                //Animate renders
                foreach (var rend in rends) {
                    foreach (var mat in rend.materials) {
                        mat.EnableKeyword("_EMISSION");
                        // The main texture becomes the emission map, so the glow follows the
                        // texture's pattern.
                        mat.SetTexture(Uniforms._EmissionMap, mat.mainTexture);
                        mat.SetColor(Uniforms._EmissionColor, matColor);
                    }
                }
                // Loops until it is stopped through _animCoroutine.
                yield return new WaitForEndOfFrame();
            }
        }
    }   
}
