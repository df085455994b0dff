/*
 * Drives the sleeping Graabak NPC. Update spawns a looping sleep FX on a body marker when no
 * dialogue runs, the refresh timer has run out and the base animator layer is in the initial
 * state. OnInteract advances quest states and routes to the boss-fight lead-in, the chapter 6
 * talk, the main talk with the serpent crown, or a bark. Each path that wakes him and finds a loop
 * playing fades it and sets the timer, so Update waits before respawning it. Dialogue is called by
 * name after the walk-in delay.
 */
using UnityEngine;

public class graabak_npc : ActorScript
{
    public FX sleepingLoopFx;
    public FX sleepingInteractFx;

    private AIController _graabakAI;
    private FX _sleepLooping;
    private float _sleepRefreshTimer;

    private void Update()
    {
        // The AIController cast is resolved on the first frame, and that frame does nothing else.
        if (_graabakAI == null)
        {
            _graabakAI = m_actor as AIController;
        }
        else
        {
            if (!Script.dialogue.isDialogue)
            {
                if (_sleepRefreshTimer > 0f)
                {
                    _sleepRefreshTimer -= Time.deltaTime;
                }
                else
                {
                    if (_graabakAI.animator.GetCurrentAnimatorStateInfo(0).shortNameHash == Animator.StringToHash("initial"))
                    {
                        // Keeps one loop at a time; the handle is nulled after each fade so a new
                        // loop can spawn later.
                        if (_sleepLooping == null && sleepingLoopFx != null)
                        {
                            _sleepLooping = FX.Spawn(sleepingLoopFx, _graabakAI.GetBodyMarker(Actor.BodyMarker.ItemA1)).GetComponent<FX>();
                        }
                    }
                }
            }
        }
    }

    public override void OnInteract()
    {
        // States 3 and 5 of main3_14 are both set to 4.
        if (Script.quest.getQuestState("main3_14") == 3)
        {
        	Script.quest.setQuestState("main3_14", 4);
        }
        if (Script.quest.getQuestState("main3_14") == 5)
        {
        	Script.quest.setQuestState("main3_14", 4);
        }
        // Fight lead-in: blocks saving, input and cutscene skip, walks the player to the dialogue
        // box and calls Dialogue after 1.5 s.
        if (Script.quest.getQuestHelperState("ch3_graabak_bossfight_active") == 1 && Script.quest.getQuestHelperState("ch3_nofight") != 2)
        {
            if (_sleepLooping != null)
            {
                _sleepLooping.FadeOut(FX.ComponentMask.All, 3f);
                _sleepLooping = null;
                _sleepRefreshTimer = 6f;
            }
            Script.actor.stopPlayer();
            ScriptShadows.disable_save();
            Game.player.SetIgnoreInput(true);
            ScriptShadows.disable_cutscene_skip();
            ScriptShadows.move_player_to("ch3_r_dialoguebox");
            ScriptShadows.wait(1.5f, "graabak_npc", "Dialogue");
        }
        else
        {
            // From main6_9 state 2 onward the chapter 6 path applies; state 2 is advanced to 3,
            // and state 5 does nothing here.
            if (Script.quest.getQuestState("main6_9") > 1)
            {
                if (Script.quest.getQuestState("main6_9") == 2)
                {
                	Script.quest.setQuestState("main6_9", 3);
                }
                if (Script.quest.getQuestState("main6_9") != 5)
                {
                    if (_sleepLooping != null)
                    {
                        _sleepLooping.FadeOut(FX.ComponentMask.All, 3f);
                        _sleepLooping = null;
                        _sleepRefreshTimer = 6f;
                    }
                    ScriptShadows.disable_save();
                    Game.player.SetIgnoreInput(true);
                    ScriptShadows.move_player_to("ch3_r_dialoguebox");
                    ScriptShadows.wait(1.5f, "graabak_npc", "Dialogue");
                }
            }
            else
            {
                if (ScriptShadows.has_item("special_serpentcrown") && Script.quest.getQuestHelperState("ch3_graabak_bossfight_active") == 3)
                {
                    if (_sleepLooping != null)
                    {
                        _sleepLooping.FadeOut(FX.ComponentMask.All, 3f);
                        _sleepLooping = null;
                        _sleepRefreshTimer = 6f;
                    }
                    Game.player.SetIgnoreInput(true);
                    ScriptShadows.move_player_to("ch3_r_dialoguebox");
                    ScriptShadows.start_dialogue("dialogue_graabak_main", true);
                }
                else
                {
                    // Fallback bark. A playing loop gets a shorter 2 s timer so it returns sooner,
                    // plus the one-off interact FX if one is assigned.
                    InfobarController.Instance.ShowBarkBar(m_actor, 203594, 1f);
                    if (_sleepLooping != null)
                    {
                        _sleepLooping.FadeOut(FX.ComponentMask.All, 3f);
                        _sleepLooping = null;
                        _sleepRefreshTimer = 2f;
                        if (sleepingInteractFx)
                        {
	                        FX.Spawn(sleepingInteractFx, _graabakAI.GetBodyMarker(Actor.BodyMarker.ItemA1));
	                    }
	                }
                }
            }
        }
    }
	/// <summary>
	/// The 60 s timer keeps the loop away far longer than the interact paths do.
	/// </summary>
	public void FadeSleeping()
	{
        if (_sleepLooping != null)
        {
            _sleepLooping.FadeOut(FX.ComponentMask.All, 3f);
            _sleepLooping = null;
            _sleepRefreshTimer = 60f;
        }
	}

    public override void OnHit(float damage){}
    public override void OnDeath(){}

    /// <summary>
    /// Restores input, turns the player toward the NPC and picks the chapter 6 dialogue once
    /// main6_9 is past 1.
    /// </summary>
    public static void Dialogue()
    {
        Game.player.SetIgnoreInput(false);
        Script.actor.playerLookatActor("graabak_npc");
        ScriptShadows.enable_cutscene_skip();
        if (Script.quest.getQuestState("main6_9") > 1)
        {
            Script.dialogue.startDialogue("dialogue_graabak_ch6", true, true);
        }
        else
        {
            ScriptShadows.start_dialogue("dialogue_graabak_main", true);
        }
    }
}
