/*
 * Drives saving and loading end to end: through the game's own entry points (keys, autosave
 * volumes, script calls, the in-game and main menus) and through VikingSerialization directly.
 * Each test checks both the files in the saves folder and the restored game state. File work
 * finishes only as the loop advances, so every save, load, search or delete is followed by
 * StepUntil, ended by IsSavingDone, IsLoadingDone or a flag set in a callback. Save, Load and
 * FindNewestSave wrap those waits into blocking calls that answer a name or an error. Files are
 * matched by name pattern: the tests expect autosaves in save_p0_s0_, quick saves in save_p0_s1_
 * and the menu's first new save in save_p0_s2_.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Saving and loading (job 3): quick save/load keys, autosaves, the menus' save lists, and the save
// layer (VikingSerialization over Serialization's GFS1 + Deflate + FullSerializer files).
public class SaveTests : IDisposable
{
    // The player's files (saves, prefs) of the test's runs.
    readonly string m_dir = Path.Combine(Path.GetTempPath(), "saves_" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards, so each test gets its
    /// own temporary folder, which is removed here.
    /// </summary>
    public void Dispose()
    {
        // An IOException is ignored, so cleanup never fails a test; this includes a folder that
        // was never created, since DirectoryNotFoundException derives from IOException.
        try { Directory.Delete(m_dir, true); } catch (IOException) { }
    }

    /// <summary>
    /// Starts the game over m_dir as the player's file folder; a second call in the same test acts
    /// as the program's next start over the same files.
    /// </summary>
    void Boot()
    {
        GameRun.Boot(m_dir);
    }

    /// <summary>
    /// Answers the files of the saves folder under Engine.PersistentDataPath that match a wildcard,
    /// or an empty array before any save has created the folder, so Single and Empty assertions
    /// work in both cases.
    /// </summary>
    static string[] SaveFiles(string pattern)
    {
        string dir = Path.Combine(Engine.PersistentDataPath, "saves");
        return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern) : new string[0];
    }

    // File work runs on worker threads: step the loop until done, with a real-time limit.
    internal static void StepUntil(Func<bool> done)
    {
        // Wall time, not a frame count, bounds the wait, so slow worker threads still get the full
        // 10000 ms.
        Stopwatch sw = Stopwatch.StartNew();
        while (!done() && sw.ElapsedMilliseconds < 10000)
        {
            Engine.Step();
            // The short sleep gives the worker threads time between frames.
            Thread.Sleep(1);
        }
        // The condition is checked once more so that one which became true on the last step
        // passes; otherwise the 10 s limit fails with "timed out" instead of hanging.
        Assert.True(done(), "timed out");
    }

    // The map's opening played to its end: the guide gone, the map's autosave written.
    internal static void Opening()
    {
        Play.Opening();
        // Exactly one slot-0 file and a finished writer are required, so tests that later compare
        // against "the" autosave start from a single known file.
        StepUntil(() => SaveFiles("save_p0_s0_*.sav").Length == 1 && VikingSerialization.IsSavingDone());
    }

    // Steps until the map is entered again through the loading screen and has started.
    static void StepUntilTheMapIsEntered()
    {
        // Waiting for the loading scene first stops the next wait from matching the map scene that
        // was still active before the load began.
        StepUntil(() => SceneManager.GetActiveScene().name == "loading");
        StepUntil(() => SceneManager.GetActiveScene().name == FirstScene.MapName && Game.Instance != null && Game.player != null);
        // Two more frames let the freshly started map run its start-up code before the caller
        // asserts on quest states.
        Engine.Run(2);
    }

    // Saves the game into the slot and answers the save's name.
    static string Save(int slot)
    {
        VikingSerialization.SaveGame(slot, VikingSerialization.SerializeMode.SerializeEverything, false);
        StepUntil(VikingSerialization.IsSavingDone);
        // The name has no extension; callers append .sav or .meta to reach the two files of a
        // save.
        return VikingSerialization.saveFiles.GetLastSavedInfo(0).name;
    }

    // Loads the save (staying in the scene) and answers the error, null when loaded.
    static Serialization.LoadError? Load(string name)
    {
        bool done = false;
        Serialization.LoadError? error = null;
        // The success callback only sets done, while the error callback stores the LoadError
        // first, so a null answer means the load succeeded.
        VikingSerialization.LoadGameFromDisk(name, VikingSerialization.SerializeMode.SerializeEverything, false,
            (n, s) => done = true, (n, e, s) => { error = e; done = true; });
        StepUntil(() => done);
        return error;
    }

    // The newest save of the profile, after a search of the folder.
    static string FindNewestSave()
    {
        List<Serialization.FileMetaData> found = null;
        // found stays null until the search's callback delivers its list, and that is the wait
        // condition; an empty list is not null, so a search that finds nothing still ends the wait
        // and then fails Single.
        VikingSerialization.Search("", l => found = l);
        StepUntil(() => found != null);
        Assert.Single(VikingSerialization.FilterSaveNamesForProfile(found, 0));
        return VikingSerialization.FilterSaveNamesForProfile(found, 0)[0].saveName;
    }

    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path);
        // The click goes to the object's pointer-click handler just as the event system would send
        // it; the following Step lets its effects run before the caller asserts.
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Engine.Step();
    }

    // The titles of a slot list's rows.
    static string[] Rows(GuiLoadList list)
    {
        var titles = new List<string>();
        // Every holder's Content is cast to LoadSlotInfo, so a row of another type throws
        // InvalidCastException. Titles keep the list's order, so index 0 is the first row shown.
        list.ForEachElementHolder((i, h) => { titles.Add(((GuiLoadList.LoadSlotInfo)h.Content).name); return true; });
        return titles.ToArray();
    }

    // ---- the game's drivers: keys, autosave volumes and script calls, the menus ----

    [Fact]
    public void PressingF5QuickSavesWithTheSavingIconAndTheQuickSlotKeepsOnlyTheNewest()
    {
        Opening();

        StandInInput.TapKey(KeyCode.F5);
        Engine.Step();
        // One Step after the key tap, the saving icon must already be shown, before the write has
        // finished.
        Assert.True(GameObject.Find("SerializationGUI/save_icon").GetComponent<Image>().enabled);
        StepUntil(VikingSerialization.IsSavingDone);
        // Single asserts that the first quick save left exactly one file in slot 1.
        string first = SaveFiles("save_p0_s1_*.sav").Single();

        StandInInput.TapKey(KeyCode.F5);
        Engine.Step();
        StepUntil(VikingSerialization.IsSavingDone);

        // Still one file after the second F5, and (checked below) under another name, so the quick
        // slot replaced its save rather than adding one.
        string second = SaveFiles("save_p0_s1_*.sav").Single();
        // 120 frames later the icon has hidden itself again.
        Engine.Run(120);
        Assert.False(GameObject.Find("SerializationGUI/save_icon").GetComponent<Image>().enabled);
        Assert.NotEqual(first, second);
        // Only one .meta file remains too, so the replaced save's metadata went with it.
        Assert.Single(SaveFiles("save_p0_s1_*.meta"));
    }

    [Fact]
    public void PressingF9LoadsTheQuickSaveBackThroughTheLoadingScreen()
    {
        Opening();
        GameStats.AddGold(120);
        // Read after the addition, so the check below compares the full amount that was saved.
        uint gold = GameStats.gold;
        QuestManager.Instance.SetQuestState("main1_1", 3);
        QuestManager.Instance.SetQuestHelperState("travel_check", 2);
        // The map's autosave volume, used up (it switches itself off).
        Play.ClickWorld(FirstScene.AutosavePosition);
        // FindObjectsOfTypeAll also finds the volume once it is inactive, which GameObject.Find
        // would not.
        Play.StepUntil(() => !Resources.FindObjectsOfTypeAll<AutosaveTrigger>().Single().gameObject.activeSelf);
        StepUntil(VikingSerialization.IsSavingDone);
        // The quick save comes after the volume is off, so that state is inside the save.
        StandInInput.TapKey(KeyCode.F5);
        Engine.Step();
        StepUntil(VikingSerialization.IsSavingDone);

        // Spending all the gold and lowering the quest state mean the checks after F9 can only
        // pass if the values came from the file.
        GameStats.SpendGold(gold);
        QuestManager.Instance.SetQuestState("main1_1", 1);
        StandInInput.TapKey(KeyCode.F9);
        Engine.Step();
        StepUntilTheMapIsEntered();

        Assert.Equal(gold, GameStats.gold);
        Assert.Equal(3, QuestManager.Instance.GetQuestState("main1_1"));
        // The loaded states are in place when the map starts: its script sets this on every load.
        Assert.Equal(1, QuestManager.Instance.GetQuestHelperState("travel_check"));
        // The map's objects are as saved.
        Assert.False(Resources.FindObjectsOfTypeAll<AutosaveTrigger>().Single().gameObject.activeSelf);
        // The loading notice is gone and the game runs.
        Assert.False(MessageBox.visible);
        // A time scale of 1 shows the game was not left paused after loading.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void WalkingIntoAnAutosaveVolumeSavesOnceIntoTheAutosaveSlot()
    {
        Opening();
        // The reference is kept now because GameObject.Find no longer finds the volume once it has
        // switched itself off.
        GameObject volume = GameObject.Find("autosave_trigger");
        string opening = SaveFiles("save_p0_s0_*.sav").Single();

        Play.ClickWorld(FirstScene.AutosavePosition);
        Play.StepUntil(() => !volume.activeSelf);
        StepUntil(VikingSerialization.IsSavingDone);

        // One slot-0 file remains, under a different name from the opening's, so the volume's save
        // replaced it.
        Assert.NotEqual(opening, SaveFiles("save_p0_s0_*.sav").Single());
    }

    [Fact]
    public void WhileAScriptDisablesSavingOnlyAForcedAutosaveWrites()
    {
        Opening();
        string[] saves = SaveFiles("*.sav");
        Game.savingEnabled = false;

        // With saving disabled, a quick save and an unforced autosave must leave the listing
        // unchanged; Assert.Equal on arrays compares every name in order.
        Script.quicksave();
        ScriptShadows.autosave(false);
        StepUntil(VikingSerialization.IsSavingDone);
        Assert.Equal(saves, SaveFiles("*.sav"));

        // The forced autosave writes anyway, and slot 0 still holds a single file.
        ScriptShadows.autosave(true);
        StepUntil(VikingSerialization.IsSavingDone);
        Assert.NotEqual(saves, SaveFiles("*.sav"));
        Assert.Single(SaveFiles("save_p0_s0_*.sav"));
    }

    [Fact]
    public void TheInGameMenuSavesANamedGameIntoAFreeSlotAndListsItForLoading()
    {
        Opening();
        GuiMain.Instance.SetMenuEnabled(true);
        Engine.Step();
        GuiIngameMenu menu = GuiIngameMenu.Instance;

        // The save list offers a new save first; named, it goes into the first free player slot.
        menu.SetSaveGameScreen();
        Engine.Step();
        // A single row here is the new-save entry.
        Assert.Single(Rows(menu.guiSaveList));
        menu.SaveSnapshot(0, "mine");
        StepUntil(VikingSerialization.IsSavingDone);

        // The test expects s2 even though no quick save exists in slot 1.
        string[] saves = SaveFiles("save_p0_s2_*.sav");
        Assert.Single(saves);
        // The given name is stored as customName in the JSON of the .meta file beside the .sav.
        Assert.Contains("\"customName\":\"mine\"", File.ReadAllText(Path.ChangeExtension(saves[0], ".meta")));

        // The menu tells that it is saved; its Ok goes back to the game.
        Assert.True(MessageBox.visible);
        // Ok closes both the message and the in-game menu.
        Click("MessageBox_0/background/buttons/ok");
        Assert.False(GuiMain.Instance.menuEnabled);

        GuiMain.Instance.SetMenuEnabled(true);
        Engine.Step();
        menu.SetLoadGameScreen();
        Engine.Step();
        // The load list shows the save by its custom name in its first row.
        Assert.Equal("mine", Rows(menu.guiLoadList)[0]);
    }

    [Fact]
    public void SavingOverAListedSaveAsksFirstAndThenReplacesIt()
    {
        Opening();
        // A save named "mine" is written straight into slot 2 before the menu opens.
        VikingSerialization.SaveGame(2, VikingSerialization.SerializeMode.SerializeEverything, false, null, null, null, "mine");
        StepUntil(VikingSerialization.IsSavingDone);
        string old = SaveFiles("save_p0_s2_*.sav").Single();
        GuiMain.Instance.SetMenuEnabled(true);
        Engine.Step();
        GuiIngameMenu menu = GuiIngameMenu.Instance;

        menu.SetSaveGameScreen();
        Engine.Step();
        // Row 1, because row 0 is the new-save entry.
        Assert.Equal("mine", Rows(menu.guiSaveList)[1]);
        // Choosing an existing row only asks: a message box is up and nothing is being written
        // yet.
        menu.SaveSnapshot(1, "again");
        Assert.True(MessageBox.visible);
        Assert.True(VikingSerialization.IsSavingDone());

        Click("MessageBox_0/background/buttons/yes");
        StepUntil(VikingSerialization.IsSavingDone);

        string save = SaveFiles("save_p0_s2_*.sav").Single();
        // The file's name changed and its metadata holds the new name, so the save was replaced in
        // the same slot.
        Assert.NotEqual(old, save);
        Assert.Contains("\"customName\":\"again\"", File.ReadAllText(Path.ChangeExtension(save, ".meta")));
    }

    [Fact]
    public void ADamagedSaveChosenInTheLoadListIsReportedAsCorruptedAndDeleted()
    {
        Opening();
        string name = Save(5);
        // The four header bytes are kept, but what follows them is not save data, so the file
        // looks like a save yet cannot be read.
        File.WriteAllBytes(Path.Combine(Engine.PersistentDataPath, "saves", name + ".sav"), Encoding.ASCII.GetBytes("GFS1this is not a save"));
        GuiMain.Instance.SetMenuEnabled(true);
        Engine.Step();
        GuiIngameMenu menu = GuiIngameMenu.Instance;

        menu.SetLoadGameScreen();
        Engine.Step();
        // Row 0 is taken to be the save just written in slot 5.
        menu.LoadSnapshot(0);
        StepUntil(VikingSerialization.IsLoadingDone);
        Engine.Step();

        // A failed load stays in the map scene instead of going on to another one.
        Assert.Equal(FirstScene.MapName, SceneManager.GetActiveScene().name);
        Assert.True(MessageBox.visible);
        Click("MessageBox_0/background/buttons/ok");
        // After Ok, no file of that name is left, neither .sav nor .meta.
        Assert.Empty(SaveFiles(name + ".*"));
    }

    [Fact]
    public void ContinueInTheMainMenuGoesBackIntoTheSavedMapAsSaved()
    {
        Opening();
        GameStats.AddGold(120);
        uint gold = GameStats.gold;
        QuestManager.Instance.SetQuestState("main1_1", 3);
        // This autosave holds 120 more gold and quest state 3.
        Script.autosave();
        StepUntil(VikingSerialization.IsSavingDone);

        // Played on without saving, then out to the menu.
        GameStats.AddGold(5);
        QuestManager.Instance.SetQuestState("main1_1", 4);
        Game.numStarts = 1;
        Game.Instance.ExitToMainMenu();
        // Waits until the main menu exists and its continue button is active.
        StepUntil(() => GuiMainMenu.Instance != null && GuiMainMenu.Instance.continueGameButton.activeInHierarchy);

        Click("GuiMainMenu/scr_main/continue");
        StepUntilTheMapIsEntered();

        // Gold and quest state match the autosave, not the later +5 and state 4, so Continue
        // loaded the saved game.
        Assert.Equal(gold, GameStats.gold);
        Assert.Equal(3, QuestManager.Instance.GetQuestState("main1_1"));
    }

    // ---- the save layer (VikingSerialization): slots, search, load, delete, options ----

    [Fact]
    public void ASavedGameIsListedLoadedBackAndDeleted()
    {
        Boot();
        Engine.Run(3);
        GameStats.AddGold(250);
        GameStats.SetExperience(GameStats.GetExperienceFromLevel(4));
        QuestManager.Instance.SetQuestState("main1_1", 3);
        uint gold = GameStats.gold;
        ulong experience = GameStats.experience;
        // The level is recorded so it can later be compared with the level derived from the
        // restored experience.
        int level = Game.player.level;

        Save(5);
        string name = FindNewestSave();
        // The slot index is parsed back out of the save's name, so the name carries the slot.
        Assert.Equal(5, VikingSerialization.SaveFileInfo.GetFromSaveName(name).slotIndex);

        GameStats.SpendGold(gold);
        GameStats.SetExperience(1);
        QuestManager.Instance.SetQuestState("main1_1", 1);
        // Gold, experience and quest state are all changed first, so each check below proves a
        // restored value.
        Assert.Null(Load(name));

        Assert.Equal(gold, GameStats.gold);
        Assert.Equal(experience, GameStats.experience);
        Assert.Equal(level, GameStats.GetLevelFromExperience(GameStats.experience));
        Assert.Equal(3, QuestManager.Instance.GetQuestState("main1_1"));
        Assert.Equal(FirstScene.MapName, VikingSerialization.gameSave.GetLastSceneName());

        Serialization.DeleteResult? deleted = null;
        VikingSerialization.Delete(name, r => deleted = r);
        StepUntil(() => deleted != null);
        // The * pattern finding nothing shows that both the .sav and the .meta are gone.
        Assert.Equal(Serialization.DeleteResult.Success, deleted);
        Assert.Empty(SaveFiles("*"));
    }

    [Fact]
    public void LoadingAMissingSaveAnswersThatItDoesNotExist()
    {
        Boot();
        Serialization.LoadError? error = null;
        // Only the error callback is given; the value it stores also serves as the wait condition.
        VikingSerialization.LoadGameFromDisk("nope", VikingSerialization.SerializeMode.SerializeEverything, false, null, (n, e, s) => error = e);
        StepUntil(() => error != null);
        Assert.Equal(Serialization.LoadError.SaveDoesNotExist, error);
    }

    [Fact]
    public void TheOptionsComeFromTheNewestSaveAtTheStartAndStayAsSetOnLaterLoads()
    {
        Boot();
        // The save made right after this carries master = 3.
        VikingSerialization.settings.master = 3;
        string name = Save(5);

        // The program's next start, on the same player's files, and the start's load.
        Boot();
        // After the restart, the options are back at 10 before anything has been loaded.
        Assert.Equal(10, VikingSerialization.settings.master);
        VikingSerialization.Initialize();
        // Both conditions are needed: the start's load of the initial save must be over, and
        // loading must be done.
        StepUntil(() => !VikingSerialization.IsLoadingInitialSave() && VikingSerialization.IsLoadingDone());
        Assert.Equal(3, VikingSerialization.settings.master);

        // Loading a game keeps the options in use.
        VikingSerialization.settings.master = 7;
        // Loading later keeps the value 7 just set, so options are taken from a save only at the
        // start.
        Assert.Null(Load(name));
        Assert.Equal(7, VikingSerialization.settings.master);
    }

    [Fact]
    public void TheChosenLanguageIsKeptOutsideTheProfileForTheNextStart()
    {
        // StreamingAssetsPath is engine-wide state, so the old value is restored in finally even
        // if an assertion fails.
        string old = Engine.StreamingAssetsPath;
        Engine.StreamingAssetsPath = Path.Combine(m_dir, "StreamingAssets");
        Directory.CreateDirectory(Path.Combine(Engine.StreamingAssetsPath, "language"));
        // The files are made in the order eng, deu, so the language index 1 used below is deu.
        foreach (string lang in new[] { "eng", "deu" })
            File.WriteAllText(Path.Combine(Engine.StreamingAssetsPath, "language", "language_" + lang + ".xml"), "<Texts />");
        try
        {
            Boot();
            GFLanguageManager.Initialize();
            GameplayOptions.Instance.RefreshValues();
            GameplayOptions.Instance.ChangeLanguage(1);
            // What the gameplay options screen does when it closes.
            GameplayOptions.Instance.SaveLanguage();

            Boot();
            GameplayOptions.Instance.RefreshValues();
            // After the restart, the chosen language is read back as deu without any save being
            // loaded.
            Assert.Equal("deu", GameplayOptions.Instance.language);
        }
        finally
        {
            Engine.StreamingAssetsPath = old;
        }
    }

    // ---- the save file: GFS1 header + Deflate + FullSerializer JSON ----

    [Fact]
    public void ASaveIsWrittenDeflatedBehindItsHeaderAndAPlainTextSaveStillLoads()
    {
        Boot();
        GameStats.AddGold(77);
        uint gold = GameStats.gold;
        string name = Save(5);

        byte[] bytes = File.ReadAllBytes(Path.Combine(m_dir, "saves", name + ".sav"));
        // The first four bytes hold the ASCII header.
        Assert.Equal("GFS1", Encoding.ASCII.GetString(bytes, 0, 4));
        string json;
        // Inflation starts at offset 4 and covers Length - 4 bytes: everything after the header.
        using (var inflate = new DeflateStream(new MemoryStream(bytes, 4, bytes.Length - 4), CompressionMode.Decompress))
        using (var reader = new StreamReader(inflate))
            json = reader.ReadToEnd();

        // An older save: the same data as plain text, without the header.
        string legacy = name.Replace("_s5_", "_s6_");
        // Replacing _s5_ with _s6_ gives a slot-6 name, so the plain-text copy does not overwrite
        // the real save.
        File.WriteAllText(Path.Combine(m_dir, "saves", legacy + ".sav"), json);
        GameStats.SpendGold(GameStats.gold);

        // The headerless plain JSON loads and restores the gold, so reading accepts both formats.
        Assert.Null(Load(legacy));
        Assert.Equal(gold, GameStats.gold);
    }
}
