/*
 * Drives a character's wings: each frame it picks good or evil karma and a tint strength, swaps
 * the active wing object and shared materials when karma changes, and simulates a chain of
 * trailing bones. Update advances each bone's lagging world point and refreshes the karma visuals.
 * LateUpdate then writes the bone positions and eases the wings root toward its rest pose, which
 * is shifted while the inventory is open. Both methods use the same deltaTime, which ignores time
 * scale while the inventory is shown.
 */
using UnityEngine;

[RequireComponent(typeof(PlayerController))]
public class KarmaWings : MonoBehaviour {
	public enum KarmaType {
		None,

		Good,
		Evil
	}

	/// <summary>
	/// Caches the shader property ID once so SetAlpha avoids a string lookup per renderer.
	/// </summary>
	private static class Uniforms {
		public static readonly int _TintAlpha = Shader.PropertyToID("_TintAlpha");
	}

	[System.Serializable]
	public class WingBone {
		public Transform transform;

		/// <summary>
		/// At 1 the bone never turns back toward its rest direction and just keeps its last world
		/// direction from the parent; at 0 it turns back fastest.
		/// </summary>
		[Range( 0f, 1f )]
		public float smoothFactor;

		[HideInInspector]
		public Vector3 targetLocalPosition;

		[HideInInspector]
		public Vector3 worldPosition;

		[HideInInspector]
		public Vector3 smoothVel;

		[HideInInspector]
		public float distToParent;

		[HideInInspector]
		public float maxDiffAngle;

		[HideInInspector]
		public Quaternion targetLocalRotation;

		/// <summary>
		/// Records the rest pose from the bone as placed in the scene; the bone must have a parent
		/// transform, since distToParent is measured to it.
		/// </summary>
		public void Initialize( Transform parent, WingBone parentBone, WingBone childBone ) {
			this.targetLocalPosition = this.transform.localPosition;
			this.targetLocalRotation = this.transform.localRotation;
			this.worldPosition = this.transform.position;
			this.distToParent = Utils.Distance( this.transform.position, this.transform.parent.position );
			this.maxDiffAngle = 30f;
		}
	}

	[Header("Setup")]
	public PlayerController controller;
	public GameObject wingsRoot;
	public GameObject goodWings;
	public GameObject badWings;
	public Renderer[] boneRenderers;
	public Renderer[] sideRenderers;
	public WingBone[] wingBones;

	[Header("Materials")]
	public Material goodBaseMaterial;
	public Material goodSideMaterial;
	public Material evilBaseMaterial;
	public Material evilSideMaterial;

	public Vector3 inventoryPositionOffset = new Vector3(0f, 0.0f, -0.36f);
	public Vector3 inventoryRotationOffset = new Vector3(0f, -10f, 0f);

	[Header("Bones")]
	public float boneSmoothVelocity = 30f;

	[Header("Testing")]

	[Range( 0f, 1f )]
	public float overrideAlpha = 1f;
	public KarmaType overrideKarma = KarmaType.None;

	/// <summary>
	/// Last tint written to the materials; compared with the new alpha so that changes within 0.01
	/// are skipped.
	/// </summary>
	private float _currentAlpha = 1f;

	private Vector3 _worldPosition;
	private float _worldPitch;

	private Vector3 _targetLocalPosition;
	private Quaternion _targetLocalRotation;

	private Vector3 _worldMovementVel;
	private float _worldPitchVel;

	/// <summary>
	/// Root pitch at Start in degrees; LateUpdate keeps the eased pitch within 20 degrees of it.
	/// </summary>
	private float _initialPitch = 0f;

	/// <summary>
	/// Starts as None, which GetKarma never returns, so the first enabled Update always applies
	/// materials and alpha.
	/// </summary>
	private KarmaType _currentKarma = KarmaType.None;

