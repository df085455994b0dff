/*
 * On the boss's death, opens the coffin by playing the lever's open animation and spawning its
 * effect, makes the secret helper interactable, and moves the camera to it. It then switches music
 * to common, sets two quest helper states to 2, swaps the tomb particle for the howl particle, and
 * plays the subboss bark. Hits and interactions do nothing.
 */
using UnityEngine;

public class Phantom_Spirit_body_boss : ActorScript 
{
    public override void OnDeath()
    {
        Script.getHelper("coffin_lever").GetComponent<ObjectAnimator>().PlayAnimation("open", true);
        Script.fx.spawnFX("fx_coffin_opened_spawner", "coffin_lever");
        Script.obj.makeInteractable("dd_secret01paka", true);
        //camera transition to helper
        Script.camera.cameraTransition("dd_secret01paka", 1, 3, 0.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        Script.fx.spawnFX("fx_spirit_boss_death_spawner", "tablet_center_area");

        MusicPlayer.Play("common");

        Script.quest.setQuestHelperState("dd_secret01paka", 2);
        Script.quest.setQuestHelperState("dd_secret01_lich01", 2);

        ScriptShadows.stop_particle("5746 OUTLAW_HrobkaEffect01");
        ScriptShadows.start_particle("5751 OUTLAW_StunningHowl");

        ScriptShadows.bark(PlayerController.BarkType.BARK_SUBBOSS_DEAD);
    }

    public override void OnInteract() {}
    public override void OnHit(float damage) {}
}
