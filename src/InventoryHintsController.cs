/*
 * Keeps a row of pooled hint widgets, each pairing an input hint with text, behind a static API
 * that works through the single live instance and does nothing without one. Registering takes a
 * widget from the pool, sets it, re-sorts the enabled widgets in descending hint order and
 * rebuilds layouts. Unregistering disables matching widgets and hides the row when none remain.
 * The row sits at its Awake-time position plus an adjustable offset, and GetSpriteByHint maps
 * hints to serialized sprites.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(ContentSizeFitter))]
[RequireComponent(typeof(HorizontalLayoutGroup))]
public class InventoryHintsController : MonoBehaviour
{
	/// <summary>
	/// Declaration order sets display order: RefreshLayouts sorts descending, so Plus (5) gets
	/// sibling index 0 ahead of Esc (0).
	/// </summary>
	public enum Hint
	{
		Esc,
		Enter,
		MouseLeftClick,
		MouseRightClick,
		MouseMiddleClick,
		Plus,
		MouseLeftHold,
		MouseMiddleHold
	}

	private static InventoryHintsController m_instance;

	[SerializeField]
	private GuiInventoryHint m_prefab;

	[Space]
	[SerializeField]
	private Sprite m_leftMouseButtonSprite;

	[SerializeField]
	private Sprite m_rightMouseButtonSprite;

	[SerializeField]
	private Sprite m_middleMouseButtonSprite;

	[SerializeField]
	private Sprite m_plusSprite;

	[SerializeField]
	private Sprite m_middleMouseButtonHoldSprite;

	[SerializeField]
	private Sprite m_escKeySprite;

	[SerializeField]
	private Sprite m_enterKeySprite;

	/// <summary>
	/// Widgets are created under this transform, so they become children of the layout group.
	/// </summary>
	private ObjectPool<GuiInventoryHint> m_hintPool;

	/// <summary>
	/// Captured in Awake; offsets are applied to it, not added up.
	/// </summary>
	private Vector2 m_originalPosition = default(Vector2);

	private void Awake()
	{
		m_instance = this;
		m_hintPool = new ObjectPool<GuiInventoryHint>(m_prefab, base.transform);
		m_instance.m_originalPosition = (base.transform as RectTransform).anchoredPosition;
	}

	private void OnDestroy()
	{
		m_instance = null;
		m_hintPool.Clear();
	}

	public static void RegisterHint(Hint hint, string text)
	{
		if (!m_instance)
		{
			return;
		}
		m_instance.RegisterHintLocal(hint, text);
	}

	/// <summary>
	/// Resolves the id to localized text through GFLanguageManager.
	/// </summary>
	public static void RegisterHint(Hint hint, int key)
	{
		if (!m_instance)
		{
			return;
		}
		RegisterHint(hint, GFLanguageManager.GetText(key));
	}

	public static void RegisterHint(Hint hint, GuiButton.ButtonAction buttonAction)
	{
		if (!m_instance)
		{
			return;
		}
		RegisterHint(hint, GuiButton.GetTextByAction(buttonAction));
	}

	public static void UnregisterHint(Hint hint)
	{
		if (!m_instance)
		{
			return;
		}
		m_instance.UnregisterHintLocal(hint);
	}

	/// <summary>
	/// Puts the row back at its original position before disabling every widget.
	/// </summary>
	public static void UnregisterAllHints()
	{
		if (!m_instance)
		{
			return;
		}
		ResetOffset();
		m_instance.UnrgisterAllHintsLocal();
	}

	public static void SetOffset(Vector2 offset)
	{
		if (!m_instance)
		{
			return;
		}
		m_instance.SetOffsetLocal(offset);
	}

	public static void ResetOffset()
	{
		SetOffset(default(Vector2));
	}

	public static void ForceRefreshLayouts()
	{
		if (!m_instance)
		{
			return;
		}
		m_instance.RefreshLayouts();
	}

	/// <summary>
	/// There is no duplicate check, so registering a hint twice shows two widgets; UnregisterHint
	/// disables both.
	/// </summary>
	private void RegisterHintLocal(Hint hint, string text)
	{
		GuiInventoryHint poolable = m_hintPool.Get();
		poolable.Set(hint, text);
		RefreshLayouts();
		if (!base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(true);
		}
	}

	private void UnregisterHintLocal(Hint hint)
	{
		// Stays true only if every enabled widget matched the hint, and also when none were
		// enabled, so the row hides in both cases.
		bool allDisabled = true;
		m_hintPool.ForEachEnabled(delegate(int i, GuiInventoryHint hintPoolable)
		{
			if (hint == hintPoolable.Hint)
			{
				hintPoolable.DisablePoolable();
			}
			else
			{
				allDisabled = false;
			}
			return true;
		});
		if (allDisabled)
		{
			base.gameObject.SetActive(false);
		}
	}

	private void UnrgisterAllHintsLocal()
	{
		m_hintPool.DisableAll();
		if (base.gameObject.activeSelf)
		{
			base.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Absolute, not cumulative: calling SetOffset((0,10)) twice still leaves the row at original +
	/// (0,10).
	/// </summary>
	private void SetOffsetLocal(Vector2 offset)
	{
		(base.transform as RectTransform).anchoredPosition = m_originalPosition + offset;
	}

	private void RefreshLayouts()
	{
		// Negating CompareTo gives descending Hint order; the enumeration index then becomes each
		// widget's sibling index.
		m_hintPool.SortEnabled((GuiInventoryHint a, GuiInventoryHint b) => -a.Hint.CompareTo(b.Hint));
		m_hintPool.ForEachEnabled(delegate(int i, GuiInventoryHint hintPoolable)
		{
			hintPoolable.transform.SetSiblingIndex(i);
			LayoutRebuilder.ForceRebuildLayoutImmediate(hintPoolable.transform as RectTransform);
			return true;
		});
		LayoutRebuilder.ForceRebuildLayoutImmediate(base.transform as RectTransform);
	}

	/// <summary>
	/// MouseLeftClick and MouseLeftHold share one sprite; there is no sprite without an instance.
	/// </summary>
	public static Sprite GetSpriteByHint(Hint hint)
	{
		if (!m_instance)
		{
			return null;
		}
		switch (hint)
		{
		case Hint.MouseLeftClick:
		case Hint.MouseLeftHold:
			return m_instance.m_leftMouseButtonSprite;
		case Hint.MouseRightClick:
			return m_instance.m_rightMouseButtonSprite;
		case Hint.MouseMiddleClick:
			return m_instance.m_middleMouseButtonSprite;
		case Hint.Plus:
			return m_instance.m_plusSprite;
		case Hint.MouseMiddleHold:
			return m_instance.m_middleMouseButtonHoldSprite;
		case Hint.Esc:
			return m_instance.m_escKeySprite;
		case Hint.Enter:
			return m_instance.m_enterKeySprite;
		default:
			return null;
		}
	}
}
