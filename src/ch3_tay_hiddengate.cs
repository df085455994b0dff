/*
 * Runs a breakable gate whose progress is stored in the quest helper hiddengate_counter. Start
 * rebuilds the visible damage stage from that counter. OnHit advances the counter one step per
 * hit, and only for the ironclad character, whose damage alone reaches the base handler. Reaching
 * 4, by the final hit or by death, kills and disables the gate and enables the hidden travel point
 * with its box collider.
 */
using UnityEngine;

public class ch3_tay_hiddengate : ObjectScript
{
	public override void Start()
	{
		base.Start();
		// Counter values 2 and 3 map to hit states 1 and 2. A value of 4 means the gate is already
		// open, so it is killed at once and the travel point is unlocked again.
		if (Script.quest.getQuestHelperState("hiddengate_counter") == 2)
		{
			GetComponent<HitCountLimiter>().SetHitState(1);
            m_object.ResetLevelOfDestroy();
            m_object.UpdateLevelOfDestroy();
		}
		else if (Script.quest.getQuestHelperState("hiddengate_counter") == 3)
		{
			GetComponent<HitCountLimiter>().SetHitState(2);
            m_object.ResetLevelOfDestroy();
            m_object.UpdateLevelOfDestroy();
        }
		else if (Script.quest.getQuestHelperState("hiddengate_counter") == 4)
		{
            m_object.Kill(null);
            ScriptShadows.disable_interaction("ch3_tay_hiddengate");
            Script.obj.makeAttackable("ch3_tay_hiddengate", false);
			ScriptShadows.enable_interaction("ch3_tw_travelpoint_hidden");
			ObjectController travel = Script.obj.getObject("ch3_tw_travelpoint_hidden");
			travel.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}

	/// <summary>
	/// Damage from any other character is dropped here and never reaches the base damage handling.
	/// </summary>
	public override void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg)
	{
		if (ScriptShadows.is_player("ironclad"))
		{
			base.OnDamageAttempt(source, damage, damager, cfg);
		}
	}

	public override void OnHit(float damage)
	{
		// While the ch3hiddenfortress helper is 1, a hit only replays the intro dialogue and never
		// advances the counter, even for ironclad.
		if (Script.quest.getQuestHelperState("ch3hiddenfortress") == 1)
		{
			ScriptShadows.start_dialogue("dialogue_hiddenfortress_intro", true);
		}
		else if (ScriptShadows.is_player("ironclad"))
		{
			// Each hit moves one step, from 1 to 2 to 3 to 4. A counter of 0, or of 4 and above,
			// is left unchanged.
			if (Script.quest.getQuestHelperState("hiddengate_counter") == 1)
			{
				Script.quest.setQuestHelperState("hiddengate_counter", 2);
			}
			else if (Script.quest.getQuestHelperState("hiddengate_counter") == 2)
			{
				Script.quest.setQuestHelperState("hiddengate_counter", 3);
			}
			else if (Script.quest.getQuestHelperState("hiddengate_counter") == 3)
			{
				Script.quest.setQuestHelperState("hiddengate_counter", 4);
                m_object.Kill(null);
                ScriptShadows.disable_interaction("ch3_tay_hiddengate");
				Script.obj.makeAttackable("ch3_tay_hiddengate", false);
				ScriptShadows.enable_interaction("ch3_tw_travelpoint_hidden");
				ObjectController travel = Script.obj.getObject("ch3_tw_travelpoint_hidden");
				travel.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
		}
	}

    /// <summary>
    /// Stores 4 and repeats the unlock steps, so that on the next Start the gate reads as opened
    /// whichever path led to its death.
    /// </summary>
    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("hiddengate_counter", 4);
        ScriptShadows.disable_interaction("ch3_tay_hiddengate");
        Script.obj.makeAttackable("ch3_tay_hiddengate", false);
        ScriptShadows.enable_interaction("ch3_tw_travelpoint_hidden");
        ObjectController travel = Script.obj.getObject("ch3_tw_travelpoint_hidden");
        travel.gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    public override void OnInteract(){}
}
