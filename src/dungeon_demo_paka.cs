/*
 * An object that starts non-interactive, together with dd_secret01paka. When used, it sets the
 * crypt poison trap helper state to 2, shuts itself off and collider, and unlocks dd_secret01paka
 * one second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class dungeon_demo_paka : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void Start()
    {
        base.Start();
        ScriptShadows.disable_interaction("dungeon_demo_paka");
        Script.obj.makeInteractable("dd_secret01paka", false);
    }

    public override void OnInteract()
    {
        Script.quest.setQuestHelperState("ch1_crypts_poisontrap", 2);
        ScriptShadows.disable_interaction("dungeon_demo_paka");
        Script.quest.setQuestHelperState("dungeon_demo_paka", 3);
        GetComponent<Collider>().enabled = false;
        Game.DoCoroutine(EnableLevelInteractionDelayed());
    }

    /// <summary>
    /// Waits one second before making dd_secret01paka interactable, so the two cannot be used at
    /// the same moment.
    /// </summary>
    IEnumerator EnableLevelInteractionDelayed()
    {
        yield return new WaitForSeconds(1);
        Script.obj.makeInteractable("dd_secret01paka", true);
    }

    public override void OnHit(float damage)
    { }

    public override void OnDeath()
    { }

    #endregion

    #endregion
}
