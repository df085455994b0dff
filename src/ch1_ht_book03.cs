/// <summary>
/// Interacting gives the player the book_03 item, then disables the actor named ch1_ht_book03.
/// </summary>
public class ch1_ht_book03 : ObjectScript
{
	public ch1_ht_book03()
	{
	}

	public override void OnInteract()
	{
		ScriptShadows.add_item("book_03", string.Empty, null, false);
		ScriptShadows.disable_actor("ch1_ht_book03");
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
