/*
 * Saves and loads game data through one lazily created component that turns object graphs into
 * compact JSON with FullSerializer, compresses them with Deflate, and hands the bytes to an
 * ISerialization backend created in Awake. Store and SerializeAndCompressCustomData run the heavy
 * work on a worker thread, and OnSaveDataObtained does the same for loading through _ParseThread.
 * Workers never call user callbacks directly: they push closures through QueueEvent, and Update
 * drains that queue on the main thread each frame. Only one worker runs at a time, because every
 * starter first joins the previous thread. SerializationStorage adds a string-keyed bag that
 * copies simple field values in and out of an object by reflection.
 */
using FullSerializer;
using Ionic.Zlib;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

using System.Text;
using UnityEngine.SceneManagement;

using System;
using System.Reflection;
using System.Threading;

using System.Linq;

/// <summary>
/// Name-keyed bag of boxed values. set overwrites an existing key. get returns default(T), or the
/// fallback, when the key is missing or the stored value cannot be cast to T.
/// </summary>
[System.Serializable]
public class SerializationStorage
{
    /// <summary>
    /// Covers public and non-public, instance and static fields, so serializeFields also picks up
    /// static fields declared on the object's runtime type.
    /// </summary>
    private const BindingFlags _bindingFlags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
    public Dictionary<string, object> m_storage = new Dictionary<string, object>();

    public void set<T>(string name, T value)
    {
        if (m_storage.ContainsKey(name))
        {
            m_storage[name] = value;
        }
        else
        {
            m_storage.Add(name, value);
        }
    }

    public T get<T>(string name)
    {

        if (m_storage.ContainsKey(name))
        {
            try
            {
                // Unboxing needs the exact stored type. For example, a boxed int read with
                // get<float> throws, the catch swallows it, and 0f is returned.
                return (T)m_storage[name];
            }
            catch (Exception) { /* nothing, it's ok */ }
        }
        return default(T);
    }

    public T get<T>(string name, T fallbackValue)
    {
        if (m_storage.ContainsKey(name))
        {
            try
            {
                return (T)m_storage[name];
            }
            catch (Exception) { /* nothing, it's ok */ }
        }
        return fallbackValue;
    }

    public bool contains(string name)
    {
        return m_storage.ContainsKey(name);
    }

    public Dictionary<string, object>.KeyCollection keys
    {
        get
        {
            return m_storage.Keys;
        }
    }

    /// <summary>
    /// Stores only fields whose current value is int, string, float, bool, uint or double, keyed by
    /// field name. A null string fails every is test, so it is not stored. Const, NonSerialized and
    /// readonly fields are skipped.
    /// </summary>
    public void serializeFields(object obj)
    {
        FieldInfo[] saveFields = obj.GetType().GetFields(_bindingFlags);

        foreach (FieldInfo field in saveFields)
        {
            // The declaring type is compared exactly, so only fields declared on these two classes
            // themselves are skipped. Fields declared by their subclasses are still saved.
            if (field.DeclaringType == typeof(ObjectScript) || field.DeclaringType == typeof(ActorScript))
                continue;

            if (field.IsLiteral || field.IsNotSerialized || field.IsInitOnly)
                continue;

            object val = field.GetValue(obj);

            if (val is int || val is string || val is float || val is bool || val is uint || val is double)
            {
                set<object>(field.Name, val);
            }
        }
    }

    /// <summary>
    /// Writes each stored key back to the field of the same name on obj. Keys with no such field,
    /// or naming a const, NonSerialized or readonly field, are ignored. SetValue throws
    /// ArgumentException when the stored value's type cannot be assigned to the field.
    /// </summary>
    public void deserializeFields(object obj)
    {
        foreach (string key in this.keys)
        {
            FieldInfo field = obj.GetType().GetField(key, _bindingFlags);
            if (field == null || field.IsLiteral || field.IsNotSerialized || field.IsInitOnly)
                continue;

            object val = this.get<object>(key);
            field.SetValue(obj, val);
        }
    }
};

/// <summary>
/// A MonoBehaviour so that Update and LateUpdate run on the main thread. That is where queued
/// worker results and scheduled screenshots are handled.
/// </summary>
public class Serialization : MonoBehaviour {
    // Marks saves written as DeflateStream-compressed data;
    // data without it is read as plain UTF-8 text.
    public static readonly byte[] CompressionHeader = { 0x47, 0x46, 0x53, 0x31 };

