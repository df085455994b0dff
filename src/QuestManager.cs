/*
 * Keeps the game's single persistent quest registry: quests and quest helpers by id, their numeric
 * states, which quest is active, and where their markers appear. Awake builds the id lookups and
 * takes a snapshot of starting states, which ClearQuestManager later copies back. A second manager
 * only hands its unknown helpers to the first one and then destroys itself. SetQuestState and
 * SetQuestActive raise changeQuestState and questChanged for listeners, while helper changes raise
 * nothing. Serialize and Deserialize save and restore states by id, and Deserialize leaves the
 * changeQuestState broadcast to Update, which waits until the minimap exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[AddComponentMenu("Example Studio/RPG/Quest Manager")]
public class QuestManager : MonoBehaviour, brireto.ISerializable
{
  /// <summary>
  /// Singleton slot, assigned by the first Awake and returned by Instance.
  /// </summary>
  private static QuestManager m_instance = null;
  public delegate void ChangeQuestStateDelegate();
  public delegate void QuestChangedDelegate();

  /// <summary>
  /// Quest states as the scripts use them: 1 while the quest is hidden, 2 for its first active
  /// step, 3 for the step after it.
  /// </summary>
  public enum STATE
  {
    HIDDEN = 1,
    ACTIVE = 2,
    SUCCEEDED = 3,
  }

  public GameObject questMarker;

  [HideInInspector]
  public List<Quest> _quests = new List<Quest>();
  [HideInInspector]
  public List<QuestHelper> _questsHelpers = new List<QuestHelper>();
  [HideInInspector]
  public List<Quest> showQuests = new List<Quest>();
  [HideInInspector]
  public List<Quest> _mainQuests = new List<Quest>();

  /// <summary>
  /// Raised by SetQuestState, and once by Update after a load.
  /// </summary>
  [HideInInspector]
  public ChangeQuestStateDelegate changeQuestState;
  /// <summary>
  /// Raised when SetQuestActive changes a quest's Active flag.
  /// </summary>
  [HideInInspector]
  public QuestChangedDelegate questChanged;

  /// <summary>
  /// Starting id and state of each quest and helper, taken in Awake before any change;
  /// ClearQuestManager copies these back.
  /// </summary>
  private SerializableQuest[] m_questDefault;
  private SerializableQuest[] m_questHelperDefault;

  protected AudioSource m_questUpdateSound = null;
  protected AudioSource m_questCompletedSound = null;

  /// <summary>
  /// Lookups by id. m_quests is filled from _quests in Awake and serves GetQuest, Serialize and
  /// Deserialize. FindQuest and the activation methods walk _quests instead.
  /// </summary>
  private Dictionary<string, Quest> m_quests = new Dictionary<string, Quest>();
  private Dictionary<string, QuestHelper> m_questHelpers = new Dictionary<string, QuestHelper>();

  /// <summary>
  /// Holds at most one spawned 3D marker per world transform, so the same transform can later find
  /// and destroy it.
  /// </summary>
  private Dictionary<Transform, GameObject> m_questMarker3d = new Dictionary<Transform, GameObject>();
  /// <summary>
  /// Maps each cenotaph to (quest id, state) pairs for ShowQuestMarker; one cenotaph can hold
  /// several pairs.
  /// </summary>
  private MultiMap<GuiRaidMenu.CenotaphIdentification, raidQuestMarkerStruct> m_raidQuestMarker 
    = new MultiMap<GuiRaidMenu.CenotaphIdentification, raidQuestMarkerStruct>();
  /// <summary>
  /// Maps each map to (helper id, state) pairs for ShowQuestHelperMarker.
  /// </summary>
  private MultiMap<GuiRaidMenu.MapIdentification, raidQuestMarkerStruct> m_raidQuestHelperMarker
    = new MultiMap<GuiRaidMenu.MapIdentification, raidQuestMarkerStruct>();

  /// <summary>
  /// Set by Deserialize. Update then fires changeQuestState once, as soon as the minimap controller
  /// exists and a listener is attached.
  /// </summary>
  private bool m_refreshQuestStats = false;
  private bool m_activateMainQuest = false;
  /// <summary>
  /// Entries here hide a marker in CanShowMarker, while entries in m_cenotaphQuestMarkers are what
  /// allow one in CanShowCenotaphMarker.
  /// </summary>
  private List<QuestMarkerList.QuestMarkerEntry> m_noMarkerQuests = new List<QuestMarkerList.QuestMarkerEntry>();
  private List<QuestMarkerList.QuestCenotaphMarkerEntry> m_cenotaphQuestMarkers = new List<QuestMarkerList.QuestCenotaphMarkerEntry>();

  protected QuestManager()
  {
  }

  void Awake()
  {
    // A later manager: only helper ids the first manager lacks are copied into it, with their raid
    // markers and default states, and then this object is destroyed.
    if (m_instance)
    {
      foreach (QuestHelper helper in _questsHelpers)
      {
        if (m_instance.FindQuestHelper(helper.id) == null)
        {
          m_instance.AddQuestHelper(helper);
          foreach (QuestHelperRaidMarker id in helper.mapId)
          {
            m_instance.m_raidQuestHelperMarker.Add(id.mapIdentificator, new raidQuestMarkerStruct { id = helper.id, state = id.state });
          }
          SerializableQuest helperDefault = new SerializableQuest();
          helperDefault.state = helper.state;
          helperDefault.id = helper.id;
          // Appending to the default array lets ClearQuestManager also reset helpers that came
          // from a later manager.
          m_instance.m_questHelperDefault = m_instance.m_questHelperDefault.Concat(new SerializableQuest[] { helperDefault }).ToArray();
        }
      }
      GameObject.Destroy(this.gameObject);
    }
    else
    {
      m_instance = this;
      // Unity's DontDestroyOnLoad acts only on root objects, so the manager is detached from any
      // parent first.
      transform.parent = null;
      DontDestroyOnLoad(this);

      int i = 0;
      m_questDefault = new SerializableQuest[_quests.Count];
      foreach (Quest quest in _quests)
      {
        m_questDefault[i] = new SerializableQuest();
        m_questDefault[i].state = quest.state;
        m_questDefault[i].id = quest.id;
        m_questDefault[i].completed = false;
        m_questDefault[i].failed = false;  
        // Every map id listed under one of a quest's state entries becomes a raid marker for that
        // quest at that state.
        foreach(QuestStateInfo stateInfo in quest.stateText)
        {
          foreach (GuiRaidMenu.CenotaphIdentification id in stateInfo.mapId)
          {            
            m_raidQuestMarker.Add(id, new raidQuestMarkerStruct { id = quest.id, state = stateInfo.state });
          }
        }
        ++i;
      }
      i = 0;
      m_questHelperDefault = new SerializableQuest[_questsHelpers.Count];
      foreach (QuestHelper helper in _questsHelpers)
      {
        m_questHelperDefault[i] = new SerializableQuest();
        m_questHelperDefault[i].state = helper.state;
        m_questHelperDefault[i].id = helper.id;
        foreach (QuestHelperRaidMarker id in helper.mapId)
        {
            m_raidQuestHelperMarker.Add(id.mapIdentificator, new raidQuestMarkerStruct { id = helper.id, state = id.state });
        }
        ++i;
      }
    }

    // Dictionary.Add throws on a repeated key, so quest ids in _quests must be unique. Repeated
    // helper ids are skipped, and the first one is kept.
    foreach (Quest quest in _quests)
    {
      m_quests.Add(quest.id, quest);
    }
    foreach (QuestHelper helper in _questsHelpers)
    {
      if (!m_questHelpers.ContainsKey(helper.id))
      {
        m_questHelpers.Add(helper.id, helper);
      }
    }
  }

  void Start()
  {
  }

  void Update()
  {
    // Both the listener and the minimap controller must exist before the deferred refresh fires.
    // Until then the flag stays set and the check repeats each frame.
    if (m_refreshQuestStats && changeQuestState != null)
    {
      if (MiniMapConroller.Instance != null)
      {
        m_refreshQuestStats = false;
        changeQuestState();
      }
    }
    // Main-quest activation waits until no dialogue is running.
    if (m_activateMainQuest && !Script.dialogue.isDialogue)
    {
      SetNewActiveQuest();
      m_activateMainQuest = false;
    }
  }

  public static QuestManager Instance
  {
    get
    {
      if (m_instance == null)
      {
      }
      return m_instance;
    }
  }

  /// <summary>
  /// Awake of the clone assigns m_instance, so a later call returns at the first check.
  /// </summary>
  public static void Initialize(QuestManager prefab)
  {
    // Check existing
    if (m_instance != null || prefab == null)
    {
      return;
    }

    // Instantiate and persist
    DontDestroyOnLoad(Instantiate(prefab) as QuestManager);
  }

  /// <summary>
  /// Returns -1 for an unknown id. A null id makes ContainsKey throw, unlike GetQuest.
  /// </summary>
  public int GetQuestState(string id)
  {
    int state = -1;
    if (m_quests.ContainsKey(id))
    {
      state = m_quests[id].state;
    }

    return state;
  }

  public int GetQuestHelperState(string id)
  {
    int state = -1;
    QuestHelper helper = null;
    if (m_questHelpers.TryGetValue(id, out helper))
    {
      state = helper.state;
    }

    return state;
  }

  public Boolean HasQuestHelper(string id)
  {
    return m_questHelpers.ContainsKey(id);
  }

  /// <summary>
  /// Fires changeQuestState on every successful write, even when the value is unchanged. An unknown
  /// id returns false and raises no event.
  /// </summary>
  public Boolean SetQuestState(string id, int value)
  {
    Quest quest = null;
    if (m_quests.ContainsKey(id))
    {
      quest = m_quests[id];
    }
    if (quest != null)
    {
      quest.state = value;

      if (changeQuestState != null)
      {
        changeQuestState();
      }
      return true;
    }
    return false;
  }

  /// <summary>
  /// The transform goes to the first QuestStateInfo of the named quest whose state equals
  /// questState; an unknown quest or state is ignored without notice.
  /// RemoveQuestStateMarkerPosition repeats this lookup, so both calls need the same name and
  /// state.
  /// </summary>
  public void AddQuestStateMarkerPosition(string questName, int questState,  Transform markerPositionTransform)
  {
    Quest unquest = null;
    QuestStateInfo unqueststate = null;

    unquest = GetQuest(questName);

    if(unquest != null)
    {
      foreach(QuestStateInfo info in unquest.stateText)
      {
        if(info.state.Equals(questState))
        {
          unqueststate = info;
          break;
        }
      }

      if(unqueststate != null)
      {
        unqueststate.questMarker.Add(markerPositionTransform);
      }
    }
  }

  public void RemoveQuestStateMarkerPosition(string questName, int questState, Transform markerPositionTransform)
  {
    Quest unquest = null;
    QuestStateInfo unqueststate = null;

    unquest = GetQuest(questName);

    if (unquest != null)
    {
      foreach (QuestStateInfo info in unquest.stateText)
      {
        if (info.state.Equals(questState))
        {
          unqueststate = info;
          break;
        }
      }

      if (unqueststate != null)
      {
        unqueststate.questMarker.Remove(markerPositionTransform);
      }
    }
  }

  /// <summary>
  /// Unlike SetQuestState, this raises no event for helper changes.
  /// </summary>
  public Boolean SetQuestHelperState(string id, int value)
  {
    QuestHelper helper = null;
    if (m_questHelpers.TryGetValue(id, out helper))
    {
      helper.state = value;
      return true;
    }
    return false;
  }

  /// <summary>
  /// A transform that already has a marker is skipped, so repeated calls spawn nothing.
  /// </summary>
  public void CreateQuestMarker3D(GameObject graphics, Transform objectInWorld)
  {
    if (m_questMarker3d.ContainsKey(objectInWorld))
    {
      return;
    }

    // The clone is created at the origin with no parent. SetParent with worldPositionStays false
    // keeps that zero local offset, so the marker lands on the parent's pivot: over an Actor's
    // head marker, or on the object itself.
    GameObject newObject = Instantiate(graphics,new Vector3(0,0,0),Quaternion.identity);
    Actor actorInWorld = objectInWorld.gameObject.GetComponent<Actor>();
    if (actorInWorld != null)
    {
      newObject.transform.SetParent(actorInWorld.GetBodyMarker(Actor.BodyMarker.OverHead), false);
    }
    else
    {
      newObject.transform.SetParent(objectInWorld, false);
    }

    m_questMarker3d.Add(objectInWorld, newObject);
  }

  public void DestroyQuestMarker3D(Transform objectInWorld)
  {
    GameObject markerObject = null;
    if (!m_questMarker3d.TryGetValue(objectInWorld, out markerObject))
    {
      return;
    }
    // The entry is removed before the destroy, so a later CreateQuestMarker3D for the same
    // transform spawns a fresh marker.
    m_questMarker3d.Remove(objectInWorld);
    GameObject.Destroy(markerObject);
  }

  /// <summary>
  /// The new quest starts at state 0 and goes into _quests, and into _mainQuests for main quests.
  /// m_quests is not touched, so GetQuest does not return it, while FindQuest and
  /// SetQuestActive(string, bool) do.
  /// </summary>
  public void CreateQuest(string id, bool isMain)
  {
    Quest newQuest = new Quest();
    newQuest.state = 0;
    newQuest.id = id;

    if (!_quests.Contains(newQuest))
    {
      _quests.Add(newQuest);
    }

    if (isMain)
    {
      _mainQuests.Add(newQuest);
    }
  }

  public Quest GetQuest(string name)
  {
    Quest quest = null;
    if (name != null && m_quests.ContainsKey(name))
    {
      quest = m_quests[name];
    }

    return quest;
  }

  /// <summary>
  /// DeactivateAllQuests runs first, so after this call at most one quest in _quests has Active
  /// set. A null quest returns false and changes nothing.
  /// </summary>
  public Boolean SetQuestActive(Quest quest)
  {
    if (quest != null)
    {
      DeactivateAllQuests();
      quest.Active = true;
      activeQuest = quest;

      if(questChanged != null)
      {
          questChanged();
      }
      return true;
    }
    return false;
  }

  public Boolean SetQuestActive(string id, Boolean value)
  {
    for (int i = 0; i < _quests.Count; ++i)
    {
      if (_quests[i].id == id)
      {
        Quest quest = _quests[i];
        // When the flag already matches, nothing changes and no event fires, yet the call returns
        // true because the quest was found. SetNewActiveQuest counts that as success and stops
        // searching.
        if (quest.Active != value)
        {
          DeactivateAllQuests();
          quest.Active = value;

          if(value)
          {
            activeQuest = quest;          
          }
          else
          {
            activeQuest = null;
          }
          
          if(questChanged != null)
          {
              questChanged();
          }
        }
        return true;
      }
    }
    
    return false;
  }

  /// <summary>
  /// Main quests are tried in list order, and the first one that is not completed, not failed and
  /// shown becomes active. Nothing happens while activeQuest is non-null.
  /// </summary>
  public void SetNewActiveQuest()
  {
    if (IsActiveQuest())
    {
      return;
    }

    foreach (Quest quest in _mainQuests)
    {
      if(quest.Completed || quest.Failed || !quest.show)
      {
        continue;
      }
      
      if (SetQuestActive(quest.id, true))
      {
        break;
      }
    }
  }

  public void DeactivateAllQuests()
  {
    for (int i = 0; i < _quests.Count; ++i)
    {
      _quests[i].Active = false;
    }
    
    // Also clears the stored active id, so activeQuest reads null afterwards.
    activeQuest = null;
  }

  /// <summary>
  /// Goes through the activeQuest getter, so a quest that completed or failed while active counts
  /// as no active quest.
  /// </summary>
  public Boolean IsActiveQuest()
  {
    if (activeQuest != null)
    {
      return true;
    }
    return false;
  }

  /// <summary>
  /// Quests and helpers with no default entry keep their current state. DeactivateAllQuests clears
  /// Active for _quests, and completed and failed are reset only for quests that have a default
  /// entry.
  /// </summary>
  public void ClearQuestManager()
  {
    DeactivateAllQuests();
    foreach (Quest quest in m_quests.Values)
    {
      foreach(SerializableQuest qefault in m_questDefault)
      {
        if (quest.id == qefault.id)
        {
          quest.state = qefault.state;
          quest.Completed = false;
          quest.Failed = false;
          break;
        }
      }
    }
    foreach (QuestHelper helper in m_questHelpers.Values)
    {
      foreach (SerializableQuest qhelpefault in m_questHelperDefault)
      {
        if (helper.id == qhelpefault.id)
        {
          helper.state = qhelpefault.state;
          break;
        }
      }
    }
  }

  /// <summary>
  /// Only the active quest's id is kept. Serialize writes it, and each read of activeQuest resolves
  /// it against m_quests.
  /// </summary>
  private static string m_activeQuestName;

  public static Quest activeQuest
  {
    get
    {
      if (Instance != null)
      {
        Quest quest = Instance.GetQuest(m_activeQuestName);
        // A recorded quest that is unknown, failed or completed reads as no active quest, but the
        // stored id is not cleared.
        if (quest == null || quest.Failed || quest.Completed)
        {
          return null;
        }
        return quest;
      }
      return null;
    }
    set
    {
      if (value != null)
      {
        m_activeQuestName = value.id;
      }
      else
      {
        m_activeQuestName = string.Empty;
      }
    }
  }

  /// <summary>
  /// Replacing the dictionary changes what GetQuest, Serialize and Deserialize see, but not
  /// _quests.
  /// </summary>
  public Dictionary<string, Quest> quests
  {
    get
    {
      return m_quests;
    }
    set
    {
      m_quests = value;
    }
  }

  // returns true, if we are in raid, and raid has some mapped quest, false otherwise
  public bool ShowQuestMarker(string mapPath, GuiRaidMenu.CenotaphIdentification cenotaphId = GuiRaidMenu.CenotaphIdentification.None)
  {
    // Known map paths translate to a cenotaph, and two later-chapter paths reuse FallenEaglePass
    // and LowerKyallisar. For example, "ch6_lower_kyallisar_des" yields LowerKyallisar, just as
    // "ch4_lower_kyallisar" does. An unknown path leaves None, which only a non-None cenotaphId
    // argument can replace.
    var cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.None;
    switch (mapPath)
    {
      case "ch1_sacred_tombs":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.SacredTombs;
        break;
      case "ch1_house_cellar":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.HouseCellar;
        break;
      case "ch1_thole":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Thole;
        break;
      case "ch1_burial_grounds":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.BurialGrounds;
        break;
      case "ch1_crypts":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Catacombs;
        break;
      case "ch1_lower_crypts":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.LowerCatacombs;
        break;
      case "ch2_outlands":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Outlands;
        break;
      case "ch2_oasis":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Oasis;
        break;
      case "ch2_broken_spear_pass":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.BrokenSpearPass;
        break;
      case "ch3_border_camp":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.BorderCamp;
        break;
      case "ch3_hermits_cavern":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.HermitCavern;
        break;
      case "ch3_taymurian_wilds2":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.MoonWilds;
        break;
      case "ch3_duratyr":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Duratyr;
        break;
      case "ch3_ziggurat_of_the_sun":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Ziggurat;
        break;
      case "ch4_fallen_eagle_pass":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.FallenEaglePass;
        break;
      case "ch4_lower_kyallisar":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.LowerKyallisar;
        break;
      case "ch4_sewers":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Sewers;
        break;
      case "ch4_sewers2":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Sewers2;
        break;
      case "ch5_wastes":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Wastes;
        break;
      case "ch5_border_defences":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.BorderDefences;
        break;
      case "ch5_red_smoke_mountain":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.RedSmokeMountain;
        break;
      case "ch5_ice_caverns":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.IceCaverns;
        break;
      case "ch5_oracle":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.Oracle;
        break;
      case "ch6_fallen_eagle_pass_des":
      cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.FallenEaglePass;
      break;
      case "ch6_lower_kyallisar_des":
        cenotaphIdentification = GuiRaidMenu.CenotaphIdentification.LowerKyallisar;
        break;
    }

    if (cenotaphId != GuiRaidMenu.CenotaphIdentification.None)
      cenotaphIdentification = cenotaphId;

    if (cenotaphIdentification == GuiRaidMenu.CenotaphIdentification.None)
    {
      return false;
    }
    if (m_raidQuestMarker.ContainsKey(cenotaphIdentification))
    {
      var questsInCenotaph = m_raidQuestMarker.GetValues(cenotaphIdentification, false);
      foreach (var quest in questsInCenotaph)
      {
        var mainQuest = GetQuest(quest.id);
        // A marker shows only when a mapped quest is at exactly the mapped state and has its
        // Active flag set; the first match returns true.
        if (mainQuest.state == quest.state && mainQuest.Active == true)
          return true;
      }
    }
    return false;
  }

  /// <summary>
  /// True when a helper mapped to this map currently has the mapped state. An unknown helper reads
  /// as -1 from GetQuestHelperState.
  /// </summary>
  public bool ShowQuestHelperMarker(GuiRaidMenu.MapIdentification mapId)
  {
    if (m_raidQuestHelperMarker.ContainsKey(mapId))
    {
      var questsInCenotaph = m_raidQuestHelperMarker.GetValues(mapId, false);
      foreach (var quest in questsInCenotaph)
      {
        var mainQuest = GetQuestHelperState(quest.id);
        if (mainQuest == quest.state)
          return true;
      }
    }
    return false;
  }

  public void PlayQuestUpdate()
  {
    if (m_questUpdateSound)
    {
      m_questUpdateSound.Play();
    }
  }

  public void PlayQuestCompleted()
  {
    if (m_questCompletedSound)
    {
      m_questCompletedSound.Play();
    }
  }

  /// <summary>
  /// Each sound is cloned once from Game's source and parented under the manager, so it persists
  /// with it. It is stopped at once, so it plays only through PlayQuestUpdate or
  /// PlayQuestCompleted. Calls made before Game.Instance exists do nothing, and the method can be
  /// called again later.
  /// </summary>
  public void InitializeQuestSound()
  {
    if (Game.Instance != null && Game.Instance.questUpdate)
    {
      if (m_questUpdateSound == null)
      {
        m_questUpdateSound = Instantiate(Game.Instance.questUpdate) as AudioSource;
        m_questUpdateSound.transform.SetParent(this.gameObject.transform);
        m_questUpdateSound.Stop();
      }
    }
    if (Game.Instance != null && Game.Instance.questCompleted)
    {
      if (m_questCompletedSound == null)
      {
        m_questCompletedSound = Instantiate(Game.Instance.questCompleted) as AudioSource;
        m_questCompletedSound.transform.SetParent(this.gameObject.transform);
        m_questCompletedSound.Stop();
      }
    }
  }

  /// <summary>
  /// Builds one text line per quest and per helper, holding id and state.
  /// </summary>
  public void LogQuestManager()
  {
    string log = string.Empty;

    foreach (Quest quest in m_quests.Values)
    {
      log = log + " Quest State Name: " + quest.id + " state: " + quest.state;
      log += "\n";
    }

    foreach (QuestHelper helper in m_questHelpers.Values)
    {
      log = log + " Quest State Name: " + helper.id + " state: " + helper.state;
      log += "\n";
    }
  }

  /// <summary>
  /// Saves from m_quests, not _quests, in dictionary enumeration order. Helpers are saved as new
  /// QuestHelper objects that hold only id, state and group, so their map markers are not part of
  /// the save.
  /// </summary>
  public virtual Boolean Serialize(ref SaveList data)
  {
    int i = 0;
    SerializeStorage serData = new SerializeStorage();
    serData.quests = new SerializableQuest[m_quests.Count];
    foreach (Quest quest in m_quests.Values)
    {
      serData.quests[i] = new SerializableQuest();
      serData.quests[i].state = quest.state;
      serData.quests[i].id = quest.id;
      serData.quests[i].completed = quest.Completed;
      serData.quests[i].active = quest.Active;
      serData.quests[i].failed = quest.Failed;
      serData.quests[i].dbgInfo = quest.debugInfo;
      ++i;
    }
    i = 0;
    serData.questHelpers = new QuestHelper[m_questHelpers.Count];
    foreach (QuestHelper quest in m_questHelpers.Values)
    {
      serData.questHelpers[i] = new QuestHelper();
      serData.questHelpers[i].id = quest.id;
      serData.questHelpers[i].state = quest.state;
      serData.questHelpers[i].group = quest.group;
      ++i;
    }

    serData.activeQuestName = m_activeQuestName;
    return Serialization.Serialize(serData, ref data);
  }

  public virtual Boolean Deserialize(ref SaveList data)
  {
    SerializeStorage serData;
    if ((serData = Serialization.Deserialize<SerializeStorage>(ref data)) != null)
    {
      // Only ids already in m_quests are restored. Saved ids with no match are dropped, and quests
      // missing from the save keep their current values.
      foreach (SerializableQuest savedQuest in serData.quests)
      {
        if (m_quests.ContainsKey(savedQuest.id))
        {
          Quest quest = m_quests[savedQuest.id];
          quest.state = savedQuest.state;
          quest.Completed = savedQuest.completed;
          quest.Active = savedQuest.active;
          quest.Failed = savedQuest.failed;
          quest.debugInfo = savedQuest.dbgInfo;
        }
      }

      foreach (QuestHelper questHelpers in serData.questHelpers)
      {
        if (m_questHelpers.ContainsKey(questHelpers.id))
        {
          QuestHelper helpers = m_questHelpers[questHelpers.id];
          helpers.state = questHelpers.state;
        }
      }

      // The changeQuestState broadcast waits for Update, which in turn waits for the minimap
      // controller.
      m_refreshQuestStats = true;
      // A save without a name keeps the current active quest id.
      if (serData.activeQuestName != null)
      {
        m_activeQuestName = serData.activeQuestName;
      }

      GuiJournal.Instance.LoadQuests();

      return true;
    }

    return false;
  }

  /// <summary>
  /// Linear search over _quests, so it also finds quests added by CreateQuest, which GetQuest does
  /// not.
  /// </summary>
  public Quest FindQuest(string id)
  {
    for(int i = 0; i < _quests.Count; ++i)
    {
      if(_quests[i].id == id)
      {
        return _quests[i];
      }
    }

    return null;
  }

  protected QuestHelper FindQuestHelper(string id)
  {
    QuestHelper helper = null;

    m_questHelpers.TryGetValue(id, out helper);

    return helper;
  }
  
  /// <summary>
  /// Stores a copy with its own mapId list, so later edits to the source helper or its list do not
  /// reach the stored one. An id already present keeps its existing entry.
  /// </summary>
  protected void AddQuestHelper(QuestHelper q)
  {
    if(q == null)
    {
      return;
    }

    QuestHelper newHelper = new QuestHelper();
    newHelper.group = q.group;
    newHelper.id = q.id;
    newHelper.state = q.state;
    newHelper.mapId = new List<QuestHelperRaidMarker>(q.mapId);

    if(!m_questHelpers.ContainsKey(q.id))
    {
      m_questHelpers.Add(q.id, newHelper);
    }
  }

  /// <summary>
  /// Each entry is added once, by the entry type's equality; ClearNoMarkerQuestList empties the
  /// list.
  /// </summary>
  public void AddNoMarkerQuest(QuestMarkerList.QuestMarkerEntry noMarkerQuest)
  {
    if(!m_noMarkerQuests.Contains(noMarkerQuest))
    {
      m_noMarkerQuests.Add(noMarkerQuest);
    }
  }

  public void ClearNoMarkerQuestList()
  {
    m_noMarkerQuests.Clear();
  }

  public void AddCenotaphQuestMarker(QuestMarkerList.QuestCenotaphMarkerEntry cenotaphQuestMarker)
  {
    if (!m_cenotaphQuestMarkers.Contains(cenotaphQuestMarker))
    {
      m_cenotaphQuestMarkers.Add(cenotaphQuestMarker);
    }
  }

  public void ClearCenotaphQuestMarkerList()
  {
    m_cenotaphQuestMarkers.Clear();
  }

  /// <summary>
  /// Any entry with the same quest name and state, whose map equals the given map or is "all_maps",
  /// hides the marker. For example, an entry ("q", 2, "all_maps") makes CanShowMarker("town", "q",
  /// 2) false, while state 3 still returns true.
  /// </summary>
  public bool CanShowMarker(string map, string questName, int state)
  {
    for(int i = 0; i < m_noMarkerQuests.Count; ++i)
    {

      if (m_noMarkerQuests[i].questName == questName && m_noMarkerQuests[i].state == state && (m_noMarkerQuests[i].map == map || m_noMarkerQuests[i].map == "all_maps"))
      {
        return false;
      }
    }
    return true;
  }

    /// <summary>
    /// Works the opposite way to CanShowMarker: the marker shows only when an entry matches name,
    /// state and dialogue id, so an empty list shows none.
    /// </summary>
    public bool CanShowCenotaphMarker(string questName, int state, int dialogueId)
    {
        for (int i = 0; i < m_cenotaphQuestMarkers.Count; ++i)
        {
            if (m_cenotaphQuestMarkers[i].questName == questName && m_cenotaphQuestMarkers[i].state == state && m_cenotaphQuestMarkers[i].dialogueId == dialogueId)
            {
                return true;
            }
        }
        return false;
    }

  /// <summary>
  /// A quest or helper id, and the state at which its raid marker is shown.
  /// </summary>
  private struct raidQuestMarkerStruct
  {
    public string id;
    public int state;
  }

  /// <summary>
  /// Used both for save data and for the default snapshot. The snapshot fills only id and state,
  /// plus completed and failed for quests.
  /// </summary>
  [Serializable]
  [FullSerializer.fsObject("v1")]
  public class SerializableQuest
  {
    public string id;
    public int state;
    public bool active;
    public bool completed;
    public bool failed;
    public string dbgInfo = string.Empty;
  }

  /// <summary>
  /// Root object that Serialize writes and Deserialize reads; the fsObject attribute tags it with a
  /// version for FullSerializer.
  /// </summary>
  [Serializable]
  [FullSerializer.fsObject("v1")]
  public class SerializeStorage
  {
    public SerializableQuest[] quests;
    public QuestHelper[] questHelpers;
    public string activeQuestName;
  }
}
