/*
 * Gathers quest-marker data and hands it to QuestManager. LoadMarkers replaces the static markers
 * dictionary with an empty one, then runs LoadCenotaphMarkers. Each of its calls wraps a quest id,
 * a quest state and a dialogue id in a QuestCenotaphMarkerEntry and passes it to
 * QuestManager.Instance.AddCenotaphQuestMarker. AddMarker sorts map-bound entries: a helper object
 * name equal to NO_MARKER sends the entry to QuestManager.AddNoMarkerQuest, and any other name
 * appends it to the list kept under its map in markers. Because LoadMarkers reassigns markers,
 * AddMarker calls whose entries should be kept must come after it.
 */
using ScriptConfig;
using System;
using System.Collections.Generic;

public partial class QuestMarkerList
{
    /// <summary>
    /// Value type for one quest state tied to a map: the quest id, the state number, the map name
    /// and the helper object name that AddMarker compares with NO_MARKER. Being a struct, each list
    /// slot or argument holds its own copy, so changing a field on a retrieved entry does not
    /// change the stored one.
    /// </summary>
    public struct QuestMarkerEntry
    {
        public string questName;
        public int state;
        public string map;
        public string helperObjectName;

        /// <summary>
        /// The parameter order is name, state, map, helper object name, which differs from the
        /// order the fields are assigned below, so callers must follow the parameter list.
        /// </summary>
        public QuestMarkerEntry(string questName, int state, string map, string helperObjectName)
        {
            this.questName = questName;
            this.state = state;
            this.helperObjectName = helperObjectName;
            this.map = map;
        }
    }

    /// <summary>
    /// Value type for one memorial-stone entry: a quest, a state of that quest and a dialogue id.
    /// LoadCenotaphMarkers creates one per AddCenotaphMarker call, and QuestManager receives it by
    /// value.
    /// </summary>
    public struct QuestCenotaphMarkerEntry
    {
        public string questName;
        public int state;
        public int dialogueId;

        public QuestCenotaphMarkerEntry(string questName, int state, int dialogueId)
        {
            this.questName = questName;
            this.state = state;
            this.dialogueId = dialogueId;
        }
    }

    /// <summary>
    /// Starts the per-map marker table afresh and registers the memorial-stone entries. No
    /// map-bound entries (AddMarker calls) are listed in this file, so every map's list stays
    /// empty.
    /// </summary>
    private static void LoadMarkers()
    {
        markers = new Dictionary<string, List<QuestMarkerEntry>>();
        // Cenotaph entries go to QuestManager and not into markers, so resetting the dictionary
        // above does not undo them; calling LoadMarkers twice makes every AddCenotaphQuestMarker
        // call twice.
        LoadCenotaphMarkers();
    }

