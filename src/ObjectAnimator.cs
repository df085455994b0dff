/*
 * Plays keyframed local transform animations on a target and saves the playback state. Each frame,
 * MainUpdate advances progress through UpdateState; when progress has moved, Animate finds the
 * keyframes around it and Interpolate writes position, rotation and scale. The PlayAnimation
 * overloads set the segment bounds m_srcProgress and m_destProgress, and UpdateState loops or
 * stops when progress crosses the end. GetKeyFrame clamps or wraps indices according to loop.
 */
using System;
using System.Collections.Generic;
using FullSerializer;
using UnityEngine;

/// <summary>
/// Script for custom object animations.
/// Objects can be animated using keyframes that are created with editor tools.
/// Animations can be played either using custom references or animator parameters.
/// </summary>
[ExecuteInEditMode]
public class ObjectAnimator : UniqueMonoBehaviour
{
	#region Section: Public variables

	[Tooltip("What should be animated")]
	public Transform target;
	[Tooltip("Animation time multiplier")]
	public float speed = 1;
	[Tooltip("How should keyframes be interpolated")]
	public InterpolationType interpolationType = InterpolationType.Linear;
	public bool loop;
	public bool playOnAwake;
	[ShowWhen("playOnAwake")]
	[Tooltip("Animation name to play on Awake. If empty, will play all animations.")]
	public string initialAnimation = string.Empty;
	[Header("Serialization")]
	[Tooltip("When checked, animator state will be saved/loaded.")]
	public bool serialize = true;

	/// <summary>
	/// Playhead in keyframe time units, kept between 0 and maxDuration by UpdateState.
	/// </summary>
	public float progress;
	
	public enum InterpolationType
	{
		Step,
		Linear,
		Smooth
	}

	#endregion

	#region Section: Private variables

	/// <summary>
	/// Progress last applied by Animate. MainUpdate skips posing while progress stays within 0.0001
	/// of it.
	/// </summary>
	protected float m_prevProgress;
	/// <summary>
	/// Start and end of the segment being played.
	/// </summary>
	protected float m_srcProgress;
	protected float m_destProgress;

	// Animation states
	public enum AnimationState
	{
		Stopped,
		Playing,
	}
	protected AnimationState m_state;

	[SerializeField]
	protected ObjectAnimatorKeyframeList m_keyFrames = new ObjectAnimatorKeyframeList();

	[SerializeField]
	protected ObjectAnimatorAnimationList m_animations = new ObjectAnimatorAnimationList();

	/// <summary>
	/// Set only when a named clip starts playing. StopAnimation and Deserialize clear it so the
	/// same name can restart.
	/// </summary>
	protected string m_currentAnimName = string.Empty;

	#endregion

	#region Section: MonoBehaviour lifetime

	private void Start()
	{
		if (playOnAwake)
		{
			PlayAnimation(initialAnimation, true);
		}
	}

	private void OnDisable()
	{
	}

	#endregion

	#region Section: Update

	/// <summary>
	/// ExecuteInEditMode makes Unity call this in the editor too, so the target takes the pose at
	/// progress there as well.
	/// </summary>
	private void Update()
	{
		MainUpdate();
	}

	#endregion

	#region Section: Public methods

    public int keyFramesCount
    {
        get {
            return m_keyFrames.list.Count;
        }
    }

    public float maxDuration
    {
        get
        {
            float max = 0;
            foreach(ObjectAnimatorKeyframe kf in m_keyFrames.list)
            {
                if (kf.time > max)
                    max = kf.time;
            }
            return max;
        }
    }

    public AnimationState state
    {
        get {
            return m_state;
        }
    }

    public float srcProgress
    {
        get {
            return m_srcProgress;
        }
    }

    public float dstProgress
    {
        get {
            return m_destProgress;
        }
    }


	public void RecordKeyframe (int idx)
	{
		if (idx >= keyFramesCount || idx < 0)
			return;

		m_keyFrames.list[idx].Record(this);
	}

