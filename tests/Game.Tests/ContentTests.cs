using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;

// What the game's code names by name, as the data files hold it: the quests and helpers, the items,
// the heroes, the skills and the other maps.
public class ContentTests
{
    // ---- helpers ----

    static GuiConsole Console { get { return FirstScene.Current.console; } }

    // A line typed into the console (opened with the ` key unless open) and sent with Enter.
    static void Enter(string line)
    {
        if (!Console.isVisible) Play.Tap(KeyCode.BackQuote);
        StandInInput.TypeText(line);
        Engine.Step();
        Play.Tap(KeyCode.Return);
    }

    // The map's opening played, then the console's game type (in which the console opens).
    static void Opening()
    {
        Play.Opening();
        Game.gameType = Game.GAME_TYPE.RECORD;
    }

    // ---- quests and helpers ----

    // The karma commands count on the helpers of the quest list: mercy and charity move the karma
    // up, cruelty and greed take it down.
    [Fact]
    public void TheKarmaCommandsMoveTheKarma()
    {
        Opening();
        Enter("mercy");
        Enter("mercy");
        Enter("charity");
        Assert.Equal(2, Script.karma.getMercy());
        Assert.True(GameStats.ComputeKarma() > 0f);

        for (int i = 0; i < 3; i++)
        {
            Enter("cruelty");
            Enter("greed");
        }
        Assert.Equal(3, Script.karma.getGreed());
        Assert.True(GameStats.ComputeKarma() < 0f);
    }

    // A cheat script finds the quests and helpers it sets.
    [Fact]
    public void ACheatScriptSetsItsQuestsAndHelpers()
    {
        Opening();
        string log = MetaTests.Logged(() => Enter("run cheat kirifreech2"));

        Assert.DoesNotContain("Exception", log);
        Assert.Equal(11, Script.quest.getQuestState("main2_12"));
        Assert.True(QuestManager.Instance.GetQuest("main2_12").Completed);
        Assert.Equal(2, Script.quest.getQuestHelperState("ch3kirihome"));
    }

    // ---- items ----

    // The console's item commands give what they name: keys, quest items and gear to the inventory,
    // books to the books.
    [Fact]
    public void TheConsolesItemCommandsGiveTheirItems()
    {
        Opening();
        string log = MetaTests.Logged(() =>
        {
            foreach (string command in new[] { "keys", "sigils", "stones", "moontotems", "items", "books" }) Enter(command);
        });

        Assert.DoesNotContain("Exception", log);
        Assert.True(Script.actor.isItemInInventory("special_sigilfire"));
        Assert.True(Script.actor.isItemInInventory("light_blade_10"));
        Assert.True(Script.actor.isItemInInventory("special_prologuekey"));
        Assert.True(Script.actor.isItemInInventory("key07"));
        Assert.Equal(15, GameStats.books.Count(b => b.type == GameStats.BookInfo.BookType.Book));
    }

    // A skeleton killed by the hero's swings drops the item of its roll and its rune (which the hero,
    // beside it, picks up), and nothing throws. The map's skeleton rolls its item's category when the
    // map makes it, and its rune's when it dies: the map entered again with the engine's random stream
    // seeded 25, the rolls pick B for the item and C for the rune (the first levels roll A, B or C).
    [Fact]
    public void ASkeletonKilledByTheHerosSwingsDropsTheItemOfItsRollAndARune()
    {
        Opening();
        UnityEngine.Random.seed = 25;
        Enter("map " + FirstScene.MapName);
        Play.StepUntil(() => SceneManager.GetActiveScene().name != FirstScene.MapName);
        Play.StepUntil(() => SceneManager.GetActiveScene().name == FirstScene.MapName && Game.player != null && !Game.player.IsIgnoreInput(false));
        AIController enemy = GameObject.Find("skeleton").GetComponent<AIController>();
        string log = MetaTests.Logged(() =>
        {
            for (float t = 0f; t < 90f && !enemy.isDead; t += 0.5f)
            {
                Play.ClickWorld(enemy.transform.position + Vector3.up);
                Play.RunSeconds(0.45f);
            }
            Play.RunSeconds(4f);
        });
        // The item lies on the party's real-world side.
        Game.Instance.SwitchToRealworld(false, LorvoZa.ImageEffects.DreamWorldPostFX.TransitionMode.None);
        Engine.Step();

        Assert.True(enemy.isDead);
        Assert.DoesNotContain("Exception", log);
        Assert.Contains(Game.Instance.droppedItems, item => Items.Instance.GetItemNames(IItem.DropCategory.B).Contains(item.name));
        Assert.Equal(1, GameStats.runes.Values.Sum());
        Assert.Equal(IItem.DropCategory.C, RuneManager.Instance.GetRune(GameStats.runes.Keys.Single()).dropCategory);
    }

    // ---- heroes ----

    // `add_kalig` brings Kalig into the party, made from his prefab; a name with no hero behind it
    // is not added.
    [Fact]
    public void AddKaligBringsKaligIntoThePartyAndANameWithNoHeroIsNotAdded()
    {
        Opening();
        Enter("add_kalig");
        Game.Instance.EnablePlayerOnNextFreePosition("nobody_meta");

        Assert.Contains("kalig_meta", Game.usableActors);
        Assert.NotNull(Game.Instance.GetUsablePlayer("kalig_meta"));
        Assert.DoesNotContain("nobody_meta", Game.usableActors);
    }

