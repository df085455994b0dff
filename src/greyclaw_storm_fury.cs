/*
 * When this storm dies it advances the greyclaw shaman's fight: a phase of 2 or lower jumps to
 * Phase3, and anything higher jumps to Phase5. If the greyclaw actor or its component is missing,
 * nothing happens.
 */
using UnityEngine;

public class greyclaw_storm_fury : ActorScript {
    public bool isElite = false;

    public override void OnDeath() {
        Actor gc = Script.actor.getActor("greyclaw");
        if(gc == null) { return; }
        taymurian_shaman_greyclaw greyclaw = gc.GetComponent<taymurian_shaman_greyclaw>();
        if(greyclaw == null) { return; }

        if(greyclaw.phase <= 2) {
            greyclaw.ChangePhase(taymurian_shaman_greyclaw.GreyclawPhase.Phase3);
        } else {
            greyclaw.ChangePhase(taymurian_shaman_greyclaw.GreyclawPhase.Phase5);
        }
    }

    public override void OnInteract() {
    }

    public override void OnHit(float damage) {
    }
}
