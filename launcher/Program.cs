// The start: does the engine's part (the game's [RuntimeInitializeOnLoadMethod] methods, the first
// scene, the player loop) and runs the game until it quits, printing what it logs.
using UnityEngine.StandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        FirstScene.Boot();
        int frames = Engine.Run(args.Length > 0 ? int.Parse(args[0]) : 36000);
        System.Console.WriteLine("The game ran " + frames + " frames" + (Engine.QuitRequested ? " and quit." : "."));
        return 0;
    }
}