    /// <summary>
    /// Each line registers one (quest id, state, dialogue id) triple, in the order listed. The
    /// quest ids are the same strings as constants in ScriptConfig.Quest: "main1_1" is
    /// Quest.CONSUME_SOUL and "heirloom_side1_103" is Quest.HEILROOM. A state that has no line,
    /// such as state 3 of "main1_3", gets no entry here. One quest and state can carry more than
    /// one dialogue id: "main1_5B" at state 2 is registered with both 4 and 15.
    /// </summary>
    private static void LoadCenotaphMarkers()
    {
        AddCenotaphMarker("main1_1", 2, 1);
        AddCenotaphMarker("main1_1", 3, 1);
        AddCenotaphMarker("main1_1", 4, 1);
        AddCenotaphMarker("main1_1", 5, 1);
        AddCenotaphMarker("main1_2", 2, 2);
        AddCenotaphMarker("main1_2", 3, 2);
        AddCenotaphMarker("main1_2", 4, 2);
        AddCenotaphMarker("main1_2", 5, 2);
        AddCenotaphMarker("main1_2", 6, 2);
        AddCenotaphMarker("main1_2", 7, 2);
        AddCenotaphMarker("main1_3", 2, 13);
        AddCenotaphMarker("main1_3", 4, 13);
        AddCenotaphMarker("main1_3", 5, 13);
        AddCenotaphMarker("main1_3", 6, 13);
        AddCenotaphMarker("main1_4A", 2, 13);
        AddCenotaphMarker("main1_4A", 3, 13);
        AddCenotaphMarker("main1_4A", 4, 13);
        AddCenotaphMarker("main1_4A", 5, 13);
        AddCenotaphMarker("main1_4A", 6, 13);
        AddCenotaphMarker("main1_4A", 7, 13);
        AddCenotaphMarker("main1_4A", 8, 13);
        AddCenotaphMarker("main1_4A", 9, 13);
        AddCenotaphMarker("main1_4B", 2, 13);
        AddCenotaphMarker("main1_4B", 3, 13);
        AddCenotaphMarker("main1_4B", 4, 13);
        AddCenotaphMarker("main1_4B", 5, 13);
        AddCenotaphMarker("main1_4C", 2, 13);
        AddCenotaphMarker("main1_4C", 3, 13);
        AddCenotaphMarker("main1_4C", 4, 13);
        AddCenotaphMarker("main1_4C", 7, 13);
        AddCenotaphMarker("main1_5A", 2, 13);
        AddCenotaphMarker("main1_5A", 2, 7);
        AddCenotaphMarker("main1_5A", 2, 7);
        AddCenotaphMarker("main1_5B", 2, 4);
        AddCenotaphMarker("main1_5B", 2, 15);
        AddCenotaphMarker("main1_5B", 3, 4);
        AddCenotaphMarker("main1_5B", 3, 15);
        AddCenotaphMarker("main1_5B", 4, 4);
        AddCenotaphMarker("main1_5B", 4, 15);
        AddCenotaphMarker("main1_5B", 5, 4);
        AddCenotaphMarker("main1_5B", 5, 15);
        AddCenotaphMarker("main1_5B", 6, 17);
        AddCenotaphMarker("main1_5B", 7, 17);
        AddCenotaphMarker("main1_5B", 8, 17);
        AddCenotaphMarker("main1_5B", 9, 17);
        AddCenotaphMarker("main1_5B", 10, 17);
        AddCenotaphMarker("main1_5C", 2, 17);
        AddCenotaphMarker("main1_5C", 3, 17);
        AddCenotaphMarker("main1_5C", 4, 17);
        AddCenotaphMarker("main1_5C", 10, 17);
        AddCenotaphMarker("main1_7", 2, 13);
        AddCenotaphMarker("main1_7", 3, 13);
        AddCenotaphMarker("main1_7", 4, 13);
        AddCenotaphMarker("main1_7", 5, 13);
        AddCenotaphMarker("main1_7", 6, 13);
        AddCenotaphMarker("main1_7", 7, 13);
        AddCenotaphMarker("main1_7", 8, 12);
        AddCenotaphMarker("main1_7", 9, 12);
        AddCenotaphMarker("main1_7", 10, 12);
        AddCenotaphMarker("main1_7", 11, 12);
        AddCenotaphMarker("main1_7", 12, 12);
        AddCenotaphMarker("main1_7", 13, 12);
        AddCenotaphMarker("main1_7", 14, 12);
        AddCenotaphMarker("demon_side_101", 2, 13);
        AddCenotaphMarker("demon_side_101", 3, 13);
        AddCenotaphMarker("demon_side_101", 4, 13);
        AddCenotaphMarker("heirloom_side1_103", 2, 13);
        AddCenotaphMarker("heirloom_side1_103", 3, 13);
        AddCenotaphMarker("heirloom_side1_103", 4, 13);
        AddCenotaphMarker("heirloom_side1_103", 5, 13);
        AddCenotaphMarker("heirloom_side1_103", 6, 13);
        AddCenotaphMarker("heirloom_side1_103", 7, 13);
        AddCenotaphMarker("heirloom_side1_103", 8, 13);
        AddCenotaphMarker("heirloom_side1_103", 9, 13);
        AddCenotaphMarker("heirloom_side1_103", 10, 13);
        AddCenotaphMarker("heirloom_side1_103", 11, 13);
        AddCenotaphMarker("heirloom_side1_103", 12, 13);
        AddCenotaphMarker("spidercull_side1_1021", 2, 13);
        AddCenotaphMarker("spidercull_side1_1021", 3, 13);
        AddCenotaphMarker("spidercull_side1_1021", 4, 13);
        AddCenotaphMarker("spidercull_side1_1021", 5, 13);
        AddCenotaphMarker("spidercull_side1_1021", 6, 13);
        AddCenotaphMarker("spidercull_side1_1021", 7, 13);
        AddCenotaphMarker("spidercull_side1_1021", 8, 13);
        AddCenotaphMarker("spidercull_side1_1021", 9, 13);
        AddCenotaphMarker("spidercull_side1_1021", 10, 13);
        AddCenotaphMarker("spidercull_side1_1021", 11, 13);
        AddCenotaphMarker("spidercull_side1_1021", 12, 13);
        AddCenotaphMarker("stopinfn_side1_1022", 2, 13);
        AddCenotaphMarker("stopinfn_side1_1022", 3, 13);
        AddCenotaphMarker("stopinfn_side1_1022", 4, 13);
        AddCenotaphMarker("queen_side1_1023", 2, 3);
        AddCenotaphMarker("queen_side1_1023", 3, 3);
        AddCenotaphMarker("queen_side1_1023", 4, 3);
        AddCenotaphMarker("queen_side1_1023", 5, 3);
        AddCenotaphMarker("queen_side1_1023", 6, 13);
        AddCenotaphMarker("quest_tomeofsmithery", 2, 12);
        AddCenotaphMarker("quest_tomeofsmithery", 3, 12);
        AddCenotaphMarker("quest_tomeofsmithery", 4, 12);
        AddCenotaphMarker("quest_tomeofsmithery", 5, 12);
        AddCenotaphMarker("quest_tomeofsmithery", 6, 12);
        AddCenotaphMarker("quest_tomeofsmithery", 7, 12);
        AddCenotaphMarker("quest_tomeofsmithery", 8, 13);
        AddCenotaphMarker("quest_ghostbrother", 2, 12);
        AddCenotaphMarker("quest_ghostbrother", 3, 12);
        AddCenotaphMarker("dispute_side1_106", 2, 13);
        AddCenotaphMarker("dispute_side1_106", 3, 13);
        AddCenotaphMarker("dispute_side1_106", 4, 13);
        AddCenotaphMarker("dispute_side1_106", 5, 13);
        AddCenotaphMarker("dispute_side1_106", 6, 13);
        AddCenotaphMarker("dispute_side1_106", 7, 13);
        AddCenotaphMarker("knife_side1_107", 2, 13);
        AddCenotaphMarker("knife_side1_107", 3, 13);
        AddCenotaphMarker("tariff_side1_108", 2, 13);
        AddCenotaphMarker("tariff_side1_108", 3, 13);
        AddCenotaphMarker("tariff_side1_108", 4, 13);
        AddCenotaphMarker("tariff_side1_108", 5, 13);
        AddCenotaphMarker("tariff_side1_108", 6, 13);
        AddCenotaphMarker("tariff_side1_108", 7, 13);
        AddCenotaphMarker("tariff_side1_108", 8, 13);
        AddCenotaphMarker("tariff_side1_108", 9, 13);
        AddCenotaphMarker("ishkai_side1_109", 2, 13);
        AddCenotaphMarker("ishkai_side1_109", 3, 13);
        AddCenotaphMarker("ishkai_side1_109", 4, 13);
        AddCenotaphMarker("ishkai_side1_109", 5, 13);
        AddCenotaphMarker("ishkai_side1_109", 6, 13);
        AddCenotaphMarker("ishkai_side1_109", 7, 13);
        // Every argument here is a literal rather than a ScriptConfig constant, so changing which
        // dialogue a state uses means editing the matching line directly.
        AddCenotaphMarker("main6_3A", 2, 13);
        AddCenotaphMarker("main6_3C", 2, 20);
        AddCenotaphMarker("main6_3C", 3, 20);
        AddCenotaphMarker("main6_3C", 4, 20);
        AddCenotaphMarker("main6_3C", 6, 20);
        AddCenotaphMarker("main6_4C", 3, 26);
        AddCenotaphMarker("main6_4C", 4, 28);
        AddCenotaphMarker("main6_6", 3, 20);
        AddCenotaphMarker("main6_6", 4, 20);
        AddCenotaphMarker("main6_6", 5, 20);
        AddCenotaphMarker("main6_6", 6, 9);
        AddCenotaphMarker("main6_6", 7, 9);
        AddCenotaphMarker("main6_6", 8, 25);
        AddCenotaphMarker("main6_6", 9, 25);
        AddCenotaphMarker("main6_6", 10, 9);
        AddCenotaphMarker("main6_7", 2, 25);
        AddCenotaphMarker("main6_9", 2, 18);
        AddCenotaphMarker("main6_9", 4, 18);
    }

