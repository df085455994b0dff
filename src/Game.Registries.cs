using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The registries that actors, objects, items and effects add themselves to and remove
/// themselves from, and the queries over them.
/// For enemies, NPCs, allies, objects and actors the bool of _RemoveX tells whether the entry is
/// only switched off (OnDisable passes true): it then stays findable by name (the *Unactive lists
/// and the name lookup), so that scripts can switch it back on. A false (OnDestroy, death, a
/// change of side) drops it entirely.
/// </summary>
public partial class Game
{
    #region Registries

    /// <summary>Actors currently switched on.</summary>
    public List<Actor> actors = new List<Actor>();
    public List<AIController> enemies = new List<AIController>();
    public List<AIController> enemiesUnactive = new List<AIController>();
    public List<AIController> npc = new List<AIController>();
    public List<AIController> npcUnactive = new List<AIController>();
    public List<PawnController> allies = new List<PawnController>();
    public List<PawnController> allyUnactive = new List<PawnController>();
    public List<ObjectController> objects = new List<ObjectController>();
    public List<ObjectController> objectsUnactive = new List<ObjectController>();
    public HashSet<AIController> deadEnemies = new HashSet<AIController>();
    /// <summary>Actors picked before others when the hero looks for a target.</summary>
    public List<Actor> priorityObjects = new List<Actor>();
    public List<Actor> gamepadTargetables = new List<Actor>();
    public List<IItem> droppedItems = new List<IItem>();
    public List<Blood> droppedBlood = new List<Blood>();
    public List<CritterController> critters = new List<CritterController>();
    public Dictionary<Projectile, ProjectileInfo> projectiles = new Dictionary<Projectile, ProjectileInfo>();
    public List<AnimatorZone> animatorZones = new List<AnimatorZone>();
    public List<WreckSpawner> wreckSpawners = new List<WreckSpawner>();
    public Dictionary<RPGActor.ElementType, FX> onHitElementEffectCache = new Dictionary<RPGActor.ElementType, FX>();
    /// <summary>Skill trees per character, loaded from Resources "skills/skills".</summary>
    public MultiMap<GuiGift.characterSlot, GiftNode> gifts = new MultiMap<GuiGift.characterSlot, GiftNode>();

    /// <summary>Guid of each saveable object the map started with, with its instance id.</summary>
    public static Dictionary<string, int> initialGuids = new Dictionary<string, int>();

    private readonly Dictionary<string, HashSet<Actor>> m_actorsByName = new Dictionary<string, HashSet<Actor>>();
    private readonly Dictionary<string, Helper> m_helpers = new Dictionary<string, Helper>();
    private readonly HashSet<FX> m_fx = new HashSet<FX>();
    private readonly List<GfCloth> m_cloths = new List<GfCloth>();
    private readonly List<HolidaySwitcher> m_holidayObjects = new List<HolidaySwitcher>();
    private readonly Dictionary<AIController, float> m_lastChaseSignal = new Dictionary<AIController, float>();
    private bool m_holidayObjectsSwitched;

    public int activeFXCount
    {
        get { return m_fx.Count; }
    }

    #endregion

    #region Actors

    public void _AddActor(Actor actor)
    {
        if (actor == null)
        {
            return;
        }
        if (!actors.Contains(actor))
        {
            actors.Add(actor);
        }
        AddByName(actor.uniqueName, actor);

        PlayerController hero = actor as PlayerController;
        if (hero != null)
        {
            RegisterHero(hero);
        }
    }

    public void _RemoveActor(Actor actor, bool keepFindable)
    {
        if (actor == null)
        {
            return;
        }
        actors.Remove(actor);
        if (keepFindable)
        {
            return;
        }
        RemoveByName(actor.uniqueName, actor);
        gamepadTargetables.Remove(actor);

        PlayerController hero = actor as PlayerController;
        if (hero != null)
        {
            UnregisterHero(hero);
        }
    }

    /// <summary>Keeps the name lookup in step when an actor takes a new unique name.</summary>
    public void Renamed(string oldName, Actor actor)
    {
        RemoveByName(oldName, actor);
        AddByName(actor.uniqueName, actor);
    }

    private void AddByName(string name, Actor actor)
    {
        if (name == null)
        {
            return;
        }
        HashSet<Actor> set;
        if (!m_actorsByName.TryGetValue(name, out set))
        {
            set = new HashSet<Actor>();
            m_actorsByName.Add(name, set);
        }
        set.Add(actor);
    }

    private void RemoveByName(string name, Actor actor)
    {
        HashSet<Actor> set;
        if (name != null && m_actorsByName.TryGetValue(name, out set))
        {
            set.Remove(actor);
            if (set.Count == 0)
            {
                m_actorsByName.Remove(name);
            }
        }
    }

