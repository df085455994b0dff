/*
 * Cycles the rift through four phases. Phase 1 casts the summon skill every 2 s until OnCastEvent
 * moves it to a wait of waitingForWaveTime. Phase 3 then casts the spirit wave every 2 s until
 * OnCastEvent moves it to an opening of vulnerableTime, after which it returns to Phase 1. A
 * separate waveTimer kills the summoned spawns waveTime seconds after the wave's cast event.
 * Nothing advances while the actor is not summoned or a cutscene is running.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class summoning_rift : ActorScript
{
    [HideInInspector] public	summoning_rift_summon_skill	summonSkillInstance;
    private float				m_timer = 0f;
    private float				m_waveTimer;

    private enum RiftPhase{Phase1Summon, Phase2Wait, Phase3Wave, Phase4Opening};
    private RiftPhase			m_phase = RiftPhase.Phase1Summon;

    public float waitingForWaveTime = 8f;
    public float vulnerableTime = 4f;
    [Tooltip("Only for timing")]
    public float waveTime = 3f;

    public void Update()
    {
		if(!(m_actor as AIController).isSummoned || Game.Instance.isometricCamera.isCutsceneMode)
			return;

        if(m_waveTimer > 0f)
        {
            m_waveTimer -= Time.deltaTime;
            if(m_waveTimer <= 0f)
            {
                m_waveTimer = 0f;
                if(summonSkillInstance != null)
                    summonSkillInstance.KillSpawns();
            }
        }

        switch(m_phase)
        {
            case RiftPhase.Phase1Summon:
			{
				// m_timer starts at 0, so the first cast happens at once, and it retries every 2 s
				// until a cast event arrives.
				if(m_timer <= 0f)
				{
                    Script.actor.cast(m_actor as PawnController, "summoning_rift_summon", null);
					m_timer = 2f;
				}
				else
				{
					m_timer -= Time.deltaTime;
				}
			}
			break;

            case RiftPhase.Phase2Wait:
            {
                m_timer -= Time.deltaTime;
				if(m_timer <= 0f)
				{
				    // Phase 3 begins with the timer at 0, so the wave is cast on the next update.
				    m_timer = 0f;
				    m_phase = RiftPhase.Phase3Wave;
				}
            }
            break;

            case RiftPhase.Phase3Wave:
			{
				if(m_timer <= 0f)
				{
                    Script.actor.cast(m_actor as PawnController, "summoning_rift_spirit_wave", null);
					m_timer = 2f;
				}
				else
				{
					m_timer -= Time.deltaTime;
				}
			}
			break;

            case RiftPhase.Phase4Opening:
            {
                m_timer -= Time.deltaTime;
				if(m_timer <= 0f)
				{
				    m_timer = 0f;
				    m_phase = RiftPhase.Phase1Summon;
				}
            }
			break;
        }
    }

	/// <summary>
	/// Only Phase 1 and Phase 3 react to a cast event; events that arrive during the wait or
	/// opening phases are ignored.
	/// </summary>
	public void OnCastEvent()
	{
		if(Game.Instance.isometricCamera.isCutsceneMode)
			return;
		
		switch(m_phase)
		{
			case RiftPhase.Phase1Summon:
			{
				m_phase = RiftPhase.Phase2Wait;
				m_timer = waitingForWaveTime;
			}
			break;

			case RiftPhase.Phase3Wave:
			{
				m_phase = RiftPhase.Phase4Opening;
				m_timer = vulnerableTime;

                // This runs separately from the phase timer. For example, with the defaults the
                // spawns are killed 3 s after the wave event, while the opening lasts 4 s.
                m_waveTimer = waveTime;
			}
			break;
		}
	}

    public override void OnInteract() {}
    public override void OnHit(float damage) {}
    public override void OnDeath() {}
}
