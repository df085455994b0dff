/*
 * Runs a two-stage elevator ride. OnInteract locks saving, controls and actor switching, walks the
 * player to the lower platform and caches both sets of scrubs plus the first attach point.
 * OnMoveFinished starts the lower platform and FadeIn. After a fade, FadeIn retargets
 * _playerAttach to the upper platform, swaps _moving for _movingUp, restarts the shared timer and
 * teleports the player. Update drives whichever stage flag is set.
 */
using System.Collections;
using UnityEngine;
using static ScriptShadows;
using static Script;

public class ch4_kya_travelpoint_upcivil : ObjectScript  {
	
	
	
	[System.NonSerialized]
	private bool _moving;
	/// <summary>
	/// This flag is set only by FadeIn. While it is true, Update spins the _a scrubs and holds the
	/// player's height on the upper attach point.
	/// </summary>
	private bool _movingUp;
	private float _timer;
	public float animationLength = 5f;
	
	public float rotationSpeed = 2f;
	
	private Transform _scrub_1, _scrub_2, _scrub_3, _scrub_4, _scrub_1_a, _scrub_2_a, _scrub_3_a, _scrub_4_a;
	private Transform _playerAttach;
	
	/// <summary>
	/// Both stages share _timer. FadeIn switches stages after about two seconds, so the lower stage
	/// runs roughly 2 of its 5 default seconds before the timer restarts at 0.
	/// </summary>
	public void Update(){
		if (_moving){
			// rotationSpeed is in degrees per second, so with the default of 2 each scrub turns
			// about 10 degrees over a full 5-second stage.
			if (_timer < animationLength){
				_timer += Time.deltaTime;
				Game.player.transform.position = new Vector3(Game.player.transform.position.x,_playerAttach.position.y,Game.player.transform.position.z);
				
				_scrub_1.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				_scrub_2.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				_scrub_3.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				_scrub_4.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
			}else{
				fx.spawnFX("elevator_end_fx_spawner","player_attach_place_civil_helper","elevator_end",false);
				_moving = false;
				Game.player.agent.enabled = true;
				Game.canSwitchActors = true;
				enable_controls();
				enable_save();
			}
		}
		
		if (_movingUp){
			if (_timer < animationLength){
				_timer += Time.deltaTime;
				Game.player.transform.position = new Vector3(Game.player.transform.position.x,_playerAttach.position.y,Game.player.transform.position.z);
				
				_scrub_1_a.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				_scrub_2_a.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				_scrub_3_a.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				_scrub_4_a.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
			}else{
				fx.spawnFX("elevator_end_fx_spawner","player_attach_place_civil_up_helper","elevator_end",false);
				_movingUp = false;
				Game.player.agent.enabled = true;
				Game.canSwitchActors = true;
				enable_controls();
				enable_save();
			}
		}
	}
	
	public override void OnHit(float damage){
	}
	public override void OnDeath(){
	}
	public override void OnInteract(){
		
		disable_save();
		disable_controls();
		actor.movePlayerTo("player_attach_place_civil_helper", OnMoveFinished, true, true);
		Game.canSwitchActors = false;
		
		
		_scrub_1 = Script.getHelper("civil_elevator_scrub_1").transform;
		_scrub_2 = Script.getHelper("civil_elevator_scrub_2").transform;
		_scrub_3 = Script.getHelper("civil_elevator_scrub_3").transform;
		_scrub_4 = Script.getHelper("civil_elevator_scrub_4").transform;
		
		_scrub_1_a = Script.getHelper("civil_up_elevator_scrub_1").transform;
		_scrub_2_a = Script.getHelper("civil_up_elevator_scrub_2").transform;
		_scrub_3_a = Script.getHelper("civil_up_elevator_scrub_3").transform;
		_scrub_4_a = Script.getHelper("civil_up_elevator_scrub_4").transform;
		_playerAttach = Script.getHelper("player_attach_place_civil_helper").transform;
	}
	
	public void OnMoveFinished(){
		Game.player.agent.enabled = false;
		playHelperAnimation("civil_elevator_helper","up");
		_moving = true;
		_timer = 0;
		
		fx.spawnFX("elevator_start_fx_spawner","player_attach_place_civil_helper","elevator_start",false);
		fx.spawnFX("elevator_loop_fx_spawner","player_attach_place_civil_helper","elevator_loop",true);
		
		Game.DoCoroutine(FadeIn());
	}
	
	IEnumerator FadeIn(){
		yield return new WaitForSeconds(1.0f);
		fade_in(0f,1f);
		disable_controls();
		yield return new WaitForSeconds(1f);
		playHelperAnimation("civil_up_elevator_helper","up");
		fx.spawnFX("elevator_start_fx_spawner","player_attach_place_civil_up_helper","elevator_start",false);
		fx.spawnFX("elevator_loop_fx_spawner","player_attach_place_civil_up_helper","elevator_loop",true);
		// Update reads _playerAttach every frame, so from the next frame the height lock follows
		// the upper platform.
		_playerAttach = Script.getHelper("player_attach_place_civil_up_helper").transform;
		_moving = false;
		_movingUp = true;
		_timer = 0;
		teleport_player("player_attach_place_civil_up_helper");
		yield return new WaitForSeconds(0.5f);
		fade_out(0f,1f);
		
	}
}
