// around the razor camp
public class ch5_border_barkbox_razor_camp : Trigger
{
    private bool m_entered = false;

    public void OnTriggerEnter(UnityEngine.Collider col)
    {
        // Both quest helper states must be at most 3. m_entered is set only inside this branch, so
        // an entry made while either state exceeds 3 is checked again on each later entry.
        if (IsPlayerTag(col) && m_entered == false && Script.quest.getQuestHelperState("main4_12X") <= 3 && Script.quest.getQuestHelperState("main4_12Y") <= 3)
        {
            m_entered = true;
            // Three lines are shown when "darius" is learned, two otherwise.
            if (ScriptShadows.is_learned_player("darius"))
            {
                ScriptShadows.add_player_popup( "#12916", 2f, VoiceoverManager.Priority.High );
                ScriptShadows.add_player_popup( "#12917", 2f, VoiceoverManager.Priority.High );
                ScriptShadows.add_player_popup( "#12918", 2f, VoiceoverManager.Priority.High );
            }
            else
            {
                ScriptShadows.add_player_popup( "#12914", 2f, VoiceoverManager.Priority.High );
                ScriptShadows.add_player_popup( "#12915", 2f, VoiceoverManager.Priority.High );
            }
        }
    }
}
