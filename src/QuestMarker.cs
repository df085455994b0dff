/*
 * Attaches quest-state markers to a scene object. On Awake, and on each SetQuest or
 * SetQuestCenotaph call, it registers its transform with QuestManager for every listed quest
 * state. On destroy it unregisters them and removes its minimap entry. Despawn marks the marker so
 * that later SetQuest calls are ignored.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct QuestMarkerContainer
{
  public string questName;
  public int questState;
  public int id;

  public QuestMarkerContainer(string questName, int questState)
  {
    this.questName = questName;
    this.questState = questState;
      this.id = 0;
  }
}

public class QuestMarker : MonoBehaviour
{
  private bool m_isRegister = false;
  private bool m_wasDespawned = false;
  public List<QuestMarkerContainer> quest = new List<QuestMarkerContainer>();

  private void Awake()
  {
    RegisterMarker();
  }

  private void Start()
  {
  }

  private void Update()
  {
  }

  /// <summary>
  /// Assumes the minimap controller exists, whereas OnDestroy checks first.
  /// </summary>
  public void Despawn()
  {
    m_wasDespawned = true;
    MiniMapConroller.Instance.DestroyQuestInMinimap(this.gameObject.transform, null);
  }

  private void OnDestroy()
  {
    if (MiniMapConroller.Instance != null)
    {
      m_wasDespawned = true;
      MiniMapConroller.Instance.DestroyQuestInMinimap(this.gameObject.transform, null);
    }

    UnregisterMarker();
  }

  public void SetQuest(string name, int state)
  {
    if (!m_wasDespawned)
    {
      QuestMarkerContainer newQuest;
      newQuest = new QuestMarkerContainer();
      newQuest.questName = name;
      newQuest.questState = state;
      quest.Add(newQuest);
      RegisterMarker();
    }
  }

    public void SetQuestCenotaph(string name, int state, int dialogueId)
    {
        if (!m_wasDespawned)
        {
            QuestMarkerContainer newQuest;
            newQuest = new QuestMarkerContainer();
            newQuest.questName = name;
            newQuest.questState = state;
            newQuest.id = dialogueId;
            quest.Add(newQuest);
            RegisterMarker();
        }
    }

    /// <summary>
    /// Walks the whole list, so entries registered earlier are added again on every call.
    /// </summary>
    public void RegisterMarker()
  {
    m_isRegister = true;
    if (quest != null)
    {
      foreach (QuestMarkerContainer aQuest in quest)
      {
        QuestManager.Instance.AddQuestStateMarkerPosition(aQuest.questName, aQuest.questState, this.gameObject.transform);
      }      
    }
  }

  /// <summary>
  /// m_isRegister prevents removing positions that were never added.
  /// </summary>
  public void UnregisterMarker()
  {
    if (m_isRegister && quest != null)
    {
      foreach (QuestMarkerContainer aQuest in quest)
      {
        QuestManager.Instance.RemoveQuestStateMarkerPosition(aQuest.questName, aQuest.questState, this.gameObject.transform);
      }
      m_isRegister = false;
    }
  }
}
