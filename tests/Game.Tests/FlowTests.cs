using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.Video;
using Xunit;

// The start and the scenes: the start's way from the game's first scene through the splash screen and
// the main menu into the first map; the in-game GUI that the menu loads and each map shows; what a map
// does as it starts after the loading screen (message boxes, its video player) and as it goes (its
// windows close); what the earlier scenes set up before a map.
public class FlowTests
{
    // What the game logs (standard output) from now until disposed.
    sealed class Log : IDisposable
    {
        readonly TextWriter m_stdout = Console.Out;
        readonly StringWriter m_text = new StringWriter();

        public Log() { Console.SetOut(m_text); }

        public override string ToString() { return m_text.ToString(); }

        public void Dispose() { Console.SetOut(m_stdout); }
    }

    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path);
        Play.ClickUi(go);
    }

    static void StepUntilInMap(string map)
    {
        Play.StepUntil(() => SceneManager.GetActiveScene().name == map && Game.player != null, 60f);
    }

    // From the splash screen on: the main menu (it goes on by itself to its main screen), new game
    // (over a profile with progress it asks first), a difficulty, the loading screen, the first map.
    static void NewGameFromTheSplash()
    {
        Play.StepUntil(() => GuiMainMenu.Instance != null && GuiMainMenu.Instance.newGameButton.activeInHierarchy, 30f);
        Click("GuiMainMenu/scr_main/new_game");
        if (MessageBox.IsShown()) Click("MessageBox_0/background/buttons/yes");
        Play.StepUntil(() => GuiMainMenu.Instance.newGamePanel.activeInHierarchy);
        Click("GuiMainMenu/scr_difficulty/normal");
        StepUntilInMap(FirstScene.MapName);
    }

    // The map's opening, the guide's lines answered with the key 1, until the hero takes input.
    static void PlayTheOpening()
    {
        Play.StepUntil(() =>
        {
            if (DialogueController.Instance.visible) Play.PressNumber(1);
            return !Game.player.IsIgnoreInput(false);
        });
    }

    // The map's opening played, then a quick save (F5).
    static void OpeningAndQuickSave()
    {
        Play.Opening();
        Play.Tap(KeyCode.F5);
        Play.StepUntil(VikingSerialization.IsSavingDone);
    }

    // Escape, the menu's exit and its box's Yes (the box shown: its canvas on): to the main menu.
    static void ExitToTheMainMenu()
    {
        Play.Tap(KeyCode.Escape);
        Click("GuiMain/menu/scr_main/exit");
        Assert.True(MessageBox.IsShown());
        Assert.True(GameObject.Find("MessageBox_0").GetComponent<Canvas>().enabled);
        Click("MessageBox_0/background/buttons/yes");
        Play.StepUntil(() => GuiMainMenu.Instance != null, 30f);
    }

    // The hero walks into the map's autosave volume; answers the autosave files (slot 0) then.
    static string[] Autosave()
    {
        Play.ClickWorld(FirstScene.AutosavePosition);
        string saves = Path.Combine(Engine.PersistentDataPath, "saves");
        Play.StepUntil(() => Directory.Exists(saves) && VikingSerialization.IsSavingDone() && Directory.GetFiles(saves, "save_p0_s0_*.sav").Length > 0, 30f);
        return Directory.GetFiles(saves, "save_p0_s0_*.sav");
    }

    [Fact]
    public void TheStartGoesFromItsFirstSceneThroughTheSplashScreenAndTheMenuIntoTheMap()
    {
        GameRun.Start();
        Play.StepUntil(() => SceneManager.GetActiveScene().name == "splash_screen", 0.1f);

        NewGameFromTheSplash();

        Assert.True(Game.fromMenu);
        Assert.Same(FirstScene.Current.gui, GuiMain.Instance);
    }

    [Fact]
    public void AContinueFromTheMenuAfterAMapLogsNoExceptionAndTheMapShowsOneGui()
    {
        OpeningAndQuickSave();
        ExitToTheMainMenu();
        Play.StepUntil(() => GuiMainMenu.Instance.continueGameButton.activeInHierarchy, 30f);

        using (Log log = new Log())
        {
            Click("GuiMainMenu/scr_main/continue");
            StepUntilInMap(FirstScene.MapName);
            Assert.DoesNotContain("Exception", log.ToString());
        }
        Assert.Single(Resources.FindObjectsOfTypeAll<GuiMain>());
        Assert.Same(FirstScene.Current.gui, GuiMain.Instance);
    }

    [Fact]
    public void AfterAQuickLoadTheMapShowsItsMessageBoxesAgain()
    {
        OpeningAndQuickSave();
        Play.Tap(KeyCode.F9);
        Play.StepUntil(() => SceneManager.GetActiveScene().name == "loading");
        StepUntilInMap(FirstScene.MapName);
        Play.StepUntil(() => !Game.player.IsIgnoreInput(false) && !GuiFakeLoading.Instance.gameObject.activeSelf, 30f);

        ExitToTheMainMenu();
    }

    [Fact]
    public void TravellingWithTheWorldMapOrTheStashOpenLogsNoException()
    {
        Play.Opening();
        GuiConsole console = FirstScene.Current.console;

        using (Log log = new Log())
        {
            console.SubmitCommand("mworld");
            Engine.Step();
            Assert.True(GuiMain.Instance.raidsEnabled);
            console.SubmitCommand("map ch1th");
            StepUntilInMap("ch1_thole");

            console.SubmitCommand("stash");
            Engine.Step();
            Assert.True(GuiMain.Instance.stashTake.gameObject.activeSelf);
            console.SubmitCommand("map ch1sc");
            StepUntilInMap(FirstScene.MapName);

            Assert.DoesNotContain("Exception", log.ToString());
        }
        Assert.False(GuiMain.Instance.raidsEnabled || GuiMain.Instance.stashTake.gameObject.activeSelf);
    }

    [Fact]
    public void TheFirstMapsOpeningVideoPlaysForItsLengthWithItsSubtitlesThenTheOpeningGoesOn()
    {
        GameRun.Boot();
        Play.StepUntil(() => GuiResources.Instance.videoInstance != null && GuiResources.Instance.videoInstance.activeSelf, 5f);
        SubtitleVideoPlayer video = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        Assert.EndsWith("/videos/travel_catacombs.mp4", video.GetComponentInChildren<VideoPlayer>().url);

        // The subtitle file's lines at their times (their texts missing: the language file's marking).
        Play.RunSeconds(0.25f);
        Assert.True(video.isPlaying && video.textBg.activeSelf);
        Assert.Equal("<ik> [1]", video.subtitleText.text);
        Play.RunSeconds(0.6f);
        Assert.True(video.isPlaying);
        Assert.Equal("<ik> [2]", video.subtitleText.text);
        // Its second over, the video and its subtitle strip are gone.
        Play.RunSeconds(0.2f);
        Assert.False(video.gameObject.activeSelf || video.textBg.activeSelf || video.subtitleText.enabled);

        // The opening goes on: its cutscene, then the guide's first line.
        Play.StepUntil(() => DialogueController.Instance.visible, 10f);
        Assert.Equal(3303, DialogueController.Instance.currentQuestionId);
    }

    [Fact]
    public void ANewGameTheStartsWayOverAnEarlierRunsAutosaveKeepsOneAutosave()
    {
        Play.Opening();
        string earlier = Assert.Single(Autosave());

        GameRun.Start(Engine.PersistentDataPath);
        NewGameFromTheSplash();
        PlayTheOpening();

        Assert.NotEqual(earlier, Assert.Single(Autosave()));
    }
}
