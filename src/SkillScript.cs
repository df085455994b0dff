/*
 * Abstract behaviour that must sit beside an ActiveRPGSkill, as RequireComponent enforces.
 * Subclasses implement OnCast, and the other hooks default to doing nothing or returning false,
 * null or 0.
 */
using UnityEngine;


[RequireComponent( typeof( ActiveRPGSkill ) )]
public abstract class SkillScript : MonoBehaviour
{
	[HideInInspector]
	public ActiveRPGSkill parent;

	abstract public bool OnCast( Actor caster, Transform target );

    public virtual void OnCastEnd()
	{
	}

	public virtual void OnRemoved()
	{
	}

	public virtual bool CanUseCustomIcon()
	{
		return false;
	}

    public virtual Sprite GetCustomIcon()
	{
		return null;
	}
    public virtual float GetCustomCooldown()
    {
        return 0;
    }

    public virtual float GetCustomCooldownPopUp()
    {
        return 0;
    }

	public virtual void Preload()
	{
	}
}
