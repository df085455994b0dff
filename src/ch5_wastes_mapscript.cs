using UnityEngine;

public class ch5_wastes_mapscript : MapScript
{
    public ch_5_sw_puzzle_statue[] statues;
    public ch5_sw_puzzle_lamp[] puzzleLamps;
    public Transform[] puzzleHintFxPoints;
    public FX puzzleHintFxPrefab;

    public override void Start()
    {
        base.Start();

        ScriptShadows.map_entering("#2511");
        ScriptShadows.disable_actor("ch1_h_krenze"); // remove him from shadows

        if (Script.quest.getQuestState("side5_101") < 4)
        {
            Script.actor.enableActor(false, "ch5_sw_travelpoint_it5");
        }

        Script.actor.enableActor(Script.quest.getQuestHelperState("ch5lureHound") == 2 ? true : false, "lure_monster_hound");
        Script.actor.enableActor(Script.quest.getQuestHelperState("ch5lureCrab") == 2 ? true : false, "lure_monster_crab");
        Script.actor.enableActor(Script.quest.getQuestHelperState("ch5lurePorcupine") == 2 ? true : false, "lure_monster_porcupine");

        // Helper state below 2 means the layout has not been rolled yet; it is rolled once and the
        // state set to 2 so later visits only re-initialize the saved lamps.
        if (Script.quest.getQuestHelperState("ch5_sw_candle_puzzle") < 2)
        {
            InitializePuzzle();
            Script.quest.setQuestHelperState("ch5_sw_candle_puzzle", 2);

            // The reward chest stays locked until the lamp puzzle is solved.
            Script.obj.makeInteractable("sura_chest_candle_puzzle", false);
        }
        else
        {
            for (int i = 0; i < puzzleLamps.Length; i++)
            {
                puzzleLamps[i].Initialize();
            }
        }

        InitializePuzzleHint();

        TotemsStart();
    }

    public void InitializePuzzle()
    {
        // Three distinct lamp indexes out of the array; the lamp array must hold at least three
        // lamps.
        int[] solutionIndexes = Utils.TakeRandomInts(3, 0, puzzleLamps.Length); // take 3 indexes to be solution lamps
        // Only the first two solution lamps are excluded below, so the lamp turned off may be the
        // third solution lamp.
        int[] exceptIndexes = new int[] { solutionIndexes[0], solutionIndexes[1] };

        // Clears every flag first so a re-roll never keeps solution lamps from an earlier layout.
        for (int i = 0; i < puzzleLamps.Length; i++)
        {
            puzzleLamps[i].solutionLamp = false;
        }

        for (int i = 0; i < solutionIndexes.Length; i++)
        {
            puzzleLamps[solutionIndexes[i]].solutionLamp = true;
        }

        // Picks one lamp outside the excluded pair and toggles it, so the puzzle never starts in
        // its solved layout if that lamp is not a solution lamp.
        int[] offLampsIndexes = Utils.TakeRandomInts(1, 0, puzzleLamps.Length, exceptIndexes); // take 1 not solution lamp to be off
        
        for (int i = 0; i < offLampsIndexes.Length; i++)
        {
            puzzleLamps[offLampsIndexes[i]].ToggleLit();
        }
    }

    public void InitializePuzzleHint() 
    {
        // Hint points are matched to lamps by index, so the hint array must not be longer than the
        // lamp array.
        for (int i = 0; i < puzzleHintFxPoints.Length; i++)
        {
            if (puzzleLamps[i].solutionLamp)
            {
                FX.Spawn(puzzleHintFxPrefab, puzzleHintFxPoints[i], true, true);
            }
        }
    }

    public bool IsPuzzleCorrect()
    {
        bool isCorrect = true;
        // Every lamp is checked; one wrong lamp makes the whole puzzle incorrect.
        for (int i = 0; i < puzzleLamps.Length; i++)
        {
            isCorrect = isCorrect && puzzleLamps[i].IsCorrect();
        }
        return isCorrect;
    }

    public void DisableAllLamps()
    {
        for (int i = 0; i < puzzleLamps.Length; i++)
        {
            puzzleLamps[i].Disable();
        }
    }

    public void TotemsStart()
    {
        // The chest is locked only on the first visit; once the state is 1 or 2 it is left as is.
        if (Script.quest.getQuestHelperState("ch5_sw_totems_puzzle") < 1)
        {
            Script.quest.setQuestHelperState("ch5_sw_totems_puzzle", 1);

            Script.obj.makeInteractable("sura_chest_totem_puzzle", false);
        }

        // Lets a statue already at its correct position trigger the completion check when the map
        // loads.
        for (int i = 0; i < statues.Length; i++)
        {
            statues[i].StartCheck();
        }
    }
}
