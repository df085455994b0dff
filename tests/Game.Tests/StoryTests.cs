/*
 * Plays the map's story content as a player would, then checks quest and helper states, dialogue
 * question ids, barks, cutscenes, tutorials and the journal and books windows. Tests start from
 * GameRun.Boot or from one of two helpers: ToKrenzesFirstLine stops at question 3303, while
 * Opening plays the whole opening until a quest is active. Input goes in through StandInInput key
 * taps and button states or through ExecuteEvents pointer events, each followed by Engine.Step or
 * RunSeconds so the game reacts before the assertions. Place and Ring build objects from other
 * maps beside the hero; they stay inactive while their components are set up, so the components
 * start with that setup in place.
 */
using System;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// Quests, dialogues, barks, cutscenes, tutorials and the maps' scripts, driven as the game drives
// them: the map's opening, its trigger volumes, interaction with its people, keys and clicks.
public class StoryTests
{
    /// <summary>
    /// These are read again on every use, so each test sees the instances of its own boot.
    /// </summary>
    static QuestManager Quests { get { return QuestManager.Instance; } }
    static DialogueController Dialogue { get { return DialogueController.Instance; } }

    static void RunSeconds(float seconds)
    {
        // Seconds become frames of Engine.FrameStep each, rounded up, plus one, so at least the
        // requested time passes; with a FrameStep of 0.25 s, 3 s gives 12 + 1 = 13 frames.
        Engine.Run((int)Math.Ceiling(seconds / Engine.FrameStep) + 1);
    }

    // The key of a number, as typed: the key goes down and its character is typed.
    static void PressNumber(int n)
    {
        // Alpha0 + n is a digit key only for n from 0 to 9, since those key codes are consecutive.
        StandInInput.TapKey(KeyCode.Alpha0 + n);
        StandInInput.TypeText(n.ToString());
        Engine.Step();
    }

    // Boots the map and plays its opening (intro cover, video, 3 s + 2.5 s of delayed steps) up to
    // the guide's first line.
    static void ToKrenzesFirstLine()
    {
        GameRun.Boot();
        // 3303 is the first dialogue question the opening leads into.
        Play.StepUntil(() => Dialogue.currentQuestionId == 3303);
    }

    // The map's opening played to its end: the guide gone (he fades for 2 s once the hero takes
    // input) and the first quest on.
    static void Opening()
    {
        Play.Opening();
        Play.StepUntil(() => QuestManager.activeQuest != null);
    }

    // Answers the line on screen with the key 1 once the answers have been up for a moment.
    static void Answer()
    {
        // The wait comes first because an answer in the first tenth of a second after a line
        // appears is ignored, as the answer-timing test shows.
        RunSeconds(0.2f);
        PressNumber(1);
    }

    // The hero walks into a trigger volume (the physics step sends OnTriggerEnter).
    static void WalkTo(Vector3 position)
    {
        // The hero is moved at once rather than walked; the two frames give physics a chance to
        // find the new overlap.
        Game.player.transform.position = position;
        Engine.Run(2);
    }

    // A person or object of another map placed beside the hero, with its script (as that map holds it).
    static GameObject Place(string name, Vector3 at, params Type[] components)
    {
        GameObject go = new GameObject(name);
        // Unity delays Awake and OnEnable of components added to an inactive object until it is
        // activated, so the scripts start with the name and hostility already set.
        go.SetActive(false);
        go.transform.position = at;
        foreach (Type t in components) go.AddComponent(t);
        AIController ai = go.GetComponent<AIController>();
        if (ai != null)
        {
            // The AI gets the object's name as its unique name and is made non-hostile.
            ai.uniqueName = name;
            ai.hostile = false;
        }
        go.SetActive(true);
        Engine.Step();
        return go;
    }

    // The text of the speech bubble shown over the actor, or null.
    static string BarkOver(Actor actor)
    {
        // The first active bark over the actor answers its first child Text; none answers null,
        // which tests use to assert that a bark is over.
        foreach (GuiBark bark in UnityEngine.Object.FindObjectsOfType<GuiBark>())
            if (bark.barkActor == actor && bark.gameObject.activeInHierarchy)
                return bark.GetComponentInChildren<Text>().text;
        return null;
    }