    /// <summary>
    /// Callbacks
    /// </summary>
    public delegate void OnSaveDataRestored();
    public OnSaveDataRestored onSaveDataRestored = null;

    public delegate void OnSaveDataLoaded(string saveName, object storage);
    /// <summary>
    /// Invoked on the main thread with the object deserialized as the type given to the most recent
    /// Load call.
    /// </summary>
    public OnSaveDataLoaded onSaveDataLoaded = null;

    public delegate void OnLoadError(string saveName, LoadError err = LoadError.Unknown);
    /// <summary>
    /// Raised from the queued action of _ParseThread with SaveDataCorrupted or
    /// FailedToDeserializeData. OnLoadDataError also raises it directly with whatever error it is
    /// passed.
    /// </summary>
    public OnLoadError onLoadError = null;

    public delegate void OnSaveError(string saveName, SaveError err = SaveError.Unknown);
    public OnSaveError onSaveError = null;

    public delegate void OnSaveDataDeleted(string saveName, DeleteResult res);
    public OnSaveDataDeleted onSaveDataDeleted = null;

    public delegate void OnSaveDataSaved(string saveName);
    public OnSaveDataSaved onSaveDataSaved = null;

    public delegate void OnSaveDataExists(string saveName, bool exists);
    public OnSaveDataExists onSaveDataExists = null;

    public delegate void OnSearchFinished(List<FileMetaData> saveNames);
    public OnSearchFinished onSaveDataSearchFinished = null;

    public delegate void OnDataListObtained();

    public class FileMetaData
    {
        public string saveName;
        public SaveDetails details;            
    }

    public enum LoadError
    {
        SaveDoesNotExist,
        FailedToDeserializeData,
        Unknown,
        SaveDataCorrupted,
        NoDataStorage
    };

    public enum SaveError
    {
        Unknown,
        SaveDataCorrupted,
        NoFreeSpace
    };

    public enum DeleteResult
    {
        Success,
        Failed
    }

    /// <summary>
    /// Shared by the main thread and worker threads; Serialize, Deserialize, SerializeAndCompress,
    /// DecompressAndDeserialize, _StoreThread and _ParseThread take lockObj around it.
    /// </summary>
    static readonly fsSerializer _serializer = new fsSerializer();
    /// <summary>
    /// Set only by the Instance getter. Awake does not assign it, so a component added some other
    /// way is not registered here.
    /// </summary>
    private static Serialization m_instance = null;
    /// <summary>
    /// Static and replaced on every Awake, so the backend created by the most recently awakened
    /// component serves all instances.
    /// </summary>
    static private ISerialization m_serialization = null;
    /// <summary>
    /// The single worker shared by store, compress and parse jobs. Each starter joins it first,
    /// blocking the caller until the earlier job ends.
    /// </summary>
    private Thread m_thread = null;
    /// <summary>
    /// Written by Load&lt;T&gt; and read later by _ParseThread on the worker. It must hold the
    /// wanted type when the backend delivers the data.
    /// </summary>
    private System.Type m_storageType = null;
    /// <summary>
    /// Workers append to m_queuedEvents under this lock. The main thread moves them into
    /// m_executingEvents and runs them outside the lock, so an action can queue more work without
    /// blocking itself.
    /// </summary>
    private object m_queueLock = new object();
    private List<System.Action> m_queuedEvents = new List<System.Action>();
    private List<System.Action> m_executingEvents = new List<System.Action>();

    void Awake()
    {
        // Must run before the first Update, which calls m_serialization.Update.
        m_serialization = new StandaloneSerialization();
        m_serialization.Initialize();
        
    }

    public void Update()
    {
        InternalUpdate();
    }

    // Lazily created singleton that handles
    // serialization of data regardless of the Serializer implementation.
    public static Serialization Instance  {
        get {
            if (m_instance == null)
            {
                // AddComponent runs Awake on the new active object, so the backend exists before
                // Instance returns. DontDestroyOnLoad keeps the object across scene loads.
                GameObject go = new GameObject("serialization");                
                m_instance = go.AddComponent<Serialization>();
                DontDestroyOnLoad(go);
            }
            return m_instance;
        }
    }
    /// <summary>
    /// Runs queued worker results first, then ticks the backend each frame.
    /// </summary>
    public void InternalUpdate()
    {
        UpdateActions();
        m_serialization.Update();
    }

