/*
 * Turns RPG effect data, player statistics and a CSV skill table into display strings and
 * EffectLines for the GUI, and also holds a few small Unity UI helpers. The static constructor
 * builds rpgEffectTable, which maps each listed attribute type to a pair of text ids and an
 * operation type. Both GetRpgEffectTable overloads read that table, and the effect parsers fall
 * back to it for attribute types they do not format themselves. ParseCSVSkillDescription fills
 * csvDescriptionSkillData and csvEffectIDs, which GetSkillDescription then reads index by index,
 * so the CSV has to be parsed before any description is asked for. Text comes from
 * GFLanguageManager by numeric key, and the SFormat helpers wrap values in format strings fetched
 * the same way.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EventTriggerType = UnityEngine.EventSystems.EventTriggerType;
using EventTrigger = UnityEngine.EventSystems.EventTrigger;
using EventTriggerTypeEntry = UnityEngine.EventSystems.EventTrigger.Entry;
using BaseEventData = UnityEngine.EventSystems.BaseEventData;

/// <summary>
/// Every member is static. The class also hosts the AddEntry extension methods for EventTrigger,
/// and C# only allows extension methods in a non-generic, non-nested static class, so it has to
/// stay that way.
/// </summary>
public static class UtilsGui
{
	/// <summary>
	/// Lookup used by both GetRpgEffectTable overloads. Each attribute type maps to an RPGParams
	/// holding two text ids (valueId) and the operation that decides how the value is formatted and
	/// which id labels it. Attribute types missing from the table produce no output. The field is
	/// public and writable, so replacing or editing it changes the output of every parser that
	/// falls back to the table.
	/// </summary>
	public static Dictionary<RPGEffectAttribute.RPGAttributeType, RPGParams> rpgEffectTable;
    /// <summary>
    /// Maps a skill id to its parsed CSV column. ParseCSVSkillDescription fills it and
    /// GetSkillDescription reads it. Each entry's effectValues list lines up by index with
    /// csvEffectIDs.
    /// </summary>
    public static Dictionary<int, CSVParserData> csvDescriptionSkillData;
    /// <summary>
    /// Effect text ids in the CSV's row order. Index k names the effect whose cell for a given
    /// skill is stored at that skill's effectValues[k]. ParseCSVSkillDescription clears and refills
    /// this list on every call.
    /// </summary>
    public static List<int> csvEffectIDs;

    /// <summary>
    /// Runs once, before the first use of any UtilsGui member. Entries go in through
    /// Dictionary.Add, so a repeated attribute type here would throw. The type would then fail to
    /// initialize, and every later use of UtilsGui would fail too.
    /// </summary>
    static UtilsGui()
	{
		var table = new Dictionary<RPGEffectAttribute.RPGAttributeType, RPGParams>();
        // Each entry pairs two text ids with an operation type. When the second id is 0, most
        // operations use the first id for every value. Otherwise either the sign of the value or,
        // for operations that treat 1 as neutral, whether it is below 1 picks between the two ids.
        // Many rows repeat the same id twice, so only the sign prefix or the number format differs
        // between the branches.
        table.Add(RPGEffectAttribute.RPGAttributeType.AddAgility, new RPGParams(new int[] { 201934, 201934 }, RPGParams.OperationTypes.Empty_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddCriticalChance, new RPGParams(new int[] { 201912, 201912 }, RPGParams.OperationTypes.Percentage_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddCriticalImmunity, new RPGParams(new int[] { 201921, 201921 }, RPGParams.OperationTypes.Percentage_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddCriticalLifesteal, new RPGParams(new int[] { 201913, 201913 }, RPGParams.OperationTypes.Percentage_100_complete));
        // A second id of 0 under Plus means one label for all values. In the EffectLines overload,
        // 0.5 goes out through SFormatPlus as "+0.5" under text 10125.
        table.Add(RPGEffectAttribute.RPGAttributeType.AddCriticalMultiplier, new RPGParams(new int[] { 10125, 0 }, RPGParams.OperationTypes.Plus));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddEndurance, new RPGParams(new int[] { 201936, 201936 }, RPGParams.OperationTypes.Empty_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddEvasion, new RPGParams(new int[] { 201924, 201924 }, RPGParams.OperationTypes.Percentage_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddFreezeImmunityPercent, new RPGParams(new int[] { 201926, 201926 }, RPGParams.OperationTypes.Percentage_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddHealthRegen, new RPGParams(new int[] { 201939, 201939 }, RPGParams.OperationTypes.Duration_complete));
        // Plus_round_to_percentage with two equal ids always uses text 4365. The branch choice
        // only sets the sign: 0.9 shows "-" with 10 and 1.1 shows "+" with 10, both passed through
        // SFormatPercent.
        table.Add(RPGEffectAttribute.RPGAttributeType.AddHealthRegenPercent, new RPGParams(new int[] { 4365, 4365 }, RPGParams.OperationTypes.Plus_round_to_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddIntelligence, new RPGParams(new int[] { 201935, 201935 }, RPGParams.OperationTypes.Empty_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddLifesteal, new RPGParams(new int[] { 201917, 201917 }, RPGParams.OperationTypes.Percentage_100_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddMagicResistance, new RPGParams(new int[] { 10114, 0 }, RPGParams.OperationTypes.Empty));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddManaRegen, new RPGParams(new int[] { 201940, 201940 }, RPGParams.OperationTypes.Duration_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddMaxHealth, new RPGParams(new int[] { 201938, 201938 }, RPGParams.OperationTypes.Empty_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddReflectChance, new RPGParams(new int[] { 201923, 201923 }, RPGParams.OperationTypes.Percentage_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddReturnDamage, new RPGParams(new int[] { 201922, 201922 }, RPGParams.OperationTypes.Percentage_100_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddSilenceImmunityPercent, new RPGParams(new int[] { 201929, 201929 }, RPGParams.OperationTypes.Percentage_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddSlay, new RPGParams(new int[] { 201916, 201916 }, RPGParams.OperationTypes.Percentage_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddStrength, new RPGParams(new int[] { 201933, 201933 }, RPGParams.OperationTypes.Empty_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddStunImmunity, new RPGParams(new int[] { 201920, 201920 }, RPGParams.OperationTypes.Percentage_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.ArmorMovementMultiplier, new RPGParams(new int[] { 4363, 4363 }, RPGParams.OperationTypes.Plus_round_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyArmor, new RPGParams(new int[] { 4362, 4362 }, RPGParams.OperationTypes.Plus_round_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyAttackSpeed, new RPGParams(new int[] { 201910, 201910 }, RPGParams.OperationTypes.Plus_round_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyCooldown, new RPGParams(new int[] { 201927, 0 }, RPGParams.OperationTypes.Plus_round_percentage));
        // Math_round_multiply splits on 1. A value of 0.75 takes text 10162 and 1.25 takes 10161.
        // Either way the value is rounded to two decimals and passed to SFormatTimes.
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyCriticalChance, new RPGParams(new int[] { 10162, 10161 }, RPGParams.OperationTypes.Math_round_multiply));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyCriticalMultiplier, new RPGParams(new int[] { 201911, 201911 }, RPGParams.OperationTypes.Plus_round_percentage));
        // Multiply_X also splits on 1: 0.8 is shown under 10131 and 1.5 under 10130. The raw value
        // goes through SFormatTimes without rounding.
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyDamage, new RPGParams(new int[] { 10131, 10130 }, RPGParams.OperationTypes.Multiply_X));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyExperience, new RPGParams(new int[] { 10169, 10169 }, RPGParams.OperationTypes.Plus_round_to_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyGoldDrop, new RPGParams(new int[] { 201930, 201930 }, RPGParams.OperationTypes.Plus_round_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyHealing, new RPGParams(new int[] { 201928, 201928 }, RPGParams.OperationTypes.Plus_round_percentage));
        // Multiplier_2 rounds to two decimals behind an "x". A value of 1.234 shows "x1.23" under
        // 10155, and 0.5 shows "x0.5" under 10156.
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyMaxHealth, new RPGParams(new int[] { 10156, 10155 }, RPGParams.OperationTypes.Multiplier_2));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyMovement, new RPGParams(new int[] { 201925, 201925 }, RPGParams.OperationTypes.Plus_round_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyRoll, new RPGParams(new int[] { 4311, 4311 }, RPGParams.OperationTypes.Plus_round_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplySkillDamage, new RPGParams(new int[] { 201909, 201909 }, RPGParams.OperationTypes.Plus_round_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.MultiplyStaminaRegen, new RPGParams(new int[] { 4337, 4337 }, RPGParams.OperationTypes.Plus_round_percentage));
        // Ressurect and RessurectBase share one row. GL_only adds only the text for 200602 with no
        // number, so the value has no visible effect for these two types.
        table.Add(RPGEffectAttribute.RPGAttributeType.Ressurect, new RPGParams(new int[] { 200602, 0 }, RPGParams.OperationTypes.GL_only));
        table.Add(RPGEffectAttribute.RPGAttributeType.RessurectBase, new RPGParams(new int[] { 200602, 0 }, RPGParams.OperationTypes.GL_only));
        // Math_floor_2 doubles the value before flooring it, so a block arc of 22.7 is shown as 45
        // under text 4310.
        table.Add(RPGEffectAttribute.RPGAttributeType.SetBlockArc, new RPGParams(new int[] { 4310, 0 }, RPGParams.OperationTypes.Math_floor_2));
        table.Add(RPGEffectAttribute.RPGAttributeType.SetBlockStrength, new RPGParams(new int[] { 201950, 0 }, RPGParams.OperationTypes.Percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.SetCriticalImmunity, new RPGParams(new int[] { 10145, 0 }, RPGParams.OperationTypes.Percentage_math_floor));
        // The parsers pass value3 rather than value for this type. Percentage_plus puts "+" or "-"
        // in front of the label text itself, not in front of the number.
        table.Add(RPGEffectAttribute.RPGAttributeType.SetEnemySlow, new RPGParams(new int[] { 201914, 201914 }, RPGParams.OperationTypes.Percentage_plus));
        table.Add(RPGEffectAttribute.RPGAttributeType.SetStunChance, new RPGParams(new int[] { 201915, 201915 }, RPGParams.OperationTypes.Percentage_complete));
        table.Add(RPGEffectAttribute.RPGAttributeType.SetStunDuration, new RPGParams(new int[] { 4345, 0 }, RPGParams.OperationTypes.Duration));
        table.Add(RPGEffectAttribute.RPGAttributeType.SetStunImunity, new RPGParams(new int[] { 200604, 0 }, RPGParams.OperationTypes.Percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.ShieldRollMultiplier, new RPGParams(new int[] { 4364, 4364 }, RPGParams.OperationTypes.Plus_round_percentage));
        table.Add(RPGEffectAttribute.RPGAttributeType.AddBlockStrength, new RPGParams(new int[] { 201919, 0 }, RPGParams.OperationTypes.Plus_percentage));
		rpgEffectTable = table;

	    // Both CSV containers start empty. GetSkillDescription returns an empty string for every
	    // skill until ParseCSVSkillDescription has filled them.
	    csvDescriptionSkillData = new Dictionary<int, CSVParserData>();
	    csvEffectIDs = new List<int>();

	}

	/// <summary>
	/// Reads a comma-separated skill description table. After a header line, the first data row
	/// only counts the skill columns (cells from index 2 on), the second holds the skill id of each
	/// column, and the third is skipped. Every later row is one effect: column 1 is its text id and
	/// columns 2 onward hold that effect's value for each skill. Both static containers are
	/// rebuilt, so a second call replaces the previous table.
	/// </summary>
	public static void ParseCSVSkillDescription(string filename)
	{
	    // The whole file is read into memory first, so the line count can be taken before parsing
	    // starts. The StreamReader is closed before any line is parsed.
	    var sr = new System.IO.StreamReader(filename);
	    string fileContents = sr.ReadToEnd();
	    sr.Close();

	    // Parsing walks a StringReader over the same text, so each ReadLine below lines up with
	    // one of the lines counted in numberOfLines.
	    var strReader = new System.IO.StringReader(fileContents);
	    List<CSVParserData> data = new List<CSVParserData>();
	    // Discards the header line. From here on the loop index i counts lines after the header,
	    // starting at 0.
	    strReader.ReadLine();

	    // Effect ids are rebuilt from scratch. csvDescriptionSkillData is only cleared at the very
	    // end, once the new columns are complete.
	    csvEffectIDs.Clear();

	    // Trailing line breaks are trimmed first, so the split count minus one is the number of
	    // lines after the header.
	    int numberOfLines = fileContents.TrimEnd('\r', '\n').Split('\n').Length - 1;

	    // Example with two skills and lines "hdr", "x,x,a,b", "x,x,101,102", "x", "x,5001,10,20".
	    // numberOfLines is 4, so i runs 0 to 3. Two columns are created with skill ids 101 and
	    // 102. csvEffectIDs becomes [5001], and the two effectValues lists become ["10"] and
	    // ["20"].
	    for (int i = 0; i < numberOfLines; i++)
	    {
	        // The third data row carries nothing the parser uses. It is still read so the reader
	        // stays in step with i.
	        if (i == 2)
	        {
	            strReader.ReadLine();
	            continue;
	        }

	        // Cells are split on every comma, with no quoting, so a cell's text cannot itself
	        // contain a comma. Cell j is stored in data[j - 2], so no later row may have more
	        // cells than the first data row.
	        string[] parsedLine = strReader.ReadLine().Split(',');

	        int numericValue = 0;

	        for (int j = 0; j < parsedLine.Length; j++)
	        {
	            // Skips the two label columns of the first two data rows and the label column of
	            // every effect row. Column 1 of an effect row is kept because it holds the effect
	            // id.
	            if ((i < 2 && j < 2) || (i > 2 && j == 0))
	            {
	                continue;
	            }

	            /*SKILL ID*/

	            if (i == 0 && j > 1)
	            {
	                // Creates one CSVParserData per skill column, in column order. This is what
	                // lets data[j - 2] address column j in every later row. The cell text of this
	                // row is not stored.
	                var tmpData = new CSVParserData();
	                tmpData.effectValues = new List<string>();
	                data.Add(tmpData);

	                continue;
	            }
	            else if (i == 1 && j > 1)
	            {
	                // int.Parse throws on a skill id that is not a number. That ends the whole
	                // parse with csvEffectIDs already cleared and csvDescriptionSkillData still
	                // holding the previous table.
	                data[j - 2].skillID = int.Parse(parsedLine[j]);
	                continue;
	            }

	            /*SKILL ID*/

	            if (i > 2 && j == 1)
	            {
	                /*EFFECT ID*/
	                if (!int.TryParse(parsedLine[j], out numericValue))
	                {
	                    // An effect row whose id cell is not an integer is dropped completely. The
	                    // break leaves the cell loop before any of the row's values are stored, so
	                    // neither csvEffectIDs nor any effectValues list gains an entry from it.
	                    break;
	                }

	                csvEffectIDs.Add(numericValue);
	                /*EFFECT ID*/
	            }

	            // Cell j goes to skill column j - 2. effectValues[k] stays aligned with
	            // csvEffectIDs[k] as long as every kept row has a cell for every skill column.
	            // Empty cells are stored as empty strings, and GetSkillDescription skips them
	            // later.
	            if (i > 2 && j > 1)
	            {
	                /*EFFECT VALUES*/
	                data[j - 2].effectValues.Add(parsedLine[j]);
	                /*EFFECT VALUES*/
	            }
	        }
	    }

	    csvDescriptionSkillData.Clear();
	    for (int i = 0; i < data.Count; i++)
	    {
	        // Dictionary.Add throws on a repeated key, so each skill id may appear only once in
	        // the second data row. A throw here leaves csvDescriptionSkillData partly filled.
	        csvDescriptionSkillData.Add(data[i].skillID, data[i]);
	    }

	}

    /// <summary>
    /// Walks csvEffectIDs in order. For each effect whose cell for this skill is not empty, it
    /// formats that effect's text with the cell. A cell of "empty" fills the text's argument with
    /// an empty string. Any other cell is split on '/' by GetParse, and each part is colored by
    /// condition. The lines are colored PRIMARY and joined with newlines. An unknown skill id gives
    /// an empty string.
    /// </summary>
    public static string GetSkillDescription(int skillId, Func<int, int> condition, Color isPositiveConditionColor, Color isNegativeConditionColor)
    {
        if (!csvDescriptionSkillData.ContainsKey(skillId))
        {
            return string.Empty;
        }

        var skillData = csvDescriptionSkillData[skillId];
        List<string> result = new List<string>();

        // Indexes the skill's effectValues by the position in csvEffectIDs. This relies on
        // ParseCSVSkillDescription having filled both row by row.
        for (int i = 0; i < csvEffectIDs.Count; i++)
        {
            // A skill with no value for an effect gets no line for it, so descriptions of
            // different skills can list different effects.
            if (String.IsNullOrEmpty(skillData.effectValues[i]))
            {
                continue;
            }

            // The trailing '/' lets the last part match GetParse's pattern as well. For example
            // "10/20" becomes "10/20/", which yields the parts "10" and "20" for condition indexes
            // 0 and 1.
            result.Add(Utils.Color(
                String.Format(GFLanguageManager.GetText(csvEffectIDs[i]),
                    skillData.effectValues[i].Equals("empty") ? string.Empty :
                GetParse(skillData.effectValues[i] + '/', condition, isPositiveConditionColor, isNegativeConditionColor)), ColorsConfig.GuiColors.PRIMARY));
        }

        // One line per shown effect, separated by newlines. If no effect has a value, the result
        // is an empty string.
        string sDescription = String.Join("\n", result.ToArray());

        return sDescription;
    }

    /// <summary>
    /// Splits parseText into the pieces that end with '/'. Piece n gets the positive color when
    /// condition(n) returns 1 and the negative color for any other result, and the pieces are
    /// joined again with '/'. Text after the last '/' is not matched and is left out, which is why
    /// GetSkillDescription appends one. For "5/8/", with condition returning 1 and then 0, the
    /// result is "&lt;color=#P&gt;5&lt;/color&gt;/&lt;color=#N&gt;8&lt;/color&gt;", where P and N
    /// are the RGBA hex of the two colors.
    /// </summary>
    public static string GetParse(string parseText, Func<int, int> condition, Color isPositiveConditionColor, Color isNegativeConditionColor)
    {
        // The lazy (.+?) stops at the first '/' that follows at least one character, so each match
        // is one piece. The separator itself is not part of group 1.
        Regex r = new Regex(@"(.+?)\/");
        var matchResults = r.Matches(parseText);

        var sb = new System.Text.StringBuilder(parseText);
        string result = string.Empty;
        var index = 0;

        foreach (Match m in matchResults)
        {
            string text = m.Groups[1].Value;
            // condition receives the zero-based index of the piece. ColorUtility.ToHtmlStringRGBA
            // returns the hex digits without a leading '#', hence the literal "#".
            string color = "color=#"+ ColorUtility.ToHtmlStringRGBA(condition(index) == 1 ? isPositiveConditionColor : isNegativeConditionColor);
            string separator = string.Empty;

            index++;
            // Adds '/' only between pieces, so the output has no trailing separator even though
            // the input had one.
            if (index < matchResults.Count)
            {
                separator = "/";
            }

            result += "<" + color + ">" + text + "</color>" + separator;
        }

        return result;
    }

    /// <summary>
    /// Maps a rarity to its background sprite from GuiResources.Instance. NONE maps to the empty
    /// sprite, and any value outside the listed cases returns null.
    /// </summary>
    public static Sprite GetItemRarityBackground(IItem.ItemRarity itemRarity)
	{
		switch (itemRarity)
		{
		case IItem.ItemRarity.NONE:
			return GuiResources.Instance.emptySprite;
		case IItem.ItemRarity.COMMON:
			return GuiResources.Instance.item_commonSprite;
		case IItem.ItemRarity.MAGIC:
			return GuiResources.Instance.item_magicSprite;
		case IItem.ItemRarity.RARE:
			return GuiResources.Instance.item_rareSprite;
		case IItem.ItemRarity.UNIQUE:
			return GuiResources.Instance.item_uniqueSprite;
		case IItem.ItemRarity.ARTEFACT:
			return GuiResources.Instance.item_artefactSprite;
		case IItem.ItemRarity.QUEST:
			return GuiResources.Instance.item_questSprite;
		}
		return null;
	}

	/// <summary>
	/// Reward factor per rarity: COMMON 0.1, MAGIC 0.25, RARE 0.5, and 1 for both UNIQUE and QUEST.
	/// Every other value, NONE and ARTEFACT included, keeps the initial 0.
	/// </summary>
	public static float GetRarityReward(IItem.ItemRarity itemRarity)
	{
		float result = 0f;
		switch (itemRarity)
		{
		case IItem.ItemRarity.COMMON:
			result = 0.1f;
			break;
		case IItem.ItemRarity.MAGIC:
			result = 0.25f;
			break;
		case IItem.ItemRarity.QUEST:
			result = 1f;
			break;
		case IItem.ItemRarity.RARE:
			result = 0.5f;
			break;
		case IItem.ItemRarity.UNIQUE:
			result = 1f;
			break;
		}
		return result;
	}

	/// <summary>
	/// Returns localized element text. Blunt, Slash and Pierce share text 4373, and element types
	/// outside the listed cases give an empty string.
	/// </summary>
	[Obsolete("Method is deprecated, please use RPGUtils.GetElementTypeText(...) instead.")]
	public static string GetElementTypeText(RPGActor.ElementType elementType)
	{
		string result = string.Empty;
		switch (elementType)
		{
		case RPGActor.ElementType.Blunt:
		case RPGActor.ElementType.Slash:
		case RPGActor.ElementType.Pierce:
			result = GFLanguageManager.GetTextValue(4373);
			break;
		case RPGActor.ElementType.Dark:
			result = GFLanguageManager.GetTextValue(4372);
			break;
		case RPGActor.ElementType.Fire:
			result = GFLanguageManager.GetTextValue(4368);
			break;
		case RPGActor.ElementType.Ice:
			result = GFLanguageManager.GetTextValue(4369);
			break;
		case RPGActor.ElementType.Lightning:
			result = GFLanguageManager.GetTextValue(4370);
			break;
		case RPGActor.ElementType.Poison:
			result = GFLanguageManager.GetTextValue(4371);
			break;
		}
		return result;
	}

	/// <summary>
	/// Builds a colored " (+n)" or " (-n)" suffix for comparing integer stats, or an empty string
	/// when the difference is 0. The color is COMPLETED when the sign of value agrees with
	/// plusIsBetter and LOCKED otherwise. For example, -3 with plusIsBetter true gives " (-3)" in
	/// LOCKED.
	/// </summary>
	public static string GetDiffValueText(int value, bool plusIsBetter = true)
	{
		if (value == 0)
		{
			return string.Empty;
		}
		// Negative numbers already carry their own '-', so only positive ones get a '+' added.
		return Utils.Color(" (" + ((value <= 0) ? string.Empty : "+") + value + ")", ((value > 0) == plusIsBetter) ? ColorsConfig.GuiColors.COMPLETED : ColorsConfig.GuiColors.LOCKED);
	}

	/// <summary>
	/// Float version of the suffix. A difference that UnityUtils.FastApproximately treats as zero
	/// within threshold returns an empty string. strCond is a float format string, so "F1" turns
	/// 1.234 into " (+1.2)".
	/// </summary>
	public static string GetDiffValueText(float value, string strCond = "", float threshold = 0.1f, bool plusIsBetter = true)
	{
		if (UnityUtils.FastApproximately(0f, value, threshold))
		{
			return string.Empty;
		}
		return Utils.Color(" (" + ((value <= 0f) ? string.Empty : "+") + value.ToString(strCond) + ")", ((value > 0f) == plusIsBetter) ? ColorsConfig.GuiColors.COMPLETED : ColorsConfig.GuiColors.LOCKED);
	}

	/// <summary>
	/// Builds comparison lines for one main stat of an item against what is equipped. The stat can
	/// be damage, critical chance, critical multiplier, armor or block strength. First the equipped
	/// effects are scanned for the same attribute type to get one comparison value. Then every
	/// matching attribute in rpgEffects adds a line, with a GetDiffValueText suffix when an
	/// equipped value was found. Other attribute types produce no lines.
	/// </summary>
	public static EffectLines ParseMainRpgValues(List<RPGEffect> rpgEffects, List<RPGEffect> equippedRpgEffects, RPGEffectAttribute.RPGAttributeType parseType)
	{
		var effectLines = new EffectLines();
		// -1 marks "no equipped value found". The comparison blocks below only run when
		// equippedValue >= 0. If several equipped attributes match, the last one wins.
		var equippedValue = -1f;
		if (equippedRpgEffects != null)
		{
			foreach (var effectItem in equippedRpgEffects)
			{
				if (effectItem == null)
				{
					continue;
				}
				foreach (var attribute in effectItem.attributes)
				{
					if (parseType != attribute.type)
					{
						continue;
					}
					// Only the five types formatted below record an equipped value. For AddDamage
					// it is Utils.MiddleTo of the attribute's two values, and for the others the
					// plain value.
					switch (parseType)
					{
						case RPGEffectAttribute.RPGAttributeType.AddDamage:
							equippedValue = Utils.MiddleTo(attribute.value, attribute.value2);
							break;
						case RPGEffectAttribute.RPGAttributeType.SetCriticalChance:
						case RPGEffectAttribute.RPGAttributeType.SetCriticalMultiplier:
						case RPGEffectAttribute.RPGAttributeType.AddArmor:
						case RPGEffectAttribute.RPGAttributeType.AddBlockStrength:
							equippedValue = attribute.value;
							break;
					}
				}
			}
		}
		foreach (var effectItem in rpgEffects)
		{
			if (effectItem == null)
			{
				continue;
			}
			foreach (var attribute in effectItem.attributes)
			{
				if (attribute.type != parseType)
				{
					continue;
				}
				switch (parseType)
				{
					case RPGEffectAttribute.RPGAttributeType.AddDamage:
						var elementTypeText = RPGUtils.GetElementTypeText(attribute.elementType);
						if (equippedValue >= 0f)
						{
							// For damage, the figures compared are Utils.MiddleTo of each range.
							// Both are rounded up to whole numbers before subtracting.
							elementTypeText += UtilsGui.GetDiffValueText(Mathf.CeilToInt(Utils.MiddleTo(attribute.value, attribute.value2)) - Mathf.CeilToInt(equippedValue));
						}
						// The range is rounded to the nearest integers for display. The diff
						// suffix goes after the element text, not after the range.
						effectLines.Add(201948).Param(UtilsGui.SFormatRange(Mathf.RoundToInt(attribute.value), Mathf.RoundToInt(attribute.value2))).Param(elementTypeText);
						break;
					case RPGEffectAttribute.RPGAttributeType.SetCriticalChance:
						var value = UtilsGui.SFormatPercent(attribute.value);
						if (equippedValue >= 0f)
						{
							// Both sides are rounded up before subtracting, so the difference
							// matches the whole numbers shown. A critical chance of 12.3 against
							// an equipped 10.5 becomes 13 - 11 = 2, shown as " (+2)".
							value += UtilsGui.GetDiffValueText(Mathf.CeilToInt(attribute.value) - Mathf.CeilToInt(equippedValue));
						}
						effectLines.Add(201949).Param(value);
						break;
					case RPGEffectAttribute.RPGAttributeType.SetCriticalMultiplier:
						var multiplierText = UtilsGui.SFormatTimes(attribute.value);
						if (equippedValue >= 0f)
						{
							// The critical multiplier is compared as a float with one decimal. A
							// change from 2.0 to 2.5 therefore shows " (+0.5)" rather than a
							// rounded whole number.
							multiplierText += UtilsGui.GetDiffValueText(attribute.value - equippedValue, "F1");
						}
						effectLines.Add(201956).Param(multiplierText).Param(RPGUtils.GetElementTypeText(attribute.elementType));
						break;
					case RPGEffectAttribute.RPGAttributeType.AddArmor:
						var formattedValue = UtilsGui.SFormat(attribute.value);
						if (equippedValue >= 0f)
						{
							formattedValue += UtilsGui.GetDiffValueText(Mathf.CeilToInt(attribute.value) - Mathf.CeilToInt(equippedValue));
						}
						effectLines.Add(201951).Param(formattedValue);
						break;
					case RPGEffectAttribute.RPGAttributeType.AddBlockStrength:
						var blockElementText = RPGUtils.GetElementTypeText(attribute.elementType);
						if (equippedValue >= 0f)
						{
							blockElementText += UtilsGui.GetDiffValueText(Mathf.CeilToInt(attribute.value) - Mathf.CeilToInt(equippedValue));
						}
						// Block strength is shown as a percent, and its diff suffix is appended to
						// the element text, the same way as for damage.
						effectLines.Add(201919).Param(UtilsGui.SFormatPercent(attribute.value)).Param(blockElementText);
						break;
				}
			}
		}
		return effectLines;
	}

    /// <summary>
    /// List-of-strings counterpart of ParseMainRpgValues, without any comparison to equipped items.
    /// Each attribute of parseType in rpgEffects becomes one formatted string: the label in
    /// textColor, and the numbers and element text in numberColor. The colors default to PRIMARY
    /// and PRIMARY_ACCENT when not passed.
    /// </summary>
    public static List<string> ParsMainRpgValues(List<RPGEffect> rpgEffects, RPGEffectAttribute.RPGAttributeType parseType, Color? _textColor = null, Color? _numberColor = null)
	{
		var list = new List<string>();
		var textColor = _textColor ?? ColorsConfig.GuiColors.PRIMARY;
		var numberColor = _numberColor ?? ColorsConfig.GuiColors.PRIMARY_ACCENT;
		foreach (var effectItem in rpgEffects)
		{
			if (effectItem == null)
			{
				continue;
			}
			for (var i = 0; i < effectItem.attributes.Count; i++)
			{
				var rpgEffectAttribute = effectItem.attributes[i];
				if (rpgEffectAttribute.type != parseType)
				{
					continue;
				}
				// These are separate ifs, but an attribute can match at most one of them because
				// parseType is a single value.
				if (parseType == RPGEffectAttribute.RPGAttributeType.AddDamage)
				{
					list.Add(string.Format(Utils.Color(GFLanguageManager.GetText(201948), textColor), Utils.Color(string.Format(GFLanguageManager.GetText(201724), rpgEffectAttribute.value, rpgEffectAttribute.value2), numberColor), Utils.Color(RPGUtils.GetElementTypeText(rpgEffectAttribute.elementType), numberColor)));
				}
				if (parseType == RPGEffectAttribute.RPGAttributeType.SetCriticalChance)
				{
					list.Add(string.Format(Utils.Color(GFLanguageManager.GetText(201949), textColor), Utils.Color(string.Format(GFLanguageManager.GetText(201725), rpgEffectAttribute.value), numberColor)));
				}
				if (parseType == RPGEffectAttribute.RPGAttributeType.SetCriticalMultiplier)
				{
					list.Add(string.Format(Utils.Color(GFLanguageManager.GetText(201956), textColor), Utils.Color(string.Format(GFLanguageManager.GetText(201726), rpgEffectAttribute.value), numberColor), Utils.Color(RPGUtils.GetElementTypeText(rpgEffectAttribute.elementType), numberColor)));
				}
				if (parseType == RPGEffectAttribute.RPGAttributeType.AddArmor)
				{
					list.Add(string.Format(Utils.Color(GFLanguageManager.GetText(201951), textColor), Utils.Color(rpgEffectAttribute.value.ToString(), numberColor)));
				}
				if (parseType == RPGEffectAttribute.RPGAttributeType.AddBlockStrength)
				{
					list.Add(string.Format(Utils.Color(GFLanguageManager.GetText(201919), textColor), Utils.Color(string.Format(GFLanguageManager.GetText(201725), rpgEffectAttribute.value), numberColor), Utils.Color(RPGUtils.GetElementTypeText(rpgEffectAttribute.elementType), numberColor)));
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Turns one attribute value into EffectLines through rpgEffectTable. The row's operation picks
	/// both the number format and which of its two text ids labels the line. A type missing from
	/// the table returns an empty EffectLines. Most operations use the first id for every value
	/// when the second id is 0. Otherwise they choose by value &gt; 0, or by value &lt; 1 for the
	/// operations that treat 1 as neutral.
	/// </summary>
	public static EffectLines GetRpgEffectTable(RPGEffectAttribute.RPGAttributeType rpgAttributeType, float value)
	{
		EffectLines result = new EffectLines();
		RPGParams rpgParam = null;
		// The ContainsKey guard keeps an unknown attribute type from throwing on the indexer.
		if (rpgEffectTable.ContainsKey(rpgAttributeType))
		{
			rpgParam = rpgEffectTable[rpgAttributeType];
		}
		if (rpgParam == null)
		{
			return result;
		}
		switch (rpgParam.operatorChar)
		{
		    // Empty treats 1 as the split point: values below 1 use the first id, and 1 or more
		    // use the second. The number is the float's plain ToString text.
		    case RPGParams.OperationTypes.Empty:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(value.ToString());
				}
				else if (value < 1f)
				{
					result.Add(rpgParam.valueId[0]).Param(value.ToString());
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(value.ToString());
				}
				break;
		    case RPGParams.OperationTypes.Ceil_int:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(Mathf.CeilToInt(value).ToString());
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(Mathf.CeilToInt(value).ToString());
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(Mathf.CeilToInt(value).ToString());
				}
				break;
		    // Plus puts "+" on positive values only. A value that is not positive goes out through
		    // SFormat with its own sign, under the second id when one is set.
		    case RPGParams.OperationTypes.Plus:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPlus(value));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPlus(value));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormat(value));
				}
				break;
		    case RPGParams.OperationTypes.Plus_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPlus(UtilsGui.SFormatPercent(Math.Floor(value))));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPlus(UtilsGui.SFormatPercent(Math.Floor(value))));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatPercent(Math.Floor(value)));
				}
				break;
		    // RoundToPecentage turns a multiplier into its distance from 100 percent. A value of
		    // 0.85 gives 15, shown with "-" under the first id, and 1.2 gives 20, shown with "+"
		    // under the second. Without a second id the sign is "+" for every value, so 0.85 shows
		    // +15 there.
		    case RPGParams.OperationTypes.Plus_round_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPlus(UtilsGui.SFormatPercent(UtilsGui.RoundToPecentage(value))));
				}
				else if (value < 1f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatMinus(UtilsGui.SFormatPercent(UtilsGui.RoundToPecentage(value))));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatPlus(UtilsGui.SFormatPercent(UtilsGui.RoundToPecentage(value))));
				}
				break;
		    // Same split as Plus_round_percentage, but a row without a second id gets "-" for
		    // every value. For example 1.1 gives 10 with a "-".
		    case RPGParams.OperationTypes.Plus_round_to_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatMinus(UtilsGui.SFormatPercent(UtilsGui.RoundToPecentage(value))));
				}
				else if (value < 1f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatMinus(UtilsGui.SFormatPercent(UtilsGui.RoundToPecentage(value))));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatPlus(UtilsGui.SFormatPercent(UtilsGui.RoundToPecentage(value))));
				}
				break;
		    case RPGParams.OperationTypes.Plus_math_floor:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPlus(Math.Floor(value)));
				}
				else if (value < 1f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatMinus(Math.Floor(value)));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatPlus(Math.Floor(value)));
				}
				break;
		    case RPGParams.OperationTypes.Percentage_math_floor:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPercent(Math.Floor(value)));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPercent(Math.Floor(value)));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatPercent(Math.Floor(value)));
				}
				break;
		    case RPGParams.OperationTypes.Percentage_100:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPercent(value * 100f));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPercent(value * 100f));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatPercent(value * 100f));
				}
				break;
		    case RPGParams.OperationTypes.Multiplier:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param("x" + value);
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param("x" + value);
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param("x" + value);
				}
				break;
		    // Multiplier_2 rounds to two decimals and puts "x" in front. With a second id set,
		    // 1.234 shows "x1.23" under that id, and 0.5 shows "x0.5" under the first.
		    case RPGParams.OperationTypes.Multiplier_2:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param("x" + Math.Round(value, 2));
				}
				else if (value < 1f)
				{
					result.Add(rpgParam.valueId[0]).Param("x" + Math.Round(value, 2));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param("x" + Math.Round(value, 2));
				}
				break;
		    case RPGParams.OperationTypes.Duration:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatSecond(value));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatSecond(value));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatSecond(value));
				}
				break;
		    case RPGParams.OperationTypes.GL_only:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]);
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]);
				}
				else
				{
					result.Add(rpgParam.valueId[1]);
				}
				break;
		    // Multiply_X and Math_round_multiply read both ids without checking for 0, so their
		    // table rows need two real ids. Values below 1 pick the first id.
		    case RPGParams.OperationTypes.Multiply_X:
				if (value < 1f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatTimes(value));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatTimes(value));
				}
				break;
		    case RPGParams.OperationTypes.Math_round_multiply:
				if (value < 1f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatTimes(Math.Round(value, 2)));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatTimes(Math.Round(value, 2)));
				}
				break;
		    case RPGParams.OperationTypes.Round_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPercent(Math.Round(value * 100f)));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(UtilsGui.SFormatPercent(Math.Round(value * 100f)));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(UtilsGui.SFormatPercent(Math.Round(value * 100f)));
				}
				break;
		    case RPGParams.OperationTypes.Math_floor:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(Math.Floor(value).ToString());
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(Math.Floor(value).ToString());
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(Math.Floor(value).ToString());
				}
				break;
		    // Math_floor_2 doubles the value before flooring, so 22.7 gives 45 and 0.4 gives 0.
		    case RPGParams.OperationTypes.Math_floor_2:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(Math.Floor(value * 2f).ToString());
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(Math.Floor(value * 2f).ToString());
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(Math.Floor(value * 2f).ToString());
				}
				break;
		    case RPGParams.OperationTypes.Percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(SFormatPercent(value));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(SFormatPercent(value));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(SFormatPercent(value));
				}
				break;
		    // Percentage_plus puts the sign on the label text rather than on the number. Positive
		    // values get "+" before the first id's text, and others get "-" before the second id's
		    // text. The number is SFormatPercent of the raw value. Add receives an already built
		    // string here instead of a text id.
		    case RPGParams.OperationTypes.Percentage_plus:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(SFormatPlus(TText(rpgParam.valueId[0]))).Param(SFormatPercent(value));
				}
				else if (value > 0f)
				{
					result.Add(SFormatPlus(TText(rpgParam.valueId[0]))).Param(SFormatPercent(value));
				}
				else
				{
					result.Add(SFormatMinus(TText(rpgParam.valueId[1]))).Param(SFormatPercent(value));
				}
				break;
		    case RPGParams.OperationTypes.Math_floor_100_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(SFormatPercent(Math.Floor(value * 100f)));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(SFormatPercent(Math.Floor(value * 100f)));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(SFormatPercent(Math.Floor(value * 100f)));
				}
				break;
		    case RPGParams.OperationTypes.Multiply_100_substract:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(SFormatPercent(value * 100f - 100f));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(SFormatPercent(value * 100f - 100f));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(SFormatPercent(value * 100f - 100f));
				}
				break;
		    // Mathf.Round rounds halves to the even neighbor, so 2.5 shows 2 and 3.5 shows 4. The
		    // label gets a leading "+" for positive values.
		    case RPGParams.OperationTypes.Percentage_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(SFormatPlus(TText(rpgParam.valueId[0])))
						.Param(SFormatPercent(Mathf.Round(value)));
				}
				else if (value > 0f)
				{
					result.Add(SFormatPlus(TText(rpgParam.valueId[0])))
						.Param(SFormatPercent(Mathf.Round(value)));
				}
				else
				{
					// The negative branch shows the absolute value under the second text,
					// prefixed '-'.
					result.Add(SFormatMinus(TText(rpgParam.valueId[1])))
						.Param(SFormatPercent(Math.Abs(Mathf.Round(value))));
				}
				break;
		    // Values are fractions scaled to percent. A value of 0.153 becomes RoundToInt(15.3) =
		    // 15 with "+" before the text, and -0.2 becomes 20 with "-" before it.
		    case RPGParams.OperationTypes.Percentage_100_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(SFormatPlus(TText(rpgParam.valueId[0])))
						.Param(SFormatPercent(Mathf.RoundToInt(value * 100f)));
				}
				else if (value > 0f)
				{
					result.Add(SFormatPlus(TText(rpgParam.valueId[0])))
						.Param(SFormatPercent(Mathf.RoundToInt(value * 100f)));
				}
				else
				{
					result.Add(SFormatMinus(TText(rpgParam.valueId[0])))
						.Param(SFormatPercent(Math.Abs(Mathf.RoundToInt(value * 100f))));
				}
				break;
		    // Empty_complete rounds to an int and adds the sign itself. A value of 5.4 gives "+5"
		    // under the first id. For -3.6, RoundToInt gives -4 and only its absolute value is
		    // formatted, so it shows "-4" under the second id.
		    case RPGParams.OperationTypes.Empty_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0]).Param(SFormatPlus(Mathf.RoundToInt(value)));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0]).Param(SFormatPlus(Mathf.RoundToInt(value)));
				}
				else
				{
					result.Add(rpgParam.valueId[1]).Param(SFormatMinus(Math.Abs(Mathf.RoundToInt(value))));
				}
				break;
		    // Duration_complete rounds to a whole rate and formats it through SFormatPerSecond.
		    // The sign goes on the label text, and the negative branch shows the absolute value.
		    case RPGParams.OperationTypes.Duration_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(SFormatPlus(TText(rpgParam.valueId[0])))
						.Param(SFormatPerSecond(Mathf.RoundToInt(value)));
				}
				else if (value > 0f)
				{
					result.Add(SFormatPlus(TText(rpgParam.valueId[0])))
						.Param(SFormatPerSecond(Mathf.RoundToInt(value)));
				}
				else
				{
					result.Add(SFormatMinus(TText(rpgParam.valueId[0])))
						.Param(SFormatPerSecond(Math.Abs(Mathf.RoundToInt(value))));
				}
				break;
		    case RPGParams.OperationTypes.X_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result.Add(rpgParam.valueId[0])
						.Param(SFormatTimes(Mathf.RoundToInt(value)));
				}
				else if (value > 0f)
				{
					result.Add(rpgParam.valueId[0])
						.Param(SFormatTimes(Mathf.RoundToInt(value)));
				}
				else
				{
					result.Add(rpgParam.valueId[1])
						.Param(SFormatTimes(Mathf.RoundToInt(value)));
				}
				break;
		}
		return result;
	}

	/// <summary>
	/// String counterpart of the EffectLines overload. It uses the same table lookup and the same
	/// id choice, but each case builds the final text directly with string.Format, coloring the
	/// label with cAttributeText and the number with cValueText. Many cases append a literal "%",
	/// "x", "s" or sign instead of going through the SFormat helpers, so the two overloads can
	/// render the same value differently. An unknown attribute type gives an empty string.
	/// </summary>
	public static string GetRpgEffectTable(RPGEffectAttribute.RPGAttributeType rpgAttributeType, float value, Color cAttributeText, Color cValueText)
	{
		string result = string.Empty;
		RPGParams rpgParam = null;
		if (rpgEffectTable.ContainsKey(rpgAttributeType))
		{
			rpgParam = rpgEffectTable[rpgAttributeType];
		}
		if (rpgParam == null)
		{
			return result;
		}
		switch (rpgParam.operatorChar)
		{
		    case RPGParams.OperationTypes.Empty:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value.ToString(), cValueText));
				}
				else if (value < 1f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value.ToString(), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(value.ToString(), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Ceil_int:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Mathf.CeilToInt(value).ToString(), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Mathf.CeilToInt(value).ToString(), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(Mathf.CeilToInt(value).ToString(), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Plus:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("+" + value.ToString(), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("+" + value.ToString(), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(value.ToString(), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Plus_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("+" + Math.Floor(value) + "%", cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("+" + Math.Floor(value) + "%", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(Math.Floor(value) + "%", cValueText));
				}
				break;
		    // MultiplyMovement at 1.2 takes the second id 201925 and shows "+20%". At 0.9 it takes
		    // the first id, the same one here, and shows "-10%".
		    case RPGParams.OperationTypes.Plus_round_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("+" + UtilsGui.RoundToPecentage(value) + "%", cValueText));
				}
				else if (value < 1f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("-" + UtilsGui.RoundToPecentage(value) + "%", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color("+" + UtilsGui.RoundToPecentage(value) + "%", cValueText));
				}
				break;
		    // Same id and sign choice as Plus_round_percentage, but here the number carries no "%"
		    // suffix.
		    case RPGParams.OperationTypes.Plus_round_to_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("-" + UtilsGui.RoundToPecentage(value), cValueText));
				}
				else if (value < 1f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("-" + UtilsGui.RoundToPecentage(value), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color("+" + UtilsGui.RoundToPecentage(value), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Plus_math_floor:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("+" + Math.Floor(value), cValueText));
				}
				else if (value < 1f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("-" + Math.Floor(value), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color("+" + Math.Floor(value), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Percentage_math_floor:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Floor(value) + "%", cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Floor(value) + "%", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(Math.Floor(value) + "%", cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Percentage_100:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value * 100f + "%", cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value * 100f + "%", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(value * 100f + "%", cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Multiplier:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("x" + value, cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("x" + value, cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color("x" + value, cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Multiplier_2:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("x" + Math.Round(value, 2), cValueText));
				}
				else if (value < 1f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color("x" + Math.Round(value, 2), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color("x" + Math.Round(value, 2), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Duration:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value + "s", cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value + "s", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(value + "s", cValueText));
				}
				break;
		    // GL_only shows only the label text. The value only decides which id is used when two
		    // are set.
		    case RPGParams.OperationTypes.GL_only:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(GFLanguageManager.GetText(rpgParam.valueId[0]));
				}
				else if (value > 0f)
				{
					result = string.Format(GFLanguageManager.GetText(rpgParam.valueId[0]));
				}
				else
				{
					result = string.Format(GFLanguageManager.GetText(rpgParam.valueId[1]));
				}
				break;
		    // Multiply_X writes the value followed by "x", so 1.5 becomes "1.5x". Multiplier, by
		    // contrast, puts the "x" in front.
		    case RPGParams.OperationTypes.Multiply_X:
				if (value < 1f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value + "x", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(value + "x", cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Math_round_multiply:
				if (value < 1f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Round(value, 2) + "x", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(Math.Round(value, 2) + "x", cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Round_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Round(value * 100f) + "%", cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Round(value * 100f) + "%", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(Math.Round(value * 100f) + "%", cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Math_floor:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Floor(value).ToString(), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Floor(value).ToString(), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(Math.Floor(value).ToString(), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Math_floor_2:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Floor(value * 2f).ToString(), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Floor(value * 2f).ToString(), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(Math.Floor(value * 2f).ToString(), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value + "%", cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value + "%", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(value + "%", cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Percentage_plus:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format("+" + Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value + "%", cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format("+" + Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(value + "%", cValueText));
				}
				else
				{
					result = string.Format("-" + Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(value + "%", cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Math_floor_100_percentage:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Floor(value * 100f) + "%", cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(Math.Floor(value * 100f) + "%", cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(Math.Floor(value * 100f) + "%", cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Multiply_100_substract:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color((value * 100f - 100f).ToString(), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color((value * 100f - 100f).ToString(), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color((value * 100f - 100f).ToString(), cValueText));
				}
				break;
		    // The number goes through the format string for key 201725 after RoundToInt, so 12.6
		    // shows as 13. A colored "+ " or "- " comes before the label.
		    case RPGParams.OperationTypes.Percentage_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color("+ ", cValueText) + Utils.Color(GFLanguageManager.GetTextValue(rpgParam.valueId[0]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201725), Mathf.RoundToInt(value).ToString()), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color("+ ", cValueText) + Utils.Color(GFLanguageManager.GetTextValue(rpgParam.valueId[0]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201725), Mathf.RoundToInt(value).ToString()), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color("- ", cValueText) + Utils.Color(GFLanguageManager.GetTextValue(rpgParam.valueId[1]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201725), Math.Abs(Mathf.RoundToInt(value)).ToString()), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Percentage_100_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color("+ ", cValueText) + Utils.Color(GFLanguageManager.GetTextValue(rpgParam.valueId[0]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201725), Mathf.RoundToInt(value * 100f).ToString()), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color("+ ", cValueText) + Utils.Color(GFLanguageManager.GetTextValue(rpgParam.valueId[0]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201725), Mathf.RoundToInt(value * 100f).ToString()), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color("- ", cValueText) + Utils.Color(GFLanguageManager.GetTextValue(rpgParam.valueId[1]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201725), Math.Abs(Mathf.RoundToInt(value * 100f))), cValueText));
				}
				break;
		    // A sign and a space come before the rounded number: 5.4 gives "+ 5" and -3.6 gives "-
		    // 4".
		    case RPGParams.OperationTypes.Empty_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetTextValue(rpgParam.valueId[0]), cAttributeText), Utils.Color("+ " + Mathf.RoundToInt(value), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetTextValue(rpgParam.valueId[0]), cAttributeText), Utils.Color("+ " + Mathf.RoundToInt(value), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetTextValue(rpgParam.valueId[1]), cAttributeText), Utils.Color("- " + Math.Abs(Mathf.RoundToInt(value)), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.Duration_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(Utils.Color("+ ", cValueText) + GFLanguageManager.GetTextValue(rpgParam.valueId[0]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201729), Mathf.RoundToInt(value).ToString()), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(Utils.Color("+ ", cValueText) + GFLanguageManager.GetTextValue(rpgParam.valueId[0]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201729), Mathf.RoundToInt(value).ToString()), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(Utils.Color("- ", cValueText) + GFLanguageManager.GetTextValue(rpgParam.valueId[1]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201729), Math.Abs(Mathf.RoundToInt(value)).ToString()), cValueText));
				}
				break;
		    case RPGParams.OperationTypes.X_complete:
				if (rpgParam.valueId[1] == 0)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201726), Mathf.RoundToInt(value)), cValueText));
				}
				else if (value > 0f)
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[0]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201726), Mathf.RoundToInt(value)), cValueText));
				}
				else
				{
					result = string.Format(Utils.Color(GFLanguageManager.GetText(rpgParam.valueId[1]), cAttributeText), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201726), Mathf.RoundToInt(value)), cValueText));
				}
				break;
		}
		return result;
	}

	/// <summary>
	/// Lists flat damage the item gets through its runes, for the Mainhand and Offhand stat
	/// entries. Each DealDamage attribute gives one line with its rounded min-max range, prefixed
	/// "+", and its element text.
	/// </summary>
	private static EffectLines ParseItemDealDamageForStatsScreen(Item item)
	{
		EffectLines result = new EffectLines();
		for (int i = 0; i < item.runes.Count; i++)
		{
			// Each rune slot's gem type is resolved against this item.
			RPGEffect toTargetRPGEffectItem = RuneManager.Instance.GetToTargetRPGEffectItem(item.runes[i], item);
			// Runes that RuneManager resolves to no effect add nothing.
			if (toTargetRPGEffectItem == null)
			{
				continue;
			}
			foreach (RPGEffectAttribute current in toTargetRPGEffectItem.attributes)
			{
				if (current.type == RPGEffectAttribute.RPGAttributeType.DealDamage)
				{
					string elementTypeText = RPGUtils.GetElementTypeText(current.elementType);
					result.Add(201900).Param(UtilsGui.SFormatPlus(UtilsGui.SFormatRange(Mathf.RoundToInt(current.value), Mathf.RoundToInt(current.value2)))).Param(elementTypeText);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Adds one line per creature type the actor gets extra damage against, skipping types whose
	/// bonus is not positive. The label is text 201937 with "+" in front, and the bonus is rounded
	/// to an int.
	/// </summary>
	private static EffectLines ParseItemAddDamageCreatureForStatsScreen(RPGActor actor)
	{
		EffectLines result = new EffectLines();
		string input = string.Empty;
		for (int i = 0; i < RPGActor.CreatureTypes.Count; i++)
		{
			// Visits RPGActor.CreatureTypes in its own order, so the lines appear in that order.
			float damageAgainst = actor.GetDamageAgainst(RPGActor.CreatureTypes[i]);
			if (damageAgainst > 0f)
			{
				result.Add(UtilsGui.SFormatPlus(UtilsGui.TText(201937))).Param(UtilsGui.SFormat(Mathf.RoundToInt(damageAgainst))).Param(RPGUtils.GetCreatureTypeText(RPGActor.CreatureTypes[i]));
			}
		}
		return result;
	}

	/// <summary>
	/// Armor counterpart of the previous method. It adds one line per creature type with a positive
	/// GetArmorAgainst, rounded to an int, under label 201932 with no "+" prefix.
	/// </summary>
	private static EffectLines ParseItemAddArmorCreatureForStatsScreen(RPGActor actor)
	{
		EffectLines result = new EffectLines();
		string input = string.Empty;
		for (int i = 0; i < RPGActor.CreatureTypes.Count; i++)
		{
			float armorAgainst = actor.GetArmorAgainst(RPGActor.CreatureTypes[i]);
			if (armorAgainst > 0f)
			{
				result.Add(UtilsGui.TText(201932)).Param(UtilsGui.SFormat(Mathf.RoundToInt(armorAgainst))).Param(UtilsGui.SFormat(RPGUtils.GetCreatureTypeText(RPGActor.CreatureTypes[i])));
			}
		}
		return result;
	}

    /// <summary>
    /// EffectLines version of ParseRpgEffest. Each attribute of each non-null effect is handled by
    /// type. HexPumpkin adds fixed text 204456. Flat damage, creature-specific damage and armor,
    /// and elemental resistance are formatted here. Slow adds nothing. Every other type,
    /// SetEnemySlow included, goes through GetRpgEffectTable. Unlike ParseRpgEffest, it does not
    /// filter on additionalEffect, and a null list gives empty lines.
    /// </summary>
    public static EffectLines ParseRpgEffestNew(List<RPGEffect> rpgEffects, bool isRune = false)
    {
        var effectLines = new EffectLines();
        if (rpgEffects == null)
        {
            return effectLines;
        }
        foreach (var effectItem in rpgEffects)
        {
            if (effectItem == null)
            {
                continue;
            }
            for (var i = 0; i < effectItem.attributes.Count; i++)
            {
                var rpgEffectAttribute = effectItem.attributes[i];
                switch (rpgEffectAttribute.type)
                {
                    case RPGEffectAttribute.RPGAttributeType.HexPumpkin:
                        {
                            effectLines.Add(204456);
                            break;
                        }
                    case RPGEffectAttribute.RPGAttributeType.DealDamage:
                        effectLines.Add(201900).Param(UtilsGui.SFormatPlus(UtilsGui.SFormatRange(Mathf.RoundToInt(rpgEffectAttribute.value), Mathf.RoundToInt(rpgEffectAttribute.value2)))).Param(RPGUtils.GetElementTypeText(rpgEffectAttribute.elementType));
                        break;
                    case RPGEffectAttribute.RPGAttributeType.AddDamage:
                        // AddDamage with a zero creature mask adds nothing. Otherwise only the
                        // first entry of RPGActor.CreatureTypes that passes Unmask against the
                        // mask gets a line, so a mask that matches several types still yields one
                        // line.
                        if (rpgEffectAttribute.creatureTypeMask != 0u)
                        {
                            var result = string.Empty;
                            for (int j = 0; j < RPGActor.CreatureTypes.Count; j++)
                            {
                                uint mask = (uint)RPGActor.CreatureTypes[j];
                                if (!mask.Unmask(rpgEffectAttribute.creatureTypeMask))
                                {
                                    continue;
                                }
                                effectLines.Add(201937).Param(UtilsGui.SFormatPlus(UtilsGui.SFormatRange(Mathf.RoundToInt(rpgEffectAttribute.value), Mathf.RoundToInt(rpgEffectAttribute.value2)))).Param(RPGUtils.GetCreatureTypeText(RPGActor.CreatureTypes[j]));
                                break;
                            }
                        }
                        break;
                    case RPGEffectAttribute.RPGAttributeType.Slow:
                        break;
                    case RPGEffectAttribute.RPGAttributeType.AddElementalResistance:
                        effectLines.Add(UtilsGui.SFormatPlus(UtilsGui.TText(201918))).Param(UtilsGui.SFormatPercent(Mathf.RoundToInt(rpgEffectAttribute.value))).Param(RPGUtils.GetElementTypeText(rpgEffectAttribute.elementType));
                        break;
                    case RPGEffectAttribute.RPGAttributeType.AddArmor:
                        // Armor with no creature mask is shown only for runes, as "+value" under
                        // text 201931. With a mask, rune or not, it is shown against the first
                        // matching creature type, with the value rounded up.
                        if (rpgEffectAttribute.creatureTypeMask != 0u || isRune)
                        {
                            if (isRune)
                            {
                                if (rpgEffectAttribute.creatureTypeMask == 0u)
                                {
                                    effectLines.Add(201931).Param(UtilsGui.SFormatPlus(rpgEffectAttribute.value));
                                }
                                else
                                {
                                    var result = string.Empty;

                                    for (int j = 0; j < RPGActor.CreatureTypes.Count; j++)
                                    {
                                        uint mask = (uint)RPGActor.CreatureTypes[j];
                                        if (!mask.Unmask(rpgEffectAttribute.creatureTypeMask))
                                        {
                                            continue;
                                        }

                                        effectLines.Add(UtilsGui.SFormatPlus(UtilsGui.TText(201932))).Param("" + Mathf.CeilToInt(rpgEffectAttribute.value)).Param(RPGUtils.GetCreatureTypeText(RPGActor.CreatureTypes[j]));
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                var result = string.Empty;

                                for (int j = 0; j < RPGActor.CreatureTypes.Count; j++)
                                {
                                    uint mask = (uint)RPGActor.CreatureTypes[j];
                                    if (!mask.Unmask(rpgEffectAttribute.creatureTypeMask))
                                    {
                                        continue;
                                    }

                                    effectLines.Add(UtilsGui.SFormatPlus(UtilsGui.TText(201932))).Param("" + Mathf.CeilToInt(rpgEffectAttribute.value)).Param(RPGUtils.GetCreatureTypeText(RPGActor.CreatureTypes[j]));
                                    break;
                                }
                            }
                        }
                        break;
                    // The slow amount is read from value3, not value, before the table formats it.
                    case RPGEffectAttribute.RPGAttributeType.SetEnemySlow:
                        effectLines.AddRange(UtilsGui.GetRpgEffectTable(RPGEffectAttribute.RPGAttributeType.SetEnemySlow, rpgEffectAttribute.value3));
                        break;
                    default:
                        // Any type not handled above goes to the table. If the table has no row
                        // for it either, the attribute adds no line.
                        effectLines.AddRange(UtilsGui.GetRpgEffectTable(rpgEffectAttribute.type, rpgEffectAttribute.value));
                        break;
                }
            }
        }
        return effectLines;
    }

	/// <summary>
	/// Parses the first four effect slots one by one and draws the slot that matches the item's
	/// kind in highlightedColor. That slot's index comes back through highlightedIndex, which is -1
	/// when item is null or matches no kind. Each slot goes through ParseRpgEffest with
	/// parseAdditionalEffects false and isRune true.
	/// </summary>
	public static List<string> ParseRpgEffectsHiglightByItem(List<RPGEffect> rpgEffects, Color textColor, Color paramColor, Item item, Color highlightedColor, out int highlightedIndex)
	{
		List<string> list = new List<string>();
		highlightedIndex = -1;
		if (item != null)
		{
			if (item.isWeapon)
			{
				highlightedIndex = 0;
			}
			// This check is not chained to the weapon check, so an item that is both a weapon and
			// armor or shield ends with index 1. Cloth and jewel are only tested when the item is
			// neither armor nor shield.
			if (item.isArmor || item.isShield)
			{
				highlightedIndex = 1;
			}
			else if (item.isCloth)
			{
				highlightedIndex = 2;
			}
			else if (item.isJewel)
			{
				highlightedIndex = 3;
			}
		}
		// GetRange needs rpgEffects to hold at least four entries, and anything after the fourth
		// is ignored. A slot whose effect is marked additional produces no strings, because
		// parseAdditionalEffects is false.
		list.AddRange(UtilsGui.ParseRpgEffest(rpgEffects.GetRange(0, 1), (highlightedIndex == 0) ? highlightedColor : textColor, (highlightedIndex == 0) ? highlightedColor : paramColor, false, true, true));
		list.AddRange(UtilsGui.ParseRpgEffest(rpgEffects.GetRange(1, 1), (highlightedIndex == 1) ? highlightedColor : textColor, (highlightedIndex == 1) ? highlightedColor : paramColor, false, true, true));
		list.AddRange(UtilsGui.ParseRpgEffest(rpgEffects.GetRange(2, 1), (highlightedIndex == 2) ? highlightedColor : textColor, (highlightedIndex == 2) ? highlightedColor : paramColor, false, true, true));
		list.AddRange(UtilsGui.ParseRpgEffest(rpgEffects.GetRange(3, 1), (highlightedIndex == 3) ? highlightedColor : textColor, (highlightedIndex == 3) ? highlightedColor : paramColor, false, true, true));
		return list;
	}

    /// <summary>
    /// gets description as string from rpg effects
    /// </summary>
    /// <param name="rpgEffects">rpg effects list</param>
    /// <param name="textColor">color of text</param>
    /// <param name="numberColor">color of numbers</param>
    /// <param name="parseAdditionalEffects">should we parse additional effects</param>
    /// <param name="parseDamage">should we parse damage</param>
    /// <param name="isRune">does effect belong to rune?</param>
    /// <returns>ready to print string</returns>
	public static List<string> ParseRpgEffest(List<RPGEffect> rpgEffects, Color textColor, Color numberColor, bool parseAdditionalEffects=false, bool parseDamage = true, bool isRune = false)
	{
		// Each attribute of each kept effect becomes at most one string. Damage, creature damage
		// and armor, elemental resistance, elemental multipliers and weapon-percent damage are
		// formatted here. Every other type goes through the string overload of GetRpgEffectTable
		// with the same two colors.
		var list = new List<string>();
	    if (rpgEffects == null)
	    {
	        return list;
	    }
		foreach (var effectItem in rpgEffects)
		{
		    if (effectItem == null)
		    {
		        continue;
		    }

            // Equivalent to additionalEffect != parseAdditionalEffects. One call therefore sees
            // only additional effects or only normal ones, never both.
            if ((!effectItem.additionalEffect && parseAdditionalEffects) || (effectItem.additionalEffect && !parseAdditionalEffects))
            {
                continue;
            }

			for (var i = 0; i < effectItem.attributes.Count; i++)
		    {
		        var rpgEffectAttribute = effectItem.attributes[i];
		        switch (rpgEffectAttribute.type)
		        {
		            case RPGEffectAttribute.RPGAttributeType.DealDamage:
		                list.Add(string.Format(Utils.Color(GFLanguageManager.GetText(201900), textColor), Utils.Color(string.Format("+" + GFLanguageManager.GetText(201724), Mathf.RoundToInt(rpgEffectAttribute.value), Mathf.RoundToInt(rpgEffectAttribute.value2)), numberColor), Utils.Color(RPGUtils.GetElementTypeText(rpgEffectAttribute.elementType), numberColor)));
		                break;
		            case RPGEffectAttribute.RPGAttributeType.AddDamage:
		                // Without a creature mask, AddDamage adds nothing. With one, the loop
		                // keeps overwriting empty, so the last matching creature type is the one
		                // shown. If no type matches, an empty string is still added.
		                if (rpgEffectAttribute.creatureTypeMask != 0u)
		                {
		                    string empty = string.Empty;
                            for (int j = 0; j < RPGActor.CreatureTypes.Count; j++)
                            {
                                uint mask = (uint)RPGActor.CreatureTypes[j];
                                if (!mask.Unmask(rpgEffectAttribute.creatureTypeMask))
                                {
                                    continue;
                                }
                                empty = string.Format(Utils.Color(GFLanguageManager.GetTextValue(201937), textColor), Utils.Color("+ " + string.Format(GFLanguageManager.GetText(201724), Mathf.CeilToInt(rpgEffectAttribute.value), Mathf.CeilToInt(rpgEffectAttribute.value2)), numberColor), Utils.Color(RPGUtils.GetCreatureTypeText(RPGActor.CreatureTypes[j]), numberColor));
                            }
                            list.Add(empty);
		                }
		                break;
		            case RPGEffectAttribute.RPGAttributeType.Slow:
		                break;
		            case RPGEffectAttribute.RPGAttributeType.AddElementalResistance:
		                list.Add(string.Format(Utils.Color("+ ", numberColor) + Utils.Color(GFLanguageManager.GetTextValue(201918), textColor), Utils.Color(string.Format(GFLanguageManager.GetTextValue(201725), Mathf.RoundToInt(rpgEffectAttribute.value).ToString()), numberColor), Utils.Color(RPGUtils.GetElementTypeText(rpgEffectAttribute.elementType), numberColor)));
		                break;
		            // Only the eight listed elements get a line. The value is printed raw with an
		            // "x" suffix, so 1.5 reads "1.5x".
		            case RPGEffectAttribute.RPGAttributeType.MultiplyElementalResistance:
		                switch (rpgEffectAttribute.elementType)
		                {
		                    case RPGActor.ElementType.Blunt:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4305), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Slash:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4303), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Pierce:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4304), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Fire:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4319), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Ice:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4320), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Lightning:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4322), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Poison:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4321), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Dark:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4323), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break; 
		                }
		                break;
		            case RPGEffectAttribute.RPGAttributeType.MultiplyElementalDamage:
		                switch (rpgEffectAttribute.elementType)
		                {
		                    case RPGActor.ElementType.Blunt:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4331), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Slash:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4332), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Pierce:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4333), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Fire:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4324), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Ice:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4325), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Lightning:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4327), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Poison:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4326), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break;
		                    case RPGActor.ElementType.Dark:
		                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(4328), textColor), Utils.Color(rpgEffectAttribute.value.ToString() + "x", numberColor)));
		                        break; 
		                }
		                break;
		            case RPGEffectAttribute.RPGAttributeType.AddArmor:
		                // Rune armor without a mask uses text 201931 with SFormatPlus. Otherwise,
		                // as with AddDamage, the last matching creature type is shown, and the
		                // string is added even when no type matched.
		                if (rpgEffectAttribute.creatureTypeMask != 0u || isRune)
		                {
		                    string empty = string.Empty;
		                    if (isRune && rpgEffectAttribute.creatureTypeMask == 0)
		                    {
                                list.Add(string.Format(Utils.Color(GFLanguageManager.GetText(201931), textColor), Utils.Color(SFormatPlus(rpgEffectAttribute.value), numberColor)));
		                    }
		                    else
		                    {
		                        for (int j = 0; j < RPGActor.CreatureTypes.Count; j++)
		                        {
		                            uint mask = (uint)RPGActor.CreatureTypes[j];
		                            if (!mask.Unmask(rpgEffectAttribute.creatureTypeMask))
		                            {
		                                continue;
		                            }
		                            empty = string.Format(Utils.Color(GFLanguageManager.GetTextValue(201932), textColor), Utils.Color("+ " + Mathf.CeilToInt(rpgEffectAttribute.value), numberColor), Utils.Color(RPGUtils.GetCreatureTypeText(RPGActor.CreatureTypes[j]), numberColor));
		                        }
		                        list.Add(empty);
		                    }
		                }
		                break;
		            // This type always produces the literal text "Undefined".
		            case RPGEffectAttribute.RPGAttributeType.ReturnDamageRandom:
		                list.Add(string.Format("Undefined"));
		                break;
		            case RPGEffectAttribute.RPGAttributeType.DealDamage_PercWeaponDamage:
		                // value is a percent of weapon damage. With value 150 and
		                // Game.player.GetDamage(false) at 40, this shows "+150%" and a computed
		                // damage of 0.01 * 150 * 40 = 60. Because this case reads the live player,
		                // Game.player must be set.
		                var value = Mathf.Round(rpgEffectAttribute.value).ToString();
		                var weaponDamage = Mathf.Round(rpgEffectAttribute.value * 0.01f * Game.player.GetDamage(false)).ToString();
                        var damageType = RPGUtils.GetDamageTypeText(rpgEffectAttribute.damageType);
                        var elementType = RPGUtils.GetElementTypeText(rpgEffectAttribute.elementType);
                        list.Add(string.Format(Utils.Color(GFLanguageManager.GetTextValue(10101), textColor), Utils.Color("+" + value + "%", numberColor), weaponDamage, Utils.Color(damageType, Color.white), Utils.Color(elementType, Color.white)));
		                break;
                    // As in ParseRpgEffestNew, the slow amount comes from value3.
                    case RPGEffectAttribute.RPGAttributeType.SetEnemySlow:
                        list.Add(GetRpgEffectTable(rpgEffectAttribute.type, rpgEffectAttribute.value3, textColor, numberColor));
                        break;
                    default:
	                    list.Add(GetRpgEffectTable(rpgEffectAttribute.type, rpgEffectAttribute.value, textColor, numberColor));
		                break;
                }
			}
		}
		return list;
	}

    #region Parse Attribute Effects

	/// <summary>
	/// Sums the midpoint of every DealDamage range across the effects. Ranges 10-20 and 5-7 give 15
	/// + 6 = 21. Null effects are skipped, and a null list throws in the foreach.
	/// </summary>
	public static float ParseItemDealDamage(List<RPGEffect> thisEffects)
	{
		float totalDamage = 0f;
		foreach (var effectItem in thisEffects)
		{
		    if (effectItem == null)
		    {
		        continue;
		    }
			for (var i = 0; i < effectItem.attributes.Count; i++)
			{
				var rpgEffectAttribute = effectItem.attributes[i];
				var type = rpgEffectAttribute.type;
				if (type != RPGEffectAttribute.RPGAttributeType.DealDamage)
				{
					continue;
				}
				totalDamage += (rpgEffectAttribute.value + rpgEffectAttribute.value2) / 2f;
			}
		}
		return totalDamage;
	}

	#endregion
	public static string TText(int key)
	{
		return GFLanguageManager.GetText(key);
	}

	/// <summary>
	/// string.Format with "{0}" turns any object, whether int, double or string, into text using
	/// the current culture's formatting.
	/// </summary>
	public static string SFormat(object value)
	{
		return string.Format("{0}", value);
	}

	/// <summary>
	/// Each SFormat helper from here on fetches a format string by key and fills in its arguments.
	/// The shape of the output is set by the localized text, not by this code.
	/// </summary>
	public static string SFormatRange(object min, object max)
	{
		return string.Format(UtilsGui.TText(201724), min, max);
	}

	public static string SFormatPercent(object value)
	{
		return string.Format(UtilsGui.TText(201725), value);
	}

	public static string SFormatTimes(object value)
	{
		return string.Format(UtilsGui.TText(201726), value);
	}

	public static string SFormatSecond(object value)
	{
		return string.Format(UtilsGui.TText(201727), value);
	}

	public static string SFormatPerSecond(object value)
	{
		return string.Format(UtilsGui.TText(201729), value);
	}

	public static string SFormatProgress(object current, object full)
	{
		return string.Format(UtilsGui.TText(201728), current, full);
	}

	/// <summary>
	/// Prepends "+" whatever the sign. Callers therefore use it only on positive branches and pass
	/// absolute values to SFormatMinus on negative ones.
	/// </summary>
	public static string SFormatPlus(object value)
	{
		return "+" + UtilsGui.SFormat(value);
	}

	public static string SFormatMinus(object value)
	{
		return "-" + UtilsGui.SFormat(value);
	}

	/// <summary>
	/// Builds the stats-screen entry for one player attribute: a name, a main value (param), a
	/// description, an optional postDesc and breakdown lines. Most cases read Game.player directly
	/// and need it set; only Level, NextLevel, AttackRating, DefenceRating and Survivability check
	/// it first. Many breakdowns end with an "other" line, computed as the total minus the parts
	/// already listed. Types without a case return every text field empty.
	/// </summary>
	public static AttributeInfo GetAttributeInfo(PlayerAttribute.Type attributeType)
	{
		var name = string.Empty;
		var param = string.Empty;
		var desc = string.Empty;
		var postDesc = string.Empty;
		var effectLines = new EffectLines();
		switch (attributeType)
		{
		    // Separator types, and any type without a case, leave every field empty.
		    case PlayerAttribute.Type.None:
		    case PlayerAttribute.Type.NoneGuiSeparator:
		        break;
		    case PlayerAttribute.Type.Strength:
				name = UtilsGui.TText(201701);
				param = UtilsGui.SFormat(Mathf.CeilToInt(Game.player.strength));
				desc = UtilsGui.TText(201758);
				// The breakdown separates the base value from the added value, rounding each up on
				// its own. Their sum can therefore differ by one from the rounded total shown in
				// param.
				effectLines.Add(201759).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.rpgStrength._base)));
				effectLines.Add(201760).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.rpgStrength._add)));
                effectLines.Add(201761).Param(UtilsGui.SFormatPercent(Game.player.GetModifier(RPGActor.ModifierType.CriticalMultiplier).ToString("F1")));
				effectLines.Add(201762).Param(UtilsGui.SFormat(Game.player.GetModifier(RPGActor.ModifierType.WarriorDamage).ToString("F1")));
                effectLines.Add(201763).Param(UtilsGui.SFormatPercent(Game.player.GetModifier(RPGActor.ModifierType.StrengtElementResistance).ToString("F1")));
				break;
            case PlayerAttribute.Type.Agility:
				name = UtilsGui.TText(201702);
				param = UtilsGui.SFormat(Mathf.CeilToInt(Game.player.agility));
				desc = UtilsGui.TText(201764);
                effectLines.Add(201765).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.rpgAgility._base)));
				effectLines.Add(201760).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.rpgAgility._add)));
                effectLines.Add(201766).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.CriticalChance))));
				effectLines.Add(201768).Param(UtilsGui.SFormatSecond(Game.player.GetModifier(RPGActor.ModifierType.AttackSpeed).ToString("F2")));
				break;
		    case PlayerAttribute.Type.Endurance:
				name = UtilsGui.TText(201703);
				param = UtilsGui.SFormat(Mathf.CeilToInt(Game.player.endurance));
				desc = UtilsGui.TText(201769);
                effectLines.Add(201770).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.rpgEndurance._base)));
				effectLines.Add(201760).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.rpgEndurance._add)));
                effectLines.Add(201771).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.Health))));
				effectLines.Add(201772).Param(UtilsGui.SFormatPerSecond(Game.player.GetModifier(RPGActor.ModifierType.HealthRegeneration).ToString("F1")));
                effectLines.Add(201774).Param(UtilsGui.SFormatPercent(Game.player.GetModifier(RPGActor.ModifierType.EnduranceElementResistance).ToString("F1")));
				break;
		    case PlayerAttribute.Type.Willpower:
				name = UtilsGui.TText(201704);
				param = UtilsGui.SFormat(Mathf.CeilToInt(Game.player.intelligence));
				desc = UtilsGui.TText(201775);
                effectLines.Add(201776).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.rpgWillpower._base)));
				effectLines.Add(201760).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.rpgWillpower._add)));
                effectLines.Add(201777).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.Mana))));
				effectLines.Add(201778).Param(UtilsGui.SFormatPerSecond(Game.player.GetModifier(RPGActor.ModifierType.ManaRegeneration).ToString("F1")));
				effectLines.Add(201780).Param(UtilsGui.SFormatPercent(Game.player.GetModifier(RPGActor.ModifierType.WillpowerElementResistance).ToString("F1")));
				effectLines.Add(204336).Param(UtilsGui.SFormatPercent(Mathf.RoundToInt(Game.player.GetModifier(RPGActor.ModifierType.WillpowerSkillDamage) * 100)));
				break;
		    case PlayerAttribute.Type.Class:
				name = UtilsGui.TText(201705);
				// A class outside the four listed leaves param and desc empty. It also skips the
				// main-attribute line, because mainAttributeKey stays -1.
				PlayerController.CharacterClass characterClass = Game.player.characterClass;
				int mainAttributeKey = -1;
				switch (characterClass)
				{
				    case PlayerController.CharacterClass.Warrior:
						param = UtilsGui.TText(201706);
						desc = UtilsGui.TText(201781);
						mainAttributeKey = 201701;
						break;
				    case PlayerController.CharacterClass.Hunter:
						param = UtilsGui.TText(201707);
						desc = UtilsGui.TText(201787);
						mainAttributeKey = 201702;
						break;
				    case PlayerController.CharacterClass.Mage:
						param = UtilsGui.TText(201708);
						desc = UtilsGui.TText(201789);
						mainAttributeKey = 201704;
						break;
				    case PlayerController.CharacterClass.Devourer:
						param = UtilsGui.TText(201709);
						desc = UtilsGui.TText(201788);
						mainAttributeKey = 201703;
						break;
				}
				// The parameter here is the text key of the main attribute's name, passed as an
				// int.
				if (mainAttributeKey != -1)
				{
					effectLines.Add(201782).Param(mainAttributeKey);
				}
                effectLines.Add(201783).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player._initialHealth)));
				effectLines.Add(201784).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.hitpointsPerLevel)));
				effectLines.Add(201785).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player._initialMana)));
				effectLines.Add(201786).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.manaPerLevel)));
                break;
            case PlayerAttribute.Type.Level:
				name = UtilsGui.TText(201710);
				// Uses Unity's object truth test, so a missing or destroyed player leaves param
				// empty.
				if(Game.player) param = UtilsGui.SFormat(Mathf.CeilToInt(Game.player.level));
				desc = UtilsGui.TText(201790);
				break;
		    case PlayerAttribute.Type.NextLevel:
                name = UtilsGui.TText(201710);
			    if(Game.player)
                {
                    // The next-level number stops at the literal 30 here, whereas the Experience
                    // case compares against GameStats.maxActorLevel.
                    if (Game.player.level < 30)
                    {
                        var playerLevel = Game.player.level + 1;
                        param = UtilsGui.SFormat(Mathf.CeilToInt(playerLevel));
                    }
                    else
                    {
                        param = string.Empty;
                    }
                }
				desc = UtilsGui.TText(201790);
				break;
            case PlayerAttribute.Type.Experience:
				// Experience is shown twice: param shortens it with K/M through
				// GetFormattedMKNumber, and the lines use the full grouped number. At or above the
				// maximum level the target reads "-".
				ulong xp = GameStats.experience;
				ulong xpNext = GameStats.GetExperienceFromLevel(Game.player.level);
				name = UtilsGui.TText(201711);
				param = UtilsGui.SFormatProgress(GetFormattedMKNumber(xp), (Game.player.level >= GameStats.maxActorLevel) ? "-" : GetFormattedMKNumber(xpNext));
				desc = UtilsGui.TText(201791);
			    effectLines.Add(2151).Param(GetFormattedNumber(xp));
                effectLines.Add(201792).Param((Game.player.level >= GameStats.maxActorLevel) ? "-" : GetFormattedNumber(xpNext));
                break;
		    case PlayerAttribute.Type.AttackRating:
				name = UtilsGui.TText(201713);
			    if(Game.player)
				    param = UtilsGui.SFormat(Math.Ceiling(Game.player.attackRating * 1.20f));
				desc = UtilsGui.TText(201793) + "\n" + UtilsGui.TText(201794);
				break;
            case PlayerAttribute.Type.Mainhand:
				name = UtilsGui.TText(201714);
				float min;
				float max;
				Game.player.GetDamageMinMax(out min, out max, RPGActor.DamageSlot.Mainhand);
				param = UtilsGui.SFormatRange(Mathf.CeilToInt(min), Mathf.CeilToInt(max));
				desc = UtilsGui.TText(201795);
				float mainhandItemMin;
				float mainhandItemMax;
				Game.player.GetWeaponDamageMinMax(out mainhandItemMin, out mainhandItemMax, RPGActor.DamageSlot.Mainhand);
				effectLines.Add(201796).Param(UtilsGui.SFormatRange(Mathf.CeilToInt(mainhandItemMin), Mathf.CeilToInt(mainhandItemMax)) + " " + RPGUtils.GetElementTypeText(Game.player.elementType));
				effectLines.Add(201805).Param(UtilsGui.SFormat(Mathf.RoundToInt(Game.player.damageFromClass)));
            	// "Other" damage is the slot's average, minus the weapon's average, minus the
            	// rounded class damage. A 20-30 total (average 25), a 10-14 weapon (average 12)
            	// and class damage 5.4 (rounded to 5) leave 8.
            	var otherDamage = (min + max) / 2f - (mainhandItemMin + mainhandItemMax) / 2f - Mathf.RoundToInt(Game.player.damageFromClass);
				effectLines.Add(201760).Param(UtilsGui.SFormat(Mathf.CeilToInt(otherDamage)));
				var mainhandDamageLines = new EffectLines();
				// Rune damage and per-creature bonuses appear under a heading only when at least
				// one such line exists.
				if (Game.player.mainhand)
				{
					mainhandDamageLines.AddRange(UtilsGui.ParseItemDealDamageForStatsScreen(Game.player.mainhand));
				}
				mainhandDamageLines.AddRange(UtilsGui.ParseItemAddDamageCreatureForStatsScreen(Game.player));
				if (mainhandDamageLines.Count > 0)
				{
					effectLines.AddEmpty();
					effectLines.Add(201864);
					effectLines.AddRange(mainhandDamageLines);
				}
				break;
            case PlayerAttribute.Type.Offhand:
				name = UtilsGui.TText(201715);
				float offhandMin;
				float offhandMax;
				Game.player.GetDamageMinMax(out offhandMin, out offhandMax, RPGActor.DamageSlot.Offhand);
				param = UtilsGui.SFormatRange(Mathf.CeilToInt(offhandMin), Mathf.CeilToInt(offhandMax));
				desc = UtilsGui.TText(201798);
				// Without dual wield, only the name, the range and the description are filled.
				if (Game.player.isDualWield)
				{
					float offhandItemMin;
					float offhandItemMax;
					Game.player.GetWeaponDamageMinMax(out offhandItemMin, out offhandItemMax, RPGActor.DamageSlot.Offhand);
					effectLines.Add(201796).Param(UtilsGui.SFormatRange(Mathf.CeilToInt(offhandItemMin), Mathf.CeilToInt(offhandItemMax)) + " " + RPGUtils.GetElementTypeText(Game.player.elementTypeOffhand));
					effectLines.Add(201805).Param(UtilsGui.SFormat(Mathf.RoundToInt(Game.player.damageFromClass)));
                    var offhandOtherDamage = (offhandMin + offhandMax) / 2f - (offhandItemMin + offhandItemMax) / 2f - Mathf.RoundToInt(Game.player.damageFromClass);
					effectLines.Add(201760).Param(UtilsGui.SFormat(Mathf.CeilToInt(offhandOtherDamage)));
					var offhandDamageLines = new EffectLines();
					if (Game.player.offhand)
					{
						offhandDamageLines.AddRange(UtilsGui.ParseItemDealDamageForStatsScreen(Game.player.offhand));
					}
					offhandDamageLines.AddRange(UtilsGui.ParseItemAddDamageCreatureForStatsScreen(Game.player));
					if (offhandDamageLines.Count > 0)
					{
						effectLines.AddEmpty();
						effectLines.Add(201864);
						effectLines.AddRange(offhandDamageLines);
					}
				}
				break;
            case PlayerAttribute.Type.CriticalChance:
				name = UtilsGui.TText(201716);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.criticalChance));
				desc = UtilsGui.TText(201799);
				effectLines.Add(201800).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.criticalChanceWeapon)));
				effectLines.Add(201801).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.CriticalChance))));
                effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.criticalChance - Game.player.criticalChanceWeapon - Game.player.GetModifier(RPGActor.ModifierType.CriticalChance))));
				postDesc = UtilsGui.TText(201802);
				break;
            case PlayerAttribute.Type.CriticalDamage:
				name = UtilsGui.TText(201717);
                param = UtilsGui.SFormatTimes(Math.Round(Game.player.criticalMultiplier, 1));
				desc = UtilsGui.TText(201803);
				effectLines.Add(201804).Param(UtilsGui.SFormatTimes(Math.Round(Game.player.criticalMultiplierWeapon, 1)));
				effectLines.Add(201805).Param(UtilsGui.SFormatTimes(Math.Round((double)(Game.player.GetModifier(RPGActor.ModifierType.CriticalMultiplier) * 0.01f), 1)));
				effectLines.Add(201760).Param(UtilsGui.SFormatTimes(Math.Round((double)(Game.player.criticalMultiplier - Game.player.criticalMultiplierWeapon - Game.player.GetModifier(RPGActor.ModifierType.CriticalMultiplier) * 0.01f), 1)));
				postDesc = UtilsGui.TText(201806);
				break;

            case PlayerAttribute.Type.AttackSpeed:
				name = UtilsGui.TText(201718);
				// Time per attack is the base attack time divided by attack speed. For example bat
				// 1.5 and attackSpeed 1.2 give 1.25.
				param = UtilsGui.SFormatSecond(Math.Round(Game.player.bat / Game.player.attackSpeed, 2));
				desc = UtilsGui.TText(201807);
				effectLines.Add(201808).Param(UtilsGui.SFormatSecond(Math.Round(Game.player.bat, 2)));
				effectLines.Add(201809).Param(UtilsGui.SFormatSecond(Math.Round(Game.player.GetModifier(RPGActor.ModifierType.AttackSpeed), 2)));
				effectLines.Add(201760).Param(UtilsGui.SFormatSecond(Math.Round((double)(Game.player.bat - Game.player.GetModifier(RPGActor.ModifierType.AttackSpeed) - Game.player.GetModifier(RPGActor.ModifierType.AttackSpeed)), 2)));
				postDesc = UtilsGui.TText(201810);
				break;

            case PlayerAttribute.Type.DPS:
				name = UtilsGui.TText(201719);
				float mainhandDamageMin;
				float offhandDamageMin;
                float mainhandDamageMax = 0;
				Game.player.GetDamageMinMax(out mainhandDamageMin, out mainhandDamageMax, RPGActor.DamageSlot.Mainhand);
				// Without an offhand item, the offhand range copies the mainhand range, so baseDps
				// equals the mainhand average.
				float offhandDamageMax = mainhandDamageMax;
				offhandDamageMin = mainhandDamageMin;
				if (Game.player.offhand)
				{
                    Game.player.GetDamageMinMax(out offhandDamageMin, out offhandDamageMax, RPGActor.DamageSlot.Offhand);
				}

                var baseDps = ((mainhandDamageMin + mainhandDamageMax) / 2f + (offhandDamageMin + offhandDamageMax) / 2f) / 2f;
                // Expected damage per hit times hits per second. Base 15 with critical multiplier
                // 2 and 25 percent chance gives 15 + 15 * 0.25 = 18.75. With attackSpeed 1 and bat
                // 1.5 that becomes 12.5.
                var critDps = (baseDps + (baseDps * Game.player.criticalMultiplier - baseDps) * (Game.player.criticalChance / 100f)) * Game.player.attackSpeed * (1f / Game.player.bat);

				// Rounded to one decimal with halves going away from zero, so 12.25 shows 12.3.
				param = UtilsGui.SFormat(Math.Round(critDps, 1, MidpointRounding.AwayFromZero));
				desc = UtilsGui.TText(201811) + "\n" + UtilsGui.TText(201812);
				break;
            case PlayerAttribute.Type.SlayChance:
				name = UtilsGui.TText(201720);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.slay));
				desc = UtilsGui.TText(201813);
				break;
		    case PlayerAttribute.Type.StunChance:
				name = UtilsGui.TText(201721);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.stunChance));
				desc = UtilsGui.TText(201814);
				effectLines.Add(201815).Param(UtilsGui.SFormatSecond(Mathf.CeilToInt(Game.player.stunDuration)));
				break;
            case PlayerAttribute.Type.SlowChance:
				name = UtilsGui.TText(201722);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.enemySlowChance));
				desc = UtilsGui.TText(201816);
				effectLines.Add(201817).Param(UtilsGui.SFormatSecond(Mathf.CeilToInt(Game.player.enemySlowDuration)));
				// enemySlow is shown as its distance from 1 in percent, rounded up. For example
				// 0.75 becomes 25.
				effectLines.Add(201818).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Mathf.Abs(1f - Game.player.enemySlow) * 100f)));
				break;
            case PlayerAttribute.Type.SkillDamage:
				name = UtilsGui.TText(201723);
				param = UtilsGui.SFormatPercent(Mathf.RoundToInt(Game.player.finalSkillDamageMultiplier*100));
				desc = UtilsGui.TText(201819);
				effectLines.Add(201857).Param(UtilsGui.SFormatPercent(Mathf.RoundToInt(Game.player.GetModifier(RPGActor.ModifierType.WillpowerSkillDamage) * 100)));
				// The "other" share is the total multiplier minus 1 minus the willpower part. A
				// total of 1.35 with 0.2 from willpower shows 15.
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.RoundToInt((Game.player.finalSkillDamageMultiplier - 1 - Game.player.GetModifier(RPGActor.ModifierType.WillpowerSkillDamage))*100)));
				break;
		    case PlayerAttribute.Type.DefenceRating:
				name = UtilsGui.TText(201730);
			    if(Game.player)
				    param = UtilsGui.SFormat(Game.player.defenceRating);
				desc = UtilsGui.TText(201820) + "\n" + UtilsGui.TText(201794);
				break;
            case PlayerAttribute.Type.Armor:
				name = UtilsGui.TText(201731);
				param = UtilsGui.SFormat(Mathf.CeilToInt(Game.player.armor));
				desc = UtilsGui.TText(201821) + "\n" + UtilsGui.TText(201822);
				var armorLines = new EffectLines();
				armorLines.AddRange(UtilsGui.ParseItemAddArmorCreatureForStatsScreen(Game.player));
				if (armorLines.Count > 0)
				{
					effectLines.AddEmpty();
					effectLines.Add(201864);
					effectLines.AddRange(armorLines);
				}
				break;
            case PlayerAttribute.Type.SlashResistance:
				name = UtilsGui.TText(201732);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Slash)));
				desc = UtilsGui.TText(201824) + "\n" + UtilsGui.TText(201825);
				effectLines.Add(201826).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player._slashResistance)));
				effectLines.Add(201805).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.StrengtElementResistance))));
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Slash) - Game.player._slashResistance - Game.player.GetModifier(RPGActor.ModifierType.StrengtElementResistance))));
				break;
            case PlayerAttribute.Type.PierceResistance:
				name = UtilsGui.TText(201733);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Pierce)));
				desc = UtilsGui.TText(201827) + "\n" + UtilsGui.TText(201825);
				effectLines.Add(201826).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player._pierceResistance)));
				effectLines.Add(201805).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.StrengtElementResistance))));
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Pierce) - Game.player._pierceResistance - Game.player.GetModifier(RPGActor.ModifierType.StrengtElementResistance))));
				break;
            case PlayerAttribute.Type.BluntResistance:
				name = UtilsGui.TText(201734);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Blunt)));
				desc = UtilsGui.TText(201828) + "\n" + UtilsGui.TText(201825);
				effectLines.Add(201826).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player._bluntResistance)));
				effectLines.Add(201805).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.StrengtElementResistance))));
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Blunt) - Game.player._bluntResistance - Game.player.GetModifier(RPGActor.ModifierType.StrengtElementResistance))));
				break;
            case PlayerAttribute.Type.FireResistance:
				name = UtilsGui.TText(201735);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Fire)));
				desc = UtilsGui.TText(201829);
				effectLines.Add(201826).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player._fireResistance)));
				effectLines.Add(201857).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.WillpowerElementResistance))));
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Fire) - Game.player._fireResistance - Game.player.GetModifier(RPGActor.ModifierType.WillpowerElementResistance))));
				break;
            case PlayerAttribute.Type.IceResistance:
				name = UtilsGui.TText(201736);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Ice)));
				desc = UtilsGui.TText(201830);
				effectLines.Add(201826).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player._iceResistance)));
				effectLines.Add(201857).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.WillpowerElementResistance))));
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Ice) - Game.player._iceResistance - Game.player.GetModifier(RPGActor.ModifierType.WillpowerElementResistance))));
				break;
            case PlayerAttribute.Type.LightningResistance:
				name = UtilsGui.TText(201737);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Lightning)));
				desc = UtilsGui.TText(201831);
				effectLines.Add(201826).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player._lightningResistance)));
				effectLines.Add(201857).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.WillpowerElementResistance))));
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Lightning) - Game.player._lightningResistance - Game.player.GetModifier(RPGActor.ModifierType.WillpowerElementResistance))));
				break;
            case PlayerAttribute.Type.PoisonResistance:
				name = UtilsGui.TText(201738);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Poison)));
				desc = UtilsGui.TText(201832);
				effectLines.Add(201826).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player._poisonResistance)));
				effectLines.Add(201858).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.EnduranceElementResistance))));
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Poison) - Game.player._poisonResistance - Game.player.GetModifier(RPGActor.ModifierType.EnduranceElementResistance))));
				break;
            case PlayerAttribute.Type.DarkResistance:
				name = UtilsGui.TText(201739);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Dark)));
				desc = UtilsGui.TText(201833);
				effectLines.Add(201826).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player._darkResistance)));
				effectLines.Add(201858).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.EnduranceElementResistance))));
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.GetElementResistance(RPGActor.ElementType.Dark) - Game.player._darkResistance - Game.player.GetModifier(RPGActor.ModifierType.EnduranceElementResistance))));
				break;
            case PlayerAttribute.Type.Evasion:
				name = UtilsGui.TText(201740);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Mathf.CeilToInt(Game.player.evasion)));
				desc = UtilsGui.TText(201834);
				effectLines.Add(201835).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.baseEvasion)));
                effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.evasionBonus*Game.player.evasionMultiplier)));
				break;
            case PlayerAttribute.Type.BlockChance:
				name = UtilsGui.TText(201741);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.block));
				desc = UtilsGui.TText(201836);
				effectLines.Add(201838).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.baseBlock)));
				effectLines.Add(201760).Param(UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.blockBonus*Game.player.blockMultiplier)));
				break;
            case PlayerAttribute.Type.ReflectChance:
				name = UtilsGui.TText(201742);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.reflectChance));
				desc = UtilsGui.TText(201839);
				break;
            case PlayerAttribute.Type.ReturnDamage:
				name = UtilsGui.TText(201743);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.returnDamage * 100));
				desc = UtilsGui.TText(201840);
				break;
            case PlayerAttribute.Type.CriticalImmunity:
				name = UtilsGui.TText(201744);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.criticalImmunity));
				desc = UtilsGui.TText(201841);
				break;
            case PlayerAttribute.Type.StunImmunity:
				name = UtilsGui.TText(201745);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.stunImunity));
				desc = UtilsGui.TText(201842);
				break;
            case PlayerAttribute.Type.SilenceImmunity:
				name = UtilsGui.TText(201746);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.silenceImmunityPercent));
				desc = UtilsGui.TText(201843);
				break;
            case PlayerAttribute.Type.FreezeImmunity:
				name = UtilsGui.TText(201747);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.freezeImmunityPercent));
				desc = UtilsGui.TText(201844);
				break;
            case PlayerAttribute.Type.Survivability:
				name = UtilsGui.TText(201748);
			    if(Game.player)
				    param = UtilsGui.SFormat(Game.player.survivability);
				desc = UtilsGui.TText(201845) + "\n" + UtilsGui.TText(201794);
				break;
            case PlayerAttribute.Type.HitPoints:
				name = UtilsGui.TText(201749);
				// Shows current over maximum life, with both rounded up.
				param = UtilsGui.SFormatProgress(Mathf.CeilToInt(Game.player.life), Mathf.CeilToInt(Game.player.maximumLife));
				desc = UtilsGui.TText(201846);
				effectLines.Add(201783).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.lifeInitial)));
				effectLines.Add(201784).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.hitpointsPerLevel)));
                effectLines.Add(201858).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.Health))));
				effectLines.Add(201865).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.soulHpBonus)));
				effectLines.Add(201760).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.healthBonus * Game.player.healthMultiplier)));
				effectLines.AddEmpty();
				effectLines.Add(201866);
				break;
            case PlayerAttribute.Type.HPRegeneration:
				name = UtilsGui.TText(201750);
				param = UtilsGui.SFormatPerSecond(Mathf.CeilToInt(Game.player.healthRegeneration));
				desc = UtilsGui.TText(201847);
				effectLines.Add(201848).Param(UtilsGui.SFormatPerSecond(Mathf.CeilToInt(Game.player.baseHealthRegeneration)));
				effectLines.Add(201858).Param(UtilsGui.SFormatPerSecond(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.HealthRegeneration))));
				effectLines.Add(201760).Param(UtilsGui.SFormatPerSecond(Mathf.CeilToInt((float)(Game.player.healthRegeneration - Game.player.baseHealthRegeneration - Game.player.GetModifier(RPGActor.ModifierType.HealthRegeneration)))));
				break;
            case PlayerAttribute.Type.HealingPower:
				name = UtilsGui.TText(201751);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.healingMultiplier*100));
				desc = UtilsGui.TText(201849);
				break;
            case PlayerAttribute.Type.Lifesteal:
				name = UtilsGui.TText(201752);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.lifesteal*100));
				desc = UtilsGui.TText(201850);
				break;
            case PlayerAttribute.Type.CriticalLifesteal:
				name = UtilsGui.TText(201753);
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(Game.player.criticalLifesteal));
				desc = UtilsGui.TText(201851);
				break;
            case PlayerAttribute.Type.ManaPoints:
				name = UtilsGui.TText(201754);
				param = UtilsGui.SFormatProgress(Mathf.CeilToInt(Game.player.mana), Mathf.CeilToInt(Game.player.maximumMana));
				desc = UtilsGui.TText(201852);
				effectLines.Add(201785).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player._initialMana)));
				effectLines.Add(201786).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.manaPerLevel)));
				effectLines.Add(201857).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.Mana))));
                // Mana from other sources is the maximum minus the initial mana minus the
                // per-level gain for every level after the first. For example 200 - 100 - 10 * 4 =
                // 60 at level 5.
                effectLines.Add(201760).Param(UtilsGui.SFormat(Mathf.CeilToInt(Game.player.maximumMana - Game.player._initialMana - Game.player.manaPerLevel * (Game.player.level-1))));
                break;
            case PlayerAttribute.Type.ManaRegeneration:
				name = UtilsGui.TText(201755);
				param = UtilsGui.SFormatPerSecond(Mathf.CeilToInt(Game.player.manaRegeneration));
				desc = UtilsGui.TText(201853);
                effectLines.Add(201848).Param(UtilsGui.SFormatPerSecond(Mathf.CeilToInt(Game.player.baseManaRegeneration)));
				effectLines.Add(201857).Param(UtilsGui.SFormatPerSecond(Mathf.CeilToInt(Game.player.GetModifier(RPGActor.ModifierType.ManaRegeneration))));
				effectLines.Add(201867).Param(UtilsGui.SFormatPercent(Math.Round(Game.player.soulManaRegenBonus * 100, 2)));
                effectLines.Add(201760).Param(UtilsGui.SFormatPerSecond(Mathf.CeilToInt((float)(Game.player.manaRegeneration - Game.player.baseManaRegeneration - Game.player.GetModifier(RPGActor.ModifierType.ManaRegeneration)))));
				effectLines.AddEmpty();
				effectLines.Add(201868);

				break;
            case PlayerAttribute.Type.CastingSpeed:
				name = UtilsGui.TText(201756);
				// Casting speed is the inverse of the cooldown multiplier as a percent, rounded
				// up, so a multiplier of 0.5 shows 200.
				param = UtilsGui.SFormatPercent(Mathf.CeilToInt(1f / Game.player.cooldownMultiplier * 100));
				desc = UtilsGui.TText(201854);
				break;
            case PlayerAttribute.Type.MovementSpeed:
				name = UtilsGui.TText(201757);
				// Shown as a whole number: realMoveSpeed times _moveSpeedFactor times 100, rounded
				// up. The breakdown lines print moveSpeed and moveSpeedBonus unrounded.
				param = UtilsGui.SFormat(Mathf.CeilToInt(Game.player.realMoveSpeed * Game.player._moveSpeedFactor * 100));
				desc = UtilsGui.TText(201855);
				effectLines.Add(201856).Param(UtilsGui.SFormat(Game.player.moveSpeed));
				effectLines.Add(201760).Param(UtilsGui.SFormat(Game.player.moveSpeedBonus));
				break;
            case PlayerAttribute.Type.GoldMultiplier:
                break;
		    case PlayerAttribute.Type.Mercy:
                name = UtilsGui.TText(201860);
                param = UtilsGui.SFormat(Script.karma.getMercy());
                desc = UtilsGui.TText(201870);
                break;
            case PlayerAttribute.Type.Charity:
                name = UtilsGui.TText(201862);
                param = UtilsGui.SFormat(Script.karma.getCharity());
                desc = UtilsGui.TText(201872);
                break;
            case PlayerAttribute.Type.Cruelity:
                name = UtilsGui.TText(201861);
                param = UtilsGui.SFormat(Script.karma.getCruelty());
                desc = UtilsGui.TText(201869);
                break;
            case PlayerAttribute.Type.Greed:
                name = UtilsGui.TText(201863);
                param = UtilsGui.SFormat(Script.karma.getGreed());
                desc = UtilsGui.TText(201871);
                break;
            // Gold and Candy have no name or description, only the grouped number.
            case PlayerAttribute.Type.Gold:
                name = string.Empty;
                param = UtilsGui.SFormat(GetFormattedNumber(GameStats.gold));
                desc = string.Empty;
                break;
            case PlayerAttribute.Type.Candy:
                name = string.Empty;
                param = UtilsGui.SFormat(GetFormattedNumber(GameStats.candy));
                desc = string.Empty;
                break;
		    case PlayerAttribute.Type.InventoryCapacity:
				name = UtilsGui.TText(203511);
				// Shows the item count over the base capacity plus its expansion.
				param = UtilsGui.SFormat(Game.player.inventoryCountTakeItem + "/" + (PlayerInventoryContainer.Instance.countCapInventory + PlayerInventoryContainer.Instance.inventoryCapExpansion));
				break;
		    case PlayerAttribute.Type.StashCapacity:
				name = UtilsGui.TText(203511);
				param = UtilsGui.SFormat(GameStats.GetStashItemCount() + "/" + GameStats.GetStashCapacity());
				break;
		    case PlayerAttribute.Type.ApplyButton:
                name = UtilsGui.TText(203535);
                break;
        }
		// effectLines is a fresh object on every call, so callers can keep or extend it.
		return new AttributeInfo
		{
			name = name,
			param = param,
			desc = desc,
			postDesc = postDesc,
			effectLines = effectLines
		};
	}

    /// <summary>
    /// Steps rarity up one tier, from COMMON through to ARTEFACT. ARTEFACT, QUEST, NONE and any
    /// other value come back unchanged.
    /// </summary>
    public static IItem.ItemRarity GetNextItemRarity(IItem.ItemRarity rarity)
	{
		switch (rarity)
		{
		case IItem.ItemRarity.COMMON:
			return IItem.ItemRarity.MAGIC;
		case IItem.ItemRarity.MAGIC:
			return IItem.ItemRarity.RARE;
		case IItem.ItemRarity.RARE:
			return IItem.ItemRarity.UNIQUE;
		case IItem.ItemRarity.UNIQUE:
			return IItem.ItemRarity.ARTEFACT;
		default:
			return rarity;
		}
	}

	/// <summary>
	/// Ratio of a CanvasScaler's reference resolution to the current screen, blended by
	/// matchWidthOrHeight.
	/// </summary>
	public static Vector2 GetScalerFactor(CanvasScaler scaler)
	{
        // Per-axis ratios of reference to screen size. A 1920x1080 reference on a 1920x540 screen
        // gives (1, 2).
        Vector2 size = new Vector2(scaler.referenceResolution.x / Screen.width, scaler.referenceResolution.y / Screen.height);
        Vector2 factor = size;
        // With m = matchWidthOrHeight, both lines work out to size.x * (1 - m) + size.y * m, so
        // the two components are equal. With (1, 2) and m = 0.5, both are 1.5.
        factor.x = Mathf.Lerp(factor.x, size.y, scaler.matchWidthOrHeight);
        factor.y = Mathf.Lerp(factor.y, size.x, 1f - scaler.matchWidthOrHeight);
        return factor;
    }

	/// <summary>
	/// Distance of a multiplier from 1 in whole percent, never negative. For example 0.85 gives 15,
	/// 1.2 gives 20 and 1 gives 0. Callers add the sign themselves, based on value &lt; 1.
	/// </summary>
	private static int RoundToPecentage(float value)
	{
		return Math.Abs(100 - (int)Math.Round(value * 100f));
	}

	/// <summary>
	/// Stretches and rotates a UI image into a segment from pointA to pointB in anchored
	/// coordinates. The pivot moves to the left middle, so anchoredPosition puts the segment's
	/// start at pointA and the rotation turns it around that end. From (0,0) to (3,4), the rect
	/// gets width 5 and a rotation of about 53.13 degrees.
	/// </summary>
	public static void DrawLine(RectTransform imgRectTransform, Vector2 pointA, Vector2 pointB)
	{
        Vector2 pointAB = pointB - pointA;
		// The length comes from the vector's magnitude, and the thickness is a fixed 2 units.
		imgRectTransform.sizeDelta = new Vector2(pointAB.magnitude, 2f);
		imgRectTransform.pivot = new Vector2(0f, 0.5f);
		imgRectTransform.anchoredPosition = pointA;
        // Atan2 takes y before x and covers all four quadrants, so segments that point left or
        // down get the right angle too.
        float angle = Mathf.Atan2(pointAB.y, pointAB.x) * Mathf.Rad2Deg;
        imgRectTransform.rotation = Quaternion.Euler(0f, 0f, angle);
	}

    /// <summary>
    /// Wraps a callback in an EventTrigger entry for one event type. The listener is added to the
    /// entry's own callback event before the entry is returned.
    /// </summary>
    public static EventTriggerTypeEntry MakeEntry(EventTriggerType eventTriggerType, UnityAction<BaseEventData> call)
	{
		EventTriggerTypeEntry entry = new EventTriggerTypeEntry();
		entry.eventID = eventTriggerType;
		entry.callback.AddListener(call);
		return entry;
	}

	/// <summary>
	/// Extension overload that builds the entry with MakeEntry and hands it to the entry overload
	/// below.
	/// </summary>
	public static void AddEntry(this EventTrigger eventTrigger, EventTriggerType eventTriggerType, UnityAction<BaseEventData> call)
	{
		eventTrigger.AddEntry(UtilsGui.MakeEntry(eventTriggerType, call));
	}

	/// <summary>
	/// Appends to triggers with no check for duplicates, so calling it twice for the same event
	/// type leaves two entries.
	/// </summary>
	public static void AddEntry(this EventTrigger eventTrigger, EventTriggerTypeEntry entry)
	{
		eventTrigger.triggers.Add(entry);
	}

	/// <summary>
	/// Inserts a comma after each digit that is followed by a whole number of three-digit groups up
	/// to the end of the string. For example 1234567 becomes "1,234,567".
	/// </summary>
	public static string GetFormattedNumber(object number)
	{
		// The lookahead needs digits all the way to the end, so in a value like "1234.5" the
		// integer part is left ungrouped.
		string input = "(\\d)(?=(\\d{3})+$)";
		return Regex.Replace(Convert.ToString(number), input, "$1,");
	}

	/// <summary>
	/// Shortens the grouped string by its length, commas included. Over 9 characters it drops the
	/// last 8 and adds "M", and over 5 it drops the last 4 and adds "K". So 12,345,678 becomes
	/// "12M", 123,456 becomes "123K", 1,234,567 becomes "1,234K", and 1,234 stays as it is.
	/// </summary>
	public static string GetFormattedMKNumber(object number)
	{
		string str = GetFormattedNumber(number);
	    if (str.Length > 9)
	    {
	        str = str.Substring(0, str.Length - 8);
	        str += 'M';
	    }
	    else if (str.Length > 5)
	    {
	        str = str.Substring(0, str.Length - 4);
            str += 'K';
	    }
	    return str;
	}

    /// <summary>
    /// Orders the GuiResources fonts by their distance from fontSize. When a font is given, the
    /// nearest-sized font with the same name wins; if none shares the name, the nearest-sized font
    /// of any name is used. Without a font, the nearest-sized font is returned, or null when the
    /// list is empty.
    /// </summary>
    public static Font GetNearestFont(int fontSize, Font font=null)
    {
        // Returns null when GuiResources has no instance or no font list yet.
        if (GuiResources.Instance == null || GuiResources.Instance.fonts == null)
        {
            return null;
        }

        Font neareFont = null;
        // OrderBy is a stable sort, so fonts at the same distance keep their order from
        // GuiResources.Instance.fonts.
        var array = GuiResources.Instance.fonts.OrderBy(item => Math.Abs(item.fontSize - fontSize));

        if (font != null)
        {
            foreach (var arrayItem in array)
            {
                if (arrayItem.name.Equals(font.name))
                {
                    neareFont = arrayItem;
                    break;
                }
            }
            
            if (neareFont == null)
            {
                neareFont = array.First();
            }
        }
        else if (array.Count() > 0)
        {
            neareFont = array.First();
        }

        return neareFont;
    }

    /// <summary>
    /// Bundle returned by GetAttributeInfo. Any text field that the attribute's case does not set
    /// stays an empty string, and effectLines is never null.
    /// </summary>
    public struct AttributeInfo
	{
		public string name;

		public string param;

		public string desc;

		public string postDesc;

		public EffectLines effectLines;
	}
}
