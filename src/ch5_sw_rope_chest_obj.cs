/*
 * Each frame, draws a three-point rope from lineOrigin to lineTarget whose middle point sags
 * ropeWeakness below the midpoint. On death it hides the rope and plays begone on
 * water_chest_parent.
 */
using UnityEngine;

public class ch5_sw_rope_chest_obj : ObjectScript
{
    public LineRenderer rope;

    public Transform lineTarget;

    public Transform lineOrigin;

    public float ropeWeakness;

    public void Update()
    {
        rope.SetPosition(0, lineOrigin.position);
        // Example: origin (0,4,0), target (2,2,0) and ropeWeakness 1 give a middle point of
        // (1,2,0).
        Vector3 inbetween = Vector3.Lerp(lineOrigin.position, lineTarget.position, 0.5f) + new Vector3(0f, -ropeWeakness, 0f);
        rope.SetPosition(1, inbetween);
        rope.SetPosition(2, lineTarget.position);
    }

    public override void OnDeath()
    {
        rope.enabled = false;
        Script.playHelperAnimation("water_chest_parent", "begone");
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }
}
