/*
 * Lists save slots for loading or, with isSaveList, for saving, and acts on Submit or a click.
 * Loading hands the slot's snapshot index to the main or in-game menu. Saving first opens a name
 * dialog (12 characters, with the scene's display name as placeholder); m_saveInfo holds the
 * chosen slot until the dialog answers. DeleteSave confirms, deletes the slot's file and rebuilds
 * the load screen.
 */
using System.Collections.Generic;
using Gui;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.EventSystems;

public class GuiLoadList : AScroller
{
	public class LoadSlotInfo
	{
		public int snapShotIndex;

		public string name;

		public string date;

		public int mask;
	}

	[Header("Load/Save list options")]
	public bool isSaveList;

	public bool isMainMenu;

	/// <summary>
	/// Slot chosen for saving, held while the name dialog is open and cleared by OnSubmitOrClick.
	/// </summary>
	private LoadSlotInfo m_saveInfo;

	/// <summary>
	/// Name for the next save; when it is empty, the scene's display name is used.
	/// </summary>
	private string m_saveName = string.Empty;

	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	protected override void Update()
	{
		base.Update();
		// Submit presses are ignored while any message box is shown.
		if (MessageBox.visible || !VInput.Submit.WasPressed)
		{
			return;
		}
		if (isSaveList)
		{
			if (SelectedElementContent is LoadSlotInfo)
			{
				m_saveInfo = SelectedElementContent as LoadSlotInfo;
			}
			if (m_saveInfo != null)
			{
				ShowTextField();
			}
		}
		else
		{
			OnSubmitOrClick();
		}
	}

	/// <summary>
	/// Wraps each info in an ElementHolder, in list order, and replaces the scroller's elements.
	/// </summary>
	public void RefillSlots(List<LoadSlotInfo> loadSlotInfoList)
	{
		List<ElementHolder> list = new List<ElementHolder>();
		for (int i = 0; i < loadSlotInfoList.Count; i++)
		{
			list.Add(new ElementHolder(loadSlotInfoList[i]));
		}
		SetElementHolders(list);
	}

	public void ShowTextField()
	{
		MessageBox.DialogConfig config = new MessageBox.DialogConfig(18859, 1237);
		config.characterLimit = 12;
		config.placeholder = GFLanguageManager.GetTextValue(Scenes.GetCurrentSceneDisplayName());
		MessageBox.Show(10320, MessageBox.Style.YesNo | MessageBox.Style.Text, delegate(MessageBox.DialogResult result)
		{
			if (result.button == MessageBox.ResultButton.Yes)
			{
				// An empty entry saves under the placeholder; choosing No leaves m_saveInfo set.
				if (result.text == string.Empty)
				{
					m_saveName = config.placeholder;
				}
				else
				{
					m_saveName = result.text;
				}
				OnSubmitOrClick();
			}
		}, config);
	}

	public void DeleteSave()
	{
		if (!(SelectedElementContent is LoadSlotInfo))
		{
			return;
		}
		LoadSlotInfo loadSlotInfo = SelectedElementContent as LoadSlotInfo;
		string filename = string.Empty;
		if (GuiMainMenu.Instance)
		{
			filename = GuiMainMenu.Instance.GetSnapshotFilename(loadSlotInfo.snapShotIndex);
		}
		else if (GuiIngameMenu.Instance)
		{
			filename = GuiIngameMenu.Instance.GetSnapshotFilename(loadSlotInfo.snapShotIndex);
		}
		// With no menu, or an empty filename, nothing is asked or deleted.
		if (!(filename == string.Empty))
		{
			MessageBox.Show(GFLanguageManager.GetTextValue(203208), MessageBox.Style.YesNo, delegate(MessageBox.DialogResult result)
			{
				if (result)
				{
					// Only a successful delete rebuilds the load screen, in whichever menus exist.
					VikingSerialization.Delete(filename, delegate(Serialization.DeleteResult fileResult)
					{
						if (fileResult == Serialization.DeleteResult.Success)
						{
							if (GuiMainMenu.Instance)
							{
								GuiMainMenu.Instance.SetLoadGameScreen();
							}
							if (GuiIngameMenu.Instance)
							{
								GuiIngameMenu.Instance.SetLoadGameScreen();
							}
						}
					});
				}
			});
		}
	}

	public void Clear()
	{
		ClearHolders();
	}

	protected override void OnElementClicked(ClickedElementInfo elementInfo)
	{
		// Clicks with any button value other than 0 are ignored.
		if (elementInfo.ButtonPressed != 0)
		{
			return;
		}
		if (isSaveList)
		{
			if (SelectedElementContent is LoadSlotInfo)
			{
				m_saveInfo = SelectedElementContent as LoadSlotInfo;
			}
			if (m_saveInfo != null)
			{
				ShowTextField();
			}
		}
		else
		{
			OnSubmitOrClick();
		}
	}

	private void OnSubmitOrClick()
	{
		// The save slot stored for the name dialog is used over the selection; it is cleared
		// afterwards either way.
		if (!(SelectedElementContent is LoadSlotInfo) && m_saveInfo == null)
		{
			return;
		}
		LoadSlotInfo loadSlotInfo = SelectedElementContent as LoadSlotInfo;
		if (m_saveInfo != null)
		{
			loadSlotInfo = m_saveInfo;
		}
		if (loadSlotInfo != null)
		{
			// isMainMenu is checked first, so a main-menu list always loads, even with isSaveList
			// set.
			if (isMainMenu)
			{
				GuiMainMenu.Instance.LoadSnapshot(loadSlotInfo.snapShotIndex);
			}
			else if (!isSaveList)
			{
				GuiIngameMenu.Instance.LoadSnapshot(loadSlotInfo.snapShotIndex);
			}
			else
			{
				m_saveName = ((!(m_saveName == string.Empty)) ? m_saveName : GFLanguageManager.GetTextValue(Scenes.GetCurrentSceneDisplayName()));
				GuiIngameMenu.Instance.SaveSnapshot(loadSlotInfo.snapShotIndex, m_saveName);
			}
		}
		m_saveInfo = null;
	}
}
