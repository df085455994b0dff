using System;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using Xunit;

// The map's base: the HUD, camera, quest log, map script and hero idle; the GUI singletons that the
// engine's start makes from their prefabs (message boxes) work as their callers use them. (The skip
// prompt is driven by StoryTests' opening video.)
public class BaseTests
{
    // What the game logs (standard output) while `run` runs.
    static string Logged(Action run)
    {
        StringWriter output = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(output);
        try { run(); }
        finally { Console.SetOut(stdout); }
        return output.ToString();
    }

    [Fact]
    public void TheMapIdlesWithoutLoggingAnException()
    {
        // The earlier test's objects go first: what they log on their way out is theirs.
        GameRun.NewProcess();
        string log = Logged(() =>
        {
            Play.Opening();
            Engine.Run(600);
        });

        Assert.False(Engine.QuitRequested);
        Assert.DoesNotContain("Exception: ", log);
        Assert.Same(FirstScene.Current.gui, GuiMain.Instance);
        Assert.False(GuiMain.Instance.inventoryEnabled || GuiMain.Instance.menuEnabled || GuiMain.Instance.journalEnabled);
    }

    [Fact]
    public void AMessageBoxPausesTheGameUntilItsYesButtonIsClicked()
    {
        GameRun.Boot();
        Engine.Run(2);
        MessageBox.DialogResult answer = null;

        MessageBox box = MessageBox.Show("quit?", MessageBox.Style.YesNo, r => answer = r);
        Engine.Step();
        Assert.True(MessageBox.IsShown());
        Assert.Equal(0f, Game.timeScale);

        ExecuteEvents.Execute(box.yesButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Engine.Step();

        Assert.Equal(MessageBox.ResultButton.Yes, answer.button);
        Assert.False(MessageBox.IsShown());
        Assert.Equal(1f, Game.timeScale);
    }
}
