/*
 * The quest helper ch5_wastes_elite stages the player's barks for this elite. The first aggro
 * while it is below 2 plays one bark and sets it to 2. The first death while it is below 3 plays
 * the death barks and sets it to 3. The helper, not a field, guards both steps, so every instance
 * that reads this helper plays them only once.
 */
using UnityEngine;

public class ch5_sw_sura_elite : ActorScript
{
    public override void OnDeath()
    {
        // A kill with no earlier aggro still passes, since any value below 3 qualifies.
        if (Script.quest.getQuestHelperState("ch5_wastes_elite") < 3)
        {
            if (ScriptShadows.is_learned_player("falon_meta"))
            {
                Script.showBark(Game.player, 15013, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            }
            else
            {
                Script.showBark(Game.player, 21206, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                Script.showBark(Game.player, 21207, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);

                // kalig_meta is checked before evia_meta, so with both learned only the kalig line
                // plays.
                if (ScriptShadows.is_learned_player("kalig_meta"))
                {
                    Script.showBark(Game.player, 21208, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                }
                else if (ScriptShadows.is_learned_player("evia_meta"))
                {
                    Script.showBark(Game.player, 21209, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                }
                else
                {
                    Script.showBark(Game.player, 21210, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                }
            }

            Script.quest.setQuestHelperState("ch5_wastes_elite", 3);
        }
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }

    public override void OnAgro()
    {
        base.OnAgro();

        if (Script.quest.getQuestHelperState("ch5_wastes_elite") < 2)
        {
            if (ScriptShadows.is_learned_player("falon_meta"))
            {
                Script.showBark(Game.player, 15011, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            }
            else
            {
                Script.showBark(Game.player, 15012, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            }

            Script.quest.setQuestHelperState("ch5_wastes_elite", 2);
        }
    }
}
