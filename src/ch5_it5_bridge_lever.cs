/*
 * Lever that, on its single use, plays the open animation on both bridge animators and the bridge
 * sound, then disables the nav mesh obstacle one second later, so paths open only after the bridge
 * has started moving.
 */
using UnityEngine;
using System.Collections;

public class ch5_it5_bridge_lever : ObjectScript
{
    public ObjectAnimator animator1;
    public ObjectAnimator animator2;
    public UnityEngine.AI.NavMeshObstacle obstacle;

    public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }

    public override void OnInteract()
    {
        // Interaction is turned off first so that a second use cannot replay the animations or
        // start another coroutine.
        m_object.isInteractable = false;
        animator1.PlayAnimation("open", true);
        animator2.PlayAnimation("open", true);
        Script.fx.spawnFX("sfx_bridge_out_2s", "it5_lever_bridge_sfx", false);
        Game.DoCoroutine(disableObstacles(1.0f));
    }

    IEnumerator disableObstacles(float delay) {
        yield return new WaitForSeconds(delay);
        obstacle.enabled = false;
    }
}
