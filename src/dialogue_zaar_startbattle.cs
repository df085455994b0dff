/// <summary>
/// Runs the two-line exchange that dialogue_zaar_inter_jasker.Dialogue starts after the arena
/// teleport, then End turns it into the fight. End closes the dialogue, updates main2_1 and
/// main2_2, starts music and a camera pin, and replaces the three nomad_npc actors with spawned
/// elites on the same markers.
/// </summary>
public class dialogue_zaar_startbattle
{
	public static void Start()
	{
		ScriptShadows.look_at_player("zaar_npc");
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4571");
		ScriptShadows.dialogue_add_question("#111", "Main01");
	}
	
	public static void Main01()
	{
		ScriptShadows.follow_actor("zaar_npc");
		ScriptShadows.dialogue_init("#100049", "#4572");
		ScriptShadows.dialogue_add_question("#111", "End");
	}
//Scripts
	
	public static void End()
	{	
		Script.dialogue.endDialogue(true);
		Script.quest.setQuestState("main2_1", 4);
		
		MusicPlayer.Play("bossfight_zaar");
		
		Script.camera.cameraPin("ch2_nc_bf_camera_helper","zaar_npc",10,0.1f,0,0);

		Script.quest.setQuestState("main2_2", 2);
		Script.quest.setQuestActive("main2_2", true);
		
		ScriptShadows.disable_actor("nomad_npc01");
		ScriptShadows.disable_actor("nomad_npc02");
		ScriptShadows.disable_actor("nomad_npc03");
		
		// Each spawn name, including its ' 8' suffix, must exactly match the string passed to
		// look_at_player below.
		Script.actor.spawner.spawnWith<nomad_elite_01>("nomad_archer_elite_spawner", "nomad_elite_01 8", "ch1_nc_arenabox_fight_elite01",0,-1);
		Script.actor.spawner.spawnWith<nomad_elite_02>("nomad_archer_elite_spawner", "nomad_elite_02 8", "ch1_nc_arenabox_fight_elite02",0,-1);
		Script.actor.spawner.spawnWith<nomad_elite_03>("nomad_warrior_elite_spawner", "nomad_elite_03 8", "ch1_nc_arenabox_fight_elite03",0,-1);
		
		ScriptShadows.look_at_player("nomad_elite_01 8");
		ScriptShadows.look_at_player("nomad_elite_02 8");
		ScriptShadows.look_at_player("nomad_elite_03 8");

		Script.quest.setQuestHelperState("ch2soulravenbark", 2);
	}
}
