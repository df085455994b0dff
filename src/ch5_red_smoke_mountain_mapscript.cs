/*
 * Sets up the Red Smoke Mountain map on each load from saved quest states. It hides the party's
 * map players while the camp flag is set, and shows or hides three travel points and the ice gate
 * lever. It also builds or restores a lamp puzzle. The puzzle layout is randomized only while the
 * ch5_rsm_candlepuzzle helper is below IN_PROGRESS. That helper is then set to IN_PROGRESS, so
 * later loads only call Initialize on each lamp. On every load, hint effects are spawned next to
 * the solution lamps. IsPuzzleCorrect and DisableAllLamps act on the same lamp array.
 */
using System.Collections.Generic;
using UnityEngine;

public class ch5_red_smoke_mountain_mapscript : MapScript
{
    /// <summary>
    /// Index i here pairs with puzzleHintFxPoints[i], so the two arrays must stay in the same
    /// order.
    /// </summary>
    public ch5_rsm_puzzle_lamp[] puzzleLamps;

    /// <summary>
    /// InitializePuzzleHint reads puzzleLamps[i] for every entry, so this array must not be longer
    /// than puzzleLamps.
    /// </summary>
    public Transform[] puzzleHintFxPoints;

    public FX puzzleHintFxPrefab;

    public override void Start()
    {
        base.Start();

        // Disable all player, if we are in camp
        if (Script.quest.getQuestHelperState("ch5_in_camp") == (int)Quest.QuestHelperState.IN_PROGRESS)
        {
            // The same fifteen names are disabled in ch5_rsm_camp_gate.FadeOut and enabled again
            // in ch5_rsm_camp_out_travelpoint.FadeOut, so keep all three lists matching.
            ScriptShadows.disable_map_player("kalig_meta");
            ScriptShadows.disable_map_player("evia_meta");
            ScriptShadows.disable_map_player("jasker_meta");
            ScriptShadows.disable_map_player("ishkai_meta");
            ScriptShadows.disable_map_player("ironclad_meta");
            ScriptShadows.disable_map_player("sebekan_meta");
            ScriptShadows.disable_map_player("woodman_meta");
            ScriptShadows.disable_map_player("wasp_meta");
            ScriptShadows.disable_map_player("carissa_meta");
            ScriptShadows.disable_map_player("zaar_meta");
            ScriptShadows.disable_map_player("darius_meta");
            ScriptShadows.disable_map_player("draconite_meta");
            ScriptShadows.disable_map_player("shadowhand_meta");
            ScriptShadows.disable_map_player("necromancer_meta");
            ScriptShadows.disable_map_player("chromaton_meta");
        }

        // Travelpoint to IT6, SWaterdeep
        if (Script.quest.getQuestState("side5_101") < 8)
        {
            // This only disables the travel point; once side5_101 reaches 8, the actor is left in
            // whatever state it already has.
            Script.actor.enableActor(false, "ch5_rsm_travelpoint_it6");
        }

        // Travelpoint to Skurniz Townhall
        if (Script.quest.getQuestState("side5_102X") < 2
            && Script.quest.getQuestState("side5_103Y") < 2)
        {
            // The travel point stays closed only while both side quests are below 2; reaching 2 in
            // either one opens it.
            Script.obj.makeInteractable("ch5_rsm_travelpoint_st", false);
            Script.enableHelper("ch5_rsm_st_helper", false);
        }
        else
        {
            Script.obj.makeInteractable("ch5_rsm_travelpoint_st", true);
            Script.enableHelper("ch5_rsm_st_helper", true);
        }

        // Icegate was not opened before, so disable travelpoint
        if (Script.quest.getQuestHelperState("ch5icegate") != (int)Quest.QuestHelperState.IN_PROGRESS)
        {
            // The lever and the travel point are opposites: until ch5_rsm_ic_lever sets ch5icegate
            // to IN_PROGRESS, the lever is usable and the travel point is hidden.
            Script.obj.makeInteractable("ch5_rsm_ic_lever", true);
            Script.actor.enableActor(false, "ch5_rsm_travelpoint_ic");
        }
        else
        {
            Script.obj.makeInteractable("ch5_rsm_ic_lever", false);
            Script.actor.enableActor(true, "ch5_rsm_travelpoint_ic");
        }

        // Init candle/lamp puzzle
        if (Script.quest.getQuestHelperState("ch5_rsm_candlepuzzle") < (int)Quest.QuestHelperState.IN_PROGRESS)
        {
            // First visit: randomize the layout, then mark the helper so a reload does not reroll
            // it.
            InitializePuzzle();
            Script.quest.setQuestHelperState("ch5_rsm_candlepuzzle", (int)Quest.QuestHelperState.IN_PROGRESS);

        }
        else
        {
            // Later loads keep the layout chosen before and only ask each lamp to initialize
            // itself.
            for (int i = 0; i < puzzleLamps.Length; ++i)
            {
                puzzleLamps[i].Initialize();
            }
        }
        // This runs on both branches, so the hints are spawned again on every load.
        InitializePuzzleHint();
    }

