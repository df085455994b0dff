using UnityEngine;

/// <summary>
/// Bridge trigger volume. While the player is inside it, world switching is turned off, and it is
/// turned back on when the player leaves. On entry, the lock icon for the current world is set:
/// index 1 in the dream world, 0 otherwise. On exit, both icons are cleared. OnEnterOnce sets the
/// helper state that pr_rsm_bridgestart.Bark02 checks.
/// </summary>
public class pr_rsm_bridge_checkbox : Trigger {
    
    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            ScriptShadows.enable_dreamswitch(false);
        }
        // The icon update runs for any collider that enters, not just the player.
        if (Game.isDreamworld)
        {
            GuiCharactersManager.Instance.SetLockIcons(1, true);
        }
        else
        {
            GuiCharactersManager.Instance.SetLockIcons(0, true);
        }
    }
    public void OnEnterOnce()
    {
        // Setting this to 2 stops pr_rsm_bridgestart's delayed second bark.
        Script.quest.setQuestHelperState("pr_rsm_bridge_checkbox", 2);
    }
    public void OnTriggerExit(Collider col)
    {
        if (IsPlayerTag(col))
        {
            ScriptShadows.enable_dreamswitch(true);
        }
        GuiCharactersManager.Instance.SetLockIcons(0, false);
        GuiCharactersManager.Instance.SetLockIcons(1, false);
    }
}
