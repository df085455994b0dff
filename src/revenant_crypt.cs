/*
 * Counts revenant kills in ch4_revenantcrypt_counter and mirrors the count into quest main4_8 as a
 * counter out of 4. From the fourth kill on, it reports progress depending on whether the warlord
 * seal is held. The first hit while ch4_revenant_bark2_crypt01 is 1 plays a two-part bark.
 */
using UnityEngine;

public class revenant_crypt : ActorScript {
	public revenant_crypt()
	{
	}

	public override void OnDeath()
	{
		int counter = Script.quest.getQuestHelperState("ch4_revenantcrypt_counter");
		Script.quest.setQuestHelperState("ch4_revenantcrypt_counter",counter + 1);

		int queststate = Script.quest.getQuestState("main4_8");
		Script.quest.setQuestCounter("main4_8",queststate, (counter + 1), 4);

		// The counter is re-read after the write. The fourth kill turns 3 into 4, which passes >
		// 3, and every later kill passes too.
		if(Script.quest.getQuestHelperState("ch4_revenantcrypt_counter") > 3)
		{
			if(ScriptShadows.has_item("special_warlordseal"))
			{
				ScriptShadows.add_player_popup("#12680",3f, VoiceoverManager.Priority.High);
				Script.quest.setQuestState("main4_8",10);
			} else {
				ScriptShadows.wait(ScriptShadows.add_player_popup("#12680",2f, VoiceoverManager.Priority.High), "revenant_crypt", "BarkSeal");
			}
		}
	}

	public override void OnInteract()
	{
	}

	public override void OnHit(float damage)
	{
		if(Script.quest.getQuestHelperState("ch4_revenant_bark2_crypt01") == 1)			
		{
			Script.quest.setQuestHelperState("ch4_revenant_bark2_crypt01",2);
			Script.quest.setQuestHelperState("ch4revenant",2);			
			ScriptShadows.add_actor_popup(m_actor.uniqueName, "#12675", 3f);
			// Bark2's player popup is scheduled 3.5 seconds out, after the 3-second actor popup.
			ScriptShadows.wait(3.5f, "revenant_crypt", "Bark2");
		
		}
	}
	
	public static void Bark2()
	{
		ScriptShadows.add_player_popup("#12676", 3f, VoiceoverManager.Priority.High);
		
	}

	/// <summary>
	/// Sets main4_8 to 9, below the 10 that is set when the seal is already held.
	/// </summary>
	public static void BarkSeal()
	{
		ScriptShadows.add_player_popup("#12659", 3f, VoiceoverManager.Priority.High);
		Script.quest.setQuestState("main4_8",9);
	}
}
