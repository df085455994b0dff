/*
 * Runs a puzzle of three rotating circles, left, top and right, each a rotating_circle_puzzle with
 * its own mesh and mouse hit object. Interacting opens the puzzle screen at a camera pin, binds
 * gamepad and mouse controls, hooks hover and press actions on the three mouse objects and selects
 * the left circle. _currentRing is shared by every input path: hover and stick moves set it, and
 * rotate presses turn the circle it names, with one cooldown between turns. The selected circle's
 * emission pulses in a coroutine. When the screen reports it has finished, the actions and device
 * subscription are removed, and a solved puzzle makes the object non-interactable.
 */
using System.Collections;
using UnityEngine;
public class puzzle_can_style_inter : ObjectScript {

    public rotating_circle_puzzle leftPuzzle;
    public rotating_circle_puzzle rightPuzzle;
    public rotating_circle_puzzle topPuzzle;

    public MeshRenderer leftCircleMesh;
    public MeshRenderer rightCircleMesh;
    public MeshRenderer topCircleMesh;

    public mouse_raycast_object leftCircleMouseRayObject;
    public mouse_raycast_object rightCircleMouseRayObject;
    public mouse_raycast_object topCircleMouseRayObject;

    [Tooltip("default camera pin name is \"puzzle_can_camera_pin\"")]
    public string overrideCameraPinName = string.Empty;

    /// <summary>
    /// Falls back to the default pin when the override is null or empty.
    /// </summary>
    string cameraPinName => string.IsNullOrEmpty(overrideCameraPinName) ? "puzzle_can_camera_pin" : overrideCameraPinName;

    ///////////////////////////
    // Interface
    ///////////////////////////

    public override void OnDeath() { }

    public override void OnHit(float damage) {

    }

    public override void OnInteract() {

        // Allow for controller usage ---------------
        ScriptShadows.enable_puzzle_screen(cameraPinName, string.Empty, null, OnPuzzleFinished);

        // End puzzle choice setup
        SetButtons(true);

        //
        // Set mouse actions here
        //
        leftCircleMouseRayObject.MouseEnterAction = () => { SetPlatformAnimated(RingType.Left); };
        // Hovering a circle selects it, which is how the mouse chooses the circle that the press
        // actions below turn.
        rightCircleMouseRayObject.MouseEnterAction = () => { SetPlatformAnimated(RingType.Right); };
        topCircleMouseRayObject.MouseEnterAction = () => { SetPlatformAnimated(RingType.Top); };
        
        leftCircleMouseRayObject.MouseLeftPressAction = RotateRingCCW;
        rightCircleMouseRayObject.MouseLeftPressAction = RotateRingCCW;
        topCircleMouseRayObject.MouseLeftPressAction = RotateRingCCW;
        
        leftCircleMouseRayObject.MouseRightPressAction = RotateRingCW;
        rightCircleMouseRayObject.MouseRightPressAction = RotateRingCW;
        topCircleMouseRayObject.MouseRightPressAction = RotateRingCW;

        // Subscribe to device changed
        VInput.onInputDeviceChanged -= DeviceChanged;
        VInput.onInputDeviceChanged += DeviceChanged;

        // Each interaction starts on the left circle and clears the cooldown, so the first turn is
        // not blocked.
        SetPlatformAnimated(RingType.Left);
        _rotationTime = 0f;
    }

    //-----------
    
