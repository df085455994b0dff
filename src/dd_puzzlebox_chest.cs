/*
 * Puzzle chest that can be used once. While dd_puzzlebox_chest01 is 1, an interaction sets it to 2
 * and turns off further interaction. Hits and death are ignored.
 */
using UnityEngine;

public class dd_puzzlebox_chest : ObjectScript
{
  public override void Start()
  {
    base.Start();
  }
  public override void OnInteract()
  {
    OnClickOnce();
  }
  public void OnClickOnce()
  {
    if (Script.quest.getQuestHelperState("dd_puzzlebox_chest01") == 1)
    {
      ScriptShadows.disable_interaction("dd_puzzlebox_chest");
      Script.quest.setQuestHelperState("dd_puzzlebox_chest01", 2);
    }
  }

  public override void OnHit(float damage)
  {
  }

  public override void OnDeath()
  {
  }
}
