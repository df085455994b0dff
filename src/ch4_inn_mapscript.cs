/// <summary>
/// Inn map script whose Start runs the base setup, announces the map and sets travel_check to 10,
/// then shows or hides actors from quest helper states. evanger_npc is shown only while
/// ch4pentanera is 1. ch4_medlar and both archon_npc actors are shown only while ch4archongone is
/// 1.
/// </summary>
public class ch4_inn_mapscript : MapScript
{
    #region MapScript implementation

    public override void Start()
    {
        base.Start();
        OnEnter();
		OnPostEnter ();
    }

    public override void MapEnd()
    {
        base.MapEnd();
    }

    public static void OnEnter()
    {
        ScriptShadows.map_entering("#2557");
		Script.quest.setQuestHelperState("travel_check", 10);
    }

	public static void OnPostEnter() {
		if (Script.quest.getQuestHelperState ("ch4pentanera") == 1) {
			ScriptShadows.enable_actor ("evanger_npc");
		} else {
			ScriptShadows.disable_actor ("evanger_npc");
		}

        // Any other value, such as 0 or 2, hides all three actors together.
        if (Script.quest.getQuestHelperState("ch4archongone") == 1)
        {
            ScriptShadows.enable_actor("ch4_medlar");
            ScriptShadows.enable_actor("archon_npc_1");
            ScriptShadows.enable_actor("archon_npc_2");
        } else
        {
            ScriptShadows.disable_actor("ch4_medlar");
            ScriptShadows.disable_actor("archon_npc_1");
            ScriptShadows.disable_actor("archon_npc_2");
        }
	}
    #endregion
}
