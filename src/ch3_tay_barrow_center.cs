/*
 * Handles the player entering this trigger while quest side_moon_3_104 is in states 2 through 10.
 * If the player holds any of the four moon-totem items, it starts the moon-totem dialogue; if they
 * hold none, nothing happens.
 */
using UnityEngine;

public class ch3_tay_barrow_center : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col))
        {
            return;
        }
        // Both bounds are exclusive, so at state 1, or at 11 and above, the item checks are
        // skipped entirely.
        if (Script.quest.getQuestState("side_moon_3_104") > 1 && Script.quest.getQuestState("side_moon_3_104") < 11)
        {
            if (ScriptShadows.has_item("special_moontotem01"))
            {
                ScriptShadows.start_dialogue("dialogue_shades_moontotems", true);
            }
            else if (ScriptShadows.has_item("special_moontotem02"))
            {
                ScriptShadows.start_dialogue("dialogue_shades_moontotems", true);
            }
            else if (ScriptShadows.has_item("special_moontotem03"))
            {
                ScriptShadows.start_dialogue("dialogue_shades_moontotems", true);
            }
            else if (ScriptShadows.has_item("special_moontotem04"))
            {
                ScriptShadows.start_dialogue("dialogue_shades_moontotems", true);
            }
        }
    }
}
