/*
 * Feeds GuiKeyBind entries into the AScroller base as element holders, clears them, and switches
 * the list into fake mode while a key is being rebound.
 */
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.UI;

public class GuiControlsList : AScroller
{
	[Header("Controls list options")]
	public bool isMainMenu;
	
	public void RefillElements(List<GuiKeyBind> list)
	{
		// A null or empty list returns without clearing, so the holders already shown stay in
		// place.
		if (list != null && list.Count > 0)
		{
			var holderList = new List<ElementHolder>();
			for (int i = 0; i < list.Count; i++)
			{
				holderList.Add(new ElementHolder(list[i]));
			}
			SetElementHolders(holderList);
		}
	}

	public void Clear()
	{
		ClearHolders();
	}

	public void LockKeys()
	{
		SetFakeModeActive(true);
	}
}
