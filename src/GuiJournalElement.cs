/*
 * Renders one row of a scrolling quest journal list, styled by the kind of JournalQuest it holds:
 * a collapsed or expanded chapter header, a collapsed or expanded quest-type header, or a single
 * quest. Awake captures the starting text offset and graphics position so later styling is
 * computed from them rather than accumulated. When content arrives through OnSet, a JournalQuest
 * is stored and SetThis applies sprites, texts, colors, separators and offsets; any other content
 * blanks the row through ResetThis. OnSelect and OnDeselect then swap only the background and
 * colors for hover, reading the stored JournalQuest.
 */
using UnityEngine;
using UnityEngine.UI;
using Gui.Scroll;

public class GuiJournalElement : AScrollerElement
{
	#region public vars
	
	[Header("Journal Item")]
	public RectTransform
		graphicsParent;
	
	public Text 
		text;

	public Text 
		textDesc;

	public RectTransform 
		textLayoutRect;

	public Image 
		bgImage;
	
	public Image 
		markImage;

	public Image 
		separatorOver, 
		separatorUnder;

	[Space]
	public Sprite
		emptySprite;
	
	public Sprite
		bgChapterDefaultSprite,
		bgChapterSelectedSprite,
		bgChapterExpandedDefaultSprite,
		bgChapterExpandedSelectedSprite;
	
	public Sprite
		bgSelectedSprite;

	public Sprite
		chapterMarkSprite,
		trackedQuestMarkSprite;
	
	public GuiColor
		defaultTextColor,
		selectedTextColor,
		completedTextColor,
		completedSelectedTextColor,
		failedTextColor,
		failedSelectedTextColor;

	/// <summary>
	/// Added to the captured text offsetMin to indent text beside the mark icon; for example a
	/// default of (10,0) plus (20,0) gives a marked offset of (30,0).
	/// </summary>
	public Vector2 markedTextAddOffsetMin = Vector2.zero;

	#endregion


	#region private vars

	/// <summary>
	/// Last JournalQuest received by OnSet; OnSelect and OnDeselect read its type and quest state
	/// to pick sprites and colors.
	/// </summary>
	private JournalQuest
		m_journalQuest;

	/// <summary>
	/// Reused for every title truncation in SetThis, so one generator serves every refresh of this
	/// row.
	/// </summary>
	private TextGenerator
		m_textGenerator;

	/// <summary>
	/// Baselines captured in Awake; SetThis assigns from them instead of adding to the current
	/// values, so refreshing a recycled row many times never drifts its layout.
	/// </summary>
	private Vector2
		m_defaultTextOffsetMin = Vector2.zero,
		m_markedTextOffsetMin = Vector2.zero,
		m_defaulGraphicsParentPosition = Vector2.zero;
	
	#endregion
	#region monobehaviour


	protected override void Awake()
	{
		base.Awake();

		// Saving default text position to compare it
		if(textLayoutRect)
		{
			m_defaultTextOffsetMin = textLayoutRect.offsetMin;
		}

		// Calculating text position with adding offset based on Quest type
		m_markedTextOffsetMin = m_defaultTextOffsetMin + markedTextAddOffsetMin;

		// Saving default graphics position to compare it
		if(graphicsParent)
		{
			m_defaulGraphicsParentPosition = graphicsParent.anchoredPosition;
		}

		// Setting a text generator to truncate the text
		m_textGenerator = new TextGenerator();
	}