    // Implementation
    // For instance, StandaloneSerialization
    public ISerialization  Implementation
    {
        get
        {
            return m_serialization;
        }
    }

    public void Delete(string saveName) { m_serialization.Delete(saveName); }
    /// <summary>
    /// Neither call returns a result; answers come back through the backend and the callbacks.
    /// </summary>
    public void Exists(string saveName) { m_serialization.Exists(saveName); }

    // SERIALIZATION SYSTEM.
    public static bool Serialize<T>(T data, ref SaveList array)
    {
        // Always reports success; the value is only appended to the list.
        array.Add(data);
        return true;
    }

    public static T Deserialize<T>(ref SaveList array)
    {
        // An empty list yields default(T) without calling Pull. The cast throws
        // InvalidCastException if the pulled value is not a T.
        if (array.Count > 0)
        {
            return (T) array.Pull();
        }
        return default(T);
    }

    /// <summary>
    /// Rebuilds Game.Instance.gifts from the XML text asset at skills/skills. The first pass
    /// creates every GiftNode and records its child ids. The second pass links nodes only after all
    /// of them exist, so an id may refer to a node listed later. Each link is added in both
    /// directions, so the matched node also gets the parent in its childs.
    /// </summary>
    public void LoadSkillsGame()
    {
        XmlSerializer serializer = new XmlSerializer(typeof(GiftNodeChildsContainer));
        // If the asset is missing, the cast yields null and reading bytes on the next line throws
        // NullReferenceException.
        TextAsset serializerFile = Resources.Load("skills/skills") as TextAsset;
        MemoryStream memoryStream = new MemoryStream(serializerFile.bytes);
        GiftNodeChildsContainer InventoryContainer = serializer.Deserialize(memoryStream) as GiftNodeChildsContainer;

        Game.Instance.gifts.Clear();

        MultiMap<GiftNode, int> RelationShip = new MultiMap<GiftNode, int>();
        int Counter = 0;
        foreach (SerializeStorage Skill in InventoryContainer.GiftNodeContainer)
        {
            GiftNode SerializedSkill = ScriptableObject.CreateInstance<GiftNode>();
            SerializedSkill.id = Skill.id;
            SerializedSkill.slotChild = Skill.treePosition;
            SerializedSkill.animationSpeed = Skill.animationSpeed;
            SerializedSkill.displayName._key = Skill.displayName;
            SerializedSkill.displayDescription._key = Skill.displayDescription;
            SerializedSkill.displayGoldDescritption._key = Skill.displayGoldDescritption;
            SerializedSkill.abilityAgi = Skill.abilityAgi;
            SerializedSkill.abilityEnd = Skill.abilityEnd;
            SerializedSkill.abilityStr = Skill.abilityStr;
            SerializedSkill.abilityWil = Skill.abilityWil;
            SerializedSkill.skillId = Skill.skillId;
            int skillCounter = 0;
            foreach (string skillName in Skill.skills)
            {
                if (skillName != string.Empty)
                {
                    // Keeps only the file name, without folder or extension:
                    // "Skills/Fire/Blast.prefab" becomes "Skills/Fire/Blast" and then "Blast". A
                    // non-empty name without ".prefab" makes IndexOf return -1, and Substring
                    // throws.
                    string skillNameStrip = skillName.Substring(0, skillName.IndexOf(".prefab"));
                    skillNameStrip = skillNameStrip.Substring(skillNameStrip.LastIndexOf("/") + 1);
                    SerializedSkill.skillsNames.Add(skillNameStrip);
                }
                skillCounter++;
            }
            foreach (int item in Skill.childsId)
            {
                RelationShip.Add(SerializedSkill, item);
            }
            Counter++;
            Game.Instance.gifts.Add(Skill.character, SerializedSkill);
        }

        // Each child id is compared against every node in every character slot. If several nodes
        // share an id, all of them are linked.
        foreach(KeyValuePair<GiftNode,HashSet<int>> item in RelationShip)
        {
            foreach (int childId in item.Value)
            {
                foreach (KeyValuePair<GuiGift.characterSlot,HashSet<GiftNode>> slot in Game.Instance.gifts)
                {
                    foreach (GiftNode node in slot.Value)
                    {
                        if (node.id == childId)
                        {
                            item.Key.childs.Add(node);
                            node.childs.Add(item.Key);
                        }
                    }
                }
            }
        }
        memoryStream.Close();
    }

