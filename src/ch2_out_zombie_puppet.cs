/*
 * On each resurrection, a puppet may show a popup chosen by which character is enabled. The first
 * popup moves quest helper ch2_out_zombie_puppet_bark from 1 to 2, and the second moves it from 2
 * to 3. Each puppet shows each popup at most once. A puppet stays silent while any puppet in
 * otherGroupPuppets has shown its first one.
 */
using System;
using UnityEngine;

public class ch2_out_zombie_puppet : ActorScript
{
    public ch2_out_zombie_puppet[]  otherGroupPuppets;

    private bool m_barked;
    private bool m_barkedSecond;

    public override void OnDeath()
    {            
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnInteract()
    {
    }

    public bool Barked { get { return m_barked; } }
    public bool BarkedSecond { get { return m_barkedSecond; } }

    public override void OnResurrect()
    {
        base.OnResurrect();

        // A value of 100 makes the roll below always pass. Once the helper reaches 3 the roll
        // matters.
        float resurrectChance = 100;
        if (Script.quest.getQuestHelperState("ch2_out_zombie_puppet_bark") == 3)
        {
            resurrectChance = 50;
        }

        // Integer Range(0, 101) yields 0 to 100 inclusive, so at a chance of 50, 51 of the 101
        // values pass.
        int chance = UnityEngine.Random.Range(0, 101);

        if (chance <= resurrectChance || resurrectChance == 100)
        {
            // Helper state 1 selects the first popup. Any other state, including 0 and 3, selects
            // the second.
            if (Script.quest.getQuestHelperState("ch2_out_zombie_puppet_bark") == 1)
            {
                FirstRessurectBark();
            }
            else
            {
                SecondRessurectBark();
            }
        }        
    }

    private void FirstRessurectBark()
    {
        bool allowBark = true;

        if (this.otherGroupPuppets != null)
        {
            for(int i = 0; i < this.otherGroupPuppets.Length; i++)
            {
                // Only the other puppets' first-popup flag, Barked, is checked, both here and in
                // SecondRessurectBark.
                if (this.otherGroupPuppets[i].Barked)
                {
                    allowBark = false;
                }
            }
        }

        if (!m_barked && allowBark)
        {
            m_barked = true;

            // The helper state is advanced only when it is still 1.
            if (Script.quest.getQuestHelperState("ch2_out_zombie_puppet_bark") == 1)
            {
                Script.quest.setQuestHelperState("ch2_out_zombie_puppet_bark", 2);
            }

            // evia_meta is checked first, then jasker_meta, then kalig_meta. If none is enabled,
            // the flag is still set but no popup appears.
            if (ScriptShadows.is_enabled_player("evia_meta"))
            {
                ScriptShadows.add_player_popup("#10711", 3, VoiceoverManager.Priority.High);
            }
            else if (ScriptShadows.is_enabled_player("jasker_meta"))
            {
                ScriptShadows.add_player_popup("#10712", 3, VoiceoverManager.Priority.High);
            }
            else if (ScriptShadows.is_enabled_player("kalig_meta"))
            {
                ScriptShadows.add_player_popup("#10710", 3, VoiceoverManager.Priority.High);
            }
        }
    }

    private void SecondRessurectBark()
    {
        bool allowBark = true;

        if (this.otherGroupPuppets != null)
        {
            for (int i = 0; i < this.otherGroupPuppets.Length; i++)
            {
                if (this.otherGroupPuppets[i].Barked)
                {
                    allowBark = false;
                }
            }
        }

        if (!m_barkedSecond && allowBark)
        {
            m_barkedSecond = true;

            // The helper state is advanced only when it is still 2.
            if (Script.quest.getQuestHelperState("ch2_out_zombie_puppet_bark") == 2)
            {
                Script.quest.setQuestHelperState("ch2_out_zombie_puppet_bark", 3);
            }

            if (ScriptShadows.is_enabled_player("evia_meta"))
            {
                ScriptShadows.add_player_popup("#10714", 3, VoiceoverManager.Priority.High);
            }
            else if (ScriptShadows.is_enabled_player("jasker_meta"))
            {
                ScriptShadows.add_player_popup("#10715", 3, VoiceoverManager.Priority.High);
            }
            else if (ScriptShadows.is_enabled_player("kalig_meta"))
            {
                ScriptShadows.add_player_popup("#10713", 3, VoiceoverManager.Priority.High);
            }

        }
    }
}
