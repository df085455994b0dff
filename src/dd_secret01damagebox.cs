/*
 * Gas trap of a secret room that follows the world the player is in. On entering the dream world
 * it stops the gas particles and turns off the RPG volume; on entering the real world it turns
 * both back on. Both handlers act only while dd_secret01damagebox is 2. Entering the trigger once
 * sets that flag to 1, which neither world handler acts on.
 */
using UnityEngine;

public class dd_secret01damagebox : Trigger
{
  public override void Start()
  {
    base.Start();
  }
  public void OnEnterOnce()
  {
    Script.quest.setQuestHelperState("dd_secret01damagebox", 1);
  }
  public void OnDreamEnter()
  {
    if (Script.quest.getQuestHelperState("dd_secret01damagebox") == 2)
    {
      ScriptShadows.stop_particle("5729 OUTLAW_TrapGasMain_v01");
      ScriptShadows.stop_particle("5728 OUTLAW_TrapGasMain_v01");
      ScriptShadows.stop_particle("5725 OUTLAW_TrapGasMain_v01");
      ScriptShadows.stop_particle("5726 OUTLAW_TrapGasMain_v01");
      ScriptShadows.stop_particle("5733 OUTLAW_TrapGascloud_v01");
      ScriptShadows.stop_particle("5731 OUTLAW_TrapGascloud_v01");
      ScriptShadows.stop_particle("5730 OUTLAW_TrapGascloud_v01");
      ScriptShadows.stop_particle("5732 OUTLAW_TrapGascloud_v01");
      // The boss is spawned only once, because moving the lich flag to 2 stops later dream visits
      // from spawning another.
      if (Script.quest.getQuestHelperState("dd_secret01damageboxlich") == 1)
      {
        Script.quest.setQuestHelperState("dd_secret01damageboxlich", 2);
        ScriptShadows.spawn_actor_object("dd_tablet_boss", "phantom_spirit_body_secret", "Phantom_Spirit_body_boss 7", string.Empty, 1.3f, 0f, 0f);
      }
      // This pairs with enable_RPG in OnRealEnter, so the volume is on in the real world and off
      // in the dream world.
      ScriptShadows.disable_RPG("dd_secret01damagebox");
    }
  }
  public void OnRealEnter()
  {
    if (Script.quest.getQuestHelperState("dd_secret01damagebox") == 2)
    {
      // This mirrors OnDreamEnter with the same eight particle names, so a name added to one list
      // must also be added to the other.
      ScriptShadows.enable_RPG("dd_secret01damagebox");
      ScriptShadows.start_particle("5729 OUTLAW_TrapGasMain_v01");
      ScriptShadows.start_particle("5728 OUTLAW_TrapGasMain_v01");
      ScriptShadows.start_particle("5725 OUTLAW_TrapGasMain_v01");
      ScriptShadows.start_particle("5726 OUTLAW_TrapGasMain_v01");
      ScriptShadows.start_particle("5733 OUTLAW_TrapGascloud_v01");
      ScriptShadows.start_particle("5731 OUTLAW_TrapGascloud_v01");
      ScriptShadows.start_particle("5730 OUTLAW_TrapGascloud_v01");
      ScriptShadows.start_particle("5732 OUTLAW_TrapGascloud_v01");
    }
  }
}
