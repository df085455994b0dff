/*
 * Plays an illustrated cutscene: a background sprite plus subtitle entries parsed from an SRT text
 * asset, shown as fading Text blocks stacked down a text area, with a voiceover played for each
 * entry. Initialize loads the background and the text, resets the runtime state and shows the
 * first entry. Update then advances a millisecond clock, fades the blocks, waits for new blocks to
 * get a layout height, starts or queues voiceovers and pulls the next entry once the current
 * entry's end time passes. Skips go from Skipper through NextBlock into UpdateSkip. The final
 * prompt calls End, which passes the result to the callback given to Initialize, and Hide tears
 * the view down and gives the in-game GUI back.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using SubtitlesParser;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class CutsceneGraphicalController : MonoBehaviour
{
	[HideInInspector]
	public static CutsceneGraphicalController Instance = null;

	/// <summary>
	/// Sprites that Initialize looks up by name; Awake copies them into m_registeredSprites,
	/// skipping nulls and keeping the first sprite of any duplicate name.
	/// </summary>
	public Sprite[] spritesRegister;

	// Other
	private const string BackgroundsRoot = "gui/backgrounds/";
	private const string SubtitlesRoot = "gui/texts/";
	private const float FadeInFactor = 0.9f;
	private const float LineOffset = 25f;
	private const float TextAlpha = 0.9f;
	/// <summary>
	/// Gap after a voiceover clip in milliseconds, added to the entry end time and also used as the
	/// 0.6 s delay between queued voiceovers.
	/// </summary>
	private const long VoiceoverWaitupMs = 600;

	/// <summary>
	/// When set, an entry stays on screen for the length of its voiceover clip plus
	/// VoiceoverWaitupMs instead of until the SRT end time.
	/// </summary>
	public bool useVoiceoverDurations = true;

	// Custom data
	private class BlockData
	{
		/// <summary>
		/// One Text instance per shown line, with a fade factor that grows by FadeInFactor per
		/// second and drives both the alpha and the material's _MaskFactor.
		/// </summary>
		public Text textUI;
		public float fadeFactor;
	}
	
	// Files data
	public delegate void OnCutsceneEnd(bool skipped);

	public string currentBackgroundPath { get; private set; }
	public string currentTextFilePath { get; private set; }
	
	public string firstLettersPath = string.Empty;
	public RectTransform textArea;
	public Text textBlock;
	public Text titleText;
	public Image root;
	public Image background;
	public Image firstLetterImage;
	private SubtitlesParser.SrtParser m_parser = new SubtitlesParser.SrtParser();
	
	// Runtime data
	private int m_currentTextID = -1;
	private OnCutsceneEnd m_onEnd;
	public GameObject continueButton;
	public Transform anyKeyToContinueTransform;
	private List<SubtitleItem> m_blocks = null;
	private int m_nextBlock = 0;
	/// <summary>
	/// Clock values in milliseconds: the current entry's end, its voiceover start, and the time
	/// elapsed since Initialize.
	/// </summary>
	private long m_sequenceEndMs = 0;
	private long m_nextVoiceoverMs = 0;
	private long m_sequenceTimeMs = 0;
	private AudioSource m_currentVoiceover = null;
	/// <summary>
	/// Y position for the next Text block, lowered by each block's height plus LineOffset once
	/// layout gives the block a height.
	/// </summary>
	private float m_currentY = 0.0f;
	private Dictionary<char, Sprite> m_firstLetterMap = new Dictionary<char, Sprite>();
	private Sprite[] m_firstLetters = null;
	private bool m_canSkipOrEnd = false;
	private bool m_runUpdateSkip = false;
	private bool m_continueButtonShow = false;
	/// <summary>
	/// Text IDs waiting for the current voiceover to stop; they are played one after another,
	/// m_voiceoverQueueWaitup seconds apart.
	/// </summary>
	private Queue<int> m_voiceoverQueue = new Queue<int>();
	private float m_voiceoverQueueWaitup = 0;
	/// <summary>
	/// Set after an entry is pulled with voiceover durations on; it holds back the next pull until
	/// that entry's voiceover has started and its end time has been recomputed.
	/// </summary>
	private bool m_voiceoverQueued = false;
	/// <summary>
	/// New blocks whose height is still zero. While any remain, Update does no timing, voiceover or
	/// skip work.
	/// </summary>
	private HashSet<RectTransform> m_blockComputeQueue = new HashSet<RectTransform>();
	private List<BlockData> m_blockInstancesData = new List<BlockData>();
	
	// Sprites Dictionary
    private Dictionary<string, Sprite> m_registeredSprites = new Dictionary<string, Sprite>();
	
	//--------------

	void Awake()
	{
		Instance = this;
		root.gameObject.SetActive(false);
		m_firstLetters = Resources.LoadAll<Sprite>(firstLettersPath);
		if(m_firstLetters != null)
		{
			// Keyed by the first character of each sprite name, so a later sprite with the same
			// first character replaces an earlier one.
			foreach(var sprite in m_firstLetters)
				m_firstLetterMap[sprite.name[0]] = sprite;
		}
		int spritesCount = spritesRegister != null ? spritesRegister.Length : 0;
		for (int i = 0; i < spritesCount; i++)
        {
            Sprite sprite = spritesRegister[i];
            if (sprite != null && !m_registeredSprites.ContainsKey(sprite.name))
            {
                m_registeredSprites.Add(sprite.name, sprite);
            }
        }
	}

	void OnDestroy()
	{
		Instance = null;
	}
	
	void Update()
	{
		m_canSkipOrEnd = true;
		// While the fake loading screen is shown and not fading, nothing advances, UpdateSkip
		// included.
		if(GuiFakeLoading.Instance && GuiFakeLoading.Instance.gameObject.activeSelf && !GuiFakeLoading.Instance.isFading)
			return;
		if(m_blocks != null && !Game.Instance.paused)
		{
			// The clock runs only while blocks are loaded and the game is unpaused.
			m_sequenceTimeMs += (long)(Time.deltaTime * 1000f);
			foreach(var block in m_blockInstancesData)
			{
				block.fadeFactor += FadeInFactor * Time.deltaTime;
				// Alpha grows by the fade factor each frame and stops at TextAlpha. Blocks start
				// at 0.7, so a block with fade factor 0.1 goes from 0.7 to 0.8.
				block.textUI.color = new Color(block.textUI.color.r, block.textUI.color.g, block.textUI.color.b,
					Mathf.Clamp(block.textUI.color.a + block.fadeFactor, 0.0f, TextAlpha));
				block.textUI.material.SetFloat("_MaskFactor", Mathf.Clamp(block.fadeFactor, 0f, 2f));
			}
			if(m_blockComputeQueue.Count <= 0)
			{
				if(m_currentVoiceover == null || !m_currentVoiceover.isPlaying)
				{
					// Queued voiceovers play only after the current one has stopped and the wait
					// has run out. An ID that returns no AudioSource is dropped and the next one
					// is tried at once.
					if(m_voiceoverQueue.Count > 0)
					{
						m_voiceoverQueueWaitup -= Time.deltaTime;
						if(m_voiceoverQueueWaitup <= 0)
						{
							while(m_voiceoverQueue.Count > 0)
							{
								m_currentVoiceover = VoiceoverManager.PlayVoiceover(m_voiceoverQueue.Dequeue(), Vector3.zero, VoiceoverManager.Priority.Normal, VoiceoverManager.VoiceoverType.Dialogue);
								if(m_currentVoiceover != null)
								{
									m_voiceoverQueueWaitup = VoiceoverWaitupMs * 0.001f;
									break;
								}
							}
						}
					}
				}
				// A skip request opens the Skipper only while entries remain; its NextBlock
				// callback makes UpdateSkip do the skip.
				if(VInput.CheckForSkip() && m_nextBlock < m_blocks.Count)
					Skipper.Instance.Show(NextBlock);
				else
				if(m_sequenceTimeMs >= m_sequenceEndMs && !m_voiceoverQueued)
				{
					// The entry's time is over and no voiceover is pending: show the next entry,
					// or, after the last one, show the press-any-key prompt once.
					if(m_nextBlock < m_blocks.Count)
					{
						// Change text block
						PullNextBlock();
						if(useVoiceoverDurations)
						{
							// A zero start time makes the voiceover branch fire on the next frame,
							// where the end time is replaced using the clip length.
							m_nextVoiceoverMs = 0;
							m_voiceoverQueued = true;
						}
					}
					else
					{
						// End of cutscene
						if(m_canSkipOrEnd)
						{
							if(!m_continueButtonShow)
							{
								m_continueButtonShow = true;
								Skipper.Instance.Show(OnContinueButtonClick, Skipper.SkipperType.PressAnyKeyToContinue, anyKeyToContinueTransform);
							}
						}
					}
				}
				else
				if(m_sequenceTimeMs >= m_nextVoiceoverMs && m_currentTextID >= 0)
				{
					// The entry's voiceover start has been reached: queue its ID behind a
					// voiceover that is still playing, otherwise play it now.
					if(m_currentVoiceover && m_currentVoiceover.isPlaying)
					{
						m_voiceoverQueue.Enqueue(m_currentTextID);
						m_voiceoverQueueWaitup = 0;
					}
					else
						m_currentVoiceover = VoiceoverManager.PlayVoiceover(m_currentTextID, Vector3.zero, VoiceoverManager.Priority.Normal, VoiceoverManager.VoiceoverType.Dialogue);
					m_currentTextID = -1;
					m_nextVoiceoverMs = 0;
					m_voiceoverQueued = false;
					// For example, a 3.2 s clip at clock 5000 ms gives an end of 5000 + 3200 + 600
					// = 8800 ms.
					if(useVoiceoverDurations && m_currentVoiceover != null)
						m_sequenceEndMs = m_sequenceTimeMs + (long)(m_currentVoiceover.clip.length * 1000f) + VoiceoverWaitupMs;
				}
			}
			else
			{		
				// Blocks that now have a laid-out height leave the queue and push m_currentY down,
				// so the next block is placed below them.
				List<RectTransform> removeList = new List<RectTransform>();
				foreach(var e in m_blockComputeQueue)
				{
					if(e.sizeDelta.y > 0)
					{
						removeList.Add(e);
						m_currentY -= e.sizeDelta.y + LineOffset;
					}
				}
				foreach(var r in removeList)
				{
					m_blockComputeQueue.Remove(r);
				}
			}
		}
		// Runs after the main step each frame, so a pending skip from NextBlock is applied here.
		UpdateSkip();
	}
	
	/// <summary>
	/// Returns false if the background sprite or the text asset cannot be found, before any GUI
	/// state changes; the two path properties are set either way.
	/// </summary>
	public bool Initialize(string backgroundPath, string textFilePath, OnCutsceneEnd end)
	{
		currentBackgroundPath = backgroundPath;
		currentTextFilePath = textFilePath;

		// Background
		Sprite background = FindSprite(backgroundPath);
		if(background == null)
			return false;
		
		// Load text
		string resourcePath = SubtitlesRoot + GFLanguageManager.language + "/" + textFilePath;
		// The text is looked up under the current language folder first, then under the eng
		// folder.
		TextAsset textAsset = Resources.Load<TextAsset>(resourcePath);
		if(textAsset == null)
		{
			// Try loading from English
			resourcePath = "gui/texts/" + "eng" + "/" + textFilePath;
			textAsset = Resources.Load<TextAsset>(resourcePath);
		}
		if(textAsset == null)
			return false;

		// Enable components
		VoiceoverManager.StopAllVoiceovers();
		Game.Instance.EnabledInGameGui(false);
		textArea.gameObject.SetActive(true);
		root.gameObject.SetActive(true);
		
		// Initialize all things
		this.background.sprite = background;
		m_sequenceTimeMs = 0;
		m_nextVoiceoverMs = 0;
		m_nextBlock = 0;
		m_currentTextID = -1;
		m_currentVoiceover = null;
		m_voiceoverQueue.Clear();
		m_voiceoverQueueWaitup = 0;
		m_currentY = 0;
		m_voiceoverQueued = false;
		// Removes blocks left from an earlier cutscene, destroying their Text objects and material
		// copies.
		_ClearBlocks();

		// Parse Block
		m_onEnd = end;
		string title = string.Empty;
		using(var stream = SubtitlesParser.SrtParser.GenerateStreamFromString (textAsset.text)) 
		{
			// The parser also returns the title through the ref argument.
			m_blocks = m_parser.ParseStream(stream, Encoding.UTF8, ref title);
		}
		// The first entry is shown at once, and its voiceover is timed by the clock starting from
		// zero.
		if(m_blocks.Count > 0)
			PullNextBlock();
		
		if(continueButton)
			continueButton.gameObject.SetActive(false);
		m_continueButtonShow = false;

		// Title
		if(title != null && title.Length > 0)
		{
			// The title's first character, lowercased, picks a decorative letter sprite and is
			// removed from the text; for example, Winter with a w sprite shows the sprite and then
			// inter. Without a match, the 0 sprite is used if one exists and a space is prepended
			// instead.
			var firstChar = char.ToLower(title[0]);
			Sprite titleSprite = null;
			if(m_firstLetterMap.ContainsKey(firstChar))
			{
				titleSprite = m_firstLetterMap[firstChar];
				title = title.Substring(1);
			}
			else
			{
				if(m_firstLetterMap.ContainsKey('0'))
					titleSprite = m_firstLetterMap['0'];
				title = " " + title;
			}
			if(titleSprite == null)
				firstLetterImage.gameObject.SetActive(false);
			else
			{
				firstLetterImage.gameObject.SetActive(true);
				firstLetterImage.sprite = titleSprite;
			}
			titleText.text = title;
		}
		return true;
	}
	
	public void Hide()
	{
		// Stops sound and destroys the blocks without calling the end callback, which is simply
		// dropped.
		if(m_currentVoiceover)
			m_currentVoiceover.Stop();
		m_voiceoverQueue.Clear();
		m_currentVoiceover = null;
		m_voiceoverQueueWaitup = 0;
		_ClearBlocks();
		m_onEnd = null;
		root.gameObject.SetActive(false);
		Game.Instance.EnabledInGameGui(true);
	}
	
	protected void _ClearBlocks()
	{
		m_blocks = null;
		foreach(var e in m_blockInstancesData)
		{
			// Each block owns a material copy made in PullNextBlock, so the copy is destroyed
			// together with the Text.
			UnityEngine.Object.Destroy(e.textUI.material);
			UnityEngine.Object.Destroy(e.textUI.gameObject);
		}
		m_blockComputeQueue.Clear();
		m_blockInstancesData.Clear();
	}
	
	/// <summary>
	/// After a one second wait, ends the cutscene, returns the camera to the player and gives input
	/// back unless a dialogue is running.
	/// </summary>
	protected IEnumerator _NetworkEndCutscene()
	{
		yield return new WaitForSeconds(1f);
		
		Script.cutscene.endGraphicalCutscene();
		Script.camera.cameraFollowPlayer();
		
		if ( !Script.dialogue.isDialogue )
			Game.player.SetIgnoreInput( false );
	}

	public void OnContinueButtonClick()
	{
		End(false);
	}
	
	/// <summary>
	/// Calls the end callback at most once: it is cleared after the call, and any exception it
	/// throws is swallowed.
	/// </summary>
	public void End(bool skipped, bool callRPC = true)
	{
		VInput.ResetInput();
		if(m_onEnd != null)
		{
			try
			{
				m_onEnd(skipped);
			}
			catch(System.Exception)
			{}
			m_onEnd = null;
		}
	}

	public void NextBlock()
	{
		// Ignored while paused; otherwise it only sets a flag, and the skip itself runs in
		// UpdateSkip.
		if(Game.Instance.paused)
			return;
		m_runUpdateSkip = true;
	}

	public void UpdateSkip()
	{
		if(m_runUpdateSkip)
		{
			// The flag stays set in this branch, so one skip pulls one entry per frame until the
			// last is shown, then shows the continue prompt once and clears the flag.
			if(m_blocks != null && m_nextBlock < m_blocks.Count)
			{
				// Change text block
				m_sequenceTimeMs = m_sequenceEndMs;
				PullNextBlock();
				if(m_currentTextID >= 0)
				{
					// The new entry's voiceover is queued with no wait, so it plays as soon as the
					// current voiceover stops.
					m_voiceoverQueue.Enqueue(m_currentTextID);
					m_voiceoverQueueWaitup = 0;
				}
				m_currentTextID = -1;
			}
			else
			{
				// End of cutscene
				if (m_canSkipOrEnd)
				{
					if(!m_continueButtonShow)
					{
						m_continueButtonShow = true;
						Skipper.Instance.Show(OnContinueButtonClick, Skipper.SkipperType.PressAnyKeyToContinue, anyKeyToContinueTransform);
						m_runUpdateSkip = false;
					}
				}
				else if (m_blocks == null)
				{
					m_runUpdateSkip = false;
				}
			}
		}
	}

	private void PullNextBlock()
	{
		// Requires m_nextBlock to be below m_blocks.Count.
		var block = m_blocks[m_nextBlock];
		var texts = string.Empty;
		for(var l = 0; l < block.Lines.Count; l++)
		{
			var text = block.Lines[l];
			// A line such as [1234] whose inside parses as an integer becomes the current text ID
			// and is replaced by that localized text; other bracketed lines are shown as written.
			// If a block has several such lines, only the last ID is kept.
			if(text[0] == '[' && text[text.Length - 1] == ']')
			{
				m_currentTextID = -1;
				if(int.TryParse(text.Substring(1, text.Length - 2), out m_currentTextID))
				{
					// Translation ID

					text = GFLanguageManager.GetTextValue(m_currentTextID);
				}
			}
			else
				text = block.Lines[l];

			// Empty lines create no Text.
			if(text.Length > 0)
			{
				// New text
				var newBlock = (Text)Instantiate(textBlock);
				newBlock.rectTransform.SetParent(textArea, false);
				newBlock.name = string.Format("block_{0}", l);
				newBlock.supportRichText = false;
				var blockData = new BlockData();
				blockData.textUI = newBlock;
				// Only the first line of the first entry starts fully faded in; every other line
				// starts with a fade factor of zero.
				if(m_nextBlock == 0 && l == 0)
					blockData.fadeFactor = 1f;
				newBlock.text = text;
				// Every line added in one call gets the same m_currentY, since Update lowers it
				// only after layout reports the heights.
				newBlock.rectTransform.anchoredPosition = new Vector2(0, m_currentY);
				// A material copy per block lets each block keep its own _MaskFactor.
				newBlock.material = Instantiate(newBlock.material);
				newBlock.material.SetFloat("_MaskFactor", blockData.fadeFactor);
				newBlock.color = new Color(0f, 0f, 0f, 0.7f);
				m_blockInstancesData.Add(blockData);
				m_blockComputeQueue.Add(newBlock.rectTransform);
			}
		}
		// Both times are SRT milliseconds, on the same scale as m_sequenceTimeMs.
		m_sequenceEndMs = block.EndTime;
		m_nextVoiceoverMs = block.StartTime;
		m_nextBlock++;
	}
	
	private Sprite FindSprite(string name)
    {
        var sprite = default(Sprite);
        // Returns null when no sprite of that name was registered.
        m_registeredSprites.TryGetValue(name, out sprite);
        return sprite;
    }
}
