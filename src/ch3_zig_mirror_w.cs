/*
 * Drives the west mirror of the ziggurat puzzle. Its position is stored in the helper state
 * ch3_ziggurat_mirror_w, which each interaction moves from 1 to 2, then back and forth between 2
 * and 3. Each turn plays an animation and locks interaction. After 1 or 2 seconds,
 * Mirror_W_Disable unlocks it and re-checks two portals: fear needs west 2 and north 2, and anger
 * needs west 3 and south 2. Opening a portal moves main3_13 from an even stage (4, 6 or 8) to the
 * next odd one; closing one can move it back. InitialCheck restores the animation pose from the
 * saved state.
 */
using UnityEngine;

public class ch3_zig_mirror_w : ObjectScript
{
	/// <summary>
	/// Per-instance flag, so OnClickOnce runs on the first interaction with this object only.
	/// </summary>
	private bool m_clickOnce;
	/// <summary>
	/// May be null when the object has no ObjectAnimator; RotateMirror checks before using it.
	/// </summary>
	private ObjectAnimator m_mirrorAnimator;
	
	
	public ch3_zig_mirror_w()
	{
	}
	
	public override void Awake()
	{
		base.Awake();
		m_mirrorAnimator = GetComponent<ObjectAnimator>();
	}
	
	/// <summary>
	/// State 1 plays "awake" with no effect. States 2 and 3 play "left" and "right" and, through
	/// RotateMirror, also spawn the large rotate effect. Any other state leaves the pose untouched.
	/// </summary>
	public void InitialCheck()
	{
		if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 1)
		{
			RotateMirror("awake");
		}
		
