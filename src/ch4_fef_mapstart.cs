/*
 * Sets up the fortress map. On the first visit, Start seeds a random lamp puzzle; on later visits
 * it only restores fire on lit lamps. It then shows hint effects, sets the experience multiplier,
 * and runs OnEnter and OnPostEnter. OnEnter chooses which map players to disable from quest helper
 * states, and OnPostEnter matches ch4_cyrene, ch4_kiri and the Kiri door to quest progress. The
 * lamps call IsPuzzleCorrect and DisableAllLamps back through Game.Instance.mapScript, so this
 * script must be the active map script.
 */
using UnityEngine;

public class ch4_fef_mapstart : MapScript
{
    /// <summary>
    /// puzzleHintFxPoints[i] is paired with puzzleLamps[i], so both arrays must share one order and
    /// there may not be more hint points than lamps.
    /// </summary>
    public ch4_fef_puzzle_lamp[] puzzleLamps;
    public Transform[] puzzleHintFxPoints;
    public FX puzzleHintFxPrefab;

    public override void Start()
    {
        base.Start();
        Script.actor.enableActor(false, "darius_soul");
		
        // The puzzle is randomised only while the helper is below 2. Later loads take the else
        // path, which leaves the solution flags and lit states untouched and only respawns fire
        // for lamps already lit.
        if(Script.quest.getQuestHelperState("ch4_fef_puzzle") < 2)
        {
            InitializePuzzle();
            Script.quest.setQuestHelperState("ch4_fef_puzzle", 2);
        }
        else
        {
            for (int i = 0; i < puzzleLamps.Length; ++i)
            {
                puzzleLamps[i].Initialize();
            }
        }
        InitializePuzzleHint();
        // Chapter 6 gives an experience multiplier of 4 and any other chapter gives 1. The
        // multiplier is assigned on every Start.
        Game.Instance.experienceModifier = (Script.quest.getQuestHelperState("currentchapter") == 6) ? 4.0f : 1.0f;
        this.OnEnter();
        this.OnPostEnter();
        Script.RevealMap();
    }

    /// <summary>
    /// The secret chest is locked here, and only the lamp's RaisePlatform unlocks it. Six lamps are
    /// marked as the solution, then four are lit. Only the first three solution indices are passed
    /// as the exclusion list. For example, with solution {2,5,7,8,10,11}, lamps 2, 5 and 7 start
    /// dark and must be lit, while lamp 9 may start lit and would have to be turned off.
    /// </summary>
    public void InitializePuzzle()
    {
        Script.obj.makeInteractable("fef_secret_chest", false);
        // Pick up 6 indices for correct lamps.
        int[] correctLamps = Utils.TakeRandomInts(6, 0, puzzleLamps.Length);

        // Build smaller array of just correct lamps we want to turn on.
        int[] initialCorrectLampsArray = new int[]{correctLamps[0], correctLamps[1], correctLamps[2]};

        // Every flag is cleared first, so only the six chosen indices end up as solution lamps,
        // whatever the lamps held before.
        for (int i = 0; i < puzzleLamps.Length; ++i)
        {
            puzzleLamps[i].solutionLamp = false;
        }

        for (int i = 0; i < correctLamps.Length; ++i)
        {
            puzzleLamps[correctLamps[i]].solutionLamp = true;
        }

        // Pick up 4 indices for lamps we want to initially turn on. Excluding lamps that were going to be turned on anyway.
        int[] lampsToTurnOn = Utils.TakeRandomInts(4, 0, puzzleLamps.Length, initialCorrectLampsArray);

        // ToggleLit both flips the lit state and spawns the fire effect and sound, so lamps lit
        // here show fire at once.
        for (int i = 0; i < lampsToTurnOn.Length; ++i)
        {
            puzzleLamps[lampsToTurnOn[i]].ToggleLit();
        }
    }

    public void InitializePuzzleHint()
    {
        // This runs on every Start and spawns the hint prefab only at points whose paired lamp is
        // a solution lamp.
        for (int i = 0; i < puzzleHintFxPoints.Length; ++i)
        {
            if (puzzleLamps[i].solutionLamp)
            {
                 FX.Spawn(puzzleHintFxPrefab, puzzleHintFxPoints[i], true, true);
            }
        }
    }