	public void PlayAnimation(float from, float to)
	{
		m_srcProgress = from;
		m_destProgress = to;
		progress = from;
		m_state = AnimationState.Playing;
	}

	public void PlayAnimation (string name, float time)
	{
		PlayAnimation( name, true );

		// time is a fraction of the clip. For begin and end times 2 and 6, time 0.25 gives
		// progress 3, which UpdateState then advances by one frame.
		progress = m_srcProgress + (m_destProgress - m_srcProgress) * time;

		UpdateState();
	}

	public void PlayAnimation (string name, bool allowReanimate = true)
	{
		// An empty name plays from the current progress to the last keyframe time and leaves
		// m_currentAnimName unchanged.
		if (name == string.Empty)
		{
			m_srcProgress = this.progress;
			m_destProgress = this.maxDuration;
			m_state = AnimationState.Playing;
			return;
		}

		// This check only returns early if m_currentAnimName was set by a named clip that started
		// playing.
		if (name == m_currentAnimName && this.m_state == AnimationState.Playing )
			return;

		foreach (ObjectAnimatorAnimation a in m_animations.list)
		{
			if (a.name == name)
			{
				ObjectAnimatorKeyframe kfSrc = GetKeyFrame(a.beginFrame);
				ObjectAnimatorKeyframe kfDst = GetKeyFrame(a.endFrame);

				// With allowReanimate false, a clip already at its end time is not restarted. An
				// unknown name changes nothing.
				if( allowReanimate == false && progress == kfDst.time ) // was not stopped
					break;

				m_srcProgress = kfSrc.time;
				m_destProgress = kfDst.time;
				progress = m_srcProgress;
				m_state = AnimationState.Playing;
				m_currentAnimName = name;
				break;
			}
		}
	}

	public float GetAnimationDuration (string name)
	{
		foreach (ObjectAnimatorAnimation a in m_animations.list)
		{
			if (a.name == name)
			{
				ObjectAnimatorKeyframe kfSrc = GetKeyFrame(a.beginFrame);
				ObjectAnimatorKeyframe kfDst = GetKeyFrame(a.endFrame);
				return kfDst.time - kfSrc.time;
			}
		}
		// Returns -1 for a missing clip. Otherwise, begin and end times of 1.5 and 4 give 2.5.
		return -1;
	}

	public void StopAnimation()
	{
		m_state = AnimationState.Stopped;
		m_currentAnimName = string.Empty;

		// Applied here because MainUpdate only poses the target when progress has moved.
		Animate (progress);
	}

	#endregion

	#region Section: Private helper methods

	/// <summary>
	/// Default BO's update function
	/// </summary>
	protected void MainUpdate()
	{
		if (target == null)
			return;

		//  States
		UpdateState();

		//  Animate
		if (Mathf.Abs(progress - m_prevProgress) > 0.0001f)
		{
			Animate(progress);
			m_prevProgress = progress;
		}
	}

	/// <summary>
	/// Update state
	/// </summary>
	protected void UpdateState()
	{
		switch (m_state)
		{
			case AnimationState.Playing:
			{
				float time = Time.deltaTime;

				float before = progress;

				// Mathf.Repeat wraps progress into 0 to maxDuration, so a value smaller than
				// before means it wrapped.
				progress = Mathf.Repeat (progress + time * speed, maxDuration);

				if (before > progress || (before < m_destProgress && progress >= m_destProgress))
				{
					if (loop)
						progress += (before > progress ? maxDuration : 0) + m_srcProgress - m_destProgress;
					else
					{
						// Without loop, the playhead is pinned to the end and StopAnimation
						// applies that pose.
						progress = m_destProgress;
						StopAnimation();
					}
				}

				break;
			}
		}
	}

