/*
 * Sword box. Interacting while helper "ti_swordbox" is 1 sets it to 2, plays the open animation
 * and sound, and disables interaction and saving. One second later the sword becomes interactable,
 * collision switches from the box to the sword, and saving is allowed again.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class ti_swordbox : ObjectScript
{
    public override void OnInteract()
    {
        if (Script.quest.getQuestHelperState("ti_swordbox") == 1)
        {
            Script.quest.setQuestHelperState("ti_swordbox", 2);
            gameObject.GetComponent<ObjectAnimator>().PlayAnimation("open", true);
            Script.fx.spawnFXOnActor("sfx_wood_box_arashad_sword_open", "ti_swordbox", false);

            ScriptShadows.disable_interaction("ti_swordbox");
            // Saving stays off from the state change to 2 until the sword is usable, so no save
            // falls in between.
            ScriptShadows.disable_save();

            Game.DoCoroutine(allowSword(1.0f));
        }
    }

    private IEnumerator allowSword(float delay)
    {
        yield return new WaitForSeconds(delay);

        ScriptShadows.enable_interaction("ti_arashad_sword");
        Script.actor.enableBoxCollider("ti_swordbox", false);
        Script.actor.enableBoxCollider("ti_arashad_sword", true);

        ScriptShadows.enable_save();
    }

    public override void OnHit(float damage)
    {
        // not used
    }
 
    public override void OnDeath()
    {
        // not used
    }
}