    public bool IsPuzzleCorrect()
    {
        // A lamp matches when it is lit and is a solution lamp, or dark and is not. The && stops
        // calling IsCorrect after the first mismatch, and an empty lamp array counts as solved.
        bool isCorrect = true;
        for (int i = 0; i < puzzleLamps.Length; ++i)
        {
            isCorrect = isCorrect && (puzzleLamps[i].IsCorrect());
        }
        return isCorrect;
    }

    public void DisableAllLamps()
    {
        for (int i = 0; i < puzzleLamps.Length; ++i)
        {
            puzzleLamps[i].Disable();
        }
    }
	
	public override void OnPlayersReady()
	{
		base.OnPlayersReady();
        
        // Outside chapter 6, carissa is passed to set_neccessary_map_player every time players are
        // ready.
        if (Script.quest.getQuestHelperState("currentchapter") != 6)
		{
			ScriptShadows.set_neccessary_map_player("carissa");
		}
	}
	
	public void OnEnter()
	{
        ScriptShadows.map_entering("#2553");
		Script.quest.setQuestHelperState("travel_check", 10);
		// Each branch disables the same fifteen _meta players, minus at most one. With
		// ch4_fortress_intro at 3, which is checked before the others, jasker_meta is left out if
		// archer is learned. With ch2kirisave_character at 2, 3 or 4, kalig_meta, evia_meta or
		// jasker_meta is left out in turn. At 5, zaar_meta is left out unless ch3kirihateszaar is
		// 2. Every other case disables all fifteen.
		if (Script.quest.getQuestHelperState("ch4_fortress_intro") == 3)
		{
			if (ScriptShadows.is_learned_player ("archer"))
            {
                ScriptShadows.disable_map_player ("kalig_meta");
                ScriptShadows.disable_map_player ("evia_meta");
                ScriptShadows.disable_map_player ("zaar_meta");
                ScriptShadows.disable_map_player ("ishkai_meta");
				ScriptShadows.disable_map_player ("ironclad_meta");
                ScriptShadows.disable_map_player ("sebekan_meta");
                ScriptShadows.disable_map_player ("woodman_meta");
				ScriptShadows.disable_map_player ("wasp_meta");
                ScriptShadows.disable_map_player ("darius_meta");
                ScriptShadows.disable_map_player ("falon_meta");
				ScriptShadows.disable_map_player ("shadowhand_meta");
                ScriptShadows.disable_map_player ("draconite_meta");
                ScriptShadows.disable_map_player ("necromancer_meta");
                ScriptShadows.disable_map_player ("chromaton_meta");
            }
            else
            {
                ScriptShadows.disable_map_player ("kalig_meta");
                ScriptShadows.disable_map_player ("evia_meta");
                ScriptShadows.disable_map_player ("jasker_meta");
                ScriptShadows.disable_map_player ("zaar_meta");
                ScriptShadows.disable_map_player ("ishkai_meta");
				ScriptShadows.disable_map_player ("ironclad_meta");
                ScriptShadows.disable_map_player ("sebekan_meta");
				ScriptShadows.disable_map_player ("woodman_meta");
                ScriptShadows.disable_map_player ("wasp_meta");
                ScriptShadows.disable_map_player ("darius_meta");
                ScriptShadows.disable_map_player ("falon_meta");
				ScriptShadows.disable_map_player ("shadowhand_meta");
                ScriptShadows.disable_map_player ("draconite_meta");
                ScriptShadows.disable_map_player ("necromancer_meta");
                ScriptShadows.disable_map_player ("chromaton_meta");
            }
		}
		else if (Script.quest.getQuestHelperState("ch2kirisave_character") == 2)
		{
            ScriptShadows.disable_map_player ("evia_meta");
            ScriptShadows.disable_map_player ("jasker_meta");
            ScriptShadows.disable_map_player ("zaar_meta");
            ScriptShadows.disable_map_player ("ishkai_meta");
			ScriptShadows.disable_map_player ("ironclad_meta");
            ScriptShadows.disable_map_player ("sebekan_meta");
			ScriptShadows.disable_map_player ("woodman_meta");
			ScriptShadows.disable_map_player ("wasp_meta");
            ScriptShadows.disable_map_player ("darius_meta");
            ScriptShadows.disable_map_player ("falon_meta");
			ScriptShadows.disable_map_player ("shadowhand_meta");
            ScriptShadows.disable_map_player ("draconite_meta");
            ScriptShadows.disable_map_player ("necromancer_meta");
            ScriptShadows.disable_map_player ("chromaton_meta");
		}
		else if (Script.quest.getQuestHelperState("ch2kirisave_character") == 3)
		{
            ScriptShadows.disable_map_player ("kalig_meta");
            ScriptShadows.disable_map_player ("jasker_meta");
            ScriptShadows.disable_map_player ("zaar_meta");
            ScriptShadows.disable_map_player ("ishkai_meta");
			ScriptShadows.disable_map_player ("ironclad_meta");
            ScriptShadows.disable_map_player ("sebekan_meta");
			ScriptShadows.disable_map_player ("woodman_meta");
			ScriptShadows.disable_map_player ("wasp_meta");
            ScriptShadows.disable_map_player ("darius_meta");
            ScriptShadows.disable_map_player ("falon_meta");
			ScriptShadows.disable_map_player ("shadowhand_meta");
            ScriptShadows.disable_map_player ("draconite_meta");
            ScriptShadows.disable_map_player ("necromancer_meta");
            ScriptShadows.disable_map_player ("chromaton_meta");
		}
		else if (Script.quest.getQuestHelperState("ch2kirisave_character") == 4)
		{
            ScriptShadows.disable_map_player ("kalig_meta");
            ScriptShadows.disable_map_player ("evia_meta");
            ScriptShadows.disable_map_player ("zaar_meta");
            ScriptShadows.disable_map_player ("ishkai_meta");
			ScriptShadows.disable_map_player ("ironclad_meta");
            ScriptShadows.disable_map_player ("sebekan_meta");
			ScriptShadows.disable_map_player ("woodman_meta");
			ScriptShadows.disable_map_player ("wasp_meta");
            ScriptShadows.disable_map_player ("darius_meta");
            ScriptShadows.disable_map_player ("falon_meta");
			ScriptShadows.disable_map_player ("shadowhand_meta");
            ScriptShadows.disable_map_player ("draconite_meta");
            ScriptShadows.disable_map_player ("necromancer_meta");
            ScriptShadows.disable_map_player ("chromaton_meta");
		}
		else if (Script.quest.getQuestHelperState("ch2kirisave_character") == 5)
		{
			if(Script.quest.getQuestHelperState("ch3kirihateszaar") == 2)
			{
				ScriptShadows.disable_map_player ("kalig_meta");
				ScriptShadows.disable_map_player ("evia_meta");
				ScriptShadows.disable_map_player ("jasker_meta");
				ScriptShadows.disable_map_player ("zaar_meta");
				ScriptShadows.disable_map_player ("ishkai_meta");
				ScriptShadows.disable_map_player ("ironclad_meta");
				ScriptShadows.disable_map_player ("sebekan_meta");
				ScriptShadows.disable_map_player ("woodman_meta");
				ScriptShadows.disable_map_player ("wasp_meta");
				ScriptShadows.disable_map_player ("darius_meta");
				ScriptShadows.disable_map_player ("falon_meta");
				ScriptShadows.disable_map_player ("shadowhand_meta");
				ScriptShadows.disable_map_player ("draconite_meta");
				ScriptShadows.disable_map_player ("necromancer_meta");
				ScriptShadows.disable_map_player ("chromaton_meta");
			}
			else
			{
				ScriptShadows.disable_map_player ("kalig_meta");
				ScriptShadows.disable_map_player ("evia_meta");
				ScriptShadows.disable_map_player ("jasker_meta");
				ScriptShadows.disable_map_player ("ishkai_meta");
				ScriptShadows.disable_map_player ("ironclad_meta");
				ScriptShadows.disable_map_player ("sebekan_meta");
				ScriptShadows.disable_map_player ("woodman_meta");
				ScriptShadows.disable_map_player ("wasp_meta");
				ScriptShadows.disable_map_player ("darius_meta");
				ScriptShadows.disable_map_player ("falon_meta");
				ScriptShadows.disable_map_player ("shadowhand_meta");
				ScriptShadows.disable_map_player ("draconite_meta");
				ScriptShadows.disable_map_player ("necromancer_meta");
				ScriptShadows.disable_map_player ("chromaton_meta");
			}
		}
		else
		{
            ScriptShadows.disable_map_player ("kalig_meta");
            ScriptShadows.disable_map_player ("evia_meta");
            ScriptShadows.disable_map_player ("jasker_meta");
            ScriptShadows.disable_map_player ("zaar_meta");
            ScriptShadows.disable_map_player ("ishkai_meta");
			ScriptShadows.disable_map_player ("ironclad_meta");
            ScriptShadows.disable_map_player ("sebekan_meta");
			ScriptShadows.disable_map_player ("woodman_meta");
			ScriptShadows.disable_map_player ("wasp_meta");
            ScriptShadows.disable_map_player ("darius_meta");
            ScriptShadows.disable_map_player ("falon_meta");
			ScriptShadows.disable_map_player ("shadowhand_meta");
            ScriptShadows.disable_map_player ("draconite_meta");
            ScriptShadows.disable_map_player ("necromancer_meta");
            ScriptShadows.disable_map_player ("chromaton_meta");
		}
		// Controls are re-enabled after the party is trimmed, whichever branch ran.
		ScriptShadows.enable_controls();
	}

