/*
 * Handles a sewer door that only the ironclad player can break, in three hits counted by helper
 * ch4_sewers_startdoor. The helper is 1 before any hit, 2 and 3 after one and two hits, and 4 once
 * broken. OnDamageAttempt passes damage on only for ironclad. OnHit advances the helper, and on
 * the third hit breaks the door and sets main4_11 to 7. Hits by anyone else raise main4_11 to at
 * least 6. Start replays the saved state on load.
 */
using UnityEngine;
using UnityEngine.UI;

public class ch4_sew_doorstart : ObjectScript
{
	override public void Start()
	{
		base.Start();
		if (Script.quest.getQuestHelperState("ch4_sewers_startdoor") == 2)
		{
			// Hit state 1 or 2 matches one or two saved hits; the reset then update brings the
			// object's level of destroy in line with it.
			GetComponent<HitCountLimiter>().SetHitState(1);
			m_object.ResetLevelOfDestroy();
			m_object.UpdateLevelOfDestroy();
		}
		else if (Script.quest.getQuestHelperState("ch4_sewers_startdoor") == 3)
		{
			GetComponent<HitCountLimiter>().SetHitState(2);
			m_object.ResetLevelOfDestroy();
			m_object.UpdateLevelOfDestroy();
		}
		else if (Script.quest.getQuestHelperState("ch4_sewers_startdoor") == 4)
		{
			m_object.Kill(null);
			ScriptShadows.disable_interaction("ch4_sew_doorstart");
			Script.obj.makeAttackable("ch4_sew_doorstart", false);
			// After Kill the box collider is turned back on, just as OnHit and OnDeath do.
			m_object.GetComponent<BoxCollider>().enabled = true;
		}
	}

	override public void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg)
	{
		if (ScriptShadows.is_player("ironclad"))
		{
			base.OnDamageAttempt(source, damage, damager, cfg);
		}
	}

	override public void OnHit(float damage)
	{
		if (ScriptShadows.is_player("ironclad"))
		{
			if (Script.quest.getQuestHelperState("ch4_sewers_startdoor") == 1)
			{
				Script.quest.setQuestHelperState("ch4_sewers_startdoor", 2);
			}
			else if (Script.quest.getQuestHelperState("ch4_sewers_startdoor") == 2)
			{
				Script.quest.setQuestHelperState("ch4_sewers_startdoor", 3);
			}
			else if (Script.quest.getQuestHelperState("ch4_sewers_startdoor") == 3)
			{
				Script.quest.setQuestHelperState("ch4_sewers_startdoor", 4);
				m_object.Kill(null);
				ScriptShadows.disable_interaction("ch4_sew_doorstart");
				Script.obj.makeAttackable("ch4_sew_doorstart", false);
				ObjectController io = Script.obj.getObject("ch4_sew_doorstart");
				io.gameObject.GetComponent<BoxCollider>().enabled = true;
				Script.quest.setQuestState("main4_11", 7);
			}
		}
		else
		{
			// Only raises main4_11 to 6 and never lowers it from a later state.
			if (Script.quest.getQuestState("main4_11") < 6)
			{
				Script.quest.setQuestState("main4_11", 6);
			}
		}
	}

	/// <summary>
	/// Sets the broken state 4 directly, so a death reached without the third ironclad hit still
	/// reloads as broken. Unlike OnHit, it doesn't set main4_11 to 7.
	/// </summary>
	override public void OnDeath()
	{
		Script.quest.setQuestHelperState("ch4_sewers_startdoor", 4);
		ScriptShadows.disable_interaction("ch4_sew_doorstart");
		Script.obj.makeAttackable("ch4_sew_doorstart", false);
		ObjectController io = Script.obj.getObject("ch4_sew_doorstart");
		io.gameObject.GetComponent<BoxCollider>().enabled = true;
	}

	override public void OnInteract()
	{
	}
}
