using System.IO;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

// The first map's windows and objects, used as a player uses them from the map's opening: the party
// window, the heroes' tombs, the puzzle screen, the journal's list, the death screen, the in-game
// save and load lists, the chat wheel and the runes window.
public class WindowsTests
{
    // A line typed into the console (it opens in the recording game type, which an AutoExec.txt
    // line `setGameType 1` gives a run), then the console closed.
    static void Command(string line)
    {
        Game.gameType = Game.GAME_TYPE.RECORD;
        if (!GuiConsole.visible) Play.Tap(KeyCode.BackQuote);
        StandInInput.TypeText(line);
        Engine.Step();
        Play.Tap(KeyCode.Return);
        if (GuiConsole.visible) Play.Tap(KeyCode.BackQuote);
    }

    // A mouse press and click on a selectable: the press selects it, as the engine's pointer does.
    static void Press(GameObject target)
    {
        EventSystem.current.SetSelectedGameObject(target);
        Play.ClickUi(target);
    }

    static void Hover(GameObject target)
    {
        ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerEnterHandler);
        Engine.Step();
    }

    // The first row of a save list, once the search of the saves (a worker thread) has filled it.
    static GuiLoadSlotElement FirstRow(GuiLoadList list)
    {
        Play.StepUntil(() => list.GetComponentsInChildren<GuiLoadSlotElement>().Any());
        Engine.Step();
        return list.GetComponentsInChildren<GuiLoadSlotElement>().First();
    }

    static GameObject Find(string path)
    {
        GameObject go = GameObject.Find(path);
        Assert.True(go != null, path);
        return go;
    }

    // A click on a hero's tomb, then the guide's lines answered with the key 1 until the hero has
    // joined and the main hero takes input again.
    static void ChooseAtTomb(string tomb)
    {
        Play.ClickWorld(Find(tomb).transform.position);
        Play.StepUntil(() => DialogueController.Instance.visible, 20f);
        for (float t = 0f; t < 60f && (DialogueController.Instance.visible || Game.player.IsIgnoreInput(false)); t += 0.3f)
        {
            if (DialogueController.Instance.visible) Play.PressNumber(1);
            Play.RunSeconds(0.3f);
        }
    }

    static string[] SaveFiles(string pattern = "*.sav")
    {
        string dir = Path.Combine(Application.persistentDataPath, "saves");
        return Directory.Exists(dir) ? Directory.GetFiles(dir, pattern) : new string[0];
    }

    // The map's opening played, and on until the guide has gone and the game has autosaved.
    static void ToTheFirstAutosave()
    {
        Play.Opening();
        Play.StepUntil(() => SaveFiles().Length == 1 && VikingSerialization.IsSavingDone());
    }

    // Jasker's tomb is the object dd_hrobka_finn.
    [Theory]
    [InlineData("dd_hrobka_kalig", "kalig_meta", "jasker_meta", "evia_meta")]
    [InlineData("dd_hrobka_finn", "jasker_meta", "kalig_meta", "evia_meta")]
    [InlineData("dd_hrobka_eria", "evia_meta", "kalig_meta", "jasker_meta")]
    public void AHeroChosenAtHisTombJoinsThePartyAndSSwitchesToHim(string tomb, string hero, string other1, string other2)
    {
        Play.Opening();
        ChooseAtTomb(tomb);

        Assert.Equal(1, QuestManager.Instance.GetQuestHelperState("puppet_counter"));
        Assert.Equal(hero, PlayerManager.GetUsablePlayers()[1]);
        Assert.True(PlayerManager.IsPlayerBanned(other1) && PlayerManager.IsPlayerBanned(other2));
        Assert.False(Script.obj.getObject(tomb).isInteractable);
        Assert.False(MessageBox.visible);
        Assert.Equal(1f, Time.timeScale);

        // The hero's basics tutorial shows; its key, S, closes it and switches to him.
        Play.StepUntil(() => TutorialMessage.visible, 5f);
        Play.Tap(KeyCode.S);
        Assert.False(TutorialMessage.visible);
        Assert.Equal(hero, Game.player.uniqueName);
    }

    [Fact]
    public void AClickOnAPartyPortraitTakesTheHeroOutOfTheParty()
    {
        Play.Opening();
        Command("add_kalig");
        Command("add_evia");
        Command("party");
        Play.RunSeconds(0.2f);

        GuiPartyActor[] portraits = GuiMain.Instance.party.actorsArea.GetComponentsInChildren<GuiPartyActor>();
        // The add-ons' heroes are left out without their add-ons.
        Assert.Equal(new[] { "kalig_meta", "jasker_meta", "evia_meta" }, portraits.Select(p => p.info.actorUniqueName).ToArray());
        // Evia is in the third slot, which the window can free; Enter applies the new party, once:
        // Enter again while its waiting box is up changes nothing.
        Press(portraits[2].selectable.gameObject);
        Play.Tap(KeyCode.Return);
        Assert.True(MessageBox.visible);
        Play.Tap(KeyCode.Return);
        Play.StepUntil(() => !GuiMain.Instance.party.open, 5f);
        Assert.False(Game.Instance.paused);
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(new[] { "devourer_meta", "kalig_meta" }, PlayerManager.GetUsablePlayers());
        Assert.Null(GuiCharactersManager.Instance.charactersTopBar[2].GetActor());
    }

    [Fact]
    public void AClickOnTheSecondPortraitOfThePartyBarSwitchesToItsHero()
    {
        Play.Opening();
        Command("add_kalig");
        Play.RunSeconds(0.5f);

        Play.ClickUi(GuiCharactersManager.Instance.charactersTopBar[1].gameObject);
        Play.RunSeconds(0.2f);
        Assert.Equal("kalig_meta", Game.player.uniqueName);
    }

    [Fact]
    public void ThePuzzleScreensButtonsShowAndTheirKeysRunTheirActions()
    {
        Play.Opening();
        int resets = 0;
        // As a puzzle's script does when the hero uses it.
        ScriptShadows.enable_puzzle_screen("trap_camera_point", string.Empty);
        ScriptShadows.set_puzzle_screen_button(VInput.PuzzleActionReset, 1250, () => resets++);
        ScriptShadows.set_puzzle_screen_button(VInput.PuzzleExit, 1, () => ScriptShadows.disable_puzzle_screen());
        Engine.Step();
        GuiPuzzleScreen screen = GuiMain.Instance.puzzleScreen;
        Assert.True(screen.open);
        Assert.Equal(2, screen.buttonArea.GetComponentsInChildren<GamepadButton>().Length);

        Play.Tap(KeyCode.R);
        Assert.Equal(1, resets);
        Play.Tap(KeyCode.Escape);
        Assert.False(screen.open);
        Assert.False(Game.player.IsIgnoreInput(false));
    }

    [Fact]
    public void TheJournalsQuestRowIsInItsListAndAClickChoosesIt()
    {
        Play.Opening();
        // The console's command fills the journal with 20+ quests.
        Command("quests");
        Play.Tap(KeyCode.J);
        Engine.Step();

        RectTransform list = GuiMain.Instance.journal.transform.Find("scroller").GetComponent<RectTransform>();
        Quest quest = QuestManager.Instance.GetQuest("main1_5C");
        GuiJournalElement row = GuiMain.Instance.journal.GetComponentsInChildren<GuiJournalElement>()
            .Single(e => e.HolderContent is JournalQuest j && j.quest == quest && j.type == JournalQuest.Type.QUEST);
        RectTransform rect = row.GetComponent<RectTransform>();
        Assert.True(-rect.anchoredPosition.y + rect.sizeDelta.y <= list.sizeDelta.y);

        Hover(row.gameObject);
        Play.ClickUi(row.gameObject);
        Assert.True(quest.Active);
        Assert.False(QuestManager.Instance.GetQuest("main1_1").Active);
    }

    [Fact]
    public void AfterTheHerosDeathLoadLastSaveBringsTheSavedGameBack()
    {
        ToTheFirstAutosave();
        Command("suicide");
        Play.StepUntil(() => GuiMain.Instance.menuEnabled, 10f);
        Assert.True(GuiMain.Instance.gameOver);
        Assert.True(Find("GuiMain/menu/scr_main_dead/load_last").activeInHierarchy);

        Play.ClickUi(Find("GuiMain/menu/scr_main_dead/load_last"));
        Play.StepUntil(() => GuiMain.Instance != null && !GuiMain.Instance.menuEnabled && Game.player != null && !Game.player.isDead, 20f);
        Assert.False(GuiMain.Instance.gameOver);
    }

    [Fact]
    public void ASaveIsDeletedFromTheInGameLoadList()
    {
        ToTheFirstAutosave();
        Play.Tap(KeyCode.Escape);
        Play.ClickUi(Find("GuiMain/menu/scr_main/load"));
        GuiLoadSlotElement row = FirstRow(GuiIngameMenu.Instance.guiLoadList);

        Hover(row.gameObject);
        Play.ClickUi(row.deleteButton);
        Assert.True(MessageBox.visible);
        Play.ClickUi(Find("MessageBox_0/background/buttons/yes"));
        Play.StepUntil(() => !VikingSerialization.isDeleting);
        Engine.Step();
        Assert.Empty(SaveFiles());
        Assert.Empty(GuiIngameMenu.Instance.guiLoadList.GetComponentsInChildren<GuiLoadSlotElement>());
    }

    [Fact]
    public void ASavesNameIsTypedIntoTheSaveBox()
    {
        ToTheFirstAutosave();
        Play.Tap(KeyCode.Escape);
        Play.ClickUi(Find("GuiMain/menu/scr_main/save"));
        GameObject newSave = FirstRow(GuiIngameMenu.Instance.guiSaveList).gameObject;
        Hover(newSave);
        Play.ClickUi(newSave);
        Assert.True(MessageBox.visible);

        StandInInput.TypeText("mine");
        Engine.Step();
        Play.ClickUi(Find("MessageBox_0/background/buttons/yes"));
        Play.StepUntil(VikingSerialization.IsSavingDone);
        Assert.Contains("\"customName\":\"mine\"", File.ReadAllText(SaveFiles("save_p0_s2_*.meta").Single()));
    }

    [Fact]
    public void ThePadsDPadOpensTheChatWheelAndItsBackButtonClosesIt()
    {
        Play.Opening();
        StandInDevice pad = new StandInDevice();
        InputManager.AttachDevice(pad);

        pad.TapControl(InputControlType.DPadDown);
        Engine.Step();
        Play.RunSeconds(0.5f);
        Assert.True(GuiChatWheel.IsActive);
        Assert.True(Game.player.IsIgnoreInput(false));

        pad.TapControl(InputControlType.Action2);
        Engine.Step();
        Assert.False(GuiChatWheel.IsActive);
        Assert.False(Game.player.IsIgnoreInput(false));
        Assert.False(GuiMain.Instance.menuEnabled);
    }

    [Fact]
    public void EscClosesTheRunesWindowWithoutOpeningTheMenu()
    {
        Play.Opening();
        Play.ClickWorld(Find("enchant_place").transform.position);
        // The window's tutorial shows first; Esc closes it.
        Play.StepUntil(() => GuiMain.Instance.runes.open && TutorialMessage.visible, 20f);
        Play.Tap(KeyCode.Escape);
        Assert.False(TutorialMessage.visible);
        Press(GuiSlots.Instance.firstSlot.gameObject);

        Play.Tap(KeyCode.Escape);
        Play.RunSeconds(0.2f);
        Assert.False(GuiMain.Instance.runes.open);
        Assert.False(GuiMain.Instance.menuEnabled);
    }
}
