using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The game's shared helpers: rich-text colouring, rarity and infobar colours, the playable
/// characters and their slots, small geometry, random picks and list helpers. Also holds the
/// extension methods the game calls without a class (string.Color, uint.Unmask, Shuffle).
/// </summary>
public static class Utils
{
	public enum PlayableCharacters
	{
		None,
		Kalig,
		Jasker,
		Evia,
		Carissa,
		Zaar,
		Darius,
		Falon,
	}

	/// <summary>
	/// Longest frame step the capped delta times give, so a long hitch does not jump timers.
	/// </summary>
	private const float MaxDeltaTime = 0.1f;

	public static float deltaTimeCap
	{
		get { return Mathf.Min(Time.deltaTime, MaxDeltaTime); }
	}

	public static float unscaledDeltaTimeCap
	{
		get { return Mathf.Min(Time.unscaledDeltaTime, MaxDeltaTime); }
	}

	// ---------------------------------------------------------------- rich text

	/// <summary>
	/// Wraps text in a rich-text colour tag: "a" in red gives "&lt;color=#FF0000&gt;a&lt;/color&gt;".
	/// Callable as Utils.Color(text, colour) and as text.Color(colour).
	/// </summary>
	public static string Color(this string text, Color color)
	{
		return "<color=#" + HexByte(color.r) + HexByte(color.g) + HexByte(color.b) + ">" + text + "</color>";
	}

	/// <summary>
	/// Wraps text in a rich-text colour tag given as hex digits ("AC9175" or "#AC9175").
	/// </summary>
	public static string Color(this string text, string hexColor)
	{
		return "<color=#" + hexColor.TrimStart('#') + ">" + text + "</color>";
	}

	/// <summary>
	/// Wraps text in a rich-text size tag: "&lt;size=20&gt;text&lt;/size&gt;".
	/// </summary>
	public static string Size(string text, int size)
	{
		return "<size=" + size + ">" + text + "</size>";
	}

	private static string HexByte(float channel)
	{
		return ((int)Mathf.Round(Mathf.Clamp01(channel) * 255f)).ToString("X2");
	}

	/// <summary>
	/// Parses "#RRGGBB" into an opaque colour.
	/// </summary>
	private static Color ParseHtml(string html)
	{
		string hex = html.TrimStart('#');
		int rgb = int.Parse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		return new UnityEngine.Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
	}

	/// <summary>
	/// Rarity colours of item names and infobar text colours, taken from ColorsConfig.
	/// </summary>
	public static class Colors
	{
		public static Color GetColors(IItem.ItemRarity rarity)
		{
			switch (rarity)
			{
				case IItem.ItemRarity.MAGIC: return ParseHtml(ColorsConfig.GuiItemRarityColors.HTML_RARITY_MAGIC);
				case IItem.ItemRarity.RARE: return ParseHtml(ColorsConfig.GuiItemRarityColors.HTML_RARITY_RARE);
				case IItem.ItemRarity.UNIQUE: return ParseHtml(ColorsConfig.GuiItemRarityColors.HTML_RARITY_UNIQUE);
				case IItem.ItemRarity.QUEST: return ParseHtml(ColorsConfig.GuiItemRarityColors.HTML_RARITY_QUEST);
				case IItem.ItemRarity.ARTEFACT: return ParseHtml(ColorsConfig.GuiItemRarityColors.HTML_RARITY_ARTEFACT);
				default: return ParseHtml(ColorsConfig.GuiItemRarityColors.HTML_RARITY_COMMON);
			}
		}

