/*
 * Player-entry trigger that opens the "tay_jungle_root_anim_alt_01" root once. The first player
 * contact sets m_entered and runs Roots, which moves the camera, fires the open animation with fx
 * and then plays bark 22101 on the player. If m_entered is already true when Start runs, the
 * animator's "opened" bool is set directly instead.
 */
using System.Collections;
using UnityEngine;

public class ch3_gl_barkbox01 : Trigger
{
    public override void Start()
    {
        base.Start();
        if (this.m_entered)
        {
            Script.actor.setHelperAnimatorBool("tay_jungle_root_anim_alt_01", "opened", true);
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        if (base.IsPlayerTag(col) && !this.m_entered)
        {
            // Set before the coroutine starts, so further enters during the sequence cannot launch
            // it again.
            this.m_entered = true;
            Game.DoCoroutine(this.Roots());
        }
    }

    public IEnumerator Roots()
    {
        Script.camera.cameraTransition("ch4_gl_root_alt_camera_helper", 1f, 2.5f, 1.5f, 0.1f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
        yield return new WaitForSeconds(1f);
        Script.actor.setHelperAnimatorTrigger("tay_jungle_root_anim_alt_01", "open");
        Script.fx.spawnFX("fx_root_closing_spawner", "tay_jungle_root_anim_alt_01", false);
        yield return CutsceneWait.WaitForSeconds(2.5f);
        yield return new WaitForSeconds(2f);
        Script.showBark(Game.player, 22101, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        yield break;
    }

    private bool m_entered;
}
