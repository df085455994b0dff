/*
 * Shows or hides a projectile according to the active world: it is visible only in the world named
 * by switcherType, so a BOTH projectile is hidden by either switch. Registration with
 * Game.Instance follows OnSpawn and OnDespawn rather than Start. Start only looks up the
 * Projectile when none was assigned.
 */
using UnityEngine;

public class SwitcherProjectile : MonoBehaviour, brireto.ISwitchable
{
	public Projectile projectile;
	public WorldType switcherType = WorldType.BOTH;

	public virtual void Start()
	{
		if( projectile == null ) projectile = GetComponent<Projectile>();
	}

	private void OnDestroy()
	{
		RemoveSwitchable();
	}

	private void OnSpawn()
	{
		RegisterSwitchable();
	}

	private void OnDespawn()
	{
		RemoveSwitchable();
	}


	public void RemoveSwitchable()
	{
		if( Game.Instance != null )
		{
			Game.Instance._RemoveSwitchableObject( this );
		}
	}

	public void RegisterSwitchable()
	{
		if( Game.Instance != null )
		{
			Game.Instance._AddSwitchableObject( this );
		}
	}


	public void SwitchToRealworld()
	{
		if( projectile == null ) return;

		if( switcherType == WorldType.REALWORLD )
		{
			projectile.MakeVisible( true );
		}
		else
		{
			projectile.MakeVisible( false );
		}
	}
	public void SwitchToDreamworld()
	{
		if( projectile == null ) return;

		if( switcherType == WorldType.DREAMWORLD )
		{
			projectile.MakeVisible( true );
		}
		else
		{
			projectile.MakeVisible( false );
		}
	}

	public WorldType switcher { get { return switcherType; } }
}
