/// <summary>
/// Which world something belongs to: real, dream, or both.
/// </summary>
public enum WorldType
{
    REALWORLD,
    DREAMWORLD,
    BOTH
}
