/*
 * Runs a scripted lift ride as a chain of dialogue steps, Start01, Start02, Elevator, Start03 and
 * End, where each step passes the next one as its dialogue callback. Elevator hides the dialogue,
 * moves the camera to a helper, starts effects and the lift animation, then resumes after a delay.
 * Lines in Start02 and Start03 vary on whether the player has learned "evia_meta".
 */
using UnityEngine;


public static class dialogue_lowkya_lift {

    public static void Start() { 
      Start01(); 
    }

    public static void Start01() { 
        ScriptShadows.follow_player();
        ScriptShadows.dialogue_init_add_question("#100043", "#13406", "#111", Start02);
      } 

    public static void Start02() { 
        ScriptShadows.follow_player();
        if (ScriptShadows.is_learned_player("evia_meta")){
          ScriptShadows.dialogue_init_add_question("#100001", "#13407", "#111", Elevator);
        } else {
          ScriptShadows.dialogue_init_add_question("#100043", "#13409", "#111", Elevator);
        }
    }

    public static void Elevator() { 
        Script.dialogue.hideDialogue();
        Script.camera.cameraFollow("winch_fx_helper");
        Script.fx.spawnFX("elevator_loop_fx_spawner", "winch_fx_helper", false);
        Script.fx.spawnFXOnActor("fx_elevetor_call_spawner", Game.player.uniqueName, false);
        Script.playHelperAnimation("kya_lift", "down");
        // Start03 runs only after these five seconds, so the dialogue stays hidden while the lift
        // animation plays.
        Script.CallWithDelay(5f, Start03);
    }

    public static void Start03() { 
        ScriptShadows.follow_player();
        Script.fx.spawnFX("elevator_end_fx_spawner", "winch_fx_helper", false);
        if (ScriptShadows.is_learned_player("evia_meta")){
          ScriptShadows.dialogue_init_add_question("#100043", "#13408", "#21001", End);
        } else {
          ScriptShadows.dialogue_init_add_question("#100049", "#13401", "#21001", End);
        }
    }

    public static void End() { 
      Script.dialogue.endDialogue(true); 
    }
}