    /// <summary>
    /// Builds the entry and forwards it straight to the QuestManager singleton. Nothing is kept in
    /// this class, so these entries are untouched when LoadMarkers resets markers.
    /// </summary>
    private static void AddCenotaphMarker(string name, int state, int dialogueId)
    {
        QuestManager.Instance.AddCenotaphQuestMarker(new QuestCenotaphMarkerEntry(name, state, dialogueId));
    }

    /// <summary>
    /// Records one map-bound marker. An entry whose helperObjectName equals NO_MARKER goes to
    /// QuestManager instead of markers, so it never appears in any map's list. Any exception thrown
    /// inside is caught and discarded, and the entry is then not recorded anywhere. This includes
    /// TryGetValue throwing on a null map, or markers not yet being assigned.
    /// </summary>
    private static void AddMarker(string name, int state, string map, string helperObjectName)
    {
        try
        {
            // If there is no marker name, confirm can ignore everything
            if (helperObjectName == NO_MARKER)
            {
                // The return keeps this entry out of the per-map dictionary; without it, the same
                // entry would also be appended under its map.
                QuestManager.Instance.AddNoMarkerQuest(new QuestMarkerEntry(name, state, map, helperObjectName));
                return;
            }

            // Otherwise, confirm list of quest entires for map, or make it if it doesn't exist
            List<QuestMarkerEntry> questList;

            // TryGetValue plus Add creates each map's list once, on the first marker for that map,
            // and later markers for that map reuse it. Example: two calls with map "ch1_thole"
            // leave one key whose list holds both entries in call order.
            if (!markers.TryGetValue(map, out questList))
            {
                questList = new List<QuestMarkerEntry>();
                // List is a reference type, so questList is the very object now stored in markers,
                // and the append below reaches the dictionary without storing the list again.
                markers.Add(map, questList);
            }

            // Add quest entry to list
            questList.Add(new QuestMarkerEntry(name, state, map, helperObjectName));
        }
        catch (Exception)
        {
        }
    }
}
