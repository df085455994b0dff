using UnityEngine;

public class ch4_travelpoint_map : ObjectScript
{

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnDeath() { }

    /// <summary>
    /// Not used
    /// </summary>
    public override void OnHit(float damage) { }

    /// <summary>
    /// Open the world map
    /// </summary>
    public override void OnInteract() {
        // Same travel check value, 9, as the Lower Kyallisar travel point.
        Script.quest.setQuestHelperState("travel_check", 9);
        ScriptShadows.open_worldmap();
    }
}
