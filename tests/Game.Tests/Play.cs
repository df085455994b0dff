using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

// What a player does, for the tests that play from the start behind the licence check: the map's
// opening played as a player plays it (the guide's lines answered with the key 1), keys, clicks.
public static class Play
{
    public static void RunSeconds(float seconds)
    {
        Engine.Run((int)Math.Ceiling(seconds / Engine.FrameStep) + 1);
    }

    public static void StepUntil(Func<bool> done, float seconds = 60f)
    {
        for (int i = 0; i < seconds / Engine.FrameStep && !done(); i++) Engine.Step();
        Assert.True(done());
    }

    // A key held down for a frame, then let go.
    public static void Tap(KeyCode key)
    {
        StandInInput.SetKey(key, true);
        Engine.Step();
        StandInInput.SetKey(key, false);
        Engine.Step();
    }

    // The key of a number, as typed: the key goes down and its character is typed.
    public static void PressNumber(int n)
    {
        StandInInput.TapKey(KeyCode.Alpha0 + n);
        StandInInput.TypeText(n.ToString());
        Engine.Step();
    }

    // Boots into the first map as a new game (its save data made, as the main menu does) and plays
    // its opening: the cutscene, then the guide's lines, each answered with the key 1, until the
    // hero takes input.
    public static void Opening()
    {
        GameRun.Boot();
        VikingSerialization.ClearSaveData(false);
        for (float t = 0f; t < 60f && (DialogueController.Instance.visible || Game.player.IsIgnoreInput(false)); t += Engine.FrameStep)
        {
            if (DialogueController.Instance.visible)
            {
                RunSeconds(0.2f);
                PressNumber(1);
            }
            Engine.Step();
        }
        Assert.False(Game.player.IsIgnoreInput(false));
    }

    // A click on a UI object.
    public static void ClickUi(GameObject target)
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Engine.Step();
    }

    // A click of the mouse button (0 left, 1 right) where the world point is seen on the screen.
    public static void ClickWorld(Vector3 world, int button = 0)
    {
        StandInInput.SetMousePosition(Game.Instance.isometricCamera.GetComponent<Camera>().WorldToScreenPoint(world));
        StandInInput.SetMouseButton(button, true);
        Engine.Step();
        StandInInput.SetMouseButton(button, false);
        Engine.Step();
    }
}
