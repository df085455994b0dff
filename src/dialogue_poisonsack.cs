/// <summary>
/// Offers two outcomes, Poison and Destroy. Start adds both options with texts that depend on the
/// active player. Each outcome closes the dialogue and applies its world, quest and karma changes
/// at once. Both remove one "special_poisonphial" and disable "ht_poisonbag02_original".
/// </summary>
public class dialogue_poisonsack
{
    public static void Start()
    {
        ScriptShadows.follow_player();
        if (ScriptShadows.is_player("Kalig"))
        {
            ScriptShadows.dialogue_init("#100027", "#3939");
            ScriptShadows.dialogue_add_question("#3940", "Poison");
            ScriptShadows.dialogue_add_question("#3941", "Destroy");
        }
        if (ScriptShadows.is_player("eria"))
        {
            ScriptShadows.dialogue_init("#100001", "#3942");
            ScriptShadows.dialogue_add_question("#3943", "Poison");
            ScriptShadows.dialogue_add_question("#3944", "Destroy");
        }
        if (ScriptShadows.is_player("archer"))
        {
            ScriptShadows.dialogue_init("#100022", "#3945");
            ScriptShadows.dialogue_add_question("#3946", "Poison");
            ScriptShadows.dialogue_add_question("#3947", "Destroy");
        }
    }

    /// <summary>
    /// Swaps the cargo object and the interaction from the original to the changed version, and
    /// spawns the effect on the original actor. It then sets demon_side_101 to 4, sets three helper
    /// states and raises cruelty.
    /// </summary>
    public static void Poison()
    {
        Script.dialogue.endDialogue(true);
        ScriptShadows.hide_object("3051 market_cargo_a");
        ScriptShadows.show_object("3052 market_cargo_a");
        ScriptShadows.disable_interaction("ht_poisonbag02_original");
        ScriptShadows.enable_interaction("ht_poisonbag02_changed");
        Script.fx.spawnFXOnActor("fx_poisoned_supplies_spawner", "ht_poisonbag02_original", true);
        Script.quest.setQuestState("demon_side_101", 4);
        ScriptShadows.remove_item("special_poisonphial", 1);
        Script.quest.setQuestHelperState("ch1_blinddemon_possible", 1);
        Script.quest.setQuestHelperState("ch1poisonsupplies", 2);
        Script.karma.increaseCruelty();
        Script.quest.setQuestHelperState("house_cellar_reenter", 4);
    }

    /// <summary>
    /// Fails demon_side_101 with 5 instead of advancing it, and raises mercy. No replacement
    /// interaction is enabled.
    /// </summary>
    public static void Destroy()
    {
        Script.dialogue.endDialogue(true);
        ScriptShadows.start_particle("3808 OUTLAW_contaminedsack_v01");
        ScriptShadows.remove_item("special_poisonphial", 1);
        ScriptShadows.disable_interaction("ht_poisonbag02_original");
        Script.quest.setQuestFailed("demon_side_101", 5);
        Script.quest.setQuestHelperState("ch1smashphial", 2);
        Script.karma.increaseMercy();
    }
}
