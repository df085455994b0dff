using UnityEngine;

/// <summary>
/// Highlights selected weapon. Supports emission color blending.
/// </summary>
[RequireComponent(typeof(Renderer))]
public class WeaponHighlight : MonoBehaviour
{
    #region Variables

    [Tooltip("Highlight group. Defined in OnHighlightWeapon anim event as int param.")]
    public int group;

    /// <summary>
    /// HDR colour with brightness up to 10, so emission can be pushed past 1.
    /// </summary>
    [ColorUsage(false, true, 0f, 10f, 0.125f, 3f)]
    public Color highlightColor = new Color(1, 0.434f, 0, 1);


    private enum State
    {
        None,
        FadeIn,
        Highlighted,
        FadeOut
    }

    // Needed for instancing
    private Renderer _renderer;

    private bool     _materialInstantiated;
    private State    _state;
    private float    _fadeDuration  = 0.1f;
    private float    _stateTimer;
    private Color    _origColor;

    #endregion


    #region MonoBehaviour lifetime

    // Use this for initialization
	private void Start () 
    {
        _renderer = GetComponent<Renderer>();
        if (_renderer != null)
        {
            // Read from sharedMaterial so that just starting does not create a per-instance
            // material copy.
            _origColor = _renderer.sharedMaterial.GetColor(Actor.Uniforms._EmissionColor);
        }
	}

    // It is necessary to destroy attached material
    private void OnDestroy()
    {
        // Accessing _renderer.material creates an instance Unity does not free by itself, so it is
        // destroyed only once SetColor has made one.
        if (_materialInstantiated && _renderer != null)
        {
            Destroy(_renderer.material);
        }
    }
	
    // Update is called once per frame
	private void Update () 
    {
        switch (_state)
        {
            case State.FadeIn:
            case State.FadeOut:
                UpdateFade();
                break;
        }
	}

    #endregion


    #region Helper methods

    /// <summary>
    /// Highlight with fading-in animation
    /// </summary>
    public void FadeIn(float fadeDuration)
    {
        _state = State.FadeIn;
        _stateTimer = 0;
        // A floor of 0.001s keeps _stateTimer/_fadeDuration from dividing by zero when the caller
        // passes 0.
        _fadeDuration = Mathf.Max(fadeDuration, 0.001f);
    }

    /// <summary>
    /// Highlight with fading-out animation
    /// </summary>
    public void FadeOut(float fadeDuration)
    {
        _state = State.FadeOut;
        _stateTimer = 0;
        _fadeDuration = Mathf.Max(fadeDuration, 0.001f);
    }

    /// <summary>
    /// Handles fade in/out state.
    /// </summary>
    private void UpdateFade()
    {
        // Update timer
        bool fadeFinished = false;
        float delta = 0;

        _stateTimer += Time.deltaTime;

        if (_stateTimer >= _fadeDuration)
        {
            // The timer is clamped so the last frame lands exactly on delta 0 or 1 before the
            // state switches.
            _stateTimer = _fadeDuration;
            fadeFinished = true;
        }

        // Update color
        switch (_state)
        {
            case State.FadeIn:
                delta = _stateTimer/_fadeDuration;

                if (fadeFinished)
                {
                    _state = State.Highlighted;
                }
                break;

            case State.FadeOut:
                delta = 1 - _stateTimer/_fadeDuration;

                if (fadeFinished)
                {
                    _state = State.None;
                }
                break;
        }

        Color finalColor = Color.Lerp(_origColor, highlightColor, delta);

        SetColor(finalColor);
    }

    /// <summary>
    /// Sets material emission color. Also instantiates material if it hasn't been instantiated yet.
    /// </summary>
    /// <param name="color">Final emission color</param>
    private void SetColor(Color color)
    {
        // Using .material (not sharedMaterial) clones the material, so other renderers sharing it
        // are not highlighted too.
        _renderer.material.SetColor(Actor.Uniforms._EmissionColor, color);
        _materialInstantiated = true;
    }

    #endregion
}