	#endregion
	#region methods

	
	/// <summary>
	/// Applies the full look for the stored entry's type. Each case sets the background, mark,
	/// texts, text offset, both separators and graphics position, so a row that showed another type
	/// before is overwritten; collapsed and expanded variants differ in background sprite and in
	/// the mark being rotated by -90 degrees.
	/// </summary>
	private void SetThis()
	{
		switch(m_journalQuest.type)
		{
			case JournalQuest.Type.CHAPTER:

				if(bgImage)
				{
					bgImage.sprite = bgChapterDefaultSprite;
					bgImage.SetNativeSize();
				}

				if(markImage)
				{
					markImage.sprite = chapterMarkSprite;
					markImage.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
					markImage.SetNativeSize();
				}

				if(text)
				{
					// The chapter's enum value offsets a fixed base id, so each chapter reads its
					// own localized title; the expanded case uses a second base id for the chapter
					// description.
					text.text = GFLanguageManager.GetText(19701 + (int)m_journalQuest.quest.questChapter);
					text.color = selectedTextColor;
				}

				if(textDesc)
				{
					textDesc.gameObject.SetActive(false);
				}

				// Headers always show the mark icon, so their text always takes the indented
				// offset.
				if(textLayoutRect)
				{
					textLayoutRect.offsetMin = m_markedTextOffsetMin;
				}

				if(separatorUnder)
				{
					separatorUnder.gameObject.SetActive(true);
				}

				// Headers always show the lower separator; the upper one appears only when the
				// entry asks for both.
				if(separatorOver)
				{
					separatorOver.gameObject.SetActive(m_journalQuest.bothSeparators);
				}

				if(graphicsParent)
				{
					graphicsParent.anchoredPosition = m_defaulGraphicsParentPosition;
				}

			break;

			case JournalQuest.Type.CHAPTER_EXPANDED:

				if(bgImage)
				{
					bgImage.sprite = bgChapterExpandedDefaultSprite;
					bgImage.SetNativeSize();
				}

				if(markImage)
				{
					markImage.sprite = chapterMarkSprite;
					markImage.rectTransform.localRotation = Quaternion.Euler(0f, 0f, -90f);
					markImage.SetNativeSize();
				}

				if(text)
				{
					text.text = GFLanguageManager.GetText(19701 + (int)m_journalQuest.quest.questChapter);
					text.color = selectedTextColor;
				}

				if(textDesc)
				{
					textDesc.gameObject.SetActive(true);
					textDesc.text = GFLanguageManager.GetText(19707 + (int)m_journalQuest.quest.questChapter);
					textDesc.color = defaultTextColor;
				}

				if(textLayoutRect)
				{
					textLayoutRect.offsetMin = m_markedTextOffsetMin;
				}

				if(separatorUnder)
				{
					separatorUnder.gameObject.SetActive(true);
				}

				if(separatorOver)
				{
					separatorOver.gameObject.SetActive(m_journalQuest.bothSeparators);
				}

				if(graphicsParent)
				{
					graphicsParent.anchoredPosition = m_defaulGraphicsParentPosition;
				}

			break;

			case JournalQuest.Type.QUEST:
				
				if(bgImage)
				{
					// Instead of SetNativeSize, the quest background gets a fixed 479.8 by 30 size
					// while showing the empty sprite, and keeps that size when OnSelect swaps in
					// bgSelectedSprite.
					bgImage.sprite = emptySprite;
					bgImage.rectTransform.sizeDelta = new Vector2(479.8f, 30f);
				}

				if(markImage)
				{
					// Only active quests show the tracked mark; inactive ones get the empty
					// sprite, and their mark rotation and size are left as they were.
					markImage.sprite = m_journalQuest.quest.Active ? trackedQuestMarkSprite : emptySprite;
					if(m_journalQuest.quest.Active)
					{
						markImage.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
						markImage.SetNativeSize();
					}
				}

				if(text)
				{
					string title = m_journalQuest.quest.displayText.text;
					// TruncateTextG gets the Text component and the shared generator, with
					// letter-based cutting and an ellipsis; the recommended level in brackets is
					// appended to its result afterwards, so that suffix is not part of what gets
					// truncated.
					title = TruncatedText.TruncateTextG(title, text, TruncatedText.TruncateOn.Letter, "...", m_textGenerator);
					text.text = title + " [" + m_journalQuest.quest.levelRecommended + "]";
					// Precedence is failed, then completed, then active, then default, so a failed
					// quest that is still active reads as failed. OnDeselect repeats this chain
					// and must stay in step with it.
					text.color = m_journalQuest.quest.Failed ? failedTextColor : 
						m_journalQuest.quest.Completed ? completedTextColor : 
						m_journalQuest.quest.Active ? selectedTextColor : defaultTextColor;
				}

				if(textDesc)
				{
					textDesc.gameObject.SetActive(false);
				}

				if(textLayoutRect)
				{
					// Text moves right only when the tracked mark occupies the space beside it.
					textLayoutRect.offsetMin = m_journalQuest.quest.Active ? m_markedTextOffsetMin : m_defaultTextOffsetMin;
				}

				if(separatorUnder)
				{
					separatorUnder.gameObject.SetActive(false);
				}

				if(separatorOver)
				{
					separatorOver.gameObject.SetActive(false);
				}

				if(graphicsParent)
				{
					// Quest rows and both quest-type headers sit 8 units right of the captured
					// position; chapter headers and blanked rows use it unchanged.
					graphicsParent.anchoredPosition = m_defaulGraphicsParentPosition + new Vector2(8f, 0f);
				}

			break;

			case JournalQuest.Type.QUEST_TYPE:

				if(bgImage)
				{
					bgImage.sprite = bgChapterDefaultSprite;
					bgImage.SetNativeSize();
				}

				if(markImage)
				{
					markImage.sprite = chapterMarkSprite;
					markImage.rectTransform.localRotation = Quaternion.Euler(0f, 0f, 0f);
					markImage.SetNativeSize();
				}

				if(text)
				{
					// Main quests get one fixed localized heading and every other quest type a
					// second one.
					text.text = m_journalQuest.quest.questType == Quest.QuestType.Main ? GFLanguageManager.GetText(203538) : GFLanguageManager.GetText(203539);
					text.color = selectedTextColor;
				}

				if(textDesc)
				{
					textDesc.gameObject.SetActive(false);
				}

				if(textLayoutRect)
				{
					textLayoutRect.offsetMin = m_markedTextOffsetMin;
				}

				if(separatorUnder)
				{
					separatorUnder.gameObject.SetActive(true);
				}

				if(separatorOver)
				{
					separatorOver.gameObject.SetActive(m_journalQuest.bothSeparators);
				}

				if(graphicsParent)
				{
					graphicsParent.anchoredPosition = m_defaulGraphicsParentPosition + new Vector2(8f, 0f);
				}

			break;

			case JournalQuest.Type.QUEST_TYPE_EXPANDED:

				if(bgImage)
				{
					bgImage.sprite = bgChapterExpandedDefaultSprite;
					bgImage.SetNativeSize();
				}

				if(markImage)
				{
					markImage.sprite = chapterMarkSprite;
					markImage.rectTransform.localRotation = Quaternion.Euler(0f, 0f, -90f);
					markImage.SetNativeSize();
				}

				if(text)
				{
					text.text = m_journalQuest.quest.questType == Quest.QuestType.Main ? GFLanguageManager.GetText(203538) : GFLanguageManager.GetText(203539);
					text.color = selectedTextColor;
				}

				if(textDesc)
				{
					textDesc.gameObject.SetActive(false);
				}

				if(textLayoutRect)
				{
					textLayoutRect.offsetMin = m_markedTextOffsetMin;
				}

				if(separatorUnder)
				{
					separatorUnder.gameObject.SetActive(true);
				}

				if(separatorOver)
				{
					separatorOver.gameObject.SetActive(m_journalQuest.bothSeparators);
				}

				if(graphicsParent)
				{
					graphicsParent.anchoredPosition = m_defaulGraphicsParentPosition + new Vector2(8f, 0f);
				}

			break;
		}
	}
	/// <summary>
	/// Blanks the row when the content is not a JournalQuest: sprites emptied, texts cleared,
	/// description and separators hidden, graphics returned to the captured position.
	/// </summary>
	private void ResetThis()
	{
		if(bgImage)
		{
			bgImage.sprite = emptySprite;
		}

		if(markImage)
		{
			markImage.sprite = emptySprite;
		}

		if(text)
		{
			text.text = string.Empty;
		}

		if(textDesc)
		{
			textDesc.text = string.Empty;
			textDesc.gameObject.SetActive(false);
		}

		if(separatorUnder)
		{
			separatorUnder.gameObject.SetActive(false);
		}

		if(separatorOver)
		{
			separatorOver.gameObject.SetActive(false);
		}

		if(graphicsParent)
		{
			graphicsParent.anchoredPosition = m_defaulGraphicsParentPosition;
		}
	}