    [Fact]
    public void TheOpeningCutsceneRunsItsDelayedStepsIntoKrenzesDialogue()
    {
        GameRun.Boot();
        // After 60 frames the opening is still in its cutscene: helper states set, HUD hidden,
        // input ignored, no dialogue yet.
        Engine.Run(60);
        Assert.Equal(2, Quests.GetQuestHelperState("awakening"));
        Assert.Equal(1, Quests.GetQuestHelperState("startcutscene_done"));
        Assert.True(GuiMain.Instance.GuiHide);
        Assert.True(Game.player.IsIgnoreInput(false));
        Assert.False(Dialogue.visible);

        Play.StepUntil(() => Dialogue.visible);

        Assert.Equal(2, Quests.GetQuestHelperState("startcutscene_done"));
        Assert.False(GuiMain.Instance.GuiHide);
        Assert.True(Dialogue.visible);
        Assert.Equal(3303, Dialogue.currentQuestionId);
        // Displayed lines contain their id in brackets, which is how these tests identify a text.
        Assert.Contains("[3303]", Dialogue.question.GetComponent<Text>().text);
    }

    [Fact]
    public void TheFirstQuestStartsAtKrenzesFarewellAndMovesOnInTheChamber()
    {
        ToKrenzesFirstLine();
        GameObject krenze = Game.Instance.GetActor("ch1_st_krenze").gameObject;
        // Each Answer leads to the next id in this order; the ids do not run in numeric order.
        int[] lines = { 3304, 3305, 3300, 3301, 3302, 3306 };
        foreach (int line in lines)
        {
            Answer();
            Assert.Equal(line, Dialogue.currentQuestionId);
        }
        // During the talk the camera follows Krenze.
        Assert.True(Game.Instance.isometricCamera.GetFollower().transform.IsChildOf(krenze.transform));
        Assert.Equal(1, Quests.GetQuestState("main1_1"));

        Answer();
        // The final answer ends the dialogue; the 3 s cover Krenze's fading out.
        RunSeconds(3f);
        Assert.False(Dialogue.visible);
        Assert.False(krenze.activeSelf);
        Assert.True(Game.Instance.isometricCamera.GetFollower().transform.IsChildOf(Game.player.transform));
        Assert.Equal(2, Quests.GetQuestState("main1_1"));
        Assert.Equal("main1_1", QuestManager.activeQuest.id);

        WalkTo(FirstScene.ChamberPosition);
        RunSeconds(4f);
        Assert.Equal(3310, Dialogue.currentQuestionId);
        Answer();
        Answer();

        Assert.False(Dialogue.visible);
        Assert.Equal(5, Quests.GetQuestState("main1_1"));
        Assert.False(Game.player.IsIgnoreInput(false));

        // The chamber's volume speaks only while the first quest is at its start.
        WalkTo(Vector3.zero);
        // The hero leaves and re-enters with the quest past its start, so no dialogue begins and
        // input stays free.
        WalkTo(FirstScene.ChamberPosition);
        Assert.False(Game.player.IsIgnoreInput(false));
    }

