using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Lean;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Pause and time, coroutines run on the Game object, cursor and input state, scene changes,
/// saving, the build mode, the holiday date, spawning, the minimap's pictures, and the purely
/// visual hooks (x-ray, cursor images, reverb), which do nothing here.
/// </summary>
public partial class Game
{
    #region Pause and time

    private bool m_paused;
    private float m_timeScaleBeforePause = 1f;
    private bool m_suspended;
    private float m_timeScaleBeforeSuspend = 1f;

    public bool paused
    {
        get { return m_paused; }
    }

    public bool pausedState
    {
        get { return m_paused; }
    }

    /// <summary>
    /// Whether the pause holds the hero too. While the game is paused and the hero is not (an
    /// open inventory), PlayerController runs its animator against pauseFactor.
    /// </summary>
    public bool pausePlayer { get; private set; }

    /// <summary>Game time speed (Time.timeScale); pausing sets it to pauseFactor.</summary>
    public static float timeScale
    {
        get { return Time.timeScale; }
        set { Time.timeScale = value; }
    }

    public static float fixedDeltaTime
    {
        get { return Time.fixedDeltaTime; }
        set { Time.fixedDeltaTime = value; }
    }

    /// <summary>
    /// Pausing keeps the time scale in effect and sets Time.timeScale to pauseFactor; unpausing
    /// restores the kept time scale.
    /// </summary>
    public void SetPaused(bool value, bool pausePlayerToo = true)
    {
        if (value && !m_paused)
        {
            m_timeScaleBeforePause = Time.timeScale;
        }
        bool wasPaused = m_paused;
        m_paused = value;
        pausePlayer = pausePlayerToo;

        if (value)
        {
            Time.timeScale = pauseFactor;
        }
        else if (wasPaused)
        {
            Time.timeScale = m_timeScaleBeforePause;
        }

        // While paused the hero takes no input, so VInput.Update counts a pause (a menu, a
        // fullscreen window, the console) as GUI time.
        if (value != wasPaused && player != null)
        {
            player.SetIgnoreInput(value);
        }
    }

    public static void SetPausedSafe(bool value, bool pausePlayerToo)
    {
        if (Instance != null)
        {
            Instance.SetPaused(value, pausePlayerToo);
        }
    }

    /// <summary>
    /// Stops game time while the application is suspended (e.g. an overlay is open) and
    /// restores it afterwards, independent of the game's own pause.
    /// </summary>
    public void SetSuspended(bool suspended)
    {
        if (suspended == m_suspended)
        {
            return;
        }
        m_suspended = suspended;
        if (suspended)
        {
            m_timeScaleBeforeSuspend = Time.timeScale;
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = m_timeScaleBeforeSuspend;
        }
    }

    #endregion

    #region Coroutines and delayed calls

    /// <summary>Runs the coroutine on the Game object, so it outlives the caller.</summary>
    public static Coroutine DoCoroutine(IEnumerator routine)
    {
        if (routine == null)
        {
            return null;
        }
        if (Instance == null)
        {
            Debug.LogWarning("Game.DoCoroutine: no Game in the scene, the coroutine does not run.");
            return null;
        }
        return Instance.StartCoroutine(routine);
    }

    public static void DoStopCoroutine(Coroutine routine)
    {
        if (Instance != null && routine != null)
        {
            Instance.StopCoroutine(routine);
        }
    }

    public void CallFunction(float delay, MethodNoArgs method)
    {
        if (method != null)
        {
            StartCoroutine(_CallFunction(delay, method));
        }
    }

