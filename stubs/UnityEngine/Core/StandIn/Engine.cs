// Stand-in of the Unity engine: the controls of the run, for the start (launcher/) and the tests.
//   Engine.Reset();                                   // a clean slate (call first in every test)
//   Engine.RegisterScene("main_menu", name => { ...new GameObject(...)... });   // build order = buildIndex
//   Engine.RegisterPrefab("gui/GuiMain", () => { ...return root; });   // a prefab built in code
//   Engine.Boot(gameAssembly, "main_menu");           // BeforeSceneLoad inits, first scene, AfterSceneLoad inits
//   Engine.Boot(gameAssembly, "main_menu", m => m.DeclaringType.Name != "X");   // leaving some initializers out
//   Engine.Run(maxFrames);  or  Engine.Step();        // until Application.Quit or the frame limit
using System;
using System.IO;
using System.Reflection;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        private static float s_FrameStep = 1f / 60f;
        private static string s_Base = AppContext.BaseDirectory.TrimEnd('/', '\\');

        // Length of a frame in seconds (before Time.timeScale).
        public static float FrameStep
        {
            get { return s_FrameStep; }
            set { s_FrameStep = value; }
        }

        // Folders (kept across Reset). Defaults: beside the program.
        public static string ResourcesRoot { get; set; } = Path.Combine(s_Base, "Resources");
        public static string StreamingAssetsPath { get; set; } = Path.Combine(s_Base, "StreamingAssets");
        public static string PersistentDataPath { get; set; } = Path.Combine(s_Base, "PersistentData");
        public static string DataPath { get; set; } = s_Base;

        // Application.Quit was called; the loop ends after that frame (OnApplicationQuit sent).
        public static bool QuitRequested { get { return PlayerLoop.s_QuitRequested; } }

        // Raised after each FixedUpdate round, where the engine runs its physics (the stand-in's trigger
        // messages). Kept across Reset.
        public static event Action PhysicsStep = Physics.StandInSimulateTriggers;

        // Destroys every object (OnDisable/OnDestroy are sent), forgets registered scenes and prefabs, pending
        // destroys, coroutines, invokes and loaded resources, sets time to zero and clears the quit flag.
        // The active scene is then an empty one named "".
        public static void Reset()
        {
            PlayerLoop.ResetState();
            Time.Reset();
            Resources.Reset();
            StandInInput.Reset();
            RenderState.Reset();
            StandInServices.Reset();
            Object.ResetInstanceIDs();
            Application.s_TargetFrameRate = -1;
            Debug.developerConsoleVisible = false;
        }

        // A scene that SceneManager.LoadScene can load; `builder` (may be null) makes its objects and
        // gets the scene's name. Their Awake/OnEnable run once it returns.
        public static void RegisterScene(string name, Action<string> builder)
        {
            PlayerLoop.RegisterScene(name, builder);
        }

        // A prefab that the start builds in code, as it builds the scenes: Resources.Load(path) answers it
        // and each Instantiate of it runs `builder`, which makes the new objects (into the active scene)
        // and answers their root. Forgotten by Reset.
        public static void RegisterPrefab(string path, Func<GameObject> builder)
        {
            Resources.RegisterBuilt(path, builder);
        }

        // Runs the static [RuntimeInitializeOnLoadMethod] methods of that load type found in the assembly
        // (those `include` accepts, when given), in the assembly's order of types and methods.
        public static void RunRuntimeInitializers(Assembly assembly, RuntimeInitializeLoadType loadType, Func<MethodInfo, bool> include = null)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types; }
            foreach (Type t in types)
            {
                if (t == null || t.ContainsGenericParameters) continue;
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    RuntimeInitializeOnLoadMethodAttribute a = m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>();
                    if (a == null || a.loadType != loadType || m.GetParameters().Length != 0) continue;
                    if (include != null && !include(m)) continue;
                    try
                    {
                        m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
                    }
                    catch (Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        // Loads a registered scene at once (SceneManager.LoadScene waits for the next frame).
        public static void LoadScene(string name)
        {
            PlayerLoop.LoadSceneNow(name, null);
        }

        // The engine's start: the first scene is made active, the BeforeSceneLoad methods run (their
        // objects go into it), the scene is built and awoken, then the AfterSceneLoad methods run.
        public static void Boot(Assembly gameAssembly, string firstScene, Func<MethodInfo, bool> include = null)
        {
            PlayerLoop.LoadSceneNow(firstScene, () => RunRuntimeInitializers(gameAssembly, RuntimeInitializeLoadType.BeforeSceneLoad, include));
            RunRuntimeInitializers(gameAssembly, RuntimeInitializeLoadType.AfterSceneLoad, include);
        }

        // One frame: pending scene load, Start, FixedUpdate(s) (+PhysicsStep), Update, Invoke timers,
        // coroutines, LateUpdate, end-of-frame coroutines, pending Destroy; OnApplicationQuit if Quit
        // was called.
        public static void Step()
        {
            float step = Time.captureFramerate > 0 ? 1f / Time.captureFramerate : s_FrameStep;
            PlayerLoop.Frame(step, PhysicsStep);
        }

        // Steps until Application.Quit was called or maxFrames frames ran; answers the frames run.
        public static int Run(int maxFrames)
        {
            int frames = 0;
            while (frames < maxFrames && !PlayerLoop.s_Quit)
            {
                Step();
                frames++;
            }
            return frames;
        }
    }
}
