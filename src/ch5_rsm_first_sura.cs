/*
 * Counts deaths in the first sura fight with a shared helper counter. When this death brings the
 * counter to exactly 4, it either starts the after-fight dialogue, if falon_meta is learned, or
 * shows a bark, with a second one when jasker_meta is learned. A fifth death does not repeat this.
 * ch5_rsm_first_sura_escape_trigger pins the counter at 4, so any kill after that moves it past 4.
 */
using UnityEngine;

public class ch5_rsm_first_sura : ActorScript
{
    public override void OnInteract()
    {
        // Nothing happens here
    }

    public override void OnHit(float damage)
    {
        // Nothing happens here
    }

    public override void OnDeath()
    {
        Script.quest.setQuestHelperState("ch5_rsm_first_sura_counter", Script.quest.getQuestHelperState("ch5_rsm_first_sura_counter") + 1);

        // For example, the counter going 3 to 4 triggers this block, while 4 to 5 does not.
        if (Script.quest.getQuestHelperState("ch5_rsm_first_sura_counter") == 4)
        {
            if (ScriptShadows.is_learned_player("falon_meta"))
            {
                Script.dialogue.startDialogue("dialogue_rsm_first_sura_after", true);
            }
            else
            {
                Script.showBark(Game.player, 12339, 2f, false, false,
                    VoiceoverManager.Priority.High, null, true, true);
                if (ScriptShadows.is_learned_player("jasker_meta"))
                {
                    Script.showBark(Game.player, 12298, 2f, false, false,
                        VoiceoverManager.Priority.High, null, true, true);
                }
            }

        }
    }
}
