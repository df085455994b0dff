/// <summary>
/// Start sets quest "main3_8" to state 4 and teleports the player to "travelpoint_4b".
/// </summary>
public class cheat_wind_krek
{
    public void Start()
    {
        Script.quest.setQuestState("main3_8", 4);
        Script.actor.actorTeleport(Game.player, "travelpoint_4b");
    }
}