	#endregion
	#region interface


	/// <summary>
	/// The type test also fails for null content, so a null holder blanks the row as well.
	/// </summary>
	protected override void OnSet()
	{
		if(!(HolderContent is JournalQuest))
		{
			ResetThis();
			return;
		}

		m_journalQuest = HolderContent as JournalQuest;
		SetThis();
	}

	/// <summary>
	/// Hover styling only: swaps the background to its selected variant, and for quests and
	/// expanded chapters the text color too, then plays a hover sound that differs between quests
	/// and headers. Nothing happens, not even the sound, until a JournalQuest has been set.
	/// </summary>
	protected override void OnSelect()
	{
		if(m_journalQuest == null) return;

		switch(m_journalQuest.type)
		{
			case JournalQuest.Type.CHAPTER:

				if(bgImage)
				{
					bgImage.sprite = bgChapterSelectedSprite;
				}

			break;

			case JournalQuest.Type.CHAPTER_EXPANDED:

				if(bgImage)
				{
					bgImage.sprite = bgChapterExpandedSelectedSprite;
				}

				if(textDesc)
				{
					textDesc.color = selectedTextColor;
				}

			break;
			
			case JournalQuest.Type.QUEST:

				if(bgImage)
				{
					bgImage.sprite = bgSelectedSprite;
				}

				if(text)
				{
					// Selected colors follow the same failed-before-completed order; active and
					// plain quests both use selectedTextColor here.
					text.color = m_journalQuest.quest.Failed ? failedSelectedTextColor : 
						m_journalQuest.quest.Completed ? completedSelectedTextColor : selectedTextColor;
				}

			break;

			case JournalQuest.Type.QUEST_TYPE:

				if(bgImage)
				{
					bgImage.sprite = bgChapterSelectedSprite;
				}
			
			break;

			case JournalQuest.Type.QUEST_TYPE_EXPANDED:

				if(bgImage)
				{
					bgImage.sprite = bgChapterExpandedSelectedSprite;
				}
			
			break;
		}

		if(m_journalQuest.type == JournalQuest.Type.QUEST)
		{
			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_QUEST_HOVER);
		}
		else
		{
			GuiAudio.PlaySFX(GuiAudio.SFX.SFX_INVENTORY_HOVER);
		}
	}

	/// <summary>
	/// Restores the background and colors that SetThis assigned, undoing OnSelect; changes to
	/// SetThis colors or sprites need matching changes here.
	/// </summary>
	protected override void OnDeselect()
	{
		if(m_journalQuest != null)
		{
			switch(m_journalQuest.type)
			{
				case JournalQuest.Type.CHAPTER:

					if(bgImage)
					{
						bgImage.sprite = bgChapterDefaultSprite;
					}

				break;

				case JournalQuest.Type.CHAPTER_EXPANDED:

					if(bgImage)
					{
						bgImage.sprite = bgChapterExpandedDefaultSprite;
					}

					if(textDesc)
					{
						textDesc.color = defaultTextColor;
					}

				break;
				
				case JournalQuest.Type.QUEST:

					if(bgImage)
					{
						bgImage.sprite = emptySprite;
					}
					
					if(text)
					{
						text.color = m_journalQuest.quest.Failed ? failedTextColor : 
							m_journalQuest.quest.Completed ? completedTextColor : 
							m_journalQuest.quest.Active ? selectedTextColor : defaultTextColor;
					}

				break;

				case JournalQuest.Type.QUEST_TYPE:

					if(bgImage)
					{
						bgImage.sprite = bgChapterDefaultSprite;
					}
				
				break;

				case JournalQuest.Type.QUEST_TYPE_EXPANDED:

					if(bgImage)
					{
						bgImage.sprite = bgChapterExpandedDefaultSprite;
					}
				
				break;

				
			}


		}
	}


	#endregion
}
