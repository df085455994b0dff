/*
 * Fades every UI Graphic under this object together by writing one shared alpha into their colors.
 * Start collects the Graphics through Refresh and applies the starting alpha, which Awake sets to
 * 0 when startFaded is on and to startingAlpha otherwise. FadeIn and FadeOut only set the state;
 * Update then moves the alpha by fadeSpeed times Utils.unscaledDeltaTimeCap each frame. Hide and
 * Show jump straight to 0 or 1.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Just attach me to a game object (that has at least one UI element) and 
/// it will be able to fade!
/// </summary>

public class Fadeable : MonoBehaviour {
	public enum FadeState {
		NoFading,
		FadingIn,
		FadingOut
	}

	/// <summary>
	/// The inverse of fadeSpeed: the default 0.05 gives 20. The setter floors the duration at 0.01,
	/// so fadeSpeed is at most 100.
	/// </summary>
	public float duration {
		get { return 1.0f / fadeSpeed; }
		set { 
			// Not allowed to be instantaneous
			fadeSpeed = 1.0f / Mathf.Max(value, 0.01f); 
		}
	}

	public bool startFaded;
	public float fadeSpeed = 0.05f;
	[Range(0,1)]
	public float startingAlpha = 1.0f;		  // This will determine the alpha is before it's activated
	private FadeState mState = FadeState.NoFading;
	private float mCurrentAlpha = 1.0f;
	private IList<UnityEngine.UI.Graphic> mElements = new List<UnityEngine.UI.Graphic>();
	
	void Awake(){
		if (startFaded) {
			mCurrentAlpha = 0.0f;
		} else {
			mCurrentAlpha = startingAlpha;
		}
	}

	void Start () {
		Refresh();
		UpdateAlpha();
	}

	void Update () {
		switch(mState) {
			case FadeState.NoFading:
				break;
			case FadeState.FadingOut:
				// The state returns to NoFading on the first frame after the alpha has reached its
				// bound.
				if(mCurrentAlpha <= 0.0f) {
					mCurrentAlpha = 0.0f;
					mState = FadeState.NoFading;
				} else {
					mCurrentAlpha -=  (fadeSpeed * Utils.unscaledDeltaTimeCap);
					UpdateAlpha();
				}
				break;
			case FadeState.FadingIn:
				if(mCurrentAlpha >= 1.0f) {
					mCurrentAlpha = 1.0f;
					mState = FadeState.NoFading;
				} else {
					mCurrentAlpha += (fadeSpeed * Utils.unscaledDeltaTimeCap);
					UpdateAlpha();
				}
				break;
		}
	}
	
	/// <summary>
	/// Call again after Graphics are added or removed, since only collected Graphics are faded.
	/// </summary>
	public void Refresh () {
		UpdateElements( gameObject.transform );
	}
	
	public void FadeOut () {
		mState = FadeState.FadingOut;
	}
	
	public void FadeIn () {
		mState = FadeState.FadingIn;
	}
	
	public void Hide () {
		mState = FadeState.NoFading;
		mCurrentAlpha = 0.0f;
		UpdateAlpha();
	}
	
	public void Show () {
		mState = FadeState.NoFading;
		mCurrentAlpha = 1.0f;
		UpdateAlpha();
	}
	
	public bool IsFadedOut () {
		return mCurrentAlpha <= 0.0f;
	}
	
	public bool IsFadedIn () {
		return mCurrentAlpha >= 1.0f;
	}

	public FadeState state  {
		get {return mState;}
	}
	
	/// <summary>
	/// Copies the state and the alpha, then applies the alpha to the target at once.
	/// </summary>
	public void CopyStateTo( Fadeable anotherFadeable){
		anotherFadeable.mState = mState;
		anotherFadeable.mCurrentAlpha = mCurrentAlpha;
		anotherFadeable.UpdateAlpha();
	}
	
	
	// PRIVATES
	private void _UpdateElements( Transform t ) {
		// Collects the Graphics on this component's own object and its children.
		UnityEngine.UI.Graphic[] elements = GetComponentsInChildren<UnityEngine.UI.Graphic>();
		foreach( UnityEngine.UI.Graphic r in elements ) {
			mElements.Add(r);
		}
	}
	
	private void UpdateElements( Transform t ) {
		mElements.Clear ();
		_UpdateElements( t );

	}
	
	private void UpdateAlpha () {
		foreach( UnityEngine.UI.Graphic r in mElements ) {
			Color func = r.color;
			func.a = mCurrentAlpha;	
			r.color = func;
		}
	}
}
