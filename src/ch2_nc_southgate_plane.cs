/*
 * Sets the object's minimum life fraction to 1.0 at start. On its first hit while "ht_zaardead" is
 * 2, it shows one player popup and schedules a second for 3.5 seconds later, which appears only if
 * that state still holds.
 */
using UnityEngine;

public class ch2_nc_southgate_plane : ObjectScript {
	bool m_hit;
	
	public override void Start() {
		base.Start();
		m_object.minimumLifePercent = 1.0f;
	}
	
	public override void OnHit(float damage) {
		if (m_hit == false) {
			if(Script.quest.getQuestHelperState("ht_zaardead") == 2) {
				m_hit = true;
				ScriptShadows.add_player_popup("#4568", 3, VoiceoverManager.Priority.High);
				Script.CallWithDelay(3.5f, Bark02);
			}
		}
	}
	
	public static void Bark02() {
		if(Script.quest.getQuestHelperState("ht_zaardead") == 2) {
			ScriptShadows.add_player_popup("#4569", 3, VoiceoverManager.Priority.High);
		}
	}
	
	public override void OnDeath() {
	}
	
	public override void OnInteract() {
	}
}
