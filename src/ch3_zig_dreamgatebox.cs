/*
 * Opens the dream gate once when the player walks in. main3_13 is forced to 10 once all three
 * sub-quests reach their thresholds. When the gate helper then moves from 1 to 2, the travel point
 * is enabled and the head plays its 'open' animation.
 */
using UnityEngine;

public class ch3_zig_dreamgatebox : Trigger
{
    public void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col)) return;
        if (Script.quest.getQuestState("main3_13") == 10 ||
            (Script.quest.getQuestState("main3_13_1") >= 5 && Script.quest.getQuestState("main3_13_2") >= 7 && Script.quest.getQuestState("main3_13_3") >= 4 ))
		{
			if (Script.quest.getQuestState("main3_13") != 10)
                Script.quest.setQuestState("main3_13", 10);
			if (Script.quest.getQuestHelperState("ch3_gateofdreams_open") == 1)
			{
				ScriptShadows.enable_interaction("ch3_zig_travelpoint_dream");
				Script.quest.setQuestHelperState("ch3_gateofdreams_open", 2);
				Helper helper = Script.getHelper("taymurian_head_1");
				// A missing helper or animator only skips the animation; the travel point and
				// state change still apply.
				ObjectAnimator component = (helper != null) ? helper.GetComponent<ObjectAnimator>() : null;
               if (component)
                {
                    component.PlayAnimation("open", true);
                }
			}
		}
    }
}
