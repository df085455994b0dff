using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

#if UNITY_EDITOR
using UnityEditor;
#endif

using LorvoZa.ImageEffects;


/// <summary>
/// This SERIALIZED component switches to other animators in room, to its own, if player is inside.
/// Useful, for example, when player turns on lights in room
/// </summary>
[AddComponentMenu("LorvoZa/Game/Animator Zone")]
[RequireComponent(typeof(Collider))]
public class AnimatorZone : UniqueMonoBehaviour, brireto.ISerializable
{
	// PUBLIC ********************************************************************************

	public Color color = new Color(1,0,1,.5f);
	public string trigger = "inside";
	public List<Animator> animators = new List<Animator>();
	public List<GameObject> insideEnabled = new List<GameObject>();
	public List<GameObject> insideDisabled = new List<GameObject>();

	[Header("Post-processing")]

	[Tooltip("Profile used when player is inside zone and in Real world.")]
	public PostProcessingProfile realWorldProfile;

	[Tooltip("Profile used when player is inside zone and in Dream world.")]
	public PostProcessingProfile dreamWorldProfile;

	public float postProcessTransitionDuration = 1.0f;

	// PROTECTED ********************************************************************************

	/// <summary>
	/// Set by scripts that don't rely upon Collider trigger.
	/// </summary>
	protected bool m_forceInside = false;

	protected int m_triggerAnimatorHash;

	protected PostProcessTransitionState m_postProcessTransState = PostProcessTransitionState.None;
	protected float m_postProcessTransTimer = 0;

	// MONOBEHAVIOUR *************************************************************************

	protected virtual void Awake () {
		if (animators.Count == 0 && Camera.main)
		{
			// load main animator
			Animator anim = Camera.main.GetComponent<Animator>();
			if (anim)
			{
				animators.Add(anim);
			}
		}

		if (trigger.Length == 0)
		{
			trigger = name;
		}
		m_triggerAnimatorHash = Animator.StringToHash(trigger);

		gameObject.layer = LayerMask.NameToLayer("trigger");

		#if UNITY_EDITOR
		if (Game.version.data.debugLogLevel == BuildData.DebugLevel.Full)
		{
			Debug.Log("[AnimatorZone]["+name+"]: sets layer to 'trigger'.");
		}
		#endif

	}

	protected virtual void Update()
	{
		if (m_forceInside)
		{
			RefreshInside();
		}

		if (m_postProcessTransState != PostProcessTransitionState.None)
		{
			UpdatePostProcessTransitions();
		}
	}

	protected virtual void OnDisable ()
	{
		Disable();
	}

	protected virtual void OnTriggerStay (Collider collider) {
		if (m_forceInside)
			return;

		if (collider.tag == "player")
		{
			RefreshInside();
		}
	}

	protected virtual void OnTriggerExit (Collider collider) {
		if (m_forceInside)
			return;

		if (collider.tag == "player")
		{
			Disable();
		}
	}

	// PUBLIC METHODS ************************************************************************

	public void ForceInside(bool inside)
	{
		if (m_forceInside && !inside)
		{
			Disable();
		}
		m_forceInside = inside;
	}

	public void Disable()
	{
		for (int i=0; i<animators.Count; ++i)
		{
			Animator anim = animators[i];
			if (anim)
			{
				anim.SetBool(m_triggerAnimatorHash, false);
			}
		}

		Toggle(false);
	}

	// GIZMOS ********************************************************************************

	void OnDrawGizmos()
	{
		Collider col = GetComponent<Collider>();
		if (col)
		{
			UnityUtils.DrawColliderGizmos(transform, col, color);
		}
	}

	// PROTECTED METHODS ********************************************************************************

	void RefreshInside()
	{
		for (int i=0; i<animators.Count; ++i)
		{
			Animator anim = animators[i];
			if (anim)
			{
				if (!anim.GetBool(m_triggerAnimatorHash))
				{
					anim.SetBool( m_triggerAnimatorHash, true );
				}
			}
		}

		Toggle(true);
	}

