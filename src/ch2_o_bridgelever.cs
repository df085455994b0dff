/*
 * Lever that lowers a bridge and drives the bridge's looping sound from animator activity. When it
 * finishes, it removes the bridge collision and sets quest main2_9 to 3. Each frame, Update reads
 * GetActiveAnimatorCount and compares it with _wasMoving to catch the moment motion starts or
 * stops. It spawns the descending loop when motion starts and an interrupted sound when motion
 * stops early. _descendingLoopFX is the one shared handle that every stop path (interrupt, finish,
 * load) fades and clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ch2_o_bridgelever : LeverScript
{
	/// <summary>
	/// True while the last Update saw at least one animator running; a change in this flag starts
	/// or stops the loop sound.
	/// </summary>
	private bool _wasMoving;

	private FX _descendingLoopFX;

	public override void OnLeverFinished()
	{
		base.OnLeverFinished();
		Script.quest.setQuestHelperState("ch2_o_lever_counter", 6);
		Script.quest.setQuestHelperState("ch2_o_leveractive", 2);
		RemoveObstacle();
		Game.DoCoroutine(PlayStopSfx(0.75f));
	}

	public override void Update()
	{
		base.Update();
		if (!finished)
		{
			int activeAnimatorCount = GetActiveAnimatorCount();
			if (activeAnimatorCount > 0)
			{
				if (!_wasMoving)
				{
					_descendingLoopFX = Script.fx.spawnFX("sfx_bridge_descending_loop", "sfx_bridge_descending_loop", false);
				}
				_wasMoving = true;
			}
			else if (!interactScheduled && _wasMoving)
			{
				_wasMoving = false;
				PlayInterruptSfx();
			}
		}
		else
		{
			_wasMoving = false;
		}
	}

	public override void OnInteract()
	{
		base.OnInteract();
	}

	public static void RemoveObstacle()
	{
		ScriptShadows.remove_obstacle("ch2_o_bridge_kolizia");
		ScriptShadows.remove_obstacle("ch2_o_bridge_kolizia");
		// Setting main2_9 to 3 also ends the repeating blizzard in ch2_o_startbarrier, which only
		// recasts while that state is below 3.
		Script.quest.setQuestState("main2_9", 3);
	}

	public void PlayInterruptSfx()
	{
		Script.fx.enableFX(false, "sfx_bridge_descending_loop");
		// The handle is tested through its bool conversion, so a missing loop is skipped; clearing
		// it lets the next movement spawn a fresh loop.
		if ((bool)_descendingLoopFX)
		{
			_descendingLoopFX.FadeOut(FX.ComponentMask.All, 3f);
			_descendingLoopFX = null;
		}
		Script.fx.spawnFX("sfx_bridge_descending_interrupted", "sfx_bridge_descending_interrupted", false);
	}

	public IEnumerator PlayStopSfx(float delay)
	{
		yield return new WaitForSeconds(delay);
		Script.fx.enableFX(false, "sfx_bridge_descending_loop");
		if ((bool)_descendingLoopFX)
		{
			_descendingLoopFX.FadeOut(FX.ComponentMask.All, 3f);
			_descendingLoopFX = null;
		}
		Script.fx.spawnFX("sfx_bridge_descending_end", "sfx_bridge_descending_end", false);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

	public override bool Deserialize(ref SaveList data)
	{
		if (!base.Deserialize(ref data))
		{
			return false;
		}
		// After a load, any playing loop is stopped and _wasMoving is reset, so Update detects
		// motion from scratch instead of keeping state from before the load.
		Script.fx.enableFX(false, "sfx_bridge_descending_loop");
		if ((bool)_descendingLoopFX)
		{
			_descendingLoopFX.FadeOut(FX.ComponentMask.All, 3f);
			_descendingLoopFX = null;
		}
		_wasMoving = false;
		return true;
	}
}
