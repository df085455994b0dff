/// <summary>
/// Runs the riddle-stone conversation. The stone gets an aura effect, and four pages advance
/// through a single "#111" option each. Riddle_05 then offers ten shuffled answers, and only
/// "#22134" routes to Good_01. Both outcomes end the dialogue, switch off the aura, disable the
/// stone's interaction and start a coroutine through Game.DoCoroutine. For a right answer,
/// SpawnStaff reveals the staff. For a wrong one, SpawnElementals closes the root barrier and
/// summons six wood elementals. Quest helper states record which outcome happened.
/// </summary>
public static class dialogue_glade_riddle {
    public static void Start() {
        // Bad_01 and Good_01 switch this aura off by the name "fx_riddle_stone_aura_big", so that
        // string must match the one passed here.
        Script.fx.spawnFXOnActor("fx_riddle_stone_aura_big_spawner", "ch4_gl_riddlestone", "fx_riddle_stone_aura_big", false);
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100049", "#22102");
        ScriptShadows.dialogue_add_question("#111", "Riddle_02");
    }
    public static void Riddle_02() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#22103");
        ScriptShadows.dialogue_add_question("#111", "Riddle_03");
    }

    public static void Riddle_03() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#22104");
        ScriptShadows.dialogue_add_question("#111", "Riddle_04");
    }
    public static void Riddle_04() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#22105");
        ScriptShadows.dialogue_add_question("#111", "Riddle_05");
    }
    public static void Riddle_05() {
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init("#100043", "#22106");
        string correctAnswer="#22134";
        // The correct id occurs here exactly once, so exactly one option leads to Good_01.
        var questionTexts = new string[]{"#22128","#22129","#22130","#22131","#22132","#22133","#22134","#22135","#22136","#22127"};
        UnityUtils.Shuffle(questionTexts);
        var qList=new System.Collections.Generic.List<string>();
        qList.AddRange(questionTexts);
        // Adds the first entry that is not the correct answer as the first option and removes it,
        // so the correct answer is never listed first. The break ends the loop right after
        // RemoveAt. Example: a shuffle starting "#22134", "#22130" skips index 0 and adds "#22130"
        // first.
        for(int i=0;i<qList.Count;i++)
        {
        	var answerText=qList[i];
        	if(answerText!=correctAnswer)
        	{
        		ScriptShadows.dialogue_add_question(answerText, "Bad_01");
        		qList.RemoveAt(i);
        		break;
        	}
        }
        // The other nine follow in shuffled order, ten options in all, with only the correct id
        // routed to Good_01.
        foreach(var qText in qList)
        {
        	ScriptShadows.dialogue_add_question(qText, qText == correctAnswer ? "Good_01" : "Bad_01");
        }
        // These quest updates run when the answers are shown, before any of them is picked.
        Script.quest.setQuestHelperState("ch4showriddle",2);
        // Only raises side4_101 to 5; a state already at 5 or higher is left unchanged.
        if(Script.quest.getQuestState("side4_101") < 5)
        {
        	Script.quest.setQuestState("side4_101",5);
        }
    }
    public static void Bad_01() {
        Script.dialogue.endDialogue(true);
        Script.fx.enableFX(false, "fx_riddle_stone_aura_big");
        Script.quest.setQuestHelperState("ch4_riddlecounter", 7);
        ScriptShadows.disable_interaction("ch4_gl_riddlestone");
        Game.DoCoroutine(SpawnElementals());
    }

    public static void Good_01() {
        Script.dialogue.endDialogue(true);
        Script.fx.enableFX(false, "fx_riddle_stone_aura_big");
        Script.quest.setQuestHelperState("ch4_staff_visible", 2);
        ScriptShadows.disable_interaction("ch4_gl_riddlestone");
        Game.DoCoroutine(SpawnStaff());
    }
    public static System.Collections.IEnumerator SpawnStaff()
    {
    	// Saving stays blocked until the staff is interactable, which is the coroutine's last
    	// step.
    	ScriptShadows.disable_save();
    	yield return new UnityEngine.WaitForSeconds(0.5f);
    	Script.fx.spawnFXOnActor("fx_staff_spawn_spawner", "ch4_gl_staff", false);
    	Script.actor.enableActor(true,"ch4_gl_staff");
    	Script.actor.fadeIn("ch4_gl_staff",2f);
    	// Waits the same 2 s passed to fadeIn before the staff can be interacted with.
    	yield return new UnityEngine.WaitForSeconds(2f);
    	ScriptShadows.enable_interaction("ch4_gl_staff");
    	ScriptShadows.add_player_popup("#22110", 3f, VoiceoverManager.Priority.High,null,true);
    	ScriptShadows.enable_save();
    }

    public static System.Collections.IEnumerator SpawnElementals()
    {
        // The barrier and closing roots come before any elemental: the barrier is made a nav-mesh
        // obstacle and the root animator gets its "close" trigger.
        Script.actor.setNavMeshObstacleEnabled("medlar_barrier", true);
        Script.actor.setHelperAnimatorTrigger("tay_jungle_root_anim", "close");
        Script.fx.spawnFX("fx_root_closing_spawner", "tay_jungle_root_anim", false);
    	ScriptShadows.disable_save();
    	yield return new UnityEngine.WaitForSeconds(0.5f);
        // Big teleport effects mark boxes 01, 03 and 05, where full-size elementals spawn 0.5 s
        // later. Plain ones mark 02, 04 and 06 for the young ones.
        Script.fx.spawnFX("fx_elemental_teleport_spawner", "ch4_gl_riddle_summonbox_02", false);
        Script.fx.spawnFX("fx_elemental_teleport_spawner", "ch4_gl_riddle_summonbox_04", false);
        Script.fx.spawnFX("fx_elemental_teleport_spawner", "ch4_gl_riddle_summonbox_06", false);
        Script.fx.spawnFX("fx_elemental_big_teleport_spawner", "ch4_gl_riddle_summonbox_01", false);
        Script.fx.spawnFX("fx_elemental_big_teleport_spawner", "ch4_gl_riddle_summonbox_03", false);
        Script.fx.spawnFX("fx_elemental_big_teleport_spawner", "ch4_gl_riddle_summonbox_05", false);
        yield return new UnityEngine.WaitForSeconds(0.5f);
    	// All six spawns repeat the same steps: fade in, no souls, zero loot and gold chance, and
    	// a call to VikingSerialization.IgnoreSerializable.
    	Actor ent=Script.actor.spawner.spawnWith<ch3_gl_wood_elemental>("ch3_gl_wood_elemental_spawner", "wood_elemental 17","ch4_gl_riddle_summonbox_01", 0, -1);
    	ent.FadeIn(1,null);
    	ent.dropSouls = false;
    	ent.dropLootChance = 0;
    	ent.dropGoldChance = 0;
        VikingSerialization.IgnoreSerializable(ent);
    	ent=Script.actor.spawner.spawnWith<ch3_gl_wood_elemental>("ch3_gl_wood_elemental_spawner", "wood_elemental 17","ch4_gl_riddle_summonbox_03", 0, -1);
    	ent.FadeIn(1,null);
        ent.dropSouls = false;
        ent.dropLootChance = 0;
        ent.dropGoldChance = 0;
        VikingSerialization.IgnoreSerializable(ent);
    	ent=Script.actor.spawner.spawnWith<ch3_gl_wood_elemental>("ch3_gl_wood_elemental_spawner", "wood_elemental 17","ch4_gl_riddle_summonbox_05", 0, -1);
    	ent.FadeIn(1,null);
        ent.dropSouls = false;
        ent.dropLootChance = 0;
        ent.dropGoldChance = 0;
        VikingSerialization.IgnoreSerializable(ent);

    	ent=Script.actor.spawner.spawnWith<ch3_gl_wood_elemental>("ch3_gl_wood_elemental_young_spawner", "wood_elemental_young_gr 16","ch4_gl_riddle_summonbox_02", 0, -1);
    	ent.FadeIn(1,null);
        ent.dropSouls = false;
        ent.dropLootChance = 0;
        ent.dropGoldChance = 0;
        VikingSerialization.IgnoreSerializable(ent);
    	ent=Script.actor.spawner.spawnWith<ch3_gl_wood_elemental>("ch3_gl_wood_elemental_young_spawner", "wood_elemental_young_gr 16","ch4_gl_riddle_summonbox_04", 0, -1);
    	ent.FadeIn(1,null);
        ent.dropSouls = false;
        ent.dropLootChance = 0;
        ent.dropGoldChance = 0;
        VikingSerialization.IgnoreSerializable(ent);
    	ent=Script.actor.spawner.spawnWith<ch3_gl_wood_elemental>("ch3_gl_wood_elemental_young_spawner", "wood_elemental_young_gr 16","ch4_gl_riddle_summonbox_06", 0, -1);
    	ent.FadeIn(1,null);
        ent.dropSouls = false;
        ent.dropLootChance = 0;
        ent.dropGoldChance = 0;
        VikingSerialization.IgnoreSerializable(ent);
    	yield return new UnityEngine.WaitForSeconds(1f);
    	// Integer Random.Range excludes its upper bound, so the value is 1, 2 or 3 and exactly one
    	// of the popups below is shown.
    	var summon_choice_random=UnityEngine.Random.Range(1,4);
    	if(summon_choice_random==1)
    	{
    		ScriptShadows.add_player_popup("#22107", 3f, VoiceoverManager.Priority.High ,null,true );
    	}
    	if(summon_choice_random==2)
    	{
    		ScriptShadows.add_player_popup("#22108", 3f, VoiceoverManager.Priority.High ,null,true );
    	}
    	if(summon_choice_random==3)
    	{
    		ScriptShadows.add_player_popup("#22109", 3f, VoiceoverManager.Priority.High ,null,true );
    	}
    	
    }
}
