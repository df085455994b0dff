/*
 * Calls map_entering with key #2501 when the map starts.
 */
using UnityEngine;

public class ch5_meltwater_bastion_mapscript : MapScript
{
    public override void Start()
    {
        base.Start();

        ScriptShadows.map_entering("#2501");
    }
}