		if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 2)
		{
			RotateMirror("left");
		}
		
		if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3)
		{
			RotateMirror("right");
		}
	}
	
	/// <summary>
	/// The state name doubles as the animation name. "initial" spawns the small effect, "awake"
	/// spawns none, and every other name spawns the large one.
	/// </summary>
	void RotateMirror(string state)
	{
		if (state == "initial")
		{
			Script.fx.spawnFXOnActor("fx_spawner_mirror_rotate_small", m_object.uniqueName, false);
		}
		else if (state != "awake")
		{
			Script.fx.spawnFXOnActor("fx_spawner_mirror_rotate_much", m_object.uniqueName, false);
		}
		
		
		if (m_mirrorAnimator)
		{
			m_mirrorAnimator.PlayAnimation(state, true);
		}
	}
	
	public override void OnInteract()
	{
		if (!m_clickOnce)
		{
			m_clickOnce = true;
			OnClickOnce();
		}
		
		
		// Turns run 1 to 2 (animation "initial", 1 second lock), 2 to 3 ("right", 2 seconds) and 3
		// to 2 ("left", 2 seconds). State 0 or any other value does nothing here.
		if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 1)
		{
			RotateMirror("initial");
			// Interaction stays off until Mirror_W_Disable turns it back on, so a turn cannot be
			// started again while the animation plays.
			ScriptShadows.disable_interaction("ch3_zig_mirror_w");
			Script.quest.setQuestHelperState("ch3_ziggurat_mirror_w", 2);
			ScriptShadows.wait(1.0f, "ch3_zig_mirror_w", "Mirror_W_Disable");
		}
		else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 2)
		{
			RotateMirror("right");
			
			ScriptShadows.disable_interaction("ch3_zig_mirror_w");
			Script.quest.setQuestHelperState("ch3_ziggurat_mirror_w", 3);
			ScriptShadows.wait(2.0f, "ch3_zig_mirror_w", "Mirror_W_Disable");
		}
		else if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3)
		{
			RotateMirror("left");
			ScriptShadows.disable_interaction("ch3_zig_mirror_w");
			Script.quest.setQuestHelperState("ch3_ziggurat_mirror_w", 2);
			ScriptShadows.wait(2.0f, "ch3_zig_mirror_w", "Mirror_W_Disable");
		}
	}
	
	
	
	/// <summary>
	/// Static so ScriptShadows.wait can call it by name. It checks the fear portal and the anger
	/// portal one after the other, and both can change main3_13 in the same call.
	/// </summary>
	public static void Mirror_W_Disable()
	{
		ScriptShadows.enable_interaction("ch3_zig_mirror_w");
		
		
		
		// The fear portal opens when both the west and north mirrors are in state 2.
		if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 2 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") == 2)
		{
			ScriptShadows.enable_actor("ch3_zig_travelpoint_fear");
			ScriptShadows.start_particle("1766 O_Deavour_DemonicVortex01");
			ScriptShadows.start_particle("856 O_Deavour_DemonBlastInit5");
			
			
			// Steps main3_13 up by one only from 4, 6 or 8; for example, 6 becomes 7. Any other
			// stage is left alone, so a second call cannot step it twice.
			if (Script.quest.getQuestState("main3_13") == 4)
			{
				Script.quest.setQuestState("main3_13", 5);
			}
			else if (Script.quest.getQuestState("main3_13") == 6)
			{
				Script.quest.setQuestState("main3_13", 7);
			}
			else if (Script.quest.getQuestState("main3_13") == 8)
			{
				Script.quest.setQuestState("main3_13", 9);
			}
		}
		else
		{
			ScriptShadows.disable_actor("ch3_zig_travelpoint_fear");
			ScriptShadows.stop_particle("1766 O_Deavour_DemonicVortex01");
			ScriptShadows.stop_particle("856 O_Deavour_DemonBlastInit5");
			
			// The stage is stepped back (5 to 4, 7 to 6, 9 to 8) only when west is not 3, south is
			// neither 2 nor 3, and east is not 3.
			if ((Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") != 3) &&
			    (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") != 2) &&
			    (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") != 3) &&
			    (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") != 3))
			{
				if (Script.quest.getQuestState("main3_13") == 5)
				{
					Script.quest.setQuestState("main3_13", 4);
				}
				else if (Script.quest.getQuestState("main3_13") == 7)
				{
					Script.quest.setQuestState("main3_13", 6);
				}
				else if (Script.quest.getQuestState("main3_13") == 9)
				{
					Script.quest.setQuestState("main3_13", 8);
				}
			}
		}
		
		
		// The anger portal opens when west is 3 and south is 2.
		if (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") == 3 && Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") == 2)
		{
			ScriptShadows.enable_actor("ch3_zig_travelpoint_anger");
			ScriptShadows.start_particle("589 O_Deavour_DemonBlastInit5");
			ScriptShadows.start_particle("591 O_Deavour_DemonicVortex01");
			
			if (Script.quest.getQuestState("main3_13") == 4)
			{
				Script.quest.setQuestState("main3_13", 5);
			}
			else if (Script.quest.getQuestState("main3_13") == 6)
			{
				Script.quest.setQuestState("main3_13", 7);
			}
			else if (Script.quest.getQuestState("main3_13") == 8)
			{
				Script.quest.setQuestState("main3_13", 9);
			}
		}
		else
		{
			ScriptShadows.disable_actor("ch3_zig_travelpoint_anger");
			ScriptShadows.stop_particle("589 O_Deavour_DemonBlastInit5");
			ScriptShadows.stop_particle("591 O_Deavour_DemonicVortex01");
			
			// Example: west 2, north 2 and main3_13 at 4. The fear block raises the stage to 5.
			// Here the anger portal closes, but because west is 2 the step back is skipped and 5
			// is kept.
			if ((Script.quest.getQuestHelperState("ch3_ziggurat_mirror_w") != 2) &&
			    (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_n") != 2) &&
			    (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_e") != 3) &&
			    (Script.quest.getQuestHelperState("ch3_ziggurat_mirror_s") != 3))
			{
				if (Script.quest.getQuestState("main3_13") == 5)
				{
					Script.quest.setQuestState("main3_13", 4);
				}
				else if (Script.quest.getQuestState("main3_13") == 7)
				{
					Script.quest.setQuestState("main3_13", 6);
				}
				else if (Script.quest.getQuestState("main3_13") == 9)
				{
					Script.quest.setQuestState("main3_13", 8);
				}
			}
		}
	}
	
	/// <summary>
	/// The first interaction moves main3_13 from 3 to 4 and has no effect at other stages.
	/// </summary>
	public void OnClickOnce()
	{
		if (Script.quest.getQuestState("main3_13") == 3)
		{
			Script.quest.setQuestState("main3_13", 4);
		}
	}
	
	/// <summary>
	/// Hits and death are ignored by the mirror.
	/// </summary>
	public override void OnHit(float damage)
	{
	}
	
	public override void OnDeath()
	{
	}
}
