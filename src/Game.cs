using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's central object: one per played map, reachable through Game.Instance. It holds the
/// party and the current hero (Game.Players.cs), the registries that actors, objects, items and
/// effects add themselves to (Game.Registries.cs), the real and the dream world (Game.World.cs),
/// and pause, coroutines, scene changes, saving and the build mode (Game.Flow.cs).
/// The fields below are the references a map scene sets in the inspector.
/// </summary>
public partial class Game : MonoBehaviour
{
    #region Nested types

    public delegate void MethodNoArgs();
    public delegate void PlayerChangedDelegate(PlayerController oldPlayer, PlayerController newPlayer);
    public delegate void WorldChangedDelegate(WorldType world);

    /// <summary>
    /// Build mode. The console's "demo 0/1/2" relies on the first three values being in this order.
    /// </summary>
    public enum GAME_MODE
    {
        DEFAULT,
        DEMO_PUBLISHER,
        DEMO_GAMESCON,
        MILESTONE1,
        MILESTONE2,
        CLOSED_BETA,
        GDC_BUILD,
        SALES_BUILD
    }

    /// <summary>
    /// Game type; the developer console opens only in RECORD.
    /// </summary>
    public enum GAME_TYPE
    {
        DEFAULT,
        RECORD
    }

    public enum CursorType
    {
        CursorNormal,
        CursorObject,
        CursorNPC,
        CursorEnemy,
        SkillCursor,
        SkillCursorEnemy
    }

    public enum MinimapImage
    {
        Normal,
        Dream,
        Current
    }

    /// <summary>
    /// The minimap's pictures of a part of the map in the real and the dream world; the map's own
    /// have an empty name, the others the name that a MinimapChangeTrigger gives.
    /// </summary>
    [Serializable]
    public class MinimapPictures
    {
        public string name = string.Empty;
        public Sprite normal;
        public Sprite dream;
    }

    /// <summary>
    /// A live projectile's values at registration; the speed is what slowing effects restore.
    /// </summary>
    public class ProjectileInfo
    {
        public float startSpeed;
        public LayerMask targetMask;
        public WorldType world;
    }

    #endregion

    public static Game Instance { get; private set; }

    #region Inspector references

    [Header("Scene")]
    public IsometricCamera isometricCamera;
    public MapScript mapScript;
    public GameObject minimapObject;
    public List<MinimapPictures> minimapPictures = new List<MinimapPictures>();
    public RandomEffectsManager randomEffectManager;
    /// <summary>The object carrying the AudioListener (and its reverb filter).</summary>
    public GameObject gameAudioListener;
    /// <summary>Quest marker shown on the minimap when the active quest names no marker.</summary>
    public Transform defaultMarker;
    public Transform[] additionalDefaultMarkers;
    public bool mapHasWalkableWater;

    [Header("Layers")]
    public LayerMask groundMask;
    public LayerMask terrainMask;
    public LayerMask waterMask;
    public LayerMask explosionMask;
    public LayerMask pickMask;

    [Header("Effects")]
    public FX onCharacterSwitch;
    public FX deathFX;
    public FX fearFx;
    public FX sleepFX;
    public FX stunFX;
    public FX questProgressedFX;
    public FX questCompleteFX;
    public FX onCenotaphTravelLeave;
    public FX onCenotaphRestore;
    public FX onShadowTraderRecharge;
    public FX pointClick;
    public FX hexFX;
    public FX hexPumpkinFX;
    public GameObject hexActor;
    public GameObject hexActorFlying;
    /// <summary>Actors a pumpkin hex turns its victim into; GetRandomPumpkinHex picks one.</summary>
    public GameObject[] hexPumpkinActors;
    public Blood bloodResource;
    public GameObject selectionDecal;
    public Material selectionDecalSmall;
    public Material selectionDecalBig;
    public Texture defaultFadeMask;
    public VisualEffectList defaultActorEffects = new VisualEffectList();
    /// <summary>Hit effects per element, used when an actor has none of its own.</summary>
    public List<HitEffectDamageTypeHelper> onHitElementEffect = new List<HitEffectDamageTypeHelper>();

