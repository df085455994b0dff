using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The developer console, the cheat scripts, achievements, DLC, analytics, the screen caption and the
// screenshot tools.
public class MetaTests
{
    // ---- helpers ----

    static GuiConsole Console { get { return FirstScene.Current.console; } }

    // The game type in which the console opens.
    static void Recording()
    {
        // The field is static and set directly. The console test below shows that the backquote
        // key does nothing until this game type is set.
        Game.gameType = Game.GAME_TYPE.RECORD;
    }

    static void Type(string text)
    {
        StandInInput.TypeText(text);
        // The typed characters only reach the game once a frame runs, which is why a step follows
        // every input helper.
        Engine.Step();
    }

    static void Press(KeyCode key)
    {
        StandInInput.TapKey(key);
        Engine.Step();
    }

    // Opens the console with the ` key (unless open), types the line and presses Enter.
    static void Enter(string line)
    {
        // The backquote toggles the console, as the toggle test shows, so pressing it while the
        // console is already open would close it before the line is typed.
        if (!Console.isVisible) Press(KeyCode.BackQuote);
        Type(line);
        Press(KeyCode.Return);
    }

    // The texts on the caption's side lines.
    static string[] SideTexts()
    {
        return GuiScreenCaption.Instance.side_text.Select(t => t.text).ToArray();
    }

