/*
 * Tests drive the game one engine frame at a time: each simulated input (a key set through
 * StandInInput, a pointer event sent by ExecuteEvents, or a direct game call) is followed by
 * Engine.Step, so the game's own update reads it before the assertions look at the result. Most
 * tests start from Play.Opening, add the objects they need with FirstScene.Make, and wait a couple
 * of frames for those to start. They then check state the game shares, such as Game.Instance,
 * GuiMain.Instance and the active scene. The helpers differ only in how they wait: Frames counts
 * frames, RunSeconds turns a time into frames, and RunUntilScene waits on a scene change with a
 * cap.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// The real and the dream world, travel (doors, cenotaphs, the world map), the minimap, the pause
// and death menu and the holiday event, driven as the player and the map's scripts drive them.
public class WorldTests
{
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.Step();
    }

    static void RunSeconds(float seconds)
    {
        // Rounds up to whole frames and adds one, so the span is covered even when it is not a
        // multiple of the step; with a step of 0.25 s, one second gives ceil(4) + 1 = 5 frames.
        Frames((int)Math.Ceiling(seconds / Engine.FrameStep) + 1);
    }

    // A key goes down for a frame, then up.
    internal static void Press(KeyCode key)
    {
        // The key stays down for exactly one frame, so the game sees one press, not a held key.
        StandInInput.SetKey(key, true);
        Engine.Step();
        // Releasing and stepping again lets the key-up be read before the caller's next input;
        // without this second step, a following Press of the same key would set it down again
        // before its release was seen.
        StandInInput.SetKey(key, false);
        Engine.Step();
    }

    // A hero key, once the party bar's switch cooldown (0.2 s) is over.
    static void SwitchKey(KeyCode key)
    {
        // 0.3 s leaves a margin over the 0.2 s cooldown, so the press comes after the cooldown has
        // ended rather than on its last frame.
        RunSeconds(0.3f);
        Press(key);
    }

    static void Click(GameObject go)
    {
        // Only a click is sent, with no pointer enter first, unlike ClickRow; the two frames after
        // it let the click's effects, such as a screen change or a message box, appear before the
        // caller asserts.
        ExecuteEvents.Execute(go, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Frames(2);
    }

    static void RunUntilScene(string scene)
    {
        // Waits at most 1200 frames; if the scene never becomes active, the loop simply ends and
        // the caller's own assertion on the scene name reports it.
        for (int i = 0; i < 1200 && SceneManager.GetActiveScene().name != scene; i++) Engine.Step();
        Frames(2);
    }

    static GameObject MapObject(string name)
    {
        // GameObject.Find sees only active objects and takes a slash path for children, as in
        // "GuiMain/menu/scr_main/exit"; the assertion names the missing path instead of failing
        // later on a null.
        GameObject go = GameObject.Find(name);
        Assert.True(go != null, name);
        return go;
    }

    // ---- the worlds ----

    [Fact]
    public void AWorldSwitchTellsTheSwitchableObjectsAndFlipsTheWorld()
    {
        Play.Opening();
        Switcher real = new GameObject("real_wall").AddComponent<Switcher>();
        real.switcherType = WorldType.REALWORLD;
        Switcher dream = new GameObject("dream_wall").AddComponent<Switcher>();
        dream.switcherType = WorldType.DREAMWORLD;
        Frames(2);
        // Switching to the real world first gives a known start; with TransitionMode.None the
        // switch applies at once, so the asserts follow without stepping.
        Game.Instance.SwitchToRealworld(true, LorvoZa.ImageEffects.DreamWorldPostFX.TransitionMode.None);
        Assert.True(real.gameObject.activeSelf);

        Game.Instance.SwitchToDreamworld(true, LorvoZa.ImageEffects.DreamWorldPostFX.TransitionMode.None);

        Assert.True(Game.isDreamworld);
        Assert.True(dream.gameObject.activeSelf);
        Assert.False(real.gameObject.activeSelf);
    }

    [Fact]
    public void SwitchingToARealWorldHeroTakesTheTombsIntoTheRealWorldAndBack()
    {
        Play.Opening();
        Script.quest.setQuestState("main1_2", 2);
        // Evia joins the party so that the S key below has a real-world hero to switch to.
        Game.Instance.EnablePlayerOnNextFreePosition("evia_meta");
        Frames(2);
        // A trap's trigger volume that keeps its barrier up in the dream world only (a crypt's).
        FirstScene.Make("sc_puzzlebox_damage", typeof(BoxCollider), typeof(sc_puzzlebox_damage));
        NavMeshObstacle barrier = FirstScene.Make("sc_puzzlebox_frontbarrier", typeof(NavMeshObstacle), typeof(Helper)).GetComponent<NavMeshObstacle>();
        Frames(2);
        NavMeshObstacle startArea = MapObject("start_area_obstacle").GetComponent<NavMeshObstacle>();
        Assert.True(Game.isDreamworld);

        // Switching to Evia must leave the dream world, turn the start area's obstacle on and turn
        // the dream-only barrier off.
        SwitchKey(KeyCode.S);
        Assert.Equal("evia_meta", Game.player.uniqueName);
        Assert.False(Game.isDreamworld);
        Assert.True(startArea.enabled);
        Assert.False(barrier.enabled);

        // Back to the Devourer, as the party bar's portrait does it.
        Game.Instance.SwitchPlayer("devourer_meta");
        // No cooldown wait or frame step comes between the call and the asserts, so the world and
        // both obstacles must already be back when it returns.
        Assert.True(Game.isDreamworld);
        Assert.False(startArea.enabled);
        Assert.True(barrier.enabled);
    }

    [Fact]
    public void InsideAWorldSwitchDisablerTheHeroKeepsToHisWorld()
    {
        Play.Opening();
        Game.Instance.EnablePlayerOnNextFreePosition("evia_meta");
        // The box spans 18 to 22 on each axis around (20, 0, 20), so the origin used later lies
        // outside it.
        GameObject volume = FirstScene.Make("world_switch_disabler", typeof(BoxCollider), typeof(WorldSwitchDisabler));
        volume.transform.position = new Vector3(20f, 0f, 20f);
        volume.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        Frames(2);

        Game.player.transform.position = volume.transform.position;
        // Two frames for the hero to be registered inside the trigger before the switch is tried.
        Frames(2);
        // Inside the volume, the S key must leave the Devourer in play and the dream world
        // unchanged.
        SwitchKey(KeyCode.S);
        Assert.Equal("devourer_meta", Game.player.uniqueName);
        Assert.True(Game.isDreamworld);

        Game.player.transform.position = Vector3.zero;
        Frames(2);
        SwitchKey(KeyCode.S);
        Assert.Equal("evia_meta", Game.player.uniqueName);
        Assert.False(Game.isDreamworld);
    }

    [Fact]
    public void TheDevourersRealFormTakesHimIntoTheRealWorldForItsDuration()
    {
        Play.Opening();
        GameObject go = new GameObject("devourer_real_form");
        // The object is kept inactive while its components are added, so their Awake and OnEnable
        // wait until skillDuration is set; SetActive(true) then runs them with the ten-second
        // duration.
        go.SetActive(false);
        ScriptedRPGSkill skill = go.AddComponent<ScriptedRPGSkill>();
        go.AddComponent<devourer_real_form_skill>().skillDuration = 10f;
        go.SetActive(true);

        // The three calls make one use of the skill, in order: start, cast on the hero at his own
        // position, end.
        skill.StartCasting(Game.player);
        skill.Cast(Game.player, Game.player.transform);
        skill.CastEnd();
        Frames(2);
        Assert.False(Game.isDreamworld);
        Assert.Equal(WorldType.REALWORLD, Game.player.switcherType);

        // Ten seconds is the duration set above; the extra frame in RunSeconds carries the run
        // just past its end.
        RunSeconds(10f);
        Assert.True(Game.isDreamworld);
        Assert.Equal(WorldType.DREAMWORLD, Game.player.switcherType);
    }

    // ---- travel ----

    [Fact]
    public void TheTombsDoorLeadsThroughTheLoadingScreenToTheBurialGroundsFlag()
    {
        Play.Opening();
        GameObject door = FirstScene.Make("dd_travel_door_thole", typeof(ObjectController), typeof(dd_travel_door_thole));
        Frames(2);

        // The interaction goes straight to the loading scene on the very next frame.
        door.GetComponent<ObjectController>().OnInteract(Game.player);
        Engine.Step();
        Assert.Equal("loading", SceneManager.GetActiveScene().name);
        RunUntilScene("ch1_burial_grounds");

        Assert.Equal("ch1_burial_grounds", SceneManager.GetActiveScene().name);
        Assert.IsType<bg_mapscript>(Game.Instance.mapScript);
        Assert.Equal(FirstScene.TravelFlagPosition, Game.player.transform.position);
        // The hero arrives able to walk on.
        Script.actor.moveActorTo(Game.player, FirstScene.TravelFlagPosition + new Vector3(3f, 0f, 0f), null, false);
        // A second of walking toward a point three units along x must move him off the flag, which
        // shows he can still move after arrival.
        RunSeconds(1f);
        Assert.NotEqual(FirstScene.TravelFlagPosition, Game.player.transform.position);
    }

    // A list's row is chosen as the mouse does it: the pointer enters it (selecting it), then clicks.
    static void ClickRow(GameObject row)
    {
        // Each event gets its own frame, so the selection made on enter is in place when the click
        // arrives.
        ExecuteEvents.Execute(row, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
        ExecuteEvents.Execute(row, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Engine.Step();
    }

    static GameObject LocationRow(string mapPath)
    {
        // Rows are matched on their location's map path; Array.Find returns null when none
        // matches, and the assertion then reports that path.
        GuiLocationElement row = Array.Find(GuiMain.Instance.raids.locationList.GetComponentsInChildren<GuiLocationElement>(),
            e => e.HolderContent is GuiRaidMenu.Location l && l.mapPath == mapPath);
        Assert.True(row != null, mapPath);
        return row.gameObject;
    }

    [Fact]
    public void TheTombsCenotaphOpensTheTravelMapWhoseUnlockedDestinationTakesTheHeroThere()
    {
        Play.Opening();
        // The next test sets these same three helper states, so the companion is the only
        // difference between the two.
        Script.quest.setQuestHelperState("cenotaph_sacred", 2);
        Script.quest.setQuestHelperState("travel_thole", 2);
        Script.quest.setQuestHelperState("cenotaph_thole", 2);
        // Travel takes a real-world companion along.
        Game.Instance.EnablePlayerOnNextFreePosition("evia_meta");

        // The hero walks to the cenotaph that the mouse picks, and uses it.
        Play.ClickWorld(FirstScene.TombsCenotaphPosition);
        // Waits up to 20 s for the hero to walk to the cenotaph and for both the map and its
        // tutorial to be up.
        Play.StepUntil(() => GuiMain.Instance.raidsEnabled && TutorialMessage.visible, 20f);
        // The travel map's tutorial, shown at its first opening, closed.
        Press(KeyCode.Return);
        Assert.True(GuiMain.Instance.raidsEnabled);
        Assert.True(Game.Instance.paused);
        // The travel map opens paused, with the hero's current location greyed out.
        Assert.True(GuiMain.Instance.raids.GetCurrentLocation().isGrayedOut);

        ClickRow(LocationRow("ch1_thole"));
        RunUntilScene("ch1_thole");

        Assert.IsType<ch1_thole_mapstart>(Game.Instance.mapScript);
        Assert.False(Game.Instance.paused);
        Assert.Equal(FirstScene.TravelFlagPosition, Game.player.transform.position);
        // The town's map is known: its script reveals the whole minimap.
        Assert.All(MiniMapConroller.Instance.minimap.FogColors, c => Assert.Equal(0, c.a));
    }

    [Fact]
    public void WithoutACompanionTheTravelMapKeepsTheDevourerWhereHeIs()
    {
        Play.Opening();
        Script.quest.setQuestHelperState("cenotaph_sacred", 2);
        Script.quest.setQuestHelperState("travel_thole", 2);
        Script.quest.setQuestHelperState("cenotaph_thole", 2);
        Play.ClickWorld(FirstScene.TombsCenotaphPosition);
        Play.StepUntil(() => GuiMain.Instance.raidsEnabled && TutorialMessage.visible, 20f);
        // The travel map's tutorial, shown at its first opening, closed.
        Press(KeyCode.Return);

        // With the Devourer alone, the click must neither change the scene nor close the travel
        // map, even after a full second.
        ClickRow(LocationRow("ch1_thole"));
        RunSeconds(1f);

        Assert.Equal(FirstScene.MapName, SceneManager.GetActiveScene().name);
        Assert.True(GuiMain.Instance.raidsEnabled);
    }

    // ---- the minimap ----

    [Fact]
    public void MOpensTheBigMapAndPausesAndEscapeClosesItWithoutOpeningTheMenu()
    {
        Play.Opening();

        Press(KeyCode.M);
        Assert.True(MiniMapConroller.Instance.visibleBigMap);
        Assert.True(GuiMain.Instance.mapEnabled);
        Assert.True(Game.Instance.paused);

        // Escape must close only the big map, leaving the menu shut, the pause lifted and the
        // actor selector shown again.
        Press(KeyCode.Escape);
        Assert.False(MiniMapConroller.Instance.visibleBigMap);
        Assert.False(GuiMain.Instance.menuEnabled);
        Assert.False(Game.Instance.paused);
        Assert.True(GuiMain.Instance.actorSelector.gameObject.activeSelf);
    }

    [Fact]
    public void AMapMarkerShowsOnTheMinimapOnlyOnceItsFogIsLifted()
    {
        Play.Opening();
        GameObject chest = FirstScene.Make("marked_chest", typeof(MiniMapMarker));
        chest.transform.position = new Vector3(30f, 0f, 30f);
        Frames(2);
        // Passing true includes inactive children, so the blip is found even while hidden; it is
        // matched on the chest's transform.
        MiniMapBlip blip = Array.Find(MiniMapConroller.Instance.othersCanvas.GetComponentsInChildren<MiniMapBlip>(true), b => b.target == chest.transform);
        Assert.False(blip.blipImage.enabled);

        // Lifting the fog over the whole map must turn the blip's image on.
        Script.RevealMap();
        Frames(2);

        Assert.True(blip.blipImage.enabled);
    }

    // ---- pause and death ----

    [Fact]
    public void EscapeOpensTheMenuAndPausesAndEscapeAgainResumes()
    {
        Play.Opening();

        Press(KeyCode.Escape);
        Assert.True(GuiMain.Instance.menuEnabled);
        Assert.True(Game.Instance.paused);
        // Time.time must stay the same across ten paused frames, which shows that game time stands
        // still.
        float before = Time.time;
        Frames(10);
        Assert.Equal(before, Time.time);

        Press(KeyCode.Escape);
        Assert.False(GuiMain.Instance.menuEnabled);
        Assert.False(Game.Instance.paused);
    }

    [Fact]
    public void TheMenusTutorialsButtonListsTheSeenTutorialsAndEscapeGoesBack()
    {
        Play.Opening();
        // Marking one tutorial as available gives the list a row; Assert.Single expects it to be
        // the only row after the opening.
        GameStats.availableTutorials[(int)TutorialMessageType.Realms] = true;
        Press(KeyCode.Escape);

        Click(MapObject("GuiMain/menu/scr_main/tutorials"));
        Assert.True(GuiIngameMenu.Instance.IsScreenSet("scr_tutorials"));
        Assert.Single(GuiTutorialList.Instance.GetComponentsInChildren<GuiTutorialElement>());

        Press(KeyCode.Escape);
        Assert.True(GuiIngameMenu.Instance.IsScreenSet("scr_main"));
        Assert.True(GuiIngameMenu.Instance.mainCanvasGroup.interactable);
    }

    [Fact]
    public void ExitingFromTheMenuAsksAndOnYesGoesToTheMainMenu()
    {
        Play.Opening();
        Press(KeyCode.Escape);

        Click(MapObject("GuiMain/menu/scr_main/exit"));
        // The exit button only asks; the scene changes after the message box's yes, and the time
        // scale must come back to 1 on the way.
        Assert.True(MessageBox.IsShown());
        Click(MapObject("MessageBox_0/background/buttons/yes"));
        RunUntilScene(Game.GetMainMenuScene());

        Assert.Equal(Game.GetMainMenuScene(), SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void QuittingFromTheMenuAsksAndOnYesEndsTheProgram()
    {
        Play.Opening();
        Press(KeyCode.Escape);

        Click(MapObject("GuiMain/menu/scr_main/quit"));
        // The button alone only shows the box and does not end the program.
        Assert.False(Engine.QuitRequested);
        Click(MapObject("MessageBox_0/background/buttons/yes"));

        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void WhenTheMainHeroDiesTheMenuOpensOnItsDeathScreenAndEscapeKeepsIt()
    {
        Play.Opening();

        Game.player.Kill(null);
        RunSeconds(2f);

        GuiIngameMenu menu = GuiIngameMenu.Instance;
        Assert.True(GuiMain.Instance.menuEnabled);
        Assert.True(GuiMain.Instance.gameOver);
        Assert.True(menu.IsScreenSet("scr_main_dead"));
        Assert.True(Game.Instance.paused);
        // Escape on the death screen must leave the menu open.
        Press(KeyCode.Escape);
        Assert.True(GuiMain.Instance.menuEnabled);
    }

    [Fact]
    public void WhileTheArrivalCoverIsUpEscapeDoesNotOpenTheMenu()
    {
        SaveTests.Opening();
        // F5 saves, and the test waits for the save to finish; F9 then takes the game through the
        // loading scene back to the map.
        Press(KeyCode.F5);
        SaveTests.StepUntil(VikingSerialization.IsSavingDone);
        Press(KeyCode.F9);
        RunUntilScene("loading");
        RunUntilScene(FirstScene.MapName);
        // Right after arrival the fake loading cover is still up; Escape pressed under it must not
        // open the menu.
        Assert.True(GuiMain.Instance.fakeLoading.activeSelf);

        Press(KeyCode.Escape);

        Assert.False(GuiMain.Instance.menuEnabled);
    }

    [Fact]
    public void AFailedGameBringsTheHeroBackAtTheLastCheckpointHeWalkedThrough()
    {
        Play.Opening();
        GameObject checkpoint = FirstScene.Make("checkpoint", typeof(BoxCollider), typeof(PlayerRespawner));
        checkpoint.transform.position = new Vector3(15f, 0f, 0f);
        checkpoint.GetComponent<BoxCollider>().size = new Vector3(2f, 2f, 2f);
        PlayerRespawner respawner = checkpoint.GetComponent<PlayerRespawner>();
        respawner.musicScenario = string.Empty;
        Frames(2);

        // Stepping into the checkpoint's box makes it the active respawner; the hero then leaves
        // it before the fail, so the respawn has to move him back.
        Game.player.transform.position = checkpoint.transform.position;
        Frames(2);
        Assert.Same(respawner, Game.Instance.activeRespawner);
        Game.player.transform.position = new Vector3(-5f, 0f, 0f);
        Frames(2);

        // The arguments are passed as they stand; 7.5 s are run for the fail to play out and the
        // hero to be brought back.
        Script.failGame(1, 2);
        RunSeconds(7.5f);

        // Only x and z are compared, so the check holds whatever height the hero is set down at.
        Assert.Equal(checkpoint.transform.position.x, Game.player.transform.position.x);
        Assert.Equal(checkpoint.transform.position.z, Game.player.transform.position.z);
    }

    // ---- the holiday ----

    [Fact]
    public void TheHalloweenWindowRunsFromThe22ndOfOctoberToThe10thOfNovember()
    {
        // The game reads today's date (DateTime.Now); the window's rule is driven with the dates it compares.
        GameRun.Boot();
        // Checked on the day before the window, its first and last days, the day after, and a date
        // well outside it, so both ends are shown to be inclusive.
        Assert.Equal(HolidaySwitcher.HolidayType.None, Game.HolidayDateAvailable(new DateTime(2023, 10, 21)));
        Assert.Equal(HolidaySwitcher.HolidayType.Halloween, Game.HolidayDateAvailable(new DateTime(2023, 10, 22)));
        Assert.Equal(HolidaySwitcher.HolidayType.Halloween, Game.HolidayDateAvailable(new DateTime(2023, 11, 10)));
        Assert.Equal(HolidaySwitcher.HolidayType.None, Game.HolidayDateAvailable(new DateTime(2023, 11, 11)));
        Assert.Equal(HolidaySwitcher.HolidayType.None, Game.HolidayDateAvailable(new DateTime(2024, 6, 1)));
    }

    [Fact]
    public void WithTheHalloweenEventSwitchedOffAHalloweenObjectTakesItsEverydayLook()
    {
        GameRun.Boot();
        // The option is changed once; the assertion on halloweenEventEnabled below checks that
        // this leaves the event off after booting.
        GameplayOptions.Instance.ChangeHalloweenEvent();
        Mesh everyday = new Mesh();
        GameObject pumpkin = FirstScene.Make("pumpkin", typeof(MeshFilter), typeof(MeshRenderer));
        HolidaySwitcher switcher = pumpkin.AddComponent<HolidaySwitcher>();
        // The fields are set in the same frame the switcher is added, before the two frames below
        // let it start and apply them.
        switcher.holiday = HolidaySwitcher.HolidayType.Halloween;
        switcher.switcherType = HolidaySwitcher.SwitcherType.Mesh;
        // The only entry is for no holiday and holds the everyday mesh, so with the event off the
        // filter must end up showing it.
        switcher.meshEntries = new[] { new HolidaySwitcher.HolidayMeshEntry { holiday = HolidaySwitcher.HolidayType.None, meshForSwitch = everyday } };

        Frames(2);

        Assert.False(GameplayOptions.Instance.halloweenEventEnabled);
        Assert.Equal(HolidaySwitcher.HolidayType.None, Game.CurrentHolidayType());
        Assert.Same(everyday, pumpkin.GetComponent<MeshFilter>().sharedMesh);
    }
}