		/// <summary>
		/// Text about an item takes the item's rarity colour. Damage to a playable character is
		/// red; other damage takes the colour of its element. Heal and gold have their own colours.
		/// </summary>
		public static Color GetInfobarTextColor(Actor actor, GuiInfoBarText.TextType type, RPGActor.ElementType element, Item item)
		{
			if (item != null)
				return GetColors(item.itemRarity);

			switch (type)
			{
				case GuiInfoBarText.TextType.Heal:
					return ColorsConfig.GuiInfobarColors.DAMAGE_HEAL;
				case GuiInfoBarText.TextType.Gold:
					return ColorsConfig.GuiInfobarColors.DAMAGE_GOLD;
				case GuiInfoBarText.TextType.Damage:
					if (actor is PlayerController)
						return ColorsConfig.GuiInfobarColors.DAMAGE_PLAYER;
					switch (element)
					{
						case RPGActor.ElementType.Lightning: return ColorsConfig.GuiInfobarColors.DAMAGE_LIGHTNING;
						case RPGActor.ElementType.Poison: return ColorsConfig.GuiInfobarColors.DAMAGE_POISON;
						case RPGActor.ElementType.Fire: return ColorsConfig.GuiInfobarColors.DAMAGE_FIRE;
						case RPGActor.ElementType.Dark: return ColorsConfig.GuiInfobarColors.DAMAGE_DARK;
						case RPGActor.ElementType.Ice: return ColorsConfig.GuiInfobarColors.DAMAGE_ICE;
						default: return ColorsConfig.GuiInfobarColors.DAMAGE_NORMAL;
					}
				default:
					return ColorsConfig.GuiInfobarColors.DAMAGE_NORMAL;
			}
		}
	}

	// ---------------------------------------------------------------- playable characters

	/// <summary>
	/// Unique names of the playable characters in the order of their bit in a party mask;
	/// bit 0 is the main character.
	/// </summary>
	private static readonly string[] MaskNames =
	{
		"devourer_meta", "kalig_meta", "jasker_meta", "evia_meta", "carissa_meta", "ishkai_meta",
		"ironclad_meta", "zaar_meta", "sebekan_meta", "woodman_meta", "wasp_meta", "darius_meta",
		"falon_meta", "shadowhand_meta", "draconite_meta", "rat_meta", "necromancer_meta", "chromaton_meta",
	};

	/// <summary>
	/// Party mask of the current usable players, one bit per character as in MaskNames.
	/// </summary>
	public static int GeneratePlayersMask()
	{
		int mask = 0;
		PlayerManager.UsablePlayers players = PlayerManager.GetUsablePlayers();
		for (int i = 0; i < players.Length; i++)
		{
			int bit = Array.IndexOf(MaskNames, players[i]);
			if (bit >= 0)
				mask |= 1 << bit;
		}
		return mask;
	}

	/// <summary>
	/// Unique names of the characters in a party mask, in bit order (the main character first).
	/// </summary>
	public static List<string> GetPlayersMetaFromMask(int mask)
	{
		var names = new List<string>();
		for (int bit = 0; bit < MaskNames.Length; bit++)
		{
			if ((mask & (1 << bit)) != 0)
				names.Add(MaskNames[bit]);
		}
		return names;
	}

	/// <summary>
	/// The character a unique name belongs to ("kalig_meta" is Kalig); None for any other.
	/// </summary>
	public static PlayableCharacters GetPlayableCharacter(string uniqueName)
	{
		foreach (PlayableCharacters c in Enum.GetValues(typeof(PlayableCharacters)))
		{
			if (c != PlayableCharacters.None && uniqueName == c.ToString().ToLower() + "_meta")
				return c;
		}
		return PlayableCharacters.None;
	}

	public static GuiGift.characterSlot ActualCharacterSlot(PlayerController player)
	{
		return player ? ActualCharacterSlot(player.uniqueName) : GuiGift.characterSlot.None;
	}

	/// <summary>
	/// The skill-tree slot of a character by its unique name; None for a name without one.
	/// </summary>
	public static GuiGift.characterSlot ActualCharacterSlot(string uniqueName)
	{
		if (string.IsNullOrEmpty(uniqueName))
			return GuiGift.characterSlot.None;
		if (uniqueName == "necromancer_meta")
			return GuiGift.characterSlot.Necromancer;
		if (uniqueName == "chromaton_meta")
			return GuiGift.characterSlot.Chromaton;
		foreach (GuiGift.characterSlot slot in Enum.GetValues(typeof(GuiGift.characterSlot)))
		{
			if (slot != GuiGift.characterSlot.None && GuiGift.GetPlayerNameFromCharacterSlot(slot) == uniqueName)
				return slot;
		}
		return GuiGift.characterSlot.None;
	}

