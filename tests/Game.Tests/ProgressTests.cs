using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// The parts that the map drives as it is played: the minimap's fog of war (kept in a save) and its
// pictures, the play time and session of the analytics, the finish of the game and its game plus,
// and the screenshot key. File work runs on worker threads: SaveTests.StepUntil steps the loop with a
// real-time limit; the big map's keys are held for a frame (WorldTests.Press), as its actions read them.
public class ProgressTests
{
    static void Click(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path);
        Play.ClickUi(go);
    }

    static void WalkTo(Vector3 place)
    {
        Play.ClickWorld(place);
        Play.StepUntil(() => (Game.player.transform.position - place).magnitude < 1f);
    }

    static void InTheMap()
    {
        SaveTests.StepUntil(() => SceneManager.GetActiveScene().name == FirstScene.MapName && Game.Instance != null && Game.player != null);
        Engine.Run(2);
    }

    static float FogAt(Vector3 place)
    {
        return MiniMapConroller.Instance.minimap.GetFogAlphaAt(place);
    }

    // The minimap's blip of the tombs' cenotaph.
    static MiniMapBlip CenotaphBlip()
    {
        Transform marker = UnityEngine.Object.FindObjectOfType<cenotaph>().minimapMarker;
        return Array.Find(MiniMapConroller.Instance.othersCanvas.GetComponentsInChildren<MiniMapBlip>(true), b => b.target == marker);
    }

    // The console's `end_game 0` plays an ending; its credits lead to the main menu.
    static void FinishTheGame()
    {
        Game.gameType = Game.GAME_TYPE.RECORD;
        Play.Tap(KeyCode.BackQuote);
        StandInInput.TypeText("end_game 0");
        Engine.Step();
        Play.Tap(KeyCode.Return);
        SaveTests.StepUntil(() => GuiMainMenu.Instance != null && VikingSerialization.IsLoadingDone() && GuiMainMenu.Instance.newGameButtonPlus.activeInHierarchy);
    }

    static int SkeletonLevel()
    {
        return GameObject.Find("skeleton").GetComponent<AIController>().level;
    }

    [Fact]
    public void WalkingLiftsTheFogOfWarAndShowsTheMarkerUnderIt()
    {
        Play.Opening();
        MiniMapBlip blip = CenotaphBlip();
        Assert.False(blip.blipImage.enabled);
        Assert.Equal(1f, FogAt(FirstScene.TombsCenotaphPosition));

        WalkTo(FirstScene.TombsCenotaphPosition + new Vector3(0f, 0f, -4f));
        Engine.Run(2);

        Assert.True(FogAt(FirstScene.TombsCenotaphPosition) < 0.8f);
        Assert.True(blip.blipImage.enabled);
    }

    [Fact]
    public void AQuickSaveKeepsTheMapsFogAndF9BringsItBack()
    {
        Play.Opening();
        WalkTo(new Vector3(-20f, 0f, 0f));
        Play.Tap(KeyCode.F5);
        SaveTests.StepUntil(VikingSerialization.IsSavingDone);

        Play.Tap(KeyCode.F9);
        SaveTests.StepUntil(() => SceneManager.GetActiveScene().name == "loading");
        InTheMap();

        // Where the opening was played, far from the hero now.
        Assert.True(FogAt(Vector3.zero) < 0.8f);
        Assert.True(CenotaphBlip().blipImage.enabled);
    }

    [Fact]
    public void TheMinimapsPictureFollowsTheWorldTheBigMapsSwitchAndThePartOfTheMap()
    {
        Play.Opening();
        Game.MinimapPictures own = Game.Instance.minimapPictures[0];
        // The Devourer's world is the dream world.
        Assert.Same(own.dream, MiniMapConroller.Instance.map.sprite);

        // The big map's Enter shows the other world; closing it, the map shows the hero's again.
        WorldTests.Press(KeyCode.M);
        WorldTests.Press(KeyCode.Return);
        Assert.Same(own.normal, MiniMapConroller.Instance.map.sprite);
        WorldTests.Press(KeyCode.Escape);
        Assert.Same(own.dream, MiniMapConroller.Instance.map.sprite);

        // A part of a map with its own pictures (a building's floor; the first map has none) takes
        // the minimap while the hero is in it.
        Game.MinimapPictures floor = new Game.MinimapPictures();
        floor.name = "floor";
        floor.dream = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        Game.Instance.minimapPictures.Add(floor);
        GameObject volume = FirstScene.Make("minimap_change_trigger", typeof(BoxCollider), typeof(MinimapChangeTrigger));
        volume.GetComponent<MinimapChangeTrigger>().mapName = "floor";
        volume.transform.position = new Vector3(0f, 0f, -10f);
        volume.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        Engine.Step();

        WalkTo(volume.transform.position);
        Assert.Same(floor.dream, MiniMapConroller.Instance.map.sprite);
        WalkTo(Vector3.zero);
        Assert.Same(own.dream, MiniMapConroller.Instance.map.sprite);
    }

    [Fact]
    public void AnalyticsEventsCarryTheTimePlayedAndAMapEnteredFromTheMenuStartsASession()
    {
        Play.Opening();
        Play.RunSeconds(5f);
        AnalyticsLog.Clear();

        Play.Tap(KeyCode.Escape);
        Click("GuiMain/menu/scr_main/exit");
        Click("MessageBox_0/background/buttons/yes");
        var exit = AnalyticsLog.Events.Single(e => e.Key == "v1_GameSceneExit");
        // The whole new game was played in the map (the real time since the first frame).
        Assert.InRange((float)exit.Value["time_total"], Time.unscaledTime - 0.5f, Time.unscaledTime);

        SaveTests.StepUntil(() => GuiMainMenu.Instance != null && VikingSerialization.IsLoadingDone() && GuiMainMenu.Instance.continueGameButton.activeInHierarchy);
        Assert.DoesNotContain(AnalyticsLog.Events, e => e.Key == "v1_SessionStarted");
        Click("GuiMainMenu/scr_main/continue");
        InTheMap();
        Assert.Single(AnalyticsLog.Events, e => e.Key == "v1_SessionStarted");
    }

    [Fact]
    public void FinishingTheGameOffersTheGamePlusWhoseEnemiesAre29LevelsHigher()
    {
        Play.Opening();
        int level = SkeletonLevel();
        FinishTheGame();
        Assert.False(GuiMainMenu.Instance.newGameButton.activeSelf);

        Click("GuiMainMenu/scr_main/new_game_plus");
        Click("MessageBox_0/background/buttons/yes");
        SaveTests.StepUntil(() => GameObject.Find("GuiMainMenu/scr_difficulty") != null);
        Click("GuiMainMenu/scr_difficulty/normal");
        InTheMap();

        Assert.True(GameStats.isGamePlus);
        Assert.Equal(level + Game.GamePlusLevelAddition, SkeletonLevel());
        AIController enemy = GameObject.Find("skeleton").GetComponent<AIController>();
        Assert.Equal(enemy.maximumLife, enemy.life);
    }

    [Fact]
    public void ASaveFromBeforeTheFinishLoadsItsMapWithoutTheGamePlus()
    {
        Play.Opening();
        int level = SkeletonLevel();
        Play.Tap(KeyCode.F5);
        SaveTests.StepUntil(VikingSerialization.IsSavingDone);
        FinishTheGame();

        // The list's rows, newest first: the finish's autosave, then the quick save.
        Click("GuiMainMenu/scr_main/load_game");
        Transform content = GameObject.Find("GuiMainMenu/scr_main/load_game_panel/list/content").transform;
        SaveTests.StepUntil(() => content.childCount > 1 && content.GetChild(1).gameObject.activeSelf);
        Engine.Step();
        GameObject row = content.GetChild(1).gameObject;
        ExecuteEvents.Execute(row, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
        Play.ClickUi(row);
        InTheMap();

        Assert.False(GameStats.isGamePlus);
        Assert.Equal(level, SkeletonLevel());
    }

    [Fact]
    public void F6WritesAScreenshotPngIntoTheWorkingFolder()
    {
        Play.Opening();
        string dir = Path.Combine(Path.GetTempPath(), "shots_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        string cwd = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(dir);
        try
        {
            Play.Tap(KeyCode.F6);
            Texture2D shot = new Texture2D(1, 1);
            Assert.True(shot.LoadImage(File.ReadAllBytes(Assert.Single(Directory.GetFiles(".", "Screenshot *.png")))));
            Assert.Equal(Screen.width, shot.width);
            Assert.Equal(Screen.height, shot.height);
        }
        finally
        {
            Directory.SetCurrentDirectory(cwd);
            Directory.Delete(dir, true);
        }
    }
}
