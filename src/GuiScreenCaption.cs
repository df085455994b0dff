/*
 * Shows on-screen captions in three independent channels, all driven from Update with unscaled
 * time, so they keep animating while the game is paused. Center messages go into a priority queue.
 * Only the head entry is drawn, through one of four label/background layouts chosen by its
 * DisplayType, and when it expires the next head may be restarted or discarded. Picked-item
 * messages fill up to four PickedItemMessage slots at once, one list entry per slot. Side messages
 * form a scrolling column of side_text labels, where repeats are merged and entries move up one
 * line at a time. Awake caches transforms and side-line geometry, and the first Update after Start
 * is skipped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuiScreenCaption : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance and read live by SideMessage, so changing it at runtime alters side
    /// messages already on screen. A side entry is dropped once its timer reaches this many
    /// seconds.
    /// </summary>
    public static float sideMessageDuration = 10f;

    /// <summary>
    /// Seconds a side entry takes to move one line; scrollFactor divides the scroll timer by this
    /// value.
    /// </summary>
    public static float sideMessageScrollDuration = 0.1f;

    /// <summary>
    /// Length in seconds of both the fade-in at the start and the fade-out at the end of a side
    /// entry's life. With the defaults an entry is fully opaque from 0.1 s to 9.9 s.
    /// </summary>
    public static float sideMessageFadeDuration = 0.1f;

    /// <summary>
    /// Labels of the center channel. UpdateEntry writes text into all six every frame, while
    /// SetAlpha and SetScale touch only the ones matching the current DisplayType.
    /// </summary>
    public Text line_1;

    public Text line_2;

    public Text line_center;

    public Text line_small_1;

    public Text line_small_2;

    public Text line_small_center;

    /// <summary>
    /// Backgrounds of the four center layouts. SetVisible activates the one matching m_displayType,
    /// and HideAll deactivates all four when a center entry finishes.
    /// </summary>
    public Image background_1;

    public Image background_1_small;

    public Image background_2;

    public Image background_2_small;

    /// <summary>
    /// Side column labels, indexed by SideMessage.currentLine. Awake needs at least two of them to
    /// measure the line height, and the last index is where new side entries start.
    /// </summary>
    public Text[] side_text;

    public GameObject background_side;

    /// <summary>
    /// Searched in list order by GetItemBackground and GetBackBackground, so only the first element
    /// with a given rarity is ever returned.
    /// </summary>
    public List<ItemBackground> itemBackground = new List<ItemBackground>();

    /// <summary>
    /// One slot per item message shown at the same time. UpdateIcoMessages addresses indices 0 to
    /// 3, so four waiting entries need at least four slots.
    /// </summary>
    public PickedItemMessage[] pickedItemMessage;

    /// <summary>
    /// Center-channel queue ordered by Entry.CompareTo, that is by priority. Only the entry
    /// returned by Peek is drawn, and a preempted entry keeps its timer, which UpdateCenterMessages
    /// checks when it returns to the head.
    /// </summary>
    protected PriorityQueue<Entry> m_entries = new PriorityQueue<Entry>();

    /// <summary>
    /// Item entries in arrival order. The list index is also the slot index in pickedItemMessage,
    /// so removing one shifts later entries into lower slots.
    /// </summary>
    protected List<Entry> m_entriesItem = new List<Entry>();

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance is null before the component wakes and
    /// after it is destroyed.
    /// </summary>
    private static GuiScreenCaption m_instance;

    protected RectTransform m_line1_rt;

    protected RectTransform m_line2_rt;

    protected RectTransform m_line1_small_rt;

    protected RectTransform m_line2_small_rt;

    protected RectTransform m_lineCenter_rt;

    protected RectTransform m_lineCenter_small_rt;

    /// <summary>
    /// Layout of the entry being drawn this frame. UpdateEntry and UpdateEntryIco set it before the
    /// SetVisible, SetAlpha and SetScale calls that branch on it.
    /// </summary>
    protected DisplayType m_displayType;

    /// <summary>
    /// Captured in Awake so the Display methods can undo the red that a Rage entry writes into
    /// line_center.
    /// </summary>
    protected Color m_origLineCenterColor;

    /// <summary>
    /// When false, every Display method refuses new messages except DisplayMessageIco called with
    /// force. Entries already queued keep playing.
    /// </summary>
    protected bool m_messagesEnabled = true;

    protected int m_sideLineCount;

    /// <summary>
    /// Resting y of each side label, captured in Awake. Scroll offsets are added to these values
    /// each frame instead of accumulating on the current position.
    /// </summary>
    protected float[] m_sideTextPos;

    /// <summary>
    /// Overwritten in Awake with the gap between labels 0 and 1. A scrollFactor of 1 moves a label
    /// by exactly this amount, onto the previous line's resting y when lines are evenly spaced.
    /// </summary>
    protected float m_sideLineHeight = 30f;

    /// <summary>
    /// Side entries, oldest first. Entries past index m_sideLineCount are neither updated nor drawn
    /// until earlier ones leave.
    /// </summary>
    protected List<SideMessage> m_sideEntries = new List<SideMessage>();

    /// <summary>
    /// Set by Start and consumed by the first Update, which returns without updating any channel.
    /// </summary>
    protected bool m_firstUpdate;

    /// <summary>
    /// Character set for PrecacheFontGlyphs to request into a font texture.
    /// </summary>
    private static readonly string kPrecacheFontGlyphsString = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()-_+=~`[]{}|\\:;\"'<>,.?/ ";

    /// <summary>
    /// Lets OnEnable tell a later re-enable apart from the first enable, which Unity runs before
    /// Start.
    /// </summary>
    private bool m_isStarted;

    private void Awake()
    {
        m_instance = this;

        // Starts with every center background and every item slot hidden, so nothing shows until a
        // message arrives.
        HideAll();
        HideIcoMessage(pickedItemMessage.Length);

        m_line1_rt = line_1.GetComponent<RectTransform>();
        m_line2_rt = line_2.GetComponent<RectTransform>();

        m_line1_small_rt = line_small_1.GetComponent<RectTransform>();
        m_line2_small_rt = line_small_2.GetComponent<RectTransform>();

        m_lineCenter_rt = line_center.GetComponent<RectTransform>();
        m_lineCenter_small_rt = line_small_center.GetComponent<RectTransform>();

        m_origLineCenterColor = line_center.color;

        m_sideLineCount = side_text.Length - 1;

        // Assumes side_text[0] and side_text[1] are adjacent lines. For example, y values of 100
        // and 70 give a line height of 30.
        m_sideLineHeight = side_text[0].rectTransform.anchoredPosition.y - side_text[1].rectTransform.anchoredPosition.y;

        m_sideTextPos = new float[side_text.Length];

        // Side labels start transparent; UpdateSideMessages raises alpha only for entries it
        // draws.
        for (int i = 0; i < side_text.Length; ++i)
        {
            m_sideTextPos[i] = side_text[i].rectTransform.anchoredPosition.y;
            side_text[i].canvasRenderer.SetAlpha(0f);
        }

        // The side background is switched on here and is not touched again by this class.
        background_side.SetActive(true);
    }

    private void Start()
    {
        line_1.GetComponent<Outline>().enabled = false;
        line_2.GetComponent<Outline>().enabled = false;
        line_small_1.GetComponent<Outline>().enabled = false;
        line_small_2.GetComponent<Outline>().enabled = false;
        line_center.GetComponent<Outline>().enabled = false;
        line_small_center.GetComponent<Outline>().enabled = false;
        foreach (Text text in side_text)
        {
            text.GetComponent<Outline>().enabled = false;
        }

        m_firstUpdate = true;

        m_isStarted = true;
    }

    private void OnDestroy()
    {
        m_instance = null;
    }

    private void Update()
    {
        // The frame right after Start is skipped; the channels start updating on the following
        // frame.
        if (m_firstUpdate)
        {
            m_firstUpdate = false;
            return;
        }

        // The channels are independent, and each advances its own timers by
        // Time.unscaledDeltaTime.
        UpdateCenterMessages();
        UpdateSideMessages();
        UpdateIcoMessages();
    }

    private void OnEnable()
    {
        // Runs only after Start. On re-enable it refreshes side label alpha and positions at once,
        // which also advances side timers by one frame's unscaled delta.
        if (m_isStarted)
        {
            UpdateSideMessages();
        }
    }

    /// <summary>
    /// Queues an item message and returns whether it was accepted. force bypasses messagesEnabled,
    /// and the call is rejected when all three lines are empty or duration is under 0.001 s. Length
    /// is read on every string argument, so none may be null. An accepted entry is appended to
    /// m_entriesItem and takes the next slot as earlier ones expire.
    /// </summary>
    public bool DisplayMessageIco(string firstLine, string secondLine,string thirdLine, float duration, Sprite ico, Sprite icoBackground, bool force = false, PickedItemMessage.PickedItemColor attackColor = PickedItemMessage.PickedItemColor.gray, PickedItemMessage.PickedItemColor armorColor = PickedItemMessage.PickedItemColor.gray, PickedItemMessage.PickedItemColor healthColor = PickedItemMessage.PickedItemColor.gray, bool removeItem = false, object pickedContent = null, int requiredLevel = 0)
    {
        if (!m_messagesEnabled && !force)
        {
            return false;
        }

        if (firstLine.Length == 0 && secondLine.Length == 0 && thirdLine.Length == 0 || duration < 0.001f)
        {
            return false;
        }

        Entry entry = new Entry();

        if (removeItem)
        {
            // A removed item shows its first line in the LOCKED gui colour.
            entry.firstLine = Utils.Color(firstLine, ColorsConfig.GuiColors.LOCKED);
        }
        else
        {
            entry.firstLine = firstLine;
        }

        entry.secondLine = secondLine;
        entry.thirdLine = thirdLine;

        entry.duration = duration;
        entry.displayType = DisplayType.TwoLinesIco;
        // Item entries ignore priority; they live in a plain list, not the priority queue.
        entry.priority = 0;
        entry.ico = ico;
        entry.ico_background = icoBackground;
        // Clears any red left on line_center by a Rage entry before the next center message draws.
        line_center.color = m_origLineCenterColor;

        entry.attackColor = attackColor;
        entry.armorColor = armorColor;
        entry.healthColor = healthColor;
        entry.pickedContent = pickedContent;
        // A positive requiredLevel becomes a localized label followed by the number. Zero or a
        // negative value leaves the string empty, so the slot's level text is blank.
        entry.requiredLevel = requiredLevel <= 0 ? string.Empty : GFLanguageManager.GetText(203916) + " " + requiredLevel;

        if (requiredLevel > 0 && Game.player)
        {
            // With a player present, the label turns LOCKED_ACCENT when the required level exceeds
            // the player's and PRIMARY_ACCENT otherwise. For example, required level 12 against
            // player level 10 gives LOCKED_ACCENT. Without a player the label stays uncoloured.
            entry.requiredLevel = Utils.Color(entry.requiredLevel, requiredLevel > Game.player.level ? ColorsConfig.GuiColors.LOCKED_ACCENT : ColorsConfig.GuiColors.PRIMARY_ACCENT);
        }

        m_entriesItem.Add(entry);

        return true;
    }

    /// <summary>
    /// Queues a center message. Returns true when the message was queued or merged into an existing
    /// one. Returns false when messages are disabled, when both lines are empty or when duration is
    /// under 0.001 s.
    /// </summary>
    public bool DisplayMessage(DisplayType display, string firstLine, string secondLine, float duration, AnimationType animationType = AnimationType.SideFade, int priority = 0, Action messageFunction = null)
    {
        if (!m_messagesEnabled)
        {
            return false;
        }

        if (firstLine.Length == 0 && secondLine.Length == 0 || duration < 0.001f)
        {
            return false;
        }

        // A SingleLineSimple message whose first line matches a queued SingleLineSimple entry is
        // merged instead of queued. Its " xN" count rises, and its timer is pulled back to a
        // quarter of its duration so it stays on screen: for duration 2 a timer of 1.5 becomes
        // 0.5, and a timer under 0.5 is left alone. Because this branch is followed by an else-if,
        // the Rage check below is skipped for SingleLineSimple while the queue is non-empty.
        if (display == DisplayType.SingleLineSimple && m_entries.Count > 0)
        {
            foreach (Entry entry in m_entries)
            {
                if (entry.displayType == display && entry.firstLine == firstLine)
                {
                    if (entry.timer > entry.duration * 0.25f)
                    {
                        entry.timer = entry.duration * 0.25f;
                    }

                    entry.multiCount++;
                    return true;
                }
            }
        }
        else if (animationType == AnimationType.Rage && m_entries.Count > 0)
        {
            foreach (Entry entry in m_entries)
            {
                if (entry.animationType == AnimationType.Rage)
                {
                    return true;
                }
            }
        }

        // Runs only when a new entry is actually queued, just before it is added.
        if (messageFunction != null)
        {
            messageFunction();
        }

        Entry entryNew = new Entry();

        entryNew.firstLine = firstLine;
        entryNew.secondLine = secondLine;
        entryNew.duration = duration;
        entryNew.animationType = animationType;
        entryNew.displayType = display;
        entryNew.priority = priority;
        line_center.color = m_origLineCenterColor;

        m_entries.Add(entryNew);

        return true;
    }

    /// <summary>
    /// Overload taking localized text ids, where an id of zero or below means no line. The first id
    /// is looked up even when only the second is positive.
    /// </summary>
    public bool DisplayMessage(DisplayType display, int firstLine, int secondLine, float duration, AnimationType animationType = AnimationType.SideFade, int priority = 0, Action messageFunction = null)
    {
        if (!m_messagesEnabled)
        {
            return false;
        }

        if (firstLine <= 0 && secondLine <= 0 || duration < 0.001f)
        {
            return false;
        }

        var line1 = GFLanguageManager.GetTextValue(firstLine);
        var line2 = string.Empty;

        if (secondLine > 0)
        {
            line2 = GFLanguageManager.GetTextValue(secondLine);
        }

        // The resolved strings pass through the string overload's checks again, including the
        // rejection of empty text.
        return DisplayMessage(display, line1, line2, duration, animationType, priority, messageFunction);
    }

    /// <summary>
    /// Adds a line to the side column. With itemResource, a queued entry with the same text gets
    /// resourceCount added to its own. Otherwise, with stackable, the matching entry's multiCount
    /// rises by one, and itemResource takes precedence over stackable. A new entry starts on the
    /// last side line with the given resourceCount.
    /// </summary>
    public void DisplaySideMessage(string line, bool stackable = true, bool itemResource = false, uint resourceCount = 1)
    {
        if (!m_messagesEnabled)
        {
            return;
        }

        if (itemResource)
        {
            foreach (SideMessage entry in m_sideEntries)
            {
                if (entry.IsText(line))
                {
                    entry.resourceCount += resourceCount;
                    return;
                }
            }
        }
        else if (stackable)
        {
            foreach (SideMessage entry in m_sideEntries)
            {
                if (entry.IsText(line))
                {
                    entry.multiCount++;
                    return;
                }
            }
        }

        m_sideEntries.Add(new SideMessage(m_sideLineCount, line, resourceCount));
    }

    /// <summary>
    /// This overload always passes itemResource false, so matching entries can only stack by
    /// multiCount.
    /// </summary>
    public void DisplaySideMessage(int line, bool stackable = true)
    {
        DisplaySideMessage(GFLanguageManager.GetTextValue(line), stackable);
    }

    /// <summary>
    /// Returns the itemBack sprite of the first itemBackground with this rarity, or null when none
    /// matches.
    /// </summary>
    public Sprite GetItemBackground(IItem.ItemRarity rarity)
    {
        var result = default(Sprite);

        foreach (var item in itemBackground)
        {
            if (item.rarity == rarity)
            {
                result = item.itemBack;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Same lookup as GetItemBackground, but returns backgroundBack.
    /// </summary>
    public Sprite GetBackBackground(IItem.ItemRarity rarity)
    {
        var result = default(Sprite);

        foreach (var item in itemBackground)
        {
            if (item.rarity == rarity)
            {
                result = item.backgroundBack;
                break;
            }
        }

        return result;
    }

    public static GuiScreenCaption Instance
    {
        get
        {
            return m_instance;
        }
    }

    public bool messagesEnabled
    {
        get
        {
            return m_messagesEnabled;
        }
        set
        {
            m_messagesEnabled = value;
        }
    }

    /// <summary>
    /// Counts queued center entries, including the one on screen.
    /// </summary>
    public int mainMessagesCount
    {
        get
        {
            return m_entries.Count;
        }
    }

    /// <summary>
    /// Includes side entries still waiting beyond the visible lines.
    /// </summary>
    public int sideMessagesCount
    {
        get
        {
            return m_sideEntries.Count;
        }
    }

    /// <summary>
    /// Draws the given center entry for this frame and returns false once it has run its full
    /// duration. The layout's background is activated, and SetAlpha and SetScale act only on that
    /// layout's labels. The timer advances after drawing, so the first frame draws at timer 0.
    /// </summary>
    protected bool UpdateEntry(Entry en)
    {
        m_displayType = en.displayType;
        SetVisible(true);

        string firstLine = en.firstLine;
        string secondLine = en.secondLine;

        if (en.multiCount > 1)
        {
            // Merged duplicates show their count; multiCount 3 turns "text" into "text x3".
            firstLine = string.Format("{0} x{1}", firstLine, en.multiCount);
        }

        line_1.text = firstLine;
        line_2.text = secondLine;

        line_small_1.text = firstLine;
        line_small_2.text = secondLine;

        line_center.text = firstLine;
        line_small_center.text = firstLine;

        // AnimationType.None changes no alpha or scale, leaving whatever values the previous entry
        // set.
        switch (en.animationType)
        {
            case AnimationType.None:
            default:
                break;
            case AnimationType.Rage:
                // Rage turns line_center red, and the Display methods restore the captured colour
                // when the next message is queued.
                line_center.color = Color.red;
                DoAnim_Rage(en);
                break;
            case AnimationType.JumpIn:
                DoAnim_JumpIn(en);
                break;
            case AnimationType.SideFade:
                DoAnim_SideFade(en);
                break;
        }

        en.timer += Time.unscaledDeltaTime;

        if (en.timer >= en.duration)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Draws one item entry into slot line and returns false when it should be removed. Labels,
    /// icons, level text and the three stat images are written every frame. Each stat colour
    /// selects the slot's default, better, worse or empty sprite, and any other value leaves the
    /// image unchanged.
    /// </summary>
    protected bool UpdateEntryIco(Entry en, int line)
    {
        m_displayType = en.displayType;
        SetVisibleItemMessage(line);

        string firstLine = en.firstLine;
        string secondLine = en.secondLine;
        string thirdLine = en.thirdLine;

        pickedItemMessage[line].line1.text = firstLine;
        pickedItemMessage[line].line2.text = secondLine;
        pickedItemMessage[line].line3.text = thirdLine;
        pickedItemMessage[line].icon.sprite = en.ico;
        pickedItemMessage[line].iconBackground.sprite = en.ico_background;

        pickedItemMessage[line].pickedContent = en.pickedContent;
        pickedItemMessage[line].requiredLevelText.text = en.requiredLevel;

        switch (en.attackColor)
        {
            case PickedItemMessage.PickedItemColor.gray:
                pickedItemMessage[line].itemAttackImage.sprite = pickedItemMessage[line].itemAttackDefault;
                break;
            case PickedItemMessage.PickedItemColor.green:
                pickedItemMessage[line].itemAttackImage.sprite = pickedItemMessage[line].itemAttackBetter;
                break;
            case PickedItemMessage.PickedItemColor.red:
                pickedItemMessage[line].itemAttackImage.sprite = pickedItemMessage[line].itemAttackWorse;
                break;
            case PickedItemMessage.PickedItemColor.none:
                pickedItemMessage[line].itemAttackImage.sprite = pickedItemMessage[line].itemEmpty;
                break;
            default:
                break;
        }

        switch (en.armorColor)
        {
            case PickedItemMessage.PickedItemColor.gray:
                pickedItemMessage[line].itemArmorImage.sprite = pickedItemMessage[line].itemArmorDefault;
                break;
            case PickedItemMessage.PickedItemColor.green:
                pickedItemMessage[line].itemArmorImage.sprite = pickedItemMessage[line].itemArmorBetter;
                break;
            case PickedItemMessage.PickedItemColor.red:
                pickedItemMessage[line].itemArmorImage.sprite = pickedItemMessage[line].itemArmorWorse;
                break;
            case PickedItemMessage.PickedItemColor.none:
                pickedItemMessage[line].itemArmorImage.sprite = pickedItemMessage[line].itemEmpty;
                break;
            default:
                break;
        }
        switch (en.healthColor)
        {
            case PickedItemMessage.PickedItemColor.gray:
                pickedItemMessage[line].itemHealthImage.sprite = pickedItemMessage[line].itemHealthDefault;
                break;
            case PickedItemMessage.PickedItemColor.green:
                pickedItemMessage[line].itemHealthImage.sprite = pickedItemMessage[line].itemHealthBetter;
                break;
            case PickedItemMessage.PickedItemColor.red:
                pickedItemMessage[line].itemHealthImage.sprite = pickedItemMessage[line].itemHealthWorse;
                break;
            case PickedItemMessage.PickedItemColor.none:
                pickedItemMessage[line].itemHealthImage.sprite = pickedItemMessage[line].itemEmpty;
                break;
            default:
                break;
        }

        DoAnim_SideIco(en, line);

        en.timer += Time.unscaledDeltaTime;
        int maxCount = 0;
        if (m_entries.Count > 1)
        {
            maxCount = 4;
        }

        if (m_entries.Count > 2)
        {
            maxCount = 5;
        }

        if (m_entries.Count > 3)
        {
            maxCount = 6;
        }

        if (en.timer >= en.duration - (maxCount - line) * 0.2f)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Only the queue head is drawn. When it expires it is taken off, and the new head is checked:
    /// if it was partly shown and is under half done it restarts at 0, if it is at least half done
    /// it is dropped, and if its timer is at most 1% of its duration it is left as is. For duration
    /// 2, a timer of 0.6 restarts and a timer of 1.2 is dropped. All four center backgrounds are
    /// then hidden until the next entry draws.
    /// </summary>
    protected void UpdateCenterMessages()
    {
        if (m_entries.Count > 0 && !UpdateEntry(m_entries.Peek()))
        {
            m_entries.Take();

            if (m_entries.Count > 0)
            {
                Entry entry = m_entries.Peek();

                if (entry.timer > entry.duration * 0.01f)
                {
                    if (entry.timer < entry.duration * 0.5f)
                    {
                        entry.timer = 0f;
                    }
                    else
                    {
                        m_entries.Take();
                    }
                }
            }

            HideAll();
        }
    }

    /// <summary>
    /// Updates up to four entries, each in the slot matching its list index. When one expires every
    /// slot is hidden and that entry is removed. Slots drawn earlier in the same pass reappear only
    /// on the next frame, and the entry that shifts into the freed index is skipped until then.
    /// </summary>
    protected void UpdateIcoMessages()
    {
        if (m_entriesItem.Count > 0)
        {
            for (int line = 4, count = 0; count < line; count++)
            {
                if (count < m_entriesItem.Count)
                {
                    var entry = m_entriesItem[count];
                    if (!UpdateEntryIco(entry, count))
                    {
                        HideIcoMessage(pickedItemMessage.Length);
                        m_entriesItem.RemoveAt(count);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Redraws the side column on each call. All labels go transparent, then each visible entry
    /// writes its text, y offset and alpha into the label at its currentLine. Entries are walked
    /// from the highest processed index down to 0.
    /// </summary>
    protected void UpdateSideMessages()
    {
        foreach (Text text in side_text)
        {
            text.canvasRenderer.SetAlpha(0f);
        }

        // Index of the last entry that may be processed. With 6 labels (m_sideLineCount 5) and 9
        // entries, lineCount is 5 and entries 6 to 8 wait.
        var lineCount = Mathf.Min(m_sideEntries.Count - 1, m_sideLineCount);
        bool scroll = false;
        bool scrollLast = false;

        // When entries are waiting, the oldest entry starting its fade-out triggers a scroll of
        // the whole column, and scrollLast lets the entry at the last index advance. scrollLast
        // then stays set for as long as that oldest entry is scrolling.
        if (lineCount > 0 && lineCount < m_sideEntries.Count - 1)
        {
            var first = m_sideEntries[0];
            if (first.timer >= sideMessageDuration - sideMessageFadeDuration && !first.scrolling)
            {
                scroll = true;
                scrollLast = true;
            }
            else
            {
                scrollLast = first.scrolling;
            }
        }

        for (var i = lineCount; i >= 0; --i)
        {
            var entry = m_sideEntries[i];

            // Two entries on the same line means a newer one has arrived on an occupied line. The
            // older one is pushed up, and the newer one is neither updated nor drawn this frame.
            if (i > 0 && entry.currentLine == m_sideEntries[i - 1].currentLine)
            {
                m_sideEntries[i - 1].ScrollUp();
                scroll = true;
            }
            else
            {
                // An entry on the last line scrolls up when fewer entries than lines are
                // processed. Once any scroll starts in this pass, every older entry visited
                // afterwards scrolls too, so the column moves together.
                if (entry.currentLine == m_sideLineCount && lineCount < m_sideLineCount || scroll)
                {
                    scroll = true;
                    entry.ScrollUp();
                }

                // The entry at index m_sideLineCount ages or scrolls only while scrollLast is set;
                // lower indices advance every frame unless skipped above. Removing an entry does
                // not disturb the indices still to be visited, because the loop runs downward.
                if (i < side_text.Length - 1 || scrollLast)
                {
                    if (!entry.Update())
                    {
                        m_sideEntries.RemoveAt(i);
                        continue;
                    }
                }

                if (entry.alpha > 0.001f)
                {
                    var text = side_text[entry.currentLine];
                    if (text.text != entry.text)
                    {
                        text.text = entry.text;
                    }

                    var pos = text.rectTransform.anchoredPosition;
                    // During a scroll the label moves from its resting y toward the previous
                    // line's by scrollFactor line heights. For example, resting y 70, height 30
                    // and scrollFactor 0.5 give 85. When the scroll completes, currentLine drops
                    // by one and scrollFactor returns to 0.
                    pos.y = m_sideTextPos[entry.currentLine] + m_sideLineHeight * entry.scrollFactor;
                    text.rectTransform.anchoredPosition = pos;

                    text.canvasRenderer.SetAlpha(entry.alpha);
                }
            }
        }
    }

    /// <summary>
    /// Applies one clamped alpha to the current layout's labels and to its background colour.
    /// TwoLinesIco is not handled here; item slots use SetAplhaPickedMessage.
    /// </summary>
    protected void SetAlpha(float alpha)
    {
        alpha = Mathf.Clamp01(alpha);

        if (m_displayType == DisplayType.TwoLines)
        {
            var c1 = background_2.color;
            c1.a = alpha;

            line_1.canvasRenderer.SetAlpha(alpha);
            line_2.canvasRenderer.SetAlpha(alpha);
            background_2.color = c1;
        }
        else if (m_displayType == DisplayType.TwoLinesSimple)
        {
            var c1 = background_2_small.color;
            c1.a = alpha;

            line_small_1.canvasRenderer.SetAlpha(alpha);
            line_small_2.canvasRenderer.SetAlpha(alpha);
            background_2_small.color = c1;
        }
        else if (m_displayType == DisplayType.SingleLine)
        {
            var c = background_1.color;
            c.a = alpha;

            line_center.canvasRenderer.SetAlpha(alpha);
            background_1.color = c;
        }
        else if (m_displayType == DisplayType.SingleLineSimple)
        {
            var c = background_1_small.color;
            c.a = alpha;

            line_small_center.canvasRenderer.SetAlpha(alpha);
            background_1_small.color = c;
        }
    }

    /// <summary>
    /// Fades slot line: its first two labels, its icon and its icon background, whose colour alpha
    /// and renderer alpha are both set.
    /// </summary>
    protected void SetAplhaPickedMessage(float alpha, int line)
    {
        var c1 = pickedItemMessage[line].iconBackground.color;
        c1.a = alpha;
        pickedItemMessage[line].line1.canvasRenderer.SetAlpha(alpha);
        pickedItemMessage[line].line2.canvasRenderer.SetAlpha(alpha);
        pickedItemMessage[line].iconBackground.color = c1;
        pickedItemMessage[line].icon.canvasRenderer.SetAlpha(alpha);
        pickedItemMessage[line].iconBackground.canvasRenderer.SetAlpha(alpha);
    }

    /// <summary>
    /// For TwoLinesIco only the three labels of slot 0 are scaled.
    /// </summary>
    protected void SetScale(float scale)
    {
        if (m_displayType == DisplayType.SingleLine)
        {
            m_lineCenter_rt.localScale = Vector3.one * scale;
        }
        else if (m_displayType == DisplayType.SingleLineSimple)
        {
            m_lineCenter_small_rt.localScale = Vector3.one * scale;
        }
        else if (m_displayType == DisplayType.TwoLines)
        {
            m_line1_rt.localScale = Vector3.one * scale;
            m_line2_rt.localScale = Vector3.one * scale;
        }
        else if (m_displayType == DisplayType.TwoLinesSimple)
        {
            m_line1_small_rt.localScale = Vector3.one * scale;
            m_line2_small_rt.localScale = Vector3.one * scale;
        }
        else if (m_displayType == DisplayType.TwoLinesIco)
        {
            pickedItemMessage[0].rec_line1_ico.localScale = Vector3.one * scale;
            pickedItemMessage[0].rec_line2_ico.localScale = Vector3.one * scale;
            pickedItemMessage[0].rec_line3_ico.localScale = Vector3.one * scale;
        }
    }

    /// <summary>
    /// Activates the current layout's background if it is inactive; the check keeps SetActive from
    /// being called every frame.
    /// </summary>
    protected void SetVisible(bool visible)
    {
        if (m_displayType == DisplayType.SingleLine)
        {
            if (!background_1.gameObject.activeSelf)
            {
                background_1.gameObject.SetActive(true);
            }
        }
        else if (m_displayType == DisplayType.SingleLineSimple)
        {
            if (!background_1_small.gameObject.activeSelf)
            {
                background_1_small.gameObject.SetActive(true);
            }
        }
        else if (m_displayType == DisplayType.TwoLines)
        {
            if (!background_2.gameObject.activeSelf)
            {
                background_2.gameObject.SetActive(true);
            }
        }
        else if (m_displayType == DisplayType.TwoLinesSimple)
        {
            if (!background_2_small.gameObject.activeSelf)
            {
                background_2_small.gameObject.SetActive(true);
            }
        }
        else if (m_displayType == DisplayType.TwoLinesIco)
        {
            if (!pickedItemMessage[0].background.gameObject.activeSelf)
            {
                pickedItemMessage[0].background.gameObject.SetActive(true);
            }
        }
    }

    protected void SetVisibleItemMessage(int line)
    {
        pickedItemMessage[line].background.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides only the four center backgrounds; item slots are hidden by HideIcoMessage.
    /// </summary>
    protected void HideAll()
    {
        if (background_1.gameObject.activeSelf)
        {
            background_1.gameObject.SetActive(false);
        }

        if (background_1_small.gameObject.activeSelf)
        {
            background_1_small.gameObject.SetActive(false);
        }

        if (background_2.gameObject.activeSelf)
        {
            background_2.gameObject.SetActive(false);
        }

        if (background_2_small.gameObject.activeSelf)
        {
            background_2_small.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides the backgrounds of the first count slots, so count must not exceed
    /// pickedItemMessage.Length.
    /// </summary>
    protected void HideIcoMessage(int count)
    {
        for (int i = 0; i < count; i++)
        {
            if (pickedItemMessage[i].background.gameObject.activeSelf)
            {
                pickedItemMessage[i].background.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fades in over 0.15 s while shrinking from 1.2 to 1, and over the last 0.15 s fades out while
    /// growing back to 1.2. For duration 2, the fade-out starts at 1.85, and at timer 1.925 alpha
    /// is 0.5 and scale 1.1. For durations under 0.3 s the fade-in branch is checked first and
    /// wins.
    /// </summary>
    protected void DoAnim_JumpIn(Entry en)
    {
        float fadeIn = 0.15f;
        float fadeOut = en.duration - 0.15f;

        if (en.timer < fadeIn)
        {
            SetAlpha(en.timer * (1f / fadeIn));
            SetScale(Mathf.Lerp(1.2f, 1f, en.timer / fadeIn));
        }
        else if (en.timer > fadeOut)
        {
            float percent = (en.timer - fadeOut) * (1f / fadeIn);
            SetAlpha(1f - percent);
            SetScale(Mathf.Lerp(1.0f, 1.2f, percent));
        }
        else
        {
            SetAlpha(1f);
            SetScale(1f);
        }
    }

    /// <summary>
    /// Fades in and out over 0.5 s each. The scale wobbles around 1.9 by up to 0.4, since sin × cos
    /// lies in −1..1. The wobble is blended toward 1 over the first second: at timer 0 the scale is
    /// 1.9, and from timer 1 on it stays at 1.
    /// </summary>
    protected void DoAnim_Rage(Entry en)
    {
        if (en.timer < 0.5f)
        {
            SetAlpha(en.timer * (1f / 0.5f));
        }
        else if (en.timer > en.duration - 0.5f)
        {
            float percent = (en.timer - (en.duration - 0.5f)) * (1f / 0.5f);
            SetAlpha(1f - percent);
        }
        else
        {
            SetAlpha(1f);
        }

        float scale = 1.9f + Mathf.Sin(en.timer * 40f) * Mathf.Cos(en.timer * 30.5f + 1.7f) * 0.4f;

        float t = 1f - Mathf.Clamp01(en.timer / 1f);

        float finalScale = Mathf.Lerp(1f, scale, t);
        SetScale(finalScale);
    }

    protected void DoAnim_SideFade(Entry en)
    {
        Vector2 pos1 = m_line1_rt.anchoredPosition;
        Vector2 pos2 = m_line2_rt.anchoredPosition;

        Vector2 sm_pos1 = m_line1_small_rt.anchoredPosition;
        Vector2 sm_pos2 = m_line2_small_rt.anchoredPosition;

        Vector2 pos1_ico = pickedItemMessage[0].rec_line1_ico.anchoredPosition;
        Vector2 pos2_ico = pickedItemMessage[0].rec_line2_ico.anchoredPosition;

        float fade = 0.15f;

        if (en.timer < fade)
        {
            float p = en.timer / fade;
            SetAlpha(en.timer * (1f / fade));

            pos1.x = 400f * (1f - p);
            pos2.x = -400f * (1f - p);

            sm_pos1.x = 400f * (1f - p);
            sm_pos2.x = -400f * (1f - p);
        }
        else if (en.timer > en.duration - fade)
        {
            float p = (en.timer - (en.duration - fade)) * (1f / fade);
            SetAlpha(1f - p);
        }
        else
        {
            SetAlpha(1f);
            SetScale(1f);
            pos1.x = 0f;
            pos2.x = 0f;

            sm_pos1.x = 0f;
            sm_pos2.x = 0f;
        }

        m_line1_rt.anchoredPosition = pos1;
        m_line2_rt.anchoredPosition = pos2;

        m_line1_small_rt.anchoredPosition = sm_pos1;
        m_line2_small_rt.anchoredPosition = sm_pos2;
    }

    protected void DoAnim_SideIco(Entry en, int line)
    {
        Vector2 pos1_ico = pickedItemMessage[line].rec_line1_ico.anchoredPosition;
        Vector2 pos2_ico = pickedItemMessage[line].rec_line2_ico.anchoredPosition;

        float fade = 0.15f;

        if (en.timer < fade)
        {
            float p = en.timer / fade;
            SetAplhaPickedMessage(en.timer * (1f / fade), line);

            pos1_ico.x = 400f * (1f - p);
            pos2_ico.x = 400f * (1f - p);
        }
        else if (en.timer > en.duration - fade)
        {
            float p = (en.timer - (en.duration - fade)) * (1f / fade);
            SetAplhaPickedMessage(1f - p, line);
        }
        else
        {
            SetAplhaPickedMessage(1f, line);
            pos1_ico.x = 0f;
            pos2_ico.x = 0f;
        }

        pickedItemMessage[line].rec_line1_ico.anchoredPosition = pos1_ico;
        pickedItemMessage[line].rec_line2_ico.anchoredPosition = pos2_ico;
        pickedItemMessage[line].rec_line3_ico.anchoredPosition = pos2_ico;
    }

    /// <summary>
    /// Requests the glyphs into the font's texture for the given size and style in one step, then
    /// ends. Like any iterator, it does nothing until it is started.
    /// </summary>
    private IEnumerator PrecacheFontGlyphs(Font theFont, int fontSize, FontStyle style, string glyphs)
    {
        theFont.RequestCharactersInTexture(glyphs, fontSize, style);
        yield break;
    }

    public enum DisplayType
    {
        SingleLine,
        SingleLineSimple,
        TwoLines,
        TwoLinesSimple,
        TwoLinesIco
    }

    public enum AnimationType
    {
        None,
        JumpIn,
        SideFade,
        Rage
    }

    /// <summary>
    /// Ordering used by the center queue: by priority alone, with any entry comparing greater than
    /// null.
    /// </summary>
    protected class Entry : IComparable<Entry>
    {
        /// <summary>
        /// Seconds shown so far. The update methods advance it, and DisplayMessage and
        /// UpdateCenterMessages may also pull it back or reset it.
        /// </summary>
        public float timer;

        public int priority;

        public Sprite ico;

        public Sprite ico_background;

        public PickedItemMessage.PickedItemColor attackColor;

        public PickedItemMessage.PickedItemColor armorColor;

        public PickedItemMessage.PickedItemColor healthColor;

        public AnimationType animationType;

        public object pickedContent;

        public string firstLine = string.Empty;

        public string secondLine = string.Empty;

        public string thirdLine = string.Empty;

        /// <summary>
        /// Default for entries whose caller leaves it unset; both Display methods overwrite it.
        /// </summary>
        public float duration = 2f;

        public DisplayType displayType = DisplayType.SingleLineSimple;

        /// <summary>
        /// Starts at 1, and only values above 1 add the " xN" suffix.
        /// </summary>
        public int multiCount = 1;

        public string requiredLevel = string.Empty;

        public int CompareTo(Entry other)
        {
            if (other == null)
            {
                return 1;
            }

            return priority.CompareTo(other.priority);
        }
    }

    /// <summary>
    /// State of one side-column entry: which label it sits on, how long it has lived and whether it
    /// is part-way through moving one line.
    /// </summary>
    protected class SideMessage
    {
        public float timer;

        public int currentLine;

        protected bool m_scrolling;

        protected float m_scrollTimer;

        public int multiCount = 1;
        public uint resourceCount = 1;

        protected string m_line = string.Empty;

        public SideMessage(int currentLine, string line)
        {
            m_line = line;
            this.currentLine = currentLine;
        }

        public SideMessage(int currentLine, string line, uint resourceCount)
        {
            m_line = line;
            this.currentLine = currentLine;
            this.resourceCount = resourceCount;
        }

        public bool Update()
        {
            if (m_scrolling)
            {
                m_scrollTimer += Time.unscaledDeltaTime;
                if (m_scrollTimer >= sideMessageScrollDuration)
                {
                    m_scrollTimer = 0f;
                    m_scrolling = false;
                    currentLine--;
                    if (currentLine < 0)
                    {
                        currentLine = 0;
                        return false;
                    }
                }
            }

            timer += Time.unscaledDeltaTime;
            if (timer >= sideMessageDuration)
            {
                timer = sideMessageDuration;
                return false;
            }

            return true;
        }

        public float alpha
        {
            get
            {
                if (m_scrolling && currentLine == 0)
                    return (1f - scrollFactor);

                if (timer < sideMessageFadeDuration)
                    return (timer * (1 / sideMessageFadeDuration));

                if (timer < sideMessageDuration - sideMessageFadeDuration)
                    return 1f;

                return (1 - (timer - (sideMessageDuration - sideMessageFadeDuration)) / sideMessageFadeDuration);
            }
        }

        public float scrollFactor
        {
            get
            {
                return Mathf.Clamp01(m_scrollTimer / sideMessageScrollDuration);
            }
        }

        public bool scrolling
        {
            get
            {
                return m_scrolling;
            }
        }

        public string text
        {
            get
            {
                if (resourceCount > 1)
                {
                    // A resource count above 1 takes precedence over the stack count. Count 5
                    // gives "text 5", and multiCount 3 alone gives "text x3".
                    return string.Format("{0} {1}", m_line, resourceCount);
                }
                else if (multiCount > 1)
                {
                    return string.Format("{0} x{1}", m_line, multiCount);
                }

                return m_line;
            }
        }

        /// <summary>
        /// Starts a one-line move unless one is already running, so repeated calls in later frames
        /// do not restart it.
        /// </summary>
        public void ScrollUp()
        {
            if (m_scrolling)
            {
                return;
            }

            m_scrollTimer = 0f;
            m_scrolling = true;
        }

        public bool IsText(string line)
        {
            // Compares the raw line, ignoring counts, so stacked entries still match their base
            // text.
            return m_line == line;
        }
    }

    /// <summary>
    /// Serializable so the inspector can fill the itemBackground list; each element pairs two
    /// sprites with a rarity.
    /// </summary>
    [Serializable]
    public struct ItemBackground
    {
        public Sprite itemBack;
        public Sprite backgroundBack;
        public IItem.ItemRarity rarity;
    }
}
