/*
 * Keeps a pendulum swinging in the real world and freezes it in the dreamworld. The component
 * registers itself as a switchable object with the Game instance on Start and unregisters on
 * destroy. The game then calls SwitchToRealworld or SwitchToDreamworld, which set the animator
 * speed to 1 or 0.
 */
using UnityEngine;

////////////////////////////////////////////////////////////////////
public class ch3_dur_pendrum_trap : MonoBehaviour, brireto.ISwitchable
{
	public ObjectAnimator pendrumAnimator;

	////////////////////////////////////////////////////////////////////
	private void Start()
	{
		RegisterSwitchable();
		// The swing animation starts once; later world switches only change its speed and never
		// restart it.
		pendrumAnimator.PlayAnimation("swing", true);
	}	
	////////////////////////////////////////////////////////////////////
	private void OnDestroy()
	{
		// Unregistering here keeps the Game instance from holding a destroyed object.
		RemoveSwitchable();
	}

	#region ISwitchable Interface

	////////////////////////////////////////////////////////////////////
	public void SwitchToRealworld()
	{
		pendrumAnimator.speed=1f;

	}
	////////////////////////////////////////////////////////////////////
	public void SwitchToDreamworld()
	{
		// Speed 0 stops the swing where it is; switching back to the real world resumes it from
		// that pose.
		pendrumAnimator.speed=0f;
	}
	////////////////////////////////////////////////////////////////////
	public void RegisterSwitchable()
	{
		// Both registration calls do nothing if no Game instance exists yet.
		if ( Game.Instance )
		{
			Game.Instance._AddSwitchableObject( this );
		}
	}
	////////////////////////////////////////////////////////////////////
	public void RemoveSwitchable()
	{
		if ( Game.Instance )
		{
			Game.Instance._RemoveSwitchableObject( this );
		}
	}
	////////////////////////////////////////////////////////////////////
	public WorldType switcher
	{
		// Reports WorldType.BOTH, so the object is registered for both worlds rather than tied to
		// one.
		get	{ return WorldType.BOTH; }
	}

	#endregion
}
