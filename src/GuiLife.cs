/*
 * Shows one stat as an Image fill amount, chosen by type, and re-reads it every frame in Update.
 * Life and Shield also drive a trailing background image. On a drop the main fill jumps down and
 * the background shrinks toward it. On a rise the background jumps up and the main fill grows
 * toward it, faster for larger changes. Between frames this relies on m_oldValue, m_oldValueMax,
 * m_bProgressActive, m_bProgressState and m_speedFactor, which Reset and fastChangeProgress bring
 * back in line with the actor. SetImage and DisableImages manage a pool of soul elements next to
 * the soul bars.
 */
using System;
using Gui;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class GuiLife : MonoBehaviour
{
	[Serializable]
	public class SoulImagePool : ObjectPool<GuiSoulElement>
	{
	}

	public enum ProgressType
	{
		Life = 0,
		Mana = 1,
		Experience = 2,
		Exposure = 3,
		Stamina = 4,
		Soul = 5,
		Shield = 6,
	}

	/// <summary>
	/// Source of life, shield and their maxima, and of the RPGActor read for mana, experience and
	/// stamina; when left empty, Start fills it with Game.player and follows player switches.
	/// </summary>
	public Actor actor;

	public ProgressType type;

	public bool actionActive;

	public Sprite actionImage;

	public float actionTime;

	/// <summary>
	/// Trailing image used by Life, Shield and Soul; their animation and snap branches dereference
	/// it, and its active state follows this component's enabled state.
	/// </summary>
	public Image m_backgroundProgress;

	/// <summary>
	/// When set, the next Life or Shield update snaps both fills to the current value without
	/// animating, then clears the flag.
	/// </summary>
	[HideInInspector]
	public bool fastChangeProgress;

	public float speedDecrease = 1f;

	public bool visibleText;

	[Header("ImagePool")]
	[SerializeField]
	private SoulImagePool m_imagePool;

	private Image m_progress;

	private Sprite m_defaultImage;

	private float m_oldValue;

	private ulong m_oldValueLong;

	private float m_actionTimeActive;

	/// <summary>
	/// True while a trailing animation runs; no new animation starts until the current one ends.
	/// </summary>
	private bool m_bProgressActive;

	/// <summary>
	/// 1 while draining after a drop (background shrinks), 2 while filling after a rise (main fill
	/// grows).
	/// </summary>
	private int m_bProgressState;

	/// <summary>
	/// Fill fraction moved per second at speedDecrease 1; it starts as the change divided by the
	/// maximum, clamped to 0.02..1.
	/// </summary>
	private float m_speedFactor;

	/// <summary>
	/// Tolerance passed to Utils.CompareFloat; 0 for actors with a HitCountLimiter, so every change
	/// counts.
	/// </summary>
	private float m_compareTrashHold = 1f;

	private float m_oldValueMax;

	/// <summary>
	/// Lets the Shield case snap the fills on the first active frame after the shield was off.
	/// </summary>
	private bool m_wasShieldActive;

	private void Awake()
	{
		m_progress = GetComponent<Image>();
		m_compareTrashHold = 1f;
		if (actor && actor.GetComponent<HitCountLimiter>())
		{
			m_compareTrashHold = 0f;
			Reset();
		}
	}

	private void Start()
	{
		m_defaultImage = m_progress.sprite;
		if (!actor)
		{
			actor = Game.player;
			Utils.Assert(actor, "No player found in the scene needed for GuiLife script. Define it manually!");
			Game.playerChanged += _PlayerSwitchListener;
		}
		if (m_backgroundProgress)
		{
			m_backgroundProgress.gameObject.SetActive(true);
		}
		// Start runs after Awake, so this overwrites any value Reset set; for Life it seeds the
		// maximum, so an actor below full at start shows a drain from a full background on the
		// first update.
		if (type == ProgressType.Shield)
		{
			m_oldValue = actor.shield;
		}
		else
		{
			m_oldValue = actor.maximumLife;
		}
	}

	/// <summary>
	/// Subscribed in Start only when the actor came from Game.player; it snaps the bars to the new
	/// player in the same call.
	/// </summary>
	private void _PlayerSwitchListener(PlayerController oldP, PlayerController newP)
	{
		actor = newP;
		fastChangeProgress = true;
		Update();
	}

	private void Update()
	{
		if (actor == null)
		{
			return;
		}
		switch (type)
		{
		case ProgressType.Life:
			if (!fastChangeProgress)
			{
				// Without a background image the bar is drawn directly on a change beyond
				// tolerance, a fall to zero, or a change of maximum.
				if (m_backgroundProgress == null && (!Utils.CompareFloat(m_oldValue, actor.life, m_compareTrashHold) || (actor.life == 0f && m_oldValue != 0f) || !Utils.CompareFloat(m_oldValueMax, actor.maximumLife, m_compareTrashHold)))
				{
					m_progress.fillAmount = actor.life / actor.maximumLife;
					m_oldValue = actor.life;
					m_oldValueMax = actor.maximumLife;
					if (actionActive)
					{
						m_progress.sprite = actionImage;
						m_actionTimeActive = 0f;
					}
				}
				int lifeChange = CompareFloatLife(m_oldValue, actor.life);
				if (!m_bProgressActive)
				{
					// Example with maximum 100, old 80 and new 50: background 0.8 and speed 0.3.
					// The stepping begins on the next frame because the break below leaves the
					// type switch.
					switch (lifeChange)
					{
					case 1:
						m_oldValueMax = actor.maximumLife;
						m_backgroundProgress.fillAmount = m_oldValue / actor.maximumLife;
						m_speedFactor = Mathf.Clamp(Mathf.Abs((actor.life - m_oldValue) / actor.maximumLife), 0.02f, 1f);
						m_oldValue = actor.life;
						m_bProgressState = 1;
						m_bProgressActive = true;
						break;
					case 2:
						m_oldValueMax = actor.maximumLife;
						m_speedFactor = Mathf.Clamp(Mathf.Abs((actor.life - m_oldValue) / actor.maximumLife), 0.02f, 1f);
						m_oldValue = actor.life;
						m_bProgressState = 2;
						m_bProgressActive = true;
						break;
					}
					break;
				}
				switch (m_bProgressState)
				{
				case 1:
					// A rise during a drain switches to state 2 with a fresh clamped speed.
					if (lifeChange != 0 && lifeChange != 1)
					{
						m_oldValueMax = actor.maximumLife;
						m_speedFactor = Mathf.Clamp(Mathf.Abs((actor.life - m_oldValue) / actor.maximumLife), 0.02f, 1f);
						m_oldValue = actor.life;
						m_bProgressState = 2;
						break;
					}
					// A further drop adds its share to the speed, unclamped, so the background
					// catches up faster.
					if (!Utils.CompareFloat(m_oldValue, actor.life, m_compareTrashHold))
					{
						m_oldValueMax = actor.maximumLife;
						m_speedFactor += Mathf.Abs((actor.life - m_oldValue) / actor.maximumLife);
						m_oldValue = actor.life;
					}
					if (m_progress.fillAmount != actor.life / actor.maximumLife)
					{
						m_progress.fillAmount = actor.life / actor.maximumLife;
					}
					m_oldValueMax = actor.maximumLife;
					// The background shrinks by speed × speedDecrease per second; at 0.3 and 1 a
					// gap of 0.3 closes in about a second. Once it no longer exceeds the main
					// fill, the animation ends.
					if (m_backgroundProgress && m_progress.fillAmount < m_backgroundProgress.fillAmount)
					{
						// At zero life the background empties at once instead of trailing.
						if (actor.life == 0f)
						{
							m_backgroundProgress.fillAmount = 0f;
							break;
						}
						m_backgroundProgress.fillAmount -= m_speedFactor * speedDecrease * Time.deltaTime;
					}
					else if (m_backgroundProgress)
					{
						m_bProgressActive = false;
					}
					break;
				case 2:
					// A further rise adds its clamped share to the speed.
					if (lifeChange != 0 && lifeChange != 1)
					{
						m_oldValueMax = actor.maximumLife;
						m_speedFactor += Mathf.Clamp(Mathf.Abs((actor.life - m_oldValue) / actor.maximumLife), 0.02f, 1f);
						m_oldValue = actor.life;
					}
					// The background jumps to the new fraction every frame and the main fill grows
					// toward it. A drop during this puts the background below the main fill, which
					// ends the animation, and the drop then starts a drain on the next frame.
					m_backgroundProgress.fillAmount = actor.life / actor.maximumLife;
					m_oldValueMax = actor.maximumLife;
					if (m_backgroundProgress && m_backgroundProgress.fillAmount > m_progress.fillAmount)
					{
						m_progress.fillAmount += m_speedFactor * speedDecrease * Time.deltaTime;
					}
					else if (m_backgroundProgress)
					{
						m_bProgressActive = false;
					}
					break;
				}
			}
			else
			{
				m_oldValueMax = actor.maximumLife;
				m_progress.fillAmount = actor.life / actor.maximumLife;
				m_backgroundProgress.fillAmount = m_progress.fillAmount;
				fastChangeProgress = false;
				m_oldValue = actor.life;
			}
			break;
		case ProgressType.Mana:
		{
			RPGActor rpgActor = actor.GetComponent<RPGActor>();
			// Redraws when mana moves beyond tolerance or reaches zero. The action sprite then
			// stays until actionTime seconds pass with no further change.
			if (!Utils.CompareFloat(m_oldValue, rpgActor.mana, m_compareTrashHold) || (rpgActor.mana == 0f && m_oldValue != 0f))
			{
				if (rpgActor)
				{
					m_progress.fillAmount = rpgActor.mana / rpgActor.maximumMana;
				}
				m_oldValue = rpgActor.mana;
				if (actionActive)
				{
					m_progress.sprite = actionImage;
					m_actionTimeActive = 0f;
				}
			}
			else if (m_actionTimeActive > actionTime)
			{
				m_progress.sprite = m_defaultImage;
			}
			else
			{
				m_actionTimeActive += Time.deltaTime;
			}
			break;
		}
		case ProgressType.Soul:
			// Souls use a fixed tolerance of 0.1. Example: 2 of 4 charges with soulsProgress 0.5
			// gives main 0.5 and background 0.5 + 0.25 × 0.5 = 0.625.
			if (!Utils.CompareFloat(m_oldValue, GameStats.souls, 0.1f) || (GameStats.souls == 0f && m_oldValue != 0f))
			{
				m_progress.fillAmount = GameStats.soulsCharges / (float)GameStats.maxSoulCharges;
				m_backgroundProgress.fillAmount = m_progress.fillAmount + 1f / (float)GameStats.maxSoulCharges * GameStats.soulsProgress;
				m_oldValue = GameStats.souls;
				if (actionActive)
				{
					m_progress.sprite = actionImage;
					m_actionTimeActive = 0f;
				}
			}
			else if (m_actionTimeActive > actionTime)
			{
				m_progress.sprite = m_defaultImage;
			}
			else
			{
				m_actionTimeActive += Time.deltaTime;
			}
			break;
		case ProgressType.Experience:
		{
			RPGActor rpgActor = actor.GetComponent<RPGActor>();
			if (rpgActor)
			{
				int level = rpgActor.level;
				ulong experience = rpgActor.experience;
				// Shown within the current level: at level 3, with 1000 for level 3, 600 for level
				// 2 and 800 experience, the fill is 200 / 400 = 0.5. At level 0 the raw values are
				// used. This case redraws every frame.
				ulong nextThreshold = GameStats.GetActorLevelExperience(level);
				if (level - 1 >= 0)
				{
					ulong actorLevelExperience = GameStats.GetActorLevelExperience(level - 1);
					experience -= actorLevelExperience;
					nextThreshold -= actorLevelExperience;
				}
				if (rpgActor)
				{
					m_progress.fillAmount = (float)experience / (float)nextThreshold;
				}
				m_oldValueLong = experience;
				if (actionActive)
				{
					m_progress.sprite = actionImage;
					m_actionTimeActive = 0f;
				}
			}
			else
			{
				m_progress.fillAmount = 0f;
			}
			break;
		}
		case ProgressType.Exposure:
		{
			PlayerController dreamPlayer = Game.dreamPlayer;
			// Reads the dream player rather than actor and shows 0 when there is none; the actor
			// null check above still applies.
			m_progress.fillAmount = ((!(dreamPlayer != null)) ? 0f : dreamPlayer.currentExposure);
			break;
		}
		case ProgressType.Stamina:
		{
			RPGActor rpgActor = actor.GetComponent<RPGActor>();
			m_progress.fillAmount = rpgActor.stamina / rpgActor.baseStamina;
			break;
		}
		case ProgressType.Shield:
			// An inactive shield empties both fills. The first active frame afterwards snaps them
			// to the current shield, so no animation runs up from zero.
			if (!actor.isShieldActive)
			{
				if (m_progress)
				{
					m_progress.fillAmount = 0f;
				}
				if (m_backgroundProgress)
				{
					m_backgroundProgress.fillAmount = 0f;
				}
				m_oldValue = 0f;
				m_wasShieldActive = false;
				break;
			}
			if (!m_wasShieldActive)
			{
				if (m_progress)
				{
					m_progress.fillAmount = actor.shield / actor.maximumShield;
				}
				if (m_backgroundProgress)
				{
					m_backgroundProgress.fillAmount = actor.shield / actor.maximumShield;
				}
				m_oldValue = actor.shield;
				m_oldValueMax = actor.maximumShield;
				m_wasShieldActive = true;
			}
			// From here the shield follows the same drain and fill states as Life, using shield
			// and maximumShield.
			if (!fastChangeProgress)
			{
				if (m_backgroundProgress == null && (!Utils.CompareFloat(m_oldValue, actor.shield, m_compareTrashHold) || (actor.shield == 0f && m_oldValue != 0f) || !Utils.CompareFloat(m_oldValueMax, actor.maximumShield, m_compareTrashHold)))
				{
					m_progress.fillAmount = actor.shield / actor.maximumShield;
					m_oldValue = actor.shield;
					m_oldValueMax = actor.maximumShield;
					if (actionActive)
					{
						m_progress.sprite = actionImage;
						m_actionTimeActive = 0f;
					}
				}
				int shieldChange = CompareFloatLife(m_oldValue, actor.shield);
				if (!m_bProgressActive)
				{
					switch (shieldChange)
					{
					case 1:
						m_oldValueMax = actor.maximumShield;
						m_backgroundProgress.fillAmount = m_oldValue / actor.maximumShield;
						m_speedFactor = Mathf.Clamp(Mathf.Abs((actor.shield - m_oldValue) / actor.maximumShield), 0.02f, 1f);
						m_oldValue = actor.shield;
						m_bProgressState = 1;
						m_bProgressActive = true;
						break;
					case 2:
						m_oldValueMax = actor.maximumShield;
						m_speedFactor = Mathf.Clamp(Mathf.Abs((actor.shield - m_oldValue) / actor.maximumShield), 0.02f, 1f);
						m_oldValue = actor.shield;
						m_bProgressState = 2;
						m_bProgressActive = true;
						break;
					}
					break;
				}
				switch (m_bProgressState)
				{
				case 1:
					if (shieldChange != 0 && shieldChange != 1)
					{
						m_oldValueMax = actor.maximumShield;
						m_speedFactor = Mathf.Clamp(Mathf.Abs((actor.shield - m_oldValue) / actor.maximumShield), 0.02f, 1f);
						m_oldValue = actor.shield;
						m_bProgressState = 2;
						break;
					}
					if (!Utils.CompareFloat(m_oldValue, actor.shield, m_compareTrashHold))
					{
						m_oldValueMax = actor.maximumShield;
						m_speedFactor += Mathf.Abs((actor.shield - m_oldValue) / actor.maximumShield);
						m_oldValue = actor.shield;
					}
					if (m_progress.fillAmount != actor.shield / actor.maximumShield)
					{
						m_progress.fillAmount = actor.shield / actor.maximumShield;
					}
					m_oldValueMax = actor.maximumShield;
					if (m_backgroundProgress && m_progress.fillAmount < m_backgroundProgress.fillAmount)
					{
						if (actor.shield == 0f)
						{
							m_backgroundProgress.fillAmount = 0f;
							break;
						}
						m_backgroundProgress.fillAmount -= m_speedFactor * speedDecrease * Time.deltaTime;
					}
					else if (m_backgroundProgress)
					{
						m_bProgressActive = false;
					}
					break;
				case 2:
					if (shieldChange != 0 && shieldChange != 1)
					{
						m_oldValueMax = actor.maximumShield;
						m_speedFactor += Mathf.Clamp(Mathf.Abs((actor.shield - m_oldValue) / actor.maximumShield), 0.02f, 1f);
						m_oldValue = actor.shield;
					}
					m_backgroundProgress.fillAmount = actor.shield / actor.maximumShield;
					m_oldValueMax = actor.maximumShield;
					if (m_backgroundProgress && m_backgroundProgress.fillAmount > m_progress.fillAmount)
					{
						m_progress.fillAmount += m_speedFactor * speedDecrease * Time.deltaTime;
					}
					else if (m_backgroundProgress)
					{
						m_bProgressActive = false;
					}
					break;
				}
			}
			else
			{
				m_oldValueMax = actor.maximumShield;
				m_progress.fillAmount = actor.shield / actor.maximumShield;
				m_backgroundProgress.fillAmount = m_progress.fillAmount;
				fastChangeProgress = false;
				m_oldValue = actor.shield;
			}
			break;
		}
	}

	/// <summary>
	/// The background image is a separate object, so it is shown and hidden along with this
	/// component.
	/// </summary>
	private void OnEnable()
	{
		if (m_backgroundProgress)
		{
			m_backgroundProgress.gameObject.SetActive(true);
		}
	}

	private void OnDisable()
	{
		if (m_backgroundProgress)
		{
			m_backgroundProgress.gameObject.SetActive(false);
		}
	}

	private void OnDestroy()
	{
		Game.playerChanged -= _PlayerSwitchListener;
	}

	public void CallUpdate()
	{
		Update();
	}

	/// <summary>
	/// Returns 0 when Utils.CompareFloat counts the values equal under m_compareTrashHold, 1 when
	/// the value fell, and 2 when it rose.
	/// </summary>
	public int CompareFloatLife(float oldValue, float actualValue)
	{
		if (Utils.CompareFloat(oldValue, actualValue, m_compareTrashHold))
		{
			return 0;
		}
		if (oldValue > actualValue)
		{
			return 1;
		}
		if (oldValue < actualValue)
		{
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// The new sprite also becomes the default that the action sprite reverts to.
	/// </summary>
	public void SetProgress(Sprite img)
	{
		if (m_progress)
		{
			m_progress.sprite = img;
			m_defaultImage = m_progress.sprite;
		}
	}

	public void SetBackgroundProgress(Sprite img)
	{
		if (m_backgroundProgress)
		{
			m_backgroundProgress.sprite = img;
		}
	}

	/// <summary>
	/// Snaps the fills without animating. With no actor, the main fill takes defaultNoActorProgress
	/// and the background is full; otherwise both take the life fraction. m_oldValue is synced so
	/// the next update sees no change. The animation state fields are left as they are.
	/// </summary>
	public void Reset(float defaultNoActorProgress = 1f, float defaultNoActorLifeValue = 1f)
	{
		if (m_progress)
		{
			if (actor == null)
			{
				m_progress.fillAmount = defaultNoActorProgress;
				if (m_backgroundProgress)
				{
					m_backgroundProgress.fillAmount = 1f;
				}
			}
			else
			{
				m_progress.fillAmount = actor.life / actor.maximumLife;
				if (m_backgroundProgress)
				{
					m_backgroundProgress.fillAmount = m_progress.fillAmount;
				}
			}
		}
		fastChangeProgress = false;
		if (actor == null)
		{
			m_oldValue = defaultNoActorLifeValue;
		}
		else
		{
			m_oldValue = actor.life;
		}
	}

	/// <summary>
	/// Shows the pool's parent on demand, then takes one element from the pool and turns it to
	/// angle.
	/// </summary>
	public void SetImage(float angle)
	{
		if (!m_imagePool.Parent.gameObject.activeSelf)
		{
			m_imagePool.Parent.gameObject.SetActive(true);
		}
		GuiSoulElement guiSoulElement = m_imagePool.Get(true);
		guiSoulElement.SetRotation(angle);
	}

	/// <summary>
	/// Returns every pooled element, hides their parent and redraws the soul fills the same way the
	/// Soul case does.
	/// </summary>
	public void DisableImages()
	{
		m_imagePool.DisableAll();
		if (m_imagePool.Parent.gameObject.activeSelf)
		{
			m_imagePool.Parent.gameObject.SetActive(false);
		}
		if (m_progress && m_backgroundProgress)
		{
			m_progress.fillAmount = GameStats.soulsCharges / (float)GameStats.maxSoulCharges;
			m_backgroundProgress.fillAmount = m_progress.fillAmount + 1f / (float)GameStats.maxSoulCharges * GameStats.soulsProgress;
			m_oldValue = GameStats.souls;
			if (actionActive)
			{
				m_progress.sprite = actionImage;
				m_actionTimeActive = 0f;
			}
		}
	}

	/// <summary>
	/// Only a different actor triggers work: the tolerance is recomputed as in Awake, and Reset
	/// snaps the fills to the new actor.
	/// </summary>
	public void SetActor(Actor actor)
	{
		if (this.actor != actor)
		{
			this.actor = actor;
			m_compareTrashHold = 1f;
			if (actor && actor.GetComponent<HitCountLimiter>())
			{
				m_compareTrashHold = 0f;
			}
			Reset();
		}
	}
}
