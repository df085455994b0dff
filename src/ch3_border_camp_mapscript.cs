/*
 * On map start it runs the entry steps, reveals the map, and then restores scene state from quest
 * values. That state covers each listed statue's fire, the solved puzzle's fires and chest holder,
 * the beacon fire, and whether the beacon can be used.
 */
using UnityEngine;

public class ch3_border_camp_mapscript : MapScript
{
    public ch3_bc_puzzle_statue[] statues;

    public override void Start()
	{
		base.Start();
        OnEnter();
        Script.RevealMap();
        // Each statue lights its fire if its position already matches, and a fully solved set only
        // relocks because the finish helper guards the sequence.
        for (int i = 0; i < statues.Length; i++)
        {
            statues[i].StartCheck();
        }

        if (Script.quest.getQuestHelperState("cenotaph_border") != 2)
        {
            Script.quest.setQuestHelperState("cenotaph_border", 2);
        }
            
        if (Script.quest.getQuestHelperState("ch3_bc_puzzle_finished") == 2)
        {
            Script.enableHelper("ch3_bc_puzzle_fire_01", true);
            Script.enableHelper("ch3_bc_puzzle_fire_02", true);
            Script.fx.spawnFX("fx_puzzle_fire_spawner", "ch3_bc_puzzle_fire_01",true);
            Script.fx.spawnFX("fx_puzzle_fire_spawner", "ch3_bc_puzzle_fire_02",true);
            Script.enableHelper("puzzle_dream_chest_holder", true);
        }
        else
        {
            Script.enableHelper("ch3_bc_puzzle_fire_01", false);
            Script.enableHelper("ch3_bc_puzzle_fire_02", false);
            Script.enableHelper("puzzle_dream_chest_holder", false);
        }

        // The beacon fire stays lit from state 8 on, the value Beacon07 in ch3_bc_beacon sets.
        if(Script.quest.getQuestState("main2_12")>=8)
        {
            Script.fx.spawnFXOnActor("fx_beacon_fire_spawner", "ch3_bc_beacon", false);
            Script.enableHelper("ch3_bc_beacon_fire", true);
        }
        else
        {
            Script.enableHelper("ch3_bc_beacon_fire", false);
        }

        // These conditions match the beacon's two branches: it is usable at state 5 until the
        // check helper reaches 2, and at state 6 for the lighting scene.
        if (Script.quest.getQuestState("main2_12") == 5 && Script.quest.getQuestHelperState("ch3_beaconcheck") != 2)
        {
            Script.obj.makeInteractable("ch3_bc_beacon", true);
        }
        else if(Script.quest.getQuestState("main2_12") == 6)
        {
            Script.obj.makeInteractable("ch3_bc_beacon", true);
        }
        else
        {
            Script.obj.makeInteractable("ch3_bc_beacon", false);
        }

    }

    public static void OnEnter()
    {
        ScriptShadows.map_entering("#2523");  
        Script.quest.setQuestHelperState("travel_check", 5);
    }
}
