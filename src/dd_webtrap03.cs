/// <summary>
/// The third web trap. An attack-mask actor entering while the trap is active sets webtrap03 to 2,
/// and WebTrapSpawner3 then spawns a spider every 4 seconds until an exit sets the state to 1.
/// </summary>
public class dd_webtrap03 : TrapController
{
    #region Methods

    #region Protected Methods

    protected override void OnTriggerEnter(UnityEngine.Collider col)
    {
        RPGActor actor = col.gameObject.GetComponent<RPGActor>();

        if(actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask) && isActive)
        {
            base.OnTriggerEnter(col);
            Script.quest.setQuestHelperState("webtrap03", 2);
            Script.CallWithDelay(4, WebTrapSpawner3);
        }
    }

    /// <summary>
    /// Runs without the isActive check, so any qualifying exit stops the loop.
    /// </summary>
    protected override void OnTriggerExit(UnityEngine.Collider col)
    {
        RPGActor actor = col.gameObject.GetComponent<RPGActor>();

        if(actor && UnityUtils.IsInLayer(actor.gameObject.layer, attackMask))
        {
            base.OnTriggerExit(col);
            Script.quest.setQuestHelperState("webtrap03", 1);
        }
    }

    #endregion

    #region Public Methods

    public static void WebTrapSpawner3()
    {
        // Each tick checks the state before spawning, so a reset to 1 ends the chain.
        if(Script.quest.getQuestHelperState("webtrap03") == 2)
        {
            Script.actor.spawner.spawn("dd_webtrap03_spawner", "aphotic_spiderl_spawner", "spider_noxpnosoul 3", -1, -1);
            Script.CallWithDelay(4, WebTrapSpawner3);
        }
    }

    #endregion

    #endregion
}
