//enumerator of every visual effect. 
public enum VisualEffectType
{
    /// <summary>
    /// None is the default value, so an unset effect field means no effect.
    /// </summary>
    None,
    Frozen,
    Raging,
    Stunned,
    Burning,
    Feared,
    Ghost,
    Lightning,
    Poison,
    Dark,
    Invisible,
    Buff_Ice,
    Buff_Lightning,
    Buff_fire
}