	void Toggle(bool inside)
	{
		for (int i=0; i<insideEnabled.Count; ++i)
		{
			GameObject toDeactivate = insideEnabled[i];
			if (toDeactivate)
			{
				if(toDeactivate.activeSelf != inside)
				{
					toDeactivate.SetActive ( inside );
				}
			}
		}
		for (int i=0; i<insideDisabled.Count; ++i)
		{
			GameObject toActivate = insideDisabled[i];
			if (toActivate)
			{
				if(toActivate.activeSelf == inside)
				{
					toActivate.SetActive ( !inside );

				}
			}
		}

		if (realWorldProfile != null && dreamWorldProfile != null)
		{
			if (inside)
			{
				// Start fading in
				if (m_postProcessTransState == PostProcessTransitionState.None)
				{
					m_postProcessTransState = PostProcessTransitionState.FadeIn;
					m_postProcessTransTimer = 0;
				}
			}
			else
			{
				// Start fading out
				if (m_postProcessTransState != PostProcessTransitionState.None)
				{
					m_postProcessTransState = PostProcessTransitionState.FadeOut;
					PostFX.SetSourceBlendingProfile(Game.isDreamworld ? dreamWorldProfile : realWorldProfile);
				}
			}
		}
	}

	protected enum PostProcessTransitionState
	{
		None,
		FadeIn,
		FadedIn,
		FadeOut,
	}

	/// <summary>
	/// Updates the post process transitions. State MUST be FadeIn, FadedIn, FadeOut or None. Caller handles that.
	/// </summary>
	void UpdatePostProcessTransitions()
	{
		float lerp;

		switch (m_postProcessTransState)
		{
			case PostProcessTransitionState.FadeIn:

				lerp = Mathf.Clamp01(m_postProcessTransTimer / Mathf.Max(0.001f, postProcessTransitionDuration));
				m_postProcessTransTimer += Time.deltaTime;
				if (m_postProcessTransTimer >= postProcessTransitionDuration)
				{
					lerp = 1.0f;
					m_postProcessTransState = PostProcessTransitionState.FadedIn;
					m_postProcessTransTimer = postProcessTransitionDuration;
				}

				// Override day night cycle post processing effects
				if (DreamWorldPostFX.Instance)
				{
					DreamWorldPostFX.Instance.SetOverrideProfiles(realWorldProfile, dreamWorldProfile);
				}
				PostProcessingProfile profile = Game.isDreamworld? dreamWorldProfile : realWorldProfile;
				PostFX.BlendPostProcessProfile(profile, lerp);

				break;
			case PostProcessTransitionState.FadedIn:
				// do nothing. Waiting for call to disable
				break;
			case PostProcessTransitionState.FadeOut:
				lerp = Mathf.Clamp01(1.0f-(m_postProcessTransTimer / Mathf.Max(0.001f, postProcessTransitionDuration)));
				m_postProcessTransTimer -= Time.deltaTime;
				if (m_postProcessTransTimer <= 0f)
				{
					lerp = 1.0f;
					m_postProcessTransState = PostProcessTransitionState.None;
					m_postProcessTransTimer = 0f;

					// Use day night cycle post processing effects
					if (DreamWorldPostFX.Instance)
					{
						DreamWorldPostFX.Instance.SetOverrideProfiles(null,null);
					}
				}
				PostProcessingProfile profileFrom = Game.isDreamworld? DreamWorldPostFX.DreamWorldProfile : DreamWorldPostFX.RealWorldProfile;
				PostFX.BlendPostProcessProfile(profileFrom, lerp);


				break;
		}
	}

	public override bool Serialize(ref SaveList data) {
		var save = new SerializationStorage ();
		save.set ("active", gameObject.activeSelf);
		save.set ("forceInside", m_forceInside);
		return Serialization.Serialize(save, ref data);;
	}

	public override bool Deserialize(ref SaveList data) {
		var save = Serialization.Deserialize<SerializationStorage>(ref data);
		if (save != null)
		{
			gameObject.SetActive(save.get<bool>("active"));
			m_forceInside = save.get<bool>("forceInside");
			if (animators != null)
			{
				foreach(Animator anim in animators)
				{
					if(anim != null)	
					{
						for(int i = 0; i < anim.parameterCount; i++)
						{
							AnimatorControllerParameter param = anim.GetParameter(i);
							switch(param.type)
							{
								case AnimatorControllerParameterType.Bool:
									anim.SetBool(param.nameHash, param.defaultBool);
									break;
								case AnimatorControllerParameterType.Int:
									anim.SetInteger(param.nameHash, param.defaultInt);
									break;
								case AnimatorControllerParameterType.Float:
									anim.SetFloat(param.nameHash, param.defaultFloat);
									break;
								case AnimatorControllerParameterType.Trigger:
									anim.ResetTrigger(param.nameHash);
									break;
								default:
									break;
							}
						}
					}
				}
			}
			return true;
		}
		
		return false;
	}

}
