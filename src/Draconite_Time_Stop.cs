/*
 * Freezes all level enemies for duration seconds after OnCast, driven frame by frame from Update
 * while m_active is set. Each enemy receives the effects array once, tracked in m_hitActors, and
 * is re-frozen every frame, so enemies that appear mid-effect are caught too. preEnd seconds
 * before the end, the loop FX fades and preEndFx spawns. At the end, enemies are unfrozen, the
 * effects are removed and the object destroys itself. The static isTimeStopped flag and the PostFX
 * time-stop values mirror this state for other code.
 */
using UnityEngine;
using System.Collections.Generic;

using LorvoZa.ImageEffects;

public class draconite_time_stop : SkillScript {

	public float duration = 5;

	public float preEnd = 1;
	
	public bool spawnFxsOnSkillPos = true;

	public FX loopFx;
	public bool loopFxFollowPlayer;
	public FX preEndFx;
	public FX endFx;
	private float m_timer;
	private bool m_active;

	private FX m_loopFx;
	private Actor m_caster;
	private bool m_preEndTriggered;

	[Header("Buffs/Debuffs to Apply to level enemies")]
    public RPGEffect[] effects;
	
	private List<AIController> m_hitActors = new List<AIController>();
    /// <summary>
    /// Static, so it is shared by every instance; it is set in OnCast and cleared when the effect
    /// ends.
    /// </summary>
    public static bool isTimeStopped = false;

	public void Update()
	{
        if (m_active)
        {
            if (m_timer < duration)
            {
                var enemies = Game.Instance.enemies;
                // With duration 5 and preEnd 1, this fires once, on the first frame the timer
                // passes 4.
                if (m_timer > duration - preEnd && !m_preEndTriggered)
                {
                    m_preEndTriggered = true;
                    if (m_loopFx)
                    {
                        m_loopFx.FadeOut(FX.ComponentMask.All, 3);
                    }

                    if (preEndFx)
                    {
                        FX.Spawn(preEndFx, spawnFxsOnSkillPos ? transform.position : m_caster.transform.position,
                            Quaternion.identity);
                    }
                }

                m_timer += Time.deltaTime;
                for (var i = 0; i < enemies.Count; ++i)
                {
                    var enemy = Game.Instance.enemies[i];
                    if (enemy == null)
                        continue;

                    // Membership in m_hitActors keeps the effects from stacking every frame on the
                    // same enemy.
                    if (!m_hitActors.Contains(enemy))
                    {
                        if (effects != null)
                        {
                            for (int rpgIdx = 0; rpgIdx < effects.Length; ++rpgIdx)
                            {
                                enemy.AddRPGEffect(effects[rpgIdx], m_caster.gameObject);
                            }
                        }

                        m_hitActors.Add(enemy);
                    }

                    enemy.SetDreamFreeze(true, false);
                }
            }
            else
            {
                isTimeStopped = false;
                for (var i = 0; i < Game.Instance.enemies.Count; ++i)
                {
                    if (Game.Instance.enemies[i] == null)
                        continue;
                    var switchType = Game.Instance.enemies[i].switcherType;
                    // Dreamworld-type enemies stay frozen when the previous world was the
                    // dreamworld.
                    if (Game.Instance.PreviousWorld == WorldType.DREAMWORLD &&
                        switchType == WorldType.DREAMWORLD)
                        continue;
                    Game.Instance.enemies[i].SetDreamFreeze(false, true);
                }

                // Walks the hit list separately so effects are also removed from enemies no longer
                // in the enemy list.
                for (var i = 0; i < m_hitActors.Count; ++i)
                {
                    if (m_hitActors[i] == null)
                        continue;

                    if (effects != null)
                    {
                        for (int rpgIdx = 0; rpgIdx < effects.Length; ++rpgIdx)
                        {
                            m_hitActors[i].RemoveRPGEffect(effects[rpgIdx], m_caster.gameObject);
                        }
                    }

                    if (Game.Instance.PreviousWorld == WorldType.DREAMWORLD &&
                        m_hitActors[i].switcherType == WorldType.DREAMWORLD)
                        continue;
                    m_hitActors[i].SetDreamFreeze(false, true);
                }

                if (endFx)
                {
                    FX.Spawn(endFx, spawnFxsOnSkillPos ? transform.position : m_caster.transform.position,
                        Quaternion.identity);
                }

                m_active = false;
                isTimeStopped = false;
                Destroy(gameObject);
            }

            // Fades the strength in over the first 0.25 s and out over the last 0.25 s; with
            // duration 5 at timer 4.9 it is 1 - 0.15 / 0.25 = 0.4.
            if (m_timer < 0.25f)
                LorvoZa.ImageEffects.PostFX.timeStopStrength = m_timer * 4;
            else if (m_timer >= duration - 0.25f)
                LorvoZa.ImageEffects.PostFX.timeStopStrength = 1 - (m_timer - (duration - 0.25f)) / 0.25f;
            else
                LorvoZa.ImageEffects.PostFX.timeStopStrength = 1;

            // Reaches 1 at timer 1.25, since 1.25 × 0.8 = 1.
            if (m_timer < 1.25f)
                LorvoZa.ImageEffects.PostFX.timeStopTransitionFactor = m_timer * 0.8f;
            else
                LorvoZa.ImageEffects.PostFX.timeStopTransitionFactor = 1;
        }
	}

	public override bool OnCast(Actor caster, Transform target)
	{
        m_caster = caster;
		if (loopFx)
		{
			m_loopFx = FX.Spawn(loopFx, caster.transform.position, Quaternion.identity,
				loopFxFollowPlayer ? caster.transform : null).GetComponent<FX>();
		}

		m_preEndTriggered = false;
		m_timer = 0;
		m_hitActors.Clear();
		isTimeStopped = true;
		m_active = true;
		// Returns false and leaves the rest of the effect to Update.
		return false;
	}

	public override void OnCastEnd()
    {
		base.OnCastEnd();
	}
}