	/// <summary>
	/// Animates the object
	/// </summary>
	/// <param name="t">The time.</param>
	protected void Animate(float t)
	{
		// Interpolation needs two keyframes, so with zero or one keyframe the target is left
		// untouched.
		if (keyFramesCount < 2)
			return;

		for (int i = 0; i < keyFramesCount; i++)
		{
			// Picks the first keyframe later than t, or the last one, and blends between i-1 and
			// i. For times 0, 1, 2, 3 and t 1.4, i is 2 and the blend is at 0.4.
			if (t < m_keyFrames.list[i].time || i == keyFramesCount - 1 )
			{
				// Keyframes needed for interpolation
				//               <----------->
				ObjectAnimatorKeyframe kf0 = GetKeyFrame(i - 2);
				//        <----------->      
				ObjectAnimatorKeyframe kf1 = GetKeyFrame(i - 1);
				//    <----------->         
				ObjectAnimatorKeyframe kf2 = GetKeyFrame(i);
				//           <----------->  
				ObjectAnimatorKeyframe kf3 = GetKeyFrame(i + 1);

				Interpolate(kf0, kf1, kf2, kf3, t);
				break;
			}
		}
	}


	/// <summary>
	/// Gets keyframe considering current loop setting.
	/// </summary>
	/// <returns>The keyframe.</returns>
	/// <param name="idx">Index.</param>
	protected ObjectAnimatorKeyframe GetKeyFrame(int idx)
	{
		// Without loop, indices clamp to the ends, so the outer Catmull-Rom neighbours repeat the
		// first or last keyframe.
		if (loop == false)
		{
			if (idx < 0)
				idx = 0;
			else if (idx >= keyFramesCount)
				idx = keyFramesCount - 1;
			return m_keyFrames.list[idx];
		}
		else
		{
			if (idx < 0)
			{
				// With loop, indices wrap: for 4 keyframes, -1 gives 3 and 5 gives 1, and any
				// index below -4 falls to the last keyframe.
				idx = keyFramesCount + idx;
				if (idx < 0)
					idx = keyFramesCount - 1;
			}
			else if (idx >= keyFramesCount)
				idx %= keyFramesCount;
			return m_keyFrames.list[idx];
		}
	}

	/// <summary>
	/// Interpolate between keyframes.
	/// </summary>
	/// <param name="k1">Keyframe 1.</param>
	/// <param name="k2">Keyframe 2.</param>
	/// <param name="k3">Keyframe 3.</param>
	/// <param name="k4">Keyframe 4.</param>
	/// <param name="t">The time.</param>
	protected void Interpolate(ObjectAnimatorKeyframe k1, ObjectAnimatorKeyframe k2, ObjectAnimatorKeyframe k3, ObjectAnimatorKeyframe k4, float t)
	{
		if (target == null)
			return;
		// Fraction of the way from k2 to k3. The 0.001 floor avoids dividing by zero when two
		// keyframes share a time.
		float tk = (t - k2.time) / Mathf.Max(k3.time - k2.time, 0.001f);

		switch (interpolationType)
		{
			case (InterpolationType.Step):
				ObjectAnimatorKeyframe k = tk >= 0.5f ? k3 : k2;
				target.localPosition = k.position;
				target.localRotation = k.rotation;
				target.localScale = k.scale;
				break;
			case (InterpolationType.Linear):
				target.localPosition = Vector3.Lerp(k2.position, k3.position, tk);
				target.localRotation = Quaternion.Slerp(k2.rotation, k3.rotation, tk);
				target.localScale = Vector3.Lerp(k2.scale, k3.scale, tk);
				break;
			case (InterpolationType.Smooth):
				// Position and scale curve through all four keyframes, while rotation is still
				// slerped between the middle two.
				target.localPosition = CatmullRom(k1.position, k2.position, k3.position, k4.position, tk);
				target.localRotation = Quaternion.Slerp(k2.rotation, k3.rotation, tk);
				target.localScale = CatmullRom(k1.scale, k2.scale, k3.scale, k4.scale, tk);
				break;
		}
	}

