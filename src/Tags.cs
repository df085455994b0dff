/*
 * Holds shared string constants for tag names, so every comparison uses one spelling. These values
 * are plain strings compared at runtime, so a changed value no longer matches objects using the
 * old one.
 */
using UnityEngine;

public class Tags
{
	public const string player = "player";
	public const string enemy = "enemy";
	public const string terrain = "terrain";
	public const string item = "item";
	public const string trap = "trap";
	public const string decal = "decal";
	public const string _language = "language";
	public const string light = "light";
	public const string rune = "rune";

	//DEPRECATED: _static ---> use the tag param in ObjectScript
	public const string _static = "static";

	public const string blood = "blood";
	public const string lava = "lava";
	public const string puzzle = "puzzle";
	public const string presenceTrigger = "presenceTrigger";
	public const string playerRespawner = "playerRespawner";
	/// <summary>
	/// The value uses underscores, unlike the identifier.
	/// </summary>
	public const string ignoreMaterialBlocks = "ignore_material_block";
}
