/*
 * Opening the tomb lid plays a smoke effect, locks the lid against further interaction and unlocks
 * dungeon_demo_paka, recording both steps in helper states.
 */
using UnityEngine;

public class dungeon_demo_hrobkapoklop : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void Start()
    {
        base.Start();
    }

    public override void OnInteract()
    {
        ScriptShadows.start_particle("5103 OUTLAW_DoorSmoke_v01");
        ScriptShadows.disable_interaction("dungeon_demo_hrobkapoklop");
        // dungeon_demo_paka turns its own interaction off in Start, so this call is what makes it
        // usable.
        ScriptShadows.enable_interaction("dungeon_demo_paka");
        Script.quest.setQuestHelperState("dungeon_demo_paka", 2);
        Script.quest.setQuestHelperState("dungeon_demo_hrobkapoklop", 3);
    }

    public void OnClickOnce()
    { }

    public override void OnHit(float damage)
    { }

    public override void OnDeath()
    { }

    #endregion

    #endregion
}
