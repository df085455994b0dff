/*
 * Breakable secret wall: a hit hides it and disables its interaction, sets quest
 * "ti_secret_animwall" to 2, and opens access to "ti_secret_chest" by enabling its interaction and
 * setting its quest to 1.
 */
using UnityEngine;

public class ti_secret_animwall : ObjectScript
{
    public override void Start()
    {
        base.Start();
    }

    public override void OnHit(float damage)
    {
        ScriptShadows.disable_interaction("ti_secret_animwall");
        ScriptShadows.hide_object("ti_secret_animwall");
        Script.quest.setQuestState("ti_secret_animwall", 2);

        ScriptShadows.enable_interaction("ti_secret_chest");
        Script.quest.setQuestState("ti_secret_chest", 1);
    }

    public override void OnInteract()
    {
    }

    public override void OnDeath()
    {
    }
}
