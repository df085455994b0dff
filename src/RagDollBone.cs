/*
 * Spawns a one-off impact effect on a ragdoll bone when its momentum (mass times speed) drops
 * sharply from one frame to the next. CollisionCheckerActive gates the check. Update compares each
 * frame's momentum with the previous frame's value, which is kept in _fallingMass.
 */
using UnityEngine;

public class RagDollBone:MonoBehaviour
{
	[Header( "On Collision FX" )]
	public FX		   onCollisionFx;
	public Rigidbody   body;
	public float	   maxAngularVelocity 		= 120.0f;
	public float	   maxLinearVelocity 		= 8.0f;

	private float	   _minimumSpawnFxTimer		= 0.0f;
	private float	   _minimumSpawnFxInterval	= 0.5f;
	private float	   _fallingMass				= 0.0f;
	private int 	   _spawnedOnCollisionFxs 	= 0;
	private int 	   _maxOnCollisionFxCount 	= 4;
	private bool	   _fallImpactDetected		= false;
	private bool	   _activeCollisionChecker  = false;

	public bool        CollisionCheckerActive
	{
		set
		{
			// Turning the check on needs an effect to spawn, so setting true with no onCollisionFx
			// leaves it off.
			_activeCollisionChecker = value && onCollisionFx != null;
		}
	}

	void Update()
	{
		if( !_activeCollisionChecker || _spawnedOnCollisionFxs >= _maxOnCollisionFxCount )
			return;

		if( _minimumSpawnFxTimer > 0.0f )
		{
			_minimumSpawnFxTimer -=	Time.deltaTime;
		}

		if( !_fallImpactDetected )
		{
			float currentFallingForce = 0.0f;
			currentFallingForce += body.mass * body.velocity.magnitude;
			
			// Only a frame-to-frame decrease counts, and the first frame compares against 0, so it
			// cannot trigger. Example: 10 then 7.5 drops 2.5, which is more than 20% of 10, so the
			// effect spawns; 10 then 8.5 drops only 1.5 and just updates the stored value.
			if( currentFallingForce < _fallingMass )
			{
				if( (_fallingMass - currentFallingForce) > (_fallingMass * 0.2f) )
				{
					if( onCollisionFx != null && _minimumSpawnFxTimer <= 0.0f && _spawnedOnCollisionFxs < _maxOnCollisionFxCount )
					{
						FX.Spawn( onCollisionFx, transform.position, Quaternion.identity, transform );
						_minimumSpawnFxTimer = _minimumSpawnFxInterval;
						_spawnedOnCollisionFxs++;
					}
					// This is set even when the timer or count held the effect back, so after the
					// first sharp drop the bone stops checking.
					_fallImpactDetected = true;
				}
			}
			_fallingMass = currentFallingForce;
		}
	}
}
