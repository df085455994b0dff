/// <summary>
/// Works like the other web traps. An attack-mask actor entering the active trap sets webtrap02 to
/// 2, and WebTrapSpawner2 then spawns a spider every 4 seconds until an exit resets the state to 1.
/// </summary>
public class dd_webtrap02 : TrapController
{
    #region Methods

    #region Protected Methods

    protected override void OnTriggerEnter(UnityEngine.Collider col)
    {
        RPGActor actor = col.gameObject.GetComponent<RPGActor>();

        if(actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask) && isActive)
        {
            base.OnTriggerEnter(col);
            Script.quest.setQuestHelperState("webtrap02", 2);
            Script.CallWithDelay(4, WebTrapSpawner2);
        }
    }

    /// <summary>
    /// Exit does not check isActive, so leaving always stops the spawn loop.
    /// </summary>
    protected override void OnTriggerExit(UnityEngine.Collider col)
    {
        RPGActor actor = col.gameObject.GetComponent<RPGActor>();

        if(actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
        {
            base.OnTriggerExit(col);
            Script.quest.setQuestHelperState("webtrap02", 1);
        }
    }

    #endregion

    #region Public Methods

    public static void WebTrapSpawner2()
    {
        // The loop ends because it reschedules itself only while the state is still 2.
        if(Script.quest.getQuestHelperState("webtrap02") == 2)
        {
            Script.actor.spawner.spawn("dd_webtrap02_spawner", "aphotic_spiderl_spawner", "spider_noxpnosoul 3", -1, -1);
            Script.CallWithDelay(4, WebTrapSpawner2);
        }
    }

    #endregion

    #endregion
}
