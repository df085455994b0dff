/// <summary>
/// Start sets quest helper state "ch3windlass" to 2 when a caller invokes it.
/// </summary>
public class cheat_wind
{
    public void Start()
    {
        Script.quest.setQuestHelperState("ch3windlass", 2);
    }
}