    [Fact]
    public void AnAnswerIsTakenByKeyClickOrSubmitButNotInTheFirstTenthOfASecond()
    {
        ToKrenzesFirstLine();
        Answer();
        Assert.Equal(3304, Dialogue.currentQuestionId);
        PressNumber(1);
        Assert.Equal(3304, Dialogue.currentQuestionId);

        RunSeconds(0.2f);
        GameObject choice = Dialogue.dialogue.GetComponentInChildren<GuiChoice>().gameObject;
        // The first choice's key label reads 1.
        Assert.Equal("1", choice.GetComponent<GuiChoice>().text_km.text);
        ExecuteEvents.Execute(choice, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Assert.Equal(3305, Dialogue.currentQuestionId);

        RunSeconds(0.2f);
        // Submit is held for one frame and then released, like a single press.
        StandInInput.SetButton("Submit", true);
        Engine.Step();
        StandInInput.SetButton("Submit", false);
        Assert.Equal(3300, Dialogue.currentQuestionId);
    }

    [Fact]
    public void InteractingWithKrenzeStartsHisRemarkWhichItsLastAnswerCloses()
    {
        // The guide stays in the chamber once he has spoken there.
        Opening();
        WalkTo(FirstScene.ChamberPosition);
        Play.StepUntil(() => Dialogue.visible);
        Answer();
        Answer();

        // The guide has stayed in the chamber, so interacting with him starts his remark at 3345.
        Game.Instance.GetActor("ch1_st_krenze").OnInteract(Game.player);

        Assert.True(Dialogue.visible);
        Assert.Equal(3345, Dialogue.currentQuestionId);
        Answer();
        Assert.Equal(3346, Dialogue.currentQuestionId);
        Answer();
        Assert.False(Dialogue.visible);
    }

    [Fact]
    public void PressingJOpensTheJournalOnTheStartedQuest()
    {
        Opening();

        StandInInput.TapKey(KeyCode.J);
        Engine.Run(2);

        Assert.True(GuiMain.Instance.journalEnabled);
        // The started quest shows as the text of id 0 followed by [0].
        Assert.Single(GuiMain.Instance.journal.GetComponentsInChildren<GuiJournalElement>(),
            e => e.text.text == GFLanguageManager.GetTextValue(0) + " [0]");
    }

    [Fact]
    public void ANobleAnswersAnInteractionWithHisRemarkButNotOverADialogue()
    {
        Opening();
        // The components are given in an order that puts collider, navigation agent and animator
        // in place before AIController and the noble's script.
        GameObject noble = Place("noble1", new Vector3(2f, 0f, 0f),
            typeof(CapsuleCollider), typeof(NavMeshAgent), typeof(Animator), typeof(AIController), typeof(noble1));
        Actor actor = noble.GetComponent<Actor>();
        WalkTo(FirstScene.ChamberPosition);
        Play.StepUntil(() => Dialogue.visible);
        // An interaction while the chamber dialogue is open shows no bark.
        actor.OnInteract(Game.player);
        Engine.Step();
        Assert.Null(BarkOver(actor));
        Answer();
        Answer();

        actor.OnInteract(Game.player);
        Engine.Step();

        // Once the dialogue is over, the same interaction shows bark 12779, which is gone 5 s
        // later.
        Assert.Contains("[12779]", BarkOver(actor));
        RunSeconds(5f);
        Assert.Null(BarkOver(actor));
    }

    [Fact]
    public void TheLockedBossDoorMakesTheHeroSayItIsLocked()
    {
        Opening();

        Script.obj.getObject("dd_bossfight_door_click").OnInteract(Game.player);
        Engine.Step();

        Assert.Equal(2, Quests.GetQuestHelperState("ch1bossdoor"));
        Assert.Matches(@"\[1760[678]\]", BarkOver(Game.player));
    }

    [Fact]
    public void TheLastNoblesDoorBarksItsChainAndMovesTheQuestOn()
    {
        Opening();
        // With the helper state at 3 beforehand, this door counts as the last noble's door.
        Script.quest.setQuestHelperState("nobles", 3);
        GameObject door = Place("ch4_kya_zoftigbox", new Vector3(0f, 0f, -10f), typeof(BoxCollider), typeof(ch4_kya_zoftigbox));
        // A 4-unit box, so the hero moved to its centre is inside it.
        door.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);

        WalkTo(door.transform.position);
        Assert.Contains("[12630]", BarkOver(Game.player));
        Assert.Equal(2, Quests.GetQuestHelperState("ch4_zoftig_check"));

        // 7 s for the bark chain to finish and move the quest states on.
        RunSeconds(7f);
        Assert.Equal(4, Quests.GetQuestHelperState("nobles"));
        Assert.Equal(2, Quests.GetQuestHelperState("ch4zoftigclosed"));
        Assert.Equal(5, Quests.GetQuestState("main4_4"));
    }

    [Fact]
    public void ASkipOfTheOpeningVideoHandsOverToTheCutscene()
    {
        GameRun.Boot();
        RunSeconds(0.5f);
        SubtitleVideoPlayer video = GuiResources.Instance.videoInstance.GetComponent<SubtitleVideoPlayer>();
        Assert.True(video.isPlaying);

        // Space only brings up the skip prompt; Return confirms it and stops the video.
        StandInInput.TapKey(KeyCode.Space);
        Engine.Step();
        Assert.True(Skipper.Instance.isActive);
        StandInInput.TapKey(KeyCode.Return);
        Engine.Step();

        Assert.False(video.gameObject.activeSelf);
        Assert.False(Skipper.Instance.isActive);
        Play.StepUntil(() => Dialogue.visible);
        Assert.Equal(3303, Dialogue.currentQuestionId);
    }

