// The start's scene, story: what the quests, dialogues, barks, cutscenes, tutorials and the map's
// scripts look up in a played map: the quest list of the map's QuestManager (inspector data, read
// from Resources "quests"), the
// journal's and books' lists, the quest tracker's record, the dialogue window, the dialogue font, the
// speech bubble of the over-head bars, the tutorial popup, the cutscene subtitle strip, and the map's
// guide, trigger volume, lever with its traps, book and boss door with their scripts. Only the
// components and references that the code reads; no art.
using System;
using System.Collections.Generic;
using Gui.Windows;
using UnityEngine;
using UnityEngine.UI;

public static partial class FirstScene
{
    static partial void BuildStory(Map map)
    {
        StoryQuests(map.quests);
        // GuiResources is the scene's (the main menu has its own), here beside the map's Game.
        StoryResources(map.game.gameObject);
        StoryMapObjects(map);
        StoryTombs(map);
    }

    static partial void BuildStoryGui(Map map)
    {
        GameObject gui = map.gui.gameObject;
        StoryJournal(map, gui);
        StoryBooks(map, gui);
        StoryQuickQuest(map);
        StoryDialogue(gui);
        StoryFakeLoading(map);
        StoryBarks();
        StoryTutorial(gui);
        StoryCutscene(gui);
    }

    // ---- quests ----

