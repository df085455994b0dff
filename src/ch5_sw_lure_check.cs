/*
 * On player entry, the lure placeholder is made interactable exactly when the player holds
 * special_lure.
 */
using UnityEngine;

public class ch5_sw_lure_check : Trigger
{
    public ObjectController lurePlaceHOlder;

    public void OnTriggerEnter(Collider col)
    {
        if (IsPlayerTag(col))
        {
            Script.obj.makeInteractable(lurePlaceHOlder, ScriptShadows.has_item("special_lure"));
        }
    }
}