    [Fact]
    public void PullingTheTrapLeverStopsItsTrapsOnce()
    {
        Opening();
        ObjectController lever = Script.obj.getObject("dd_firetraplever_01");
        TrapController trap = (TrapController)Script.getHelper("dd_trap03");
        Assert.True(trap.isActive);
        // The run has not asked to quit before the lever is used.
        Assert.False(Engine.QuitRequested);

        lever.OnInteract(Game.player);

        // Both the helper state and the lever's interactability change within OnInteract itself,
        // without a frame in between.
        Assert.Equal(2, Quests.GetQuestHelperState("dd_traplever01_done"));
        Assert.False(lever.isInteractable);
        // After 3 s both traps are off and a cutscene runs; it ends within 2 s more.
        RunSeconds(3f);
        Assert.False(trap.isActive);
        Assert.False(((TrapController)Script.getHelper("dd_trap01")).isActive);
        Assert.True(Script.cutscene.isCutscene);
        RunSeconds(2f);
        Assert.False(Script.cutscene.isCutscene);
    }

    [Fact]
    public void FinishingTheTrackedQuestTakesItOffTheTracker()
    {
        Opening();
        // At state 5 the quest is on the tracker.
        Script.quest.setQuestState("main1_1", 5);
        Assert.NotNull(GuiMain.Instance.quickQuest.RecordFor("main1_1"));

        Script.dialogue.startDialogue("dialogue_krenze_souljasker");
        // The dialogue's 2 s take the quest to state 6, which completes it and removes it from the
        // tracker.
        RunSeconds(2f);

        Quest quest = Quests.GetQuest("main1_1");
        Assert.Equal(6, quest.state);
        Assert.True(quest.Completed);
        Assert.False(quest.Active);
        Assert.Null(QuestManager.activeQuest);
        Assert.Null(GuiMain.Instance.quickQuest.RecordFor("main1_1"));
    }

    [Fact]
    public void ATutorialVolumeShowsItsTutorialWhichPausesTheGameUntilClosed()
    {
        Opening();
        GameObject box = Place("ch1_lc_tut_realms", new Vector3(0f, 0f, -10f), typeof(BoxCollider), typeof(ch1_lc_tut_realms));
        box.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);

        WalkTo(box.transform.position);

