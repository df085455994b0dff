/*
 * Shows one high-priority player popup on the first player entry, then deactivates its own
 * GameObject so it cannot fire again.
 */
using UnityEngine;

public class ch3_tay_treemaze : Trigger
{
    private bool _entered;
    public void OnTriggerEnter(Collider col)
    {
        if (!_entered && IsPlayerTag(col))
        {
            _entered = true;
            ScriptShadows.add_player_popup("#10976", 3f, VoiceoverManager.Priority.High);
            this.gameObject.SetActive(false);
        }

    }
}