    private void SetButtons(bool firstTime = false) {
        
        // Read once per call; DeviceChanged calls SetButtons again so the device-dependent
        // bindings follow the last active device.
        bool useGamepadControls = VInput.lastActiveDevice == VInput.InputDevice.Gamepad;
        
        // Switch mode for mouse or gamepad controls
        VInput.PuzzleSwitchMode.ClearBindings();
        // Stick right steps to the next circle and, below, stick left steps back; the mouse
        // binding is ignored by the handler, which acts only for a gamepad.
        if (useGamepadControls) {
            VInput.PuzzleSwitchMode.AddBinding(InControl.InputControlType.LeftStickRight);
        } else {
            VInput.PuzzleSwitchMode.AddBinding(InControl.Mouse.PositiveX);
        }
        
        ScriptShadows.set_puzzle_screen_button(VInput.PuzzleSwitchMode, 200887/*button_rotate_up*/, () => {
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                SwitchRing();
        });

        // Switch back bindings
        if (firstTime) {
            // Set only on the first call, since these bindings do not depend on the device.
            VInput.PuzzleSwitchModeBack.ClearBindings();
            VInput.PuzzleSwitchModeBack.AddBinding(InControl.InputControlType.LeftStickLeft);
        
            ScriptShadows.set_puzzle_screen_button(VInput.PuzzleSwitchModeBack, 0, SwitchRingBack, null, null, true);

            VInput.PuzzleActionLeft.ClearBindings();
            VInput.PuzzleActionLeft.AddBinding(InControl.InputControlType.RightStickLeft);
            // Mouse buttons are bound here too, but these handlers only rotate for a gamepad;
            // mouse presses rotate through the mouse objects' press actions.
            VInput.PuzzleActionLeft.AddBinding(InControl.Mouse.LeftButton);

            VInput.PuzzleActionRight.ClearBindings();
            VInput.PuzzleActionRight.AddBinding(InControl.InputControlType.RightStickRight);
            VInput.PuzzleActionRight.AddBinding(InControl.Mouse.RightButton);
        }
        
        // Rotate CCW bindings
        ScriptShadows.set_puzzle_screen_button(VInput.PuzzleActionLeft, 200889/*button_rotate_left*/, () => {
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                RotateRingCCW();
        }, null, null, useGamepadControls);

        // Rotate CW bindings
        ScriptShadows.set_puzzle_screen_button(VInput.PuzzleActionRight, (useGamepadControls) ? 203949/*button_rotate_right*/: 200888/*right_click*/, () => {
            if (VInput.lastActiveDevice == VInput.InputDevice.Gamepad)
                RotateRingCW();
        });

        // Only the exit is added; this puzzle binds no reset.
        if (firstTime) {
            // Exit Puzzle bindings
            ScriptShadows.set_puzzle_screen_button(VInput.PuzzleExit, 1/*Back*/, DisablePuzzle);
        }
    }
    
    //-----------

    private void DeviceChanged(VInput.InputDevice newDevice) {
        // Refreshes only the device-dependent bindings.
        SetButtons();
        if (newDevice == VInput.InputDevice.Gamepad) {
            // A gamepad with nothing selected starts on the left circle.
            if (_currentRing == RingType.None) {
                SetPlatformAnimated(RingType.Left);
            }
        }
    }
    
    //-----------

    void OnPuzzleFinished(bool success) {
        // Stop showing the ring stuff
        if (_animCoroutine != null) Game.DoStopCoroutine(_animCoroutine);

        rightCircleMouseRayObject.ResetActions();
        leftCircleMouseRayObject.ResetActions();
        topCircleMouseRayObject.ResetActions();
        
        // Unsubscribe to device changed
        VInput.onInputDeviceChanged -= DeviceChanged;
        

        // None clears all three glows and starts no pulse; the coroutine was stopped above because
        // this call alone would leave it running.
        SetPlatformAnimated(RingType.None);

        // A solved puzzle stops the object being interactable; an abandoned one can be opened
        // again.
        if (success) {
            m_object.isInteractable = false;
        }
    }

    //
    // Puzzle's Origin Variables
    //

    enum RingType {
        None,
        Left,
        Top,
        Right,
    }

    /// <summary>
    /// None until an interaction selects Left.
    /// </summary>
    RingType _currentRing;

    /// <summary>
    /// Time.time of the last accepted turn; set to 0 on each interaction.
    /// </summary>
    float _rotationTime;

    /// <summary>
    /// Cycles Left to Top to Right and back to Left; None has no case and stays None.
    /// </summary>
    void SwitchRing() {
        switch (_currentRing) {
            case RingType.Left: _currentRing = RingType.Top; break;
            case RingType.Top: _currentRing = RingType.Right; break;
            case RingType.Right: _currentRing = RingType.Left; break;
        }
        SetPlatformAnimated(_currentRing);
    }