    [Header("Sounds")]
    public AudioSource slowMotionEnterSound;
    public AudioSource slowMotionLeaveSound;
    public AudioSource inventoryFullSound;
    public AudioSource lowHpSound;
    public AudioSource questUpdate;
    public AudioSource questCompleted;
    public AudioSource skillIsCooldown;

    [Header("Gameplay")]
    public int defaultMonsterLevel = 1;
    public float experienceModifier = 1f;
    public float dropLootMultiplier = 1f;
    public float dropGoldMultiplier = 1f;
    public float dropRuneMultiplier = 1f;
    public float monsterHPModifier = 1f;
    public float monsterDamageModifier = 1f;
    public ActiveRPGSkill dlcCurseSkill;
    public float exposureRate = 1f;
    public float playerEnviroLightIntensityModifier = 1f;
    /// <summary>Time.timeScale while the game is paused.</summary>
    public float pauseFactor = 0f;
    /// <summary>Size of the party (slots of Game.usableActors).</summary>
    public int maxUsablePlayers = 4;
    public bool spawnVideoPlayer;
    public bool itemHighlight;

    #endregion

    #region Gameplay tables (static: read as Game.X)

    /// <summary>
    /// Per-category tables read by RPGActor.AutomatedRPGValues, indexed by RPGCategory - 1
    /// (Minion .. Playable). They hold an actor's default numbers; the game's balance is content
    /// that is absent.
    /// </summary>
    public static float[] HpAndManaBase = FilledTable(CategoryCount, 100f);
    public static float[] HpAndManaPerLevel = FilledTable(CategoryCount, 20f);
    public static float[] mainAbility = FilledTable(CategoryCount, 10f);
    public static float[] mainAbilityPerLevel = FilledTable(CategoryCount, 0f);
    public static float[] mediumAbility = FilledTable(CategoryCount, 10f);
    public static float[] mediumAbilityPerLevel = FilledTable(CategoryCount, 0f);
    public static float[] lowAbility = FilledTable(CategoryCount, 10f);
    public static float[] lowAbilityPerLevel = FilledTable(CategoryCount, 0f);

    /// <summary>Indexed by RPGActor.DamageMask.</summary>
    public static float[] BaseDamage = FilledTable(Enum.GetValues(typeof(RPGActor.DamageMask)).Length, 1f);
    public static float[] BaseDamagePerLevel = FilledTable(Enum.GetValues(typeof(RPGActor.DamageMask)).Length, 2f);

    /// <summary>Levels added to monsters in a new game plus (the same 29 that items get, Item.cs).</summary>
    public static int GamePlusLevelAddition = 29;

    /// <summary>Layers that block lines of sight and projectiles.</summary>
    public static LayerMask ColliderLayers;

    /// <summary>Range in which dropped items show their names.</summary>
    public static float ShowItemRange = 10f;

    private static int CategoryCount
    {
        get { return Enum.GetValues(typeof(RPGActor.RPGCategory)).Length - 1; }
    }

    private static float[] FilledTable(int length, float value)
    {
        float[] table = new float[length];
        for (int i = 0; i < length; i++)
        {
            table[i] = value;
        }
        return table;
    }

    #endregion

    #region Unity callbacks

    void Awake()
    {
        Instance = this;

        // Each map starts in the real world; Start switches to the dream world when the current
        // hero belongs there.
        s_isDreamworld = false;
        PreviousWorld = WorldType.REALWORLD;
        IsSwitchingWorlds = false;
        m_paused = false;

        if (isometricCamera == null)
        {
            isometricCamera = FindObjectOfType<IsometricCamera>();
        }
        if (mapScript == null)
        {
            mapScript = FindObjectOfType<MapScript>();
        }
        if (randomEffectManager == null)
        {
            randomEffectManager = FindObjectOfType<RandomEffectsManager>();
        }
        if (gameAudioListener == null)
        {
            AudioListener listener = FindObjectOfType<AudioListener>();
            if (listener != null)
            {
                gameAudioListener = listener.gameObject;
            }
        }

        // Same rule as PawnController: when two entries share an element, the last one wins.
        onHitElementEffectCache.Clear();
        foreach (HitEffectDamageTypeHelper hit in onHitElementEffect)
        {
            if (hit.hitFX)
            {
                onHitElementEffectCache[hit.elementType] = hit.hitFX;
            }
        }

        PlayerManager.Initialize();
        PlayerManager.onUsablePlayerChanged -= OnUsablePlayerChanged;
        PlayerManager.onUsablePlayerChanged += OnUsablePlayerChanged;

        // The skill trees come from Resources "skills/skills"; a scene without that data keeps
        // an empty gift map.
        if (Resources.Load("skills/skills") != null)
        {
            Serialization.Instance.LoadSkillsGame();
        }

        // The in-game GUI shows while the map runs; its windows and HUD wake before the map's objects.
        ShowIngameGUI();
    }

