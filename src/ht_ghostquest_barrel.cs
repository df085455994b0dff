/// <summary>
/// On use it gives the salt barrel and removes the barrel object. First it sets quest
/// dispute_side1_106 to 7 when ch1tope and ch1dione are both 2, to 4 when only ch1tope is, and to 8
/// otherwise.
/// </summary>
public class ht_ghostquest_barrel : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ch1tope") == 2 && Script.quest.getQuestHelperState("ch1dione") == 2)
		{
			Script.quest.setQuestState("dispute_side1_106", 7);
			GetBarrel();
		}
		else if (Script.quest.getQuestHelperState("ch1tope") == 2)
		{
			Script.quest.setQuestState("dispute_side1_106", 4);
			GetBarrel();
		}
		else
		{
			Script.quest.setQuestState("dispute_side1_106", 8);
			GetBarrel();
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	private void GetBarrel()
	{
		ScriptShadows.disable_interaction("ht_ghostquest_barrel");
		ScriptShadows.hide_object("ht_ghostquest_barrel");
		ScriptShadows.add_item("special_saltbarrel");
	}
}
