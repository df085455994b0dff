/*
 * Keeps the on-screen record for the active quest in step with QuestManager and moves that quest's
 * minimap markers. RefreshQuest, subscribed in Start to the manager's state and change events,
 * first destroys every record. It then swaps old markers for the current state's markers, or for
 * the game's default markers, and creates one record if the quest's current state is listed.
 * Update counts down the per-quest update timers in showedQuests and drops entries that are no
 * longer shown, or whose timer ran out while the quest was not active. DestroyRecord also serves
 * as each record's markedForDeletion handler.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class GuiQuickQuest : MonoBehaviour
{

    #region Public
    public GameObject questRecord;
    #endregion

    #region Private
    /// <summary>
    /// Maps quest id to record object. RefreshQuest empties it every time, before adding the active
    /// quest's record.
    /// </summary>
    private Dictionary<string, GameObject> m_questRecordInstances = new Dictionary<string, GameObject>();
    /// <summary>
    /// Only RefreshQuest raises this count and only DestroyRecord lowers it.
    /// </summary>
    private int m_countVisibleQuest = 0;

    /// <summary>
    /// Scratch reference to the current item of Update's loop.
    /// </summary>
    private Quest m_showQuest;
    /// <summary>
    /// The previous active quest, used to remove its markers once another quest becomes active.
    /// </summary>
    private Quest m_lastActiveQuest;
   
    /// <summary>
    /// Removals are gathered here and applied after the loop, so showedQuests is not changed by
    /// removal while it is being iterated.
    /// </summary>
    private List<Quest> m_toRemove = new List<Quest>();
  
    #endregion

    #region Hiden
    [HideInInspector]
    public int activeQuestSaveInfo = -1;

    /// <summary>
    ///  Shown quests, when try to complete new info - we aim on multiple shows 
    /// </summary>
    [HideInInspector]
    public List<Quest> showedQuests = new List<Quest>();
    #endregion
    

    protected void Start()
    {
        if (QuestManager.Instance)
        {
            QuestManager.Instance.changeQuestState += RefreshQuest;
            QuestManager.Instance.questChanged += RefreshQuest;
        }

        // Reset hides the panel, and a later RefreshQuest that creates a record shows it again.
        Reset();
    }

    protected void Update()
    {
        for (int i = 0; i < showedQuests.Count; i++)
        {
            m_showQuest = showedQuests[i];
            if (!m_showQuest.show)
            {
                // If showed -> remove from list
                m_toRemove.Add(m_showQuest);
                continue;
            }

            // For example, an updateTimer of 2 drops by frame time. When it reaches zero while the
            // quest is not active, all records are rebuilt and the quest leaves the list.
            // RefreshQuest may append to showedQuests here; the index loop rereads Count, so it
            // reaches the new item this frame.
            if (m_showQuest.show && m_showQuest.updateTimer > 0)
            {
                m_showQuest.updateTimer -= Time.deltaTime;
                if (m_showQuest.updateTimer <= 0 && !m_showQuest.Active)
                {
                    RefreshQuest();
                    m_toRemove.Add(m_showQuest);
                }
            }
        }

        if (m_toRemove.Count > 0)
        {
            for (int i = 0; i < m_toRemove.Count; i++)
            {
                showedQuests.Remove(m_toRemove[i]);
            }
            m_toRemove.Clear();
        }
    }

    private void OnDestroy()
    {
        if (QuestManager.Instance)
        {
            QuestManager.Instance.changeQuestState -= RefreshQuest;
            QuestManager.Instance.questChanged -= RefreshQuest;
        }
    }

    /// <summary>
    ///  Hides and clears the progress counter of the quest record
    /// </summary>
    /// <param name="id"></param>
    public void ClearQuestCounter(string id)
    {
        // Unknown ids are ignored.
        if (!m_questRecordInstances.ContainsKey(id))
        {
            return;
        }

        GameObject record = m_questRecordInstances[id];
        GuiQuestRecord cRec = record.GetComponent<GuiQuestRecord>();

        // Confirms the stored record belongs to this id before blanking its counter.
        if (cRec.questId == id)
        {
            cRec.questProgress.gameObject.SetActive(false);
            cRec.questProgress.text = String.Empty;

            cRec.Update();
        }
    }

    public void WipeFadingRecords()
    {
      // The values are copied first because DestroyRecord removes dictionary entries during the
      // loop.
      List<GameObject> objects = new List<GameObject>();
      objects.AddRange(m_questRecordInstances.Values);

      foreach (GameObject obj in objects)
      {
        GuiQuestRecord record = obj.GetComponent<GuiQuestRecord>();
        if (record.fading)
        {
          DestroyRecord(record.questId);
        }
      }
    }

    public GuiQuestRecord RecordFor(string questId)
    {
        if (!m_questRecordInstances.ContainsKey(questId))
        {
            return null;
        }

        GameObject record = m_questRecordInstances[questId];
        // A record Unity has already destroyed still compares as null here, so null is returned
        // for it.
        if (!record)
        {
            return null;
        }

        return record.GetComponent<GuiQuestRecord>();
    }
    public void DeactivateActiveQuestMarkers(Quest quest)
    {
        // Removes the minimap marker for every marker object of every state of the quest.
        foreach (var questState in quest.stateText)
        {
            foreach (var questMarker in questState.questMarker)
            {
                MiniMapConroller.Instance.DestroyQuestInMinimap(questMarker, questState);
            }
        }

    }


    public void RefreshQuest()
    {
        // Every record is destroyed and the dictionary cleared, so at most one record, for the
        // active quest, exists after a refresh.
        foreach (GameObject go in m_questRecordInstances.Values)
        {
            Destroy(go);
        }
        m_questRecordInstances.Clear();

        Quest activeQuest = QuestManager.activeQuest;
        if (activeQuest != null)
        {
            if (!showedQuests.Contains(activeQuest))
            {
                showedQuests.Add(activeQuest);
            }

            // Default markers are removed whenever an earlier active quest is known, even if it is
            // the same quest. They are re-created below only when the current state has no
            // non-null marker objects.
            if (m_lastActiveQuest != null)
            {
                if (Game.Instance.defaultMarker != null)
                {
                    MiniMapConroller.Instance.DestroyDefaultMarkerInMinimap(Game.Instance.defaultMarker);
                }

                if (Game.Instance.additionalDefaultMarkers != null)
                {
                    for (int i = 0; i < Game.Instance.additionalDefaultMarkers.Length; i++)
                    {
                        if (Game.Instance.additionalDefaultMarkers[i] != null)
                        {
                            MiniMapConroller.Instance.DestroyDefaultMarkerInMinimap(Game.Instance.additionalDefaultMarkers[i]);
                        }
                    }
                }
            }

            // The previous quest's markers are removed only when the active quest has changed. The
            // current quest's markers are removed in the loop below before being re-created.
            if (m_lastActiveQuest != null && activeQuest != m_lastActiveQuest)
            {
                foreach (var questState in m_lastActiveQuest.stateText)
                {
                    foreach (var questMarker in questState.questMarker)
                    {
                        MiniMapConroller.Instance.DestroyQuestInMinimap(questMarker, questState);
                    }
                }
            }

            m_lastActiveQuest = activeQuest;
        }

        // maxState ends as the highest state number in the quest's list, and activeState as the
        // entry whose state equals the quest's current state.
        int maxState = 0;
        QuestStateInfo activeState = null;

        if (activeQuest != null)
        {
            foreach (QuestStateInfo questState in activeQuest.stateText)
            {
                foreach (var questMarker in questState.questMarker)
                {
                    MiniMapConroller.Instance.DestroyQuestInMinimap(questMarker, questState);
                }

                if (questState.state == activeQuest.state)
                {
                    activeState = questState;
                    bool cansShowMarker = QuestManager.Instance.CanShowMarker(
                        Scenes.GetCurrentSceneName(),
                        activeQuest.id,
                        activeQuest.state
                    );

                    // Markers are placed only if QuestManager allows them for this scene, quest
                    // and state, and never in oldschool mode.
                    if (cansShowMarker && !GameStats.oldschoolMode)
                    {
                        if (questState.questMarker.Count > 0)
                        {
                            bool found = false;
                            foreach (var questMarker in questState.questMarker)
                            {
                                if (questMarker != null)
                                {
                                    found = true;
                                    // A marker object with no Actor is always used; one with an
                                    // Actor is used only while that actor is alive. found is set
                                    // by any non-null marker, so a state whose markers all belong
                                    // to dead actors gets no default markers either.
                                    var actor = questMarker.GetComponent<Actor>();
                                    if ((actor != null && !actor.isDead) || actor == null)
                                    {
                                        MiniMapConroller.Instance.CreateQuestMarker(questMarker, questState, QuestManager.Instance.questMarker, activeQuest.displayText._key);
                                    }
                                }
                            }

                            if (!found)
                            {
                                if (Game.Instance.defaultMarker != null)
                                {
                                    MiniMapConroller.Instance.CreateQuestMarker(Game.Instance.defaultMarker, questState, QuestManager.Instance.questMarker, activeQuest.displayText._key);
                                }

                                if (Game.Instance.additionalDefaultMarkers != null)
                                {
                                    for (int i = 0; i < Game.Instance.additionalDefaultMarkers.Length; i++)
                                    {
                                        if (Game.Instance.additionalDefaultMarkers[i] != null)
                                        {
                                            MiniMapConroller.Instance.CreateQuestMarker(Game.Instance.additionalDefaultMarkers[i], questState, QuestManager.Instance.questMarker, activeQuest.displayText._key);
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            if (Game.Instance.defaultMarker != null)
                            {
                                MiniMapConroller.Instance.CreateQuestMarker(Game.Instance.defaultMarker, questState, QuestManager.Instance.questMarker, activeQuest.displayText._key);
                            }

                            if (Game.Instance.additionalDefaultMarkers != null)
                            {
                                for (int i = 0; i < Game.Instance.additionalDefaultMarkers.Length; i++)
                                {
                                    if (Game.Instance.additionalDefaultMarkers[i] != null)
                                    {
                                        MiniMapConroller.Instance.CreateQuestMarker(Game.Instance.additionalDefaultMarkers[i], questState, QuestManager.Instance.questMarker, activeQuest.displayText._key);
                                    }
                                }
                            }
                        }
                    }
                }
                maxState = Math.Max(maxState, questState.state);
            }

            // Whenever activeState was found, its state equals activeQuest.state and cannot exceed
            // maxState, so PlayQuestUpdate runs on every such refresh.
            if (activeState != null && activeQuest.state <= maxState)
                QuestManager.Instance.PlayQuestUpdate();

            if (activeState == null)
            {
                // No entry for the current state means no record is created for it, and the method
                // ends here.
                if (activeQuest.state <= maxState && m_questRecordInstances.ContainsKey(activeQuest.id))
                {
                    DestroyRecord(activeQuest.id);
                }
                return;
            }

            GuiQuestRecord rec = RecordFor(activeQuest.id);

            if (rec)
            {
                rec.questDesc.text = activeState.text.text;
                ClearQuestCounter(activeQuest.id);
                return;
            }

            // The y offset is 60 times the number of records in the dictionary at this point.
            Vector3 scoreSite = new Vector3(0, 60 * m_questRecordInstances.Count, 0);
            GameObject q = (GameObject)Instantiate(questRecord, scoreSite, Quaternion.identity);
            q.transform.SetParent(gameObject.transform, false);
            GuiQuestRecord record = q.GetComponent<GuiQuestRecord>();
            record.questDesc.text = activeState.text.text;
            record.questName.text = activeQuest.displayText.text;
            record.questId = activeQuest.id;
            // Lets the record remove itself through DestroyRecord when it marks itself for
            // deletion.
            record.markedForDeletion += DestroyRecord;

            gameObject.SetActive(true);
            // The record starts hidden while the game timer is visible; SetVisibility can show it
            // later.
            if (!GuiMain.Instance.guiTimer.IsVisible())
            {
                q.SetActive(true);
            }
            else
            {
                q.SetActive(false);
            }

            m_questRecordInstances.Add(activeQuest.id, q);

            activeQuestSaveInfo = activeQuest.displayText._key;

            ClearQuestCounter(activeQuest.id);

            m_countVisibleQuest++;
            
            // Every registered minimap marker is asked to create its marker again once the new
            // record exists.
            foreach (var marker in MiniMapMarker.markers)
            {
                marker.CreateMarker();
            }

            // The counter was just blanked by ClearQuestCounter. It is set again only if the state
            // has counter info and the helper state is 0 or more; a negative helper state leaves
            // it blank.
            QuestStateCounterInfo questCounterInfo = activeQuest.GetQuestStateConterInfo(activeQuest.state);

            if (questCounterInfo != null)
            {
                Int32 questHelperState = Script.quest.getQuestHelperState(questCounterInfo.heplerName);
                if (questHelperState >= 0)
                {
                    Script.quest.setQuestCounter(activeQuest.id, activeQuest.state, questHelperState, questCounterInfo.maxCount);
                }
            }
        }
    }

    public void DestroyRecord(string questId)
    {
        // Expects questId to be present: an unknown id makes the dictionary indexer throw
        // KeyNotFoundException. The entry is removed before the deferred Destroy so that lookups
        // stop finding the dying object.
        GameObject record = m_questRecordInstances[questId];
        m_questRecordInstances.Remove(questId);
        Destroy(record);
        UpdatePosition();
        m_countVisibleQuest--;
    }

    public void UpdatePosition()
    {
    }

    public void Reset()
    {
        // Destroys every record and hides the panel. The visible count and showedQuests are left
        // unchanged.
        foreach (KeyValuePair<string, GameObject> keyValue in m_questRecordInstances)
        {
            Destroy(keyValue.Value);
        }
        m_questRecordInstances.Clear();
        gameObject.SetActive(false);
    }

    public int questCount
    {
        get {   return m_countVisibleQuest; }
    }

    /// <summary>
    /// Setting visibility of the quest records
    /// </summary>
    /// <param name="value">if true - will be shown. If false - will hide gui</param>
    public void SetVisibility(bool value)
    {
      foreach (var val in m_questRecordInstances)
      {
        val.Value.SetActive(value);
      }
    }
}