    // Asynchronous storage.
    public void Store<T>(string saveName, T graph, SaveDetails details)
    {
        // Any thread already in progress?
        if (m_thread != null && m_thread.IsAlive) {
            // Blocks the calling thread until the previous store, compress or parse job finishes,
            // so jobs never overlap.
            m_thread.Join();
        }
        
        // Serialization and compression run off the calling thread. Only the backend Store call is
        // sent back through the event queue.
        m_thread = new Thread(() => this._StoreThread(saveName, graph, details));
        m_thread.Start();
    }

    public void SerializeAndCompressCustomData<T>(T graph, System.Action<string> onFinished)
    {
        // Any thread already in progress?
        if (m_thread != null && m_thread.IsAlive)
        {
            m_thread.Join();
        }

        // _CompressThread's queued action reads this field when it runs on the main thread, not
        // when it is queued.
        m_onCustomDataProcessed = onFinished;

        // The callback receives the compressed bytes as Base64 text on the main thread.
        m_thread = new Thread(() => this._CompressThread(graph));
        m_thread.Start();
    }

    // Asynchronous load.
    // OnSaveDataObtained is a function that, as the name suggests
    // should be invoked whenever the data was obtained
    // regardless if it was empty or not.
    // Telling the serialization system to load a save.
    public void Load<T>(string saveName)
    {
        // Place anytype that should be restored.
        m_storageType = typeof(T);

        // Simply invoke the implementation.
        m_serialization.Load(saveName);
    }

    public void Search(string searchPattern)
    {
        m_serialization.Search(searchPattern);
    }

    public void Wipe()
    {
        m_serialization.Wipe();
    }

    public bool IsLoadingDone()
    {
        return m_serialization.IsLoadingDone();
    }

    public bool IsSavingDone()
    {
        return m_serialization.IsSavingDone();
    }

    public bool IsDeletingDone()
    {
        return m_serialization.IsDeletingDone();
    }

    public bool IsStorageObtained()
    {
        return m_serialization.IsStorageObtained();
    }

    public bool IsOwnedByUser()
    {
        return m_serialization.IsOwnedByUser();
    }

    /// <summary>
    /// Locks lockObj because _serializer is shared with worker threads.
    /// AssertSuccessWithoutWarnings throws if FullSerializer reports a failure or even a warning.
    /// </summary>
    public string Serialize<T>(T obj)
    {
        lock (lockObj)
        {
            fsData serialized;

            _serializer.TrySerialize(typeof(T), obj, out serialized).AssertSuccessWithoutWarnings();
            return fsJsonPrinter.CompressedJson(serialized);
        }
    }

    /// <summary>
    /// The fsResult is ignored, so a failed deserialization returns whatever result holds, starting
    /// from default(T). Malformed JSON throws from Parse instead.
    /// </summary>
    public T Deserialize<T>(string str)
    {
        lock (lockObj)
        {
            T result = default(T);
            fsData d = fsJsonParser.Parse(str);

            fsResult rz = _serializer.TryDeserialize<T>(d, ref result);
            return result;
        }
    }

