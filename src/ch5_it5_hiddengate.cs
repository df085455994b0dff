/*
 * Breakable gate that only the ironclad player can damage. Its progress is kept in the
 * it5_hiddengate_counter helper, so it survives reloads. Each ironclad hit moves the counter from
 * 1 to 2, then 3, then 4. On start, states 2 and 3 restore the matching hit state and destroy
 * level, while state 4 kills the gate again and clears its interaction, attackability and nav mesh
 * obstacle. OnDeath writes 4 and does the same cleanup.
 */
using UnityEngine;

public class ch5_it5_hiddengate : ObjectScript
{
    override public void Start()
    {
        base.Start();
        if (Script.quest.getQuestHelperState("it5_hiddengate_counter") == 2) {
            // Counter 2 maps to hit state 1 and counter 3 to hit state 2, one step behind, because
            // hits only start counting from counter 1. Resetting and then updating the destroy
            // level re-applies the look for that state.
            GetComponent<HitCountLimiter>().SetHitState(1);
            m_object.ResetLevelOfDestroy();
            m_object.UpdateLevelOfDestroy();
        } else if (Script.quest.getQuestHelperState("it5_hiddengate_counter") == 3) {
            GetComponent<HitCountLimiter>().SetHitState(2);
            m_object.ResetLevelOfDestroy();
            m_object.UpdateLevelOfDestroy();
        } else if (Script.quest.getQuestHelperState("it5_hiddengate_counter") == 4) {
            m_object.Kill();
            ScriptShadows.disable_interaction("ch5_it5_hiddengate");
            Script.obj.makeAttackable("ch5_it5_hiddengate", false);
            Script.actor.setNavMeshObstacleEnabled("it5_hiddengate_obstacle", false);
        }
    }

    override public void OnDamageAttempt(Actor source, float damage, GameObject damager, DamageConfig cfg) {
        // Damage from any other player is dropped by not calling the base handler.
        if (ScriptShadows.is_player("ironclad")) {
            base.OnDamageAttempt(source, damage, damager, cfg);
        }
    }

    override public void OnHit(float damage)
    {
        if (ScriptShadows.is_player("ironclad")) {
            // Example: a gate at counter 1 needs three ironclad hits, and the third sets 4 and
            // kills it. At any counter outside 1 to 3, including 0, a hit changes nothing.
            if (Script.quest.getQuestHelperState("it5_hiddengate_counter") == 1) {
                Script.quest.setQuestHelperState("it5_hiddengate_counter", 2);
            } else if (Script.quest.getQuestHelperState("it5_hiddengate_counter") == 2) {
                Script.quest.setQuestHelperState("it5_hiddengate_counter", 3);
            } else if (Script.quest.getQuestHelperState("it5_hiddengate_counter") == 3) {
                Script.quest.setQuestHelperState("it5_hiddengate_counter", 4);
                m_object.Kill();
                ScriptShadows.disable_interaction("ch5_it5_hiddengate");
                Script.obj.makeAttackable("ch5_it5_hiddengate", false);
                Script.actor.setNavMeshObstacleEnabled("it5_hiddengate_obstacle", false);
            }
        }
    }

    override public void OnDeath()
    {
        Script.quest.setQuestHelperState("it5_hiddengate_counter", 4);
        ScriptShadows.disable_interaction("ch5_it5_hiddengate");
        Script.obj.makeAttackable("ch5_it5_hiddengate", false);
        Script.actor.setNavMeshObstacleEnabled("it5_hiddengate_obstacle", false);
    }

    override public void OnInteract()
    {
    }
}