	public void OnPostEnter()
	{
        // ch4_cyrene is shown only while ch4cyrenefortress is 2, and it is hidden on every other
        // entry.
        if (Script.quest.getQuestHelperState("ch4cyrenefortress") == 2)
			ScriptShadows.enable_actor("ch4_cyrene");
        else
			ScriptShadows.disable_actor("ch4_cyrene");

        if (Script.quest.getQuestHelperState("ch4fortress") == 1)
            Script.quest.setQuestHelperState("ch4fortress", 2);
        // Advancing main6_3C from 3 to 4 makes this block run once. It marks the door open in
        // ch4_kiri_door, plays both door animations, removes the five hall guards and the noble,
        // and moves ch4_kiri to the dialogue box.
        if (Script.quest.getQuestState("main6_3C") == 3)
        {
            Script.quest.setQuestState("main6_3C", 4);
            Script.quest.setQuestHelperState("ch4_kiri_door", 2);
            Script.playHelperAnimation("left_kiri_door", "open");
            Script.playHelperAnimation("right_kiri_door", "open");
            Script.actor.enableActor(false, "malfagon_guard_hall_01");
            Script.actor.enableActor(false, "malfagon_guard_hall_02");
            Script.actor.enableActor(false, "malfagon_guard_hall_03");
            Script.actor.enableActor(false, "malfagon_guard_hall_04");
            Script.actor.enableActor(false, "malfagon_guard_hall_05");
            Script.actor.enableActor(false, "kyalisar_noble_male_hall");
            ScriptShadows.teleport_to("ch4_kiri", "ch4_fef_kiridialogbox");
        }
        // At state 6, ch4_kiri is moved to the balcony helper instead. Both checks can be reached
        // in one load, but state 3 becomes 4, never 6.
        if (Script.quest.getQuestState("main6_3C") == 6)
        {
            Script.actor.actorTeleport("ch4_kiri", "ch6_fef_kiri_balcony_helper");
        }
        // This check comes after the main6_3C block, so a door opened there in the same load
        // already loses its interaction and collision.
        if (Script.quest.getQuestHelperState("ch4_kiri_door") == 2)
        {
            ScriptShadows.disable_interaction("ch4_fef_kiridoor");
            ScriptShadows.remove_obstacle("ch4_fef_kiridoor_kolizia");
        }
        else
        {
            ScriptShadows.enable_interaction("ch4_fef_kiridoor");
            ScriptShadows.create_obstacle("ch4_fef_kiridoor_kolizia");
        }
	}
}
