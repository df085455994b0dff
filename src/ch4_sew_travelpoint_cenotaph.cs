/*
 * The first interaction, with cenotaph_sewers1 at 1, activates the cenotaph component on this
 * object. Later interactions set cenotaph_check and open the cenotaph map. Entering the dream
 * world shows an opened particle once activated.
 */
using UnityEngine;

public class ch4_sew_travelpoint_cenotaph : ObjectScript
{
	public override void OnInteract ()
	{
		if (Script.quest.getQuestHelperState ("cenotaph_sewers1") == 1) {
			Script.quest.setQuestHelperState ("cenotaph_sewers1", 2);
			// Requires a cenotaph component on the same GameObject.
			this.GetComponent<cenotaph> ().ActivateCenotaph(true);
		} else {
			Script.quest.setQuestHelperState ("cenotaph_check", 21);
			Script.showCenotaphMap ();
			// ch4_cenosewers_used moves from 1 to 2 on the first map use after it was armed.
			if (Script.quest.getQuestHelperState ("ch4_cenosewers_used") == 1) {
				Script.quest.setQuestHelperState ("ch4_cenosewers_used", 2); 
			}
		}
	}
	
	public override void OnHit (float damage)
	{
	}
	
	public override void OnDeath ()
	{
	}

	public void OnDreamEnter(){
		// The particle starts only after activation has pushed the helper above 1; returning to
		// the real world always stops it.
		if (Script.quest.getQuestHelperState ("cenotaph_sewers1") > 1) {
			ScriptShadows.start_particle ("4911 PN_cenotaph_opened");
		}
	}

	public void OnRealEnter(){
		ScriptShadows.stop_particle ("4911 PN_cenotaph_opened");
	}
}
