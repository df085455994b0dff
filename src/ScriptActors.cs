/// <summary>
/// Holds one string constant so that this actor name is written in only one place.
/// </summary>
public class ScriptActors {
	public const string zelenyPavuk = "zeleny_pavuk";
}