	// Use this for initialization
	void Start () {
		if (this.wingsRoot != null) {
			Transform wingsTrans = this.wingsRoot.transform;
			this._targetLocalPosition = wingsTrans.localPosition;
			this._targetLocalRotation = wingsTrans.localRotation;
			this._worldPosition = wingsTrans.position;

			this._initialPitch = wingsTrans.rotation.eulerAngles.x;
			this._worldPitch = this._initialPitch;
		}

		for (int i = 0; i < this.wingBones.Length; ++i) {
			WingBone parentBone = (i > 0) ? this.wingBones[i - 1] : null;
			WingBone childBone =  (i < this.wingBones.Length - 1) ? this.wingBones[i + 1] : null;
			this.wingBones[i].Initialize( this.transform, parentBone, childBone );
		}
	}

	// Update is called once per frame
	void Update () {
		if (this.controller != null && this.controller.isEnabled) {
			KarmaType karma = this.GetKarma();
			float alpha = this.GetAlpha();
			// A karma change replaces the materials, so alpha is written again even if it barely
			// moved.
			if (karma != _currentKarma) {
				this.SetCurrentKarma( karma );
				this.SetAlpha( alpha );
			}
			else if (!UnityUtils.FastApproximately( _currentAlpha, alpha, 0.01f )) {
				this.SetAlpha( alpha );
			}
		}

		for (int i = 0; i < this.wingBones.Length; ++i) {
			WingBone bone = this.wingBones[i];

			// Compute target position
			Vector3 targetWorldPos = bone.worldPosition - bone.transform.parent.position;
			// Direction from the parent to where the bone was last frame, made unit length and
			// expressed in parent space so it can be compared with the rest offset.
			targetWorldPos.Normalize();
			targetWorldPos = bone.transform.parent.InverseTransformDirection( targetWorldPos );
			// Turns that direction toward the rest offset by at most boneSmoothVelocity * (1 -
			// smoothFactor) * deltaTime radians; e.g. 30 * 0.5 / 60 gives 0.25 radians per frame
			// at 60 fps.
			targetWorldPos = Vector3.RotateTowards( targetWorldPos, bone.targetLocalPosition, (this.boneSmoothVelocity * (1f - bone.smoothFactor) * this.deltaTime), 0f );
			targetWorldPos = bone.transform.parent.TransformDirection( targetWorldPos );
			// Back in world space, the point is placed at the original parent distance, so bones
			// swing but never stretch.
			bone.worldPosition = bone.transform.parent.position + targetWorldPos * bone.distToParent;
		}
	}

	void LateUpdate () {
		if (this.controller != null && this.controller.isEnabled) {
			for (int i = 0; i < this.wingBones.Length; ++i) {
				WingBone bone = this.wingBones[i];
			
				// Set position
				bone.transform.position = bone.worldPosition;
			}

			// The rest pose is stored relative to the root's parent, so the target follows the
			// character before easing is applied.
			Transform wingsTrans = this.wingsRoot.transform;
			Vector3 targetLocalPosition = this._targetLocalPosition;
			Quaternion targetLocalRotation = this._targetLocalRotation;
			if (this.isInInventory) {
				targetLocalPosition += this.inventoryPositionOffset;
				// The rotation offset multiplies on the right, so it turns about the rest pose's
				// own axes.
				targetLocalRotation *= Quaternion.Euler(this.inventoryRotationOffset);
			}
			Vector3 targetWorldPosition = wingsTrans.parent.TransformPoint(targetLocalPosition);
			Quaternion targetWorldLocalRot = (wingsTrans.parent.rotation * targetLocalRotation);
			if (this.controller.isEnabled) {
				float distSq = Utils.DistanceSq( this._worldPosition, targetWorldPosition );
				// A jump of more than 7 units (49 squared), such as a teleport, snaps the wings
				// and clears the smoothing velocity instead of flying them across.
				if (distSq > 49f) {
					this._worldPosition = targetWorldPosition;
					this._worldMovementVel = Vector3.zero;
				}
				else {
					// Follows the target with a 0.05 second smooth time.
					this._worldPosition = Vector3.SmoothDamp( this._worldPosition, targetWorldPosition, ref _worldMovementVel, 0.05f, Mathf.Infinity, this.deltaTime );
				}
				wingsTrans.position = this._worldPosition;

				float targetWorldRotX = targetWorldLocalRot.eulerAngles.x;
				float diffPitch = targetWorldRotX - this._initialPitch;
				// Clamps the target pitch to 20 degrees either side of the start pitch; e.g. start
				// 10 and target 45 give a diff of 35, so the target becomes 30.
				if (diffPitch > 20f) {
					targetWorldRotX = this._initialPitch + 20f;
				}
				else if (diffPitch < -20f) {
					targetWorldRotX = this._initialPitch - 20f;
				}
				// Pitch eases over 0.25 seconds with the angle-aware damp, while yaw and roll are
				// taken straight from the target.
				this._worldPitch = Mathf.SmoothDampAngle( this._worldPitch, targetWorldRotX, ref _worldPitchVel, 0.25f, Mathf.Infinity, this.deltaTime );
				Vector3 wingsRot = targetWorldLocalRot.eulerAngles;
				wingsRot.x = this._worldPitch;
				wingsTrans.eulerAngles = wingsRot;
			} else {
				this._worldPosition = targetWorldPosition;
				this._worldPitch = targetWorldLocalRot.eulerAngles.x;
			}
		}
	}

