/*
 * Holds the fixed GUI palette as static values: general interface colours, rarity colours as HTML
 * hex strings, damage colours for the info bar, and character selector tints.
 */
using UnityEngine;

public class ColorsConfig 
{
	/// <summary>
	/// The class itself is not static, but every member is a static readonly field.
	/// </summary>
	public class GuiColors
	{
		/// <summary>
		/// Bright magenta marks a colour that still needs a proper value.
		/// </summary>
		public static readonly Color PLACEHOLDER = new Color32(255, 0, 255, 255);

		/// <summary>
		/// Colours come in base and accent pairs; Color32 bytes turn into 0–1 floats when assigned
		/// to Color, so 152 becomes about 0.596.
		/// </summary>
		public static readonly Color PRIMARY			= new Color32(  152,  125,  93, 255);
		public static readonly Color PRIMARY_ACCENT		= new Color32(  194,  179,  136, 255);
		public static readonly Color PRIMARY_ACCENT_B	= new Color32(  229,  216,  174, 255);

		public static readonly Color SECONDARY			= new Color32(  100,  102,  134, 255);
		public static readonly Color SECONDARY_ACCENT	= new Color32(  140,  142,  174, 255);

		public static readonly Color NOT_AVAILABLE			= new Color32(  128,  128,  128, 255);
		public static readonly Color NOT_AVAILABLE_ACCENT	= new Color32(  194,  194,  194, 255);

		public static readonly Color LOCKED			= new Color32(168,  55,  55, 255);
		public static readonly Color LOCKED_ACCENT	= new Color32(228,  55,  55, 255);

		public static readonly Color COMPLETED			= new Color32(  55,  168,  55, 255);
		public static readonly Color COMPLETED_ACCENT	= new Color32(  55,  228,  55, 255);

		/// <summary>
		/// Aliases copy the value when static fields are initialised and do not follow later
		/// changes; fields are initialised in declaration order, so PRIMARY_ACCENT must be declared
		/// above.
		/// </summary>
		public static readonly Color BUTTONS_TEXT			= PRIMARY_ACCENT;
		public static readonly Color BUTTONS_TEXT_LOCKED	= NOT_AVAILABLE;

		public static readonly Color BUTTONS_MENU			= new Color32(206, 188, 124, 255);

		public static readonly Color KM_GRAPHICS_DEFAULT		= PRIMARY_ACCENT;
		/// <summary>
		/// Light blue distinguishes a selected key or mouse graphic from the default accent.
		/// </summary>
		public static readonly Color KM_GRAPHICS_SELECTED		= new Color32( 116,  183,  254, 255);

		public static readonly Color ITEM_EQUIPPED			= new Color32(4, 233, 255, 255);

		public static readonly Color TEXT_UI				= new Color32(165, 152, 141, 255);

		/// <summary>
		/// All three selector states are plain white, so the states look the same until these
		/// values differ.
		/// </summary>
		public static readonly Color TEXT_SELECTOR_CLICKED	= new Color(1.0f, 1.0f, 1.0f);
		public static readonly Color TEXT_SELECTOR_SELECTED	= new Color(1.0f, 1.0f, 1.0f);
		public static readonly Color TEXT_SELECTOR_DEFAULT	= new Color(1.0f, 1.0f, 1.0f);

		/// <summary>
		/// Purple marks downloadable content text.
		/// </summary>
		public static readonly Color TEXT_DLC				= new Color32(162, 0, 162, 255);
	}

	//===============================================================================
	//===============================================================================
	//===============================================================================

	public static class GuiItemRarityColors
	{
		/// <summary>
		/// Kept as hex strings rather than Color, so they can go straight into rich-text colour
		/// tags.
		/// </summary>
		public const string HTML_RARITY_COMMON		= "#C6C6C6";
		public const string HTML_RARITY_MAGIC		= "#74B7FF";
		public const string HTML_RARITY_RARE		= "#6CFF80";
		public const string HTML_RARITY_UNIQUE		= "#A58024";
		public const string HTML_RARITY_QUEST		= "#C9742E";
		public const string HTML_RARITY_ARTEFACT	= "#C697FF";
	}

	//===============================================================================
	//===============================================================================
	//===============================================================================

	public static class GuiInfobarColors
	{
		/// <summary>
		/// Float components in 0–1 with alpha left at the default of 1.
		/// </summary>
		public static readonly Color DAMAGE_PLAYER		= new Color(0.631f, 0.039f, 0.039f);
		public static readonly Color DAMAGE_NORMAL		= new Color(0.815f, 0.815f, 0.815f);
		public static readonly Color DAMAGE_LIGHTNING	= new Color(0.137f, 0.788f, 0.733f);
		public static readonly Color DAMAGE_POISON		= new Color(0.137f, 0.737f, 0.180f);
		public static readonly Color DAMAGE_FIRE		= new Color(1.000f, 0.588f, 0.000f);
		public static readonly Color DAMAGE_DARK		= new Color(0.619f, 0.000f, 0.694f);
		public static readonly Color DAMAGE_ICE			= new Color(0.000f, 0.400f, 1.000f);
		public static readonly Color DAMAGE_HEAL		= new Color(0.000f, 0.698f, 0.050f);
		/// <summary>
		/// Gold damage uses plain white.
		/// </summary>
		public static readonly Color DAMAGE_GOLD		= new Color(1.000f, 1.000f, 1.000f);
	}

	//===============================================================================
	//===============================================================================
	//===============================================================================

	public static class GuiCharacters
	{
		/// <summary>
		/// The same white at 0.2 alpha shows a dead character, and at full alpha an active one.
		/// </summary>
		public static readonly Color SELECTOR_DEATH		= new Color(1.000f, 1.000f, 1.000f, 0.2f);
		public static readonly Color SELECTOR_ACTIVE	= new Color(1.000f, 1.000f, 1.000f, 1.0f);
	}
}
