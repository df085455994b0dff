/*
 * Trigger at the boss approach that silences the music while the player stays inside and brings
 * back the common scenario when the player leaves. The first time the player is found inside, it
 * also spawns the queen's scare effect and autosaves. Both handlers stop acting once
 * ch3_hc_queen_dead is 2, the value the wasp queen sets when she dies.
 */
using UnityEngine;

public class ch3_hc_prebossfight_trigger : Trigger
{
    public const string silenceMusicScenario = "silence";

    public const string commonMusicScenario = "common";

    [System.NonSerialized]
    private bool _entered;

    public ch3_hc_prebossfight_trigger() : base()
    {
    }

    /// <summary>
    /// This handler runs on every physics step while the collider is inside. The scenario is
    /// compared before Play so the silence is not restarted each step.
    /// </summary>
    public void OnTriggerStay(Collider col)
    {
        if (Script.quest.getQuestHelperState("ch3_hc_queen_dead") == 2)
        {
            return;
        }
        
        if (this.IsPlayerTag(col))
        {
            if (MusicPlayer.CurrentScenario != MusicPlayer.GetScenario(ch3_hc_prebossfight_trigger.silenceMusicScenario))
            {
                MusicPlayer.Play(ch3_hc_prebossfight_trigger.silenceMusicScenario);
            }
            if (!_entered)
            {
                // The flag is set before the effect and the autosave, so both happen once per
                // instance of the trigger.
                _entered = true;
                Script.fx.spawnFX("fx_spawner_wasp_queen_scary", "bossfight", false);
                ScriptShadows.autosave(false);
            }
        }
    }

    public void OnTriggerExit(Collider col)
    {
        if (Script.quest.getQuestHelperState("ch3_hc_queen_dead") == 2)
        {
            return;
        }

        if (this.IsPlayerTag(col) && MusicPlayer.CurrentScenario != MusicPlayer.GetScenario(ch3_hc_prebossfight_trigger.commonMusicScenario))
        {
            MusicPlayer.Play(ch3_hc_prebossfight_trigger.commonMusicScenario);
        }
    }
}