    private static readonly char tokenId = '#';
    /// <summary>
    /// Maps frequent JSON fragments to two-character codes starting with '#'. Keys are replaced in
    /// the dictionary's enumeration order, so a longer key must come before any shorter key inside
    /// it. For example, "\"$content\":true" is listed before "\"$content\":", so it becomes #O
    /// rather than #Z followed by true.
    /// </summary>
    private static Dictionary<string, string> tokens = new Dictionary<string, string>()
    {
        // null-bearing data
        { "null", tokenId + "A" },
        { "\"id\"", tokenId + "B" },
        { "\"group\"", tokenId + "C" },
        { "\"mapId\"", tokenId + "D" },
        { "\"state\"", tokenId + "E" },

        // closing objects
        { "\"$type\":\"SerializableQuaternion\"}", tokenId + "F" },
        { "\"$type\":\"SerializableVector2\"}", tokenId + "G" },
        { "\"$type\":\"SerializableVector3\"}", tokenId + "H" },
        { "\"$type\":\"SerializableVector4\"}", tokenId + "I" },
        { "\"$type\":\"System.Boolean\"}", tokenId + "J" },
        { "\"$type\":\"System.Single\"}", tokenId + "K" },
        { "\"$type\":\"System.String\"}", tokenId + "L" },
        { "\"$type\":\"SerializationStorage\"}", tokenId + "M" },
        { "\"$type\":\"System.Int32\"}", tokenId + "N" },
        { "\"$content\":true", tokenId + "O" },
        { "\"$content\":false", tokenId + "P" },

        // keywords
        { "\"rotation\":{", tokenId + "Q" },
        { "\"position\":{", tokenId + "R" },
        { "\"m_storage\":{", tokenId + "S" },
        { "\"navMeshObstacleEnabled\":{", tokenId + "T" },

        { "\"<actor_scripts>\"", tokenId + "U" },

        { "\"</actor_scripts>\"", tokenId + "V" },

        { "\"chaseDistance\":{", tokenId + "W" },

        { "\"summonState\":{", tokenId + "X" },
        { "\"$content\":", tokenId + "Z" },
        { "\"chaseSignalRadius\":{", tokenId + "1" },
        { "\"attackMask\":{", tokenId + "2" },
        { "\"AIController+SummonState\"", tokenId + "3" },
        { "\"animNameHash\":{", tokenId + "4" },
        { "\"attackDistance\":{", tokenId + "5" },
        { "\"life\":{", tokenId + "6" },
        { "\"attackInterval\":{", tokenId + "7" },
        { "\"hostile\":{", tokenId + "8" },
        { "\"canInteract\":{", tokenId + "9" },
        { "\"buildingLevel\":", tokenId + "a" },
        { "\"slotChild\":", tokenId + "b" },
        { "\"buildingCategory\":", tokenId + "c" },
        { "\"seed\":", tokenId + "e" },
        { "\"dropRarity\":", tokenId + "f" },
        { "\"randomAttributeGroup\":[", tokenId + "g" },
        { "\"inventoryId\":\"", tokenId + "h" },
        { "\"equipped\":", tokenId + "i" },
        { "\"count\":", tokenId + "j" },
        { "\"items/", tokenId + "k" },
        { "\"runes\":[", tokenId + "l" },
        { "\"COMMON\"", tokenId + "m" },
        { "\"index\":", tokenId + "n" }
    };

    public static string TokenizeSerializedString(string data)
    {
        StringBuilder sb = new StringBuilder(data, data.Length * 2);
        foreach (string key in tokens.Keys)
        {
            sb.Replace(key, Serialization.tokens[key]);
        }

        return sb.ToString();
    }

    /// <summary>
    /// Replaces every code with its fragment. A '#' followed by a code character already in the
    /// original text, such as "#A" inside a string, is expanded too, so the round trip holds only
    /// for data without such sequences.
    /// </summary>
    public static string DetokenizeSerializedString(string data)
    {
        StringBuilder sb = new StringBuilder(data, data.Length * 2);
        foreach (var pair in tokens)
        {
            sb.Replace(pair.Value, pair.Key);
        }
        return sb.ToString();
    }

    /// <summary>
    /// Static, so one lock covers _serializer for every Serialization instance and every thread.
    /// </summary>
    static readonly object lockObj = new object();
    /// <summary>
    /// Returns raw Deflate bytes with no CompressionHeader, unlike _StoreThread. The output belongs
    /// with DecompressAndDeserialize; _ParseThread would read it as plain UTF-8 text.
    /// </summary>
    public static byte[] SerializeAndCompress<T>(T graph)
    { // serialize to pure JSON
        lock (lockObj)
        {
            fsData serialized;
            _serializer.TrySerialize(typeof(T), graph, out serialized).AssertSuccessWithoutWarnings();
            string str = fsJsonPrinter.CompressedJson(serialized);

            byte[] byt = DeflateStream.CompressString(str);

            return byt;
        }
    }

    /// <summary>
    /// Expects headerless Deflate bytes, such as SerializeAndCompress output. As in Deserialize,
    /// the fsResult is ignored.
    /// </summary>
    public static T DecompressAndDeserialize<T>(byte[] compressedGraph)
    {
        lock (lockObj)
        {
            string str = DeflateStream.UncompressString(compressedGraph);
            fsData deserialized = fsJsonParser.Parse(str);
            T result = default(T);

            _serializer.TryDeserialize<T>(deserialized, ref result);
            return result;
        }
    }

    #region Serialized Data Callbacks

    public delegate void OnScreenshotObtained(Texture2D image);
    /// <summary>
    /// Set by CaptureScreenshot and consumed by the next LateUpdate. A second request before then
    /// replaces the first one's size and callback.
    /// </summary>
    private bool _scheduleScreenshot = false;
    private int _scheduledScreenshotWidth = 0;
    private int _scheduledScreenshotHeight = 0;
    private OnScreenshotObtained _onScreenshotObtained = null;

