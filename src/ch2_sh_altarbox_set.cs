using UnityEngine;

/// <summary>
/// Hides skeleton_f the first time anything enters; there is no player tag check.
/// </summary>
public class ch2_sh_altarbox_set : Trigger
{
    private bool visited;

    public ch2_sh_altarbox_set()
    {

    }

    public void OnTriggerEnter(Collider col)
    {
        if (!visited)
        {
            visited = true;
            ScriptShadows.hide_object("skeleton_f");
        }
    }
}
