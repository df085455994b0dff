/*
 * A trigger that, the first time the player enters it, puts collision obstacles on both lab doors;
 * the lab keyhole's delayed steps later remove these same obstacles.
 */
using UnityEngine;

public class ch2_r_labbox : Trigger 
{
    /// <summary>
    /// Set on first player entry and never cleared here.
    /// </summary>
    private bool m_entered = false;

    public ch2_r_labbox()
    {
    }
    
    /// <summary>
    /// Fires once per instance, when the player enters.
    /// </summary>
    public void OnTriggerEnter(Collider col)
    {
      
            if (IsPlayerTag(col) && !m_entered)
            {
                m_entered = true;
                OnEnterOnce();
            }
    }
    
    public void OnEnterOnce()
    {
        ScriptShadows.create_obstacle("ch2_r_labdoor01_kolizia");
		ScriptShadows.create_obstacle("ch2_r_labdoor02_kolizia");
    }
}