    /// <summary>All registered actors with the unique name, switched on or off; null if none.</summary>
    public HashSet<Actor> GetActors(string name)
    {
        HashSet<Actor> set;
        if (name != null && m_actorsByName.TryGetValue(name, out set))
        {
            return set;
        }
        return null;
    }

    /// <summary>An actor with the unique name, a living one when there is one.</summary>
    public Actor GetActor(string name)
    {
        HashSet<Actor> set = GetActors(name);
        if (set == null)
        {
            return null;
        }
        Actor any = null;
        foreach (Actor actor in set)
        {
            if (actor == null)
            {
                continue;
            }
            if (!actor.isDead)
            {
                return actor;
            }
            if (any == null)
            {
                any = actor;
            }
        }
        return any;
    }

    /// <summary>A dead actor with the unique name.</summary>
    public Actor GetDeadActor(string name)
    {
        HashSet<Actor> set = GetActors(name);
        if (set != null)
        {
            foreach (Actor actor in set)
            {
                if (actor != null && actor.isDead)
                {
                    return actor;
                }
            }
        }
        return null;
    }

    public Actor FindActorByGUID(string guid)
    {
        if (string.IsNullOrEmpty(guid))
        {
            return null;
        }
        foreach (HashSet<Actor> set in m_actorsByName.Values)
        {
            foreach (Actor actor in set)
            {
                if (actor != null && actor.guid == guid)
                {
                    return actor;
                }
            }
        }
        return null;
    }

    #endregion

    #region Enemies, NPCs, allies

    public void _AddEnemy(AIController ai)
    {
        AddActive(enemies, enemiesUnactive, ai);
    }

    public void _RemoveEnemy(AIController ai, bool keepFindable = true)
    {
        RemoveActive(enemies, enemiesUnactive, ai, keepFindable);
    }

    public void _AddNPC(AIController ai)
    {
        AddActive(npc, npcUnactive, ai);
    }

    public void _RemoveNPC(AIController ai, bool keepFindable = true)
    {
        RemoveActive(npc, npcUnactive, ai, keepFindable);
    }

    public void _AddAlly(PawnController pawn)
    {
        AddActive(allies, allyUnactive, pawn);
    }

    public void _RemoveAlly(PawnController pawn, bool keepFindable = true)
    {
        RemoveActive(allies, allyUnactive, pawn, keepFindable);
    }

    public void _AddDeadEnemy(AIController ai)
    {
        if (ai != null)
        {
            deadEnemies.Add(ai);
        }
    }

    public void _RemoveDeadEnemy(AIController ai)
    {
        deadEnemies.Remove(ai);
    }

    public void _AddPriorityObject(Actor actor)
    {
        if (actor != null && !priorityObjects.Contains(actor))
        {
            priorityObjects.Add(actor);
        }
    }

    public void _RemovePriorityObject(Actor actor)
    {
        priorityObjects.Remove(actor);
    }

    /// <summary>Enemies with the unique name, switched on or off.</summary>
    public HashSet<AIController> GetEnemies(string name)
    {
        return CollectByName(enemies, enemiesUnactive, name);
    }

    /// <summary>NPCs with the unique name, switched on or off.</summary>
    public HashSet<AIController> GetNPCs(string name)
    {
        return CollectByName(npc, npcUnactive, name);
    }

