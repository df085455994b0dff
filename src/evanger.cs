/*
 * Builds a boss reward config and reads the audio source's custom curves when the actor is
 * interacted with. A static hook ends the graphical cutscene, and _FinishedP1 chains a skill cast
 * into a move through the cast callback.
 */
using UnityEngine;

// Actor
// Script Name: evanger
//

public class evanger : ActorScript 
{
	public AudioSource m_audio;
    private bool m_enabled = false;

	public override void OnInteract()
	{
        // All rewards are fixed except the rune bracket, which is drawn at random for the game's
        // default monster level on each call.
        Script.actor.BossItemConfig myConfig = new Script.actor.BossItemConfig();

        myConfig.itemsList = new System.Collections.Generic.List<string>();
        myConfig.itemsList.Add("talisman_freya");

        myConfig.runeListBracket = new System.Collections.Generic.List<IItem.DropCategory>();
        myConfig.runeListBracket.Add(DropLootManager.GetRandomRuneBracket(Game.Instance.defaultMonsterLevel));

        myConfig.bloodReward = 5900;
        myConfig.goldReward = 24000;
        myConfig.woodReward = 3600;
        myConfig.ironReward = 730;

        // m_audio must be assigned in the inspector, or GetCustomCurve throws a
        // NullReferenceException here.
        AnimationCurve rolloffCurveOld = m_audio.GetCustomCurve(AudioSourceCurveType.CustomRolloff);
        AnimationCurve spatialBlend = m_audio.GetCustomCurve(AudioSourceCurveType.SpatialBlend);
        AnimationCurve reverbZoneMix = m_audio.GetCustomCurve(AudioSourceCurveType.ReverbZoneMix);
        AnimationCurve spread = m_audio.GetCustomCurve(AudioSourceCurveType.Spread);
        AudioLowPassFilter lowPassFilter = m_audio.GetComponent<AudioLowPassFilter>();
        if (lowPassFilter)
        {
            AnimationCurve cutOffFrequency = lowPassFilter.customCutoffCurve;
        }
	}

	/// <summary>
	/// The skipped flag is never read, so a skipped cutscene and a watched one end the same way.
	/// </summary>
	public static void CS_CH8_fleetreturn_CSkoniec(bool skipped)
	{
		Script.cutscene.endGraphicalCutscene();
	}

    void _FinishedP1()
    {
        // _WaitABit is passed as the cast delegate, so the move to point_2 happens only when the
        // cast reports back through it.
        Script.actor.cast("dverg", "db_lightning", new RPGActor.OnSkillCast(_WaitABit));
    }

    void _WaitABit(RPGActor source, ActiveRPGSkill skill)
    {
        Script.actor.moveTo("dverg", "point_2");
    }

	public override void OnHit(float damage)
    {
    }

    public override void OnDeath()
    {
    }
}
