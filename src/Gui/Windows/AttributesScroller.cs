/*
 * Fills a scroller with player attribute entries, an optional apply-button entry and icons for
 * active RPG effects, and opens a pop-up for the chosen entry. SetAttributes replaces the whole
 * holder list. RefreshApplyButton inserts or removes the apply entry at index 4 only when its flag
 * changes. RefreshRpgEffects removes the effect holders it added before and appends one per
 * current effect that has an icon. Each re-enable after Start reloads all elements and reopens the
 * pop-up for the last attribute picked.
 */
using System.Collections.Generic;
using Gui.Scroll;
using UnityEngine;
using UnityEngine.UI;

namespace Gui.Windows
{
    public class AttributesScroller : AScroller
    {
        /// <summary>
        /// False until Start, so the OnEnable that Unity runs before Start skips the reload and
        /// pop-up.
        /// </summary>
        private bool m_isStarted = false;
        private bool m_wasShowingApply = false;
        /// <summary>
        /// The attribute the pop-up reopens on re-enable; starts at Strength and changes only when
        /// an attribute entry is clicked.
        /// </summary>
        private PlayerAttribute.Type m_lastShownInPopUp = PlayerAttribute.Type.Strength;

        //we store these holders to be able to remove them effectively when set of effects change
        private List<AScroller.ElementHolder> m_rpgEffectHolder = new List<AScroller.ElementHolder>();

        public void SetAttributes( List<PlayerAttribute.Type> attributes )
        {
            List<ElementHolder> holders = new List<ElementHolder>();
            foreach (var attrib in attributes)
            {
                // None attributes and values that are not defined enum members get true as the
                // holder's second argument; RPG attributes spawn immediately and others at default
                // priority.
                bool isValidType = System.Enum.IsDefined(typeof(PlayerAttribute.Type), attrib);
                PlayerAttribute playerAttrib = new PlayerAttribute(attrib);
                holders.Add( new ElementHolder(playerAttrib, playerAttrib.IsNone() || !isValidType,
                    GuiStatsWindow.IsRpgAttribute(attrib) ? HolderSpawnPriority.Immediately : HolderSpawnPriority.Default, null) );
            }
            SetElementHolders(holders);
        }

        public void RefreshApplyButton( bool showingApply )
        {
            // Comparing with the previous flag keeps repeated calls from inserting or removing the
            // index-4 entry twice.
            if (showingApply != m_wasShowingApply)
            {
                m_wasShowingApply = showingApply;

                if (showingApply)
                    AddElementHolder(4, new ElementHolder(new PlayerAttribute(PlayerAttribute.Type.ApplyButton), false, HolderSpawnPriority.Default, null ) );
                else
                    RemoveElementHolder(4);
            }
        }

        public void RefreshRpgEffects()
        {
            // Holders are removed by reference, which is why every added effect holder is kept in
            // m_rpgEffectHolder.
            foreach (var effectHolder in m_rpgEffectHolder)
                RemoveElementHolder(effectHolder);
            m_rpgEffectHolder.Clear();

            List<RPGEffectStatus> displayedEffects = new List<RPGEffectStatus>();
            foreach (var effectList in Game.player.effects)
            {
                var list = effectList.Value;
                foreach (var effect in list)
                {
                    // Effects without an icon are skipped, and an effect already added from
                    // another list in the dictionary is not added twice.
                    if(effect.effect.icon != null && !displayedEffects.Contains(effect))
                    {
                        displayedEffects.Add(effect);
                        //no index set.. so effect are no serviced bu scroller's sorter untill it gets stable functionality beyond showing effect icons only
                        var newHolder = new AScroller.ElementHolder(effect, false, HolderSpawnPriority.Default, null);
                        m_rpgEffectHolder.Add(newHolder);
                        AddElementHolder(-1, newHolder);
                    }
                }
            }
        }

        void Start()
        {
            m_isStarted = true;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            if (!m_isStarted)
                return;
            //reload content and buttons on every reselect to reflect changes
            RefreshAllElements();
            GuiPopUpManager.ShowPopUpAttribute(m_lastShownInPopUp);
        }

        //this is listener to each button objects 'OnClick' event
        protected override void OnElementSelected(ElementInfo selectedElementInfo)
        {
            // Attribute entries open their attribute pop-up and are remembered; button attributes
            // return early without a pop-up. Effect entries open an effect pop-up but do not
            // change m_lastShownInPopUp.
            if (selectedElementInfo.Holder.Content is PlayerAttribute)
            {
                PlayerAttribute.Type type = (selectedElementInfo.Holder.Content as PlayerAttribute).type;
                if (GuiAttributeElement.IsButtonAttribute(type))
                    return;

                GuiPopUpManager.ShowPopUpAttribute(type);
                m_lastShownInPopUp = type;
            }
            else if(selectedElementInfo.Holder.Content is RPGEffectStatus)
            {
                GuiPopUpManager.ShowPopUpAttribute(selectedElementInfo.Holder.Content as RPGEffectStatus);
            }
        }
    }
}
