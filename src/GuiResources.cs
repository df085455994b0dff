/*
 * Holds inspector-assigned GUI assets on one scene object and exposes it through the static
 * Instance, which Awake sets and OnDestroy clears. Fonts depend on GFLanguageManager.language. For
 * zho, zhs, kor and jpn, a region font and a dialogue font are loaded from Resources on first need
 * and then cached. Other languages get one of two inspector fonts, chosen by text size. Callers of
 * GetUsableFont and of the material fields rely on Instance already being set.
 */
using UnityEngine;

public class GuiResources : MonoBehaviour
{
	public static GuiResources Instance;

	[Header("Global resources")]
	public Sprite emptySprite;

	[Header("Playable actors")]
	public Sprite[] actors;

	public Sprite mouse_cursorDefault;

	public Sprite mouse_leftButton;

	public Sprite mouse_rightButton;

	[Header("Materials")]
	public Material material_grayscale;

	public Material material_colorFlashStr;

	public Material material_AlphaPremultiply;

	public Material material_blickColor;

	[Header("Popup resources")]
	public Sprite popup_showcaseSprite;

	public Sprite popup_showcaseBg1Sprite;

	public Sprite popup_showcaseBg2Sprite;

	public Sprite popup_emptyRuneSlotSprite;

	public Sprite popup_backgroundSprite;

	[Header("Item rarity background")]
	public Sprite item_commonSprite;

	public Sprite item_magicSprite;

	public Sprite item_rareSprite;

	public Sprite item_uniqueSprite;

	public Sprite item_questSprite;

	public Sprite item_artefactSprite;

	public Sprite item_noneSprite;

	[Header("Skill background")]
	public Sprite skill_selectedBackground;

	public Sprite skill_deselectedBackground;

	[Header("Video instance")]
	public GameObject videoInstance;

	[Header("Custom resources")]
	public Sprite custom_priceSprite;

	public Sprite custom_candySprite;

	public Sprite sideMessageGoldSprite;

	public Sprite sideMessageExpSprite;

	public Sprite comboKillIco;

	[Header("Compare resources")]
	public Sprite itemAttackDefault;

	public Sprite itemAttackBetter;

	public Sprite itemAttackWorse;

	public Sprite itemArmorDefault;

	public Sprite itemArmorBetter;

	public Sprite itemArmorWorse;

	public Sprite itemHealthDefault;

	public Sprite itemHealthBetter;

	public Sprite itemHealthWorse;

	[Header("Fonts")]
	public Font globalFontHigh;

	public Font globalFontLow;

	public Font[] fonts;

	public Font dialogueFont;

	/// <summary>
	/// Stays null for languages without a region font, so for those every GetUsableFont call runs
	/// the language checks in LoadAsianFont again.
	/// </summary>
	private Font m_asianRegionFont;

	private static string chinesseFontPath = "gui/font/chinesseFont";

	private static string chinesseSimplyFontPath = "gui/font/chinesseSimplyFont";

	private static string japaneseFontPath = "gui/font/japaneseFont";

	private static string koreanFontPath = "gui/font/koreanFont";

	private static string chinesseFontDialoguePath = "gui/font/chinesseFontDialogue";

	private static string chinesseSimplyFontDialoguePath = "gui/font/chinesseSimplyFontDialogue";

	private static string koreanFontDialoguePath = "gui/font/koreanFontDialogue";

	private static string japaneseFontDialoguePath = "gui/font/japaneseFontDialogue";

	public void CreateVideoPlayer()
	{
		// The player is spawned only when no Game instance exists or the game asks for it. The
		// copy starts inactive, and each call replaces videoInstance with a new copy.
		if (!Game.Instance || Game.Instance.spawnVideoPlayer)
		{
			string path = "gui/video_player";
			videoInstance = (Object.Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject);
			videoInstance.SetActive(false);
		}
	}

	public void Awake()
	{
		// Fonts load before Instance is published, so for Asian languages dialogueFont is already
		// replaced when other code first reaches this object.
		LoadAsianFont();
		Instance = this;
	}

	private void OnDestroy()
	{
		Instance = null;
	}

	public Font GetUsableFont(int size)
	{
		LoadAsianFont();
		// Size 20 or more picks the high font: size 20 gives globalFontHigh and size 19 gives
		// globalFontLow. Asian languages ignore size.
		bool useHighFont = size >= 20;
		if (GFLanguageManager.language == "zhs" || GFLanguageManager.language == "kor" || GFLanguageManager.language == "zho" || GFLanguageManager.language == "jpn")
		{
			return m_asianRegionFont;
		}
		return (!useHighFont) ? Instance.globalFontLow : Instance.globalFontHigh;
	}

	private void LoadAsianFont()
	{
		// A loaded region font is kept even if the language later changes, and loading it
		// overwrites the inspector-set dialogueFont.
		if (null == m_asianRegionFont)
		{
			if (GFLanguageManager.language == "zho")
			{
				m_asianRegionFont = Resources.Load<Font>(chinesseFontPath);
				dialogueFont = Resources.Load<Font>(chinesseFontDialoguePath);
			}
			if (GFLanguageManager.language == "zhs")
			{
				m_asianRegionFont = Resources.Load<Font>(chinesseSimplyFontPath);
				dialogueFont = Resources.Load<Font>(chinesseSimplyFontDialoguePath);
			}
			if (GFLanguageManager.language == "kor")
			{
				m_asianRegionFont = Resources.Load<Font>(koreanFontPath);
				dialogueFont = Resources.Load<Font>(koreanFontDialoguePath);
			}
			if (GFLanguageManager.language == "jpn")
			{
				m_asianRegionFont = Resources.Load<Font>(japaneseFontPath);
				dialogueFont = Resources.Load<Font>(japaneseFontDialoguePath);
			}
		}
	}
}
