/*
 * A singleton console panel, hidden in Awake, that shows stored rows in one Text. Refresh rebuilds
 * the text from the rows, ending each with a newline, and sets the scrollbar to 0; Clear empties
 * the rows and refreshes. The severity overload of Log turns a severity into a hex color, for
 * example Warning into ffe400, and passes it to the color overload.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class GameConsole : MonoBehaviour
{
	[HideInInspector]
	public static GameConsole Instance = null;

	public GameObject textArea;
	public Scrollbar scrollbar;
	
	private Text textComponent;
	private List<ConsoleRow> rows = new List<ConsoleRow>();

	private struct ConsoleRow
	{
		public string text;
	}

	public static void Log(string text, string color)
	{
	}
	public static void Log(string text, MessageSeverity severity = MessageSeverity.Debug)
	{
		string color = "ffffff";
		switch(severity)
		{
			case MessageSeverity.Verbose:
				color = "ababab";
				break;
			case MessageSeverity.Debug:
				break;
			case MessageSeverity.Information:
				color = "1be200";
				break;
			case MessageSeverity.Warning:
				color = "ffe400";
				break;
			case MessageSeverity.Error:
				color = "e10000";
				break;
		}
		Log(text, color);
	}

	void Awake()
	{
		Instance = this;
		gameObject.SetActive(false);
	}
	
	void Start()
	{
		textComponent = textArea.GetComponent<Text>();
	}

	void OnDestroy()
	{
		Instance = null;
	}

	void Update()
	{

	}

	public void Add(string text)
	{
	}
	public void Add(string text, string color)
	{

	}
	public void Refresh()
	{
		// Start may not have run yet, so the Text is fetched here when still missing.
		if (textComponent == null)
			textComponent = textArea.GetComponent<Text>();
		textComponent.text = string.Empty;
		foreach(var row in rows)
		{
			textComponent.text += row.text + System.Environment.NewLine;
		}
		scrollbar.value  = 0f;
	}
	public void Clear()
	{
		rows.Clear();
		Refresh();
	}
}