	/// <summary>
	/// Only Good selects the good materials; any other value, including None, gets the evil ones,
	/// and None hides both wing objects.
	/// </summary>
	private void SetCurrentKarma(KarmaType karma) {
		if (karma != this._currentKarma) {
			this._currentKarma = karma;
			this.goodWings.SetActive( karma == KarmaType.Good );
			this.badWings.SetActive( karma == KarmaType.Evil );

			for (int i = 0; i < this.boneRenderers.Length; ++i) {
				// Assigns the material asset itself, so SetAlpha later tints that shared asset for
				// every renderer using it.
				this.boneRenderers[i].sharedMaterial = (karma == KarmaType.Good) ? this.goodBaseMaterial : this.evilBaseMaterial;
			}
			for (int i = 0; i < this.sideRenderers.Length; ++i) {
				this.sideRenderers[i].sharedMaterial = (karma == KarmaType.Good) ? this.goodSideMaterial : this.evilSideMaterial;
			}
		}
	}

	/// <summary>
	/// Writes the tint to each renderer's shared material, which changes it for every object
	/// sharing that material.
	/// </summary>
	private void SetAlpha( float alpha ) {
		this._currentAlpha = alpha;

		for (int i = 0; i < this.boneRenderers.Length; ++i) {
			this.boneRenderers[i].sharedMaterial.SetFloat( Uniforms._TintAlpha, alpha );
		}
		for (int i = 0; i < this.sideRenderers.Length; ++i) {
			this.sideRenderers[i].sharedMaterial.SetFloat( Uniforms._TintAlpha, alpha );
		}
	}

	private KarmaType GetKarma() {
		if (this.overrideKarma != KarmaType.None) {
			return this.overrideKarma;
		}
		// Negative karma reads as evil; zero and positive read as good.
		return GameStats.ComputeKarma() < 0f ? KarmaType.Evil : KarmaType.Good;
	}

	private float GetAlpha() {
		if (this.overrideKarma != KarmaType.None) {
			return this.overrideAlpha;
		}
		// Tint strength is the karma magnitude, so karma near zero gives a weak tint.
		return Mathf.Abs( GameStats.ComputeKarma() );
	}

	private bool isInInventory {
		get {
			return GuiMain.Instance != null && GuiMain.Instance.inventoryEnabled;
		}
	}

	private float deltaTime {
		get {
			// Unscaled time keeps the wings animating while the inventory is shown, regardless of
			// Time.timeScale.
			return isInInventory ? Time.unscaledDeltaTime : Time.deltaTime;
		}
	}
}
