/*
 * Double door that opens only when the it5_imp_smitery helper is 1 and the player holds
 * special_smitherkey. It then takes the key, sets the helper to 2, plays both door animations and
 * the sound, and removes the nav mesh obstacle. Any other interaction shows the locked bark.
 */
using UnityEngine;
using System.Collections;

public class ch5_it5_imperial_smithery_door : ObjectScript
{
    public ObjectAnimator doorA;
    public ObjectAnimator doorB;
    public UnityEngine.AI.NavMeshObstacle obstacle;

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        // Open with key
        if (Script.quest.getQuestHelperState("it5_imp_smitery") == 1 && ScriptShadows.has_item("special_smitherkey")) {
            m_object.isInteractable = false;
            // Raising the helper to 2 makes the state check fail on any later use, so the key is
            // taken only once.
            Script.quest.setQuestHelperState("it5_imp_smitery", 2);
            ScriptShadows.remove_item("special_smitherkey", 1);

            doorA.PlayAnimation("open", true);
            doorB.PlayAnimation("open", true);
            StartCoroutine(removeObstacle(0f));
            Script.fx.spawnFX("sfx_double_door_open_2s", "it5_imperial_smithery_door", false);
        }
        else {
            // Locked
            ScriptShadows.bark(PlayerController.BarkType.BARK_LOCKED);
            return;
        }
    }

    IEnumerator removeObstacle(float delay) {
        yield return new WaitForSeconds(delay);
        obstacle.enabled = false;
    }
}
