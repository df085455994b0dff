/*
 * The first player entry sets m_entered, fires "open" on the animator named by rootName and spawns
 * closing fx there. Start sets the "opened" bool when m_entered is already true.
 */
using UnityEngine;

public class ch3_gl_root_trigger : Trigger
{
    public override void Start()
    {
        base.Start();
        if (this.m_entered)
        {
            Script.actor.setHelperAnimatorBool(this.rootName, "opened", true);
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        if (base.IsPlayerTag(col) && !this.m_entered)
        {
            this.m_entered = true;
            Script.actor.setHelperAnimatorTrigger(this.rootName, "open");
            Script.fx.spawnFX("fx_root_closing_spawner", this.rootName, false);
        }
    }

    public string rootName;

    private bool m_entered;
}
