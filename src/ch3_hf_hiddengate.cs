/*
 * Hidden gate that only the ironclad character can break, in three hits, with progress kept in
 * helper state hiddengate_counter: 1 before any hit, 2 and 3 after one and two hits, 4 once
 * broken. Start replays this state when the map loads. Breaking the gate, whether by the third
 * hit, on load or through OnDeath, turns it off and enables the ch3_hid_travelpoint_wilds travel
 * point and its box collider.
 */
using UnityEngine;

public class ch3_hf_hiddengate : ObjectScript
{
    public ch3_hf_hiddengate() : base()
    {
    }

    public override void Start()
    {
        base.Start();
        if (Script.quest.getQuestHelperState("hiddengate_counter") == 2)
        {
            // The hit limiter is set to the stored count, and the destroy level is reset and
            // recomputed so the gate shows the damage already done.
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
            ScriptShadows.disable_interaction("ch3_hf_hiddengate");
            Script.obj.makeAttackable("ch3_hf_hiddengate", false);

            ScriptShadows.enable_interaction("ch3_hid_travelpoint_wilds");
            ObjectController travelpointWilds = Script.obj.getObject("ch3_hid_travelpoint_wilds");
            travelpointWilds.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }

    public override void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg)
    {
        // Damage attempts while any other character is the player are dropped without the base
        // handling.
        if (ScriptShadows.is_player("ironclad"))
        {
            base.OnDamageAttempt(source, damage, damager, cfg);
        }
    }

    public override void OnHit(float damage)
    {
        if (ScriptShadows.is_player("ironclad"))
        {
            // Each ironclad hit moves the counter up one step. A counter of 0 or 4 gives no
            // further hits.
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
                ScriptShadows.disable_interaction("ch3_hf_hiddengate");
                Script.obj.makeAttackable("ch3_hf_hiddengate", false);

                ScriptShadows.enable_interaction("ch3_hid_travelpoint_wilds");
                ObjectController travelpointWilds = Script.obj.getObject("ch3_hid_travelpoint_wilds");
                travelpointWilds.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    public override void OnDeath()
    {
        // OnDeath sets 4 unconditionally, so Start treats the gate as broken however it was
        // destroyed.
        Script.quest.setQuestHelperState("hiddengate_counter", 4);
        ScriptShadows.disable_interaction("ch3_hf_hiddengate");
        Script.obj.makeAttackable("ch3_hf_hiddengate", false);

        ScriptShadows.enable_interaction("ch3_hid_travelpoint_wilds");
        ObjectController travelpointWilds = Script.obj.getObject("ch3_hid_travelpoint_wilds");
        travelpointWilds.gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    public override void OnInteract()
    {
    }
}