	/// <summary>
	/// Portrait sprite name of a character in GuiResources.actors: its unique name without
	/// "_meta" ("kalig_meta" gives "kalig").
	/// </summary>
	public static string GetPlayerSpriteName(string uniqueName)
	{
		if (string.IsNullOrEmpty(uniqueName))
			return string.Empty;
		return uniqueName.EndsWith("_meta", StringComparison.Ordinal) ? uniqueName.Substring(0, uniqueName.Length - 5) : uniqueName;
	}

	/// <summary>
	/// Text id of a character's display name, read from its player instance; -1 when the
	/// character has no instance.
	/// </summary>
	public static int GetPlayerDisplayName(string uniqueName)
	{
		PlayerController player = FindPlayer(uniqueName);
		return player ? player.displayName._key : -1;
	}

	/// <summary>
	/// Whether a character may use the item's type. None stands for the current player.
	/// </summary>
	public static bool CanUseItemType(Item item, PlayableCharacters character)
	{
		if (item == null)
			return false;
		PlayerController player = character == PlayableCharacters.None
			? Game.player
			: FindPlayer(character.ToString().ToLower() + "_meta");
		return player && player.CanEquipItemType(item);
	}

	/// <summary>
	/// Unique names of the player instances that may use the item's type.
	/// </summary>
	public static List<string> GetUsableCharactersForItem(Item item)
	{
		var names = new List<string>();
		foreach (PlayerController player in PlayerManager.playerInstances)
		{
			if (player && player.CanEquipItemType(item) && !names.Contains(player.uniqueName))
				names.Add(player.uniqueName);
		}
		return names;
	}

	private static PlayerController FindPlayer(string uniqueName)
	{
		if (Game.playableActors != null)
		{
			foreach (PlayerController player in Game.playableActors)
			{
				if (player && player.uniqueName == uniqueName)
					return player;
			}
		}
		foreach (PlayerController player in PlayerManager.playerInstances)
		{
			if (player && player.uniqueName == uniqueName)
				return player;
		}
		return null;
	}

	/// <summary>
	/// Counts the unseen items of the inventory by slot and rarity.
	/// </summary>
	public class NotificatorItemCounter
	{
		private readonly Dictionary<(Item.Slot, IItem.ItemRarity), int> m_counts = new Dictionary<(Item.Slot, IItem.ItemRarity), int>();

		/// <summary>
		/// Number of unseen items counted over all slots and rarities.
		/// </summary>
		public int total { get; private set; }

		public void Increment(Item.Slot slot, IItem.ItemRarity rarity)
		{
			int count;
			m_counts.TryGetValue((slot, rarity), out count);
			m_counts[(slot, rarity)] = count + 1;
			total++;
		}

		/// <summary>
		/// Counts one unseen item less; reachedZero tells that none of that slot and rarity is
		/// left, so its notificator can go.
		/// </summary>
		public void Decrement(Item.Slot slot, IItem.ItemRarity rarity, out bool reachedZero)
		{
			int count;
			m_counts.TryGetValue((slot, rarity), out count);
			if (count > 0)
			{
				count--;
				total--;
			}
			m_counts[(slot, rarity)] = count;
			reachedZero = count == 0;
		}
	}

	// ---------------------------------------------------------------- platform, time, audio

	/// <summary>
	/// This build runs on the desktop.
	/// </summary>
	public static Platforms CurrentPlatform()
	{
		return Platforms.PC;
	}

	public static bool IsSupportedOnThisPlatform(Platforms platforms)
	{
		return (platforms & CurrentPlatform()) != 0;
	}

