using System.Collections.Generic;

/// <summary>
/// It is a RPGSkill storage with additional parameters for object it is attached to.
/// </summary>
[System.Serializable]
public class RPGSkillList
{
    /// <summary>
    /// Serializable, so the list is stored with its owning object.
    /// </summary>
    public List<RPGSkillHelper> list = new List<RPGSkillHelper>();
}
