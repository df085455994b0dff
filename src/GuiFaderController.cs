/*
 * Drives full-screen fades through a Fadeable component on the same object and exposes a static
 * Instance. Fade records the mode, callbacks and timings and starts the fade, then Update polls
 * the Fadeable each frame to move through the stages. The fade-in callback runs once the screen is
 * fully black and any hold time has passed, and the fade-out callback runs when the sequence ends.
 * Start runs a BLACK_TO_GAME fade on its own, handing it Game.Instance.CenotaphTravelSpawn when a
 * Game exists.
 */
using System;
using UnityEngine;

public class GuiFaderController : MonoBehaviour
{
	public static GuiFaderController Instance = null;

	public enum FadeType
	{
		GAME_BLACK_GAME,
		GAME_TO_BLACK,
		BLACK_TO_GAME
	};

    [HideInInspector]
    public delegate void OnEndCallback();

	public FadeType startFade             = FadeType.BLACK_TO_GAME;

	private Fadeable m_fadeableObject     = null;
	private OnEndCallback m_callbackIsFadeIn  = null;
    private OnEndCallback m_callbackIsFadeOut = null;
	/// <summary>
	/// While this is false the screen is still heading for, or holding at, black. In the two
	/// game-revealing modes it becomes true once FadeOut starts, and in GAME_TO_BLACK it is true
	/// until the fade-out callback has run.
	/// </summary>
	private bool m_isFadeIn               = false;
	private FadeType m_fadeType           = FadeType.GAME_BLACK_GAME;
	/// <summary>
	/// Counted down with Time.unscaledDeltaTime, so the black hold lasts real seconds even when
	/// Time.timeScale is 0.
	/// </summary>
	private float m_blackTime             = 0.0f;
	private Canvas m_canvasFader          = null;

	public void Awake()
	{
		Instance = this;
		m_fadeableObject = gameObject.GetComponent<Fadeable>();
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	private void Start()
	{
		m_canvasFader = GetComponent<Canvas>();
		if (m_canvasFader)
		{
			m_canvasFader.sortingOrder = m_canvasFader.sortingOrder;
		}
		OnEndCallback callbackIsFadeIn = null;
		if (Game.Instance)
		{
			callbackIsFadeIn = Game.Instance.CenotaphTravelSpawn;
		}

		Fade(startFade, 0.0f, 1.0f, callbackIsFadeIn);
	}

	private void Update()
	{
		if (m_fadeableObject != null)
		{
			switch (m_fadeType)
			{
				// For example, Fade(GAME_BLACK_GAME, 0.5f) darkens, waits until 0.5 unscaled
				// seconds have been subtracted, calls the fade-in callback, fades back out, then
				// deactivates the object and calls the fade-out callback.
				case FadeType.GAME_BLACK_GAME:
					if (m_fadeableObject.IsFadedIn() == true)
					{
						if (m_blackTime <= 0.0f)
						{
							// The field is cleared before the call, so each callback runs at most
							// once for each Fade call.
							OnEndCallback callbackIsFadeIn = m_callbackIsFadeIn;
							m_callbackIsFadeIn = null;
							if (callbackIsFadeIn != null)
							{
								callbackIsFadeIn();
							}
							m_fadeableObject.FadeOut();
							m_isFadeIn = true;
						}
						else
						{
							m_blackTime -= Time.unscaledDeltaTime;
						}
					}
					if (m_isFadeIn == true && m_fadeableObject.IsFadedOut() == true)
					{
						m_isFadeIn = false;
						// Deactivating stops Update until Fade or FadeInImmediately turns the
						// object back on.
						gameObject.SetActive(false);
						OnEndCallback callbackIsFadeOut = m_callbackIsFadeOut;
						m_callbackIsFadeOut = null;
						if (callbackIsFadeOut != null)
						{
							// Any exception from the callback is caught and discarded, after the
							// fader has already been deactivated.
							try
							{
								callbackIsFadeOut();
							}
							catch (Exception)
							{
							}
							callbackIsFadeOut = null;
						}
					}
					break;
				case FadeType.BLACK_TO_GAME:
					if (m_fadeableObject.IsFadedIn() == true)
					{
						if (m_blackTime <= 0.0f)
						{
							OnEndCallback callbackIsFadeIn = m_callbackIsFadeIn;
							m_callbackIsFadeIn = null;
							if (callbackIsFadeIn != null)
							{
								callbackIsFadeIn();
							}
							m_fadeableObject.FadeOut();
							m_isFadeIn = true;
						}
						else
						{
							m_blackTime -= Time.unscaledDeltaTime;
						}
					}
					if (m_isFadeIn == true && m_fadeableObject.IsFadedOut() == true)
					{
						m_isFadeIn = false;
						gameObject.SetActive(false);
						OnEndCallback callbackIsFadeOut = m_callbackIsFadeOut;
						m_callbackIsFadeOut = null;
						if (callbackIsFadeOut != null)
						{
							try
							{
								callbackIsFadeOut();
							}
							catch (Exception)
							{
							}
						}
					}
					break;
				// The screen stays black and the object stays active; only the fade-out callback
				// runs, once it is fully faded in.
				case FadeType.GAME_TO_BLACK:
					if (m_isFadeIn == true && m_fadeableObject.IsFadedIn() == true)
					{
						m_isFadeIn = false;
						OnEndCallback callbackIsFadeOut = m_callbackIsFadeOut;
						m_callbackIsFadeOut = null;
						if (callbackIsFadeOut != null)
						{
							try
							{
								callbackIsFadeOut();
							}
							catch (Exception)
							{
							}
						}
					}
					break;
			}
		}
	}

	public void Fade(FadeType fadeType, float blackDuration = 0.0f, float fadeDuration = 1.0f, OnEndCallback callbackIsFadeIn = null, OnEndCallback callbackIsFadeOut = null)
	{
		if (m_canvasFader)
		{
			m_canvasFader.sortingOrder = m_canvasFader.sortingOrder;
		}
		gameObject.SetActive(true);
		m_callbackIsFadeIn = callbackIsFadeIn;
		m_callbackIsFadeOut = callbackIsFadeOut;
		m_fadeType = fadeType;
		m_blackTime = blackDuration;
		m_fadeableObject.duration = fadeDuration;
		switch (fadeType)
		{
			case FadeType.GAME_BLACK_GAME:
				// Hide then FadeIn starts from clear and darkens; BLACK_TO_GAME uses Show to start
				// fully black and wait there.
				m_fadeableObject.Hide();
				m_fadeableObject.FadeIn();
				m_isFadeIn = false;
				break;
			case FadeType.BLACK_TO_GAME:
				m_fadeableObject.Show();
				m_isFadeIn = false;
				break;
			case FadeType.GAME_TO_BLACK:
				m_fadeableObject.Hide();
				m_fadeableObject.FadeIn();
				m_isFadeIn = true;
				break;
		}
	}

	/// <summary>
	/// Jumps to black at once as a GAME_TO_BLACK fade with zero duration and hold, without changing
	/// the stored callbacks.
	/// </summary>
	public void FadeInImmediately()
	{
		gameObject.SetActive(true);
		this.m_fadeType = FadeType.GAME_TO_BLACK;
		this.m_blackTime = 0f;
		this.m_fadeableObject.duration = 0f;
		this.m_fadeableObject.Show();
		this.m_isFadeIn = true;
	}

	public bool isBlack
	{
		get
		{
			// True only when fully faded in and no later stage is pending.
			return m_isFadeIn == false && m_fadeableObject.IsFadedIn() == true;
		}
	}

	public bool isActive
	{
		get
		{
			return gameObject.activeSelf;
		}
	}
}
