/*
 * When the player enters while ch3demon is 2 and ch3_dhunter01 is 1, moves four demon hunters to
 * their hidden boxes and enables them. It then locks controls and cutscene skip. One second later
 * Dialogue unlocks both and starts the dialogue.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ch3_tw2_hf2wild2_startbox : Trigger
{
  public ch3_tw2_hf2wild2_startbox()
  {
  }

  public void OnTriggerEnter(UnityEngine.Collider col)
  {
    if (!this.IsPlayerTag(col) || Script.quest.getQuestHelperState("ch3demon") != 2 || Script.quest.getQuestHelperState("ch3_dhunter01") != 1)
      return;
    Script.actor.actorTeleport("taymurian_demonhunter_01_2", "ch3_tay_dhunt01hidd_box02");
    Script.actor.actorTeleport("taymurian_demonhunter_01_3", "ch3_tay_dhunt01hidd_box03");
    Script.actor.actorTeleport("taymurian_demonhunter_01_4", "ch3_tay_dhunt01hidd_box04");
    Script.actor.actorTeleport("taymurian_demonhunter_01_main", "ch3_tay_dhunt01hidd_box01");
    Script.actor.enableActor(true, "taymurian_demonhunter_01_2");
    Script.actor.enableActor(true, "taymurian_demonhunter_01_3");
    Script.actor.enableActor(true, "taymurian_demonhunter_01_4");
    Script.actor.enableActor(true, "taymurian_demonhunter_01_main");
    ScriptShadows.disable_controls();
    ScriptShadows.disable_cutscene_skip();
    // Writing 2 makes the ch3_dhunter01 check in the guard fail afterwards, so the scene plays
    // only once.
    Script.quest.setQuestHelperState("ch3_dhunter01", 2);
    // Dialogue is static and takes no arguments, so it fits the MethodNoArgs delegate. It undoes
    // the two locks set just above.
    Script.CallWithDelay(1f, new Game.MethodNoArgs(ch3_tw2_hf2wild2_startbox.Dialogue));
  }

  public static void Dialogue()
  {
    ScriptShadows.enable_controls();
    ScriptShadows.enable_cutscene_skip();
    ScriptShadows.start_dialogue("dialogue_demonhunter_02", true);
  }
}
