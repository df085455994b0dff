/*
 * Builds the game's hover pop-ups for items, gems, equipment slots, gifts, talents and attributes
 * through the GuiPopUp drawing API. Each Show method opens a pass with GuiPopUp.BeginDraw for a
 * popup index, adds drawables top to bottom, and finishes with EndDraw. Header rows are image
 * blocks: BeginImage opens a block, the title and text draws that follow go into it, and End
 * closes it; blocks can nest and must all be closed before EndDraw. The private Parse helpers turn
 * game data into colour-tagged strings with Utils.Color and localised text from GFLanguageManager,
 * and several report through out flags whether their row should be drawn at all. Item popups also
 * read live player, shop and rune state to show prices, enchant cost and stat differences against
 * what is equipped.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Text;
using UnityEngine;
/// <summary>
/// Holds only static members; the only stored values are the readonly layout constants declared at
/// the end of the class.
/// </summary>
public class GuiPopUpManager {
	/// <summary>
	/// Moves popup index 1 to the fixed offset in m_popupPositionCompareWindow1;
	/// HideCompareWindowPopUpBackgrounds works on the same pair of popups, 0 and 1.
	/// </summary>
	public static void SetPopUpPositionCompareWindow() {
		GuiPopUp.SetAnchoredPosition (m_popupPositionCompareWindow1, 1);
	}

	/// <summary>
	/// Hides one popup by index; the default of 0 matches the default popupIndex of ShowPopUpItem.
	/// </summary>
	public static void HidePopUp(int index = 0) {
		GuiPopUp.Hide (index);
	}

	/// <summary>
	/// Opens a draw pass and closes it at once with nothing added, which leaves an empty popup;
	/// ShowPopUpGift falls back to this when given a null node.
	/// </summary>
	public static void ShowPopUpEmpty() {
		GuiPopUp popup = GuiPopUp.BeginDraw ();
		popup.EndDraw ();
	}

	/// <summary>
	/// An omitted size is the zero vector and an omitted material is null; the showcase labels
	/// images drawn without a size as "preferred", while explicit sizes such as 32x32 are passed
	/// through unchanged.
	/// </summary>
	static GuiPopUpImage.Image MakeImage(Sprite sprite, Vector2 size = new Vector2(), Material material = null) {
		return new GuiPopUpImage.Image (sprite, size, material);
	}

	static GuiPopUpText.Text MakeText(string text, int size) {
		return new GuiPopUpText.Text (text, size);
	}

	/// <summary>
	/// Section header for the showcase: a space, DrawSeparator(2), a centred title at font size 29
	/// coloured with the fixed hex AC9175, a second DrawSeparator(2) and a closing space.
	/// </summary>
	static void DrawShowcaseTitle(GuiPopUp popup, string text) {
		popup.DrawSpace ();

		popup.DrawSeparator (2);
		popup.DrawTitle (MakeText (Utils.Color (text, "AC9175"), 29), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawSeparator (2);

		popup.DrawSpace ();
	}
	
	/// <summary>
	/// Demonstration pass that exercises every drawable kind with each alignment, with and without
	/// fixed sizes, spacing and one or two background images, then fills popups 1 and 2 as well so
	/// several popups can be seen at once.
	/// </summary>
	static void ShowPopUpShowcase() {
		GuiPopUp popup = GuiPopUp.BeginDraw ();

		Sprite sprite = GuiResources.Instance.popup_showcaseSprite;
		Sprite bg1 = GuiResources.Instance.popup_showcaseBg1Sprite;
		Sprite bg2 = GuiResources.Instance.popup_showcaseBg2Sprite;
		int fontSize = 20;

		DrawShowcaseTitle (popup, "Text");

		popup.DrawText (MakeText ("Left aligned Text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSpace (8);
		popup.DrawText (MakeText ("Center aligned Text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawSpace (8);
		popup.DrawText (MakeText ("Right aligned Text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Right);

		DrawShowcaseTitle (popup, "Title");

		popup.DrawTitle (MakeText ("Left aligned Title", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSpace (8);
		popup.DrawTitle (MakeText ("Center aligned Title", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawSpace (8);
		popup.DrawTitle (MakeText ("Right aligned Title", fontSize), GuiPopUpDrawable.HorizontalAlignment.Right);

		DrawShowcaseTitle (popup, "Text Image");

		// DrawTextImage overloads take the text, the image, then optionally a spacing value, a
		// TextAnchor and a background image, in that order, as the five calls below show.
		popup.DrawTextImage (MakeText ("Upper Left aligned TextImage", fontSize), MakeImage (sprite));
		popup.DrawSpace (8);
		popup.DrawTextImage (MakeText ("Middle Center aligned TextImage", fontSize), MakeImage (sprite), TextAnchor.MiddleCenter);
		popup.DrawSpace (8);
		popup.DrawTextImage (MakeText ("Upper Right aligned TextImage", fontSize), MakeImage (sprite), TextAnchor.UpperRight);
		popup.DrawSpace (8);
		popup.DrawTextImage (MakeText ("Middle Left aligned TextImage\nSpacing = 20", fontSize), MakeImage (sprite), 20, TextAnchor.MiddleLeft);
		popup.DrawSpace (8);
		popup.DrawTextImage (MakeText ("Middle Right aligned TextImage\nSpacing = 20\nBackground image - preferred\nSome text", fontSize), MakeImage (sprite), 20, TextAnchor.MiddleRight, MakeImage (bg2));

		DrawShowcaseTitle (popup, "Image");

		popup.DrawText (MakeText ("Left aligned - 32x32", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawImage(MakeImage (sprite, new Vector2(32, 32)), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSpace (8);
		popup.DrawText (MakeText ("Center aligned - preferred", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawImage(MakeImage (sprite), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawSpace (8);
		popup.DrawText (MakeText ("Right aligned - 96x96", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawImage(MakeImage (sprite, new Vector2(96, 96)), GuiPopUpDrawable.HorizontalAlignment.Right);

		DrawShowcaseTitle (popup, "Image With Backgrounds");

		popup.DrawText (MakeText ("Left aligned - 64x64, preferred", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		// DrawImage takes one or two optional background images after the alignment; the centred
		// call below passes a 64x64 first background and a second one with no size.
		popup.DrawImage (MakeImage (sprite, new Vector2(64, 64)), GuiPopUpDrawable.HorizontalAlignment.Left, MakeImage (bg2));
		popup.DrawSpace (8);
		popup.DrawText (MakeText ("Center aligned - 64x64, 64x64, preferred", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawImage (MakeImage (sprite, new Vector2(64, 64)), GuiPopUpDrawable.HorizontalAlignment.Center, MakeImage (bg1, new Vector2(64, 64)), MakeImage (bg2));
		popup.DrawSpace (8);
		popup.DrawText (MakeText ("Right aligned - all preferred", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawImage (MakeImage (sprite), GuiPopUpDrawable.HorizontalAlignment.Right, MakeImage (bg1), MakeImage (bg2));

		DrawShowcaseTitle (popup, "Image Flexible");

		// Every draw after BeginImage goes into that image block until the matching End; the
		// VerticalAlignment argument sets Upper, Middle or Lower placement and an optional int
		// before it sets spacing.
		popup.BeginImage (MakeImage (sprite), GuiPopUpDrawable.VerticalAlignment.Upper);
		popup.DrawText (MakeText ("Upper aligned", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		popup.DrawSpace (8);

		popup.BeginImage (MakeImage (sprite), 20, GuiPopUpDrawable.VerticalAlignment.Middle);
		popup.DrawText (MakeText ("Center aligned\nSpacing = 20", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		popup.DrawSpace (8);

		popup.BeginImage (MakeImage (sprite, new Vector2(32, 32)), GuiPopUpDrawable.VerticalAlignment.Lower);
		popup.DrawText (MakeText ("Lower aligned\n32x32", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		popup.DrawSpace (8);

		popup.BeginImage (MakeImage (sprite, new Vector2(32, 32)), 20, GuiPopUpDrawable.VerticalAlignment.Middle);
		popup.DrawText (MakeText ("Center aligned\n32x32\nSpacing = 20", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		DrawShowcaseTitle (popup, "Image With Background Flexible");

		popup.BeginImage (MakeImage (sprite), GuiPopUpDrawable.VerticalAlignment.Upper, MakeImage (bg1, new Vector2(64, 64)));
		popup.DrawText (MakeText ("Upper aligned\npreferred, 64x64", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		popup.DrawSpace (8);

		popup.BeginImage (MakeImage (sprite), GuiPopUpDrawable.VerticalAlignment.Middle, MakeImage (bg1), MakeImage (bg2));
		popup.DrawText (MakeText ("Center aligned\nAll preferred", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		popup.DrawSpace (8);

		popup.BeginImage (MakeImage (sprite, new Vector2(32, 32)), GuiPopUpDrawable.VerticalAlignment.Lower, MakeImage (bg1, new Vector2(64, 64)));
		popup.DrawText (MakeText ("Lower aligned\n32x32, 64x64", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		popup.DrawSpace (8);

		popup.BeginImage (MakeImage (sprite, new Vector2(64, 64)), 20, GuiPopUpDrawable.VerticalAlignment.Middle, MakeImage (bg1, new Vector2(64, 64)), MakeImage (bg2));
		popup.DrawText (MakeText ("Middle aligned\n64x64, 64x64, preferred\nSpacing = 20", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		DrawShowcaseTitle (popup, "Nested Flexible Layouts");

		// This outer block stays open across the two nested blocks below; their own End calls
		// close only the inner blocks, and the End before EndDraw closes this one.
		popup.BeginImage (MakeImage (sprite, new Vector2(64, 64)), 10, GuiPopUpDrawable.VerticalAlignment.Middle, MakeImage (bg1, new Vector2(64, 64)), MakeImage (bg2));
		popup.DrawText (MakeText ("Middle aligned\n64x64, 64x64, preferred\nSpacing = 10", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);

		popup.DrawSpace (8);

		popup.BeginImage (MakeImage (sprite, new Vector2(32, 32)), GuiPopUpDrawable.VerticalAlignment.Upper, MakeImage (bg1, new Vector2(64, 64)));
		popup.DrawText (MakeText ("Nested\nUpper aligned\n32x32, 64x64\nSome text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		popup.DrawSpace (8);

		popup.BeginImage (MakeImage (sprite), GuiPopUpDrawable.VerticalAlignment.Lower, MakeImage (bg1, new Vector2(64, 64)));
		popup.DrawText (MakeText ("Nested\nLower aligned\npreferred, 64x64\nSome text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		// Closes the outer block opened for "Nested Flexible Layouts"; the End calls must mirror
		// the BeginImage calls one to one before EndDraw runs.
		popup.End ();
		popup.EndDraw ();

		// Starts a separate pass on popup index 1 after popup 0 is finished; the pass for index 2
		// follows the same BeginDraw/EndDraw pairing.
		popup = GuiPopUp.BeginDraw (1);

		DrawShowcaseTitle (popup, "Text");

		popup.DrawText (MakeText ("Left aligned Text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSpace (8);
		popup.DrawText (MakeText ("Center aligned Text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawSpace (8);
		popup.DrawText (MakeText ("Right aligned Text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Right);

		popup.EndDraw ();

		popup = GuiPopUp.BeginDraw (2);
		popup.DrawText (MakeText ("Center aligned Text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Center);
		popup.DrawSpace (8);
		popup.DrawText (MakeText ("Right aligned Text", fontSize), GuiPopUpDrawable.HorizontalAlignment.Right);
		popup.EndDraw ();
	}

	/// <summary>
	/// Shown for an empty equipment slot: the slot icon at the default 64x64 with the standard
	/// background, a title naming the slot, and one fixed secondary-coloured line at font size 18.
	/// </summary>
	static public void ShowPopUpSlotDefault(Item.Slot slotType, Sprite slotIcon) {
		GuiPopUp popup = GuiPopUp.BeginDraw();
		
		string description;
		// Only element 0, the formatted slot title, is read here; element 1 of the returned array
		// is a fixed string.
		string[] slotParse = ParseSlotDefaults(slotType);
		description = Utils.Color(GFLanguageManager.GetTextValue(202813), ColorsConfig.GuiColors.SECONDARY);
		
		Sprite bg = GuiResources.Instance.popup_backgroundSprite;
		Sprite icon = slotIcon;
		
		popup.BeginImage (MakeImage(icon, m_defaultIconSize), GuiPopUpDrawable.VerticalAlignment.Middle, MakeImage(bg));
		popup.DrawTitle (MakeText(slotParse [0], m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (MakeText(description, 18), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();
		
		popup.EndDraw();
	}

	/// <summary>
	/// Builds the full item tooltip on popupIndex. All strings and flags are computed first, then
	/// drawn in a fixed order: header block, DLC line, level requirement, effect lines, rune lines
	/// or enchant row, stat comparison, description or rune preview, and character lines. A null
	/// item returns before BeginDraw, so no popup is opened.
	/// </summary>
	static public void ShowPopUpItem(Item item, Gem rune = null, int popupIndex = 0) {
		if (item == null) return;

		GuiPopUp popup = GuiPopUp.BeginDraw (popupIndex);

		// These flags are filled through out parameters by the Parse helpers below and decide
		// which optional rows are drawn; they start false so a row stays hidden unless its helper
		// turns it on.
		bool runes = false, manipulation = false, priceDescription = false, enchant = false, compareStats = false;
		bool toDrawUsableChars = false, drawDLC = false;
		EffectLines effects = new EffectLines();
		CompareAttributeLines statEffects = new CompareAttributeLines();

		// Quest-rarity items get no effect lines at all; for other items main stats come first,
		// then passive effects, then active effects, and that is the order they are listed in.
		if (item.itemRarity != Item.ItemRarity.QUEST) {
			effects.AddRange(ParseItemMainEffects(item));
			
			effects.AddRange(ParseItemPassiveEffects(item));

			effects.AddRange(ParseItemActiveEffects(item));
		}
		
		string itemManipulations = effects.MakeString(ColorsConfig.GuiColors.PRIMARY, ColorsConfig.GuiColors.PRIMARY_ACCENT);
		string itemName = Utils.Color(item.itemName.text, Utils.Colors.GetColors(item.itemRarity));
		string itemDescription = Utils.Color(item.itemDescription.text, ColorsConfig.GuiColors.SECONDARY);
		string itemCategory = ParseItemCategory(item);
		string itemLevel = ParseItemLevel(item);
		// ParseItemUsable sets toDrawUsableChars to true when the player cannot use this item, and
		// also when there is no player; the same flag later blocks the stat comparison.
		string itemUsableChars = Utils.Color(ParseItemUsable(item, out toDrawUsableChars), ColorsConfig.GuiColors.LOCKED);
		string itemNonUsableChars = ParseItemNonUsableChars(item);
		string itemDLC = ParseItemDLC (item, out drawDLC);
		ImageEffectLines runeManipulations = ParseItemRune(item, out runes);
		Color itemRuneColor = Utils.Colors.GetColors(item.itemRarity);
		string itemPrice = Utils.Color(ParseItemPrice(item, out priceDescription), ColorsConfig.GuiColors.PRIMARY_ACCENT);
		// When a rune is passed in, ParseItemTempRune returns its effect text and sets
		// manipulation, and that text takes the place of the item description near the bottom.
		string tempRune = ParseItemTempRune(item, rune, out manipulation);
		string itemEnchant = ParseItemEnchantPrice(item, out enchant);
		
		
		Sprite bg = GuiResources.Instance.popup_backgroundSprite;
		Sprite rarityBg = UtilsGui.GetItemRarityBackground(item.itemRarity);
		Sprite icon = item.icon;
		Sprite priceIcon = GuiResources.Instance.custom_priceSprite;
		Sprite runeIcon = GuiResources.Instance.popup_emptyRuneSlotSprite;
		
		// The comparison runs only when the item is usable by the current character or is a
		// soulstone, because ParseItemUsable clears toDrawUsableChars in just those cases.
		if (!toDrawUsableChars) {
			statEffects.AddRange(ParseItemCompareStats(item, out compareStats));
		}
		
		// Header block: the item icon at 64x64, then the rarity background drawn with the
		// premultiplied-alpha material, then the plain popup background as a second layer.
		popup.BeginImage (MakeImage(icon, m_defaultIconSize), GuiPopUpDrawable.VerticalAlignment.Middle, 
		                              MakeImage(rarityBg, new Vector2(), GuiResources.Instance.material_AlphaPremultiply), MakeImage(bg));
		popup.DrawTitle (MakeText(itemName, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (MakeText(itemCategory, 18), GuiPopUpDrawable.HorizontalAlignment.Left);

		// The price row sits inside the header block, so it appears under the category line, and
		// only when a shop is in buy or sell mode.
		if (priceDescription) {
			popup.DrawTextImage(
				MakeText(itemPrice, m_defaultDescriptionSize), 
				MakeImage(priceIcon), 6
				);
		}

		popup.End ();

		if (drawDLC) {
			popup.DrawText (MakeText (itemDLC, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		}

		popup.DrawText (MakeText(itemLevel, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		if (!string.IsNullOrEmpty (itemManipulations)) {
			popup.DrawText (MakeText(itemManipulations, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		}

		// runes is true exactly when runeManipulations has lines, so the branches exclude each
		// other: with no rune lines, the separator is drawn only if the enchant row follows; with
		// rune lines, the separator precedes them.
		if (runeManipulations.Count == 0 && enchant) {
			popup.DrawSeparator ();
		} else if (runes) {
			popup.DrawSeparator ();
			
			for (int i = 0; i < runeManipulations.Count; i++) {
				ImageEffectLine line = runeManipulations[i];
				
				// Each rune effect line gets its own 32x32 rune icon block, and its text and
				// parameters are both coloured with the item's rarity colour.
				popup.BeginImage (MakeImage(line.sprite, new Vector2(32, 32)), GuiPopUpDrawable.VerticalAlignment.Middle);
				popup.DrawText (MakeText(line.MakeString(itemRuneColor, itemRuneColor), m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
				
				popup.End ();
				
				// Adds a gap of 4 between rune lines but not after the last, so the block ends
				// flush with the next section.
				if (i != runeManipulations.Count - 1) {
					popup.DrawSpace(4);
				}
			}
		}

		// Enchant row: a 15x15 empty-rune-slot icon over a 32x32 emptySprite background, followed
		// by the enchant cost text with the price icon at spacing 6.
		if (enchant) {

			popup.BeginImage(MakeImage(runeIcon, new Vector2(15, 15)), 
			                 GuiPopUpDrawable.VerticalAlignment.Middle,
			                 MakeImage(GuiResources.Instance.emptySprite, new Vector2(32, 32)));

			popup.DrawTextImage(
				MakeText(itemEnchant, m_defaultDescriptionSize), 
				MakeImage(priceIcon), 6
				);
			
			popup.End();
		}

		// Comparison section: a separator, a header line, a 12 space, then one row per
		// CompareEffectLine with a 21x21 icon and its text in PRIMARY with the line's own
		// parameter colour.
		if (compareStats) {
			popup.DrawSeparator ();

			popup.DrawText (
				MakeText(Utils.Color(GFLanguageManager.GetText(203205), ColorsConfig.GuiColors.PRIMARY), m_defaultDescriptionSize), 
				GuiPopUpDrawable.HorizontalAlignment.Left);

			popup.DrawSpace (12);

			foreach (CompareEffectLine line in statEffects) {
				popup.BeginImage(MakeImage(line.img, new Vector2(21, 21)), 
				                 GuiPopUpDrawable.VerticalAlignment.Middle);
				
				popup.DrawText(MakeText(line.MakeString(ColorsConfig.GuiColors.PRIMARY, line.paramColor), m_defaultDescriptionSize), 
				               GuiPopUpDrawable.HorizontalAlignment.Left);
				
				popup.End ();
			}
		}
		
		// This separator is always drawn, so the description area is split off even when no rune,
		// enchant or comparison rows were added.
		popup.DrawSeparator ();
		
		// A rune preview takes priority over the item's own description; only one of the two is
		// ever shown.
		if (manipulation) {
			popup.DrawText (
				MakeText(tempRune, m_defaultDescriptionSize), 
				GuiPopUpDrawable.HorizontalAlignment.Left);
		} else {
			popup.DrawText (
				MakeText(itemDescription, m_defaultDescriptionSize), 
				GuiPopUpDrawable.HorizontalAlignment.Left);
		}
		
		popup.DrawSeparator ();
		
		// The "cannot use" line appears only when ParseItemUsable turned it on; the
		// learned-character list below is drawn in every case and may be empty.
		if (toDrawUsableChars) {
			popup.DrawText (
				MakeText(itemUsableChars, m_defaultDescriptionSize), 
				GuiPopUpDrawable.HorizontalAlignment.Left);
		}
		
		popup.DrawText (
			MakeText(itemNonUsableChars, m_defaultDescriptionSize), 
			GuiPopUpDrawable.HorizontalAlignment.Left);
		
		popup.EndDraw ();
	}
	
	/// <summary>
	/// Builds the gift tooltip: icon and name header with learned level, an optional warning when
	/// the next level is blocked, then description, effects, cooldown, mana cost, required levels
	/// and required skill points. Colouring of per-level values is delegated to GetParse with the
	/// node's condition callbacks.
	/// </summary>
	static public void ShowPopUpGift(GiftNode giftNode) {
		GuiPopUp popup = GuiPopUp.BeginDraw();
		
		if (giftNode == null) {
			ShowPopUpEmpty();
			return;
		}
		
		string giftName = Utils.Color(giftNode.displayName.text.ToUpper(), ColorsConfig.GuiColors.PRIMARY_ACCENT);
		string giftLearnedLevel = ParseGiftLearnedLevel(giftNode);
		string giftEffects = UtilsGui.GetSkillDescription(giftNode.skillId, giftNode.ConditionGiftLearned, ColorsConfig.GuiColors.PRIMARY_ACCENT, ColorsConfig.GuiColors.NOT_AVAILABLE);
		string giftDescription = Utils.Color(giftNode.displayDescription.text, ColorsConfig.GuiColors.SECONDARY);
		// The three required levels are formatted into one localised string, then GetParse colours
		// each tagged level through ConditionRequiredLevel.
		string giftLevel = GetParse(string.Format(GFLanguageManager.GetTextValue(6069), 
		                                          giftNode.skillRequiredLevel[0], 
		                                          giftNode.skillRequiredLevel[1], 
		                                          giftNode.skillRequiredLevel[2]),
		                            giftNode.ConditionRequiredLevel, 
		                            ColorsConfig.GuiColors.PRIMARY_ACCENT, 
		                            ColorsConfig.GuiColors.LOCKED,
		                            ColorsConfig.GuiColors.NOT_AVAILABLE);
		// When the node has fewer than three skills, missing levels repeat the first skill's
		// value; with cooldowns 10 and 8 the arguments become 10, 8, 10. ParseGiftCooldown then
		// collapses the text to one value if all skills share a cooldown.
		string giftLevelsCD = ParseGiftCooldown(GetParse(string.Format(GFLanguageManager.GetTextValue(18755), 
		                                                               giftNode.skills[0].DisplayCooldown, 
		                                                               giftNode.skills.Count > 1 ? giftNode.skills[1].DisplayCooldown : giftNode.skills[0].DisplayCooldown, 
		                                                               giftNode.skills.Count > 2 ? giftNode.skills[2].DisplayCooldown : giftNode.skills[0].DisplayCooldown),
		                                                giftNode.ConditionGiftLearned, 
		                                                ColorsConfig.GuiColors.PRIMARY_ACCENT, 
		                                                ColorsConfig.GuiColors.NOT_AVAILABLE,
		                                                ColorsConfig.GuiColors.NOT_AVAILABLE), giftNode);
		// Mana costs use the same fallback as cooldowns: with costs 5 and 8 the three arguments
		// are 5, 8, 5.
		string giftLevelsManaCost = GetParse(string.Format(GFLanguageManager.GetTextValue(18756), 
		                                                   giftNode.skills[0].manaCost, 
		                                                   giftNode.skills.Count > 1 ? giftNode.skills[1].manaCost : giftNode.skills[0].manaCost, 
		                                                   giftNode.skills.Count > 2 ? giftNode.skills[2].manaCost : giftNode.skills[0].manaCost),
		                                     giftNode.ConditionGiftLearned, 
		                                     ColorsConfig.GuiColors.PRIMARY_ACCENT, 
		                                     ColorsConfig.GuiColors.NOT_AVAILABLE,
		                                     ColorsConfig.GuiColors.NOT_AVAILABLE);
		// The skill point counts 1, 2 and 3 are wrapped in l1, l2 and l3 tags so GetParse can
		// colour each count through ConditionSkillPoint.
		string giftRequiredSkillPointsCount = GetParse(string.Format(
			GFLanguageManager.GetTextValue(202847), ("<l1>1</l1>/<l2>2</l2>/<l3>3</l3>")), 
		                                               giftNode.ConditionSkillPoint, 
		                                               ColorsConfig.GuiColors.PRIMARY_ACCENT, 
		                                               ColorsConfig.GuiColors.LOCKED,
		                                               ColorsConfig.GuiColors.NOT_AVAILABLE);

		string description = giftDescription;
		Sprite bg = GuiResources.Instance.popup_backgroundSprite;
		// Shows the icon of the current level, clamped to the first skill: skillLevel 0 and 1 both
		// use skills[0], skillLevel 2 uses skills[1].
		Sprite icon = giftNode.skills[Mathf.Max(0, giftNode.skillLevel - 1)].DisplayIcon;

		// Raising a gift from skillLevel n needs n + 1 points, so level 1 needs 2; at skillLevel 3
		// the check always passes.
		bool enoughSkillPoints = (giftNode.skillLevel + 1 <= Game.player.skillPoints || giftNode.skillLevel == 3);
		bool enoughLevelForNextLevel = true;
		// skillRequiredLevel[skillLevel] is the requirement of the next level; once every skill is
		// learned there is no next level and the check stays true.
		if (giftNode.skillLevel < giftNode.skills.Count) {
			enoughLevelForNextLevel = giftNode.skillRequiredLevel[giftNode.skillLevel] <= Game.player.level;
		}

		popup.BeginImage (MakeImage(icon, m_defaultIconSize), GuiPopUpDrawable.VerticalAlignment.Middle, MakeImage(bg));
		popup.DrawTitle (MakeText(giftName, m_defaultTitleSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (MakeText(giftLearnedLevel, 18), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();

		// A missing character level takes precedence over missing skill points, so at most one
		// warning line and separator is drawn.
		if (!enoughLevelForNextLevel) {
			popup.DrawSpace (12);
			popup.DrawText (
				MakeText(Utils.Color(string.Format(GFLanguageManager.GetText(203905), giftNode.skillRequiredLevel[giftNode.skillLevel]), ColorsConfig.GuiColors.LOCKED), m_defaultDescriptionSize),
				GuiPopUpDrawable.HorizontalAlignment.Left
				);
			popup.DrawSeparator ();
		} else if (!enoughSkillPoints) {
			popup.DrawSpace (12);
			popup.DrawText (
				MakeText(Utils.Color(GFLanguageManager.GetText(203902), ColorsConfig.GuiColors.LOCKED), m_defaultDescriptionSize),
				GuiPopUpDrawable.HorizontalAlignment.Left
			);
			popup.DrawSeparator ();
		}

		// The body always follows the same order with 12 spacing between groups: description,
		// separator, effects, cooldown and mana, then required levels and skill points.
		popup.DrawSpace (12);
		popup.DrawText (
			MakeText(description, m_defaultDescriptionSize), 
			GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSeparator ();
		popup.DrawSpace (12);
		popup.DrawText (
			MakeText(giftEffects, m_defaultDescriptionSize), 
			GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSpace (12);
		popup.DrawText (
			MakeText(giftLevelsCD, m_defaultDescriptionSize), 
			GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (
			MakeText(giftLevelsManaCost, m_defaultDescriptionSize), 
			GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSpace (12);
		popup.DrawText (
			MakeText(giftLevel, m_defaultDescriptionSize), 
			GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (
			MakeText(giftRequiredSkillPointsCount, m_defaultDescriptionSize), 
			GuiPopUpDrawable.HorizontalAlignment.Left);

		
		popup.EndDraw ();
	}
	
	/// <summary>
	/// Builds the talent tooltip from its name, description and four requirement lines: level,
	/// allowed classes, attribute condition and required talent, each coloured by the Parse helpers
	/// against the current player.
	/// </summary>
	static public void ShowPopUpTalent(TalentRPGSkill talent) {
		GuiPopUp popup = GuiPopUp.BeginDraw();
		string talentName = GFLanguageManager.GetTextValue(talent.skillName._key).ToUpper();
		string talentDescription = Utils.Color(GFLanguageManager.GetTextValue(talent.skillDescription._key), ColorsConfig.GuiColors.SECONDARY);
		string talentLevel = Utils.Color (ParseTalentLevel (talent.levelConditions), ColorsConfig.GuiColors.PRIMARY);
		string talentRequirements = Utils.Color(string.Format(GFLanguageManager.GetTextValue(200893)), 
		                                        ColorsConfig.GuiColors.PRIMARY);
		string talentClasses = ParseTalentClasses(talent);
		string talentAttributes = ParseTalentAttributes(talent);
		string talentReqTalent = ParseTalentRequiredTalent(talent);
		
		Sprite bg = GuiResources.Instance.popup_backgroundSprite;
		Sprite icon = talent.icon;
		
		
		popup.BeginImage (MakeImage(icon, m_defaultIconSize), GuiPopUpDrawable.VerticalAlignment.Middle, MakeImage(bg));
		popup.DrawTitle (MakeText(talentName, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();
		
		popup.DrawSpace ();
		popup.DrawText (MakeText(talentDescription, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSeparator ();
		popup.DrawSpace ();
		popup.DrawText (MakeText(talentRequirements, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (MakeText(talentLevel, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (MakeText(talentClasses, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (MakeText(talentAttributes, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (MakeText(talentReqTalent, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		

		popup.EndDraw ();
	}
	
	/// <summary>
	/// Tooltip for a talent slot with no talent, whose text depends only on the slot state and the
	/// level passed in.
	/// </summary>
	static public void ShowPopUpTalentDefault(GuiTalentSlot.TalentStates state, int level) {
		GuiPopUp popup = GuiPopUp.BeginDraw();
		
	
		string description = ParseTalentDescription(state, level);
		string talentRequirements = Utils.Color(string.Format(GFLanguageManager.GetTextValue(200892)), 
		                                        ColorsConfig.GuiColors.PRIMARY);
		
		popup.DrawSpace ();
		popup.DrawText (MakeText(description, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSeparator ();
		popup.DrawSpace ();
		popup.DrawText (MakeText(talentRequirements, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);

		
		popup.EndDraw ();
	}

	/// <summary>
	/// Tooltip for an active attribute effect: its icon in a header block with the effect name in
	/// upper case, then its description below the block.
	/// </summary>
	static public void ShowPopUpAttribute(RPGEffectStatus rPGEffectAttribute)
	{
		GuiPopUp popup = GuiPopUp.BeginDraw();
		
		Sprite bg = GuiResources.Instance.popup_backgroundSprite;
		
		string attributeName = Utils.Color(GFLanguageManager.GetTextValue(rPGEffectAttribute.effect.effectName._key).ToUpper(), ColorsConfig.GuiColors.PRIMARY_ACCENT);
		string attributeDesc = Utils.Color(GFLanguageManager.GetTextValue(rPGEffectAttribute.effect.effectDescription._key), ColorsConfig.GuiColors.SECONDARY);
		
		popup.BeginImage (MakeImage(rPGEffectAttribute.effect.icon, m_defaultIconSize), GuiPopUpDrawable.VerticalAlignment.Middle, MakeImage(bg));
		popup.DrawTitle (MakeText(attributeName, m_defaultTitleSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.End ();
		
		popup.DrawText (MakeText(attributeDesc, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		
		popup.EndDraw ();
	}
	
	/// <summary>
	/// Tooltip for a player attribute by type; the name and its parameter share the title line,
	/// followed by a 16 space and the description with its effect lines.
	/// </summary>
	static public void ShowPopUpAttribute(PlayerAttribute.Type attributeType) {
		GuiPopUp popup = GuiPopUp.BeginDraw();
		
		string attributeName = Utils.Color(ParseAttributeName(attributeType), ColorsConfig.GuiColors.PRIMARY_ACCENT);
		// The parameter is wrapped in an explicit size tag at the description size so it keeps
		// that size inside the title, whose size is set separately.
		string attributeParam = Utils.Size(Utils.Color(ParseAttributeParam(attributeType), ColorsConfig.GuiColors.PRIMARY_ACCENT), m_defaultDescriptionSize);
		string attributeDesc = Utils.Color(ParseAttributeDesc(attributeType), ColorsConfig.GuiColors.PRIMARY);
		
		popup.DrawTitle (MakeText(attributeName + attributeParam, m_defaultTitleSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawSpace (16);
		popup.DrawText (MakeText(attributeDesc, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		
		popup.EndDraw ();
	}

	/// <summary>
	/// Builds the gem tooltip: header block with icon, rarity background, name, quality and an
	/// optional shop price, then a separator and the effect list by item category. All text is
	/// built before BeginDraw, so a null gem returns without opening a popup.
	/// </summary>
	static public void ShowPopUpGem(Gem gem)
	{
		if (gem == null)
			return;
		
		bool drawPrice = false;
		
		string itemManipulations = ParseGemEffects(gem);
		string itemName = Utils.Color(gem.itemName.text, ColorsConfig.GuiColors.PRIMARY_ACCENT);
		string itemCategory = ParseGemQuality(gem);
		string itemPrice = ParseItemPrice(gem, out drawPrice);
		
		Sprite icon = gem.icon;
		Sprite bg = GuiResources.Instance.popup_backgroundSprite;
		Sprite rarityBg = UtilsGui.GetItemRarityBackground(gem.itemRarity);
		Sprite priceIcon = GuiResources.Instance.custom_priceSprite;
		
		GuiPopUp popup = GuiPopUp.BeginDraw();
		
		popup.BeginImage (MakeImage(icon, m_defaultIconSize), GuiPopUpDrawable.VerticalAlignment.Middle, MakeImage(rarityBg), MakeImage(bg));
		popup.DrawTitle (MakeText(itemName, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		popup.DrawText (MakeText(itemCategory, 18), GuiPopUpDrawable.HorizontalAlignment.Left);

		if (drawPrice) {
			popup.DrawTextImage(
				MakeText(itemPrice, m_defaultDescriptionSize), 
				MakeImage(priceIcon), 6
				);
		}
		
		popup.End ();
		
		popup.DrawSeparator ();
		// ParseGemEffects is called here without an item, so no category is matched against an
		// item to highlight.
		popup.DrawText (MakeText(itemManipulations, m_defaultDescriptionSize), GuiPopUpDrawable.HorizontalAlignment.Left);
		
		
		popup.EndDraw ();
	}
	
	/// <summary>
	/// Hides the default background of popups 0 and 1, the same pair that
	/// SetPopUpPositionCompareWindow positions.
	/// </summary>
	static public void HideCompareWindowPopUpBackgrounds() {
		GuiPopUp.HideDefaultBackground (0);
		GuiPopUp.HideDefaultBackground (1);
	}
	
	//	*************************************************************
	//	PARSE SLOT DEFAULTS
	//	*************************************************************
	
	static string[] ParseSlotDefaults(Item.Slot slot) {
		
		
		// Element 0 holds the localised slot title, built by formatting one shared template with
		// the slot name; a slot with no case here leaves element 0 null. Element 1 is always set
		// to a fixed string afterwards.
		string[] result = new string[2];
		switch (slot) {
		case Item.Slot.Mainhand:
			result[0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(200898)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Offhand:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(200899)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Body:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202800)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Helm:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202801)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Cloak:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202805)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Belt:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202804)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Hands:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202802)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Boots:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202803)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Amulet:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202808)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Soulstone:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(203901)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.RingL:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202806)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.RingR:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202807)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Gem:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202810)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		case Item.Slot.Inventory:
			result [0] = Utils.Color(string.Format(
				GFLanguageManager.GetTextValue(202812), 
				GFLanguageManager.GetTextValue(202811)), 
				ColorsConfig.GuiColors.PRIMARY_ACCENT);
			break;
		
		}
		
		result [1] = "Description";

		return result;
	}
	
	//	*************************************************************
	//	PARSE ITEM PARTS
	//	*************************************************************

	static CompareAttributeLines ParseItemCompareStats(Item item, out bool showTempCompare) {
		// showTempCompare stays false for consumables, keys, books, gold and other non-equipment
		// types; the stat numbers are still computed for those items, but ShowPopUpItem then skips
		// drawing them.
		showTempCompare = false;

		if (item.itemType != Item.ItemType.BOOK && item.itemType != Item.ItemType.GEM && item.itemType != Item.ItemType.GOLD && item.itemType != Item.ItemType.GOODS
		    && item.itemType != Item.ItemType.INGREDIENT && item.itemType != Item.ItemType.KEY && item.itemType != Item.ItemType.NOTE && item.itemType != Item.ItemType.POTION
		    && item.itemType != Item.ItemType.RECIPE && item.itemType != Item.ItemType.BOOK && item.itemType != Item.ItemType.MISCELLANEOUS && item.itemType != Item.ItemType.CANDY) {
			showTempCompare = true;
		}

		CompareAttributeLines lines = new CompareAttributeLines ();

		// Attack is scaled by 1.2 and rounded up both before and after, so differences are in
		// those scaled units: an original rating of 50 gives 60, and an after value of 55 gives
		// 66, a difference of +6.
		int attack = Mathf.CeilToInt((float)Game.player.attackRatingOriginal * 1.2f);
		int defence = Mathf.CeilToInt((float)Game.player.defenceRatingOriginal);
		int endurance = Mathf.CeilToInt ((float)Game.player.survivabilityOriginal);

		// The item's current slot is saved so the temporary slot change made for the stat
		// calculation can be undone afterwards.
		Item.Slot iSlot = Item.Slot.Inventory;
		iSlot = item.eqiuppedSlot;

		// The item is placed in the last selected slot only for the calculation, so
		// CalculateStatsForItems evaluates it as if it were equipped there.
		item.eqiuppedSlot = GuiSlots.Instance.lastSelectedItemSlot;
		Game.player.CalculateStatsForItems (new HashSet<Item> () { item }, new List<Item.Slot> () { GuiSlots.Instance.lastSelectedItemSlot }, true);
		
		// These after values must be read before the slot is restored below, because they depend
		// on the stats just calculated for the temporary slot.
		int attackAfter = Mathf.CeilToInt((float)Game.player.GetAttackRatingFor(item) * 1.2f);
		int defenceAfter = Mathf.CeilToInt((float)Game.player.defenceRating);
		int enduranceAfter = Mathf.CeilToInt ((float)Game.player.GetSurvivabilityFor (item));
		
		// Restores the saved slot so the tooltip leaves the item's slot as it was before the
		// calculation.
		item.eqiuppedSlot = iSlot;
		
		Sprite attackImg = null, armorImg = null, hpImg = null;
		string attackParam = string.Empty, armorParam = string.Empty, enduranceParam = string.Empty;
		Color attackColor = ColorsConfig.GuiColors.PRIMARY_ACCENT, 
		armorColor = ColorsConfig.GuiColors.PRIMARY_ACCENT, 
		enduranceColor = ColorsConfig.GuiColors.PRIMARY_ACCENT;
		
		// Each stat picks a worse, better or default icon and colour; the shown difference carries
		// its sign from ToString for losses and an added + for gains, so 60 to 56 shows " (-4)"
		// and 60 to 66 shows " (+6)".
		if (attackAfter < attack) {
			attackImg = GuiResources.Instance.itemAttackWorse;
			attackParam = " (" + (attackAfter - attack).ToString() + ")";
			attackColor = ColorsConfig.GuiColors.LOCKED;
		} else if (attackAfter > attack) {
			attackImg = GuiResources.Instance.itemAttackBetter;
			attackParam = " (+" + (attackAfter - attack).ToString() + ")";
			attackColor = ColorsConfig.GuiColors.COMPLETED;
		} else {
			attackImg = GuiResources.Instance.itemAttackDefault;
		}

		if (defenceAfter < defence) {
			armorImg = GuiResources.Instance.itemArmorWorse;
			armorParam = " (" + (defenceAfter - defence).ToString() + ")";
			armorColor = ColorsConfig.GuiColors.LOCKED;
		} else if (defenceAfter > defence) {
			armorImg = GuiResources.Instance.itemArmorBetter;
			armorParam = " (+" + (defenceAfter - defence).ToString() + ")";
			armorColor = ColorsConfig.GuiColors.COMPLETED;
		} else {
			armorImg = GuiResources.Instance.itemArmorDefault;
		}

		if (enduranceAfter < endurance) {
			hpImg = GuiResources.Instance.itemHealthWorse;
			enduranceParam = " (" + (enduranceAfter - endurance).ToString() + ")";
			enduranceColor = ColorsConfig.GuiColors.LOCKED;
		} else if (enduranceAfter > endurance) {
			hpImg = GuiResources.Instance.itemHealthBetter;
			enduranceParam = " (+" + (enduranceAfter - endurance).ToString() + ")";
			enduranceColor = ColorsConfig.GuiColors.COMPLETED;
		} else {
			hpImg = GuiResources.Instance.itemHealthDefault;
		}

		// Each line's template ends in {0}, which Param fills with the after value and its
		// bracketed difference, such as "66 (+6)".
		lines.Add(attackImg, GFLanguageManager.GetText(201713) + " {0}", attackColor).Param(attackAfter.ToString() + attackParam, false);
		lines.Add(armorImg, GFLanguageManager.GetText(201730) + " {0}", armorColor).Param(defenceAfter.ToString() + armorParam, false);
		lines.Add(hpImg, GFLanguageManager.GetText(201748) + " {0}", enduranceColor).Param(enduranceAfter.ToString() + enduranceParam, false);

		return lines;
	}

	/// <summary>
	/// Checks run in this order and the first match wins, so an item flagged as both weapon and
	/// armor is shown with weapon stats; anything else gets an empty list.
	/// </summary>
	static EffectLines ParseItemMainEffects(Item item)
	{
		if (item.isWeapon) {
			return ParseItemWeaponStats(item);
		} else if (item.isSoulstone) {
			return ParseItemSoulstoneStats (item);
		} else if (item.isArmor || item.isCloth) {
			return ParseItemArmorStats(item);
		} else if (item.isShield) {
			return ParseItemShieldStats(item);
		} else {
			return new EffectLines();
		}
	}

	static EffectLines ParseItemShieldStats(Item item)
	{
		// Compares against whatever the player has equipped in the same slot type; without a
		// player or an equipped item the compare list is null and only the item's own armor values
		// are parsed.
		Item compareItem = (Game.player != null) ? Game.player.GetEquippedItem (item.slotType) : null;
		List<RPGEffect> compareMods = (compareItem != null) ? compareItem.effectsPassive : null;
		EffectLines effects = UtilsGui.ParseMainRpgValues (item.effectsPassive, compareMods, RPGEffectAttribute.RPGAttributeType.AddArmor);
		return effects;
	}

	static EffectLines ParseItemArmorStats(Item item)
	{
		Item compareItem = (Game.player != null) ? Game.player.GetEquippedItem (item.slotType) : null;
		List<RPGEffect> compareMods = (compareItem != null) ? compareItem.effectsPassive : null;
		EffectLines effects = UtilsGui.ParseMainRpgValues (item.effectsPassive, compareMods, RPGEffectAttribute.RPGAttributeType.AddArmor);

		return effects;
	}
	
	/// <summary>
	/// Soulstone stats are charges, heal, mana and cooldown; when something is equipped in the same
	/// slot, each value gets a difference suffix from GetDiffValueText appended to it.
	/// </summary>
	static EffectLines ParseItemSoulstoneStats(Item item) {
		Item compareItem = (Game.player != null) ? Game.player.GetEquippedItem(item.slotType) : null;
		EffectLines effects = new EffectLines();

		string charges = item.maxCharges.ToString();
		string hp = item.healValue.ToString();
		string mp = item.manaValue.ToString();
		string cd = item.cooldown.ToString();

		if (compareItem != null) {
			charges += UtilsGui.GetDiffValueText((int) (item.maxCharges - compareItem.maxCharges), true);
			hp += UtilsGui.GetDiffValueText (item.healValue - compareItem.healValue, true);
			mp +=UtilsGui.GetDiffValueText (item.manaValue - compareItem.manaValue, true);
			// Cooldowns are truncated to int before subtracting, so 2.7 against 1.9 gives 2 - 1 =
			// 1; this line also passes false where the other three pass true.
			cd += UtilsGui.GetDiffValueText ((int)item.cooldown - (int)compareItem.cooldown, false);
		}

		effects.Add (200616).Param(charges, false);
		effects.Add (200617).Param(hp, false);
		effects.Add (200618).Param(mp, false);
		effects.Add (200014).Param(cd, false);
		return effects;
	}
	
	static EffectLines ParseItemWeaponStats(Item item) {
		Item compareItem = (Game.player != null) ? Game.player.GetEquippedItem(item.slotType) : null;
		List<RPGEffect> compareMods = (compareItem != null) ? compareItem.effectsPassive : null;
		EffectLines effects = UtilsGui.ParseMainRpgValues (item.effectsPassive, compareMods, RPGEffectAttribute.RPGAttributeType.AddDamage);
		
		// -1 marks that nothing is equipped, so the attack-time difference is added only when a
		// real compared value of zero or more exists.
		float compareValue = (compareItem != null) ? compareItem.itemBat : -1;
		string itemBat = UtilsGui.SFormatSecond(item.itemBat);
		if (compareValue >= 0) {
			float batDiff = item.itemBat - compareValue;
			// The attack-time difference is formatted with two decimals and a 0.01 threshold; for
			// 1.5 against 1.2 the difference passed in is 0.3.
			itemBat += UtilsGui.GetDiffValueText(batDiff, "F2", 0.01f, false);
		}
		// Weapon lines run damage first, then attack time, then critical chance and critical
		// multiplier, matching the order of these calls.
		effects.Add (90022).Param(itemBat, false);
		
		effects.AddRange(UtilsGui.ParseMainRpgValues (item.effectsPassive, compareMods, 
                                                      RPGEffectAttribute.RPGAttributeType.SetCriticalChance));

		effects.AddRange(UtilsGui.ParseMainRpgValues (item.effectsPassive, compareMods, 
		                                              RPGEffectAttribute.RPGAttributeType.SetCriticalMultiplier));
		
		return effects;
	}

	static EffectLines ParseItemPassiveEffects(Item item)
	{
		return UtilsGui.ParseRpgEffestNew (item.effectsPassive);
	}

	static EffectLines ParseItemActiveEffects(Item item)
	{
		return UtilsGui.ParseRpgEffestNew (item.effectsActive);
	}
	
	/// <summary>
	/// Only preorder items get a line; None clears the flag, and any other DLC type returns an
	/// empty string with the flag still true.
	/// </summary>
	static string ParseItemDLC(Item item, out bool showDLCInfo)
	{
		showDLCInfo = true;
		switch (item.dlcType) {
			case Item.DLCType.None:
				showDLCInfo = false;
				return string.Empty;
			case Item.DLCType.Preorder:
				return string.Format(
					Utils.Color(GFLanguageManager.GetTextValue(203917), ColorsConfig.GuiColors.TEXT_DLC)
					);
			default:
				return string.Empty;
		}
	}
	
	/// <summary>
	/// Returns nothing when the item has no level requirement; otherwise the requirement is
	/// LOCKED-coloured when it is above the player's level and PRIMARY-coloured when it is equal or
	/// lower.
	/// </summary>
	static string ParseItemLevel(Item item)
	{
		if (item.requiredLvl > 0) {
			if (item.requiredLvl > Game.player.level) {
				return string.Format(
					Utils.Color(GFLanguageManager.GetTextValue(90048), ColorsConfig.GuiColors.LOCKED), 
					Utils.Color(item.requiredLvl.ToString(), ColorsConfig.GuiColors.LOCKED));
			} else {
				return string.Format(
					Utils.Color(GFLanguageManager.GetTextValue(90048), ColorsConfig.GuiColors.PRIMARY), 
					Utils.Color(item.requiredLvl.ToString(), ColorsConfig.GuiColors.PRIMARY));
			}
		}
		
		return string.Empty;
	}
	
	/// <summary>
	/// Builds "rarity, type": the localised rarity name, a comma, then every type name whose check
	/// matches. The checks are independent ifs, so quest rarity or the RingL slot can add text
	/// after a type name.
	/// </summary>
	static string ParseItemCategory(Item item)
	{
		string rarity = string.Empty;
		switch (item.itemRarity) {
		case Item.ItemRarity.COMMON:
		case Item.ItemRarity.QUEST:
		case Item.ItemRarity.NONE:
			rarity = Utils.Color(GFLanguageManager.GetText(200024), Utils.Colors.GetColors(item.itemRarity));
			break;
		case Item.ItemRarity.MAGIC:
			rarity = Utils.Color(GFLanguageManager.GetText(203599), Utils.Colors.GetColors(item.itemRarity));
			break;
		case Item.ItemRarity.UNIQUE:
			rarity = Utils.Color(GFLanguageManager.GetText(202867), Utils.Colors.GetColors(item.itemRarity));
			break;
		case Item.ItemRarity.RARE:
			rarity = Utils.Color(GFLanguageManager.GetText(203700), Utils.Colors.GetColors(item.itemRarity));
			break;
		case Item.ItemRarity.ARTEFACT:
			rarity = Utils.Color(GFLanguageManager.GetText(203701), Utils.Colors.GetColors(item.itemRarity));
			break;
		default:
			break;
		}

		// The comma is appended even when rarity matched no case and stayed empty.
		string result = Utils.Color(rarity + ", ", Utils.Colors.GetColors(item.itemRarity));

		if (item.itemType == Item.ItemType.LIGHT_BLADE || item.itemType == Item.ItemType.LIGHT_BLADE_ASSASSIN) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2608), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.HEAVY_BLADE || item.itemType == Item.ItemType.HEAVY_BLADE_KALIG) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2610), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.LIGHT_BLUNT) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2609), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.HEAVY_BLUNT) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2611), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.HEAVY_BOW) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2613), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.LIGHT_BOW || item.itemType == Item.ItemType.LIGHT_BOW_JASKER) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2612), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.STAFF || item.itemType == Item.ItemType.STAFF_EVIA) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2614), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.LIGHT_ARMOR) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2600), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.HEAVY_ARMOR || item.itemType == Item.ItemType.HEAVY_ARMOR_EVIA || item.itemType == Item.ItemType.HEAVY_ARMOR_JASKER || item.itemType == Item.ItemType.HEAVY_ARMOR_KALIG || item.itemType == Item.ItemType.HEAVY_ARMOR_TIER1 || item.itemType == Item.ItemType.HEAVY_ARMOR_TIER2) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2601), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.HEAVY_SHIELD) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2616), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.LIGHT_SHIELD) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2615), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.BELT) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2619), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemRarity == Item.ItemRarity.QUEST) {
			result += Utils.Color(GFLanguageManager.GetTextValue(200011), Utils.Colors.GetColors(item.itemRarity));
		}
		
		// This check uses the slot type rather than the item type, so any item whose slot is RingL
		// gets this text.
		if (item.slotType == Item.Slot.RingL) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2617), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.LIGHT_HELM) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2606), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.HEAVY_HELM || item.itemType == Item.ItemType.HEAVY_HELM_EVIA || item.itemType == Item.ItemType.HEAVY_HELM_JASKER || item.itemType == Item.ItemType.HEAVY_HELM_KALIG || item.itemType == Item.ItemType.HEAVY_HELM_TIER1 || item.itemType == Item.ItemType.HEAVY_HELM_TIER2 || item.itemType == Item.ItemType.HEAVY_HELM_SPECIAL) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2607), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.LIGHT_BOOTS) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2602), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.HEAVY_BOOTS || item.itemType == Item.ItemType.HEAVY_BOOTS_EVIA || item.itemType == Item.ItemType.HEAVY_BOOTS_JASKER || item.itemType == Item.ItemType.HEAVY_BOOTS_KALIG || item.itemType == Item.ItemType.HEAVY_BOOTS_TIER1 || item.itemType == Item.ItemType.HEAVY_BOOTS_TIER2) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2603), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.LIGHT_GLOVES) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2604), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.HEAVY_GLOVES || item.itemType == Item.ItemType.HEAVY_GLOVES_EVIA || item.itemType == Item.ItemType.HEAVY_GLOVES_JASKER || item.itemType == Item.ItemType.HEAVY_GLOVES_KALIG || item.itemType == Item.ItemType.HEAVY_GLOVES_TIER1 || item.itemType == Item.ItemType.HEAVY_GLOVES_TIER2) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2605), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.NECKLACE) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2618), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.CLOAK) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2620), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.FIST) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2627), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.RUNE_MELEE) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2629), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.RUNE_RANGED) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2630), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.RUNE_MAGIC) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2628), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.RUNE_BODY) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2631), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.RUNE_ACCESSORIES) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2632), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.IRONCLAD_ARMOR) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2635), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.ISHKAI_BODY) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2636), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.ISHKAI_HEAD) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2637), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.RUNE_HELM) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2638), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.RUNE_COLLAR) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2639), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.RUNE_RING) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2640), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.SEBEKAN_HEAD) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2641), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.SEBEKAN_BODY) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2642), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.WASP_BODY) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2646), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.WASP_PINCER) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2647), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.WOOD_BODY) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2644), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.WOOD_HANDS) {
			result += Utils.Color(GFLanguageManager.GetTextValue(2645), Utils.Colors.GetColors(item.itemRarity));
		}
		
		if (item.itemType == Item.ItemType.SOULSTONE) {
			result += Utils.Color (GFLanguageManager.GetTextValue (200883), Utils.Colors.GetColors (item.itemRarity));
		}
		
		return result;
	}
	
	/// <summary>
	/// showUsable starts true and is cleared only when the item can be used or is a soulstone;
	/// without a player it stays true while the text is empty, so ShowPopUpItem draws an empty line
	/// and skips the comparison.
	/// </summary>
	static string ParseItemUsable(Item item, out bool showUsable)
	{
		showUsable = true;
		if (Game.player != null) {
			if (Utils.CanUseItemType(item, Utils.PlayableCharacters.None) || item.itemType == Item.ItemType.SOULSTONE) {
				showUsable = false;
				return string.Empty;
			}
			// The template receives the current player's display name.
			return string.Format(GFLanguageManager.GetTextValue(202840), Game.player.displayName.text);
		} else {
			return string.Empty;		
		}
	}
	
	/// <summary>
	/// Lists, under a heading, the display names of characters returned by
	/// GetUsableCharactersForItem that PlayerManager reports as learned; quest items and soulstones
	/// get nothing.
	/// </summary>
	static string ParseItemNonUsableChars(Item item)
	{
		if (item.itemRarity == Item.ItemRarity.QUEST || item.itemType == Item.ItemType.SOULSTONE) {
			return string.Empty;
		}
		
		List<string> usableChars = Utils.GetUsableCharactersForItem (item);
		string nonUsableChars = string.Empty;
		
		// Rings, belts, cloaks and necklaces skip the character loop and always return the same
		// heading with one fixed entry.
		if (item.itemType == Item.ItemType.RING || item.itemType == Item.ItemType.BELT || item.itemType == Item.ItemType.CLOAK
		   || item.itemType == Item.ItemType.NECKLACE) {
			return Utils.Color("\n" + GFLanguageManager.GetTextValue(1754) + "\n - " + GFLanguageManager.GetTextValue(18860), ColorsConfig.GuiColors.PRIMARY);
		}

		// Each learned character adds a new line starting with " - ", so two learned characters
		// give the heading followed by two dash lines.
		for (int i = 0; i < usableChars.Count; i++)
		{
			if (PlayerManager.IsPlayerLearned(usableChars[i]))
			{
				nonUsableChars += "\n - " + GFLanguageManager.GetTextValue(Utils.GetPlayerDisplayName(usableChars[i]));
			}
		}
		
		// When no listed character is learned, the heading is left out and an empty string is
		// returned.
		if (nonUsableChars != string.Empty)
		{
			return Utils.Color("\n" + GFLanguageManager.GetTextValue(1754) + nonUsableChars, ColorsConfig.GuiColors.PRIMARY);
		} else {
			return string.Empty;
		}
	}
	
	/// <summary>
	/// Collects display lines for every rune on the item, from both its passive effect and its
	/// to-target effect, and tags each line with that rune's sprite; showRunes is true only when at
	/// least one line came out.
	/// </summary>
	static ImageEffectLines ParseItemRune(Item item, out bool showRunes)
	{
		showRunes = false;
		
		ImageEffectLines runeManipulations = new ImageEffectLines ();
		foreach (Gem.GemType runeType in item.runes) {
			// The sprite falls back to null when RuneManager has no instance; the two effect
			// lookups below call the instance directly.
			Sprite sprite = RuneManager.Instance != null ? RuneManager.Instance.GetRuneSprite (runeType) : null;
			
			EffectLines line1 = UtilsGui.ParseRpgEffestNew (new List<RPGEffect>{RuneManager.Instance.GetPassiveRPGEffectItem(runeType, item)}, true);
			EffectLines line2 = UtilsGui.ParseRpgEffestNew (new List<RPGEffect>{RuneManager.Instance.GetToTargetRPGEffectItem(runeType, item)}, true);

			foreach (EffectLine line in line1) {
				runeManipulations.Add (line, sprite);
			}

			foreach (EffectLine line in line2) {
				runeManipulations.Add (line, sprite);
			}
		}
		
		if (runeManipulations.Count > 0) {
			showRunes = true;
		}

		return runeManipulations;
	}
	
	/// <summary>
	/// Returns a price only while a shop is open in buy or sell mode: the buy price in buy mode,
	/// otherwise the sell price, rounded up. Quest items show nothing while selling, and nothing is
	/// shown when no shop has been opened.
	/// </summary>
	static string ParseItemPrice(IItem item, out bool showPrice)
	{
		showPrice = false;
		
		if (GuiMain.Instance.shopSellEnabled && item.itemRarity == Item.ItemRarity.QUEST) {
			return string.Empty;
		}
		
		string price = string.Empty;
		
		
		if (item != null) {		
			// multiplikator is fixed at 1 and reduceShopsTradeLevelPrice at true, so the price is
			// the rounded shop price and the colour check below always runs.
			uint multiplikator = 1;
			bool reduceShopsTradeLevelPrice = true;
			
			if (ShopsManager.Instance.lastOpenedShop != null) {
				if (GuiMain.Instance != null) {
					
					if (GuiMain.Instance.shopBuyEnabled || GuiMain.Instance.shopSellEnabled ) {
						
						showPrice = true;
						
						bool buyMode = GuiMain.Instance.shopBuyEnabled;
						// The shop price is rounded up before multiplying, so a buy price of 12.2
						// becomes 13.
						double priceDouble = Math.Ceiling(buyMode ? ShopsManager.Instance.lastOpenedShop.GetBuyPrice(item) 
						                                  : ShopsManager.Instance.lastOpenedShop.GetSellPrice(item)) * multiplikator;
						price = priceDouble.ToString();
						bool enoughGold = GameStats.EnoughMaterial((uint)priceDouble);
						Color color = ColorsConfig.GuiColors.PRIMARY_ACCENT;
						
						if (reduceShopsTradeLevelPrice) {
							// Only buy mode can turn the price LOCKED, when the player lacks the
							// gold for it; sell prices always use the accent colour.
							if (buyMode && !enoughGold) {
								color = ColorsConfig.GuiColors.LOCKED;
							}
						}
						
						price = Utils.Color(price, color);
					}
				}
			} else {
				return string.Empty;
			}
		}
		return price;
	}

	/// <summary>
	/// Shows the cost of adding a rune. There is no row when the item is missing, all its rune
	/// slots are filled, it is artefact or quest rarity, or a shop is open.
	/// </summary>
	static string ParseItemEnchantPrice(Item item, out bool showEnchantPrice)
	{
		showEnchantPrice = false;
		
		if (!item || item.runes.Count >= item.RuneCount || item.itemRarity == IItem.ItemRarity.ARTEFACT
		    || item.itemRarity == IItem.ItemRarity.QUEST
		    || GuiMain.Instance && GuiMain.Instance.shopOpen) {
			return string.Empty;
		}
		
		double modifier = 0;
		
		if (!item) {
			return string.Empty;
		}
		
		// The cost factor grows with runes already placed: 0.05, 0.2, 0.6, and 1.2 for three or
		// more. For priceGold 1000 and a multiplier of 1 the costs are 50, 200, 600 and 1200.
		if (item.runes.Count == 0) {
			modifier = 0.05;
		} else if(item.runes.Count == 1) {
			modifier = 0.2;
		} else if (item.runes.Count == 2) {
			modifier = 0.6;
		} else {
			modifier = 1.2;
		}
		
		double price = Math.Ceiling(item.priceGold *
		                            modifier * Game.dreamPlayer.enchantPriceMultiplier);
		// The cost turns LOCKED when the player lacks enough material for it; the value is rounded
		// up before this check.
		bool enoughMaterial = GameStats.EnoughMaterial((uint)price);
		Color priceColor = (enoughMaterial) ?  ColorsConfig.GuiColors.PRIMARY_ACCENT 
			: ColorsConfig.GuiColors.LOCKED;
		
		showEnchantPrice = true;
		
		return string.Format(Utils.Color(GFLanguageManager.GetTextValue(203719), ColorsConfig.GuiColors.PRIMARY), 
		                     Utils.Color(price.ToString(), priceColor));
	}
	
	/// <summary>
	/// The preview flag is set whenever ParseGemEffects returns text, which happens for any
	/// non-null rune because that method always adds category labels.
	/// </summary>
	static string ParseItemTempRune(Item item, Gem rune, out bool showTempRune)
	{
		string replace = ParseGemEffects(rune, item);
		showTempRune = !string.IsNullOrEmpty(replace);
		return replace;
	}

	/// <summary>
	/// Replaces the markup tags in parseText with colour tags. Each tag name is looked up in the
	/// skill tree's formatingFlags, and its position there is passed to condition: 1 picks the
	/// positive colour, 2 the neutral colour, anything else the negative colour. Closing tags
	/// become /color, and the whole result is wrapped in PRIMARY.
	/// </summary>
	public static string GetParse(string parseText, Func<int, int> condition, Color isPositiveConditionColor, Color isNegativeConditionColor, Color isNeutralConditionColor)
	{
		// The lazy pattern matches each bracketed tag separately, so "<l1>1</l1>" yields two
		// matches, "l1" and "/l1", instead of one long match.
		Regex parser = new Regex (@"\<(.+?)\>");
		MatchCollection matches = parser.Matches (parseText);
		StringBuilder runText = new StringBuilder (parseText);
		
		int indexOffset = 0;
		
		foreach (Match match in matches) {
			// Text inside a tag is split on '=', and each piece is compared with the flag names on
			// its own.
			string[] tags = match.Groups[1].Value.Split('=');
			
			for (int i = 0; i < tags.Length; i++) {
				
				
				int ind = 0;
				// ind is the flag's position in formatingFlags and is what condition receives, so
				// the order of that list decides which callback index each tag uses.
				foreach (string tag in GuiMain.Instance.skillTree.formatingFlags) {
					if (tags[i] == tag) {
						
						
						string replace = "color=#" + ColorUtility.ToHtmlStringRGBA((condition(ind) == 1) ? isPositiveConditionColor : isNegativeConditionColor);
						if (condition(ind) == 2) {
							replace = "color=#" + ColorUtility.ToHtmlStringRGBA(isNeutralConditionColor);
						}
						
						// Match positions were taken from the unchanged text, so indexOffset
						// tracks the growth from earlier edits. "color=#" plus the 8 RGBA hex
						// digits is 15 characters, so replacing a 2-character tag such as l1 adds
						// 13 to the offset.
						runText.Replace(tag, replace, match.Index + indexOffset, match.Length);
						if (tag.Length != replace.ToString().Length) {
							indexOffset += replace.Length - tag.Length;
						}
					}
					
					string replace2 = "/" + tag;
					if (tags[i] == replace2) {
						// A closing tag such as /l1 becomes /color, which adds 3 characters to the
						// offset.
						runText.Replace(replace2, "/color", match.Index + indexOffset, match.Length);
						if (replace2.Length != "/color".Length) {
							indexOffset += "/color".Length - replace2.Length;
						}
					}
					
					ind++;
				}
			}
		}
		
		return Utils.Color(runText.ToString(), ColorsConfig.GuiColors.PRIMARY);
	}
	
	/// <summary>
	/// Builds "label level/total", where total is the number of required levels. The total is
	/// greyed as not available until skillLevel reaches it, so 1 of 3 shows "1" accented and "/3"
	/// greyed, and 3 of 3 shows both accented.
	/// </summary>
	public static string ParseGiftLearnedLevel(GiftNode giftNode)
	{
		string learnedLevel = Utils.Color(GFLanguageManager.GetTextValue(90010), 
		                                  ColorsConfig.GuiColors.PRIMARY);

		learnedLevel = learnedLevel + " " + Utils.Color(giftNode.skillLevel.ToString(), ColorsConfig.GuiColors.PRIMARY_ACCENT);

		if (giftNode.skillLevel < giftNode.skillRequiredLevel.Length) {
			learnedLevel = learnedLevel + Utils.Color("/" + giftNode.skillRequiredLevel.Length, ColorsConfig.GuiColors.NOT_AVAILABLE);
		} else {
			learnedLevel = learnedLevel + Utils.Color("/" + giftNode.skillRequiredLevel.Length, ColorsConfig.GuiColors.PRIMARY_ACCENT);
		}
		return learnedLevel;
	}
	
	/// <summary>
	/// When every skill level shares one cooldown, the per-level text is replaced by a single
	/// value, so 10, 10, 10 becomes one "10". The value is accented when the gift is learned and
	/// greyed otherwise; any differing cooldown keeps the text that was passed in.
	/// </summary>
	public static string ParseGiftCooldown(string value, GiftNode giftNode)
	{
		bool replace = true;
		float dummy = 0;
		
		for (int i = 0; i < giftNode.skills.Count; i++) {
			if (i == 0) {
				dummy = giftNode.skills[0].DisplayCooldown;
			}
			if (i > 0) {
				if (dummy != giftNode.skills[i].DisplayCooldown) {
					replace = false;
					break;
				}
			}
		}
		if (replace) {
			value = Utils.Color(string.Format(GFLanguageManager.GetTextValue(200014),
			                                  Utils.Color(giftNode.skills[0].DisplayCooldown.ToString(), (giftNode.learned ? ColorsConfig.GuiColors.PRIMARY_ACCENT : ColorsConfig.GuiColors.NOT_AVAILABLE))), 
			                    ColorsConfig.GuiColors.PRIMARY);
		}
		return value;
	}

	/// <summary>
	/// A locked slot shows the level it unlocks at, coloured LOCKED; any other state shows one
	/// fixed secondary-coloured text.
	/// </summary>
	static string ParseTalentDescription(GuiTalentSlot.TalentStates state, int level)
	{
		string result = string.Empty;

		if (state == GuiTalentSlot.TalentStates.Locked) {
			result += Utils.Color(string.Format(GFLanguageManager.GetTextValue(200890), level.ToString()), 
			                      ColorsConfig.GuiColors.LOCKED);
		} else {
			result += string.Format(Utils.Color(GFLanguageManager.GetTextValue(200891), ColorsConfig.GuiColors.SECONDARY));
		}
		return result;
	}

	/// <summary>
	/// A level of 0 is shown as "-", and because any player level is at least 0 it is then always
	/// PRIMARY-coloured; otherwise the value is LOCKED-coloured while the player is below it.
	/// </summary>
	static string ParseTalentLevel(int level)
	{
		string param = level.ToString ();
		if (level == 0) {
			param = "-";
		}

		if (Game.player.level >= level) {
			return string.Format (GFLanguageManager.GetTextValue (200894),
                Utils.Color (param, ColorsConfig.GuiColors.PRIMARY));
		} else {
			return string.Format (GFLanguageManager.GetTextValue (200894),
                Utils.Color (param, ColorsConfig.GuiColors.LOCKED));		
		}
	}

	/// <summary>
	/// With no invalid classes, one fixed text is shown. Otherwise the four classes are listed in a
	/// fixed order, the invalid ones are removed, and the remaining names are joined with ", ":
	/// invalid Mage gives the Devourer, Hunter and Warrior names in that order.
	/// </summary>
	static string ParseTalentClasses(TalentRPGSkill talent)
	{
		string talentClass = Utils.Color(GFLanguageManager.GetTextValue(200000), ColorsConfig.GuiColors.PRIMARY);
		if (talent.invalidClassList.Length > 0){
			talentClass = string.Empty;

			List<PlayerController.CharacterClass> talentClasses = new List<PlayerController.CharacterClass> ();
			talentClasses.Add (PlayerController.CharacterClass.Devourer);
			talentClasses.Add (PlayerController.CharacterClass.Hunter);
			talentClasses.Add (PlayerController.CharacterClass.Mage);
			talentClasses.Add (PlayerController.CharacterClass.Warrior);

			for (int i = 0; i < talent.invalidClassList.Length; i++) {
				talentClasses.Remove(talent.invalidClassList[i]);
			}

			for(int i = 0; i < talentClasses.Count; i++)
			{
				switch(talentClasses[i])
				{
					case PlayerController.CharacterClass.Devourer:
						talentClass += GFLanguageManager.GetTextValue(201709);
						break;
					case PlayerController.CharacterClass.Hunter:
						talentClass += GFLanguageManager.GetTextValue(201707);
						break;
					case PlayerController.CharacterClass.Mage:
						talentClass += GFLanguageManager.GetTextValue(201708);
						break;
					case PlayerController.CharacterClass.Warrior:
						talentClass += GFLanguageManager.GetTextValue(201706);
						break;
				}
				if(i < talentClasses.Count - 1)
				{
					talentClass += ", ";
				}
			}
		}
		
		return Utils.Color(string.Format(GFLanguageManager.GetTextValue(200895), 
		                          talentClass), ColorsConfig.GuiColors.PRIMARY);
	}
	
	/// <summary>
	/// Shows a required attribute value, coloured LOCKED when it is above the player's current stat
	/// and PRIMARY otherwise, or "-" when the talent has no matching condition.
	/// </summary>
	static string ParseTalentAttributes(TalentRPGSkill talent)
	{
		string talentAttributes = "-";
		
		for(int i = 0; i < talent.attributeConditions.Count; i++)
		{
			if(talent.attributeConditions[i].attributeType == RPGAttribute.RPGAttributeType.Agility)
			{
				if(talent.attributeConditions[i].value > Game.player.agility)
				{
					talentAttributes = Utils.Color(string.Format(GFLanguageManager.GetTextValue(201934), 
					                                             talent.attributeConditions[i].value), ColorsConfig.GuiColors.LOCKED);
				} else {
					talentAttributes = Utils.Color(string.Format(GFLanguageManager.GetTextValue(201934), 
					                                             talent.attributeConditions[i].value), ColorsConfig.GuiColors.PRIMARY);
				}
			}
			
			if(talent.attributeConditions[i].attributeType == RPGAttribute.RPGAttributeType.Endurance)
			{
				if(talent.attributeConditions[i].value > Game.player.endurance)
				{
					talentAttributes = Utils.Color(string.Format(GFLanguageManager.GetTextValue(201936), 
					                                             talent.attributeConditions[i].value), ColorsConfig.GuiColors.LOCKED);
				} else {
					talentAttributes = Utils.Color(string.Format(GFLanguageManager.GetTextValue(201936), 
					                                             talent.attributeConditions[i].value), ColorsConfig.GuiColors.PRIMARY);
				}
			}
			
			if(talent.attributeConditions[i].attributeType == RPGAttribute.RPGAttributeType.Strength)
			{
				if(talent.attributeConditions[i].value > Game.player.strength)
				{
					talentAttributes = Utils.Color(string.Format(GFLanguageManager.GetTextValue(201933), 
					                                             talent.attributeConditions[i].value), ColorsConfig.GuiColors.LOCKED);
				} else {
					talentAttributes = Utils.Color(string.Format(GFLanguageManager.GetTextValue(201933), 
					                                             talent.attributeConditions[i].value), ColorsConfig.GuiColors.PRIMARY);
				}
			}
			
			// A Willpower condition is compared against the player's intelligence value.
			if(talent.attributeConditions[i].attributeType == RPGAttribute.RPGAttributeType.Willpower)
			{
				if(talent.attributeConditions[i].value > Game.player.intelligence)
				{
					talentAttributes = Utils.Color(string.Format(GFLanguageManager.GetTextValue(201935), 
					                                             talent.attributeConditions[i].value), ColorsConfig.GuiColors.LOCKED);
				} else {
					talentAttributes = Utils.Color(string.Format(GFLanguageManager.GetTextValue(201935), 
					                                             talent.attributeConditions[i].value), ColorsConfig.GuiColors.PRIMARY);
				}
			}
		}
		
		return Utils.Color(string.Format(GFLanguageManager.GetTextValue(200896), talentAttributes, 
		                          string.Empty), ColorsConfig.GuiColors.PRIMARY);
	}
	
	/// <summary>
	/// The required talent counts as owned when any entry in the player's passive skills holds that
	/// same skill; its name is coloured PRIMARY when owned and LOCKED otherwise, and "-" is shown
	/// when the talent has no requirement.
	/// </summary>
	static string ParseTalentRequiredTalent(TalentRPGSkill talent)
	{
		string talentReq = "-";
		
		if(talent.talentConditions != null){
			
			RPGSkill t = talent.talentConditions;
			bool owned = false;
			
			for(int i = 0; i < Game.player.skillsPassive.Count; i++)
			{
				if(Game.player.skillsPassive[i].skill == t)
				{
					owned = true;
				}
			}
			
			if(owned)
			{
				talentReq = Utils.Color(string.Format(GFLanguageManager.GetTextValue(talent.talentConditions.skillName._key)), ColorsConfig.GuiColors.PRIMARY);
			}else{
				talentReq = Utils.Color(string.Format(GFLanguageManager.GetTextValue(talent.talentConditions.skillName._key)), ColorsConfig.GuiColors.LOCKED);
			}
			
			return Utils.Color(string.Format(GFLanguageManager.GetTextValue(200897), 
				                          talentReq), ColorsConfig.GuiColors.PRIMARY);
		}else{
			return Utils.Color(string.Format(GFLanguageManager.GetTextValue(200897), "-"), ColorsConfig.GuiColors.PRIMARY);
		}		
	}

	/// <summary>
	/// Trims the name, removes every colon, then appends ": " and upper-cases it, so " Strength: "
	/// becomes "STRENGTH: " with exactly one colon.
	/// </summary>
	static string ParseAttributeName(PlayerAttribute.Type attributeType)
	{
		UtilsGui.AttributeInfo info = UtilsGui.GetAttributeInfo (attributeType);

		string attributeName = info.name;
		attributeName = attributeName.Trim ();
		attributeName = attributeName.Replace (":", string.Empty);
		attributeName = attributeName + ": ";
		return attributeName.ToUpper ();
	}
	
	static string ParseAttributeParam(PlayerAttribute.Type attributeType)
	{
		return UtilsGui.GetAttributeInfo (attributeType).param;
	}

	/// <summary>
	/// Joins the attribute's description, its effect lines on the next line, and its closing text
	/// after a blank line, each in its own colour.
	/// </summary>
	static string ParseAttributeDesc(PlayerAttribute.Type attributeType)
	{
		UtilsGui.AttributeInfo info = UtilsGui.GetAttributeInfo (attributeType);
		string attributeDesc = info.desc;
		attributeDesc = attributeDesc + "\n" + info.effectLines.MakeString(ColorsConfig.GuiColors.PRIMARY, 
		                                                                   ColorsConfig.GuiColors.PRIMARY_ACCENT);
		attributeDesc = attributeDesc + "\n\n" + Utils.Color(info.postDesc, ColorsConfig.GuiColors.PRIMARY);


		return attributeDesc;
	}
	
	/// <summary>
	/// Returns only the localised quality word in the gem's rarity colour, with no type suffix;
	/// rarities without a case give an empty string.
	/// </summary>
	static string ParseGemQuality(Gem gem)
	{
		string rarity = string.Empty;
		switch (gem.itemRarity) {
		case Item.ItemRarity.COMMON:
		case Item.ItemRarity.QUEST:
		case Item.ItemRarity.NONE:
			rarity = Utils.Color(GFLanguageManager.GetText(200024), Utils.Colors.GetColors(gem.itemRarity));
			break;
		case Item.ItemRarity.MAGIC:
			rarity = Utils.Color(GFLanguageManager.GetText(200025), Utils.Colors.GetColors(gem.itemRarity));
			break;
		case Item.ItemRarity.UNIQUE:
			rarity = Utils.Color(GFLanguageManager.GetText(200027), Utils.Colors.GetColors(gem.itemRarity));
			break;
		case Item.ItemRarity.RARE:
			rarity = Utils.Color(GFLanguageManager.GetText(200026), Utils.Colors.GetColors(gem.itemRarity));
			break;
		case Item.ItemRarity.ARTEFACT:
			rarity = Utils.Color(GFLanguageManager.GetText(200011), Utils.Colors.GetColors(gem.itemRarity));
			break;
		default: break;
		}
		return rarity;
	}
	
	/// <summary>
	/// Builds four labelled blocks, one per item category, each followed by that category's effect
	/// text; lst is read at indexes 0 to 3, so ParseRpgEffectsHiglightByItem must return at least
	/// four entries. The category index it reports decides which label is drawn in the highlight
	/// colour.
	/// </summary>
	static string ParseGemEffects(Gem rune, Item higlightCategoryItem = null)
	{
		if (rune == null)
			return string.Empty;
		
		Color basicColor = ColorsConfig.GuiColors.PRIMARY;
		Color basicParamColor = ColorsConfig.GuiColors.PRIMARY_ACCENT;
		
		Color higlightColor = ColorsConfig.GuiColors.COMPLETED_ACCENT;
		
		string result = string.Empty;
		
		List<RPGEffect> list = new List<RPGEffect> (RuneManager.Instance.GetRPGEffects (rune.runeType));
		
		int higlightCategory = -1;
		List<string> lst = UtilsGui.ParseRpgEffectsHiglightByItem (list, 
		                                               basicColor, basicParamColor,
		                                               higlightCategoryItem, 
		                                               higlightColor, out higlightCategory);
		
		// Each label is drawn in the highlight colour only when higlightCategory equals its index
		// from 0 to 3; with the starting value of -1 all four labels keep the basic colour.
		result += Utils.Color(GFLanguageManager.GetText(18822) + ":", (higlightCategory == 0) ? higlightColor : basicColor);
		result = result + "\n " + lst [0];
		
		result += "\n" + Utils.Color(GFLanguageManager.GetText(201731) + "/" 
		                      + GFLanguageManager.GetText(202801) + "/" + GFLanguageManager.GetText(203709) + ":",
		                      (higlightCategory == 1) ? higlightColor : basicColor);
		result = result + "\n " + lst [1];
		
		result += "\n" + Utils.Color(GFLanguageManager.GetText(202805) + "/"
		                      + GFLanguageManager.GetText(202804) + "/" + GFLanguageManager.GetText(202802) 
		                      + "/" + GFLanguageManager.GetText(200009) + ":",
		                      (higlightCategory == 2) ? higlightColor : basicColor);
		result = result + "\n " +  lst [2];
		
		result += "\n" + Utils.Color(GFLanguageManager.GetText(202808) + "/"
		                      + GFLanguageManager.GetText(200883) + "/" + GFLanguageManager.GetText(200008) + ":",
		                      (higlightCategory == 3) ? higlightColor : basicColor);
		result = result + "\n " +  lst [3];
		
		return result;
	}
	
	/// <summary>
	/// Anchored position applied to popup index 1 by SetPopUpPositionCompareWindow.
	/// </summary>
	static readonly Vector2 m_popupPositionCompareWindow1 = new Vector2 (-437.5f, -8.15f);

	/// <summary>
	/// Icon size used in every popup header block.
	/// </summary>
	static readonly Vector2 m_defaultIconSize = new Vector2(64, 64);
	/// <summary>
	/// Title and description font sizes are both 22; a few secondary lines in this class pass 18
	/// directly instead.
	/// </summary>
	static readonly int m_defaultTitleSize = 22;
	static readonly int m_defaultDescriptionSize = 22;
}