        Assert.True(TutorialMessage.visible);
        Assert.True(Game.Instance.paused);
        Assert.True(GameStats.availableTutorials[(int)TutorialMessageType.Realms]);
        // Return closes the tutorial and lets the game run again.
        StandInInput.TapKey(KeyCode.Return);
        Engine.Step();
        Assert.False(TutorialMessage.visible);
        Assert.False(Game.Instance.paused);
    }

    [Fact]
    public void TheTombsBookGoesToTheBooksWindowReachedFromTheJournal()
    {
        Opening();
        ObjectController book = Script.obj.getObject("ch1_st_book01");

        book.OnInteract(Game.player);
        Engine.Step();

        Assert.False(book.gameObject.activeSelf);
        Assert.Contains(GameStats.books, b => b.id == "book_01" && b.type == GameStats.BookInfo.BookType.Book);
        StandInInput.TapKey(KeyCode.J);
        Engine.Run(2);
        // After J opens the journal, RightArrow moves on to the books window.
        StandInInput.TapKey(KeyCode.RightArrow);
        Engine.Run(2);
        Assert.True(GuiMain.Instance.booksEnabled);
        Assert.Contains(GuiMain.Instance.books.GetComponentsInChildren<GuiBookElement>(),
            e => e.nameText.text == GFLanguageManager.GetTextValue(0));

        // The mouse over the book's row shows it, and the book counts as read.
        Assert.False(GameStats.books.Find(b => b.id == "book_01").isSeen);
        // Pointer enter, not a click, marks the book as seen.
        ExecuteEvents.Execute(GuiMain.Instance.books.GetComponentInChildren<GuiBookElement>().gameObject,
            new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
        Assert.True(GameStats.books.Find(b => b.id == "book_01").isSeen);
    }

    // A ring of a rune-rotation puzzle (as its map holds it): an interactable object with its
    // animator and script.
    static ch2_bsp_rotate_puzzle Ring(string name, rotating_circle_puzzle.MainCirclePosition position, Vector3 at)
    {
        GameObject go = new GameObject(name);
        // Built inactive so the ring script starts with its position, animator and rune parent
        // already set; the caller activates it.
        go.SetActive(false);
        go.transform.position = at;
        go.AddComponent<BoxCollider>();
        ObjectController o = go.AddComponent<ObjectController>();
        o.uniqueName = name;
        ch2_bsp_rotate_puzzle ring = go.AddComponent<ch2_bsp_rotate_puzzle>();
        ring.position = position;
        ring.animator = go.AddComponent<ObjectAnimator>();
        ring.runesParent = go.transform;
        return ring;
    }

    [Fact]
    public void AnUnsolvedRuneRingTurnsAgainOnceItsTurnIsOver()
    {
        Opening();
        ch2_bsp_rotate_puzzle up = Ring("ring_up", rotating_circle_puzzle.MainCirclePosition.UP, new Vector3(0f, 0f, -8f));
        ch2_bsp_rotate_puzzle left = Ring("ring_left", rotating_circle_puzzle.MainCirclePosition.LEFT, new Vector3(-2f, 0f, -10f));
        ch2_bsp_rotate_puzzle right = Ring("ring_right", rotating_circle_puzzle.MainCirclePosition.RIGHT, new Vector3(2f, 0f, -10f));
        CirclePuzzleField rune = new CirclePuzzleField();
        rune.rune = "bsp_rune_special";
        // One special rune starts at position 1 on the up ring.
        rune.currentPosition = 1;
        rune.special = true;
        up.circleRunes.Add(rune);
        // all lists the three rings and others the two remaining ones; left and right share up's
        // all array.
        up.all = new rotating_circle_puzzle[] { up, left, right };
        up.others = new rotating_circle_puzzle[] { left, right };
        left.all = right.all = up.all;
        left.others = new rotating_circle_puzzle[] { up, right };
        right.others = new rotating_circle_puzzle[] { up, left };
        foreach (rotating_circle_puzzle ring in up.all) ring.gameObject.SetActive(true);
        Engine.Step();

        up.ObjectCntrl.OnInteract(Game.player);
        // The rune goes from 1 to 3 on the first turn, and from 3 to 0 on the second.
        Assert.Equal(3, rune.currentPosition);
        // The ring cannot be used while it turns; 2 s let the turn end.
        Assert.False(up.ObjectCntrl.isInteractable);
        RunSeconds(2f);

        Assert.False(up.Completed);
        // With the rune still unsolved, the ring is not completed and can be turned again.
        Assert.True(up.ObjectCntrl.isInteractable);
        up.ObjectCntrl.OnInteract(Game.player);
        Assert.Equal(0, rune.currentPosition);
    }

    [Fact]
    public void ACutsceneHidesTheHudShowsItsSubtitlesAndKeepsTheJournalShut()
    {
        Opening();
        CutsceneSubtitlesController subtitles = CutsceneSubtitlesController.Instance;

        Script.cutscene.startCutscene();
        Script.cutscene.addCutsceneText(3390);
        // J pressed during the cutscene does not open the journal.
        StandInInput.TapKey(KeyCode.J);
        Engine.Run(2);

        Assert.True(GuiMain.Instance.GuiHide);
        Assert.True(subtitles.textArea.activeInHierarchy);
        Assert.Contains("[3390]", subtitles.subbtitlesText.text);
        Assert.False(GuiMain.Instance.journalEnabled);

        // After the cutscene ends, the HUD and the journal key work again and the subtitles are
        // hidden.
        Script.cutscene.endCutscene();
        StandInInput.TapKey(KeyCode.J);
        Engine.Run(2);
        Assert.False(GuiMain.Instance.GuiHide);
        Assert.False(subtitles.textArea.activeInHierarchy);
        Assert.True(GuiMain.Instance.journalEnabled);
    }
}
