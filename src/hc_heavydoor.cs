/*
 * Interacting plays the open animation on whichever of the two gate halves has an animator and
 * disables further interaction. It also switches off the door's nav-mesh obstacle so the way
 * through becomes walkable.
 */
using UnityEngine;

public class hc_heavydoor : ObjectScript {

    public override void Start ()
    {
        base.Start();
    }

    public override void OnInteract ()
    {
        ObjectAnimator animatorLeft = Script.getHelper("gate_animator_left_hc").GetComponent<ObjectAnimator>();
        if(animatorLeft)
            animatorLeft.PlayAnimation("open", true);
        ObjectAnimator animatorRight = Script.getHelper("gate_animator_right_hc").GetComponent<ObjectAnimator>();
        if(animatorRight)
            animatorRight.PlayAnimation("open", true);
            
        Script.obj.makeInteractable("hc_heavydoor", false);

        Script.actor.setNavMeshObstacleEnabled("hc_heavydoor_kolizia", false);
    }

    public override void OnHit(float damage) {}
    public override void OnDeath() {}
}
