/// <summary>
/// This helper stores informations about one skill 
/// itself and allows to overload the world it can be
/// castable
/// </summary>
[System.Serializable]
public class RPGSkillHelper
{
    /// <summary>
    /// Where the skill sits in the bar; None leaves it unslotted.
    /// </summary>
    public enum SlotPosition
    {
        None,
		Slot1,
        Slot2,
        Slot3,
        Slot4,
		SlotRage,
		SlotTalisman,
		Slot5,
		SlotPassive
    }

    /// <summary>
    /// Event that triggers the skill automatically, on the holder itself or on the other party.
    /// </summary>
    public enum UseType
    {
        None,
        OnHitSelf,
        OnHitSource,
        OnAttackSelf,
        OnAttackTarget,
        OnDeathSelf,
        OnDeathSource
    }

    public RPGSkill skill;
    public float animationSpeed;

    public SlotPosition slotPosition;
    public RPGActor.SkillSet skillSet;
    public uint requiredLevel;
    public float castChance;
    public bool castTurn;
    public UseType useType;


    /// <summary>
    /// Defaults to BOTH, so without an override the skill can be cast in either world.
    /// </summary>
    public WorldType castWorld = WorldType.BOTH;

    /// <summary>
    /// Not set by the constructor; it keeps -1 from its initializer.
    /// </summary>
    public int count = -1;

    /// <summary>
    /// Defaults are normal animation speed, a cast chance of 1, Set1 and required level 0; useType
    /// stays None as the enum's first value.
    /// </summary>
    public RPGSkillHelper(RPGSkill s = null)
    {
        skill = s;
        animationSpeed = 1.0f;

        slotPosition = SlotPosition.None;
        skillSet = RPGActor.SkillSet.Set1;
        requiredLevel = 0;
        castChance = 1.0f;
        castTurn = false;
    }
}
