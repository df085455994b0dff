/*
 * Start sets ch4pentanera to 2 and enables evanger_npc, valkarin_npc and both devourers, the same
 * set ch4_cmv_mapstart toggles.
 */
using UnityEngine;

public class ritual_villa 
{
	public void Start()
	{
		Script.quest.setQuestHelperState("ch4pentanera",2);
		ScriptShadows.enable_actor("evanger_npc");
		ScriptShadows.enable_actor("valkarin_npc");
		ScriptShadows.enable_actor("evanger_devourer");
		ScriptShadows.enable_actor("valkarin_devourer");
	}
}