    /// <summary>Sends every enemy still at its post back to its spawn point (used on respawn).</summary>
    public void WarpToSpawnAllEnemy()
    {
        AIController[] list = enemies.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] != null && !list[i].isDead)
            {
                list[i].WarpToSpawn();
            }
        }
    }

    /// <summary>Alerts the enemies within radius of the source so that they chase the target too.</summary>
    public void SendChaseSignal(AIController source, Actor target, float radius)
    {
        if (source == null || target == null)
        {
            return;
        }
        SignalEnemiesAround(source, target.gameObject, radius);
    }

    /// <summary>
    /// An enemy that got a target (or was hit) alerts the enemies within its chaseSignalRadius,
    /// at most once per PlatformSettings.ChaseSignalCooldown. The third flag (whether the target
    /// was set by a script) does not change this.
    /// </summary>
    public void SignalChaseTarget(AIController source, GameObject target, bool manualTarget)
    {
        if (source == null || target == null)
        {
            return;
        }
        float now = Time.realtimeSinceStartup;
        float last;
        if (m_lastChaseSignal.TryGetValue(source, out last) && now - last < PlatformSettings.ChaseSignalCooldown)
        {
            return;
        }
        m_lastChaseSignal[source] = now;
        SignalEnemiesAround(source, target, source.chaseSignalRadius);
    }

    private void SignalEnemiesAround(AIController source, GameObject target, float radius)
    {
        float radiusSq = radius * radius;
        AIController[] list = enemies.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            AIController other = list[i];
            if (other == null || other == source || other.isDead)
            {
                continue;
            }
            if ((other.transform.position - source.transform.position).sqrMagnitude <= radiusSq)
            {
                other.ChaseSignal(target);
            }
        }
    }

    private static void AddActive<T>(List<T> active, List<T> inactive, T item) where T : class
    {
        if (item == null)
        {
            return;
        }
        inactive.Remove(item);
        if (!active.Contains(item))
        {
            active.Add(item);
        }
    }

    private static void RemoveActive<T>(List<T> active, List<T> inactive, T item, bool keepFindable) where T : class
    {
        bool wasActive = active.Remove(item);
        if (keepFindable)
        {
            // Only an entry that was switched on becomes a switched-off one (a dead enemy that is
            // later deactivated stays out).
            if (wasActive && !inactive.Contains(item))
            {
                inactive.Add(item);
            }
        }
        else
        {
            inactive.Remove(item);
        }
    }

    private static HashSet<T> CollectByName<T>(List<T> active, List<T> inactive, string name) where T : Actor
    {
        HashSet<T> result = new HashSet<T>();
        for (int i = 0; i < active.Count; i++)
        {
            if (active[i] != null && active[i].uniqueName == name)
            {
                result.Add(active[i]);
            }
        }
        for (int i = 0; i < inactive.Count; i++)
        {
            if (inactive[i] != null && inactive[i].uniqueName == name)
            {
                result.Add(inactive[i]);
            }
        }
        return result;
    }

    #endregion

    #region Objects

    public void _AddObject(ObjectController obj)
    {
        AddActive(objects, objectsUnactive, obj);
    }

    public void _RemoveObject(ObjectController obj, bool keepFindable)
    {
        RemoveActive(objects, objectsUnactive, obj, keepFindable);
    }

    /// <summary>An object with the unique name, switched on or off.</summary>
    public ObjectController GetObject(string name)
    {
        foreach (ObjectController obj in GetObjects(name))
        {
            return obj;
        }
        return null;
    }

    public HashSet<ObjectController> GetObjects(string name)
    {
        return CollectByName(objects, objectsUnactive, name);
    }

    #endregion

    #region Helpers

    public void _AddHelper(Helper helper)
    {
        if (helper != null && !m_helpers.ContainsKey(helper.name))
        {
            m_helpers.Add(helper.name, helper);
        }
    }

    public void _RemoveHelper(Helper helper)
    {
        Helper registered;
        if (helper != null && m_helpers.TryGetValue(helper.name, out registered) && registered == helper)
        {
            m_helpers.Remove(helper.name);
        }
    }

    /// <summary>The helper with this object name (the first one registered).</summary>
    public Helper GetHelper(string name)
    {
        Helper helper;
        if (name != null && m_helpers.TryGetValue(name, out helper) && helper != null)
        {
            return helper;
        }
        return null;
    }

    #endregion

    #region Items, blood, effects, cloth, critters, projectiles

    public void _AddItem(IItem item)
    {
        if (item != null && !droppedItems.Contains(item))
        {
            droppedItems.Add(item);
        }
    }

    public void _RemoveItem(IItem item)
    {
        droppedItems.Remove(item);
    }

    public void _AddBlood(Blood blood)
    {
        if (blood != null && !droppedBlood.Contains(blood))
        {
            droppedBlood.Add(blood);
        }
    }

    public void _RemoveBlood(Blood blood)
    {
        droppedBlood.Remove(blood);
    }

    public void _AddFX(FX fx)
    {
        if (fx != null)
        {
            m_fx.Add(fx);
        }
    }

    public void _RemoveFX(FX fx)
    {
        m_fx.Remove(fx);
    }

    public void _AddGfCloth(GfCloth cloth)
    {
        if (cloth != null && !m_cloths.Contains(cloth))
        {
            m_cloths.Add(cloth);
        }
    }

    public void _RemoveGfCloth(GfCloth cloth)
    {
        m_cloths.Remove(cloth);
    }

    /// <summary>Every other critter within radius of the position is distracted by the intruder.</summary>
    public void DistractCritters(Vector3 position, float radius, Actor intruder)
    {
        float radiusSq = radius * radius;
        CritterController[] list = critters.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] == null || list[i] == intruder)
            {
                continue;
            }
            if ((list[i].transform.position - position).sqrMagnitude <= radiusSq)
            {
                list[i].OnDistract(intruder);
            }
        }
    }

    public static void AddProjectile(Projectile projectile, WorldType world)
    {
        if (Instance == null || projectile == null)
        {
            return;
        }
        ProjectileInfo info = new ProjectileInfo();
        info.startSpeed = projectile.speed;
        info.targetMask = projectile.targetMask;
        info.world = world;
        Instance.projectiles[projectile] = info;
    }

    public static void RemoveProjectile(Projectile projectile)
    {
        if (Instance != null && projectile != null)
        {
            Instance.projectiles.Remove(projectile);
        }
    }

    #endregion

    #region Holiday objects

    public void _AddHolidayObject(HolidaySwitcher holidayObject)
    {
        if (holidayObject == null || m_holidayObjects.Contains(holidayObject))
        {
            return;
        }
        m_holidayObjects.Add(holidayObject);
        // Objects that appear after the map started are switched at once.
        if (m_holidayObjectsSwitched)
        {
            holidayObject.Switch();
        }
    }

    private void SwitchHolidayObjects()
    {
        m_holidayObjectsSwitched = true;
        HolidaySwitcher[] list = m_holidayObjects.ToArray();
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i] != null)
            {
                list[i].Switch();
            }
        }
    }

    #endregion

    #region Gifts (skill trees)

    public GiftNode GetGift(int id)
    {
        foreach (KeyValuePair<GuiGift.characterSlot, HashSet<GiftNode>> slot in gifts)
        {
            foreach (GiftNode node in slot.Value)
            {
                if (node.id == id)
                {
                    return node;
                }
            }
        }
        return null;
    }

    public GiftNode GetGift(GuiGift.characterSlot character, GuiGift.TreePosition position)
    {
        foreach (GiftNode node in gifts.GetValues(character, true))
        {
            if (node.slotChild == position)
            {
                return node;
            }
        }
        return null;
    }

    /// <summary>The tree node that holds the skill (by object, or by the skill's name).</summary>
    public GiftNode GetGift(RPGSkill skill)
    {
        if (skill == null)
        {
            return null;
        }
        foreach (KeyValuePair<GuiGift.characterSlot, HashSet<GiftNode>> slot in gifts)
        {
            foreach (GiftNode node in slot.Value)
            {
                if (node.skills.Contains(skill) || node.skillsNames.Contains(skill.name))
                {
                    return node;
                }
            }
        }
        return null;
    }

    #endregion

    #region Scene objects

    /// <summary>Checkpoints, animator zones, wreck spawners and saveable guids of the map.</summary>
    private void CollectSceneObjects()
    {
        playerRespawners.Clear();
        playerRespawners.AddRange(FindObjectsOfType<PlayerRespawner>());

        animatorZones.Clear();
        animatorZones.AddRange(FindObjectsOfType<AnimatorZone>());

        wreckSpawners.Clear();
        wreckSpawners.AddRange(FindObjectsOfType<WreckSpawner>());

        initialGuids.Clear();
        foreach (UniqueMonoBehaviour unique in FindObjectsOfType<UniqueMonoBehaviour>())
        {
            if (!string.IsNullOrEmpty(unique.guid) && !initialGuids.ContainsKey(unique.guid))
            {
                initialGuids.Add(unique.guid, unique.GetInstanceID());
            }
        }

        // Helpers register in their Start; the ones the map holds are known from the start on.
        foreach (Helper helper in FindObjectsOfType<Helper>())
        {
            _AddHelper(helper);
        }
    }

    /// <summary>A pumpkin for the pumpkin hex, chosen at random; null when none is set.</summary>
    public GameObject GetRandomPumpkinHex()
    {
        if (hexPumpkinActors == null || hexPumpkinActors.Length == 0)
        {
            return null;
        }
        return hexPumpkinActors[Random.Range(0, hexPumpkinActors.Length)];
    }

    #endregion

    #region Hit effect throttles

    private float m_hitFXTimer;
    private float m_hitObjectFXTimer;
    private float m_deathFXTimer;

    // Each spawned effect adds its throttle value and the timers run down with game time, so at
    // most Max*FXs effects of a kind start within one throttle period.
    public float GetHitFXTimer()
    {
        return m_hitFXTimer;
    }

    public void IncreaseHitFXTimer()
    {
        m_hitFXTimer += PlatformSettings.HitFXThrottle;
    }

    public float GetHitObjectFXTimer()
    {
        return m_hitObjectFXTimer;
    }

    public void IncreaseHitObjectFXTimer()
    {
        m_hitObjectFXTimer += PlatformSettings.HitObjectFXThrottle;
    }

    public float GetDeathFXTimer()
    {
        return m_deathFXTimer;
    }

    public void IncreaseDeathFXTimer()
    {
        m_deathFXTimer += PlatformSettings.DeathFXThrottle;
    }

    #endregion
}
