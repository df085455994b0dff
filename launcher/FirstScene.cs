// The start's scene: what a played map holds and the game's code looks up (the Game object, the HUD
// with its console, the quest manager, the map's script, a hero), with only the components and
// references that the code reads. Scene files are not part of the scripts, so this builds it.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class FirstScene
{
    // The first map of a new game (GuiMainMenu._DoGoIntoGame without progress).
    public const string MapName = "ch1_sacred_tombs";

    // Registers the map and boots the engine into it; `include` (from code only) leaves out
    // initialisers, e.g. the Steam manager for tests, which begin behind the licence check.
    public static void Boot(Func<MethodInfo, bool> include = null)
    {
        Engine.Reset();
        Engine.RegisterScene(MapName, BuildMap);
        Engine.Boot(typeof(Game).Assembly, MapName, include);
    }

    // Every initialiser but the Steam manager's (the licence check): how tests and tries begin.
    public static bool WithoutSteamManager(MethodInfo m)
    {
        return m.DeclaringType != typeof(SteamNetworkPlatform);
    }

    private static GameObject Make(string name, params Type[] components)
    {
        GameObject go = new GameObject(name);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    public static void BuildMap(string name)
    {
        // Game first: actors register with Game.Instance when they are enabled.
        Make("Game", typeof(Game));

        GameObject camera = Make("Main Camera", typeof(Camera), typeof(AudioListener), typeof(AudioReverbFilter));
        camera.tag = "MainCamera";

        Make("EventSystem", typeof(EventSystem), typeof(CustomInputModule));

        GameObject gui = Make("GuiMain", typeof(RectTransform), typeof(Canvas));
        GuiMain guiMain = gui.AddComponent<GuiMain>();
        GameObject consoleObject = Make("Console", typeof(RectTransform));
        consoleObject.transform.SetParent(gui.transform, false);
        GameObject commandText = Make("CommandText", typeof(RectTransform), typeof(Text), typeof(InputField));
        commandText.transform.SetParent(consoleObject.transform, false);
        GuiConsole console = consoleObject.AddComponent<GuiConsole>();
        console.commandText = commandText;
        guiMain.console = consoleObject;

        Make("QuestManager", typeof(QuestManager));
        Make(name + "_mapscript", typeof(ch1_sacred_tombs_mapscript));

        GameObject hero = Make("devourer_meta", typeof(CapsuleCollider), typeof(Rigidbody));
        hero.tag = "player";
        hero.AddComponent<PlayerController>();
    }
}
