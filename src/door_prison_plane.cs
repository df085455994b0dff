/*
 * Prison door that opens when hit while "or_prisondoor01" is 1. It plays its open animation, stops
 * being attackable, sets the helper to 2 and removes its obstacle. Interaction is disabled 0.5 s
 * later through the static DisableObstalce method.
 */
using UnityEngine;

public class door_prison_plane : ObjectScript
{
    public door_prison_plane()
    {

    }

    public override void Start()
    {
        base.Start();
        m_object.minimumLifePercent = 1f;
    }

    public override void OnHit(float damage)
    {
        if (Script.quest.getQuestHelperState("or_prisondoor01") == 1)
        {
            GetComponent<ObjectAnimator>().PlayAnimation("open");
            // The class and method are passed as strings that match this class and
            // DisableObstalce, so renaming either one means updating these strings.
            ScriptShadows.wait(0.5f, "door_prison_plane", "DisableObstalce");
            Script.obj.makeAttackable("door_prison_plane", false);

            Script.quest.setQuestHelperState("or_prisondoor01", 2);
            ScriptShadows.remove_obstacle("door_prison_kolizia");
        }
    }

    public static void DisableObstalce()
    {
        ScriptShadows.disable_interaction("door_prison_plane");
    }

    public override void OnDeath()
    {
        
    }

    public override void OnInteract()
    {
        
    }
}