    /// <summary>Calls the public static method of the named class after the delay.</summary>
    public void CallFunction(float delay, string className, string methodName)
    {
        Type type = Type.GetType(className);
        MethodInfo method = type != null ? type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static) : null;
        if (method == null)
        {
            Debug.LogWarning("Game.CallFunction: no static method " + className + "." + methodName);
            return;
        }
        StartCoroutine(_CallFunction(delay, () => method.Invoke(null, null)));
    }

    // The scripts' waits run on unscaled time: a script's message box that pauses the game does
    // not stop the script's next step.
    private IEnumerator _CallFunction(float delay, MethodNoArgs method)
    {
        yield return new WaitForSecondsRealtime(delay);
        method();
    }

    #endregion

    #region Cursor, input, GUI

    /// <summary>True while the player uses keyboard and mouse.</summary>
    public static bool mouseEnabled
    {
        get { return VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse; }
    }

    public static VInput.GamepadType CurrentGamepadType
    {
        get { return VInput.CurrentGamepadType; }
    }

    /// <summary>Set by GamepadManualTargeting while the player aims with the stick.</summary>
    public static bool ManualGamepadTargeting;

    public static void SetCursorEnabled(bool enabled)
    {
        Cursor.visible = enabled;
    }

    /// <summary>Cursor images are pure visuals; nothing to do.</summary>
    public void ChangeCursor(CursorType cursorType)
    {
    }

    /// <summary>True while the in-game menu or a fullscreen GUI window is open.</summary>
    public bool inMenus
    {
        get { return GuiMain.Instance != null && (GuiMain.Instance.menuEnabled || GuiMain.Instance.isFullscreenMenuOpen); }
    }

    /// <summary>Shows (true) or hides the in-game GUI, as for cutscenes.</summary>
    public void EnabledInGameGui(bool enabled)
    {
        if (GuiMain.Instance == null)
        {
            return;
        }
        if (enabled)
        {
            GuiMain.Instance.ShowGuiCutscene();
        }
        else
        {
            GuiMain.Instance.HideGuiCutscene();
        }
    }

    /// <summary>The level-up message's effect; pure visuals.</summary>
    public void ShowLevelFX()
    {
    }

    /// <summary>Called by GuiFaderController at the end of a fade-in when set.</summary>
    public GuiFaderController.OnEndCallback CenotaphTravelSpawn;

    #endregion

    #region Camera and rendering

    public static IsometricCamera camera
    {
        get { return Instance != null ? Instance.isometricCamera : null; }
    }

    /// <summary>Visibility culling of static meshes; none (everything is shown).</summary>
    public static VisibilityCuller StaticObjectCuller;
    public static bool ActorCullingEnabled = true;
    public static float OriginalShadowDistance;
    /// <summary>The last loading-screen picture, shown again by GuiFakeLoading.</summary>
    public static Sprite lastImgLoading;

    private static readonly List<Material> s_instantiatedMaterials = new List<Material>();

    /// <summary>Material copies made by the map's objects, destroyed with the Game object.</summary>
    public static void RegisterInstantiatedMaterial(Material material)
    {
        if (material != null && !s_instantiatedMaterials.Contains(material))
        {
            s_instantiatedMaterials.Add(material);
        }
    }

    /// <summary>Seeing the object through walls is pure visuals; nothing to do.</summary>
    public static void SetXRayEnabled(GameObject go, bool enable, bool unusedFlag = false)
    {
    }

    private string m_minimapName = string.Empty;

    /// <summary>Shows the minimap's picture of the current part of the map in that world (Current: the world the hero is in).</summary>
    public void ChangeMinimapImageTo(MinimapImage image)
    {
        MinimapPictures pictures = minimapPictures.Find(p => p.name == m_minimapName);
        if (MiniMapConroller.Instance == null || pictures == null)
        {
            return;
        }
        bool dream = image == MinimapImage.Current ? isDreamworld : image == MinimapImage.Dream;
        // The fog's mask is already on the picture's material.
        MiniMapConroller.Instance.SetBackgroundMap(dream ? pictures.dream : pictures.normal, false);
    }

    /// <summary>Shows the pictures of the named part of the map (empty: the map's own).</summary>
    public void ChangeMinimap(string mapName)
    {
        m_minimapName = mapName ?? string.Empty;
        ChangeMinimapImageTo(MinimapImage.Current);
    }

    /// <summary>Reverb is pure sound effect; nothing to do.</summary>
    public void EnableReverbZones(bool enable)
    {
    }

    /// <summary>Reverb is pure sound effect; nothing to do.</summary>
    public void DisableReverbZonesForTime(float duration)
    {
    }

    #endregion

    #region Spawning

    /// <summary>
    /// Spawns an actor prefab from the pool at the position, facing forward (a zero forward
    /// keeps the identity rotation). With summon, a summoning enemy starts its summoning at once.
    /// The spawn animation index is passed on by ActorSpawner and not used here.
    /// </summary>
    public static Actor Spawn(GameObject prefab, Vector3 position, Vector3 forward, bool summon = false, int spawnAnimation = -1)
    {
        if (prefab == null)
        {
            return null;
        }
        Quaternion rotation = forward.sqrMagnitude > 0f ? Quaternion.LookRotation(forward) : Quaternion.identity;
        GameObject go = LeanPool.Spawn(prefab, position, rotation);
        if (go == null)
        {
            return null;
        }
        Actor actor = go.GetComponent<Actor>();
        AIController ai = actor as AIController;
        if (summon && ai != null && ai.summons)
        {
            ai.Summon();
        }
        return actor;
    }

    public static string GetSpawnedFxGuid()
    {
        return Guid.NewGuid().ToString();
    }

    public static string GetSpawnedItemGuid()
    {
        return Guid.NewGuid().ToString();
    }

    public static string GetSpawnedEntityGuid()
    {
        return Guid.NewGuid().ToString();
    }

    #endregion

    #region Scenes

    /// <summary>Number of times the main menu was entered in this session.</summary>
    public static int numStarts;
    /// <summary>Set by the menus when a map is entered from the main menu.</summary>
    public static bool fromMenu;
    /// <summary>Whether the current map was entered through a travel point.</summary>
    public static bool IsMapLoadedFromExitPoint;
    /// <summary>Name of the helper (or object) where the heroes appear in the next map.</summary>
    public static string NextPlayerSpawnPoint = string.Empty;

    private static bool s_autoSaveOnArrival;

    public static string GetMainMenuScene()
    {
        return "main_menu";
    }

    /// <summary>
    /// Leaves the map for another scene through the game's loading scene. spawnPoint names where
    /// the heroes appear; autoSave makes an autosave once the new map has started. The loading
    /// info flag, the location's display name and the two last flags change nothing here.
    /// </summary>
    public void ChangeScene(string sceneName, string spawnPoint = "", bool showLoadingInfo = true, bool autoSave = true, string sceneDisplayName = "", bool continueCutscene = false, bool autoLoad = false)
    {
        bool toMenu = sceneName == GetMainMenuScene();

        GameAnalytics.OnGameSceneExit();
        if (mapScript != null)
        {
            mapScript.MapEnd();
        }
        if (!toMenu)
        {
            // The heroes' stats go with them; their objects are made anew in the next map.
            VikingSerialization.StorePlayerStats();
        }

        NextPlayerSpawnPoint = spawnPoint ?? string.Empty;
        IsMapLoadedFromExitPoint = !string.IsNullOrEmpty(NextPlayerSpawnPoint);
        s_autoSaveOnArrival = autoSave && !toMenu;
        fromMenu = false;

        // The windows close before the map goes (its GUI is hidden with it).
        if (GuiMain.Instance)
        {
            GuiMain.Instance.CloseAllWindow();
        }

        GuiLoading.sceneName = sceneName;
        SceneManager.LoadScene("loading", LoadSceneMode.Single);
    }

    public void ChangeScene(string sceneName, bool showLoadingInfo, bool autoSave, string sceneDisplayName, bool continueCutscene = false)
    {
        ChangeScene(sceneName, string.Empty, showLoadingInfo, autoSave, sceneDisplayName, continueCutscene, false);
    }

    /// <summary>Back to the main menu, without saving.</summary>
    public void ExitToMainMenu(bool showLoadingInfo = true, bool continueCutscene = false)
    {
        SetPaused(false);
        ChangeScene(GetMainMenuScene(), showLoadingInfo, false, GetMainMenuScene(), continueCutscene);
    }

    /// <summary>
    /// The in-game GUI's prefab: GuiMain with the HUD, the console, the journal and the windows. It
    /// is saved inactive, so nothing of it wakes before a map shows it.
    /// </summary>
    public const string IngameGuiPrefab = "gui/GuiMain";

    /// <summary>The in-game GUI of the map, kept (hidden) after it until the next map shows its own.</summary>
    private static GameObject s_ingameGui;
    /// <summary>The in-game GUI that the main menu loaded for the map that the game goes into.</summary>
    private static GameObject s_loadedIngameGui;

    /// <summary>
    /// The main menu's preparation of the in-game GUI for the map that the game goes into. The last
    /// map's stays until then (a save loaded from the menu puts its quests into that journal).
    /// </summary>
    public static IEnumerator LoadIngameGUIAsync()
    {
        if (s_loadedIngameGui == null)
        {
            ResourceRequest request = Resources.LoadAsync<GameObject>(IngameGuiPrefab);
            yield return request;
            s_loadedIngameGui = InstantiateKept(request.asset as GameObject);
        }
    }

    /// <summary>
    /// Shows the in-game GUI in the map that starts, in the last one's place: the one the menu
    /// loaded, else (a map reached from another map, or a run started in the map) a new one.
    /// </summary>
    private static void ShowIngameGUI()
    {
        if (s_ingameGui != null)
        {
            DestroyImmediate(s_ingameGui);
        }
        s_ingameGui = s_loadedIngameGui != null ? s_loadedIngameGui : InstantiateKept(Resources.Load<GameObject>(IngameGuiPrefab));
        s_loadedIngameGui = null;
        s_ingameGui.SetActive(true);
    }

    private static GameObject InstantiateKept(GameObject prefab)
    {
        GameObject gui = Instantiate(prefab);
        DontDestroyOnLoad(gui);
        return gui;
    }

    #endregion

    #region Saving

    public static bool savingEnabled = true;
    public static bool canLoadGame = true;

    public static bool canSaveGame
    {
        get { return savingEnabled; }
    }

    /// <summary>
    /// Saves everything into the slot. With checkSavingEnabled the save is skipped while saving
    /// is switched off (scripts' disable_save).
    /// </summary>
    public static void SaveOnSlot(VikingSerialization.SaveSlot slot, bool checkSavingEnabled)
    {
        if (checkSavingEnabled && !canSaveGame)
        {
            return;
        }
        VikingSerialization.SaveGame((int)slot, VikingSerialization.SerializeMode.SerializeEverything, true);
    }

    #endregion

    #region Build mode, version, holiday

    public static GAME_MODE demo_mode = GAME_MODE.DEFAULT;
    public static GAME_TYPE gameType = GAME_TYPE.DEFAULT;

    /// <summary>
    /// The build mode of this build is DEFAULT; only the console's "demo" command changes it, so
    /// there is nothing to set up.
    /// </summary>
    public static void InitializeDemoMode()
    {
    }

    /// <summary>The build number the main menu shows ("Build v1.31.PC").</summary>
    public static string GetVersion()
    {
        return "1.31";
    }

    /// <summary>The holiday whose date window is open today (local time).</summary>
    public static HolidaySwitcher.HolidayType CurrentHolidayDateAvailable()
    {
        return HolidayDateAvailable(DateTime.Now);
    }

    /// <summary>The holiday whose date window holds the day: Halloween from 22 October to 10 November.</summary>
    public static HolidaySwitcher.HolidayType HolidayDateAvailable(DateTime now)
    {
        if ((now.Month == 10 && now.Day >= 22) || (now.Month == 11 && now.Day <= 10))
        {
            return HolidaySwitcher.HolidayType.Halloween;
        }
        return HolidaySwitcher.HolidayType.None;
    }

    /// <summary>The holiday in effect: its date window is open and the player left its event on.</summary>
    public static HolidaySwitcher.HolidayType CurrentHolidayType()
    {
        HolidaySwitcher.HolidayType holiday = CurrentHolidayDateAvailable();
        if (holiday == HolidaySwitcher.HolidayType.Halloween && !GameplayOptions.Instance.halloweenEventEnabled)
        {
            return HolidaySwitcher.HolidayType.None;
        }
        return holiday;
    }

    #endregion
}
