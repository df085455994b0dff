/*
 * Rune object with no reaction to hits, death or interaction. Its static Bark01 shows the same
 * high-priority popup "#5823" that the altar uses for its second dream line.
 */
using UnityEngine;

public class ch2_sh_altar_runes : ObjectScript
{
    public ch2_sh_altar_runes()
    {

    }

    public static void Bark01()
    {
        ScriptShadows.add_player_popup("#5823", 2, VoiceoverManager.Priority.High, null, true);
    }

    public override void OnHit(float damage)
    {
        
    }

    public override void OnDeath()
    {
        
    }

    public override void OnInteract()
    {
        
    }
}
