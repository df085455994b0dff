/*
 * Tracks kills of the demon hunter groups for quest main3_4. Every death raises the helper counter
 * 'ch3_dhunter_counter' and mirrors it into the quest counter. The fifteenth death completes the
 * quest, drops a bow, grants experience and plays two player barks. Below that, a death counts
 * toward the first group when firstGroup is set; otherwise the actor's unique name picks one of
 * groups 2 to 6, which is cleared once its three named members are all dead. OnAgro plays one
 * random taunt per barking actor.
 */
using UnityEngine;

public class taymurian_demonhunter : ActorScript
{
    /// <summary>
    /// First-group actors count through their own helper and never play the agro taunt.
    /// </summary>
    public bool firstGroup;
    /// <summary>
    /// Only actors with this set can taunt on agro.
    /// </summary>
    public bool barkingActor;
    /// <summary>
    /// Limits the taunt to the first agro of this instance.
    /// </summary>
    private bool m_barked;
    public override void OnDeath()
    {
        // Read-modify-write of the shared counter; for example, at 14 this death writes 15 and
        // takes the completion branch.
        Script.quest.setQuestHelperState("ch3_dhunter_counter", Script.quest.getQuestHelperState("ch3_dhunter_counter") + 1);
        // The refreshed total is passed along with 2 and 15; 15 matches the completion threshold
        // below.
        Script.quest.setQuestCounter("main3_4", 2, Script.quest.getQuestHelperState("ch3_dhunter_counter"), 15);
        // The completion branch replaces all group handling, so the death that reaches the
        // threshold clears no marker.
        if (Script.quest.getQuestHelperState("ch3_dhunter_counter") >= 15)
        {
            Script.quest.setQuestFinished("main3_4", 8);
            Script.spawn.spawnItem("heavy_bow_leg_01", 1u, m_actor.transform.position, true, string.Empty, IItem.DropRarity.COMMON, default(Vector3), -1);
            ScriptShadows.add_exp(10000uL);
            Script.showBark(Game.player, 10911, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
            Script.showBark(Game.player, 10901, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
        }
        else
        {
            if (firstGroup)
            {
                Script.quest.setQuestHelperState("ch3_dhunter01_counter", Script.quest.getQuestHelperState("ch3_dhunter01_counter") + 1);

                // Exact equality means only the fourth first-group death runs this block. It picks
                // one bark set: 'ch3demonataka' at 2 first, else 'ch3demonhidden' at 2, else a
                // fallback.
                if (Script.quest.getQuestHelperState("ch3_dhunter01_counter") == 4)
                {
                    if (Script.quest.getQuestHelperState("ch3demonataka") == 2)
                    {
                        Script.showBark(Game.player, 10900, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                        Script.showBark(Game.player, 10912, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                        Script.showBark(Game.player, 10913, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                    }
                    else if (Script.quest.getQuestHelperState("ch3demonhidden") == 2)
                    {
                        Script.showBark(Game.player, 10919, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                    }
                    else
                    {
                        Script.showBark(Game.player, 10920, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
                    }
                    Object.Destroy(Script.getHelper("demonhunter_areamarker_group1").gameObject);
                    QuestManager.Instance.questChanged.Invoke();
                    // Clearing a group destroys its area marker, raises questChanged and sets that
                    // group's helper to 3; groups 2 to 6 below repeat the same three steps.
                    Script.quest.setQuestHelperState("ch3_dhunter01", 3);
                }
            }

            // Groups are matched by substring of the unique name. A group clears on whichever
            // death finds all three named actors dead, checked by name rather than counted.
            if (m_actor.uniqueName.Contains("demonhunter_02"))
            {
                if (Script.actor.isActorDead("taymurian_demonhunter_02_main") && Script.actor.isActorDead("taymurian_demonhunter_02_2") && Script.actor.isActorDead("taymurian_demonhunter_02_3"))
                {
                    Object.Destroy(Script.getHelper("demonhunter_areamarker_group2").gameObject);
                    QuestManager.Instance.questChanged.Invoke();
                    Script.quest.setQuestHelperState("ch3_dhunter02", 3);
                }
            }
            else if (m_actor.uniqueName.Contains("demonhunter_03"))
            {
                if (Script.actor.isActorDead("taymurian_demonhunter_03_main") && Script.actor.isActorDead("taymurian_demonhunter_03_2") && Script.actor.isActorDead("taymurian_demonhunter_03_3"))
                {
                    Object.Destroy(Script.getHelper("demonhunter_areamarker_group3").gameObject);
                    QuestManager.Instance.questChanged.Invoke();
                    Script.quest.setQuestHelperState("ch3_dhunter03", 3);
                }
            }
            else if (m_actor.uniqueName.Contains("demonhunter_04"))
            {
                if (Script.actor.isActorDead("taymurian_demonhunter_04_main") && Script.actor.isActorDead("taymurian_demonhunter_04_2") && Script.actor.isActorDead("taymurian_demonhunter_04_3"))
                {
                    Object.Destroy(Script.getHelper("demonhunter_areamarker_group4").gameObject);
                    QuestManager.Instance.questChanged.Invoke();
                    Script.quest.setQuestHelperState("ch3_dhunter04", 3);
                }
            }
            else if (m_actor.uniqueName.Contains("demonhunter_05"))
            {
                if (Script.actor.isActorDead("taymurian_demonhunter_05_main") && Script.actor.isActorDead("taymurian_demonhunter_05_2") && Script.actor.isActorDead("taymurian_demonhunter_05_3"))
                {
                    Object.Destroy(Script.getHelper("demonhunter_areamarker_group5").gameObject);
                    QuestManager.Instance.questChanged.Invoke();
                    Script.quest.setQuestHelperState("ch3_dhunter05", 3);
                }
            }
            else if (m_actor.uniqueName.Contains("demonhunter_06"))
            {
                if (Script.actor.isActorDead("taymurian_demonhunter_06_main") && Script.actor.isActorDead("taymurian_demonhunter_06_2") && Script.actor.isActorDead("taymurian_demonhunter_06_3"))
                {
                    Object.Destroy(Script.getHelper("demonhunter_areamarker_group6").gameObject);
                    QuestManager.Instance.questChanged.Invoke();
                    Script.quest.setQuestHelperState("ch3_dhunter06", 3);
                }
            }
        }
    }

    public override void OnInteract()
    {
    }

    public override void OnHit(float damage)
    {
    }

    public override void OnAgro()
    {
        base.OnAgro();
        // m_barked is set before the roll, so even a roll that matches no bark uses up the single
        // taunt.
        if (barkingActor && !firstGroup && !m_barked)
        {
            m_barked = true;
            // Each value from 1 through 5 selects one bark; any other value plays none.
            var rand_num = ScriptShadows.random(1 , 5);
			if (rand_num == 1)
			{
			Script.showBark(m_actor, 10906, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
			}
			if (rand_num == 2)
			{
			Script.showBark(m_actor, 10907, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
			}
			if (rand_num == 3)
			{
			Script.showBark(m_actor, 10908, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
			}
			if (rand_num == 4)
			{
			Script.showBark(m_actor, 10909, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
			}
			if (rand_num == 5)
			{
			Script.showBark(m_actor, 10910, 2f, false, false, VoiceoverManager.Priority.High, null, true, true);
			}
		}
        
    }
}
