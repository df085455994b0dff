/*
 * On level start, shows or hides the necropolis travel point depending on DLC availability. If
 * quest main6_6 is below state 6, it raises it to 6 with a delayed bark. It also disables
 * ch4_jebel and all three hell gate actors, which the gate triggers enable later.
 */
using UnityEngine;

public class ch6_kyallisar_des_mapscript : MapScript
{
	public override void Start()
	{
		base.Start();
		DLC();
		// The state is only raised, never lowered, so the two-second delayed bark plays only on an
		// entry made before state 6.
		if (Script.quest.getQuestState("main6_6") < 6)
		{
			Script.quest.setQuestState("main6_6", 6);
			Script.CallWithDelay(2f, Bark);
		}
		ScriptShadows.disable_actor("ch4_jebel");
		Script.actor.enableActor(enable: false, "ch6_kya_hell_gate_01");
		Script.actor.enableActor(enable: false, "ch6_kya_hell_gate_02");
		Script.actor.enableActor(enable: false, "ch6_kya_hell_gate_horn");
	}

	public void DLC()
	{
		if (DLCManager.IsDLCAvailable("dlc_necropolis"))
		{
			Script.actor.enableActor(enable: true, "dlc_necro_travelpoint_necro");
		}
		else
		{
			Script.actor.enableActor(enable: false, "dlc_necro_travelpoint_necro");
		}
	}

	public static void Bark()
	{
		Script.showBark(Game.player, 13502, 2f, false, false, VoiceoverManager.Priority.High);
	}
}