	/// <summary>
	/// English dates read month first with a 12-hour clock; the other languages day first with a
	/// 24-hour clock.
	/// </summary>
	public static string FormatTimeAccordingToLanguage(DateTime time)
	{
		string format = GFLanguageManager.language == "eng" ? "MM/dd/yyyy hh:mm tt" : "dd.MM.yyyy HH:mm";
		return time.ToString(format, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Audio limits apply to console builds only; the desktop plays every source as set up.
	/// </summary>
	public static void ApplyAudioLimitations(AudioSource source)
	{
	}

	public static void Assert(bool condition, string message)
	{
		if (!condition)
			Debug.LogError("Assertion failed: " + message);
	}

	// ---------------------------------------------------------------- geometry

	/// <summary>
	/// Unit direction from one point to another.
	/// </summary>
	public static Vector3 DirectionTo(Vector3 from, Vector3 to)
	{
		return (to - from).normalized;
	}

	/// <summary>
	/// Unit direction from one point to another in the horizontal plane (y dropped).
	/// </summary>
	public static Vector3 DirectionTo2D(Vector3 from, Vector3 to)
	{
		Vector3 d = to - from;
		d.y = 0f;
		return d.normalized;
	}

	public static float Distance(Vector3 a, Vector3 b)
	{
		return (b - a).magnitude;
	}

	/// <summary>
	/// Perpendicular distance of a point from the line of a ray.
	/// </summary>
	public static float Distance(Ray ray, Vector3 point)
	{
		return Vector3.Cross(ray.direction.normalized, point - ray.origin).magnitude;
	}

	public static float DistanceSq(Vector3 a, Vector3 b)
	{
		return (b - a).sqrMagnitude;
	}

	/// <summary>
	/// Squared distance of a point from the segment a-b.
	/// </summary>
	public static float DistancePointSegmentSq(Vector3 point, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		float lengthSq = ab.sqrMagnitude;
		float t = lengthSq > 0f ? Mathf.Clamp01(Vector3.Dot(point - a, ab) / lengthSq) : 0f;
		return (point - (a + ab * t)).sqrMagnitude;
	}

	/// <summary>
	/// Whether the segment p1-p2 passes through the triangle a, b, c.
	/// </summary>
	public static bool LineIntersectsTriangle(Vector3 p1, Vector3 p2, Vector3 a, Vector3 b, Vector3 c)
	{
		Vector3 dir = p2 - p1;
		Vector3 e1 = b - a;
		Vector3 e2 = c - a;
		Vector3 h = Vector3.Cross(dir, e2);
		float det = Vector3.Dot(e1, h);
		if (Mathf.Abs(det) < 1e-7f)
			return false;
		float inv = 1f / det;
		Vector3 s = p1 - a;
		float u = inv * Vector3.Dot(s, h);
		if (u < 0f || u > 1f)
			return false;
		Vector3 q = Vector3.Cross(s, e1);
		float v = inv * Vector3.Dot(dir, q);
		if (v < 0f || u + v > 1f)
			return false;
		float t = inv * Vector3.Dot(e2, q);
		return t >= 0f && t <= 1f;
	}

	/// <summary>
	/// Rotates a 2D vector counter-clockwise by the given degrees.
	/// </summary>
	public static Vector2 RotateVector(Vector2 v, float degrees)
	{
		float rad = degrees * Mathf.Deg2Rad;
		float cos = Mathf.Cos(rad);
		float sin = Mathf.Sin(rad);
		return new Vector2(v.x * cos - v.y * sin, v.x * sin + v.y * cos);
	}

	public static bool IsNanOrInfinity(Vector3 v)
	{
		return float.IsNaN(v.x) || float.IsNaN(v.y) || float.IsNaN(v.z)
			|| float.IsInfinity(v.x) || float.IsInfinity(v.y) || float.IsInfinity(v.z);
	}

	public static bool CompareFloat(float a, float b, float tolerance)
	{
		return Mathf.Abs(a - b) <= tolerance;
	}

	/// <summary>
	/// Whether every component of a and b differs by at most the tolerance.
	/// </summary>
	public static bool CompareVector3(Vector3 a, Vector3 b, float tolerance)
	{
		return CompareFloat(a.x, b.x, tolerance) && CompareFloat(a.y, b.y, tolerance) && CompareFloat(a.z, b.z, tolerance);
	}

	public static float Squared(float value)
	{
		return value * value;
	}

	public static float Magnitude(int x, int y)
	{
		return Mathf.Sqrt((float)x * x + (float)y * y);
	}

	public static float MiddleTo(float a, float b)
	{
		return (a + b) * 0.5f;
	}

	// ---------------------------------------------------------------- random

	/// <summary>
	/// Up to count distinct random ints from min (inclusive) to max (exclusive), leaving out the
	/// excluded ones. Fewer come back when fewer are left.
	/// </summary>
	public static int[] TakeRandomInts(int count, int min, int max, int[] exclude = null)
	{
		var pool = new List<int>();
		for (int i = min; i < max; i++)
		{
			if (exclude == null || Array.IndexOf(exclude, i) < 0)
				pool.Add(i);
		}
		int n = Mathf.Min(Mathf.Max(count, 0), pool.Count);
		var result = new int[n];
		for (int i = 0; i < n; i++)
		{
			int pick = UnityEngine.Random.Range(0, pool.Count);
			result[i] = pool[pick];
			pool.RemoveAt(pick);
		}
		return result;
	}

	public static void Shuffle<T>(this T[] array)
	{
		for (int i = 0; i < array.Length; i++)
		{
			int r = UnityEngine.Random.Range(i, array.Length);
			T t = array[r];
			array[r] = array[i];
			array[i] = t;
		}
	}

	public static void Shuffle<T>(this List<T> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			int r = UnityEngine.Random.Range(i, list.Count);
			T t = list[r];
			list[r] = list[i];
			list[i] = t;
		}
	}

	// ---------------------------------------------------------------- collections and strings

	/// <summary>
	/// Whether value and mask share a bit.
	/// </summary>
	public static bool Unmask(this uint value, uint mask)
	{
		return (value & mask) != 0;
	}

	/// <summary>
	/// Makes the list exactly size long, cutting the end or padding with value.
	/// </summary>
	public static void Resize<T>(List<T> list, int size, T value = default(T))
	{
		if (size < list.Count)
			list.RemoveRange(size, list.Count - size);
		while (list.Count < size)
			list.Add(value);
	}

	public static void ResizeWith<T>(List<T> list, int size, T value)
	{
		Resize(list, size, value);
	}

	public static void Populate<T>(T[] array, T value)
	{
		for (int i = 0; i < array.Length; i++)
			array[i] = value;
	}

	/// <summary>
	/// The index clamped into the array's range.
	/// </summary>
	public static int GetSafeIndex<T>(T[] array, int index)
	{
		return Mathf.Clamp(index, 0, array.Length - 1);
	}

	public static bool Contains(int[] array, int value)
	{
		return array != null && Array.IndexOf(array, value) >= 0;
	}

	public static bool Contains(string text, string value, StringComparison comparison)
	{
		return text != null && value != null && text.IndexOf(value, comparison) >= 0;
	}

	public static bool CompareStringsOrdinal(string a, string b)
	{
		return string.Equals(a, b, StringComparison.Ordinal);
	}

	public static string RemoveSubstring(string text, string value)
	{
		return string.IsNullOrEmpty(text) || string.IsNullOrEmpty(value) ? text : text.Replace(value, string.Empty);
	}

	/// <summary>
	/// Copies every entry of source into target, overwriting entries with the same key.
	/// </summary>
	public static void AddDictionaryWithOriginalValues<TKey, TValue>(Dictionary<TKey, TValue> target, Dictionary<TKey, TValue> source)
	{
		foreach (KeyValuePair<TKey, TValue> pair in source)
			target[pair.Key] = pair.Value;
	}
}
