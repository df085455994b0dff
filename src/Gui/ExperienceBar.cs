/*
 * Animates an experience bar and a short-lived new-experience popup. ExperienceChanged, called
 * statically, reads the gain since the last check, adds it to a running total shown in the popup
 * and restarts a 2 second timer. Update fades and scales the popup while the timer runs, then
 * clears the total. Fill is tracked as level plus fraction: the background image shows the real
 * fraction at once, and the front image climbs toward it once the popup hides, or after a level-up
 * fills the old level at once.
 */
using UnityEngine;
using Gui;


namespace Gui
{
	public class ExperienceBar : MonoBehaviour
	{
		public GuiToolTipObject customTooltip;

		private static ExperienceBar m_instance;
		private const float TimeToHide = 2f;

		[SerializeField] private UnityEngine.UI.Image m_experienceBar;
		[SerializeField] private UnityEngine.UI.Image m_experienceBarBg;
		[SerializeField] private UnityEngine.UI.Text m_newExperienceText;

		private float m_realFillAmount;

		private float m_targetFillAmount;
		private float m_currentFillAmount;
		private const float FillSpeed = 0.8f;

		private ulong m_lastExperience;
		private float m_time;
		private ulong m_currentNewExperience;

		private float m_targetScale = 1f;

		private void Awake()
		{
			m_instance = this;
		}

		void Start()
		{
			UpdateExperience();
			// The bar starts at the real value, with no animation.
			m_targetFillAmount = m_realFillAmount;
			m_currentFillAmount = m_realFillAmount;		
		}

		private void OnEnable()
		{
			UpdateExperience();
		}

		private void OnDestroy()
		{
			m_instance = null;
		}

		private void Update()
		{
			if (m_time > 0f)
			{
				if (!m_newExperienceText.gameObject.activeSelf)
				{
					m_newExperienceText.gameObject.SetActive(true);
				}

				UpdateText();
				m_time -= Time.unscaledDeltaTime;
			}
			else
			{
				if (m_newExperienceText.gameObject.activeSelf)
				{
					m_newExperienceText.gameObject.SetActive(false);
				}

				m_currentNewExperience = 0;
				m_targetFillAmount = m_realFillAmount;
			}

			UpdateFill();
		}

		public static void ExperienceChanged()
		{
			if (!m_instance)
				return;
			m_instance.ExperienceChangedLocal();
		}

		public void ShowExpbarTooltip()
		{
			if (!customTooltip)
				return;
			customTooltip.customString = string.Format("{0} {1} / {2}", GFLanguageManager.GetTextValue(90004), UtilsGui.GetFormattedNumber(GameStats.experience), UtilsGui.GetFormattedNumber(GameStats.GetExperienceFromLevel(Game.player.level)));
			customTooltip.ShowCustomTooltip();
		}

		private void UpdateText()
		{
			float duration = 2f / 3f;
			float alpha = 1f;

			if(m_time < duration)
			{
				// Popup alpha stays at 1 until the last two thirds of a second, then falls
				// linearly; with 1/3 s left it is 0.5.
				alpha = 1f / duration * m_time;
			}

			Color color = m_newExperienceText.color;
			m_newExperienceText.color = new Color(color.r, color.g, color.b, alpha);

			float currentScale = m_newExperienceText.transform.localScale.x;

			// SmoothStep with t 0.5 moves the scale halfway to the target each frame. The target
			// drops by 0.15 per frame from 2 and is snapped to 1 once it falls below.
			float scale = Mathf.SmoothStep(currentScale, m_targetScale, 0.5f);
			m_newExperienceText.transform.localScale = new Vector3(scale, scale, 1f);

			if (m_targetScale > 1f)
			{
				m_targetScale -= 0.15f;
			}
			else if (m_targetScale < 1f)
			{
				m_targetScale = 1f;
			}
		}

		private void UpdateFill()
		{
			float floorFillAmount = Mathf.Floor(m_realFillAmount);
			if (m_targetFillAmount < floorFillAmount)
				m_targetFillAmount = floorFillAmount;

			if(m_currentFillAmount != m_targetFillAmount)
			{
				// Moves only upward, by 0.8 per second of unscaled time, and stops at the target.
				m_currentFillAmount += Time.unscaledDeltaTime * FillSpeed;
				if (m_currentFillAmount > m_targetFillAmount)
					m_currentFillAmount = m_targetFillAmount;
			}

			// The front bar shows the fractional part of the animated value, and the background
			// stays full while the animation is still below the current level; current 2.7 with
			// real 3.5 gives 0.7 in front and 1 behind.
			m_experienceBar.fillAmount = m_currentFillAmount % 1f;
			m_experienceBarBg.fillAmount = (m_currentFillAmount < floorFillAmount) ? 1f : m_realFillAmount % 1f;
		}

		private void ExperienceChangedLocal()
		{
			ulong diff = UpdateExperience();

			if (diff > 0)
			{
				// Gains add up while the popup is visible; Update resets the total once the timer
				// runs out.
				m_currentNewExperience += diff;
				m_targetScale = 2f;
			}

			m_newExperienceText.text = string.Format(GFLanguageManager.GetText(203571), UtilsGui.GetFormattedNumber(m_currentNewExperience));

			m_time = TimeToHide;
		}

		private ulong UpdateExperience()
		{
			// Returns the gain since the previous call. m_lastExperience starts at 0, so the first
			// call returns the whole experience.
			ulong diff = GameStats.experience - m_lastExperience;
			m_lastExperience = GameStats.experience;

			if (Game.player)
			{
				ulong level = GameStats.GetExperienceFromLevel(Game.player.level);
				ulong previousLevel = Game.player.level > 1 ? GameStats.GetExperienceFromLevel(Game.player.level - 1) : 0;

				// Level plus progress within it; if levels 2 and 3 return 600 and 1000 and
				// experience is 800, this gives 3 + 200/400 = 3.5.
				m_realFillAmount = (float)Game.player.level + (1f / (level - previousLevel) * (GameStats.experience - previousLevel));
			}

			return diff;
		}
	}
}
