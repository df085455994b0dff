using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The game's save and profile layer, over Serialization (GFS1 + Deflate + FullSerializer) and its
/// StandaloneSerialization files: persistentDataPath/saves/&lt;name&gt;.sav and &lt;name&gt;.meta.
///
/// It keeps one SaveData in memory (gameSave): the profile with its options (currentProfile,
/// settings), the last map, GameStats' and QuestManager's own lists, the party and each hero
/// (playerBlock), and the state of the objects (by guid) and the fog of war of every map visited
/// (sceneBlock).
/// SaveGame gathers the live state into it and writes it to a slot's file; LoadGameFromDisk reads
/// a file back into it and, when asked, goes into the game. GameStats go back as soon as a save is
/// read (and again in the map it enters, where their stash items are made). A map restores its
/// heroes, objects and fog from it when it starts (the first frame after its Start methods), the
/// quests once after a load. Store, load and their callbacks run asynchronously: they finish
/// in a later frame of the player loop (IsSavingDone / IsLoadingDone / WaitForAsyncOps).
/// </summary>
public static partial class VikingSerialization
{
    public enum SerializeMode
    {
        /// <summary>Saving: gather the game's live state first. Loading: take the whole file.</summary>
        SerializeEverything,
        /// <summary>Saving: write what is in memory (options). Loading: take the whole file.</summary>
        SkipSerialization,
        /// <summary>Saving: gather the heroes only. Loading: take the heroes, party and GameStats only.</summary>
        SerializePlayersOnly
    }

    /// <summary>The slots kept by the game itself; the player's own saves use the slots from SlotReserveCount on.</summary>
    public enum SaveSlot
    {
        AutoSave = 0,
        QuickSave = 1
    }

    public enum State
    {
        Loading,
        Saving
    }

    /// <summary>
    /// How the objects being restored came to be saved: from a save game (positions are restored)
    /// or kept when the party left the map (objects stay where the map puts them).
    /// </summary>
    public enum Mode
    {
        Savegame,
        Transition
    }

    public delegate void OnSaveDataLoadedFromDisk(string saveName, State state);
    public delegate void OnLoadingError(string saveName, Serialization.LoadError error, State state);
    public delegate void OnSaveDataSaved(State state);
    public delegate void OnSavingError(Serialization.SaveError error, State state);
    public delegate void OnInvalidSaveFilesFound(List<string> invalidSaveNames);

    // Raised for every load and save, after the call's own callbacks.
    public static OnSaveDataLoadedFromDisk onSaveDataLoadedFromDisk;
    public static OnLoadingError onLoadingError;
    public static OnSaveDataSaved onSaveDataSaved;
    public static OnSavingError onSavingError;
    /// <summary>Raised after the start's search when files of another format or unreadable names are found.</summary>
    public static OnInvalidSaveFilesFound onInvalidSaveFilesFound;
    /// <summary>Profiles are never deleted on this platform, so it is never raised.</summary>
    public static Action onProfileDeleted;

    /// <summary>Slots 0 (autosave) and 1 (quick save) are not offered in the save list.</summary>
    public const int SlotReserveCount = 2;
    public const int MaxSlotCount = 50;

    public static int currentProfileIndex { get { return 0; } }
    /// <summary>The party mask written into the next save's name (GuiCharactersManager keeps it).</summary>
    public static int currentUserData { get; set; }
    /// <summary>True while saved state is being put back into live objects.</summary>
    public static bool isDeserializing { get; private set; }
    public static bool isDeleting { get { return s_deletes.Count > 0; } }
    /// <summary>True once the storage has been set up.</summary>
    public static bool isReady { get; private set; }
    public static Mode serializeMode { get; private set; }

    public static Current.Profile currentProfile { get { return Data.profile; } }

    public static Current.Settings settings
    {
        get { return Data.profile.settings; }
        set { Data.profile.settings = value ?? new Current.Settings(); }
    }

    public static Current.SaveData gameSave { get { return Data; } }

    public static SaveFiles saveFiles { get { return s_saveFiles; } }

    #region State

    private sealed class Request
    {
        public bool isSave;
        public string saveName;
        public SerializeMode mode;
        // saving
        public int slot;
        public bool showIcon;
        public OnSaveDataSaved onSaved;
        public OnSavingError onSaveError;
        public SaveFileInfo overwrite;
        public string customName;
        // loading
        public bool enterGame;
        public bool initial;
        public OnSaveDataLoadedFromDisk onLoaded;
        public OnLoadingError onLoadError;
    }

    private sealed class Pending<T>
    {
        public string name;
        public T callback;
    }

    private static Current.SaveData s_data;
    private static bool s_loaded;
    private static bool s_initialLoading;
    private static bool s_initialFailed;
    private static SaveFileInfo s_lastLoaded;
    // Restores owed after a load: GameStats and quests once, the next map's objects as a save game.
    private static bool s_pendingStats;
    private static bool s_pendingQuests;
    private static bool s_sceneFromSave;

    private static readonly SaveFiles s_saveFiles = new SaveFiles();
    private static readonly List<string> s_invalidNames = new List<string>();

