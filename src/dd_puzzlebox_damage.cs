/*
 * Damage volume of the trap. While the player stays inside, saving is turned off on every
 * trigger-stay call, and dd_puzzleboxcheck turns it back on when the player enters that trigger.
 */
using UnityEngine;

public class dd_puzzlebox_damage : Trigger
{
  public override void Start()
  {
    base.Start();
  }
  public void OnTriggerEnter(Collider col)
  {
    if (col.tag == "player" && Script.quest.getQuestHelperState("dd_puzzlebox_done") == 1 && ScriptShadows.is_dreamworld())
    {

    }
  }
  public void OnTriggerStay(Collider col)
  {
    if (IsPlayerTag(col))
    {
      ScriptShadows.disable_save();
    }
  }
  public override void OnWorldChange(WorldType worldType)
  {
    base.OnWorldChange(worldType);
  }
}
