/*
 * Statue head that falls after a hit while side quest stopinfn_side1_1022 is under way. OnHit
 * checks the quest state in demo mode or a helper flag otherwise, then makes the head unhittable,
 * disables saving and starts budhaHeadFall. That coroutine times shakes, sounds, the destroy
 * animation and effects, sets the quest to 4, shows character popups and turns saving back on.
 * bg_statue_head_target makes the head hittable only while the player stands in its zone.
 */
using System.Collections;
using UnityEngine;

/*!
 * \brief Statue head puzzle
 *
 */
public class bg_statue_head : ObjectScript
{
 
    ShakeCamera m_shake = null;
    
    public bg_statue_head() { }
    
    private void MakeDestroyable(bool destroyable)
    {
        m_object.isInteractable = destroyable;
        m_object.destroyable = destroyable;
    }
    
    public override void Start()
    {
        base.Start();
        m_shake = GetComponent<ShakeCamera>();
        m_object.minimumLifePercent = 100.0f;
        ScriptShadows.create_obstacle("ht_door01_kolizia");
    }

    public override void OnEnable()
    {
        base.OnEnable();
    }
    
    /// <summary>
    /// OnHit starts this with delay 0; it then runs about 5.7 seconds (0.5 + 0.2 + 2.5 + 2.5)
    /// before enable_save undoes the disable_save done in OnHit.
    /// </summary>
    public IEnumerator budhaHeadFall( float delay )
    {
        yield return new WaitForSeconds(delay);

        m_shake.Shake(10,1);
        Script.fx.spawnFXOnActor("sfx_budha_head_hit_spawner", "bg_statue_head", false);

        yield return new WaitForSeconds(0.5f);
        m_shake.Shake(2,2);
        Script.fx.spawnFX("sfx_statue_breaking01_spawner", "sfx_statue_breaking01_spawner", false);

        yield return new WaitForSeconds(0.2f);
        GetComponent<ObjectAnimator>().PlayAnimation("destroy");

        Script.fx.spawnFX("fx_budha_head_slide_spawner", "fx_budha_head_slide_spawner", false);
        
        yield return new WaitForSeconds(2.5f);
        Script.fx.spawnFX("fx_budha_head_fall_spawner", "fx_budha_head_fall_spawner", false);
        m_shake.Shake(15,2);

        // The quest moves to 4 only if it has started (above 1); in the demo branch OnHit has
        // already written 4, so this write repeats it.
        if( Script.quest.getQuestState("stopinfn_side1_1022")> 1)
        {
            Script.quest.setQuestState("stopinfn_side1_1022", 4);
        }
        yield return new WaitForSeconds(2.5f);
        if( Script.quest.getQuestState("stopinfn_side1_1022")> 1)
        {
	
	        if( ScriptShadows.is_enabled_player("Kalig") )
	        {
                ScriptShadows.add_player_popup("#3783", 3.0f, VoiceoverManager.Priority.High);
	        }
	        if( ScriptShadows.is_enabled_player("eria") )
	        {
                ScriptShadows.add_player_popup("#3784", 3.0f, VoiceoverManager.Priority.High);
	        }
	        if( ScriptShadows.is_enabled_player("archer") )
	        {
		        ScriptShadows.add_player_popup("#3785", 3.0f, VoiceoverManager.Priority.High);
	        }
        }
        
        ScriptShadows.enable_save();
    }
    
    public override void OnHit( float damage )
    {
       // The demo build keys on the quest state (2..3) and blocks saving. The normal build keys on
       // a helper flag, and its path also disables saving.
       if( Game.demo_mode == Game.GAME_MODE.DEMO_GAMESCON ) 
       {
            // The 2 to 3 range, together with the write of 4, makes this one-shot: a second hit
            // sees 4 and does nothing.
            if(Script.quest.getQuestState("stopinfn_side1_1022")> 1 && Script.quest.getQuestState("stopinfn_side1_1022") < 4)
	        {
	            Script.quest.setQuestState("stopinfn_side1_1022",4);
                Script.obj.makeAttackable("bg_statue_head", false);
                Script.obj.makeInteractable("bg_statue_head", false);
            	 ScriptShadows.disable_save();
            
                Game.DoCoroutine(budhaHeadFall(0));
	        }        
       }
       else
       {
        // Moving the helper flag from 1 to 2 makes the normal branch one-shot in the same way.
        if(Script.quest.getQuestHelperState("bg_statue_head") == 1)
	        {
                Script.quest.setQuestHelperState("bg_statue_head", 2);
                Script.obj.makeAttackable("bg_statue_head", false);
                Script.obj.makeInteractable("bg_statue_head", false);
                ScriptShadows.disable_save();
            
		        Game.DoCoroutine(budhaHeadFall(0));
	        }
        }
    }
    
    public override void OnDeath()
    {
    }
    
    public override void OnInteract()
    {
    }
}