    // Runs with a fresh working folder that holds this one file.
    static void InFolder(string file, string text, Action run)
    {
        // The GUID in "N" format is 32 hex digits without hyphens, so every call gets a folder of
        // its own and parallel or repeated runs never share files.
        string dir = Path.Combine(Path.GetTempPath(), "meta_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        File.WriteAllText(Path.Combine(dir, file), text);
        string cwd = Directory.GetCurrentDirectory();
        // The game looks up AutoExec.txt and `exec` scripts relative to the current directory, as
        // the tests using this helper show. That is why the folder is made current instead of just
        // passed along.
        Directory.SetCurrentDirectory(dir);
        try { run(); }
        finally
        {
            // The old directory is restored first so the temporary folder is no longer current
            // when it is deleted recursively.
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }
    }

    // What the game logs (standard output) while `run` runs.
    internal static string Logged(Action run)
    {
        var output = new StringWriter();
        TextWriter stdout = System.Console.Out;
        // Console.SetOut replaces the writer for the whole process, and the finally restores it
        // even when `run` throws, so later tests still log to the real output.
        System.Console.SetOut(output);
        try { run(); }
        finally { System.Console.SetOut(stdout); }
        return output.ToString();
    }

    // ---- developer console ----

    [Fact]
    public void AutoExecInTheWorkingFolderRunsItsCommandsAtTheStart()
    {
        GameRun.Boot();
        // Both totals are captured after booting, because the boot itself may already have changed
        // them.
        uint gold = GameStats.gold, candy = GameStats.candy;

        // Commas and newlines both separate commands: gold gains 250, and candy gains 3 + 4 = 7. A
        // single frame is enough for the file to run.
        InFolder("AutoExec.txt", "gold 250, candy 3\ncandy 4\n", () => Engine.Step());

        Assert.Equal(gold + 250, GameStats.gold);
        Assert.Equal(candy + 7, GameStats.candy);
        // The commands run without the console being opened.
        Assert.False(Console.isVisible);
    }

    [Fact]
    public void TheConsoleOpensOnlyInTheRecordingGameTypeAndPausesTheGame()
    {
        Play.Opening();
        // Play.Opening leaves the game in its normal type, so this first press is ignored.
        Press(KeyCode.BackQuote);
        Assert.False(Console.isVisible);

        Recording();
        Press(KeyCode.BackQuote);
        Assert.True(Console.isVisible);
        Assert.True(Game.Instance.paused);

        Press(KeyCode.BackQuote);
        Assert.False(Console.isVisible);
        Assert.False(Game.Instance.paused);
    }

    [Fact]
    public void ATypedLineRunsEachCommandAndReportsUnknownOnesAtTheSide()
    {
        Play.Opening();
        Recording();
        uint gold = GameStats.gold;

        // Semicolons and commas both split the line, giving 5 + 7 = 12 gold. The unknown command
        // is reported but does not stop the others, and five frames let its message reach the
        // caption's side lines.
        Enter("gold 5; gold 7,frobnicate 1");
        Engine.Run(5);

        Assert.Equal(gold + 12, GameStats.gold);
        // Pressing Enter runs the line and also closes the console.
        Assert.False(Console.isVisible);
        Assert.Contains(SideTexts(), t => t.Contains("Unknown command: ") && t.Contains("frobnicate"));
    }

    [Fact]
    public void TabAcceptsTheCompletionSoTypingGoesOnAndUpRecallsTheLastLine()
    {
        Play.Opening();
        Recording();
        uint gold = GameStats.gold;

        // "gol" is completed to "gold" with the caret after "gol"; Tab moves it past the completion.
        Press(KeyCode.BackQuote);
        Type("gol");
        Press(KeyCode.Tab);
        Type(" 9");
        Press(KeyCode.Return);
        Assert.Equal(gold + 9, GameStats.gold);

        Press(KeyCode.BackQuote);
        // Up brings back the previous line, "gold 9", so running it again gives 9 + 9 = 18.
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        Assert.Equal(gold + 18, GameStats.gold);
    }

    [Fact]
    public void AScriptRunsOtherScriptsAndBindsKeysThatWorkWhileTheConsoleIsOpen()
    {
        Play.Opening();
        Recording();
        uint gold = GameStats.gold;

        // `exec more` loads more.txt, with the extension left off. The file binds F5 and adds 1
        // gold, while the absent script adds nothing.
        InFolder("more.txt", "bind f5 gold 11\ngold 1\n", () => Enter("exec more; exec missing"));
        Assert.Equal(gold + 1, GameStats.gold);

        // With the console closed, the bound key does nothing.
        Press(KeyCode.F5);
        Assert.Equal(gold + 1, GameStats.gold);

        Press(KeyCode.BackQuote);
        // With the console open, F5 runs "gold 11" for a total of 1 + 11 = 12. The bound command
        // also closes the console.
        Press(KeyCode.F5);
        Assert.Equal(gold + 12, GameStats.gold);
        Assert.False(Console.isVisible);
    }

    // `quests` closes the story's quests up to chapter 4 (some failed), `console` writes to the
    // on-screen log; both find what they write to, so the rest of the line runs.
    [Fact]
    public void TheQuestsAndConsoleCommandsRunAndTheLineGoesOn()
    {
        Play.Opening();
        Recording();
        uint gold = GameStats.gold;

        Enter("quests, console hello, gold 5");

        Assert.Equal(8, Script.quest.getQuestState("main2_1"));
        Assert.True(QuestManager.Instance.GetQuest("main4_13").Failed);
        Assert.Equal(2, Script.quest.getQuestState("main3_15"));
        Assert.Equal(gold + 5, GameStats.gold);
    }

    // ---- cheat scripts ----

    [Fact]
    public void RunStartsACheatScriptOrPutsOneScriptObjectUnderTheDebugRoot()
    {
        Play.Opening();
        Recording();

        // The same script object is requested twice.
        Enter("run cheat_wind, run ScreenshotManager, run ScreenshotManager");
        // One extra frame lets the started cheat script act on the quest helper.
        Engine.Step();

        Assert.Equal(2, Script.quest.getQuestHelperState("ch3windlass"));
        Transform root = GameObject.Find("debug_run_scripts").transform;
        // A single child shows that the second `run ScreenshotManager` added nothing, and that the
        // cheat script is not placed under this root.
        Assert.Equal(1, root.childCount);
        Assert.NotNull(root.Find("debug_run_ScreenshotManager").GetComponent<ScreenshotManager>());
    }

    [Fact]
    public void CheatFlagsGiveTheHeroHugeDamageAndFreeStamina()
    {
        Play.Opening();
        Recording();
        PlayerController hero = Game.player;
        // The normal damage is read before any flag is set, so the value restored later can be
        // compared against it.
        float normal = hero.GetDamage(true);

        Enter("damage, disable_cooldowns");
        // The stamina is read after the flags are set, so any change comes from the SpendStamina
        // call alone.
        float stamina = hero.stamina;
        hero.SpendStamina(5f);
        Assert.Equal(100000f, hero.GetDamage(true));
        Assert.Equal(stamina, hero.stamina);

        // A second `damage` switches the flag back, and `enable_cooldowns` makes stamina cost
        // again.
        Enter("damage, enable_cooldowns");
        hero.SpendStamina(5f);
        Assert.Equal(normal, hero.GetDamage(true));
        Assert.True(hero.stamina < stamina);
    }

    // ---- achievements ----

    // Behind the licence check Steam never started: the events are counted and the rules marked,
    // and nothing reaches Steam's achievements.
    [Fact]
    public void GoldGainsSendTheBalanceToItsAchievementRuleButSteamIsNotTold()
    {
        GameRun.Boot();
        Engine.Run(3);

        // The event receives the whole balance, cast to int, and not just the 300000 added.
        GameStats.AddGold(300000);

        Assert.Equal((int)GameStats.gold, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.HARMONY_IN_PARSIMONY));
        NetworkManager manager = GameObject.Find("AchievementsManager").GetComponent<NetworkManager>();
        // The achievements are keyed by index, so the index is found through the Steam key before
        // the rule can be looked up.
        int index = manager.Achievements.First(a => a.Value.key_steamAndGalaxy == "HARMONY_IN_PARSIMONY").Key;
        Assert.True(manager.GetRuleForAchievement(index).triggered);
        bool achieved;
        Steamworks.SteamUserStats.GetAchievement("HARMONY_IN_PARSIMONY", out achieved);
        Assert.False(achieved);
    }

