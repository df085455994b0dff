/// <summary>
/// Object script with empty hit, death and interaction handlers; it does nothing.
/// </summary>
public class ch4_it4_paragon_moon02 : ObjectScript
{
	public override void OnHit(float damage) {
	}
	public override void OnDeath() {
	}
	public override void OnInteract() {
	}
}
