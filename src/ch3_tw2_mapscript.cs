/*
 * Sets up the map on load. Start runs base setup, then the empty OnEnter, then OnPostEnter, and it
 * places demon hunters only while main3_4 is between 2 and 7. OnPostEnter hides four shade actors
 * and the wood miniboss, applies the hidden gate's broken stage from hiddengate_counter, and shows
 * or hides the glade travel point from tw2_charmparticles. OnPlayersChanged makes the hidden gate
 * damageable only for the ironclad_meta character. EnableDemonhunters reads the ch3_dhunter quest
 * states to move, enable or destroy hunter actors and their area markers.
 */
using UnityEngine;
using System;
using Object = UnityEngine.Object;

public class ch3_tw2_mapscript : MapScript
{
  public ch3_tw2_mapscript()
  {
  }

  public override void Start()
  {
    base.Start();
    this.OnEnter();
    this.OnPostEnter();
    // A main3_4 of 1 or lower, or of 8 or higher, returns. For example, 4 calls EnableDemonhunters
    // and 8 does not.
    if (Script.quest.getQuestState("main3_4") <= 1 || Script.quest.getQuestState("main3_4") >= 8)
      return;
    this.EnableDemonhunters();
  }

  public override void MapEnd()
  {
    base.MapEnd();
  }

  public void OnEnter()
  {
  }

  public void OnPostEnter()
  {
    Script.actor.enableActor(false, "shade_waxing");
    Script.actor.enableActor(false, "shade_waning");
    Script.actor.enableActor(false, "shade_new");
    Script.actor.enableActor(false, "shade_full");
    // Counter values 2, 3 and 4 pick the trigger with the same number, and any other value sets no
    // trigger on the gate.
    if (Script.quest.getQuestHelperState("hiddengate_counter") == 2)
      Script.actor.setTrigger("ch3_tay_hiddengate", "broken2");
    else if (Script.quest.getQuestHelperState("hiddengate_counter") == 3)
      Script.actor.setTrigger("ch3_tay_hiddengate", "broken3");
    else if (Script.quest.getQuestHelperState("hiddengate_counter") == 4)
      Script.actor.setTrigger("ch3_tay_hiddengate", "broken4");
    // The miniboss starts disabled here. The wood boss trigger enables it when the player reaches
    // it.
    Script.actor.enableActor(false, "wood_elemental_miniboss");
    // Only state 1 hides the marker and disables the travel point. Every other value shows and
    // enables it, including the 2 that the charm bark writes.
    if (Script.quest.getQuestHelperState("tw2_charmparticles") == 1)
    {
      Script.enableHelper("travelpoint_marker_glade", false);
      ScriptShadows.disable_interaction("ch3_tw_travelpoint_glade");
    }
    else
    {
      Script.enableHelper("travelpoint_marker_glade", true);
      ScriptShadows.enable_interaction("ch3_tw_travelpoint_glade");
    }
  }

  public override void OnPlayersReady()
  {
    base.OnPlayersReady();
    ScriptShadows.map_entering("#2539");
  }

  public override void OnPlayersChanged(PlayerController oldPlayer, PlayerController newPlayer)
  {
    base.OnPlayersChanged(oldPlayer, newPlayer);
    // The check runs on every switch, so the gate's damage immunity follows the active character.
    // Switching to ironclad_meta also drops the minimum health to 0 so the gate can be destroyed,
    // and any other character makes it immune again.
    if (newPlayer.uniqueName == "ironclad_meta")
    {
      Script.actor.setActorMinimumHealthPercentage("ch3_tay_hiddengate", 0.0f);
      Script.actor.removeImunity("ch3_tay_hiddengate", Actor.ImmunityType.Damage);
    }
    else
      Script.actor.addImunity("ch3_tay_hiddengate", Actor.ImmunityType.Damage);
  }

