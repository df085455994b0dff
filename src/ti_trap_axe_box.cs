/*
 * Trigger holding an animator, whose start and enter handlers do nothing beyond the base.
 */
using UnityEngine;

public class ti_trap_axe_box : Trigger
{
    public ObjectAnimator animator = null;

    public override void Start()
    {
        base.Start();
    }

    public void OnTriggerEnter(Collider col)
    {
    }
}