    private static Request s_current;
    private static readonly List<Request> s_queue = new List<Request>();
    private static readonly List<Pending<Action<List<Serialization.FileMetaData>>>> s_searches = new List<Pending<Action<List<Serialization.FileMetaData>>>>();
    private static readonly List<Pending<Action<Serialization.DeleteResult>>> s_deletes = new List<Pending<Action<Serialization.DeleteResult>>>();
    private static readonly List<Pending<Action<string, bool>>> s_exists = new List<Pending<Action<string, bool>>>();
    private static readonly List<Action> s_deferred = new List<Action>();

    // Live objects: the heroes, and the map's objects saved by guid.
    private static readonly List<PlayerController> s_players = new List<PlayerController>();
    private static readonly List<PlayerController> s_latePlayers = new List<PlayerController>();
    private static readonly List<int> s_latePlayerFrames = new List<int>();
    private static readonly HashSet<UniqueMonoBehaviour> s_registry = new HashSet<UniqueMonoBehaviour>();
    private static readonly HashSet<UniqueMonoBehaviour> s_excluded = new HashSet<UniqueMonoBehaviour>();

    private static Serialization s_hooked;
    private static Driver s_driver;
    private static Game s_mapGame;
    private static int s_lastTickFrame = -1;
    private static long s_lastTicks;

    private static Current.SaveData Data
    {
        get
        {
            if (s_data == null)
            {
                s_data = new Current.SaveData();
            }
            return s_data;
        }
    }

    /// <summary>Runs the layer's per-frame work from the player loop, in every scene.</summary>
    internal sealed class Driver : MonoBehaviour
    {
        void Update()
        {
            Tick();
        }
    }

    #endregion

    #region Start, per-frame work, clearing

    /// <summary>
    /// Sets up the storage and reads the profile's newest save (the initial save); with no save
    /// a new profile is made. Either way onSaveDataLoadedFromDisk (or onLoadingError) follows in a
    /// later frame.
    /// </summary>
    public static void Initialize()
    {
        EnsureInitialized();
        if (!s_initialLoading)
        {
            LoadInitialSave(-1);
        }
    }

    /// <summary>The menu's per-frame call; the layer's own driver does the same in every scene.</summary>
    public static void Update()
    {
        EnsureInitialized();
        Tick();
    }

    /// <summary>
    /// Forgets the callbacks handed in by the caller that is going away (pending search, delete,
    /// exists, save and load callbacks). The save data stays.
    /// </summary>
    public static void Clear()
    {
        foreach (var search in s_searches) search.callback = null;
        foreach (var delete in s_deletes) delete.callback = null;
        foreach (var exists in s_exists) exists.callback = null;
        List<Request> requests = new List<Request>(s_queue);
        if (s_current != null)
        {
            requests.Add(s_current);
        }
        foreach (Request request in requests)
        {
            request.onSaved = null;
            request.onSaveError = null;
            request.onLoaded = null;
            request.onLoadError = null;
        }
    }

    /// <summary>
    /// Empties the game save (new game). With keepProfile the profile and its options stay,
    /// otherwise a new profile is made. The data counts as loaded.
    /// </summary>
    public static void ClearSaveData(bool keepProfile)
    {
        Current.Profile profile = keepProfile && s_data != null ? s_data.profile : new Current.Profile();
        s_data = new Current.SaveData();
        s_data.profile = profile;
        s_loaded = true;
        s_lastLoaded = null;
        ForgetPendingRestores();
    }

    private static void ForgetPendingRestores()
    {
        s_pendingStats = false;
        s_pendingQuests = false;
        s_sceneFromSave = false;
    }

    private static void EnsureInitialized()
    {
        Serialization backend = Backend;
        if (s_driver == null)
        {
            GameObject go = new GameObject("VikingSerialization");
            s_driver = go.AddComponent<Driver>();
            UnityEngine.Object.DontDestroyOnLoad(go);
        }
        isReady = backend != null;
    }

    /// <summary>The Serialization singleton, with this layer's handlers on it.</summary>
    private static Serialization Backend
    {
        get
        {
            Serialization backend = Serialization.Instance;
            if (!ReferenceEquals(backend, s_hooked))
            {
                // A new backend (the old one's object was destroyed): what the old one had in hand
                // never finishes.
                s_hooked = backend;
                s_current = null;
                s_queue.Clear();
                s_searches.Clear();
                s_deletes.Clear();
                s_exists.Clear();
                s_initialLoading = false;
                backend.onSaveDataLoaded = OnBackendLoaded;
                backend.onLoadError = OnBackendLoadError;
                backend.onSaveDataSaved = OnBackendSaved;
                backend.onSaveError = OnBackendSaveError;
                backend.onSaveDataDeleted = OnBackendDeleted;
                backend.onSaveDataExists = OnBackendExists;
                backend.onSaveDataSearchFinished = OnBackendSearchFinished;
            }
            return backend;
        }
    }

    private static void Tick()
    {
        if (s_lastTickFrame == Time.frameCount)
        {
            return;
        }
        s_lastTickFrame = Time.frameCount;

        Serialization backend = Backend;

        // A map has started: its Start methods have run, its Game is new.
        Game game = Game.Instance;
        if (game != null && !ReferenceEquals(game, s_mapGame))
        {
            s_mapGame = game;
            OnMapStarted();
        }

        RestoreLatePlayers();

        if (s_deferred.Count > 0)
        {
            List<Action> actions = new List<Action>(s_deferred);
            s_deferred.Clear();
            foreach (Action action in actions)
            {
                action();
            }
        }

        StartNextRequest();
    }

