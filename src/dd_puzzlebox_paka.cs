/*
 * Reset lever and shared trap controller for the puzzle. The tiles call its static methods to
 * spring or finish the trap, and using the lever re-arms the puzzle. Each path that changes
 * damage_active also switches the trap hazard and the chest/lever interaction, so that all three
 * stay in step. Start brings the hazard in line with the saved flag after a load.
 */
using UnityEngine;

public class dd_puzzlebox_paka : ObjectScript
{
  public override void Start()
  {
    base.Start();
    // Armed (1) means the hazard stays off until a wrong step; any other saved value leaves it on.
    if (Script.quest.getQuestHelperState("dd_puzzlebox_damage_active") == 1)
    {
      Script.getHelper("dd_puzzlebox_damage").GetComponent<TrapController>().TrapSetActive(false);
    }
    else
    {
      Script.getHelper("dd_puzzlebox_damage").GetComponent<TrapController>().TrapSetActive(true);
    }
  }
  public override void OnInteract()
  {
    // Interaction is turned off here and turned back on only by TriggerTrap, so each spring allows
    // one reset.
    Script.cutscene.playObjectAnimation("dd_puzzlebox_paka", "activate", true);
    ScriptShadows.disable_interaction("dd_puzzlebox_paka");
    ResetPuzzle();
  }
  public void OnClickOnce()
  {
    ScriptShadows.disable_RPG("dd_puzzlebox_damage");
  }

  public override void OnHit(float damage)
  {
  }

  public override void OnDeath()
  {
  }
  public static void TriggerTrap()
  {
    // Springing sets the flag to 2, which fails the "armed" checks on the tiles and trap squares,
    // so the trap fires only once per arming.
    Script.quest.setQuestHelperState("dd_puzzlebox_damage_active", 2);
    Script.getHelper("dd_puzzlebox_damage").GetComponent<TrapController>().TrapSetActive(true);
    ScriptShadows.disable_interaction("dd_puzzlebox_chest");
    ScriptShadows.enable_interaction("dd_puzzlebox_paka");
    Script.cutscene.playObjectAnimation("dd_puzzlebox_paka", "deactivate", true);
  }
  public static void ResetPuzzle()
  {
    // Re-arming puts the flag back to 1, turns the hazard off and lets the chest be used again;
    // the lever stays locked until the next spring.
    Script.quest.setQuestHelperState("dd_puzzlebox_damage_active", 1);
    Script.getHelper("dd_puzzlebox_damage").GetComponent<TrapController>().TrapSetActive(false);
    ScriptShadows.enable_interaction("dd_puzzlebox_chest");
  }
  public static void CompletePuzzle()
  {
    // The flag returns to 1, but done 2 makes every tile and trap-square check fail from now on,
    // so the trap can no longer spring.
    Script.quest.setQuestHelperState("dd_puzzlebox_damage_active", 1);
    ScriptShadows.enable_interaction("dd_puzzlebox_chest");
    Script.quest.setQuestHelperState("dd_puzzlebox_done", 2);
    ScriptShadows.disable_interaction("dd_puzzlebox_paka");
    Script.playHelperAnimation("KopieAnim", "down");
    Script.fx.spawnFX("fx_spears_slidein_spawner", "KopieAnim", false);
    Script.quest.setQuestState("main1_7", 13);
  }
}
