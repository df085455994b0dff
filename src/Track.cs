/*
 * Holds a list of keyframes kept sorted by t, each with a rotation and a time, next to a required
 * BezierSpline. Lenght reports the time of the last keyframe, or -1 when Awake found none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(BezierSpline))]
public class Track : MonoBehaviour
{
	public delegate void UpdateAction();
	public event UpdateAction updateEvent;

	[Serializable]
	public class Keyframe
	{
		public float t;
		public Quaternion rotation;
		public float time;
	}

	float lenght = -1;

	public Keyframe AddKeyframe(float t)
	{
		Keyframe keyframe = new Keyframe()
			{
				t = t,
			};

		keyframes.Add(keyframe);

		Sort();

		lenght = keyframes[keyframes.Count - 1].time;

		for (int i = 0; i < keyframes.Count; i++)
		{
			var key = keyframes[i];
			if (key != keyframe) continue;
			if (i == 0) continue;	

			// An inner keyframe gets the midpoint of its neighbours' times, so neighbours at 2 and
			// 6 give 4. A new last keyframe gets the previous time plus 1, and a new first keeps
			// time 0.
			if (i < keyframes.Count - 1)
			{
				keyframe.time = keyframes[i - 1].time + (keyframes[i + 1].time - keyframes[i - 1].time) / 2;
			}
			else
				keyframe.time = keyframes[i - 1].time + 1;
		}
		return keyframe;
	}

	public void Sort()
	{
		keyframes = keyframes.OrderBy(o => o.t).ToList();
	}

	public List<Keyframe> keyframes = new List<Keyframe>();

	void Awake()
	{
		Sort();
		if (keyframes.Count > 0)
			lenght = keyframes[keyframes.Count - 1].time;
	}

	void Update()
	{
	}

	public float Lenght { get { return lenght; } }
}
