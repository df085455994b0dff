/*
 * Runs the elevator ride up from this map and the level load that follows it. OnInteract either
 * hands the missing-character case to PlayerManager, or locks saving and controls, switches to
 * carissa_meta, walks the player to the lift helper and caches the helper transforms. When the
 * walk ends, OnMoveFinished disables navigation, starts the lift animation and effects, sets
 * _moving and starts a coroutine that loads ch4_kyallisar one second later. Until animationLength
 * has passed, Update keeps the player's height on the lift and spins the four scrubs. It then
 * restores navigation, actor switching and controls.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

public class ch4_lk_travelpoint_kyallisar : ObjectScript
{
    [NonSerialized] protected bool _moving = false;
    public float animationLength = 5.0f;
    public float rotationSpeed = 2.0f;
    private float _timer = 0.0f;
    private UnityEngine.Transform _scrub_1, _scrub_2, _scrub_3, _scrub_4;
    private UnityEngine.Transform _playerAttach;

    public override void Awake()
    {
        base.Awake();
        _moving = false;
    }

    public void Update()
    {
        if (_moving)
        {
            // Unity reports a destroyed helper as null, so the ride stops here instead of using a
            // transform that is gone.
            if (_playerAttach == null)
            {
                _moving = false;
                return;
            }

            if (_timer < animationLength)
            {
                _timer += UnityEngine.Time.deltaTime;
                // Only Y follows the helper, so the player rises with the lift while keeping their
                // own X and Z.
                Game.player.transform.position = new UnityEngine.Vector3(Game.player.transform.position.x, _playerAttach.position.y, Game.player.transform.position.z);
                // Rotate takes degrees about the local up axis. At rotationSpeed 2 over the
                // default 5 seconds, each scrub turns about 10 degrees in total.
                _scrub_1.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
                _scrub_2.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
                _scrub_3.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
                _scrub_4.Rotate(UnityEngine.Vector3.up, rotationSpeed * UnityEngine.Time.deltaTime);
            }
            else
            {
                Script.fx.spawnFX("elevator_end_fx_spawner", "lower_kya_elevator_helper", "elevator_end");
                _moving = false;
                Game.player.agent.enabled = true;

                // Actor switching, navigation and controls come back only once the timer has
                // reached animationLength.
                Game.canSwitchActors = true;
                ScriptShadows.enable_controls();
            }
        }
    }

    public void OnDestroy()
    {
        _moving = false;
    }

    override public void OnHit(float damage)
    {
    }
    override public void OnDeath()
    {
    }

    /// <summary>
    /// True when PlayerManager reports ch4_kyallisar unavailable while called with false.
    /// OnInteract then calls it again with true instead of starting the ride.
    /// </summary>
    bool CharacterChangeRequired()
    {
        bool result = false;

        // CARISSA NEEDED
        result = !PlayerManager.CheckPlayerAvailability( "ch4_kyallisar", false );

        return result;
    }

    override public void OnInteract()
    {
        if (CharacterChangeRequired())
        {
            PlayerManager.CheckPlayerAvailability("ch4_kyallisar", true);
        }
        else
        {
            ScriptShadows.disable_save();

            ScriptShadows.disable_controls();

            Script.quest.setQuestHelperState("travel_check", 10);
            ScriptShadows.switch_to_player("carissa_meta", true);
            // OnMoveFinished is passed as the arrival callback, so the lift starts only after the
            // walk. Update uses the transforms cached below once OnMoveFinished sets _moving.
            Script.actor.movePlayerTo("lower_kya_elevator_helper", OnMoveFinished, true, true);

            _scrub_1 = Script.getHelper("elevator_scrub_1").transform;
            _scrub_2 = Script.getHelper("elevator_scrub_2").transform;
            _scrub_3 = Script.getHelper("elevator_scrub_3").transform;
            _scrub_4 = Script.getHelper("elevator_scrub_4").transform;
            _playerAttach = Script.getHelper("lower_kya_elevator_helper").transform;
        }
    }

    public void OnMoveFinished()
    {
        Game.player.agent.enabled = false;

        Script.playHelperAnimation("kya_lift", "up");

        _moving = true;
        _timer = 0.0f;
        Script.fx.spawnFX("elevator_start_fx_spawner", "lower_kya_elevator_helper", "elevator_start");
        Script.fx.spawnFX("elevator_loop_fx_spawner", "lower_kya_elevator_helper", "elevator_loop", true);

        Game.DoCoroutine(LoadKya());
    }

    IEnumerator LoadKya()
    {
        // The one-second wait lets the lift animation and effects begin before the level load is
        // requested.
        yield return new UnityEngine.WaitForSeconds(1.0f);

        ScriptShadows.load_level("ch4_kyallisar", "ch4_kya_travelpoint_lowkya_flag", true);
    }
}
