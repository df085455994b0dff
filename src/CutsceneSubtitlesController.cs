/*
 * Shows cutscene subtitles in a single Text: the start call clears it, hides the in-game GUI and
 * shows the text area, the end call reverses that, and AddText replaces the current text rather
 * than appending to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CutsceneSubtitlesController : MonoBehaviour
{
	[HideInInspector]
	public static CutsceneSubtitlesController Instance = null;

	public GameObject textArea;
	public Text subbtitlesText;

	void Awake()
	{
		Instance = this;
		textArea.gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{
	}
	
	public void StartCutsceneSubtitles()
	{
		AddText(string.Empty);
		Game.Instance.EnabledInGameGui(false);
		textArea.gameObject.SetActive(true);
	}
	
	public void EndCutsceneSubtitles()
	{
		AddText(string.Empty);
		Game.Instance.EnabledInGameGui(true);
		textArea.gameObject.SetActive(false);
	}
	
	public void AddText(string text)
	{
		subbtitlesText.text = text;
	}
}