    #endregion

    #region Status

    /// <summary>True once a save (or a new profile) has been loaded.</summary>
    public static bool IsSaveDataLoaded()
    {
        return s_loaded;
    }

    public static bool IsLoadingInitialSave()
    {
        return s_initialLoading;
    }

    public static bool IsLoadingOrFailedInitialSave()
    {
        return s_initialLoading || s_initialFailed;
    }

    public static bool IsStorageObtained()
    {
        return Backend.IsStorageObtained();
    }

    /// <summary>False from a SaveGame call until its file is written (or failed).</summary>
    public static bool IsSavingDone()
    {
        if (s_current != null && s_current.isSave)
        {
            return false;
        }
        foreach (Request request in s_queue)
        {
            if (request.isSave) return false;
        }
        return true;
    }

    /// <summary>False from a load call until its data is in memory (or failed).</summary>
    public static bool IsLoadingDone()
    {
        if (s_initialLoading || (s_current != null && !s_current.isSave))
        {
            return false;
        }
        foreach (Request request in s_queue)
        {
            if (!request.isSave) return false;
        }
        return true;
    }

    /// <summary>A coroutine step that ends when no save, load or delete is in progress.</summary>
    public static IEnumerator WaitForAsyncOps()
    {
        while (!IsSavingDone() || !IsLoadingDone() || isDeleting)
        {
            yield return null;
        }
    }

    #endregion

    #region Saving

    /// <summary>
    /// Saves into a slot (0 autosave, 1 quick save, from SlotReserveCount on the player's slots):
    /// gathers the live state as the mode says, writes the slot's new file and removes the slot's
    /// older file (and `overwrite`, when given). The callbacks and onSaveDataSaved /
    /// onSavingError come when the file is written, in a later frame. showIcon shows the saving
    /// icon.
    /// </summary>
    public static void SaveGame(int slot = 0, SerializeMode mode = SerializeMode.SerializeEverything, bool showIcon = true,
        OnSaveDataSaved onSaved = null, OnSavingError onError = null, SaveFileInfo overwrite = null, string customName = null)
    {
        EnsureInitialized();
        Request request = new Request();
        request.isSave = true;
        request.slot = slot;
        request.mode = mode;
        request.showIcon = showIcon;
        request.onSaved = onSaved;
        request.onSaveError = onError;
        request.overwrite = overwrite;
        request.customName = customName;
        s_queue.Add(request);
        StartNextRequest();
    }

    /// <summary>
    /// Keeps the heroes (and the party) in memory, as they are when the party leaves a map or is
    /// changed; the map's objects are kept too, so that the map is found as it was left.
    /// </summary>
    public static void StorePlayerStats()
    {
        EnsureInitialized();
        if (Game.Instance == null)
        {
            return;
        }
        StorePlayers();
        StoreParty();
        CaptureScene(SceneManager.GetActiveScene().name);
    }

    private static void StartSave(Request request)
    {
        Current.SaveData data = Data;
        if (request.mode == SerializeMode.SerializeEverything)
        {
            CollectEverything(data);
        }
        else if (request.mode == SerializeMode.SerializePlayersOnly && Game.Instance != null)
        {
            StorePlayers();
            StoreParty();
        }

        int display = string.IsNullOrEmpty(data.lastSceneName) ? 0 : Scenes.GetSceneDisplayName(data.lastSceneName);
        request.saveName = SaveFileInfo.MakeName(currentProfileIndex, request.slot, NextTicks(), display, currentUserData);

        SaveDetails details = new SaveDetails();
        details.title = display;
        details.subTitle = request.slot;
        details.customName = request.customName ?? string.Empty;

        // The file is written from a private copy (made with the same serializer), so that the
        // game may go on changing its state while the store runs on its worker thread.
        Serialization backend = Backend;
        Current.SaveData copy;
        try
        {
            copy = backend.Deserialize<Current.SaveData>(backend.Serialize(data));
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            copy = null;
        }
        s_current = request;
        if (copy == null)
        {
            OnBackendSaveError(request.saveName, Serialization.SaveError.SaveDataCorrupted);
            return;
        }

        if (request.showIcon && Resources.Load("gui/SerializationGUI") != null)
        {
            GuiSerialization.Instance.OnSavingStarted();
        }
        backend.Store(request.saveName, copy, details);
    }

