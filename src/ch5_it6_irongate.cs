/*
 * Breakable iron gate that only the ironclad player can damage. Progress is kept in the
 * it6_irongate_counter helper, and each ironclad hit moves it from 1 to 2, then 3, then 4. At 4
 * the gate is killed, interaction and attacking are turned off, and its BoxCollider is enabled.
 * Start replays the saved progress: hit states 1 and 2 for counters 2 and 3, or the killed state
 * for 4. OnDeath writes 4 with the same cleanup. Unlike the tomb V hidden gate, no nav mesh
 * obstacle is changed here; the collider is enabled instead.
 */
using UnityEngine;

public class ch5_it6_irongate : ObjectScript
{
    override public void Start()
    {
        base.Start();
        if (Script.quest.getQuestHelperState("it6_irongate_counter") == 2) {
            // Example: after two ironclad hits from counter 1, the counter is 3, and a reload sets
            // hit state 2.
            GetComponent<HitCountLimiter>().SetHitState(1);
            m_object.ResetLevelOfDestroy();
            m_object.UpdateLevelOfDestroy();
        } else if (Script.quest.getQuestHelperState("it6_irongate_counter") == 3) {
            GetComponent<HitCountLimiter>().SetHitState(2);
            m_object.ResetLevelOfDestroy();
            m_object.UpdateLevelOfDestroy();
        } else if (Script.quest.getQuestHelperState("it6_irongate_counter") == 4) {
            m_object.Kill();
            ScriptShadows.disable_interaction("ch5_it6_irongate");
            Script.obj.makeAttackable("ch5_it6_irongate", false);

            // The collider belongs to the object found by the name ch5_it6_irongate, not to this
            // component.
            ObjectController door = Script.obj.getObject("ch5_it6_irongate");
            door.gameObject.GetComponent<BoxCollider>().enabled = true;
        }
    }

    override public void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg) {
        // Damage attempts from other players are dropped by skipping the base handler;
        // ch5_imperial_tomb_VI_mapscript also switches damage immunity when the player changes.
        if (ScriptShadows.is_player("ironclad")) {
            base.OnDamageAttempt(source, damage, damager, cfg);
        }
    }

    override public void OnHit(float damage)
    {
        if (ScriptShadows.is_player("ironclad")) {
            // At a counter of 0 or above 3, a hit changes nothing.
            if (Script.quest.getQuestHelperState("it6_irongate_counter") == 1) {
                Script.quest.setQuestHelperState("it6_irongate_counter", 2);
            } else if (Script.quest.getQuestHelperState("it6_irongate_counter") == 2) {
                Script.quest.setQuestHelperState("it6_irongate_counter", 3);
            } else if (Script.quest.getQuestHelperState("it6_irongate_counter") == 3) {
                Script.quest.setQuestHelperState("it6_irongate_counter", 4);
                m_object.Kill();
                ScriptShadows.disable_interaction("ch5_it6_irongate");
                Script.obj.makeAttackable("ch5_it6_irongate", false);
                ObjectController door = Script.obj.getObject("ch5_it6_irongate");
                door.gameObject.GetComponent<BoxCollider>().enabled = true;
            }
        }
    }

    override public void OnDeath()
    {
        // Writes 4 directly, so a reload after any kind of death brings back the killed state.
        Script.quest.setQuestHelperState("it6_irongate_counter", 4);
        ScriptShadows.disable_interaction("ch5_it6_irongate");
        Script.obj.makeAttackable("ch5_it6_irongate", false);

        ObjectController door = Script.obj.getObject("ch5_it6_irongate");
        door.gameObject.GetComponent<BoxCollider>().enabled = true;
    }

    override public void OnInteract()
    {
    }
}
