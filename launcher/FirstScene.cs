// The start's scenes: the game's first scene (the trampoline to the splash screen), what a played map
// holds and the game's code looks up (the Game object, the quest manager, the map's script), and the
// in-game GUI's prefab that the main menu loads and each map shows (GuiMain: the HUD with its console,
// the journal, the windows), with only the components and references that the code reads. Scene files and
// the GUI's prefab are not part of the scripts, so this builds them; each part of the game adds what
// its own code looks up in one of the Build* steps below (FirstScene.*.cs): the map's objects in
// Build<Part>, the GUI's in Build<Part>Gui.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class FirstScene
{
    // The game's first scene (build index 0): GuiSplashTrampoline, which loads the splash screen.
    public const string BootScene = "boot";

    // The first map of a new game (GuiMainMenu._DoGoIntoGame without progress).
    public const string MapName = "ch1_sacred_tombs";

    // The objects of the map that the Build* steps fill in.
    public class Map
    {
        public Game game;
        public Camera camera;
        public GuiMain gui;
        public GuiConsole console;
        public QuestManager quests;
        public MapScript script;
    }

    // The map being built (or last built), with the in-game GUI it shows.
    public static Map Current { get; private set; }

    // The in-game GUI last built (its gui and console).
    static Map s_Gui;

    // Registers the scenes and boots the engine into the game's first scene; `include` (from code
    // only) leaves out initialisers: the tests leave out the Steam manager's, as they begin behind the
    // licence check.
    public static void Boot(Func<MethodInfo, bool> include = null)
    {
        Engine.Reset();
        Register();
        Engine.Boot(typeof(Game).Assembly, BootScene, include);
    }

    // The scenes that the game can load by name, the first scene first, and the in-game GUI's prefab.
    public static void Register()
    {
        Engine.RegisterScene(BootScene, name => Make("GuiSplashTrampoline", typeof(GuiSplashTrampoline)));
        Engine.RegisterScene(MapName, BuildMap);
        RegisterMenuScenes();
        RegisterMapScenes();
        Engine.RegisterPrefab(Game.IngameGuiPrefab, BuildGui);
    }

    public static void BuildMap(string name)
    {
        Map map = Current = new Map();
        // The GUI that the menu loaded (else the map gets a new one when Game wakes).
        if (s_Gui != null && s_Gui.gui != null)
        {
            map.gui = s_Gui.gui;
            map.console = s_Gui.console;
        }

        // The event system first: the GUI's windows wake with Game and ask for it.
        Make("EventSystem", typeof(EventSystem), typeof(CustomInputModule));

        // Game next: actors register with Game.Instance when they are enabled.
        map.game = Make("Game", typeof(Game)).GetComponent<Game>();
        // The map's scripts play videos with subtitles through the GUI's video player.
        map.game.spawnVideoPlayer = true;

        GameObject camera = Make("Main Camera", typeof(Camera), typeof(AudioListener), typeof(AudioReverbFilter), typeof(IsometricCamera));
        camera.tag = "MainCamera";
        map.camera = camera.GetComponent<Camera>();

        map.quests = Make("QuestManager", typeof(QuestManager)).GetComponent<QuestManager>();
        map.script = Make(name + "_mapscript", typeof(ch1_sacred_tombs_mapscript)).GetComponent<MapScript>();

        BuildBase(map);
        BuildHeroes(map);
        BuildItems(map);
        BuildStory(map);
        BuildWorld(map);
        BuildSaves(map);
        BuildMeta(map);
    }

    // The in-game GUI's prefab (Game.IngameGuiPrefab), saved inactive: GuiMain and its console, then
    // what each part of the game adds.
    public static GameObject BuildGui()
    {
        Map map = s_Gui = new Map();
        GameObject gui = Make("GuiMain", typeof(RectTransform), typeof(Canvas));
        map.gui = gui.AddComponent<GuiMain>();
        GameObject console = Child(gui, "Console", typeof(RectTransform));
        GameObject commandText = Child(console, "CommandText", typeof(RectTransform), typeof(Text), typeof(InputField));
        map.console = console.AddComponent<GuiConsole>();
        map.console.commandText = commandText;
        map.gui.console = console;

        BuildBaseGui(map);
        BuildHeroesGui(map);
        BuildItemsGui(map);
        BuildStoryGui(map);
        BuildWorldGui(map);
        BuildSavesGui(map);
        BuildMetaGui(map);

        gui.SetActive(false);
        if (Current != null)
        {
            Current.gui = map.gui;
            Current.console = map.console;
        }
        return gui;
    }

    // What each part of the game adds to the map and to the in-game GUI (in FirstScene.<Part>.cs).
    static partial void BuildBase(Map map);
    static partial void BuildHeroes(Map map);
    static partial void BuildItems(Map map);
    static partial void BuildStory(Map map);
    static partial void BuildWorld(Map map);
    static partial void BuildSaves(Map map);
    static partial void BuildMeta(Map map);
    static partial void BuildBaseGui(Map map);
    static partial void BuildHeroesGui(Map map);
    static partial void BuildItemsGui(Map map);
    static partial void BuildStoryGui(Map map);
    static partial void BuildWorldGui(Map map);
    static partial void BuildSavesGui(Map map);
    static partial void BuildMetaGui(Map map);

    // The other scenes that the game loads by name: the menus and the loading screen
    // (FirstScene.Menus.cs), the other maps that travel leads to (FirstScene.World.cs).
    static partial void RegisterMenuScenes();
    static partial void RegisterMapScenes();

    // A new root object with these components.
    public static GameObject Make(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    // A new child of `parent` with these components.
    public static GameObject Child(GameObject parent, string name, params Type[] components)
    {
        GameObject go = Make(name, components);
        go.transform.SetParent(parent.transform, false);
        return go;
    }
}