    /// <summary>
    /// Reverse cycle: Right to Top to Left and back to Right.
    /// </summary>
    void SwitchRingBack() {

        switch (_currentRing) {
            case RingType.Right: _currentRing = RingType.Top; break;
            case RingType.Top: _currentRing = RingType.Left; break;
            case RingType.Left: _currentRing = RingType.Right; break;
        }
        SetPlatformAnimated(_currentRing);
    }

    void RotateRing(bool reversed) {
        // One cooldown covers all three circles and takes its length from leftPuzzle alone. With
        // rotationTime 0.5 and a turn accepted at 10.0, a press at 10.3 is dropped and one at 10.6
        // goes through. Scaled Time.time is used, so a stopped time scale holds the cooldown.
        if (Time.time - _rotationTime < leftPuzzle.rotationTime) return;
        // The timestamp is taken before the switch, so a press with None selected still starts the
        // cooldown.
        _rotationTime = Time.time;
        switch (_currentRing) {
            case RingType.Left: leftPuzzle.RotateRing(reversed); break;
            case RingType.Top: topPuzzle.RotateRing(reversed); break;
            case RingType.Right: rightPuzzle.RotateRing(reversed); break;
        }
    }

    /// <summary>
    /// Clockwise is the non-reversed direction of RotateRing.
    /// </summary>
    void RotateRingCW() {
        RotateRing(false);
        
    }

    void RotateRingCCW() {
        RotateRing(true);
    }

    //-----------

    void DisablePuzzle() {
        // Clears every circle's glow and the selection before closing the screen.
        SetPlatformAnimated(RingType.None);
        ScriptShadows.disable_puzzle_screen();
    }

    //-----------
    public static class Uniforms {
        public static readonly int _EmissionColor = Shader.PropertyToID("_EmissionColor");
        public static readonly int _EmissionMap = Shader.PropertyToID("_EmissionMap");
    }

    private static Color SelectedRingColor = new Color(225 / 255f, 210 / 255f, 6 / 255f);

    void SetPlatformAnimated(RingType choice) {
        // The selection is stored first, then all three meshes are reset, then only the chosen one
        // pulses.
        _currentRing = choice;
        ResetRingAnimation(leftCircleMesh);
        ResetRingAnimation(rightCircleMesh);
        ResetRingAnimation(topCircleMesh);

        switch (choice) {
            case RingType.Left: SetRingAnimated(leftCircleMesh); break;
            case RingType.Top: SetRingAnimated(topCircleMesh); break;
            case RingType.Right: SetRingAnimated(rightCircleMesh); break;
        }
    }


    void ResetRingAnimation(MeshRenderer mesh) {
        // Emission stays enabled but black, so unselected circles show no glow.
        foreach (var mat in mesh.materials) {
            mat.EnableKeyword("_EMISSION");
            mat.SetColor(Uniforms._EmissionColor, Color.black);
        }
    }
    
    Coroutine _animCoroutine;

    void SetRingAnimated(MeshRenderer mesh) {
        // One pulse runs at a time; the previous one is stopped first.
        if (_animCoroutine != null) Game.DoStopCoroutine(_animCoroutine);

        _animCoroutine = Game.DoCoroutine(AnimateRing(mesh));
    }

    IEnumerator AnimateRing(MeshRenderer mesh) {
        while (true) {
            // The blend factor 0.5 + 0.25 * (sin(3t) + 1) stays between 0.5 and 1 and repeats
            // about every 2.1 seconds of real time, whatever the time scale.
            Color matColor = Color.Lerp(Color.black, SelectedRingColor, 0.5f + 0.5f * (Mathf.Sin(Time.realtimeSinceStartup * 3) + 1) * 0.5f);
            //Animate renders
            foreach (var mat in mesh.materials) {
                mat.EnableKeyword("_EMISSION");
                mat.SetTexture(Uniforms._EmissionMap, mat.mainTexture);
                mat.SetColor(Uniforms._EmissionColor, matColor);
            }
            // Loops until it is stopped through _animCoroutine.
            yield return new WaitForEndOfFrame();
        }
    }
}
