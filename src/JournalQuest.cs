/*
 * Pairs a quest with the kind of journal row it is drawn as; bothSeparators starts false, and
 * GuiJournal sets it for header rows.
 */
using UnityEngine;

public class JournalQuest
{
    public Quest quest;
    public bool bothSeparators;

    public enum Type { CHAPTER, CHAPTER_EXPANDED, QUEST, QUEST_TYPE, QUEST_TYPE_EXPANDED }
    public Type type = Type.QUEST;

    public JournalQuest(Quest quest, Type type)
    {
        this.quest = quest;
        this.type = type;
        this.bothSeparators = false;
    }
}
