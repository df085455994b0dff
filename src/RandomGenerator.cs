/*
 * Wraps System.Random behind a seed property, so the same seed replays the same sequence. It
 * offers float and integer ranges and a uniform point inside the unit sphere. Static helpers fall
 * back to UnityEngine.Random when no generator is passed.
 */
using UnityEngine;
using System;
using System.Security;
using Random = System.Random;

public class RandomGenerator
{
	private Random m_random;
    private int m_seed;

	//===============================================================================
	//===============================================================================
	//===============================================================================

	public RandomGenerator()
	{
		// Seeds from the hash of a fresh Guid.
		seed = Guid.NewGuid().GetHashCode();
	}

	public RandomGenerator(int seedVal)
	{
		seed = seedVal;
	}

	public float Range(float min, float max)
	{
		int precision = 1000000;
		int val = m_random.Next(precision);
		// Next gives 0..999999 and dividing by 999999 makes both ends reachable: 999999 maps to
		// 1.0 and returns max.
		float valFloat = (float)val / (float)(precision - 1);

		return min + (max - min) * valFloat;
	}

	public float value
	{
		get
		{
			return Range(0.0f, 1.0f);			
		}
	}

	public Vector3 insideUnitSphere
	{
		get
		{
			float radius = 1.0f;
			float lambdaAngle = Range(0.0f, Mathf.PI * 2.0f);
			// The arc cosine of a uniform value spreads directions evenly over the sphere.
			float piAngle = Mathf.Acos(Range(-1.0f, 1.0f));
			float scale = Range(0.0f, 1.0f);
			// A cube root makes the volume density uniform; scale 0.125 gives radius 0.5.
			float useRadius = radius * Mathf.Pow(scale, 1.0f / 3.0f);

			return new Vector3(useRadius * Mathf.Sin(piAngle) * Mathf.Cos(lambdaAngle), 
							   useRadius * Mathf.Sin(piAngle) * Mathf.Sin(lambdaAngle), 
							   useRadius * Mathf.Cos(piAngle)
							   );
		}
	}

	//===============================================================================
	//===============================================================================
	//===============================================================================

	public static float Range(float min, float max, RandomGenerator rgen)
	{
		if (rgen == null)
		{
			// For floats, Unity's Range includes max.
			return UnityEngine.Random.Range(min, max);
		}

		return rgen.Range(min, max);
	}

	public static int Range(int min, int max, RandomGenerator rgen)
	{
		if (rgen == null)
		{
			// Unity's integer Range excludes max, matching Next(min, max).
			return UnityEngine.Random.Range(min, max);
		}

		return rgen.Range(min, max);
	}

	public int Range(int min, int max)
	{
		// Max is excluded, and min greater than max throws.
		return m_random.Next(min, max);
	}

	public int seed
	{
		get
		{
			return m_seed;
		}
		set
		{
			m_seed = value;
			// Setting the seed replaces the generator, restarting its sequence.
			m_random = new Random(m_seed);
		}
	}
}
