/*
 * Shows in the attached Text the keyboard or mouse binding for one configured action, and hides
 * the listed objects while keyboard and mouse are the active device. Update recomputes the text
 * only when the last active device changes or the component is dirty. It becomes dirty on enable,
 * on disable and whenever a binding is added or rejected. Static helpers turn an action's bindings
 * into a short or localized key label, and expand tags in strings into quoted bound keys.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class KeyboardControlIcon : MonoBehaviour
{
	public GuiKeyBind.KeyType key;

	[Tooltip("Objects that should be hidden when this control is active.")]
	public GameObject[] excludeObjects;

	[Tooltip("When checked, key string will be as short as possible")]
	public bool useShortName = true;

	private Text m_text;

	/// <summary>
	/// Forces a recompute on the next Update even when the device has not changed.
	/// </summary>
	private bool m_dirty;

	private VInput.InputDevice m_lastDevice;

	/// <summary>
	/// Last text written; SetText compares against it so the Text is not reassigned with the same
	/// value.
	/// </summary>
	private string m_cachedText = string.Empty;

	private void Awake()
	{
		m_text = GetComponent<Text>();
	}

	/// <summary>
	/// Subscribed here and unsubscribed in OnDisable, so a disabled icon ignores rebinds but
	/// refreshes on its first Update after re-enabling.
	/// </summary>
	private void OnEnable()
	{
		m_dirty = true;
		VInput.onInputBindingAdded += OnBindingAdded;
		VInput.onInputBindingRejected += OnBindingRejected;
	}

	private void OnDisable()
	{
		m_dirty = true;
		VInput.onInputBindingAdded -= OnBindingAdded;
		VInput.onInputBindingRejected -= OnBindingRejected;
	}

	private void Update()
	{
		if (VInput.lastActiveDevice != m_lastDevice || m_dirty)
		{
			m_lastDevice = VInput.lastActiveDevice;
			UpdateText();
		}
	}

	/// <summary>
	/// Each tag becomes the long-form (useShortName false) name from GetKeyText in single quotes; a
	/// few tags are removed outright. Both character-switch tags expand to all four character keys
	/// as a quoted, comma-separated list.
	/// </summary>
	public static string ConvertTaggedText(string input)
	{
		input = input.Replace("<item1_pc>", "'" + GetKeyText(VInput.Item1, false) + "'");
		input = input.Replace("<charleft_pc>", string.Empty);
		input = input.Replace("<charright_pc>", string.Empty);
		input = input.Replace("<skill1_pc>", "'" + GetKeyText(VInput.Skill_1, false) + "'");
		input = input.Replace("<skill2_pc>", "'" + GetKeyText(VInput.Skill_2, false) + "'");
		input = input.Replace("<target_pc>", string.Empty);
		input = input.Replace("<targetchange_pc>", string.Empty);
		input = input.Replace("<charswitchleft_pc>", "'" + GetKeyText(VInput.SwitchToActor1, false) + "', '" + GetKeyText(VInput.SwitchToActor2, false) + "', '" + GetKeyText(VInput.SwitchToActor3, false) + "', '" + GetKeyText(VInput.SwitchToActor4, false) + "'");
		input = input.Replace("<charswitchright_pc>", "'" + GetKeyText(VInput.SwitchToActor1, false) + "', '" + GetKeyText(VInput.SwitchToActor2, false) + "', '" + GetKeyText(VInput.SwitchToActor3, false) + "', '" + GetKeyText(VInput.SwitchToActor4, false) + "'");
		input = input.Replace("<inventory_pc>", "'" + GetKeyText(VInput.Inventory, false) + "'");
		// Fixed rich-text markup with no binding lookup.
		input = input.Replace("<party_pc>", "<quad name=plus_off size=40 width=1 /> <color=#FFD161FF>or</color> <quad name=x_off size=40 width=1 />");
		input = input.Replace("<soulstone_heal_pc>", "'" + GetKeyText(VInput.HealForCharg, false) + "'");
		input = input.Replace("<soulstone_mana_pc>", "'" + GetKeyText(VInput.ManaForCharg, false) + "'");
		return input;
	}

	private void OnBindingAdded(InControl.PlayerAction action, InControl.BindingSource source)
	{
		m_dirty = true;
	}

	private void OnBindingRejected(InControl.PlayerAction action, InControl.BindingSource source, InControl.BindingSourceRejectionType type)
	{
		m_dirty = true;
	}

	/// <summary>
	/// Only the keyboard-and-mouse device produces text; any other device gets empty text with the
	/// excluded objects shown. Key types not listed in the switch also leave the text empty.
	/// </summary>
	private void UpdateText()
	{
		string text = string.Empty;
		if (m_lastDevice == VInput.InputDevice.KeyboardMouse)
		{
			switch (key)
			{
			case GuiKeyBind.KeyType.Skillslot1:
				text = GetKeyText(VInput.Skill_1, useShortName);
				break;
			case GuiKeyBind.KeyType.Skillslot2:
				text = GetKeyText(VInput.Skill_2, useShortName);
				break;
			case GuiKeyBind.KeyType.Skillslot3:
				text = GetKeyText(VInput.Skill_3, useShortName);
				break;
			case GuiKeyBind.KeyType.Character1:
				text = GetKeyText(VInput.SwitchToActor1, useShortName);
				break;
			case GuiKeyBind.KeyType.Character2:
				text = GetKeyText(VInput.SwitchToActor2, useShortName);
				break;
			case GuiKeyBind.KeyType.Character3:
				text = GetKeyText(VInput.SwitchToActor3, useShortName);
				break;
			case GuiKeyBind.KeyType.Character4:
				text = GetKeyText(VInput.SwitchToActor4, useShortName);
				break;
			case GuiKeyBind.KeyType.Inventory:
				text = GetKeyText(VInput.Inventory, useShortName);
				break;
			case GuiKeyBind.KeyType.Skills:
				text = GetKeyText(VInput.SkillScreen, useShortName);
				break;
			case GuiKeyBind.KeyType.Map:
				text = GetKeyText(VInput.MapOpen, useShortName);
				break;
			case GuiKeyBind.KeyType.Journal:
				text = GetKeyText(VInput.JournalScreen, useShortName);
				break;
			case GuiKeyBind.KeyType.HealSoul:
				text = GetKeyText(VInput.HealForCharg, useShortName);
				break;
			case GuiKeyBind.KeyType.ManaSoul:
				text = GetKeyText(VInput.ManaForCharg, useShortName);
				break;
			case GuiKeyBind.KeyType.HighLight:
				text = GetKeyText(VInput.SwitchItemActivation, useShortName);
				break;
			}
			SetExcludedObjectsActive(false);
		}
		else
		{
			SetExcludedObjectsActive(true);
		}
		SetText(text);
		m_dirty = false;
	}

	/// <summary>
	/// Null entries in excludeObjects are skipped.
	/// </summary>
	private void SetExcludedObjectsActive(bool active)
	{
		if (excludeObjects != null)
		{
			GameObject[] array = excludeObjects;
			foreach (GameObject gameObject in array)
			{
				if (gameObject != null)
				{
					gameObject.SetActive(active);
				}
			}
		}
	}

	/// <summary>
	/// Scans every binding. The last keyboard binding with a non-empty combo supplies the combo's
	/// first key and its full string. The last mouse binding supplies the mouse button. Any key
	/// wins over a mouse button. Example: bindings [Mouse RightButton, Key LeftShift] with
	/// useShortName true give "LShift".
	/// </summary>
	public static string GetKeyText(InControl.PlayerAction action, bool useShortName)
	{
		string text = string.Empty;
		InControl.Key key = InControl.Key.None;
		InControl.Mouse mouse = InControl.Mouse.None;
		foreach (InControl.BindingSource binding in action.Bindings)
		{
			if (binding is InControl.KeyBindingSource)
			{
				InControl.KeyBindingSource keyBindingSource = binding as InControl.KeyBindingSource;
				InControl.KeyCombo control = keyBindingSource.Control;
				if (control.Count > 0)
				{
					key = control.Get(0);
					text = control.ToString();
				}
			}
			else if (binding is InControl.MouseBindingSource)
			{
				InControl.MouseBindingSource mouseBindingSource = binding as InControl.MouseBindingSource;
				mouse = mouseBindingSource.Control;
			}
		}
		// Any recorded key other than the zero enum value selects the key name; otherwise the
		// mouse name is used, which is empty when no mouse binding was found.
		if (key != 0)
		{
			return GetKeyName(key, text, useShortName);
		}
		return GetMouseName(mouse);
	}

	/// <summary>
	/// Note that MiddleButton is "M3" and RightButton is "M2"; unlisted buttons give an empty
	/// string.
	/// </summary>
	private static string GetMouseName(InControl.Mouse mouse)
	{
		switch (mouse)
		{
		case InControl.Mouse.LeftButton:
			return "M1";
		case InControl.Mouse.MiddleButton:
			return "M3";
		case InControl.Mouse.RightButton:
			return "M2";
		case InControl.Mouse.Button4:
			return "M4";
		case InControl.Mouse.Button5:
			return "M5";
		case InControl.Mouse.Button6:
			return "M6";
		case InControl.Mouse.Button7:
			return "M7";
		case InControl.Mouse.Button8:
			return "M8";
		case InControl.Mouse.Button9:
			return "M9";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// Some keys have fixed labels. Others give a short ASCII label when useShortName is true, or a
	/// localized string by id when it is false. Return and PadEnter share one id, and Tab is always
	/// localized.
	/// </summary>
	private static string GetKeyName(InControl.Key key, string fallbackName, bool useShortName)
	{
		switch (key)
		{
		case InControl.Key.Command:
			return "Cmd";
		case InControl.Key.Control:
			return "Ctrl";
		case InControl.Key.LeftShift:
			return (!useShortName) ? GFLanguageManager.GetText(202879) : "LShift";
		case InControl.Key.LeftAlt:
			return (!useShortName) ? GFLanguageManager.GetText(202881) : "LAlt";
		case InControl.Key.LeftCommand:
			return "LCmd";
		case InControl.Key.LeftControl:
			return (!useShortName) ? GFLanguageManager.GetText(202883) : "LCtrl";
		case InControl.Key.RightControl:
			return (!useShortName) ? GFLanguageManager.GetText(202882) : "RCtrl";
		case InControl.Key.RightShift:
			return (!useShortName) ? GFLanguageManager.GetText(202878) : "RShift";
		case InControl.Key.RightAlt:
			return (!useShortName) ? GFLanguageManager.GetText(202880) : "RAlt";
		case InControl.Key.Space:
			return (!useShortName) ? GFLanguageManager.GetText(202885) : "Spc";
		case InControl.Key.Backspace:
			return (!useShortName) ? GFLanguageManager.GetText(202887) : "BSpc";
		case InControl.Key.RightCommand:
			return "RCmd";
		case InControl.Key.Escape:
			return "Esc";
		case InControl.Key.Minus:
			return "-";
		case InControl.Key.Equals:
			return "=";
		case InControl.Key.RightBracket:
			return "]";
		case InControl.Key.LeftBracket:
			return "[";
		case InControl.Key.Backslash:
			return "\\";
		case InControl.Key.Semicolon:
			return ";";
		case InControl.Key.Quote:
			return "'";
		case InControl.Key.Return:
			return (!useShortName) ? GFLanguageManager.GetText(202886) : "Enter";
		case InControl.Key.Comma:
			return ",";
		case InControl.Key.Period:
			return ".";
		case InControl.Key.Slash:
			return "/";
		case InControl.Key.Insert:
			return (!useShortName) ? GFLanguageManager.GetText(202888) : "Ins";
		case InControl.Key.Home:
			return (!useShortName) ? GFLanguageManager.GetText(202889) : "Home";
		case InControl.Key.Delete:
			return (!useShortName) ? GFLanguageManager.GetText(202893) : "Del";
		case InControl.Key.PageUp:
			return (!useShortName) ? GFLanguageManager.GetText(202890) : "PgUp";
		case InControl.Key.PageDown:
			return (!useShortName) ? GFLanguageManager.GetText(202891) : "PgDown";
		case InControl.Key.End:
			return (!useShortName) ? GFLanguageManager.GetText(202892) : "End";
		case InControl.Key.LeftArrow:
			return (!useShortName) ? GFLanguageManager.GetText(202894) : "Left";
		case InControl.Key.RightArrow:
			return (!useShortName) ? GFLanguageManager.GetText(202895) : "Right";
		case InControl.Key.UpArrow:
			return (!useShortName) ? GFLanguageManager.GetText(202896) : "Up";
		case InControl.Key.DownArrow:
			return (!useShortName) ? GFLanguageManager.GetText(202897) : "Down";
		case InControl.Key.PadDivide:
			return "/";
		case InControl.Key.PadMultiply:
			return "*";
		case InControl.Key.PadMinus:
			return "-";
		case InControl.Key.PadPlus:
			return "+";
		case InControl.Key.PadEnter:
			return (!useShortName) ? GFLanguageManager.GetText(202886) : "Enter";
		case InControl.Key.PadPeriod:
			return ".";
		case InControl.Key.PadEquals:
			return "=";
		case InControl.Key.Backquote:
			return "`";
		case InControl.Key.Tab:
			return GFLanguageManager.GetText(202884);
		default:
			// Falls back to the combo's own string with the "Num " and "Pad " prefixes removed, so
			// "Num 5" becomes "5".
			fallbackName = fallbackName.Replace("Num ", string.Empty);
			fallbackName = fallbackName.Replace("Pad ", string.Empty);
			return fallbackName;
		}
	}

	/// <summary>
	/// Writes to the Text component only when the value differs from the cached one.
	/// </summary>
	private void SetText(string text)
	{
		if (!string.Equals(m_cachedText, text))
		{
			m_cachedText = text;
			m_text.text = text;
		}
	}
}
