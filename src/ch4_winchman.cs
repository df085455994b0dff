/*
 * Turns the winch scrubs during the lift ride. Interacting as carissa while ch4_winchman_dialogue
 * is 1 sets that state to 2, caches the four scrub transforms and starts the winchman dialogue.
 * The static EnableDownElevator starts the lift effects and sets the shared _moving flag. Update
 * then turns the scrubs until animationLength passes and plays the end effect. Unlike the map
 * script's ride, this one does not move the player or touch controls.
 */
using System;
using Random = UnityEngine.Random;

public class ch4_winchman : ActorScript
{
    /// <summary>
    /// Static, so EnableDownElevator can start the ride without an instance; every instance's
    /// Update reads this same flag and timer.
    /// </summary>
    [NonSerialized] public static bool _moving = false;
    public static float _timer = 0.0f;
    public float animationLength = 5.0f;
    public float rotationSpeed = 2.0f;
    private UnityEngine.Transform _scrub_1, _scrub_2, _scrub_3, _scrub_4;

    public void Update()
    {
        if (_moving)
        {
            if (_timer < animationLength)
            {
                // Rotate takes degrees, so at rotationSpeed 2 over the default 5 seconds each
                // scrub turns about 10 degrees.
                _timer += UnityEngine.Time.deltaTime;               
                _scrub_1.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
                _scrub_2.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
                _scrub_3.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
                _scrub_4.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
            }
            else
            {
                Script.fx.spawnFX("elevator_end_fx_spawner", "lower_kya_elevator_helper", "elevator_end");
                _moving = false;
            }
        }
    }   

    override public void OnInteract()
    {
        if (ScriptShadows.is_player("carissa"))
        {
            if (Script.quest.getQuestHelperState("ch4_winchman_dialogue") == 1)
            {
                // Setting 2 makes this branch run once. When a save is loaded, the map script
                // checks for 2 to place the player and the lift.
                Script.quest.setQuestHelperState("ch4_winchman_dialogue", 2); 


                // ELEVATORS
                _scrub_1 = Script.getHelper("elevator_scrub_1").transform;
                _scrub_2 = Script.getHelper("elevator_scrub_2").transform;
                _scrub_3 = Script.getHelper("elevator_scrub_3").transform;
                _scrub_4 = Script.getHelper("elevator_scrub_4").transform;

                ScriptShadows.start_dialogue("dialogue_lowkya_winchman", true);
            }
        }
    }

    public static void EnableDownElevator()
    {
        Script.fx.spawnFX("elevator_start_fx_spawner", "lower_kya_elevator_helper", "elevator_start");
        Script.fx.spawnFX("elevator_loop_fx_spawner", "lower_kya_elevator_helper", "elevator_loop", true);

        _timer = 0.0f;
        _moving = true;
    }

    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }
}