    void Start()
    {
        // The loading screen hid the message boxes; the map shows them again.
        MessageBox.Display(true);
        // The map's own video player (for its videos and their subtitles), when the map asks for one
        // and none was made yet.
        if (GuiResources.Instance.videoInstance == null)
        {
            GuiResources.Instance.CreateVideoPlayer();
        }
        CollectSceneObjects();
        SetupPlayers();
        // The minimap shows the area of the map's size object.
        if (minimapObject != null && MiniMapConroller.Instance != null)
        {
            MiniMapConroller.Instance.SetMapBounds(minimapObject, Vector3.zero);
        }
        // The minimap shows the map's own picture in the hero's world.
        ChangeMinimapImageTo(MinimapImage.Current);
        SwitchHolidayObjects();
        StartCoroutine(_AfterSceneStart());
    }

    void Update()
    {
        // In a map the game drives the input and tells the platform it is being played, as the
        // main menu does for its own scene.
        VInput.Update();
        NetworkManager.SetPresence(NetworkManager.Presence.Playing);

        float dt = Time.deltaTime;

        if (s_isDreamworld)
        {
            timeSpentInDreamWorld += dt;
        }
        else
        {
            timeSpentInRealWorld += dt;
        }

        m_hitFXTimer = Mathf.Max(0f, m_hitFXTimer - dt);
        m_hitObjectFXTimer = Mathf.Max(0f, m_hitObjectFXTimer - dt);
        m_deathFXTimer = Mathf.Max(0f, m_deathFXTimer - dt);

        // The profile's play time is the real time spent in a map: slow motion does not shorten it.
        VikingSerialization.currentProfile.playTime += Time.unscaledDeltaTime;
        // A map entered from the menus (a new game, a continue, a load) starts a session of play.
        if (fromMenu && !m_sessionStarted)
        {
            m_sessionStarted = true;
            GameAnalytics.OnGameSessionStarted();
        }

        // The fog of war lifts round the hero as he goes.
        if (MiniMapConroller.Instance != null)
        {
            MiniMapConroller.Instance.minimap.UpdateFogOfWar();
        }

        UpdateFps();
    }

    private bool m_sessionStarted;

    void OnDestroy()
    {
        if (Instance != this)
        {
            return;
        }

        // The in-game GUI is kept, hidden, until the next map shows its own.
        if (s_ingameGui != null)
        {
            s_ingameGui.SetActive(false);
        }

        PlayerManager.onUsablePlayerChanged -= OnUsablePlayerChanged;

        for (int i = 0; i < s_instantiatedMaterials.Count; i++)
        {
            if (s_instantiatedMaterials[i] != null)
            {
                Destroy(s_instantiatedMaterials[i]);
            }
        }
        s_instantiatedMaterials.Clear();

        Instance = null;
        s_player = null;
        playerRespawners.Clear();
    }

    #endregion

    #region Frame statistics

    public float fpsMin { get; private set; }
    public float fpsMax { get; private set; }
    public float fpsAvg { get; private set; }

    private int m_fpsFrames;
    private float m_fpsTime;

    private void UpdateFps()
    {
        float dt = Time.unscaledDeltaTime;
        if (dt <= 0f)
        {
            return;
        }

        float fps = 1f / dt;
        if (m_fpsFrames == 0)
        {
            fpsMin = fps;
            fpsMax = fps;
        }
        else
        {
            fpsMin = Mathf.Min(fpsMin, fps);
            fpsMax = Mathf.Max(fpsMax, fps);
        }

        m_fpsFrames++;
        m_fpsTime += dt;
        fpsAvg = m_fpsFrames / m_fpsTime;
    }

    #endregion
}