    /// <summary>Everything of a played map, GameStats and quests into the game save.</summary>
    private static void CollectEverything(Current.SaveData data)
    {
        if (Game.Instance != null)
        {
            string sceneName = SceneManager.GetActiveScene().name;
            CaptureScene(sceneName);
            StorePlayers();
            StoreParty();
            data.lastSceneName = sceneName;
            data.profile.hasProgress = true;
        }

        SaveList stats = new SaveList();
        try
        {
            if (GameStats.Serialize(ref stats))
            {
                data.gameStats = stats;
            }
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }

        if (QuestManager.Instance != null)
        {
            SaveList quests = new SaveList();
            try
            {
                if (QuestManager.Instance.Serialize(ref quests))
                {
                    data.quests = quests;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private static void StorePlayers()
    {
        Current.SaveData.PlayerBlock block = Data.playerBlock;
        foreach (PlayerController player in s_players.ToArray())
        {
            if (player == null || string.IsNullOrEmpty(player.uniqueName))
            {
                continue;
            }
            SaveList list = new SaveList();
            try
            {
                if (player.Serialize(ref list))
                {
                    Current.SaveData.PlayerBlock.Player entry = block.FindOrAdd(player.uniqueName);
                    entry.data = list;
                    entry.isDead = player.isDead;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>PlayerManager's party lists. The banned list is read lazily from the save, so an empty table keeps it.</summary>
    private static void StoreParty()
    {
        Current.SaveData.PlayerBlock block = Data.playerBlock;
        block.usablePlayers = PlayerManager.GetUsablePlayers();
        block.learnedPlayers = TrueKeys(PlayerManager.learnedPlayers);
        if (PlayerManager.bannedPlayers.Count > 0)
        {
            block.bannedPlayers = TrueKeys(PlayerManager.bannedPlayers);
        }
    }

    private static string[] TrueKeys(Dictionary<string, bool> table)
    {
        List<string> keys = new List<string>();
        foreach (KeyValuePair<string, bool> pair in table)
        {
            if (pair.Value)
            {
                keys.Add(pair.Key);
            }
        }
        return keys.ToArray();
    }

    /// <summary>The state of the map's saved objects (guid-bearing, not heroes, not ignored) and its fog under the scene's name.</summary>
    private static void CaptureScene(string sceneName)
    {
        Dictionary<string, SaveList> objects = new Dictionary<string, SaveList>();
        foreach (UniqueMonoBehaviour unique in LiveRegistry())
        {
            SaveList list = new SaveList();
            try
            {
                if (unique.Serialize(ref list))
                {
                    objects[unique.guid] = list;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
        Data.sceneBlock.scenes[sceneName ?? string.Empty] = objects;
        // The minimap's fog of war, as the raw bytes of its texture.
        if (MiniMapConroller.Instance != null)
        {
            Data.sceneBlock.fogOfWar[sceneName ?? string.Empty] = Convert.ToBase64String(MiniMap.textureFogOfWar.GetRawTextureData());
        }
    }

    private static List<UniqueMonoBehaviour> LiveRegistry()
    {
        List<UniqueMonoBehaviour> live = new List<UniqueMonoBehaviour>();
        foreach (UniqueMonoBehaviour unique in s_registry)
        {
            if (unique != null && !s_excluded.Contains(unique) && !string.IsNullOrEmpty(unique.guid))
            {
                live.Add(unique);
            }
        }
        return live;
    }

    private static long NextTicks()
    {
        long ticks = DateTime.UtcNow.Ticks;
        if (ticks <= s_lastTicks)
        {
            ticks = s_lastTicks + 1;
        }
        s_lastTicks = ticks;
        return ticks;
    }

    private static void OnBackendSaved(string saveName)
    {
        Request request = s_current;
        if (request == null || !request.isSave || request.saveName != saveName)
        {
            return;
        }
        s_current = null;

        // The slot keeps only its new file.
        SaveFileInfo info = SaveFileInfo.GetFromSaveName(saveName);
        List<string> old = new List<string>();
        foreach (SaveFileInfo known in s_saveFiles.m_files)
        {
            if (known.profileIndex == info.profileIndex && known.slotIndex == info.slotIndex && known.name != saveName)
            {
                old.Add(known.name);
            }
        }
        if (request.overwrite != null && request.overwrite.name != saveName && !old.Contains(request.overwrite.name))
        {
            old.Add(request.overwrite.name);
        }
        s_saveFiles.Add(info);
        foreach (string name in old)
        {
            Delete(name, null);
        }

        if (request.onSaved != null) request.onSaved(State.Saving);
        if (onSaveDataSaved != null) onSaveDataSaved(State.Saving);
        StartNextRequest();
    }

    private static void OnBackendSaveError(string saveName, Serialization.SaveError error)
    {
        Request request = s_current;
        if (request == null || !request.isSave || request.saveName != saveName)
        {
            return;
        }
        s_current = null;
        if (request.onSaveError != null) request.onSaveError(error, State.Saving);
        if (onSavingError != null) onSavingError(error, State.Saving);
        StartNextRequest();
    }

    #endregion

    #region Loading

    /// <summary>
    /// Reads a save into memory. With enterGame the game then goes to the save's map through the
    /// loading scene; the map restores its heroes and objects when it starts. The callbacks and
    /// onSaveDataLoadedFromDisk / onLoadingError come in a later frame, except the error of a
    /// missing file, which comes at once (SaveDoesNotExist).
    /// </summary>
    public static void LoadGameFromDisk(string saveName, SerializeMode mode, bool enterGame,
        OnSaveDataLoadedFromDisk onLoaded = null, OnLoadingError onError = null)
    {
        EnsureInitialized();
        Request request = new Request();
        request.saveName = saveName;
        request.mode = mode;
        request.enterGame = enterGame;
        request.onLoaded = onLoaded;
        request.onLoadError = onError;
        s_queue.Add(request);
        StartNextRequest();
    }

    /// <summary>
    /// Reads the profile's newest save of that slot (-1: of any slot) from the load folder, as at
    /// the start; with none, a new profile is made and counts as loaded.
    /// </summary>
    public static void LoadInitialSave(int slotIndex)
    {
        EnsureInitialized();
        s_initialLoading = true;
        s_initialFailed = false;
        Search(string.Empty, delegate (List<Serialization.FileMetaData> saveNames)
        {
            if (s_invalidNames.Count > 0)
            {
                List<string> invalid = new List<string>(s_invalidNames);
                s_deferred.Add(delegate
                {
                    if (onInvalidSaveFilesFound != null) onInvalidSaveFilesFound(invalid);
                });
            }

            string pick = null;
            foreach (Serialization.FileMetaData meta in SortSaveNamesByTime(FilterSaveNamesForProfile(saveNames, currentProfileIndex)))
            {
                SaveFileInfo info = SaveFileInfo.GetFromSaveName(meta.saveName);
                if (slotIndex < 0 || info.slotIndex == slotIndex)
                {
                    pick = meta.saveName;
                    break;
                }
            }

            if (pick == null)
            {
                s_initialLoading = false;
                s_data = new Current.SaveData();
                s_loaded = true;
                s_lastLoaded = null;
                ForgetPendingRestores();
                s_deferred.Add(delegate
                {
                    if (onSaveDataLoadedFromDisk != null) onSaveDataLoadedFromDisk(string.Empty, State.Loading);
                });
                return;
            }

            Request request = new Request();
            request.saveName = pick;
            request.mode = SerializeMode.SerializeEverything;
            request.initial = true;
            s_queue.Add(request);
            StartNextRequest();
        });
    }

    private static void StartLoad(Request request)
    {
        s_current = request;
        // A missing file answers at once through OnBackendLoadError.
        Backend.Load<Current.SaveData>(request.saveName);
    }

    private static void OnBackendLoaded(string saveName, object storage)
    {
        Request request = s_current;
        if (request == null || request.isSave || request.saveName != saveName)
        {
            return;
        }
        Current.SaveData loaded = storage as Current.SaveData;
        if (loaded == null)
        {
            OnBackendLoadError(saveName, Serialization.LoadError.FailedToDeserializeData);
            return;
        }
        s_current = null;
        loaded.Complete();

        if (request.mode == SerializeMode.SerializePlayersOnly && !request.initial)
        {
            Current.SaveData data = Data;
            data.playerBlock = loaded.playerBlock;
            data.gameStats = loaded.gameStats;
        }
        else
        {
            // The options belong to the profile: a later load keeps the ones in use.
            if (!request.initial && s_loaded && s_data != null)
            {
                loaded.profile.settings = s_data.profile.settings;
            }
            s_data = loaded;
            s_pendingQuests = true;
            s_sceneFromSave = true;
        }
        s_loaded = true;
        s_lastLoaded = SaveFileInfo.GetFromSaveName(saveName);
        if (request.initial)
        {
            s_initialLoading = false;
        }

        RestoreParty(s_data.playerBlock);
        // The quest states go in at once when a QuestManager is there (it outlives the maps), so
        // that the next map's scripts start from them; otherwise once one is.
        DeserializeQuestManager();
        // GameStats go back at once, so that the next map's objects see them as they wake (an
        // enemy's level in a game plus); entering the game, they go back again in the map that is
        // about to load, where their stash items are made.
        s_pendingStats = request.enterGame;
        isDeserializing = true;
        try
        {
            RestoreGameStats();
        }
        finally
        {
            isDeserializing = false;
        }

        if (request.onLoaded != null) request.onLoaded(saveName, State.Loading);
        if (onSaveDataLoadedFromDisk != null) onSaveDataLoadedFromDisk(saveName, State.Loading);

        if (request.enterGame)
        {
            GoIntoGame();
        }
        StartNextRequest();
    }

    private static void OnBackendLoadError(string saveName, Serialization.LoadError error)
    {
        Request request = s_current;
        if (request == null || request.isSave || request.saveName != saveName)
        {
            return;
        }
        s_current = null;
        if (request.initial)
        {
            s_initialLoading = false;
            s_initialFailed = true;
        }
        if (request.onLoadError != null) request.onLoadError(saveName, error, State.Loading);
        if (onLoadingError != null) onLoadingError(saveName, error, State.Loading);
        StartNextRequest();
    }

    /// <summary>Into the loaded save's map, through the loading scene, as the menus do.</summary>
    private static void GoIntoGame()
    {
        string sceneName = Data.GetLastSceneName();
        if (string.IsNullOrEmpty(sceneName))
        {
            Debug.LogWarning("VikingSerialization: the loaded save names no map to go to.");
            return;
        }
        GuiLoading.sceneName = sceneName;
        Game.fromMenu = true;
        SceneManager.LoadScene("loading", LoadSceneMode.Single);
    }

    /// <summary>Puts the loaded save's quest states into the QuestManager, once it exists.</summary>
    public static void DeserializeQuestManager()
    {
        if (!s_pendingQuests || QuestManager.Instance == null)
        {
            return;
        }
        s_pendingQuests = false;
        SaveList quests = Data.quests;
        if (quests == null)
        {
            return;
        }
        bool wasDeserializing = isDeserializing;
        isDeserializing = true;
        try
        {
            quests.internalCounter = 0;
            QuestManager.Instance.Deserialize(ref quests);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            isDeserializing = wasDeserializing;
        }
    }

    private static void RestoreGameStats()
    {
        SaveList stats = Data.gameStats;
        if (stats == null)
        {
            return;
        }
        try
        {
            // A load replaces the book list rather than adding to it.
            GameStats.books.Clear();
            stats.internalCounter = 0;
            GameStats.Deserialize(ref stats);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    private static void RestoreParty(Current.SaveData.PlayerBlock block)
    {
        PlayerManager.OnUsablePlayerChanged listeners = PlayerManager.onUsablePlayerChanged;
        PlayerManager.onUsablePlayerChanged = null;
        try
        {
            PlayerManager.UsablePlayers usable = new PlayerManager.UsablePlayers();
            for (int i = 0; i < block.usablePlayers.Length; i++)
            {
                usable.Set(i, block.usablePlayers[i] ?? string.Empty);
            }
            PlayerManager.SetUsablePlayers(usable);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            PlayerManager.onUsablePlayerChanged = listeners;
        }

        PlayerManager.learnedPlayers.Clear();
        foreach (string name in block.learnedPlayers)
        {
            PlayerManager.SetPlayerLearned(name, true);
        }
        // PlayerManager refills this from gameSave.playerBlock.bannedPlayers when next asked.
        PlayerManager.bannedPlayers.Clear();
    }

    /// <summary>The saved state of a hero, by unique name; null when the save has none.</summary>
    public static Current.SaveData.PlayerBlock.Player GetPlayerData(string uniqueName)
    {
        return Data.playerBlock.Find(uniqueName);
    }

    /// <summary>
    /// Writes the loaded save again in this build's format, into the slot it came from.
    /// </summary>
    public static void UpgradeSave()
    {
        if (s_lastLoaded == null)
        {
            Debug.Log("VikingSerialization: no save is loaded, nothing to upgrade.");
            return;
        }
        SaveGame(s_lastLoaded.slotIndex, SerializeMode.SkipSerialization, true, null, null, s_lastLoaded, null);
    }

    #endregion

    #region Queue

    private static void StartNextRequest()
    {
        while (s_current == null && s_queue.Count > 0)
        {
            // Saving waits for the start's search to pick the save to load.
            if (s_queue[0].isSave && s_initialLoading && !HasQueuedInitialLoad())
            {
                return;
            }
            Request request = s_queue[0];
            s_queue.RemoveAt(0);
            if (request.isSave)
            {
                StartSave(request);
            }
            else
            {
                StartLoad(request);
            }
        }
    }

    private static bool HasQueuedInitialLoad()
    {
        foreach (Request request in s_queue)
        {
            if (request.initial) return true;
        }
        return false;
    }

    #endregion

    #region Search, delete, exists

    /// <summary>
    /// Lists the saves whose names contain the pattern (empty: all) with their .meta details,
    /// newest first, and refreshes saveFiles.
    /// </summary>
    public static void Search(string searchPattern, Action<List<Serialization.FileMetaData>> onFinished)
    {
        EnsureInitialized();
        Pending<Action<List<Serialization.FileMetaData>>> pending = new Pending<Action<List<Serialization.FileMetaData>>>();
        pending.name = searchPattern ?? string.Empty;
        pending.callback = onFinished;
        s_searches.Add(pending);
        Backend.Search(pending.name);
    }

    private static void OnBackendSearchFinished(List<Serialization.FileMetaData> saveNames)
    {
        if (s_searches.Count == 0)
        {
            return;
        }
        Pending<Action<List<Serialization.FileMetaData>>> pending = s_searches[0];
        s_searches.RemoveAt(0);

        if (pending.name.Length == 0)
        {
            s_saveFiles.m_files.Clear();
            s_invalidNames.Clear();
        }
        foreach (Serialization.FileMetaData meta in saveNames)
        {
            SaveFileInfo info = SaveFileInfo.GetFromSaveName(meta.saveName);
            if (IsUsable(info))
            {
                s_saveFiles.Add(info);
            }
            else if (pending.name.Length == 0)
            {
                s_invalidNames.Add(meta.saveName);
            }
        }

        if (pending.callback != null)
        {
            pending.callback(saveNames);
        }
    }

    private static bool IsUsable(SaveFileInfo info)
    {
        return info != null && info.fileVersion >= 0 && info.fileVersion <= SaveFileInfo.APP_VERSION;
    }

    /// <summary>The found saves that belong to the profile (unreadable names and other formats left out).</summary>
    public static List<Serialization.FileMetaData> FilterSaveNamesForProfile(List<Serialization.FileMetaData> saveNames, int profileIndex)
    {
        List<Serialization.FileMetaData> result = new List<Serialization.FileMetaData>();
        if (saveNames == null)
        {
            return result;
        }
        foreach (Serialization.FileMetaData meta in saveNames)
        {
            SaveFileInfo info = meta == null ? null : SaveFileInfo.GetFromSaveName(meta.saveName);
            if (IsUsable(info) && info.profileIndex == profileIndex)
            {
                result.Add(meta);
            }
        }
        return result;
    }

    /// <summary>Newest first, by the time written in the save's name.</summary>
    public static List<Serialization.FileMetaData> SortSaveNamesByTime(List<Serialization.FileMetaData> saveNames)
    {
        List<Serialization.FileMetaData> result = new List<Serialization.FileMetaData>(saveNames);
        result.Sort(delegate (Serialization.FileMetaData a, Serialization.FileMetaData b)
        {
            SaveFileInfo infoA = SaveFileInfo.GetFromSaveName(a.saveName);
            SaveFileInfo infoB = SaveFileInfo.GetFromSaveName(b.saveName);
            long timeA = infoA != null ? infoA.timeCreated : long.MinValue;
            long timeB = infoB != null ? infoB.timeCreated : long.MinValue;
            return timeB.CompareTo(timeA);
        });
        return result;
    }

    /// <summary>Deletes a save and its .meta; the callback gets Success, or Failed when there was no such save.</summary>
    public static void Delete(string saveName, Action<Serialization.DeleteResult> onDeleted)
    {
        EnsureInitialized();
        Pending<Action<Serialization.DeleteResult>> pending = new Pending<Action<Serialization.DeleteResult>>();
        pending.name = saveName;
        pending.callback = onDeleted;
        s_deletes.Add(pending);
        Backend.Delete(saveName);
    }

    private static void OnBackendDeleted(string saveName, Serialization.DeleteResult result)
    {
        if (result == Serialization.DeleteResult.Success)
        {
            s_saveFiles.Remove(saveName);
        }
        Pending<Action<Serialization.DeleteResult>> pending = s_deletes.Find(p => p.name == saveName);
        if (pending == null)
        {
            return;
        }
        s_deletes.Remove(pending);
        if (pending.callback != null)
        {
            pending.callback(result);
        }
    }

    /// <summary>Answers whether a save of that name exists.</summary>
    public static void Exists(string saveName, Action<string, bool> onAnswer)
    {
        EnsureInitialized();
        Pending<Action<string, bool>> pending = new Pending<Action<string, bool>>();
        pending.name = saveName;
        pending.callback = onAnswer;
        s_exists.Add(pending);
        Backend.Exists(saveName);
    }

    private static void OnBackendExists(string saveName, bool exists)
    {
        Pending<Action<string, bool>> pending = s_exists.Find(p => p.name == saveName);
        if (pending == null)
        {
            return;
        }
        s_exists.Remove(pending);
        if (pending.callback != null)
        {
            pending.callback(saveName, exists);
        }
    }

    #endregion

    #region Live objects

    /// <summary>A hero takes part in saves; when the map is already running it is restored next frame.</summary>
    public static void RegisterPlayer(PlayerController player)
    {
        EnsureInitialized();
        if (player == null || s_players.Contains(player))
        {
            return;
        }
        s_players.Add(player);
        if (s_mapGame != null && ReferenceEquals(Game.Instance, s_mapGame))
        {
            s_latePlayers.Add(player);
            s_latePlayerFrames.Add(Time.frameCount);
        }
    }

    public static void UnregisterPlayer(PlayerController player)
    {
        s_players.Remove(player);
        int index = s_latePlayers.IndexOf(player);
        if (index >= 0)
        {
            s_latePlayers.RemoveAt(index);
            s_latePlayerFrames.RemoveAt(index);
        }
    }

    /// <summary>An object (by its guid) takes part in the map's saved state.</summary>
    public static void RegisterSerializable(UniqueMonoBehaviour serializable)
    {
        EnsureInitialized();
        if (serializable == null)
        {
            return;
        }
        s_excluded.Remove(serializable);
        s_registry.Add(serializable);
    }

    /// <summary>The object no longer takes part in the map's saved state.</summary>
    public static void UnregisterSerializable(UniqueMonoBehaviour serializable)
    {
        if (serializable == null)
        {
            return;
        }
        s_registry.Remove(serializable);
        s_excluded.Add(serializable);
    }

    /// <summary>The object (a summon, a spawned minion...) is never saved.</summary>
    public static void IgnoreSerializable(UniqueMonoBehaviour serializable)
    {
        UnregisterSerializable(serializable);
    }

    /// <summary>
    /// A map has started: its guid-bearing objects join the saved state, and what is kept for the
    /// map (heroes, objects, fog; after a load also GameStats and quests) is put back.
    /// </summary>
    private static void OnMapStarted()
    {
        s_registry.RemoveWhere(unique => unique == null);
        s_excluded.RemoveWhere(unique => unique == null);
        s_players.RemoveAll(player => player == null);
        foreach (UniqueMonoBehaviour unique in UnityEngine.Object.FindObjectsOfType<UniqueMonoBehaviour>())
        {
            if (!string.IsNullOrEmpty(unique.guid) && !(unique is PlayerController) && !s_excluded.Contains(unique))
            {
                s_registry.Add(unique);
            }
        }
        s_latePlayers.Clear();
        s_latePlayerFrames.Clear();

        serializeMode = s_sceneFromSave ? Mode.Savegame : Mode.Transition;
        isDeserializing = true;
        try
        {
            if (s_pendingStats)
            {
                s_pendingStats = false;
                RestoreGameStats();
            }
            DeserializeQuestManager();
            foreach (PlayerController player in s_players.ToArray())
            {
                RestorePlayer(player);
            }
            Dictionary<string, SaveList> objects = Data.sceneBlock.Get(SceneManager.GetActiveScene().name);
            if (objects != null)
            {
                foreach (UniqueMonoBehaviour unique in LiveRegistry())
                {
                    SaveList list;
                    if (objects.TryGetValue(unique.guid, out list) && list != null)
                    {
                        try
                        {
                            list.internalCounter = 0;
                            unique.Deserialize(ref list);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                }
            }
            string fog;
            if (MiniMapConroller.Instance != null && Data.sceneBlock.fogOfWar.TryGetValue(SceneManager.GetActiveScene().name, out fog))
            {
                MiniMapConroller.Instance.SetFogOfWar(fog);
            }
        }
        finally
        {
            isDeserializing = false;
            serializeMode = Mode.Savegame;
        }
        s_sceneFromSave = false;
    }

    /// <summary>Heroes made while the map runs (a party change) get their kept state once their Start has run.</summary>
    private static void RestoreLatePlayers()
    {
        if (s_latePlayers.Count == 0)
        {
            return;
        }
        for (int i = s_latePlayers.Count - 1; i >= 0; i--)
        {
            if (s_latePlayerFrames[i] >= Time.frameCount)
            {
                continue;
            }
            PlayerController player = s_latePlayers[i];
            s_latePlayers.RemoveAt(i);
            s_latePlayerFrames.RemoveAt(i);
            if (player == null)
            {
                continue;
            }
            serializeMode = Mode.Transition;
            isDeserializing = true;
            try
            {
                RestorePlayer(player);
            }
            finally
            {
                isDeserializing = false;
                serializeMode = Mode.Savegame;
            }
        }
    }

    private static void RestorePlayer(PlayerController player)
    {
        if (player == null)
        {
            return;
        }
        Current.SaveData.PlayerBlock.Player entry = Data.playerBlock.Find(player.uniqueName);
        if (entry == null || entry.data == null)
        {
            return;
        }
        SaveList list = entry.data;
        // Restoring toggles the hero's object off and on; the hero ignores those activation events
        // (they would switch his navmesh agent off and drop his registrations).
        player.ignoreActivationEvents = true;
        try
        {
            list.internalCounter = 0;
            player.Deserialize(ref list);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        finally
        {
            player.ignoreActivationEvents = false;
        }
    }

    #endregion

    #region Static gameplay fields

    private sealed class StaticField
    {
        public FieldInfo field;
        public string typeName;
        public bool captured;
        public object start;
    }

    private static List<StaticField> s_staticFields;

    /// <summary>
    /// Puts the static fields that the level scripts' saves carry (int, uint, float, double, bool
    /// and string statics of ObjectScript, ActorScript and Trigger subclasses) back to the values
    /// they had when first met here, for the scripts whose type name starts with the prefix (all
    /// when none), so one visit's or one game's values do not leak into the next. A field met for
    /// the first time keeps its value and is remembered.
    /// </summary>
    public static void ZeroStaticGameplayFields(string prefix = null)
    {
        EnsureInitialized();
        FindStaticFields();
        foreach (StaticField staticField in s_staticFields)
        {
            if (prefix != null && !staticField.typeName.StartsWith(prefix, StringComparison.Ordinal))
            {
                continue;
            }
            try
            {
                if (!staticField.captured)
                {
                    staticField.start = staticField.field.GetValue(null);
                    staticField.captured = true;
                }
                else
                {
                    staticField.field.SetValue(null, staticField.start);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    private static void FindStaticFields()
    {
        if (s_staticFields != null)
        {
            return;
        }
        s_staticFields = new List<StaticField>();
        Type[] types;
        try
        {
            types = typeof(VikingSerialization).Assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException e)
        {
            types = e.Types;
        }
        foreach (Type type in types)
        {
            if (type == null || type.ContainsGenericParameters || !IsLevelScript(type))
            {
                continue;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                Type fieldType = field.FieldType;
                if (field.IsLiteral || field.IsInitOnly || !(fieldType == typeof(int) || fieldType == typeof(uint)
                    || fieldType == typeof(float) || fieldType == typeof(double) || fieldType == typeof(bool) || fieldType == typeof(string)))
                {
                    continue;
                }
                StaticField staticField = new StaticField();
                staticField.field = field;
                staticField.typeName = type.Name;
                s_staticFields.Add(staticField);
            }
        }
    }

    private static bool IsLevelScript(Type type)
    {
        if (type == typeof(ObjectScript) || type == typeof(ActorScript) || type == typeof(Trigger))
        {
            return false;
        }
        return typeof(ObjectScript).IsAssignableFrom(type) || typeof(ActorScript).IsAssignableFrom(type) || typeof(Trigger).IsAssignableFrom(type);
    }

    #endregion
}
