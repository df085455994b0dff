/*
 * Runs a single-stage lift. OnInteract locks saving, controls and actor switching, walks the
 * player to the move point and caches the scrubs and attach point. OnMoveFinished disables the
 * agent, starts the platform animation, a camera transition and the effects, then sets _moving.
 * Update holds the player's height and spins the scrubs until animationLength passes, then
 * restores everything.
 */
using UnityEngine;
using static ScriptShadows;
using static Script;

public class ch4_kya_travelpoint_upeagle : ObjectScript {
	[System.NonSerialized]
	private bool _moving;
	private float _timer;
	public float animationLength = 5f;
	
	public float rotationSpeed = 2f;
	
	private Transform scrub_1, scrub_2, scrub_3, scrub_4;
	private Transform _playerAttach;
	
	public void Update(){
		if (_moving){
			// _timer adds real frame time, so with the defaults of 5 seconds and 2 degrees per
			// second each scrub turns about 10 degrees in total.
			if (_timer < animationLength){
				_timer += Time.deltaTime;
				Game.player.transform.position = new Vector3(Game.player.transform.position.x,_playerAttach.position.y,Game.player.transform.position.z);
				
				scrub_1.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				scrub_2.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				scrub_3.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				scrub_4.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
			}else{
				fx.spawnFX("elevator_end_fx_spawner","player_attach_place_upeagle_helper","elevator_end",false);
				_moving = false;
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
		// The walk target differs from the attach helper that Update uses. Update copies only Y,
		// so the player keeps the horizontal spot where this walk ended.
		actor.movePlayerTo("upeagle_elevator_move", OnMoveFinished, true, true);
		Game.canSwitchActors = false;
		
		
		scrub_1 = Script.getHelper("eagle_elevator_scrub_1").transform;
		scrub_2 = Script.getHelper("eagle_elevator_scrub_2").transform;
		scrub_3 = Script.getHelper("eagle_elevator_scrub_3").transform;
		scrub_4 = Script.getHelper("eagle_elevator_scrub_4").transform;
		_playerAttach = Script.getHelper("player_attach_place_upeagle_helper").transform;
	}
	
	public void OnMoveFinished(){
		Game.player.agent.enabled = false;
		playHelperAnimation("upeagle_elevator_helper","up");
		_moving = true;
		_timer = 0;
		camera.cameraTransition("upeagle_elevator_camera_helper",1f,1f,4f,0.01f,false,true,true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		fx.spawnFX("elevator_start_fx_spawner","player_attach_place_upeagle_helper","elevator_start",false);
		fx.spawnFX("elevator_loop_fx_spawner","player_attach_place_upeagle_helper","elevator_loop",true);
	}
}
