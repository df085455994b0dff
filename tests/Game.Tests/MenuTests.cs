/*
 * Tests that drive the game's menus frame by frame through the engine loop, then check the static
 * game state the menus change. Each test first reaches the main menu, either by booting and
 * loading the menu scene or by playing a new game's opening and exiting from it. It then fires
 * pointer events or key presses at objects found by their hierarchy paths. Every helper steps the
 * engine after acting, so the UI has reacted before the next assertion. StepUntil covers the work
 * done on worker threads: loading, saving and deleting save files.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The menus (jobs 1, 2, 4, 5, 25): from the splash screen to the main menu and into a map, the
// difficulty choice, the option screens (audio, gameplay, video, controls and their rebinding),
// the credits, the texts of the language files.
public class MenuTests
{
    // Save files are read and written on worker threads: step the loop until done (a frame and a
    // real-time limit).
    static void StepUntil(Func<bool> done, int frames = 3000)
    {
        // Two limits end the wait, whichever comes first: the frame count and 30000 ms of real
        // time. With frames 600 and a condition that never holds, the loop stops after 600 steps
        // or 30 seconds.
        Stopwatch sw = Stopwatch.StartNew();
        for (int i = 0; i < frames && !done() && sw.ElapsedMilliseconds < 30000; i++)
        {
            Engine.Step();
            // A 1 ms sleep on every tenth frame gives the save threads time to run. Over 3000
            // frames that is at most 300 sleeps.
            if (i % 10 == 0) Thread.Sleep(1);
        }
        // The condition is checked again after the loop, so running out of time fails the test
        // here. Otherwise the test would go on with state that was never loaded.
        Assert.True(done(), "timed out");
    }

    // The main menu as the game enters it after the session's first visit, its profile loaded.
    static GuiMainMenu OpenMainMenu()
    {
        GameRun.Boot();
        Game.numStarts = 1;
        SceneManager.LoadScene(Game.GetMainMenuScene());
        // A non-additive LoadScene takes effect on the next frame, so one step runs before the
        // wait starts.
        Engine.Step();
        // Both flags must hold: the profile data is loaded and no loading is still running.
        StepUntil(() => VikingSerialization.IsSaveDataLoaded() && VikingSerialization.IsLoadingDone());
        // One more frame runs after loading ends, before the menu is handed to the test.
        Engine.Step();
        return GuiMainMenu.Instance;
    }

    // A new game's opening played (its autosave gives the profile progress), then out to the main
    // menu by the in-game menu's exit.
    static void OpeningThenMainMenu()
    {
        SaveTests.Opening();
        // Escape opens the in-game menu. Its exit asks through a message box, and yes confirms.
        Press(KeyCode.Escape);
        Click("GuiMain/menu/scr_main/exit");
        Click("MessageBox_0/background/buttons/yes");
        // The menu scene is loaded again, so the wait needs the menu instance, loading finished
        // and the main screen shown. It is capped at 600 frames.
        StepUntil(() => GuiMainMenu.Instance != null && VikingSerialization.IsLoadingDone() && Shown(GuiMainMenu.MainScreenName), 600);
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        // A failed lookup fails the test with the path as its message, so callers never receive
        // null.
        Assert.True(go != null, path);
        return go;
    }

    // The pointer enters it.
    static void Point(string path)
    {
        // The event goes straight to the object through ExecuteEvents, with no raycast, so what
        // covers it or where the mouse is doesn't matter.
        ExecuteEvents.Execute(Find(path), new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
    }

    static void Click(string path)
    {
        Click(Find(path));
    }

    static void Click(GameObject go)
    {
        // The same direct dispatch as Point, so buttons hidden behind others still get the click.
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Engine.Step();
    }

    // A list's row is clicked as the mouse does it: the pointer enters it (selecting it), then clicks.
    static void ClickRow(GameObject row)
    {
        // One frame runs between the enter and the click, as two separate mouse events would give.
        ExecuteEvents.Execute(row, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
        ExecuteEvents.Execute(row, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Engine.Step();
    }

    static void Press(KeyCode key)
    {
        // The key is held down for one frame and released on the next, so each press costs two
        // frames.
        StandInInput.SetKey(key, true);
        Engine.Step();
        StandInInput.SetKey(key, false);
        Engine.Step();
    }

    static bool Shown(string screen)
    {
        // GameObject.Find returns only active objects, so a hidden screen gives null here and
        // counts as not shown.
        GameObject go = GameObject.Find("GuiMainMenu/" + screen);
        return go != null && go.activeInHierarchy;
    }

    static string KeyOf(PlayerAction action)
    {
        // The first keyboard binding wins. Null means the action has no keyboard key at all, as
        // after a key has been moved away.
        foreach (BindingSource b in action.Bindings)
            if (b.DeviceName == "Keyboard") return b.Name;
        return null;
    }

    // ---- job 1: boot, splash, navigation ----

    [Fact]
    public void TheSplashVideosLeadToTheMainMenuWhichGoesOnToItsMainScreen()
    {
        GameRun.Boot();
        SceneManager.LoadScene("splash_screen");
        // GuiMainMenu.Instance appears only once the splash scene has handed over to the menu. The
        // wait is capped at 600 frames.
        StepUntil(() => GuiMainMenu.Instance != null, 600);
        Assert.True(Shown(GuiMainMenu.SplashScreenName));

        // The autosave notice stays six seconds, then the menu goes on by itself.
        StepUntil(() => Shown(GuiMainMenu.MainScreenName), 1000);
        // The main screen must not appear before AutoSaveTextMinDuration has passed since
        // GuiMainMenuLoad.ShowTime.
        Assert.True(Time.realtimeSinceStartup - GuiMainMenuLoad.ShowTime > GuiMainMenu.AutoSaveTextMinDuration);
        Assert.Equal("Build v1.31.PC", GuiMainMenu.Instance.versionText.text);
    }

    [Fact]
    public void MenuButtonsOpenScreensEscapeGoesBackAndExitQuits()
    {
        OpenMainMenu();
        Assert.True(Shown(GuiMainMenu.MainScreenName));

        Click("GuiMainMenu/scr_main/options");
        Assert.True(Shown(GuiMainMenu.OptionsScreenName));
        Assert.False(Shown(GuiMainMenu.MainScreenName));

        // Escape on the options screen leads back to the main screen and hides the options.
        Press(KeyCode.Escape);
        Assert.True(Shown(GuiMainMenu.MainScreenName));
        Assert.False(Shown(GuiMainMenu.OptionsScreenName));

        Click("GuiMainMenu/scr_main/exit");
        // Exit does not end the test process. It only sets the engine's quit request.
        Assert.True(Engine.QuitRequested);
    }

    // ---- job 2: new game and difficulty ----

    [Fact]
    public void ANewGameOnHardOldschoolLoadsTheFirstMapThroughTheLoadingScreen()
    {
        OpenMainMenu();
        Click("GuiMainMenu/scr_main/new_game");
        Assert.True(Shown(GuiMainMenu.DifficultyScreenName));

        // Entering a difficulty button sets the description text. The "<ik> [id]" form is what the
        // menu shows for an id the language file lacks, as the last test shows.
        Point("GuiMainMenu/scr_difficulty/hard");
        Assert.Equal("<ik> [203907]", GuiMainMenu.Instance.difficultyDescription.text);

        // Oldschool is clicked first and doesn't start a game. Clicking hard afterwards does, with
        // both choices set.
        Click("GuiMainMenu/scr_difficulty/oldschool");
        Click("GuiMainMenu/scr_difficulty/hard");
        Assert.Equal(GameSettings.GameDifficulty.Hard, GameStats.difficulty);
        Assert.True(GameStats.oldschoolMode);
        Assert.True(GameStats.stayedHardOrExtreme);

        // The new game goes through the "loading" scene first. Its target map is in
        // GuiLoading.sceneName until the map itself is active.
        StepUntil(() => SceneManager.GetActiveScene().name == "loading", 200);
        Assert.Equal(FirstScene.MapName, GuiLoading.sceneName);
        StepUntil(() => SceneManager.GetActiveScene().name == FirstScene.MapName && Game.Instance != null, 600);
        Assert.True(Game.fromMenu);
        Assert.Equal(GameSettings.GameDifficulty.Hard, GameStats.difficulty);
    }

    [Fact]
    public void ANewGameOverAProfileWithProgressAsksThenClearsItAndOffersTheDifficulties()
    {
        OpeningThenMainMenu();
        Assert.True(VikingSerialization.currentProfile.hasProgress);
        Assert.True(GuiMainMenu.Instance.continueGameButton.activeSelf);

        Click("GuiMainMenu/scr_main/new_game");
        // Over a profile with progress, new game asks first. The difficulty screen stays hidden
        // until the answer.
        Assert.True(MessageBox.visible);
        Assert.False(Shown(GuiMainMenu.DifficultyScreenName));

        Click("MessageBox_0/background/buttons/yes");
        // Clearing the progress may take frames, so the wait is for the difficulty screen.
        StepUntil(() => Shown(GuiMainMenu.DifficultyScreenName));
        Assert.False(VikingSerialization.currentProfile.hasProgress);
    }

    // The quest that the earlier run had active is not active in the new game's map.
    [Fact]
    public void ANewGameOverAProfileWithProgressStartsWithNoQuestActive()
    {
        OpeningThenMainMenu();
        // The opening left this quest active. The new game must not carry it over.
        Assert.True(QuestManager.Instance.GetQuest("main1_1").Active);

        Click("GuiMainMenu/scr_main/new_game");
        Click("MessageBox_0/background/buttons/yes");
        StepUntil(() => Shown(GuiMainMenu.DifficultyScreenName));
        Click("GuiMainMenu/scr_difficulty/normal");
        // The wait also needs the player, so the map's start has run before the quests are
        // checked.
        StepUntil(() => SceneManager.GetActiveScene().name == FirstScene.MapName && Game.Instance != null && Game.player != null, 600);

        Assert.Null(QuestManager.activeQuest);
        Assert.False(QuestManager.Instance.GetQuest("main1_1").Active);
    }

    [Fact]
    public void TheDeleteButtonOfALoadListRowAsksThenDeletesItsSave()
    {
        OpeningThenMainMenu();
        string saves = Path.Combine(Engine.PersistentDataPath, "saves");
        // The count before deleting. The test expects exactly one file fewer afterwards.
        int files = Directory.GetFiles(saves, "*.sav").Length;

        // The list is filled once the search of the saves (a worker thread) is done.
        Click("GuiMainMenu/scr_main/load_game");
        Transform content = Find("GuiMainMenu/scr_main/load_game_panel/list/content").transform;
        // Rows exist before they are filled, so the wait also needs the first row to be active.
        // One extra frame then runs before it is used.
        StepUntil(() => content.childCount > 0 && content.GetChild(0).gameObject.activeSelf);
        Engine.Step();
        GameObject row = content.GetChild(0).gameObject;
        // The row is entered first, as ClickRow does, before its delete button is clicked.
        ExecuteEvents.Execute(row, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
        Click(row.transform.Find("delete").gameObject);
        Assert.True(MessageBox.visible);
        Click("MessageBox_0/background/buttons/yes");
        // The delete runs off the main thread: the file count is read only once isDeleting is
        // false.
        StepUntil(() => !VikingSerialization.isDeleting);
        Assert.Equal(files - 1, Directory.GetFiles(saves, "*.sav").Length);
    }

    // ---- job 4: options ----

    [Fact]
    public void TheMusicSlidersArrowLowersTheMusicVolumeAndLeavingSavesTheProfile()
    {
        OpenMainMenu();
        Click("GuiMainMenu/scr_main/options");
        Click("GuiMainMenu/scr_options/audio");
        Assert.True(Shown("scr_audio_options"));

        Click("GuiMainMenu/scr_audio_options/options/music/arrow_left");
        // One left arrow gives 9. The mixer gets the dB of 0.9, a tenth of the setting, through
        // the same table the options use.
        Assert.Equal(9, VikingSerialization.currentProfile.settings.music);
        float db;
        Assert.True(AudioManager.mainMixer.GetFloat("volume_music", out db));
        Assert.Equal(AudioOptions.VolumeToDbTable(0.9f), db);

        // Changing the slider has written nothing to disk yet. Leaving the screen starts the save.
        Assert.False(Directory.Exists(Path.Combine(Engine.PersistentDataPath, "saves")));
        Press(KeyCode.Escape);
        Assert.False(Shown("scr_audio_options"));
        // Saving runs on a worker thread, so the folder is checked only after IsSavingDone.
        StepUntil(VikingSerialization.IsSavingDone);
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(Engine.PersistentDataPath, "saves"), "*.sav"));
    }

    [Fact]
    public void TheSubtitlesRowSwitchesSubtitlesOffAndShowsIt()
    {
        OpenMainMenu();
        Click("GuiMainMenu/scr_main/options");
        Click("GuiMainMenu/scr_options/gameplay");
        Assert.True(VikingSerialization.currentProfile.settings.subtitlesEnabled);

        Click("GuiMainMenu/scr_gameplay_options/options/subtitles/arrow_right");
        Assert.False(VikingSerialization.currentProfile.settings.subtitlesEnabled);
        // Both the profile setting and the screen's own field are switched off.
        Assert.False(GameplayOptions.Instance.subtitles);
        Assert.Equal("<ik> [1247]", Find("GuiMainMenu/scr_gameplay_options/options/subtitles/value").GetComponent<Text>().text);
    }

    [Fact]
    public void TheDifficultyRowAppliesWhenLeavingAndAsksBeforeLoweringFromHard()
    {
        OpenMainMenu();
        Click("GuiMainMenu/scr_main/options");
        Click("GuiMainMenu/scr_options/gameplay");
        Assert.Equal(GameSettings.GameDifficulty.Normal, GameStats.difficulty);

        Click("GuiMainMenu/scr_gameplay_options/options/difficulty/arrow_right");
        // The arrow changes only the shown value. GameStats.difficulty stays Normal until the
        // screen is left.
        Assert.Equal("<ik> [1220]", Find("GuiMainMenu/scr_gameplay_options/options/difficulty/value").GetComponent<Text>().text);
        Assert.Equal(GameSettings.GameDifficulty.Normal, GameStats.difficulty);
        Press(KeyCode.Escape);
        // Leaving applies the choice and marks the difficulty as changed.
        Assert.Equal(GameSettings.GameDifficulty.Hard, GameStats.difficulty);
        Assert.True(GameStats.difficultyChanged);

        Click("GuiMainMenu/scr_options/gameplay");
        Click("GuiMainMenu/scr_gameplay_options/options/difficulty/arrow_left");
        // Going down from Hard asks before it changes the shown value.
        Assert.True(MessageBox.visible);
        Click("MessageBox_0/background/buttons/yes");
        Assert.Equal("<ik> [1219]", Find("GuiMainMenu/scr_gameplay_options/options/difficulty/value").GetComponent<Text>().text);
        Press(KeyCode.Escape);
        Assert.Equal(GameSettings.GameDifficulty.Normal, GameStats.difficulty);
        // Applying a lower difficulty clears stayedHardOrExtreme, which starting on hard had set.
        Assert.False(GameStats.stayedHardOrExtreme);
    }

    [Fact]
    public void TheGammaSliderSetsTheGammaAndTheScreenModeIsKeptWhenLeaving()
    {
        OpenMainMenu();
        Click("GuiMainMenu/scr_main/options");
        Click("GuiMainMenu/scr_options/video");

        Click("GuiMainMenu/scr_video_options/options/gamma/button3");
        Assert.Equal(3, VikingSerialization.currentProfile.settings.gamma);
        // Gamma button 3 stores 3 in the profile and applies gammaTable[3] to the PostFX effect
        // right away.
        Assert.Equal(VideoOptions.gammaTable[3], LorvoZa.ImageEffects.PostFX.gammaCorrection);

        Click("GuiMainMenu/scr_video_options/options/main_buttons/screenmode/arrow_right");
        Assert.Equal(1, VideoOptions.Instance.screenMode);
        Press(KeyCode.Escape);
        // Five frames run after leaving before PlayerPrefs is read, with 0 as the fallback if the
        // key is missing.
        Engine.Run(5);
        Assert.Equal(1, PlayerPrefs.GetInt("screen_mode", 0));
    }

    // The controls screen's row of a key: the rows show the keys in KeyType order.
    static GameObject KeyRow(GuiKeyBind.KeyType key)
    {
        GameObject content = Find("GuiMainMenu/scr_controls_options/pc_buttons/list/content");
        foreach (Transform row in content.transform)
        {
            // Inactive rows are skipped. A row matches only if its holder's content is a
            // GuiKeyBind with this key type, and null comes back when none matches.
            if (row.gameObject.activeSelf && row.GetComponent<GuiControlsElement>().Holder.Content is GuiKeyBind bind && bind.keyType == key)
                return row.gameObject;
        }
        return null;
    }

    // The controls screen, opened with the mouse off its list (the list's rows check the mouse
    // themselves when they appear).
    static void OpenControls()
    {
        OpenMainMenu();
        // The mouse is put far outside the screen, so no row takes a hover when the list appears.
        StandInInput.SetMousePosition(new Vector3(-10000f, -10000f, 0f));
        Click("GuiMainMenu/scr_main/options");
        Click("GuiMainMenu/scr_options/controls");
        // Ten frames let the list fill its rows before a test looks for one.
        Engine.Run(10);
    }

    [Fact]
    public void AKeyReboundOnTheControlsScreenIsSavedAndLoadedBackThroughVInput()
    {
        OpenControls();
        Assert.Equal("Q", KeyOf(VInput.Skill_1));

        ClickRow(KeyRow(GuiKeyBind.KeyType.Skillslot1));
        // After the click the screen waits for the next key, which becomes the binding.
        Assert.True(GuiControlsOptionsScreen.Instance.IsWaiting());
        Press(KeyCode.R);
        // One more frame after the press lets the new binding land in VInput.
        Engine.Step();
        Assert.Equal("R", KeyOf(VInput.Skill_1));

        // Leaving the screen stores the bindings in the profile; new input sets load them back.
        Press(KeyCode.Escape);
        // New input sets start from the default Q. Only LoadControls brings back the R stored in
        // the profile on leaving.
        VInput.Create();
        Assert.Equal("Q", KeyOf(VInput.Skill_1));
        GameStats.LoadControls();
        Assert.Equal("R", KeyOf(VInput.Skill_1));
    }

    [Fact]
    public void RebindingToAKeyOfAnotherActionAsksAndMovesTheKeyOnYes()
    {
        OpenControls();
        ClickRow(KeyRow(GuiKeyBind.KeyType.Skillslot1));
        // W is already Skill_2's key, so the rebinding asks first and keeps Q until the answer.
        Press(KeyCode.W);
        Assert.True(MessageBox.visible);
        Assert.Equal("Q", KeyOf(VInput.Skill_1));

        Click("MessageBox_0/background/buttons/yes");
        // Two frames after yes: Skill_1 gets W, and Skill_2 is left with no keyboard key.
        Engine.Run(2);
        Assert.Equal("W", KeyOf(VInput.Skill_1));
        Assert.Null(KeyOf(VInput.Skill_2));
    }

    [Fact]
    public void ResettingTheControlsOnYesGivesBackTheDefaultKeys()
    {
        OpenControls();
        ClickRow(KeyRow(GuiKeyBind.KeyType.Skillslot1));
        Press(KeyCode.R);
        Engine.Step();
        Assert.Equal("R", KeyOf(VInput.Skill_1));

        // Reset also asks through the message box. Only yes brings back the default keys.
        Click("GuiMainMenu/scr_controls_options/pc_buttons/reset");
        Click("MessageBox_0/background/buttons/yes");
        Assert.Equal("Q", KeyOf(VInput.Skill_1));
    }

    // ---- job 5: credits ----

    [Fact]
    public void TheCreditsPlayTheirVideoThenGoBackToTheOptions()
    {
        GuiMainMenu menu = OpenMainMenu();
        Click("GuiMainMenu/scr_main/options");
        Click("GuiMainMenu/scr_options/credits");

        Assert.NotNull(menu.m_videoPlayer);
        // The player is looked up among its children, inactive ones included, and its url must end
        // in the credits video's path.
        Assert.EndsWith("/videos/credits.mp4", menu.m_videoPlayer.GetComponentInChildren<UnityEngine.Video.VideoPlayer>(true).url);
        // The video (no length is written beside it here) has ended: back to the options.
        Engine.Run(2);
        Assert.False(menu.m_videoPlayer.gameObject.activeSelf);
        Assert.True(Shown(GuiMainMenu.OptionsScreenName));
    }

    // ---- job 25: localisation ----

    [Fact]
    public void TheMenuShowsTheTextsOfTheLanguageFileAndMarksTheMissingOnes()
    {
        string oldAssets = Engine.StreamingAssetsPath;
        // A temporary StreamingAssets folder under the persistent data path holds a language file
        // with one key, 10324, whose text ends in a newline.
        string assets = Path.Combine(Engine.PersistentDataPath, "StreamingAssets");
        Directory.CreateDirectory(Path.Combine(assets, "language"));
        File.WriteAllText(Path.Combine(assets, "language", "language_eng.xml"),
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<Texts><Key id=\"10324\" text=\"For the story.\n\" /></Texts>");
        // The path is swapped before the menu boots, so the language file is read from the new
        // folder.
        Engine.StreamingAssetsPath = assets;
        try
        {
            OpenMainMenu();
            Click("GuiMainMenu/scr_main/new_game");
            Point("GuiMainMenu/scr_difficulty/easy");
            // The newline at the end of the file's text is gone from the shown description.
            Assert.Equal("For the story.", GuiMainMenu.Instance.difficultyDescription.text);
            Assert.Equal("eng", GFLanguageManager.language);

            Point("GuiMainMenu/scr_difficulty/normal");
            // 10325 is not in the file, so its id is shown in the "<ik> [id]" form instead of a
            // text.
            Assert.Equal("<ik> [10325]", GuiMainMenu.Instance.difficultyDescription.text);
        }
        finally
        {
            // Back to the program's folder, which has no language file.
            Engine.StreamingAssetsPath = oldAssets;
        }
    }
}
