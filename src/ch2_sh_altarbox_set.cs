using UnityEngine;

/// <summary>
/// Hides skeleton_f the first time the player enters.
/// </summary>
public class ch2_sh_altarbox_set : Trigger
{
    private bool visited;

    public ch2_sh_altarbox_set()
    {

    }

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col) && !visited)
        {
            visited = true;
            ScriptShadows.hide_object("skeleton_f");
        }
    }
}
