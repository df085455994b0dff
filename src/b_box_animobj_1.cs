/*
 * When a player enters the trigger, the code checks two quest helper states and then locks the
 * player in place and runs DialogueCo. The lock stops the player, disables saving, menu opening,
 * input and cutscene skip. DialogueCo autosaves once and waits until saving has finished. It then
 * restores menu opening and input, starts the ch6 dialogue and calls FadeSleeping on graabak_npc.
 */
using System.Collections;
using UnityEngine;

public class b_box_animobj_1 : Trigger
{
    /// <summary>
    /// Set on the first DialogueCo run, so re-entering the trigger never autosaves a second time on
    /// this instance.
    /// </summary>
    bool m_autosaved = false;

    public void OnTriggerEnter(Collider col)
    {
        if (!IsPlayerTag(col))
            return;

        // Proceeds only when ch3_graabak_bossfight_active is anything but 2 and ch6graabakrescue
        // is exactly 2.
        if (Script.quest.getQuestHelperState("ch3_graabak_bossfight_active") != 2 && Script.quest.getQuestHelperState("ch6graabakrescue") == 2)
        {
            if (!Script.dialogue.isDialogue)
            {
                Script.actor.stopPlayer();
                ScriptShadows.disable_save();
                GuiMain.Instance.disableMenuOpening = true;
                Game.player.SetIgnoreInput(true);
                ScriptShadows.disable_cutscene_skip();
                Game.DoCoroutine(DialogueCo());

                ScriptShadows.wait(1.5f, "b_box_animobj_1", "Dialogue");
            }
        }
    }
    public IEnumerator DialogueCo()
    {
        if (!m_autosaved)
        {
            m_autosaved = true;
            ScriptShadows.autosave();
        }

        yield return new WaitForSeconds(1);
        // Input and menu stay locked until the save reports done, so the dialogue never starts
        // during a save.
        while (!VikingSerialization.IsSavingDone())
        {
            yield return new WaitForEndOfFrame();
        }
        GuiMain.Instance.disableMenuOpening = false;
        Game.player.SetIgnoreInput(false);

        Script.dialogue.startDialogue("dialogue_graabak_ch6", true, true);
        Script.actor.getActor("graabak_npc").GetComponent<graabak_npc>().FadeSleeping();
    }


    public static void Dialogue()
    {
    }
}
