/// <summary>
/// Shows the bark at barkIndex from a fixed list of ten text IDs on interaction; an index outside 0
/// to 9 shows nothing.
/// </summary>
public class ch6_demonthrall_servant : ActorScript
{
	private int[] _barksSet = new int[10] { 714, 715, 716, 717, 718, 719, 720, 721, 722, 723 };

	public int barkIndex;

	public override void OnInteract()
	{
		if (barkIndex >= 0 && barkIndex < _barksSet.Length)
		{
			Script.showBark(m_actor, _barksSet[barkIndex], 2f);
		}
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}
}