	/// <summary>
	/// Constructs matrix with interpolation vectors
	/// </summary>
	protected Vector3 CatmullRom(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t)
	{
		return new Vector3(CatmullRom(a.x, b.x, c.x, d.x, t), CatmullRom(a.y, b.y, c.y, d.y, t), CatmullRom(a.z, b.z, c.z, d.z, t));
	}

	/// <summary>
	/// Catmull-Rom interpolation
	/// </summary>
	protected float CatmullRom(float a, float b, float c, float d, float t)
	{
		var t2 = t * t;
		var t3 = t2 * t;

		// The weights sum to 1 for any t, giving b at t = 0 and c at t = 1, so the curve passes
		// through the middle keyframes.
		return a * (-0.5f * t3 + t2 - 0.5f * t) +
			b * (1.5f * t3 - 2.5f * t2 + 1.000f) +
			c * (-1.5f * t3 + 2.0f * t2 + 0.5f * t) +
			d * (0.5f * t3 - 0.5f * t2);
	}

	#endregion

	#region Section: Serialization and deserialization

	public override bool Serialize(ref SaveList data)
	{
		SerializationStorage storage = new SerializationStorage();

		if (this.serialize)
		{
			// Values at or below 0.001 and a Stopped state are not written; the defaults in
			// Deserialize restore them as 0 and Stopped.
			if (progress > 0.001f) storage.set( "prog", progress );
			if (m_srcProgress > 0.001f) storage.set( "srcProg", m_srcProgress );
			if (m_destProgress > 0.001f) storage.set( "dstProg", m_destProgress );
			if (m_state != AnimationState.Stopped) storage.set( "state", m_state );
		}
		return Serialization.Serialize<SerializationStorage>( storage, ref data );
	}

	public override bool Deserialize(ref SaveList data)
	{
		SerializationStorage storage;
		if ((storage = Serialization.Deserialize<SerializationStorage>( ref data )) != null)
		{
			if (this.serialize)
			{
				this.progress = storage.get( "prog", 0.0f );
				m_srcProgress = storage.get( "srcProg", 0.0f );
				m_destProgress = storage.get( "dstProg", 0.0f );
				m_state = storage.get( "state", AnimationState.Stopped );
				// Marks the restored pose as applied, so the next MainUpdate does not pose it
				// again.
				m_prevProgress = this.progress;
				Animate (progress); // Apply last state transform
			}
			else
			{
				progress = 0;
				m_srcProgress = 0;
				m_destProgress = 0;
				Animate (0);
				m_state = AnimationState.Stopped;
			}
			m_currentAnimName = string.Empty;
			return true;
		}
		return false;
	}

	#endregion

} // class ObjectAnimator


[Serializable]
public class ObjectAnimatorKeyframeList
{
	public List<ObjectAnimatorKeyframe> list = new List<ObjectAnimatorKeyframe>();
}

[Serializable]
public class ObjectAnimatorKeyframe
{
	public enum Type
	{
		Transform,
		AnimatorParameter,
	}

	public int index;
	public float time;
	public Type type;

	public SerializableVector3 position = Vector3.zero;
	public SerializableQuaternion rotation = Quaternion.identity;
	public SerializableVector3 scale = Vector3.one;

	/// <summary>
	/// Only Transform keyframes are written here, although Interpolate reads the transform values
	/// of every keyframe.
	/// </summary>
	public void Record(ObjectAnimator parent)
	{
		if (parent == null)
			return;
		if (parent.target == null)
			return;
		switch (type)
		{
			case Type.Transform:
				position = parent.target.localPosition;
				rotation = parent.target.localRotation;
				scale = parent.target.localScale;
				break;
		}
	}
}

[Serializable]
public class ObjectAnimatorAnimationList
{
	public List<ObjectAnimatorAnimation> list = new List<ObjectAnimatorAnimation>();
}

[Serializable]
public class ObjectAnimatorAnimation
{
	public string name = string.Empty;
	public int beginFrame;
	public int endFrame;
}
