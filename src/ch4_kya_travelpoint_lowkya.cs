/*
 * Runs a descent elevator. OnInteract may force a character switch and return early; otherwise it
 * locks saving, controls and actor switching, walks the player onto the platform and caches the
 * transforms. OnMoveFinished starts the ride, and Update pins the player's height and spins the
 * scrubs while the lower level loads after two seconds.
 */
using System.Collections;
using UnityEngine;
using static ScriptShadows;
using static Script;


public class ch4_kya_travelpoint_lowkya : ObjectScript {
	
	Vector3 _startPosition;
	Vector3 _destinationPosition;
	[System.NonSerialized]
	private bool _moving;
	private float _timer;
	public float animationLength = 5f;
	
	/// <summary>
	/// The value is negative, so the scrubs turn the opposite way; at 60 fps each turns about 3.3
	/// degrees per frame.
	/// </summary>
	private float _rotationSpeed = -200f;
	private Transform _scrub_1, _scrub_2, _scrub_3, _scrub_4;
	private Transform _playerAttach;
	
	private PlayerController _player;
	
	
	
	/// <summary>
	/// Only Y follows _playerAttach, while X and Z keep their values. Once _timer reaches
	/// animationLength, the end effect spawns and the agent, actor switching and controls return.
	/// </summary>
	public void Update(){
		if (_moving){
			if (_timer < animationLength){
				_timer += Time.deltaTime;
				_player.transform.position = new Vector3(_player.transform.position.x,_playerAttach.position.y,_player.transform.position.z);
				
				_scrub_1.Rotate(Vector3.up, _rotationSpeed*Time.deltaTime);
				_scrub_2.Rotate(Vector3.up, _rotationSpeed*Time.deltaTime);
				_scrub_3.Rotate(Vector3.up, _rotationSpeed*Time.deltaTime);
				_scrub_4.Rotate(Vector3.up, _rotationSpeed*Time.deltaTime);
			}else{
				fx.spawnFX("elevator_end_fx_spawner","player_attach_place_first_elevator_helper","elevator_end",false);
				_moving = false;
				_player.agent.enabled = true;
				Game.canSwitchActors = true;
				enable_controls();
			}
		}
	}
	
	public override void OnHit(float damage){
	}
	public override void OnDeath(){
	}
	
	/// <summary>
	/// Returns true when PlayerManager reports no available player for the lower level.
	/// </summary>
	private bool CharacterChangeRequired()
	{
		var ret = false;

		if (!PlayerManager.CheckPlayerAvailability("ch4_lower_kyallisar"))
		{
			ret = true;
		}

		return ret;
	}
	
	public override void OnInteract(){
		if (CharacterChangeRequired())
		{
			// forces character switch
			PlayerManager.CheckPlayerAvailability("ch4_lower_kyallisar", true);
			return;
		}
		
		if(is_enabled_player("carissa_meta")){
			switch_to_player("carissa_meta",true);
		}
		
		disable_save();
		// The controller is captured here so Update keeps moving the same one even if Game.player
		// changes.
		_player = Game.player;
		disable_controls();
		actor.movePlayerTo("player_attach_place_first_elevator_helper", OnMoveFinished, true, true);
		Game.canSwitchActors = false;
		
		_scrub_1 = Script.getHelper("first_elevator_scrub_1").transform;
		_scrub_2 = Script.getHelper("first_elevator_scrub_2").transform;
		_scrub_3 = Script.getHelper("first_elevator_scrub_3").transform;
		_scrub_4 = Script.getHelper("first_elevator_scrub_4").transform;
		
		_playerAttach = Script.getHelper("player_attach_place_first_elevator_helper").transform;
	}
	
	/// <summary>
	/// The agent stays off while Update writes the position, and Update's end branch re-enables it.
	/// </summary>
	public void OnMoveFinished(){
		Game.player.agent.enabled = false;
		playHelperAnimation("first_elevator_helper","down");
		_moving = true;
		_timer = 0;
		
		fx.spawnFX("elevator_start_fx_spawner","player_attach_place_first_elevator_helper","elevator_start",false);
		fx.spawnFX("elevator_loop_fx_spawner","player_attach_place_first_elevator_helper","elevator_loop",true);
		StartCoroutine(LoadLowerKya());
	}
	
	/// <summary>
	/// The load starts two seconds in, before the 5-second default animation ends.
	/// </summary>
	IEnumerator LoadLowerKya(){
		yield return new WaitForSeconds(2.0f);
		load_level("ch4_lower_kyallisar","ch4_lk_travelpoint_kyallisar_flag");
	}
}
