/// <summary>
/// A web trap that starts a spawn loop once an actor in the attack mask steps in while the trap is
/// active. Entering sets webtrap01 to 2, and WebTrapSpawner then spawns a spider every 4 seconds
/// while the state stays 2. Leaving sets the state to 1, which ends the loop at the next tick.
/// </summary>
public class dd_webtrap01 : TrapController
{
    #region Fields

    /// <summary>
    /// When false, the trap still runs its base enter behaviour but never starts the spawn loop.
    /// </summary>
    public bool spawnEnemy = true;

    #endregion

    #region Methods

    #region Protected Methods

    protected override void OnTriggerEnter(UnityEngine.Collider col)
    {
        RPGActor actor = col.gameObject.GetComponent<RPGActor>();

        if(actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask) && isActive)
        {
            base.OnTriggerEnter(col);

            if(!spawnEnemy)
            {
                return;
            }

            Script.quest.setQuestHelperState("webtrap01", 2);
            Script.CallWithDelay(4, WebTrapSpawner);
        }
    }

    protected override void OnTriggerExit(UnityEngine.Collider col)
    {
        RPGActor actor = col.gameObject.GetComponent<RPGActor>();

        if(actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
        {
            base.OnTriggerExit(col);
            Script.quest.setQuestHelperState("webtrap01", 1);
        }
    }

    #endregion

    #region Public Methods

    public static void WebTrapSpawner()
    {
        if(Script.quest.getQuestHelperState("webtrap01") == 2)
        {
            Script.actor.spawner.spawn("dd_webtrap01_spawner", "aphotic_spiderl_spawner", "spider_noxpnosoul 3", -1, -1);
            Script.CallWithDelay(4, WebTrapSpawner);
        }
    }

    #endregion

    #endregion
}