    [Fact]
    public void ThrottledEventsAreGatheredAndCountedTwoSecondsAfterTheLast()
    {
        GameRun.Boot();
        Engine.Run(3);
        int before = ShadowNetwork.GetEventValue(ShadowNetwork.EventType.UNSTOPPABLE);

        // The call without a count adds one. With the later count of 4, the total becomes 1 + 4 =
        // 5.
        ShadowNetwork.SendEventThrottled(ShadowNetwork.EventType.UNSTOPPABLE);
        Engine.Run(60);
        ShadowNetwork.SendEventThrottled(ShadowNetwork.EventType.UNSTOPPABLE, 4);
        Engine.Run(100);
        // 100 frames after the last send, nothing has been counted yet. The 30 frames that follow
        // cross the two-second wait.
        Assert.Equal(before, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.UNSTOPPABLE));

        Engine.Run(30);
        Assert.Equal(before + 5, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.UNSTOPPABLE));
    }

    [Fact]
    public void TheEndOnInsaneCountsItsAchievementsButADeathOrADifficultyChangeBlocksThem()
    {
        GameRun.Boot();
        Engine.Run(3);
        GameStats.difficulty = GameSettings.GameDifficulty.Insane;
        // All three flags are set together, since an Insane finish counts its three achievements
        // only with no difficulty change and with the run kept on hard or extreme.
        GameStats.difficultyChanged = false;
        GameStats.stayedHardOrExtreme = true;

        ShadowNetwork.ProcessEndGame();
        Assert.Equal(1, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.THE_END));
        Assert.Equal(1, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.THE_HERETIC_KINGDOMS));
        Assert.Equal(1, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.GOT_GOOD));

        // What a hero's death in the party sends.
        ShadowNetwork.SendEvent(ShadowNetwork.EventType.LOSER, NetworkManager.EventValueOp.Add);
        GameStats.difficultyChanged = true;
        // After a death is sent and the difficulty is marked as changed, only THE_END rises (1 to
        // 2) and the other two stay at 1.
        ShadowNetwork.ProcessEndGame();
        Assert.Equal(2, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.THE_END));
        Assert.Equal(1, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.THE_HERETIC_KINGDOMS));
        Assert.Equal(1, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.GOT_GOOD));
    }

    [Fact]
    public void TheTrophyCommandSendsAnEventWithItsOperation()
    {
        Play.Opening();
        Recording();

        // Both lines use the same operation. The final 6, rather than 2 + 6 = 8, shows that this
        // operation sets the value instead of adding to it.
        Enter("trophy 38 1 2, trophy 38 1 6");

        Assert.Equal(6, ShadowNetwork.GetEventValue(ShadowNetwork.EventType.DARIUS_AND_FALON));
    }

    // ---- DLC ----

    [Fact]
    public void DlcIsNotOwnedAndTheConsoleCannotMakeItAvailable()
    {
        Play.Opening();
        Recording();

        Enter("dlc dlc_arcanum, dlc dlc_unknown");
        // These frames give the reports time to reach the caption's side lines.
        Engine.Run(30);

        Assert.False(DLCManager.IsDLCAvailable("dlc_preorder"));
        Assert.False(DLCManager.IsDLCAvailable("dlc_arcanum"));
        Assert.False(DLCManager.IsDLCAvailable("dlc_necropolis"));
        Assert.Contains(SideTexts(), t => t.Contains("DLC 'dlc_arcanum' is ") && t.Contains("NOT AVAILABLE"));
        Assert.Contains(SideTexts(), t => t == "DLC 'dlc_unknown' does NOT EXIST");
    }

    [Fact]
    public void OwnedDlcIsAvailableOnlyWhileSteamRunsAndNeverInADemo()
    {
        GameRun.Boot();
        // Ownership alone is not enough, because Steam is not running yet.
        Steamworks.SteamApps.SetDlcOwnedForTests(new Steamworks.AppId_t(0), true);
        Assert.False(DLCManager.IsDLCAvailable("dlc_necropolis"));

        Steamworks.SteamAPI.SetSteamRunningForTests(true);
        Assert.True(DLCManager.IsDLCAvailable("dlc_necropolis"));
        // Names are matched exactly, so the name without its "dlc_" prefix is unknown.
        Assert.False(DLCManager.IsDLCAvailable("necropolis"));

        // A demo mode blocks the DLC even when it is owned and Steam runs.
        Game.demo_mode = Game.GAME_MODE.DEMO_GAMESCON;
        Assert.False(DLCManager.IsDLCAvailable("dlc_necropolis"));
    }

    [Fact]
    public void TheMapStartOpensTheOwnedDlcQuestAndClosesItWhenNotOwned()
    {
        GameRun.Boot();
        Steamworks.SteamAPI.SetSteamRunningForTests(true);
        Steamworks.SteamApps.SetDlcOwnedForTests(new Steamworks.AppId_t(0), true);
        // The map start needs these frames before it opens the owned DLC's quest at state 2.
        Engine.Run(150);
        Assert.Equal(2, Script.quest.getQuestState("arcanum_secret_1_201"));

        // A new run: Steam not running, nothing owned.
        GameRun.Boot();
        // A state forced to 2 on a run that owns nothing is put back to 1 within three frames.
        Script.quest.setQuestStateNoMessage("arcanum_secret_1_201", 2);
        Engine.Run(3);
        Assert.Equal(1, Script.quest.getQuestState("arcanum_secret_1_201"));
    }

    // ---- analytics and heatmaps ----

    [Fact]
    public void ALevelUpIsRecordedButNotWhileTheConsoleIsOrWasJustOpen()
    {
        Play.Opening();
        Recording();
        Engine.Run(60);
        AnalyticsLog.Clear();

        // This is the experience needed to pass the current level plus one. For example, a
        // threshold of 1000 with 900 held gives 101, just enough to level up while the console is
        // open.
        Enter("exp " + (GameStats.GetActorLevelExperience(Game.player.level) + 1 - GameStats.experience));
        Assert.Empty(AnalyticsLog.Events);

        // The wait lets the "just open" time pass, so the same gain made directly is recorded.
        Engine.Run(60);
        GameStats.AddExperience(GameStats.GetActorLevelExperience(Game.player.level) + 1 - GameStats.experience);
        var e = Assert.Single(AnalyticsLog.Events);
        Assert.Equal("v1_PlayerLevelUp", e.Key);
        // The event carries the new level, which is read after the gain.
        Assert.Equal(Game.player.level, e.Value["level"]);
    }

    [Fact]
    public void AStunOfTheHeroIsOneHeatmapEventAtItsPlace()
    {
        Play.Opening();
        UnityAnalyticsHeatmap.HeatmapEvent.LastEvents.Clear();
        Game.player.transform.position = new Vector3(3f, 0f, 4f);

        Game.player.canMove = false;
        // Setting the flag to false a second time sends no second event.
        Game.player.canMove = false;

        var e = Assert.Single(UnityAnalyticsHeatmap.HeatmapEvent.LastEvents);
        Assert.Equal("v1_PlayerStunned", e.eventName);
        Assert.Equal(new Vector3(3f, 0f, 4f), e.position);
    }

    // ---- screen caption ----

    [Fact]
    public void CaptionsShowOneAfterAnotherHigherPriorityFirstThenInTheOrderTheyCame()
    {
        GameRun.Boot();
        Engine.Run(3);
        GuiScreenCaption caption = GuiScreenCaption.Instance;
        var display = GuiScreenCaption.DisplayType.TwoLines;
        caption.DisplayMessage(display, "first", "", 1f);
        caption.DisplayMessage(display, "second", "", 1f);
        // The third message has priority 5 and jumps ahead of the two queued before it.
        caption.DisplayMessage(display, "urgent", "", 1f, GuiScreenCaption.AnimationType.SideFade, 5);

        var shown = new List<string>();
        for (int i = 0; i < 300; i++)
        {
            Engine.Step();
            // Only changes of the first line are recorded, so each caption appears once however
            // many frames it stays.
            if (shown.Count == 0 || shown[shown.Count - 1] != caption.line_1.text) shown.Add(caption.line_1.text);
        }

        // Blank texts between the captions are dropped. What remains shows priority first, then
        // arrival order.
        Assert.Equal(new[] { "urgent", "first", "second" }, shown.Where(t => t != "").ToArray());
    }

    // ---- screenshots and trailer tools ----

    // A trailer scene's recorder: its settings window and the camera path named camera_travelog.
    static TravelogScript TravelogRig()
    {
        Track path = new GameObject("camera_travelog").AddComponent<Track>();
        // The recorder's camera needs a path with points and two keyframes, at 0 and 1, to follow.
        path.gameObject.AddComponent<BezierSpline>().points = new[] { Vector3.zero, Vector3.right, Vector3.forward, Vector3.one };
        path.AddKeyframe(0f);
        path.AddKeyframe(1f);
        TravelogScript rec = new GameObject("travelog").AddComponent<TravelogScript>();
        rec.ui = new GameObject("ui");
        rec.errorInfo = new GameObject("error");
        // The recorder drives the scene's isometric camera.
        rec.cameraMain = FirstScene.Current.camera.GetComponent<IsometricCamera>();
        rec.fpsInputField = new GameObject("fps").AddComponent<InputField>();
        rec.folderInputField = new GameObject("folder").AddComponent<InputField>();
        rec.currentFps = new GameObject("fps_text").AddComponent<Text>();
        rec.currentFolder = new GameObject("folder_text").AddComponent<Text>();
        return rec;
    }

    [Fact]
    public void TheTrailerRecorderCapturesEachFrameIntoItsFolderFromPToS()
    {
        Play.Opening();
        TravelogScript rec = TravelogRig();
        // One frame lets the new components start before any key is pressed.
        Engine.Step();
        string folder = Path.Combine(Application.persistentDataPath, "trailer_" + Guid.NewGuid().ToString("N"));
        try
        {
            // Only the folder's name is typed, and the recorder creates it under
            // persistentDataPath.
            rec.folderInputField.text = Path.GetFileName(folder);
            rec.fpsInputField.text = "24";
            // U applies the settings: it hides the window, creates the folder and sets the capture
            // rate to 24.
            Press(KeyCode.U);
            Assert.False(rec.ui.activeSelf);
            Assert.True(Directory.Exists(folder));
            Assert.Equal(24, Time.captureFramerate);

            string log = Logged(() =>
            {
                Press(KeyCode.P);
                Engine.Run(2);
                Press(KeyCode.S);
                Engine.Run(2);
            });

            // Each capture is logged as a line with this prefix, so counting these lines counts
            // the frames taken.
            string[] shots = log.Split('\n').Where(l => l.StartsWith("Application.CaptureScreenshot: ")).ToArray();
            Assert.Equal(3, shots.Length);
            // Numbering starts at 0000, so the third capture of the P-to-S run is 0002.
            Assert.EndsWith(Path.GetFileName(folder) + "/0002 shot.png", shots[2].TrimEnd());
            Assert.Equal(IsometricCamera.CameraMode.FollowingCurve, rec.cameraMain.mode);
        }
        finally { if (Directory.Exists(folder)) Directory.Delete(folder, true); }
    }
}