    public void CaptureScreenshot(int width, int height, OnScreenshotObtained onScreenshotObtained)
    {
        _onScreenshotObtained = onScreenshotObtained;
        _scheduledScreenshotWidth = width;
        _scheduledScreenshotHeight = height;
        _scheduleScreenshot = true;
    }

    /// <summary>
    /// Runs after Update, so the scheduled capture reflects the frame's final state.
    /// </summary>
    private void LateUpdate()
    {
        if (_scheduleScreenshot)
        {
            _scheduleScreenshot = false;

            // Uses the game's isometric camera when Game.Instance exists, otherwise Camera.main.
            Camera camera = Game.Instance != null ? Game.Instance.isometricCamera.GetCamera() : Camera.main;
            RenderTexture oldTargetTexture = camera.targetTexture;
            RenderTexture oldActiveRenderTexture = RenderTexture.active;

            RenderTexture renderTexture = new RenderTexture(_scheduledScreenshotWidth, _scheduledScreenshotHeight, 24);
            camera.targetTexture = renderTexture;

            Texture2D image = new Texture2D(_scheduledScreenshotWidth, _scheduledScreenshotHeight, TextureFormat.RGB24, false);
            // The camera renders into the temporary 24-bit-depth texture. Its previous target and
            // the active render texture are saved above so they can be restored afterwards.
            camera.Render();

            RenderTexture.active = renderTexture;
            // ReadPixels copies from RenderTexture.active, which is why the new texture is made
            // active first.
            image.ReadPixels(new Rect(0, 0, _scheduledScreenshotWidth, _scheduledScreenshotHeight), 0, 0);

            camera.targetTexture = oldTargetTexture;
            RenderTexture.active = oldActiveRenderTexture;

            // Only the render texture is destroyed. The Texture2D goes to the callback, which owns
            // it from then on.
            Destroy(renderTexture);

            if (_onScreenshotObtained != null)
            {
                _onScreenshotObtained.Invoke(image);
            }
        }    
    }

    protected void _CompressThread<T>(T graph)
    {
        // Runs on the worker. Base64 turns the compressed bytes into text for the string callback,
        // which is queued for the main thread.
        byte[] result = SerializeAndCompress(graph);
        string str = Convert.ToBase64String(result);
        QueueEvent(() =>
        {
            if (m_onCustomDataProcessed != null)
            {
                m_onCustomDataProcessed.Invoke(str);
            }
        });
    }

    /// <summary>
    /// Builds the save as CompressionHeader followed by Deflate-compressed compact JSON. For
    /// example, 100 compressed bytes give a 104-byte array. The backend Store call is queued, so it
    /// runs on the main thread in UpdateActions.
    /// </summary>
    protected void _StoreThread<T>(string saveName, T graph, SaveDetails details)
    {
            lock (lockObj)
            {              
                fsData serialized;

                // A failure or warning throws here on the worker. Nothing in this method catches
                // it, so no Store is queued and onSaveError is not raised.
                _serializer.TrySerialize(typeof(T), graph, out serialized).AssertSuccessWithoutWarnings();
                string str = fsJsonPrinter.CompressedJson(serialized);

                byte[] byt = DeflateStream.CompressString(str);

                byte[] finalData = new byte[CompressionHeader.Length + byt.Length];

                // Copy header
                System.Array.Copy(CompressionHeader, finalData, CompressionHeader.Length);

                // Copy data
                System.Array.Copy(byt, 0, finalData, CompressionHeader.Length, byt.Length);

                QueueEvent(() =>
                {
                    m_serialization.Store(saveName, finalData, details);
                });                
            }     
    }

    private System.Action<string> m_onCustomDataProcessed = null;

