/*
 * Holds the tables shared by the camp's barrier enemies, indexed by group 0 to 3: brazier object,
 * trigger helper and live enemy count.
 */
using UnityEngine;

public class ch5_razor_supply_camp_mapscript : MapScript
{
    public string[] beziers = { "ch5_rsc_brazier_01", "ch5_rsc_brazier_02", "ch5_rsc_brazier_03", "ch5_rsc_brazier_04" };
    public string[] triggerHelpers = { "ch5_rsc_trigger_01", "ch5_rsc_trigger_02", "ch5_rsc_trigger_03", "ch5_rsc_trigger_04" };

    [System.NonSerialized]
    public int[] groupCounter = new int[4];

    public override void Start()
    {
        base.Start();
        ScriptShadows.map_entering("#2501");
    }
}