  public void EnableDemonhunters()
  {
    int questHelperState = Script.quest.getQuestHelperState("ch3_dhunter01_pos");
    Helper helper1 = null;
    Helper helper2 = null;
    // For positions 2, 3, 4 and 6, the group1 marker moves onto that position's box, unless
    // ch3_dhunter01 is 3, in which case the marker is destroyed. Any other position, such as 0, 1
    // or 5, destroys it outright.
    switch (questHelperState)
    {
      case 2:
        if (Script.quest.getQuestHelperState("ch3_dhunter01") == 3)
        {
          Object.Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
          break;
        }
        helper1 = Script.getHelper("demonhunter_areamarker_group1");
        helper2 = Script.getHelper("ch3_tay_dhunt01hidd_box01");
        // If either helper lookup returns null, the marker stays where it is.
        if (helper1 != null && helper2 != null)
        {
          helper1.transform.position = helper2.transform.position;
          break;
        }
        break;
      case 3:
        if (Script.quest.getQuestHelperState("ch3_dhunter01") == 3)
        {
          Object.Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
          break;
        }
        helper1 = Script.getHelper("demonhunter_areamarker_group1");
        helper2 = Script.getHelper("ch3_tay_dhunt01dura_box01");
        if (helper1 != null && helper2 != null)
        {
          helper1.transform.position = helper2.transform.position;
          break;
        }
        break;
      case 4:
        if (Script.quest.getQuestHelperState("ch3_dhunter01") == 3)
        {
          Object.Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
          break;
        }
        helper1 = Script.getHelper("demonhunter_areamarker_group1");
        helper2 = Script.getHelper("ch3_tay_dhunt01ceno_box01");
        if (helper1 != null && helper2 != null)
        {
          helper1.transform.position = helper2.transform.position;
          break;
        }
        break;
      case 6:
        if (Script.quest.getQuestHelperState("ch3_dhunter01") == 3)
        {
          Object.Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
          break;
        }
        helper1 = Script.getHelper("demonhunter_areamarker_group1");
        helper2 = Script.getHelper("ch3_tay2_dhunt01tay_box01");
        if (helper1 != null && helper2 != null)
        {
          helper1.transform.position = helper2.transform.position;
          break;
        }
        break;
      default:
        Object.Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
        break;
    }
    // A state of 3 for group 5 or group 6 destroys that group's marker. Otherwise its three
    // hunters are teleported, enabled and given the same box as their start position.
    if (Script.quest.getQuestHelperState("ch3_dhunter05") == 3)
    {
      Object.Destroy(Script.getHelper("demonhunter_areamarker_group5").gameObject);
    }
    else
    {
      Script.actor.actorTeleport("taymurian_demonhunter_05_main", "ch3_tay_dhunt05_box01");
      Script.actor.actorTeleport("taymurian_demonhunter_05_2", "ch3_tay_dhunt05_box02");
      Script.actor.actorTeleport("taymurian_demonhunter_05_3", "ch3_tay_dhunt05_box03");
      Script.actor.enableActor(true, "taymurian_demonhunter_05_main");
      Script.actor.enableActor(true, "taymurian_demonhunter_05_2");
      Script.actor.enableActor(true, "taymurian_demonhunter_05_3");
      Script.actor.setStartPosition("taymurian_demonhunter_05_main", "ch3_tay_dhunt05_box01");
      Script.actor.setStartPosition("taymurian_demonhunter_05_2", "ch3_tay_dhunt05_box02");
      Script.actor.setStartPosition("taymurian_demonhunter_05_3", "ch3_tay_dhunt05_box03");
    }
    if (Script.quest.getQuestHelperState("ch3_dhunter06") == 3)
    {
      Object.Destroy(Script.getHelper("demonhunter_areamarker_group6").gameObject);
    }
    else
    {
      Script.actor.actorTeleport("taymurian_demonhunter_06_main", "ch3_tay_dhunt06_box01");
      Script.actor.actorTeleport("taymurian_demonhunter_06_2", "ch3_tay_dhunt06_box02");
      Script.actor.actorTeleport("taymurian_demonhunter_06_3", "ch3_tay_dhunt06_box03");
      Script.actor.enableActor(true, "taymurian_demonhunter_06_main");
      Script.actor.enableActor(true, "taymurian_demonhunter_06_2");
      Script.actor.enableActor(true, "taymurian_demonhunter_06_3");
      Script.actor.setStartPosition("taymurian_demonhunter_06_main", "ch3_tay_dhunt06_box01");
      Script.actor.setStartPosition("taymurian_demonhunter_06_2", "ch3_tay_dhunt06_box02");
      Script.actor.setStartPosition("taymurian_demonhunter_06_3", "ch3_tay_dhunt06_box03");
    }
    // The back helper is destroyed only when ch3_dhunter01, 02 and 03 are all 3 and the position
    // is 0, 1 or 5. For example, position 2 keeps it even when all three are done.
    if (Script.quest.getQuestHelperState("ch3_dhunter02") != 3 || Script.quest.getQuestHelperState("ch3_dhunter03") != 3 || (Script.quest.getQuestHelperState("ch3_dhunter01") != 3 || questHelperState != 0 && questHelperState != 1 && questHelperState != 5))
      return;
    Object.Destroy(Script.getHelper("ch3_tw2_demonhunter_backhelper").gameObject);
  }
}
