/*
 * Three small classes, one per lure area. Each class's Start teleports the player to that area's
 * lure place helper, adds one special_lure and makes that area's bait object interactable. The
 * helper names match the lure places that ch5_sw_lure_object uses.
 */
using UnityEngine;

public class LurePorc
{
    public void Start()
    {
        ScriptShadows.teleport_player("porcupine_lure_place_helper");
        ScriptShadows.add_item("special_lure", string.Empty, null, false);
        Script.obj.makeInteractable("bait_porcupine", true);
    }
}

public class LureHound
{
    public void Start()
    {
        ScriptShadows.teleport_player("hound_lure_place_helper");
        ScriptShadows.add_item("special_lure", string.Empty, null, false);
        Script.obj.makeInteractable("bait_hound", true);
    }
}

public class LureCrab
{
    public void Start()
    {
        ScriptShadows.teleport_player("crab_lure_place_helper");
        ScriptShadows.add_item("special_lure", string.Empty, null, false);
        Script.obj.makeInteractable("bait_crab", true);
    }
}