    public override void StartAfterTravel()
    {
        base.StartAfterTravel();
        // The map entering notice is delayed by a coroutine rather than shown here.
        Game.DoCoroutine(DelayedMapEntering());
    }

    public System.Collections.IEnumerator DelayedMapEntering()
    {
        yield return new WaitForSeconds(0.5f);

        // Shown half a second after arriving by travel; ch5_rsm_camp_out_travelpoint shows the
        // same text when leaving the camp.
        ScriptShadows.map_entering("#2538");
    }

    public void InitializePuzzle()
    {
        // Picks six lamp indices; all six become solution lamps, and the first three are also kept
        // in correctIndices.
        int[] colorRandomIndices = Utils.TakeRandomInts(6, 0, puzzleLamps.Length);
        int[] correctIndices = new int[] { colorRandomIndices[0], colorRandomIndices[1], colorRandomIndices[2] };

        for (int i = 0; i < puzzleLamps.Length; ++i)
        {
            // Reset every lamp first, so only the six picks below end up marked.
            puzzleLamps[i].solutionLamp = false; // Set all lamps on init to the default color
        }

        // Set solution colors
        for (int i = 0; i < colorRandomIndices.Length; ++i)
        {
            puzzleLamps[colorRandomIndices[i]].solutionLamp = true;
        }

        // Picks four lamps to start lit; the first three solution indices are passed to
        // TakeRandomInts as its extra argument.
        int[] lightRandomIndices = Utils.TakeRandomInts(4, 0, puzzleLamps.Length, correctIndices);

        // Toggle lights
        for (int i = 0; i < lightRandomIndices.Length; ++i)
        {
            // Each pick toggles its lamp once, so the initial lighting depends on ToggleLit's
            // starting state.
            puzzleLamps[lightRandomIndices[i]].ToggleLit();
        }
    }

    public void InitializePuzzleHint()
    {
        for (int i = 0; i < puzzleHintFxPoints.Length; ++i)
        {
            // A hint appears only beside solution lamps, at the point with the same index.
            if (puzzleLamps[i].solutionLamp)
            {
                FX.Spawn(puzzleHintFxPrefab, puzzleHintFxPoints[i]);
            }
        }
    }

    public bool IsPuzzleCorrect()
    {
        bool correct = true;
        for (int i = 0; i < puzzleLamps.Length; ++i)
        {
            // Every lamp must report correct; once one fails, && skips the remaining IsCorrect
            // calls, and an empty array returns true.
            correct = correct && puzzleLamps[i].IsCorrect();
        }
        return correct;
    }

    public void DisableAllLamps()
    {
        for (int i = 0; i < puzzleLamps.Length; ++i)
        {
            puzzleLamps[i].Disable();
        }
    }
}