    // ---- skills ----

    // Each kind of player skill in the heroes' trees (Kalig's, Zaar's, Ishkai's) is learned with a
    // point in the skill tree (T), dragged onto its first slot and cast with that slot's key (Q): it
    // goes on its cooldown, and nothing throws.
    [Fact]
    public void EachKindOfSkillIsLearnedInTheTreeAndCastFromAKey()
    {
        Opening();
        Enter("add_kalig");
        Enter("add_zaar");
        Enter("add_ishkai");
        Enter("level 14");
        string failed = string.Empty;
        foreach (GuiGift.characterSlot hero in new[] { GuiGift.characterSlot.Kalig, GuiGift.characterSlot.Zaar, GuiGift.characterSlot.Urshak })
        {
            Enter("char " + Array.IndexOf(Game.usableActors, GuiGift.GetPlayerNameFromCharacterSlot(hero)));
            PlayerController player = Game.player;
            Assert.Equal(GuiGift.GetPlayerNameFromCharacterSlot(hero), player.uniqueName);
            foreach (GiftNode gift in Game.Instance.gifts.GetValues(hero, true))
            {
                string log = MetaTests.Logged(() =>
                {
                    Play.Tap(KeyCode.T);
                    GuiSkillTree tree = GuiMain.Instance.skillTree;
                    tree.AssignSkillPoint(gift);
                    Play.ClickUi(MessageBox.Current().yesButton.gameObject);
                    GameObject row = Array.Find(tree.GetComponentsInChildren<Gui.Windows.SkillElement>(), r => r.HolderContent == (object)gift).gameObject;
                    HeroesTests.Drag(row, tree.transform.Find("slots/Slot1").gameObject);
                    Play.Tap(KeyCode.T);
                    Play.Tap(KeyCode.Q);
                    Play.RunSeconds(0.5f);
                });
                int at = Math.Max(0, log.IndexOf("Exception"));
                if (!player.IsOnCooldown(gift.skills[0]) || log.Contains("Exception"))
                    failed += gift.skills[0].name + ": " + log.Substring(at, Math.Min(400, log.Length - at)) + "\n";
            }
        }
        Assert.True(failed.Length == 0, failed);
    }

    // ---- other maps ----

    // The map reached by the console's `map`, once the hero takes input there.
    static void Travel(string scene)
    {
        Enter("map " + scene);
        Play.StepUntil(() => SceneManager.GetActiveScene().name != scene);
        Play.StepUntil(() => SceneManager.GetActiveScene().name == scene && Game.player != null && !Game.player.IsIgnoreInput(false));
    }

    // A map's script has the hero say a line for a place visited again, 2 s on, if the roll of its
    // chance passes (the engine's random stream seeded 0 here). Darius (in the party's second slot,
    // as the story's fights bring a hero, and taken over with S) comes to the first imperial tomb,
    // goes back to the first map and comes again: his line is one of his own for a place seen again.
    [Fact]
    public void DariusComingBackToTheFirstImperialTombSaysHisLineForAPlaceSeenAgain()
    {
        Opening();
        Game.Instance.EnablePlayerAtPosition("darius_meta", 1);
        Engine.Step();
        Play.Tap(KeyCode.S);
        Travel("ch1_imperial_tomb_I");
        Travel(FirstScene.MapName);
        UnityEngine.Random.seed = 0;
        Enter("map ch1_imperial_tomb_I");
        GuiBark said = null;
        Play.StepUntil(() => (said = Array.Find(UnityEngine.Object.FindObjectsOfType<GuiBark>(), b => b.barkActor == Game.player && b.gameObject.activeInHierarchy)) != null, 10f);

        Assert.Equal("ch1_imperial_tomb_I", SceneManager.GetActiveScene().name);
        Assert.Equal("darius_meta", Game.player.uniqueName);
        Assert.Matches(@"\[174(18|19|20)\]", said.GetComponentInChildren<UnityEngine.UI.Text>().text);
    }

    // Each map that the start registers, reached by the console's `map` (the game's travel through
    // the loading screen), starts its map script without an exception. The add-ons' maps are owned
    // (the test's own call); the demo's map, which switches the game into its demo mode (where no
    // add-on is owned), comes last.
    [Fact]
    public void EveryRegisteredMapStartsItsScriptWithoutAnException()
    {
        Opening();
        Steamworks.SteamAPI.SetSteamRunningForTests(true);
        Steamworks.SteamApps.SetDlcOwnedForTests(new Steamworks.AppId_t(0), true);
        var maps = ((string scene, Type script)[])typeof(FirstScene).GetField("s_TravelMaps", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
        string failed = string.Empty;
        foreach ((string scene, Type script) in maps.OrderBy(m => m.scene == "ch1_lower_crypts_demo"))
        {
            string log = MetaTests.Logged(() =>
            {
                Enter("map " + scene);
                for (int i = 0; i < 1200 && SceneManager.GetActiveScene().name != scene; i++) Engine.Step();
                Play.RunSeconds(2f);
            });
            int at = log.IndexOf("Exception");
            if (SceneManager.GetActiveScene().name != scene) failed += scene + ": not reached (" + SceneManager.GetActiveScene().name + ")\n";
            else if (at >= 0) failed += scene + ": " + log.Substring(at, Math.Min(400, log.Length - at)) + "\n";
        }
        Assert.True(failed.Length == 0, failed);
    }
}
