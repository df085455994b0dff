/*
 * Builds and drives the quest journal panel. Quests taken from QuestManager are filtered, sorted
 * by chapter, type and status, then flattened into header and quest rows for the QuestsScroller.
 * The expand state of each chapter persists between rebuilds. Selecting a row fills the
 * description texts, and submitting either toggles a header or activates a quest through the quest
 * script. Enabling the panel rebuilds the rows, picks a quest and wires buttons and scroller
 * events; disabling unwires them. Outside code reports new or changed quests through the two
 * notify methods, which patch the list and rebuild the rows only while the panel is open.
 */
using Gui;
using Gui.Scroll;
using Gui.Windows;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GuiJournal : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it holds the most recently awakened journal.
    /// </summary>
    public static GuiJournal Instance = null;

    [Header("Journal")]
    public GameObject backgroundBack;
    public GuiInventoryTopBar topBar;

    [Space]
    public GameObject questTrackedMark;
    public Text questNameText;
    public Text questTrackedText;
    public Text questInfoText;
    public Text questDescriptionText;
    public Text questRecommendedLevelText;
    public GameObject questSeparator;
    /// <summary>
    /// Anchored position used for the quest name while the shown quest is active; otherwise the
    /// position captured in Awake is restored.
    /// </summary>
    public Vector2 questNameTrackedPosition = new Vector2(0f, 0f);
    private Vector2 m_questNamePositionOriginal = new Vector2(0f, 0f);

    public Toggle showAllButton;

    [Space]
    [SerializeField] private float m_chapterHeight;
    [SerializeField] private float m_chapterExpandedHeight;
    [SerializeField] private float m_questHeight;

    [Space]
    [SerializeField] private QuestsScroller scroller;
    /// <summary>
    /// False until Start has loaded the quests. It guards OnEnable, OnDisable and the list updates
    /// in both notify methods, so they do nothing before that point.
    /// </summary>
    private bool m_isStarted = false;
    /// <summary>
    /// When true, completed and failed quests are listed as well; otherwise only quests that are
    /// neither completed nor failed appear.
    /// </summary>
    private bool m_showAll = false;
    /// <summary>
    /// Quest whose description is shown when no quest row is selected. It is set to the active
    /// quest on enable and when a quest is activated from this panel.
    /// </summary>
    private Quest m_savedActiveQuest = null;
    /// <summary>
    /// Kept in the order produced by SortElements; every rebuild of the scroller rows reads from
    /// it.
    /// </summary>
    private List<Quest> m_quests = new List<Quest>();
    /// <summary>
    /// Expand flags per chapter, kept across rebuilds and enables. An entry is added the first time
    /// a chapter with visible quests is laid out.
    /// </summary>
    private Dictionary<Quest.QuestChapter, ChapterExpandState> m_chaptersExpanded = new Dictionary<Quest.QuestChapter, ChapterExpandState>();

    /// <summary>
    /// Scroller index of the quest row being activated. It is valid only during the setQuestActive
    /// call in SubmitButton and is -1 the rest of the time.
    /// </summary>
    private int m_scrollerElementIndexToReplace = -1;


    public enum QuestStatusNotificationType
    {
        ACTIVE,
        COMPLETED,
        FAILED
    }

    /// <summary>
    /// expanded opens the chapter row, while mainExpanded and sideExpanded open the chapter's Main
    /// and Side type groups.
    /// </summary>
    private class ChapterExpandState
    {
        public bool expanded = false;
        public bool mainExpanded = false;
        public bool sideExpanded = false;

        public ChapterExpandState(bool expanded, bool mainExpanded, bool sideExpanded)
        {
            this.expanded = expanded;
            this.mainExpanded = mainExpanded;
            this.sideExpanded = sideExpanded;
        }
    }

    /// <summary>
    /// Mirrors the GameObject's own active flag; the setter calls SetActive only when the value
    /// actually changes.
    /// </summary>
    public bool open
    {
        get
        {
            return gameObject.activeSelf;
        }
        set
        {
            if (gameObject.activeSelf != value)
            {
                gameObject.SetActive(value);
            }
        }
    }

    /// <summary>
    /// Captures the name text's layout position, sizes the scroller rows and hides the panel, so
    /// Start runs only when the panel is first opened.
    /// </summary>
    private void Awake()
    {
        Instance = this;

        if (questNameText)
        {
            m_questNamePositionOriginal = questNameText.rectTransform.anchoredPosition;
        }

        scroller.Init(m_chapterHeight, m_chapterExpandedHeight, m_questHeight);

        open = false;
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    /// <summary>
    /// Unity runs OnEnable before Start on the first enable, while m_isStarted is still false.
    /// Start therefore loads the quests, sets the flag and calls OnEnable itself to do the first
    /// setup.
    /// </summary>
    private void Start()
    {
        if (questTrackedText) questTrackedText.text = GFLanguageManager.GetText(2285).ToUpper();
        LoadQuests();

        m_isStarted = true;

        OnEnable();
    }

    private void OnEnable()
    {
        if (m_isStarted)
        {
            backgroundBack.gameObject.SetActive(true);
            topBar.gameObject.SetActive(true);
            topBar.Selected(GuiInventoryTopBar.SelectedType.Journal);

            // Order matters here. The rows must be built before SelectActiveOrFirstQuest runs,
            // because it indexes the m_chaptersExpanded entries that SetJournalElements creates
            // and walks the scroller's holders.
            CleanGuiQuestDesc();
            SetJournalElements();
            // Cleared so that SelectActiveOrFirstQuest sets it only if an open active quest still
            // exists.
            m_savedActiveQuest = null;
            SelectActiveOrFirstQuest();

            RegisterButtons();
            // Removing before adding keeps each handler subscribed once across repeated enables.
            scroller.OnElementClickedDelegate -= ElementLeftClicked;
            scroller.OnElementClickedDelegate += ElementLeftClicked;
            scroller.OnElementSelectedDelegate -= ElementSelected;
            scroller.OnElementSelectedDelegate += ElementSelected;
            scroller.OnElementDeselectedDelegate -= ElementDeselected;
            scroller.OnElementDeselectedDelegate += ElementDeselected;
            Game.Instance.ChangeCursor(Game.CursorType.CursorNormal);

            if (showAllButton)
            {
                // Brings the toggle in line with the kept filter; ShowHideAllToggleButton ignores
                // calls where the two already match.
                showAllButton.isOn = m_showAll;
            }
        }
    }

    private void OnDisable()
    {
        if (m_isStarted)
        {
            // Drops all inventory buttons and hints, including the ones added in RegisterButtons.
            InventoryButtonsController.UnregisterAllButon();
            InventoryHintsController.UnregisterAllHints();
            scroller.OnElementClickedDelegate -= ElementLeftClicked;
            scroller.OnElementSelectedDelegate -= ElementSelected;
            scroller.OnElementDeselectedDelegate -= ElementDeselected;
            CleanGuiQuestDesc();
            backgroundBack.gameObject.SetActive(false);
            topBar.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // The switch inputs leave the journal for neighbouring panels. Left opens player stats;
        // right opens books when any exist and the inventory window otherwise. The first vibration
        // value goes in the first argument for left and in the second argument for right.
        if (VInput.InventorySwitchLeft.WasPressed)
        {
            float[] vibrationValues = GuiAudio.GetVibrationValues();
            VInput.Vibrate(vibrationValues[0], 0f, vibrationValues[1]);
            GuiMain.Instance.SetPlayerStatsEnable(true);
            GuiMain.Instance.inventory.topBar.flasherLT.Flash();
        }
        else if (VInput.InventorySwitchRight.WasPressed)
        {
            float[] vibrationValues = GuiAudio.GetVibrationValues();
            VInput.Vibrate(0f, vibrationValues[0], vibrationValues[1]);
            if (GameStats.books.Count > 0)
            {
                GuiMain.Instance.SetBooksEnable(true);
            }
            else
            {
                GuiMain.Instance.SetInventoryWindowEnable(true);
            }

            GuiMain.Instance.inventory.topBar.flasherRT.Flash();
        }
    }

    /// <summary>
    /// Rebuilds m_quests from every quest known to QuestManager. When no QuestManager exists, the
    /// current list is left untouched.
    /// </summary>
    public void LoadQuests()
    {
        if (!QuestManager.Instance) return;

        m_quests.Clear();

        foreach (Quest quest in QuestManager.Instance.quests.Values)
        {
            // Only quests whose state is greater than 1 enter the journal.
            if (quest.state > 1)
            {
                m_quests.Add(quest);
            }
        }

        SortElements();
    }

    /// <summary>
    /// Orders quests by chapter, then by quest type, then by status rank: open is 0, completed is 1
    /// and failed is 2, with failed winning if both flags are set. Example: three quests in the
    /// same chapter and type that are failed, open and completed sort as open, completed, failed.
    /// SetJournalElements relies on this grouping to emit one header per chapter and one per run of
    /// a type.
    /// </summary>
    private void SortElements()
    {
        m_quests.Sort((Quest q1, Quest q2) =>
        {
            int compareResult = q1.questChapter.CompareTo(q2.questChapter);
            if (compareResult == 0)
            {
                compareResult = q1.questType.CompareTo(q2.questType);
            }
            if (compareResult == 0)
            {
                int q1Result = q1.Failed ? 2 : q1.Completed ? 1 : 0;
                int q2Result = q2.Failed ? 2 : q2.Completed ? 1 : 0;
                compareResult = q1Result.CompareTo(q2Result);
            }
            return compareResult;
        });
    }

    /// <summary>
    /// Flattens m_quests into scroller rows. A chapter row is added whenever the chapter changes.
    /// Under an expanded chapter, a type header is added when the type changes. Quest rows appear
    /// only inside an expanded chapter and an expanded type group, and only if they pass the
    /// m_showAll filter. Example: an expanded chapter with open Main quests A and B and a collapsed
    /// Side group holding C yields CHAPTER_EXPANDED, QUEST_TYPE_EXPANDED, A, B, QUEST_TYPE.
    /// </summary>
    private void SetJournalElements()
    {
        List<JournalQuest> questsToIndexedControlFormat = new List<JournalQuest>();

        ChapterExpandState chapterState = null;
        int currentChapter = -1;
        bool chapterStart = true;
        Quest.QuestType currentType = Quest.QuestType.Main;

        foreach (Quest quest in m_quests)
        {
            // Chapter addition.
            if ((int)quest.questChapter != currentChapter)
            {
                // A chapter with no visible quests gets no rows. Because currentChapter is not
                // updated, each of its quests repeats this check and is skipped.
                if (GetCountOfVisibleQuestsInChapter((int)quest.questChapter) == 0)
                {
                    continue;
                }

                chapterStart = true;
                currentChapter = (int)quest.questChapter;

                if (!m_chaptersExpanded.ContainsKey(quest.questChapter))
                {
                    // New chapters start collapsed, with both type groups open.
                    m_chaptersExpanded.Add(quest.questChapter, new ChapterExpandState(false, true, true));
                }
                else
                {
                    m_chaptersExpanded.TryGetValue(quest.questChapter, out chapterState);
                }

                bool expanded = (chapterState != null ? chapterState.expanded : false);
                questsToIndexedControlFormat.Add(new JournalQuest(quest, expanded ? JournalQuest.Type.CHAPTER_EXPANDED : JournalQuest.Type.CHAPTER));
            }

            // QuestType addition.
            bool chapterExpanded = (chapterState != null ? chapterState.expanded : false);
            // chapterStart forces a type header for the first quest of each chapter, even when its
            // type equals the last type of the previous chapter.
            if ((chapterStart || currentType != quest.questType))
            {
                currentType = quest.questType;
                chapterStart = false;

                bool questTypeExpanded = (chapterState != null ? ((currentType == Quest.QuestType.Main && chapterState.mainExpanded) || (currentType == Quest.QuestType.Side && chapterState.sideExpanded)) : false);
                if(chapterExpanded)
                {
                    questsToIndexedControlFormat.Add(new JournalQuest(quest, questTypeExpanded ? JournalQuest.Type.QUEST_TYPE_EXPANDED : JournalQuest.Type.QUEST_TYPE));
                }
            }

            // Quest addition.
            bool questTypeExpandedParentControl = (chapterState != null ? ((currentType == Quest.QuestType.Main && chapterState.mainExpanded) || (currentType == Quest.QuestType.Side && chapterState.sideExpanded)) : false);
            if (chapterExpanded && questTypeExpandedParentControl)
            {
                if (m_showAll || (!quest.Completed && !quest.Failed))
                {
                    questsToIndexedControlFormat.Add(new JournalQuest(quest, JournalQuest.Type.QUEST));
                }
            }
        }

        // Sets bothSeparators on header rows. A header that is the first row, or that follows a
        // quest row, gets true; a header directly after another header gets false. Example:
        // CHAPTER, QUEST_TYPE, QUEST, CHAPTER sets true, false and then true on the three headers.
        bool lastTypeQuest = false;
        foreach (JournalQuest element in questsToIndexedControlFormat)
        {
            if (element.type != JournalQuest.Type.QUEST)
            {
                element.bothSeparators = !lastTypeQuest;
                lastTypeQuest = true;
            }
            else
            {
                lastTypeQuest = false;
            }

        }

        scroller.SetQuests(questsToIndexedControlFormat);
    }

    /// <summary>
    /// Counts the quests of a chapter that pass the same filter as the rows: all of them when
    /// m_showAll is on, otherwise only those neither completed nor failed.
    /// </summary>
    private int GetCountOfVisibleQuestsInChapter(int chapter)
    {
        int chapterCount = 0;
        foreach (Quest quest in m_quests)
        {
            if ((int)quest.questChapter == chapter)
            {
                if (m_showAll || (!quest.Completed && !quest.Failed))
                {
                    chapterCount++;
                }
            }
        }
        return chapterCount;
    }

    /// <summary>
    /// Same count as above, narrowed to one quest type.
    /// </summary>
    private int GetCountOfVisibleQuestsInChapterByType(int chapter, Quest.QuestType questType)
    {
        int chapterCount = 0;
        foreach (Quest quest in m_quests)
        {
            if ((int)quest.questChapter == chapter && quest.questType == questType)
            {
                if (m_showAll || (!quest.Completed && !quest.Failed))
                {
                    chapterCount++;
                }
            }
        }
        return chapterCount;
    }

    /// <summary>
    /// Empties the description panel and resets the tracked mark and the name position.
    /// </summary>
    private void CleanGuiQuestDesc()
    {
        if (questNameText) questNameText.text = string.Empty;
        if (questInfoText) questInfoText.text = string.Empty;
        if (questDescriptionText) questDescriptionText.text = string.Empty;
        if (questSeparator) questSeparator.SetActive(false);
        if (questRecommendedLevelText) questRecommendedLevelText.text = string.Empty;

        SetGuiQuestTracked(false);
    }

    /// <summary>
    /// Shows the tracked mark and text for an active quest, and moves the name between
    /// questNameTrackedPosition and the original position taken in Awake.
    /// </summary>
    private void SetGuiQuestTracked(bool tracked)
    {
        if (questTrackedMark) questTrackedMark.SetActive(tracked);
        if (questTrackedText) questTrackedText.gameObject.SetActive(tracked);
        if (questNameText) questNameText.rectTransform.anchoredPosition = tracked ? questNameTrackedPosition : m_questNamePositionOriginal;
    }

    /// <summary>
    /// Picks the row to select on enable by scanning the sorted list. The first open quest that is
    /// active wins at once and becomes m_savedActiveQuest; otherwise the first open quest becomes
    /// the candidate. A non-active candidate is dropped if some expanded chapter already shows
    /// quests, so the first quest row gets selected instead. This needs SetJournalElements to have
    /// run first, because it indexes m_chaptersExpanded by the candidate's chapter.
    /// </summary>
    private void SelectActiveOrFirstQuest()
    {
        Quest questToSelect = null;
        foreach (Quest quest in m_quests)
        {
            if (!quest.Completed && !quest.Failed)
            {
                if (quest.Active)
                {
                    questToSelect = quest;
                    m_savedActiveQuest = quest;
                    break;
                }
                else if (questToSelect == null)
                {
                    questToSelect = quest;
                }
            }
        }

        if (questToSelect != null)
        {
            if(!questToSelect.Active)
            {
                foreach (KeyValuePair<Quest.QuestChapter, ChapterExpandState> chapter in m_chaptersExpanded)
                {
                    if (chapter.Value.expanded && GetCountOfVisibleQuestsInChapter((int)chapter.Key) > 0)
                    {
                        questToSelect = null;
                        break;
                    }
                }
            }

            // Expands the candidate's chapter and rebuilds, so that its row exists before the
            // holder walk below.
            if(questToSelect != null && !m_chaptersExpanded[questToSelect.questChapter].expanded)
            {
                m_chaptersExpanded[questToSelect.questChapter].expanded = true;
                SetJournalElements();
            }

            // Walks the holders and selects the first QUEST row that matches the candidate, or any
            // QUEST row when there is no candidate. The callback returns false on that match and
            // true otherwise.
            scroller.ForEachElementHolder((index, holder) =>
            {
                if (holder.Content is JournalQuest)
                {
                    JournalQuest journalQuest = holder.Content as JournalQuest;
                    if (journalQuest.type == JournalQuest.Type.QUEST &&
                        (questToSelect == null || journalQuest.quest == questToSelect))
                    {
                        scroller.SelectElement(index);

                        // The description is filled here only for keyboard and mouse input.
                        if(VInput.lastActiveDevice == VInput.InputDevice.KeyboardMouse)
                        {
                            SetOrCleanQuestDesc(journalQuest.quest);
                        }

                        return false;
                    }
                }

                return true;
            });
        }
    }

    /// <summary>
    /// Fills the description from a quest, or clears it for null. The info line comes from the
    /// quest's entry for its current state and stays empty when no such entry exists.
    /// </summary>
    private void SetOrCleanQuestDesc(Quest quest)
    {
        if (quest != null)
        {
            if (questNameText) questNameText.text = quest.displayText.text;
            QuestStateInfo questStateInfo = quest.GetQuestStateInfo(quest.state);
            if (questInfoText) questInfoText.text = questStateInfo == null ? string.Empty : questStateInfo.text.text;
            if (questDescriptionText) questDescriptionText.text = quest.descriptionText.text;
            if (questSeparator) questSeparator.SetActive(true);

            if (questRecommendedLevelText)
            {
                // The colour compares the player's level with the recommended one using a margin
                // of 2. With a recommendation of 10, level 13 gives NOT_AVAILABLE, level 7 gives
                // LOCKED, and levels 8 to 12 keep COMPLETED. Without a player the colour stays
                // COMPLETED.
                Color questRecommendedLevelColor = ColorsConfig.GuiColors.COMPLETED;
                if (Game.player)
                {
                    if (Game.player.level > quest.levelRecommended + 2)
                    {
                        questRecommendedLevelColor = ColorsConfig.GuiColors.NOT_AVAILABLE;
                    }
                    else if (Game.player.level < quest.levelRecommended - 2)
                    {
                        questRecommendedLevelColor = ColorsConfig.GuiColors.LOCKED;
                    }
                }
                questRecommendedLevelText.text = GFLanguageManager.GetText(203913) + " " + quest.levelRecommended;
                questRecommendedLevelText.color = questRecommendedLevelColor;
            }

            SetGuiQuestTracked(quest.Active);
        }
        else
        {
            CleanGuiQuestDesc();
        }
    }
    
    /// <summary>
    /// Replaces all inventory buttons and hints with the journal's select, show-all and close
    /// actions; the show-all action gets no hint.
    /// </summary>
    private void RegisterButtons()
    {
        InventoryButtonsController.UnregisterAllButon();
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.SelectQuest, new UnityAction(SubmitButton));
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.ShowAllQuests, new UnityAction(ShowHideAllButton));
        InventoryButtonsController.RegisterButton(GuiButton.ButtonAction.Close, new UnityAction(CloseButton));

        InventoryHintsController.UnregisterAllHints();
        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.MouseLeftClick, GuiButton.ButtonAction.SelectQuest);
        InventoryHintsController.RegisterHint(InventoryHintsController.Hint.Esc, GuiButton.ButtonAction.Close);
    }

    /// <summary>
    /// Acts only when the toggle disagrees with m_showAll. Calls where both already match, such as
    /// after OnEnable copies m_showAll into isOn, change nothing.
    /// </summary>
    public void ShowHideAllToggleButton()
    {
        if(!showAllButton || showAllButton.isOn == m_showAll) return;

        ShowHideAllButton();
    }

    /// <summary>
    /// Flips the completed-and-failed filter and rebuilds the rows, keeping all expand states.
    /// </summary>
    public void ShowHideAllButton()
    {
        m_showAll = !m_showAll;
        SetJournalElements();
    }

    /// <summary>
    /// Only left clicks submit.
    /// </summary>
    private void ElementLeftClicked(ClickedElementInfo elementInfo)
    {
        if (elementInfo.ButtonPressed != UnityEngine.EventSystems.PointerEventData.InputButton.Left) return;

        SubmitButton();
    }

    /// <summary>
    /// Submits the selected row. A chapter row toggles its chapter's flag. A type header toggles
    /// the Main or Side flag of its chapter, chosen by the quest's type. In both cases the rows are
    /// then rebuilt. A quest row that is open and not yet active is activated through the quest
    /// script.
    /// </summary>
    private void SubmitButton()
    {
        if (scroller.SelectedElementContent != null)
        {
            JournalQuest journalQuest = scroller.SelectedElementContent as JournalQuest;
            if (journalQuest.quest != null)
            {
                if (journalQuest.type != JournalQuest.Type.QUEST)
                {
                    if(m_chaptersExpanded.ContainsKey(journalQuest.quest.questChapter))
                    {
                        ChapterExpandState chapterState = m_chaptersExpanded[journalQuest.quest.questChapter];
                        if (journalQuest.type == JournalQuest.Type.CHAPTER || journalQuest.type == JournalQuest.Type.CHAPTER_EXPANDED)
                        {
                            chapterState.expanded = !chapterState.expanded;
                        }
                        else if (journalQuest.quest.questType == Quest.QuestType.Main)
                        {
                            chapterState.mainExpanded = !chapterState.mainExpanded;
                        }
                        else
                        {
                            chapterState.sideExpanded = !chapterState.sideExpanded;
                        }
                    }

                    SetJournalElements();
                }
                else
                {
                    if (!journalQuest.quest.Active && !journalQuest.quest.Failed && !journalQuest.quest.Completed)
                    {
                        // Held only for the duration of the call, so an ACTIVE status notification
                        // raised during it replaces this single row instead of rebuilding the
                        // list.
                        m_scrollerElementIndexToReplace = scroller.SelectedElementIndex;

                        // Notify the quest script that the selected quest was activated.
                        Script.quest.setQuestActive(journalQuest.quest.id, true);

                        m_scrollerElementIndexToReplace = -1;

                        // Change the status of the active quest to active.
                        m_savedActiveQuest = journalQuest.quest;

                        scroller.RefreshAllElements();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears the description, closes the journal through GuiMain, plays the close sound and
    /// restores the main panel.
    /// </summary>
    private void CloseButton()
    {
        CleanGuiQuestDesc();
        GuiMain.Instance.SetJournalEnable(false);
        GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_CLOSE);

        if (GuiMain.Instance)
        {
            GuiMain.Instance.SetVisibleMainPanel(true);
            GuiMain.Instance.NotifyFullscreenMenu(false);
        }
    }

    /// <summary>
    /// Quest rows show their own quest. Header rows fall back to m_savedActiveQuest, or clear the
    /// panel when it is null.
    /// </summary>
    private void ElementSelected(ElementInfo elementInfo)
    {
        if(elementInfo.Holder.Content is JournalQuest && (elementInfo.Holder.Content as JournalQuest).type == JournalQuest.Type.QUEST)
        {
            Quest quest = (elementInfo.Holder.Content as JournalQuest).quest;
            SetOrCleanQuestDesc(quest);
        }
        else
        {
            // Set the description to the active quest if there is one.
            SetOrCleanQuestDesc(m_savedActiveQuest);
        }
    }

    /// <summary>
    /// With no saved active quest, the last shown description stays in place.
    /// </summary>
    private void ElementDeselected(ElementInfo elementInfo)
    {
        // Set the description to the active quest if there is one.
        if (m_savedActiveQuest != null)
        {
            SetOrCleanQuestDesc(m_savedActiveQuest);
        }
    }

    /// <summary>
    /// Called when a quest's state changes. Once started, a null quest returns early. An unseen
    /// quest is appended without the state filter used in LoadQuests, the list is resorted, and the
    /// rows are rebuilt if the panel is open. Whether or not the journal has started, a non-null,
    /// non-active quest triggers the new quest notificator.
    /// </summary>
    public void notifyQuestStateChanged(Quest quest)
    {
        if (m_isStarted)
        {
            if (quest == null) return;

            if (!m_quests.Contains(quest))
            {
                m_quests.Add(quest);
                SortElements();
                if (open)
                {
                    SetJournalElements();
                }
            }
        }

        if (quest != null && GuiMain.Instance && !quest.Active)
        {
            GuiMain.Instance.newQuestNotificator.ShowNotificator(quest);
        }
    }

    /// <summary>
    /// Called when a quest becomes active, completed or failed. The matching entry is found by id
    /// and its reference replaced; quests not in the list are ignored.
    /// </summary>
    public void notifyQuestStatusChanged(Quest quest, QuestStatusNotificationType status)
    {
        if (m_isStarted)
        {
            if (quest == null) return;

            for (int i = 0; i < m_quests.Count; ++i)
            {
                if (m_quests[i].id == quest.id)
                {
                    m_quests[i] = quest;
                    // Completed and failed change the status rank, so the list is resorted and
                    // rebuilt; ACTIVE leaves the order unchanged.
                    if (status != QuestStatusNotificationType.ACTIVE)
                    {
                        SortElements();
                        if (open)
                        {
                            SetJournalElements();
                        }
                    }
                    else
                    {
                        // During SubmitButton's activation, only the clicked row is swapped;
                        // otherwise the rows are rebuilt if the panel is open.
                        if (m_scrollerElementIndexToReplace >= 0)
                        {
                            scroller.ReplaceQuest(new JournalQuest(quest, JournalQuest.Type.QUEST), m_scrollerElementIndexToReplace);
                        }
                        else if (open)
                        {
                            SetJournalElements();
                        }
                    }
                    break;
                }
            }
        }
    }
}
