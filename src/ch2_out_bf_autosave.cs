/*
 * Autosaves once when the player enters. In before-boss mode this happens only while the linked
 * boss fight has not started; otherwise it saves once after the fight.
 */
using UnityEngine;

public class ch2_out_bf_autosave : Trigger
{
	public ch2_out_bossfight_start bf_trigger;
	public bool beforeBF = true;	
	private bool m_autosaved = false;
	protected bool m_afterBfSaved = false;

	public override void Start()
	{
		base.Start();
		m_autosaved = false;
	}

	public void OnTriggerEnter (Collider col)
	{		
		if ( !IsPlayerTag( col ) )
			return;
		if ( beforeBF )
		{
			if ( !bf_trigger.BossfightStarted && !m_autosaved)
			{
				m_autosaved = true;
				ScriptShadows.autosave(false);
			}
		}
		else
		{
			if ( !m_afterBfSaved )
			{
				m_afterBfSaved = true;
				ScriptShadows.autosave(false);
			}
		}
	}
}
