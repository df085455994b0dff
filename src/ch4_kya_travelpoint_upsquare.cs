/*
 * Runs a single-stage lift from the square. After the player walks to the flag, OnMoveFinished
 * starts the platform animation, a camera transition and effects, and sets _moving. Update then
 * rides the player's height on the attach point and spins four scrubs until animationLength
 * passes. It then re-enables the agent, actor switching, controls and saving.
 */
using UnityEngine;
using static ScriptShadows;
using static Script;

public class ch4_kya_travelpoint_upsquare : ObjectScript {
	[System.NonSerialized]
	private bool _moving;
	private float _timer;
	public float animationLength = 5f;
	
	public float rotationSpeed = 2f;
	
	private Transform _scrub_1, _scrub_2, _scrub_3, _scrub_4;
	private Transform _playerAttach;
	
	public void Update(){
		if (_moving){
			if (_timer < animationLength){
				_timer += Time.deltaTime;
				// X and Z stay where movePlayerTo left the player, so only the vertical position
				// is driven.
				Game.player.transform.position = new Vector3(Game.player.transform.position.x,_playerAttach.position.y,Game.player.transform.position.z);
				
				_scrub_1.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				_scrub_2.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				_scrub_3.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
				_scrub_4.Rotate(Vector3.up, rotationSpeed*Time.deltaTime);
			}else{
				fx.spawnFX("elevator_end_fx_spawner","player_attach_place_square_helper","elevator_end",false);
				_moving = false;
				Game.player.agent.enabled = true;
				Game.canSwitchActors = true;
				enable_controls();
				// This pairs with disable_save in OnInteract, so saving stays off for the whole
				// ride.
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
		actor.movePlayerTo("ch4_kya_upsquare_flag", OnMoveFinished, true, true);
		Game.canSwitchActors = false;
		
		
		_scrub_1 = Script.getHelper("square_elevator_scrub_1").transform;
		_scrub_2 = Script.getHelper("square_elevator_scrub_2").transform;
		_scrub_3 = Script.getHelper("square_elevator_scrub_3").transform;
		_scrub_4 = Script.getHelper("square_elevator_scrub_4").transform;
		_playerAttach = Script.getHelper("player_attach_place_square_helper").transform;
	}
	
	public void OnMoveFinished(){
		Game.player.agent.enabled = false;
		playHelperAnimation("square_elevator_helper","up");
		_moving = true;
		_timer = 0;
		camera.cameraTransition("square_elevator_camera_helper",1f,1f,4f,0.01f,false,true,true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		fx.spawnFX("elevator_start_fx_spawner","player_attach_place_square_helper","elevator_start",false);
		fx.spawnFX("elevator_loop_fx_spawner","player_attach_place_square_helper","elevator_loop",true);
	}
}
