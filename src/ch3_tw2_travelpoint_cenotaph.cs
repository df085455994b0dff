/*
 * When cenotaph_wilds is 1, the first interaction advances it to 2 and activates the cenotaph
 * component on this object. Every later interaction sets cenotaph_check to 7 and opens the
 * cenotaph map.
 */
using UnityEngine;

public class ch3_tw2_travelpoint_cenotaph : ObjectScript
{
  public ch3_tw2_travelpoint_cenotaph()
  {
  }

  public override void OnInteract()
  {
    if (Script.quest.getQuestHelperState("cenotaph_wilds") == 1)
    {
      Script.quest.setQuestHelperState("cenotaph_wilds", 2);
      this.GetComponent<cenotaph>().ActivateCenotaph(true);
    }
    else
    {
      Script.quest.setQuestHelperState("cenotaph_check", 7);
      Script.showCenotaphMap();
    }
  }

  public override void OnHit(float damage)
  {
  }

  public override void OnDeath()
  {
  }
}
