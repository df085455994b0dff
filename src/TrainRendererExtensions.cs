/*
 * Clears a TrailRenderer by setting its time to zero until the end of the frame and then restoring
 * it, using a coroutine run through Game.
 */
using System.Collections;
using UnityEngine;

public static class TrainRendererExtensions
	{
		
		public static void Reset(this TrailRenderer trail)
		{
			Game.DoCoroutine(ResetTrail(trail));
		}

		static IEnumerator ResetTrail(TrailRenderer trail)
		{
			if (trail)
			{
				float trailTime = trail.time;
				trail.time = 0F;
				yield return new WaitForEndOfFrame();
				
				trail.time = trailTime;
			}
		}
	}