    // The quest list (Resources "quests"): every quest and quest helper that the game's code names,
    // a line each: "quest ID [STATE...]" (hidden; the states with an entry for the journal and
    // tracker, no text assigned), "helper ID" (not reached), "counter ID" (from 0); "#" comments.
    static void StoryQuests(QuestManager quests)
    {
        foreach (string line in Resources.Load<TextAsset>("quests").text.Split('\n'))
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length < 2 || words[0].StartsWith("#")) continue;
            if (words[0] == "helper") quests._questsHelpers.Add(new QuestHelper { id = words[1], state = (int)Quest.QuestHelperState.NOT_STARTED });
            else if (words[0] == "counter") quests._questsHelpers.Add(new QuestHelper { id = words[1], state = 0 });
            else
            {
                Quest q = new Quest();
                q.id = words[1];
                q.state = (int)QuestManager.STATE.HIDDEN;
                q.stateText = new List<QuestStateInfo>();
                q.stateCounters = new List<QuestStateCounterInfo>();
                for (int i = 2; i < words.Length; i++)
                {
                    QuestStateInfo info = new QuestStateInfo();
                    info.state = int.Parse(words[i]);
                    info.text._key = -1;
                    q.stateText.Add(info);
                }
                quests._quests.Add(q);
            }
        }
    }

    // ---- journal, quest tracker, new-quest notificator (their objects come from the base step) ----

    static void StoryJournal(Map map, GameObject gui)
    {
        GuiJournal journal = map.gui.journal;
        GameObject window = journal.gameObject;
        GuiJournalElement row = StoryScroller<QuestsScroller, GuiJournalElement>(journal);
        if (row.text == null) row.text = StoryText(row.gameObject, "text");
        if (journal.backgroundBack == null) journal.backgroundBack = Child(gui, "journalBack", typeof(RectTransform));
        if (journal.topBar == null) journal.topBar = map.gui.inventory.topBar;
        if (journal.questNameText == null)
        {
            journal.questNameText = StoryText(window, "questName");
            journal.questInfoText = StoryText(window, "questInfo");
            journal.questDescriptionText = StoryText(window, "questDescription");
        }
    }

    // The books' window: its list of books and the chosen book's texts.
    static void StoryBooks(Map map, GameObject gui)
    {
        GuiBooks books = map.gui.books;
        GuiBookElement row = StoryScroller<Gui.Windows.BooksScroller, GuiBookElement>(books);
        if (row.nameText == null) row.nameText = Child(row.gameObject, "name", typeof(RectTransform), typeof(TruncatedText)).GetComponent<TruncatedText>();
        if (books.backgroundBack == null) books.backgroundBack = Child(gui, "booksBack", typeof(RectTransform));
        if (books.topBar == null) books.topBar = map.gui.inventory.topBar;
        if (books.bookName == null)
        {
            books.bookName = StoryText(books.gameObject, "bookName");
            books.bookDescription = StoryText(books.gameObject, "bookDescription");
        }
    }

    // A window's list (its private field "scroller"), sized to show a screenful of rows: the rows'
    // parent and the row template that the list's pool copies (kept inactive), made where the
    // earlier steps left them out.
    static TElement StoryScroller<TScroller, TElement>(Component window)
        where TScroller : Gui.Scroll.AScroller where TElement : Gui.Scroll.AScrollerElement
    {
        TScroller scroller = (TScroller)StoryGet(window, "scroller");
        if (scroller == null)
        {
            scroller = Child(window.gameObject, "scroller", typeof(RectTransform)).AddComponent<TScroller>();
            StorySet(window, "scroller", scroller);
        }
        scroller.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 600f);
        TElement row = (TElement)StoryGet(scroller, "m_elementPrefab");
        if (row == null)
        {
            GameObject content = Child(scroller.gameObject, "content", typeof(RectTransform));
            // (the mouse reaches a row through its mouse selector)
            GameObject template = Child(scroller.gameObject, "row", typeof(RectTransform), typeof(Gui.ManualMouseSelector));
            template.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 25f);
            template.SetActive(false);
            row = template.AddComponent<TElement>();
            StorySet(row, "m_mouseSelector", template.GetComponent<Gui.ManualMouseSelector>());
            StorySet(scroller, "m_contentRectTransform", content.GetComponent<RectTransform>());
            StorySet(scroller, "m_elementPrefab", row);
        }
        return row;
    }

    // The quest tracker's record template (one record per tracked quest).
    static void StoryQuickQuest(Map map)
    {
        GuiQuickQuest quick = map.gui.quickQuest;
        if (quick.questRecord != null) return;
        GameObject record = Child(quick.gameObject, "questRecord", typeof(RectTransform));
        record.SetActive(false);
        GuiQuestRecord rec = record.AddComponent<GuiQuestRecord>();
        rec.questName = StoryText(record, "name");
        rec.questDesc = StoryText(record, "desc");
        rec.questProgress = StoryText(record, "progress");
        quick.questRecord = record;
    }

    static Text StoryText(GameObject parent, string name)
    {
        return Child(parent, name, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
    }

    // ---- dialogue window ----

    static void StoryDialogue(GameObject gui)
    {
        if (UnityEngine.Object.FindObjectOfType<DialogueController>() != null) return;
        GameObject holder = Child(gui, "Dialogue", typeof(RectTransform));
        GameObject box = Child(holder, "DialogueBox", typeof(RectTransform));
        GameObject name = Child(box, "Name", typeof(RectTransform), typeof(Text));
        GameObject question = Child(box, "Question", typeof(RectTransform), typeof(Text));

        // The choice template (copied for each answer into the box; kept under an inactive holder):
        // a text with a button, clicked or submitted, that picks it.
        GameObject templates = Child(holder, "templates", typeof(RectTransform));
        templates.SetActive(false);
        GameObject choice = Child(templates, "Choice", typeof(RectTransform), typeof(Text), typeof(Button));
        GuiChoice gc = choice.AddComponent<GuiChoice>();
        gc.guiChoiceButton = Child(choice, "Button", typeof(RectTransform));
        gc.gamepadArea = Child(choice, "GamepadArea", typeof(RectTransform));
        gc.questMarker = Child(choice, "QuestMarker", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        gc.text_km = Child(choice, "Number", typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        choice.GetComponent<Button>().onClick.AddListener(() => gc.ClickChoice(choice));

        DialogueController dc = holder.AddComponent<DialogueController>();
        dc.dialogue = box;
        dc.question = question;
        dc.choice = choice;
        dc.name = name;
        dc.playerImage = Child(box, "PlayerImage", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        dc.playerBackground = Child(box, "PlayerBackground", typeof(RectTransform));
        dc.actorImage = Child(box, "ActorImage", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        dc.actorBackground = Child(box, "ActorBackground", typeof(RectTransform));
        dc.loadSprite = new Sprite[0];
    }

    // ---- GUI resources (the dialogue font), fake loading cover ----

    static void StoryResources(GameObject gui)
    {
        GuiResources res = UnityEngine.Object.FindObjectOfType<GuiResources>();
        if (res == null) res = Child(gui, "resources").AddComponent<GuiResources>();
        if (res.dialogueFont == null) res.dialogueFont = new Font("dialogue");
    }

    static void StoryFakeLoading(Map map)
    {
        GuiFakeLoading fl = map.gui.fakeLoading.GetComponent<GuiFakeLoading>();
        // The cover fades out in a second once the map's opening has taken over (the player's input
        // waits for it).
        fl.loadingImg.GetComponent<Fadeable>().duration = 1f;
    }

    // ---- barks: the speech bubble of the over-head bar template (the heroes' step makes the bars) ----

    static void StoryBarks()
    {
        InfobarController infobars = UnityEngine.Object.FindObjectOfType<InfobarController>();
        GuiOverHeadBar bar = infobars != null && infobars.parent != null ? infobars.parent.GetComponent<GuiOverHeadBar>() : null;
        if (bar == null || bar.barkBar != null) return;
        GameObject bubble = Child(bar.gameObject, "bark", typeof(RectTransform), typeof(Image), typeof(Fadeable));
        StoryText(bubble, "text");
        bubble.SetActive(false);
        bar.barkBar = bubble.AddComponent<GuiBark>();
        bar.barkBar.barkFeadeable = bubble.GetComponent<Fadeable>();
        bar.barkBar.barkFeadeable.duration = 0.25f;
        bar.potretArea = Child(bar.gameObject, "portrait_area", typeof(RectTransform));
        bar.portret = Child(bar.potretArea, "portrait", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
    }

    // ---- the tutorial popup (the tutorials' list is the TutorialManager prefab's) ----

    static void StoryTutorial(GameObject gui)
    {
        if (gui.GetComponentInChildren<TutorialMessage>(true) != null) return;
        GameObject popup = Child(gui, "tutorialMessage", typeof(RectTransform), typeof(Image));
        TutorialMessage tm = popup.AddComponent<TutorialMessage>();
        GameObject dialog = Child(popup, "dialog", typeof(RectTransform));
        tm.dialog = dialog.GetComponent<RectTransform>();
        tm.background = popup.GetComponent<Image>();
        tm.caption = StoryText(dialog, "caption");
        tm.message = Child(dialog, "message", typeof(RectTransform), typeof(UnityEngine.UI.Extensions.TextPic)).GetComponent<UnityEngine.UI.Extensions.TextPic>();
        tm.imgSprite = Child(dialog, "image", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        tm.buttonSprite = Child(dialog, "button", typeof(RectTransform), typeof(Image)).GetComponent<Image>();
        tm.buttonText = StoryText(dialog, "buttonText");
        tm.gamepadButtonText = StoryText(dialog, "gamepadButtonText");
        tm.closeButton = Child(dialog, "close", typeof(RectTransform), typeof(Button));
        tm.line = Child(dialog, "line", typeof(RectTransform)).GetComponent<RectTransform>();
    }

    // ---- the cutscenes' subtitle strip ----

    static void StoryCutscene(GameObject gui)
    {
        if (gui.GetComponentInChildren<CutsceneSubtitlesController>(true) != null) return;
        GameObject strip = Child(gui, "cutsceneSubtitles", typeof(RectTransform));
        CutsceneSubtitlesController subtitles = strip.AddComponent<CutsceneSubtitlesController>();
        subtitles.textArea = Child(strip, "textArea", typeof(RectTransform), typeof(Image));
        subtitles.subbtitlesText = StoryText(subtitles.textArea, "text");
    }

    // ---- the map's own people and trigger volumes that the story's scripts name ----

    // Where the map's guide stands (the opening teleports him to his cutscene helper, which the map
    // does not hold here) and where the chamber's trigger volume lies, away from the hero's start.
    public static readonly Vector3 KrenzePosition = new Vector3(4f, 0f, 4f);
    public static readonly Vector3 ChamberPosition = new Vector3(-10f, 0f, 10f);
    public static readonly Vector3 LeverPosition = new Vector3(10f, 0f, -10f);

    static void StoryMapObjects(Map map)
    {
        // The guide (an NPC: neither hostile nor an ally) with his script.
        GameObject krenze = Make("ch1_st_krenze", typeof(CapsuleCollider), typeof(Rigidbody));
        krenze.transform.position = KrenzePosition;
        AIController ai = krenze.AddComponent<AIController>();
        ai.uniqueName = "ch1_st_krenze";
        ai.hostile = false;
        FillActor(krenze, "npc");
        krenze.AddComponent<ch1_st_krenze>();

        // The burial chamber's volume: the guide speaks there once the first quest is on.
        GameObject chamber = Make("dd_awakening", typeof(BoxCollider));
        chamber.transform.position = ChamberPosition;
        chamber.GetComponent<BoxCollider>().size = new Vector3(4f, 4f, 4f);
        chamber.layer = LayerMask.NameToLayer("trigger");
        chamber.AddComponent<dd_awakening>();

        // The first fire-trap lever (an interactable object with its script), the three traps it
        // stops and the point the camera shows them from.
        GameObject lever = Make("dd_firetraplever_01", typeof(BoxCollider));
        lever.transform.position = LeverPosition;
        lever.layer = LayerMask.NameToLayer("object");
        ObjectController leverObject = lever.AddComponent<ObjectController>();
        leverObject.uniqueName = "dd_firetraplever_01";
        leverObject.canInteract = true;
        lever.AddComponent<dd_firetraplever_01>();
        foreach (string trap in new[] { "dd_trap01", "dd_trap03", "dd_trap05" })
        {
            GameObject go = Make(trap, typeof(BoxCollider));
            go.transform.position = LeverPosition + new Vector3(0f, 0f, 6f);
            go.GetComponent<BoxCollider>().isTrigger = true;
            go.AddComponent<TrapController>();
        }
        Make("trap_camera_point", typeof(Helper)).transform.position = LeverPosition + new Vector3(0f, 0f, 6f);

        // The tomb's book, taken by interacting with it.
        GameObject book = Make("ch1_st_book01", typeof(BoxCollider));
        book.transform.position = LeverPosition + new Vector3(3f, 0f, 0f);
        book.layer = LayerMask.NameToLayer("object");
        ObjectController bookObject = book.AddComponent<ObjectController>();
        bookObject.uniqueName = "ch1_st_book01";
        bookObject.canInteract = true;
        book.AddComponent<ch1_st_book01>();

        // The boss's door, locked until the tombs' story has gone far enough.
        GameObject door = Make("dd_bossfight_door_click", typeof(BoxCollider));
        door.transform.position = LeverPosition + new Vector3(-3f, 0f, 0f);
        door.layer = LayerMask.NameToLayer("object");
        ObjectController doorObject = door.AddComponent<ObjectController>();
        doorObject.uniqueName = "dd_bossfight_door_click";
        doorObject.canInteract = true;
        door.AddComponent<dd_bossfight_door_click>();
    }

    // ---- the heroes' tombs: the choice of the first hero to join ----

    // Where the three tombs stand, side by side south of the hero's start (Kalig's, Jasker's, Eria's).
    public static readonly Vector3 TombsPosition = new Vector3(0f, 0f, -8f);

    // Each tomb (an interactable object with its script; Jasker's is named after Finn) with the
    // points its choice scene uses: its own (where the soul flies from), the camera's and the one
    // the camera looks at during its lines; and the points the scene shares: where the hero kneels,
    // where the soul flies to and where the guide waits afterwards. The map script's two soul
    // projectiles (the soul and the one the camera rides) are kept switched off under "tomb_templates".
    static void StoryTombs(Map map)
    {
        if (GameObject.Find("dd_hrobka_kalig") != null) return;
        string[,] tombs = { { "kalig", "Kalig" }, { "finn", "Finn" }, { "eria", "Evia" } };
        Type[] scripts = { typeof(dd_hrobka_kalig), typeof(dd_hrobka_finn), typeof(dd_hrobka_eria) };
        for (int i = 0; i < scripts.Length; i++)
        {
            Vector3 at = TombsPosition + new Vector3(4f * (i - 1), 0f, 0f);
            GameObject tomb = Make("dd_hrobka_" + tombs[i, 0], typeof(BoxCollider));
            tomb.transform.position = at;
            tomb.layer = LayerMask.NameToLayer("object");
            ObjectController tombObject = tomb.AddComponent<ObjectController>();
            tombObject.uniqueName = tomb.name;
            tombObject.canInteract = true;
            tomb.AddComponent(scripts[i]);
            Make(tombs[i, 1] + "Helper", typeof(Helper)).transform.position = at;
            Make(tombs[i, 1] + "HelperCamera", typeof(Helper)).transform.position = at + new Vector3(0f, 3f, 3f);
            Make("box_invis_" + tombs[i, 0], typeof(Helper)).transform.position = at;
        }
        Make("player_cs_point", typeof(Helper)).transform.position = TombsPosition + new Vector3(0f, 0f, 3f);
        Make("soul_projectile_tohelper", typeof(Helper)).transform.position = TombsPosition + new Vector3(0f, 1f, 3f);
        Make("dd_krenze_soul_spawner", typeof(Helper)).transform.position = TombsPosition + new Vector3(2f, 0f, 4f);

        ch1_sacred_tombs_mapscript script = map.script as ch1_sacred_tombs_mapscript;
        if (script == null || script.soulEatProjectile != null) return;
        GameObject templates = Make("tomb_templates");
        templates.SetActive(false);
        script.soulEatProjectile = Child(templates, "soul_projectile").AddComponent<FollowingProjectile>();
        script.soulCameraProjectile = Child(templates, "soul_camera_projectile").AddComponent<FollowingProjectile>();
    }

    static object StoryGet(object target, string field)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) return f.GetValue(target);
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }

    // A private inspector field of a component.
    static void StorySet(object target, string field, object value)
    {
        Type t = target.GetType();
        while (t != null)
        {
            System.Reflection.FieldInfo f = t.GetField(field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
            t = t.BaseType;
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
