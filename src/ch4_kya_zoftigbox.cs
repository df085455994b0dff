/*
 * On the first player entry while the "ch4_zoftig_check" helper is 1, advances the helper and
 * chains popups. An opening line is followed by a reply chosen by whether "archer" is enabled. The
 * reply closes the zoftig and adds one to the "nobles" counter, and a count of 4 leads to
 * Barkspolu, which sets "main4_4" to 5.
 */
using UnityEngine;
using static ScriptShadows;

public class ch4_kya_zoftigbox : Trigger {
	[System.NonSerialized]
	bool m_entered = false;
	public void OnTriggerEnter(Collider col){
		if (IsPlayerTag(col) && !m_entered) {
			m_entered = true;
			if(Script.quest.getQuestHelperState("ch4_zoftig_check")==1){
				Script.quest.setQuestHelperState("ch4_zoftig_check",2);
				wait(add_player_popup("#12630",2.0f,VoiceoverManager.Priority.High),"ch4_kya_zoftigbox", "BarkStart01");
			}
		}
	}
	
	public static void BarkStart01(){
		if(is_enabled_player("archer")){
			wait(add_player_popup("#12631",2.0f,VoiceoverManager.Priority.High),"ch4_kya_zoftigbox", "BarkJasker01");
		}else{
			wait(add_player_popup("#12633",2.0f,VoiceoverManager.Priority.High),"ch4_kya_zoftigbox", "BarkJasker02");
		}
	}
	
	public static void BarkJasker01(){
		Script.quest.setQuestHelperState("ch4zoftigclosed",2);
		int nobles = Script.quest.getQuestHelperState("nobles");
		Script.quest.setQuestHelperState("nobles",nobles+1);
		// For example, nobles 3 becomes 4, so the popup chains into Barkspolu; at any other count
		// the line just shows for 3 seconds.
		if(Script.quest.getQuestHelperState("nobles") == 4){
			wait(add_player_popup("#12632",2.0f,VoiceoverManager.Priority.High),"ch4_kya_zoftigbox", "Barkspolu");
		}else{
			add_player_popup("#12632",3f,VoiceoverManager.Priority.High);
		}
	}
	
	public static void BarkJasker02(){
		Script.quest.setQuestHelperState("ch4zoftigclosed",2);
		int nobles = Script.quest.getQuestHelperState("nobles");
		Script.quest.setQuestHelperState("nobles",nobles+1);
		if(Script.quest.getQuestHelperState("nobles") == 4){
			wait(add_player_popup("#12634",2.0f,VoiceoverManager.Priority.High),"ch4_kya_zoftigbox", "Barkspolu");
		}else{
			add_player_popup("#12634",3f,VoiceoverManager.Priority.High);
		}
	}
	
	public static void Barkspolu(){
		add_player_popup("#12649",3f,VoiceoverManager.Priority.High);
		Script.quest.setQuestState("main4_4",5);
	}
}