    /// <summary>
    /// Worker side of loading: checks for the header, then inflates or decodes the bytes, parses
    /// the JSON and deserializes it as m_storageType. It then queues exactly one main-thread
    /// outcome. If any step threw, onLoadError gets SaveDataCorrupted. If FullSerializer reported
    /// failure, onLoadError gets FailedToDeserializeData. Otherwise onSaveDataLoaded is called.
    /// </summary>
    protected void _ParseThread(string saveName, byte[] data)
    {
        fsResult deserializeResult;
        object restoredObject = new object();
        // Given a value up front so it is defined on the exception path, where the queued action
        // returns before reading it.
        deserializeResult = new fsResult();

        LoadError error = LoadError.Unknown;

        lock (lockObj)
        {        
            bool isCompressionResult = false;
            
            // Null data, or data shorter than the header, skips the check and is treated as plain
            // text. Null then throws inside GetString and is reported as corrupted.
            if (data != null && data.Length >= CompressionHeader.Length)
            {
                bool hasHeader = true;

                for (int i = 0; i < CompressionHeader.Length; ++i)
                {
                    if (data[i] != CompressionHeader[i])
                    {
                        hasHeader = false;
                        break;
                    }
                }

                isCompressionResult = hasHeader;
            }

            try
            {
                // Damaged Deflate data throws here, and is reported as corrupted like bad JSON.
                string str;
                if (isCompressionResult)
                {
                    // Headered data: DeflateStream-compressed
                    byte[] finalContent = new Byte[data.Length - CompressionHeader.Length];
                    // Strips the header: a 104-byte file leaves 100 bytes to inflate.
                    Buffer.BlockCopy(data, CompressionHeader.Length, finalContent, 0, finalContent.Length);

                    str = DeflateStream.UncompressString(finalContent);
                }  else {
                    // Legacy data without header: plain UTF-8 text
                    str = Encoding.UTF8.GetString(data);
                }

                fsData deserialized = fsJsonParser.Parse(str);                
                // Uses the type set by the most recent Load<T> call.
                deserializeResult = _serializer.TryDeserialize(deserialized, this.m_storageType, ref restoredObject);
            }
            catch (Exception)
            {
                error = LoadError.SaveDataCorrupted;
            }
        }
        

        QueueEvent(() =>
        {
            if (error == LoadError.SaveDataCorrupted)
            {
                // Invoke the loading failed event handler
                if (onLoadError != null)
                {
                    onLoadError(saveName, LoadError.SaveDataCorrupted);
                }

                return;
            }
           
            if (deserializeResult.Succeeded)
            {
                // Invoke the onSaveDataLoaded callback
                if (onSaveDataLoaded != null)
                    onSaveDataLoaded(saveName, restoredObject);
            }
            else
            {
                // Invoke the loading failed event handler
                if (onLoadError != null)
                {
                    onLoadError(saveName, LoadError.FailedToDeserializeData);
                }
            }
        });
    }
    #endregion

    #region Serializer API
    /// <summary>
    /// Backend entry point once save bytes are available. The join blocks the caller until any
    /// running job ends, then parsing starts on a new worker.
    /// </summary>
    public void OnSaveDataObtained(string saveName, byte[] data)
    {
        // if a thread is in progress, wait until it's done.
        if (m_thread != null && m_thread.IsAlive)
        {
            m_thread.Join();
        }

        // Start deserialization.
        m_thread = new Thread(() => _ParseThread(saveName, data));
        m_thread.Start();
    }

    /// <summary>
    /// Forwards backend load errors to onLoadError directly on the calling thread, bypassing the
    /// event queue.
    /// </summary>
    public void OnLoadDataError(string saveName, LoadError error)
    {
        if (onLoadError != null)
        {
            onLoadError(saveName, error);
        }
    }

    /// <summary>
    /// Can be called from worker threads because the list is guarded by m_queueLock. Actions run in
    /// the order they were queued.
    /// </summary>
    protected void QueueEvent(System.Action action)    
    {
        lock (m_queueLock)
        {
            m_queuedEvents.Add(action);
        }       
    }

    /// <summary>
    /// Runs on the main thread from Update. m_executingEvents is used only on this path, so it
    /// needs no lock. Anything queued while actions run waits for the next frame. If an action
    /// throws, the rest stay in m_executingEvents and run before newly moved ones next frame.
    /// </summary>
    protected void UpdateActions()
    {
        MoveQueuedEventsToExecuting();

        while (m_executingEvents.Count > 0)
        {
            System.Action action = m_executingEvents[0];
            m_executingEvents.RemoveAt(0);
            action();
        }
    }

    private void MoveQueuedEventsToExecuting()
    {
        // Moves the whole queue in one locked pass and keeps its order.
        lock (m_queueLock)
        {
            while (m_queuedEvents.Count > 0)
            {
                System.Action action = m_queuedEvents[0];
                m_executingEvents.Add(action);

                m_queuedEvents.RemoveAt(0);
            }
        }
    }
    #endregion
}
