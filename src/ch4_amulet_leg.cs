using UnityEngine;

/// <summary>
/// Pickup that gives the amulet once, then stops interaction and hides itself.
/// </summary>
public class ch4_amulet_leg : ObjectScript
{
    public override void OnHit(float damage)
    {
        // Called by ActorScript when hit.
    }

    public override void OnDeath()
    {
        // Called by ActorScript when killed.
    }

    public override void OnInteract()
    {
        ScriptShadows.add_item("necklace_leg_02");
        Script.obj.makeInteractable("ch4_amulet_leg", false);
        Script.actor.enableActor(false, "ch4_amulet_leg");
    }


}
