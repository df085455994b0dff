/*
 * An egg that breaks when the player touches it outside the dreamworld. On death it spawns a
 * spider at the egg's position and facing, and makes that spider summon if it is an AIController
 * with summons set.
 */
using UnityEngine;

public class egg_destr : ObjectScript
{
    #region Methods

    #region Public Methods

    public override void OnDeath()
    {
        Actor a = Script.actor.spawner.spawn("spider_big_queen_spawner", "spider_big_queenegg", transform.position, transform.forward);
        var aiController = a as AIController;

        if(aiController && aiController.summons)
        {
            aiController.Summon();
        }
    }

    public void OnTriggerEnter(Collider col)
    {
        if(col.CompareTag("player") && !Game.isDreamworld && !m_object.isDead)
        {
            m_object.Kill(null);
        }
    }

    public override void OnHit(float damage)
    { }

    public override void OnInteract()
    { }

    #endregion

    #endregion
}
