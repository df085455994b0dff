/*
 * On the first player entry this switches the active character and disables a fixed list of map
 * players. If kalig_meta, evia_meta or jasker_meta is enabled and the current player is not
 * devourer_meta, it picks the first of those, in that order, that is enabled and alive. In every
 * other case it switches to devourer_meta.
 */
using UnityEngine;

public class ch2_out_cave_cenotaph_trigger : Trigger
{
    /// <summary>
    /// Kept out of Unity serialization, so the flag starts false whenever the component is created.
    /// </summary>
    [System.NonSerialized]
    private bool _entered;

    public void OnTriggerEnter(Collider col)
    {
        if (!_entered && IsPlayerTag(col))
        {
            _entered = true;
            OnEnter();
        }
    }

    private void OnEnter()
    {
        bool hasPlayerWithElement = Game.Instance.IsPlayerEnabled("kalig_meta") || Game.Instance.IsPlayerEnabled("evia_meta") || Game.Instance.IsPlayerEnabled("jasker_meta");

        // When the current player is devourer_meta, the else branch still calls SwitchPlayer with
        // devourer_meta.
        if (hasPlayerWithElement && Game.player.uniqueName != "devourer_meta")
        {
            if (Game.Instance.IsPlayerEnabled("kalig_meta") && !Game.Instance.CheckPlayerDead("kalig_meta"))
            {
                Game.Instance.SwitchPlayer("kalig_meta", false, false, true, false);
            }
            else if (Game.Instance.IsPlayerEnabled("evia_meta") && !Game.Instance.CheckPlayerDead("evia_meta"))
            {
                Game.Instance.SwitchPlayer("evia_meta", false, false, true, false);
            }
            else if (Game.Instance.IsPlayerEnabled("jasker_meta") && !Game.Instance.CheckPlayerDead("jasker_meta"))
            {
                Game.Instance.SwitchPlayer("jasker_meta", false, false, true, false);
            }
            else
            {
                Game.Instance.SwitchPlayer("devourer_meta", false, false, true, false);
            }
        }
        else
        {
            Game.Instance.SwitchPlayer("devourer_meta", false, false, true, false);
        }

        // These players are disabled whichever character was chosen above.
        ScriptShadows.disable_map_player("zaar_meta");
        ScriptShadows.disable_map_player("ishkai_meta");
        ScriptShadows.disable_map_player("ironclad_meta");
        ScriptShadows.disable_map_player("sebekan_meta");
        ScriptShadows.disable_map_player("woodman_meta");
        ScriptShadows.disable_map_player("wasp_meta");
        ScriptShadows.disable_map_player("carissa_meta");
        ScriptShadows.disable_map_player("falon_meta");
        ScriptShadows.disable_map_player("darius_meta");
    }
}
