/*
 * Fills a scroller with the current character's skill nodes at tree positions 1 to 8, skipping
 * empty positions, and shows a node's popup when its element is selected.
 */
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;

namespace Gui.Windows
{
	public class SkillsScroller : AScroller
	{
		public void SetSkills()
		{
			var list = new List<ElementHolder>();

			for(int i = 1; i <= 8; i ++)
			{
				var skillNode = Game.Instance.GetGift(Utils.ActualCharacterSlot(Game.player), (GuiGift.TreePosition)(i));
				
				if(!skillNode)
					continue;
				
				list.Add(new ElementHolder(skillNode, false));
			}

			SetElementHolders(list);
		}

		protected override void OnElementSelected(ElementInfo selectedElementInfo)
		{
			if(!selectedElementInfo.Holder || !(selectedElementInfo.Holder.Content is GiftNode))
				return;

			var node = selectedElementInfo.Holder.Content as GiftNode;
			GuiPopUpManager.ShowPopUpGift(node);
		}
	}
}
