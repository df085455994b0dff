// Stand-in of the Unity engine: the player loop. It keeps every GameObject and awoken Behaviour,
// calls Awake/OnEnable when an object becomes active, OnDisable/OnDestroy when it goes, Start before a
// script's first FixedUpdate/Update/LateUpdate, runs a frame (UnityEngine.StandIn.Engine.Step), loads
// and unloads scenes, and carries out Destroy at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.StandIn
{
    internal static class PlayerLoop
    {
        private sealed class PendingDestroy
        {
            internal Object target;
            internal double due;
        }

        // Every GameObject not destroyed (scene objects and templates), in creation order.
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        // Behaviours that have had Awake, in that order.
        private static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
        private static readonly List<Behaviour> s_AwaitingStart = new List<Behaviour>();
        private static readonly List<PendingDestroy> s_PendingDestroy = new List<PendingDestroy>();
        private static readonly List<AsyncOperation> s_SceneOps = new List<AsyncOperation>();
        private static readonly List<KeyValuePair<string, Action<string>>> s_Registered = new List<KeyValuePair<string, Action<string>>>();

        internal static SceneData ActiveScene;
        private static SceneData s_DontDestroyScene;
        private static string s_PendingScene;
        internal static bool s_Building;
        internal static bool s_QuitRequested;
        internal static bool s_Quit;

        static PlayerLoop() { ResetState(); }

        internal static void ResetState()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && go.IsLive) DestroyGameObject(go);
            }
            foreach (GameObject go in s_Objects) MarkDestroyed(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_AwaitingStart.Clear();
            s_PendingDestroy.Clear();
            s_SceneOps.Clear();
            s_Registered.Clear();
            Coroutines.Reset();
            Invokes.Reset();
            ActiveScene = new SceneData("", -1);
            s_DontDestroyScene = new SceneData("DontDestroyOnLoad", -1);
            s_PendingScene = null;
            s_Building = false;
            s_QuitRequested = false;
            s_Quit = false;
        }

        // ---- registry ----
        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static SceneData SceneForNewObject() { return ActiveScene; }

        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
            {
                GameObject go = s_Objects[i];
                if (!go.m_Destroyed && go.IsLive) yield return go;
            }
        }

        // Objects of a type: GameObjects or components; active scene objects only unless `all`
        // (then inactive ones and templates too).
        internal static List<Object> FindObjects(Type type, bool all, bool firstOnly)
        {
            List<Object> found = new List<Object>();
            bool wantGameObject = type == typeof(GameObject);
            for (int i = 0; i < s_Objects.Count; i++)
            {
                GameObject go = s_Objects[i];
                if (go.m_Destroyed) continue;
                if (!all && (!go.IsLive || !go.activeInHierarchy)) continue;
                if (wantGameObject)
                {
                    found.Add(go);
                }
                else
                {
                    foreach (Component c in go.m_Components)
                    {
                        if (type.IsInstanceOfType(c) && !c.m_Destroyed) found.Add(c);
                    }
                }
                if (firstOnly && found.Count > 0) break;
            }
            return found;
        }

        internal static int RootIndex(Transform t)
        {
            SceneData scene = t.m_GameObject.m_Scene;
            int index = 0;
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || go.m_Transform.m_Parent != null || go.m_Scene != scene) continue;
                if (go.m_Transform == t) return index;
                index++;
            }
            return -1;
        }

        // ---- components and activation ----
        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return type.IsInstanceOfType(go.m_Transform) ? go.m_Transform : ReplaceTransform(go, type);
            }
            AddRequired(go, type);
            Component c = (Component)Activator.CreateInstance(type, true);
            Cloner.InitSerialized(c);
            c.m_GameObject = go;
            go.m_Components.Add(c);
            Behaviour b = c as Behaviour;
            if (b != null && go.IsLive && go.activeInHierarchy) WakeAndEnable(b);
            return c;
        }

        // [RequireComponent(typeof(X))] on the type or a base type adds X first (read by name, so the
        // attribute's own fields do not matter).
        private static void AddRequired(GameObject go, Type type)
        {
            for (Type t = type; t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (System.Reflection.CustomAttributeData a in t.GetCustomAttributesData())
                {
                    if (a.AttributeType.Name != "RequireComponent") continue;
                    foreach (System.Reflection.CustomAttributeTypedArgument arg in a.ConstructorArguments)
                    {
                        Type required = arg.Value as Type;
                        if (required == null || required.IsAbstract || required == type) continue;
                        if (go.GetComponent(required) == null) AddComponent(go, required);
                    }
                }
            }
        }

        // A Transform subclass (RectTransform) takes the place of the plain Transform.
        private static Transform ReplaceTransform(GameObject go, Type type)
        {
            Transform old = go.m_Transform;
            Transform t = (Transform)Activator.CreateInstance(type, true);
            t.m_GameObject = go;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            if (old.m_Parent != null)
            {
                List<Transform> siblings = old.m_Parent.m_Children;
                siblings[siblings.IndexOf(old)] = t;
            }
            foreach (Transform child in old.m_Children) child.m_Parent = t;
            t.m_Children.AddRange(old.m_Children);
            old.m_Children.Clear();
            old.m_Parent = null;
            go.m_Components[go.m_Components.IndexOf(old)] = t;
            go.m_Transform = t;
            old.m_Destroyed = true;
            return t;
        }

        private static void WakeAndEnable(Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if (go.m_AwaitingLoad || b.m_Destroyed) return;
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                s_Behaviours.Add(b);
                s_AwaitingStart.Add(b);
                Messages.Send(b, Messages.Awake);
                if (b.m_Destroyed || go.m_Destroyed || !go.activeInHierarchy) return;
            }
            if (b.m_Enabled && !b.m_EnabledCalled)
            {
                b.m_EnabledCalled = true;
                Messages.Send(b, Messages.OnEnable);
            }
        }

        private static void Disable(Behaviour b)
        {
            if (!b.m_EnabledCalled) return;
            b.m_EnabledCalled = false;
            Messages.Send(b, Messages.OnDisable);
        }

        // The object has just become active in the hierarchy: Awake and OnEnable, object by object.
        private static void Activate(GameObject go)
        {
            if (go.m_AwaitingLoad) return;
            foreach (Component c in go.m_Components.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) return;
                Behaviour b = c as Behaviour;
                if (b != null) WakeAndEnable(b);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy) return;
                if (child.m_Parent == go.m_Transform && child.m_GameObject.m_ActiveSelf) Activate(child.m_GameObject);
            }
        }

        // The object has just become inactive: OnDisable, and its coroutines stop.
        private static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null) continue;
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null) Coroutines.StopAll(mb);
                Disable(b);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray())
            {
                if (child.m_GameObject.m_ActiveSelf) Deactivate(child.m_GameObject);
            }
        }

        internal static void OnActiveInHierarchyChanged(GameObject go, bool nowActive)
        {
            if (!go.IsLive) return;
            if (nowActive) Activate(go);
            else Deactivate(go);
        }

        internal static void OnEnabledChanged(Behaviour b)
        {
            GameObject go = b.m_GameObject;
            if (go == null || !go.IsLive || !go.activeInHierarchy || b.m_Destroyed) return;
            if (b.m_Enabled) WakeAndEnable(b);
            else Disable(b);
        }

        internal static void OnParentChanged(GameObject go, bool wasLive, bool wasActive)
        {
            bool nowLive = go.IsLive;
            bool nowActive = go.activeInHierarchy;
            bool before = wasLive && wasActive;
            bool after = nowLive && nowActive;
            if (before == after) return;
            if (after) Activate(go);
            else Deactivate(go);
        }

        internal static void OnInstantiated(GameObject clone)
        {
            if (clone.IsLive && clone.activeInHierarchy) Activate(clone);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float delay)
        {
            PendingDestroy p = new PendingDestroy();
            p.target = obj;
            p.due = Time.Now + (delay > 0f ? delay : 0f);
            s_PendingDestroy.Add(p);
        }

        private static void ProcessDestroys()
        {
            if (s_PendingDestroy.Count == 0) return;
            List<PendingDestroy> due = s_PendingDestroy.FindAll(p => p.due <= Time.s_Time);
            s_PendingDestroy.RemoveAll(p => p.due <= Time.s_Time);
            foreach (PendingDestroy p in due)
            {
                if (!p.target.m_Destroyed) DestroyNow(p.target);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                DestroyGameObject(go);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                DestroyComponent(c);
                return;
            }
            obj.m_Destroyed = true;
        }

        private static void DestroyComponent(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b != null)
            {
                Disable(b);
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb);
                }
                if (b.m_Awoken) Messages.Send(b, Messages.OnDestroy);
            }
            if (c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
            c.m_Destroyed = true;
        }

        // OnDisable for the whole hierarchy, then OnDestroy, then it is cut from its parent and gone.
        private static void DestroyGameObject(GameObject go)
        {
            if (go.m_Destroyed) return;
            if (go.IsLive)
            {
                Deactivate(go);
                SendDestroy(go);
            }
            if (go.m_Destroyed) return;
            Transform t = go.m_Transform;
            if (t.m_Parent != null) t.m_Parent.m_Children.Remove(t);
            MarkDestroyed(go);
        }

        private static void SendDestroy(GameObject go)
        {
            foreach (Component c in go.m_Components.ToArray())
            {
                Behaviour b = c as Behaviour;
                if (b == null) continue;
                MonoBehaviour mb = b as MonoBehaviour;
                if (mb != null)
                {
                    Coroutines.StopAll(mb);
                    Invokes.Cancel(mb);
                }
                if (b.m_Awoken && !b.m_Destroyed) Messages.Send(b, Messages.OnDestroy);
            }
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) SendDestroy(child.m_GameObject);
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.m_Transform.m_Children) MarkDestroyed(child.m_GameObject);
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).m_GameObject;
            if (go == null || go.m_Destroyed || go.m_Scene == null && go.m_Transform.m_Parent == null) return;
            if (go.m_Transform.m_Parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.m_Scene = s_DontDestroyScene;
        }

        // ---- scenes ----
        internal static void RegisterScene(string name, Action<string> builder)
        {
            int i = FindRegisteredScene(name);
            KeyValuePair<string, Action<string>> entry = new KeyValuePair<string, Action<string>>(name, builder);
            if (i >= 0) s_Registered[i] = entry;
            else s_Registered.Add(entry);
        }

        internal static int FindRegisteredScene(string name)
        {
            for (int i = 0; i < s_Registered.Count; i++)
                if (s_Registered[i].Key == name) return i;
            return -1;
        }

        internal static void RequestSceneLoad(string name)
        {
            if (FindRegisteredScene(name) < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            s_PendingScene = name;
        }

        internal static AsyncOperation RequestSceneLoadAsync(string name)
        {
            if (FindRegisteredScene(name) < 0)
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return null;
            }
            AsyncOperation op = new AsyncOperation();
            op.m_SceneName = name;
            op.m_StartFrame = Time.s_FrameCount;
            s_SceneOps.Add(op);
            return op;
        }

        // Unloads the loaded scene (every object not kept by DontDestroyOnLoad is destroyed), makes the
        // new one active, runs `beforeBuild`, then the scene's builder; the objects it made get their
        // Awake/OnEnable once it is over.
        internal static void LoadSceneNow(string name, Action beforeBuild)
        {
            int index = FindRegisteredScene(name);
            if (index < 0) throw new ArgumentException("Scene '" + name + "' is not registered (Engine.RegisterScene).");
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.m_Destroyed || go.m_Transform.m_Parent != null) continue;
                if (go.m_Scene != null && go.m_Scene != s_DontDestroyScene) DestroyGameObject(go);
            }
            Compact();
            ActiveScene = new SceneData(name, index);
            Time.s_LevelLoadTime = Time.s_Time;
            if (beforeBuild != null) beforeBuild();
            Action<string> builder = s_Registered[index].Value;
            Build(() => { if (builder != null) builder(name); });
        }

        // A new copy of a prefab that the start builds in code, made as a scene is built (into the
        // active scene); answers its root.
        internal static GameObject BuildCopy(Func<GameObject> builder)
        {
            GameObject root = null;
            Build(() => root = builder());
            return root;
        }

        // Runs `build`; the objects it made get their Awake/OnEnable once it is over (with the scene
        // being built, when it runs inside a scene's builder).
        private static void Build(Action build)
        {
            int first = s_Objects.Count;
            bool nested = s_Building;
            s_Building = true;
            try
            {
                build();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
            finally
            {
                s_Building = nested;
            }
            if (nested) return;
            List<GameObject> built = new List<GameObject>();
            for (int i = first; i < s_Objects.Count; i++)
            {
                if (s_Objects[i].m_AwaitingLoad) built.Add(s_Objects[i]);
            }
            foreach (GameObject go in s_Objects) go.m_AwaitingLoad = false;
            foreach (GameObject go in built)
            {
                if (!go.m_Destroyed && go.IsLive && go.activeInHierarchy) Activate(go);
            }
        }

        private static void ProcessSceneLoads()
        {
            if (s_PendingScene != null)
            {
                string name = s_PendingScene;
                s_PendingScene = null;
                LoadSceneNow(name, null);
            }
            foreach (AsyncOperation op in s_SceneOps.ToArray())
            {
                if (op.m_IsDone || op.m_Progress < 0.9f || !op.allowSceneActivation) continue;
                LoadSceneNow(op.m_SceneName, null);
                op.m_Progress = 1f;
                op.m_IsDone = true;
            }
            s_SceneOps.RemoveAll(op => op.m_IsDone);
        }

        private static void AdvanceSceneOps()
        {
            // Progress jumps straight to 0.9 one frame after the request and the scene loads at
            // the start of the next frame. Unity raises progress step by step as the load goes on,
            // so it may take any number of frames.
            foreach (AsyncOperation op in s_SceneOps)
                if (Time.s_FrameCount > op.m_StartFrame && op.m_Progress < 0.9f) op.m_Progress = 0.9f;
        }

        // ---- the frame ----
        internal static void RequestQuit() { s_QuitRequested = true; }

        private static void RunStarts()
        {
            if (s_AwaitingStart.Count == 0) return;
            foreach (Behaviour b in s_AwaitingStart.ToArray())
            {
                if (b.m_Destroyed || b.m_Started || !b.m_EnabledCalled) continue;
                b.m_Started = true;
                Messages.Send(b, Messages.Start);
            }
            s_AwaitingStart.RemoveAll(b => b.m_Destroyed || b.m_Started);
        }

        // Only the behaviours enabled when the pass begins: one enabled during it is called from the
        // next pass on.
        private static void CallAll(int message)
        {
            foreach (Behaviour b in s_Behaviours.FindAll(b => b.m_Started && b.m_EnabledCalled))
            {
                if (b.m_Destroyed || !b.m_EnabledCalled) continue;
                Messages.Send(b, message);
            }
        }

        private static void Compact()
        {
            s_Objects.RemoveAll(go => go.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            Coroutines.Compact();
        }

        internal static void Frame(float step, Action physicsStep)
        {
            Time.s_FrameCount++;
            // Unscaled time and the realtime clock advance by the frame step here, not by the
            // wall-clock time that really passed as in Unity.
            Time.s_UnscaledDeltaTime = step;
            Time.s_UnscaledTime += step;
            Time.s_Realtime += step;
            // Delta time is not clamped here; Unity clamps it, and the growth of Time.time, to
            // Time.maximumDeltaTime. The only limit below is on how far fixed time may lag, and it
            // is a set third of a second.
            Time.s_DeltaTime = step * Time.timeScale;
            Time.s_Time += Time.s_DeltaTime;

            ProcessSceneLoads();
            RunStarts();

            // Fixed steps up to the frame's time (at most a third of a second behind).
            if (Time.s_Time - Time.s_FixedTime > 1.0 / 3.0) Time.s_FixedTime = Time.s_Time - 1.0 / 3.0;
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixedStep = true;
                try
                {
                    RunStarts();
                    CallAll(Messages.FixedUpdate);
                    if (physicsStep != null) physicsStep();
                }
                finally
                {
                    Time.s_InFixedStep = false;
                }
            }

            RunStarts();
            CallAll(Messages.Update);
            Invokes.Run();
            Coroutines.Resume(false);
            AdvanceSceneOps();
            RunStarts();
            CallAll(Messages.LateUpdate);
            Coroutines.Resume(true);
            ProcessDestroys();
            Compact();
            StandInInput.EndFrame();

            if (s_QuitRequested && !s_Quit)
            {
                foreach (Behaviour b in s_Behaviours.ToArray())
                {
                    if (!b.m_Destroyed) Messages.Send(b, Messages.OnApplicationQuit);
                }
                s_Quit = true;
            }
        }
    }
}
