/// <summary>
/// A trigger with no behaviour of its own beyond the base Start.
/// </summary>
public class dd_tutorialbox_start : Trigger
{
	public dd_tutorialbox_start()
	{
	}

	public override void Start()
	{
		base.Start();
	}
}
