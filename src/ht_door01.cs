/// <summary>
/// Opens the door once while its helper state is 1, then sets it to 2 so later uses do nothing; the
/// blocking obstacle is removed one second after the open animation starts.
/// </summary>
public class ht_door01 : ObjectScript
{
	public override void OnInteract()
	{
		if (Script.quest.getQuestHelperState("ht_door01") == 1)
		{
			Script.quest.setQuestHelperState("ht_door01", 2);
			ScriptShadows.disable_interaction("ht_door01");
			GetComponent<ObjectAnimator>().PlayAnimation("open");
			Script.CallWithDelay(1f, Door01RemoveObstacle);
		}
	}

	public static void Door01RemoveObstacle()
	{
		ScriptShadows.remove_obstacle("ht_door01_kolizia");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
