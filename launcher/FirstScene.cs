// The start's scene: what a played map holds and the game's code looks up (the Game object, the HUD
// with its console, the quest manager, the map's script), with only the components and references
// that the code reads. Scene files are not part of the scripts, so this builds them; each
// part of the game adds what its own code looks up in one of the Build* steps below (FirstScene.*.cs).
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static partial class FirstScene
{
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

    // The map being built (or last built).
    public static Map Current { get; private set; }

    // Registers the scenes and boots the engine into the map; `include` (from code only) leaves out
    // initialisers: the tests leave out the Steam manager's, as they begin behind the licence check.
    public static void Boot(Func<MethodInfo, bool> include = null)
    {
        Engine.Reset();
        Register();
        Engine.Boot(typeof(Game).Assembly, MapName, include);
    }

    // The scenes that the game can load by name, this map first.
    public static void Register()
    {
        Engine.RegisterScene(MapName, BuildMap);
        RegisterMenuScenes();
        RegisterMapScenes();
    }

    public static void BuildMap(string name)
    {
        Map map = Current = new Map();

        // Game first: actors register with Game.Instance when they are enabled.
        map.game = Make("Game", typeof(Game)).GetComponent<Game>();

        GameObject camera = Make("Main Camera", typeof(Camera), typeof(AudioListener), typeof(AudioReverbFilter), typeof(IsometricCamera));
        camera.tag = "MainCamera";
        map.camera = camera.GetComponent<Camera>();

        Make("EventSystem", typeof(EventSystem), typeof(CustomInputModule));

        GameObject gui = Make("GuiMain", typeof(RectTransform), typeof(Canvas));
        map.gui = gui.AddComponent<GuiMain>();
        GameObject console = Child(gui, "Console", typeof(RectTransform));
        GameObject commandText = Child(console, "CommandText", typeof(RectTransform), typeof(Text), typeof(InputField));
        map.console = console.AddComponent<GuiConsole>();
        map.console.commandText = commandText;
        map.gui.console = console;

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

    // What each part of the game adds to the map (in FirstScene.<Part>.cs).
    static partial void BuildBase(Map map);
    static partial void BuildHeroes(Map map);
    static partial void BuildItems(Map map);
    static partial void BuildStory(Map map);
    static partial void BuildWorld(Map map);
    static partial void BuildSaves(Map map);
    static partial void BuildMeta(Map map);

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
