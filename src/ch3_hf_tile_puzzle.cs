using UnityEngine;
using System.Collections;

public class ch3_hf_tile_puzzle : Trigger
{
	public enum TileType
	{
		EMPTY,
		I,
		II,
		III
	}

	public TileType type;
	private ObjectAnimator m_animator;
	private ObjectAnimator[] m_doorAnimators;
	private GameObject m_light;
	private bool m_playerInside = false;
	private bool m_boulderInside = false;
	/// <summary>
	/// Initialize runs from Start or OnWorldChange, whichever comes first.
	/// </summary>
	[System.NonSerialized]
	private bool _initialized = false;

	public override void Start()
	{
		base.Start();
		if (!_initialized) {
			Initialize ();
		}
	}

	public void OnTriggerEnter(Collider col)
	{
	    PushableObstacle bo = col.gameObject.GetComponent<PushableObstacle>();
		if(bo || IsPlayerTag(col))
		{
			// Returning here leaves both inside flags unchanged; OnWorldChange clears the player
			// flag instead.
			if(Game.isDreamworld)
			{
				return;
			}
			if(IsPlayerTag(col))
			{
				if(m_playerInside)
				{
					return;
				}
				m_playerInside = true;
			}
			else if(bo) 
			{
				if(m_boulderInside)
				{
					return;
				}
				m_boulderInside = true;
			}
			// Only a lone occupant presses the tile: if the player steps on while an obstacle
			// already sits there, both flags are true and nothing happens.
			if((m_playerInside && !m_boulderInside) || (!m_playerInside && m_boulderInside) )
			{
				m_animator.PlayAnimation("down", true);
				Script.fx.spawnFX("sfx_stone_tile_down_spawner", gameObject.transform.position, Quaternion.identity);
				switch (type)
				{
				case TileType.I:
					int i = Script.quest.getQuestHelperState("hf_tile_puzzle_i");
					// A counter moves only inside its live range, so a value of 10, or one never
					// set to 1, ignores presses. For type I, the counter goes 1 to 2 on one
					// pressed tile and 2 to 3 on a second, which starts RollBoulder1.
					if(i == 1 || i == 2)
					{
						i++;
						Script.quest.setQuestHelperState("hf_tile_puzzle_i", i);
					}
					if(i == 3)
					{
						Game.DoCoroutine(RollBoulder1(0.3f));
						Script.quest.setQuestHelperState("hf_tile_puzzle_i", 10);
					}
					break;
				case TileType.II:
					int j = Script.quest.getQuestHelperState("hf_tile_puzzle_ii");
					if(j == 1 || j == 2 || j == 3)
					{
						j++;
						Script.quest.setQuestHelperState("hf_tile_puzzle_ii", j);
					}
					if(j == 4)
					{
						Game.DoCoroutine(RollBoulder2(0.3f));
						Script.quest.setQuestHelperState("hf_tile_puzzle_ii", 10);
					}
					break;
				case TileType.III:
					int k = Script.quest.getQuestHelperState("hf_tile_puzzle_iii");
					if(k == 1 || k == 2 || k == 3 || k == 4)
					{
						k++;
						Script.quest.setQuestHelperState("hf_tile_puzzle_iii", k);
					}
					if(k == 5)
					{
						Game.DoCoroutine(OpenDoorCo(0.3f));
						Script.quest.setQuestHelperState("hf_tile_puzzle_iii", 10);
					}
					break;
				}
			}
		}
	}

	public void OnTriggerExit(Collider col)
	{
	    PushableObstacle bo = col.gameObject.GetComponent<PushableObstacle>();
		if(IsPlayerTag(col) || bo)
		{
			if(Game.isDreamworld)
			{
				return;
			}
			if(IsPlayerTag(col))
			{
				m_playerInside = false;
			}
			else if(bo) 
			{
				m_boulderInside = false;
			}
			// The tile rises only once both occupants have left.
			if(!m_playerInside && !m_boulderInside)
			{
				m_animator.PlayAnimation("up", true);
				Script.fx.spawnFX("sfx_stone_tile_up_spawner", gameObject.transform.position, Quaternion.identity);
				switch (type)
				{
				case TileType.I:
					int i = Script.quest.getQuestHelperState("hf_tile_puzzle_i");
					// A release steps the counter back down, never below 1 and never from the
					// finishing value or 10; for type II, a release at 3 gives 2.
					if(i == 2)
					{
						Script.quest.setQuestHelperState("hf_tile_puzzle_i", 1);
					}
					break;
				case TileType.II:
					int j = Script.quest.getQuestHelperState("hf_tile_puzzle_ii");
					if(j == 2 || j == 3)
					{
						j--;
						Script.quest.setQuestHelperState("hf_tile_puzzle_ii", j);
					}
					break;
				case TileType.III:
					int k = Script.quest.getQuestHelperState("hf_tile_puzzle_iii");
					if(k == 2 || k == 3 || k == 4)
					{
						k--;
						Script.quest.setQuestHelperState("hf_tile_puzzle_iii", k);
					}
					break;
				}
			}
		}
	}

	public override void OnWorldChange(WorldType worldType)
	{
		if (!_initialized) {
			Initialize ();			
		}

		if (worldType == WorldType.DREAMWORLD) {
			// Exit events are ignored in the dreamworld, so a player standing alone on the tile is
			// treated as stepping off now, with the same counter rollback as OnTriggerExit. A tile
			// holding an obstacle stays down.
			if (m_playerInside && !m_boulderInside) {
				m_playerInside = false;
				if (m_animator != null) {
					m_animator.PlayAnimation ("up", true);
				}
				Script.fx.spawnFX ("sfx_stone_tile_up_spawner", gameObject.transform.position, Quaternion.identity);
				switch (type) {
				case TileType.I:
					int i = Script.quest.getQuestHelperState ("hf_tile_puzzle_i");
					if (i == 2) {
						Script.quest.setQuestHelperState ("hf_tile_puzzle_i", 1);
					}
					break;
				case TileType.II:
					int j = Script.quest.getQuestHelperState ("hf_tile_puzzle_ii");
					if (j == 2 || j == 3) {
						j--;
						Script.quest.setQuestHelperState ("hf_tile_puzzle_ii", j);
					}
					break;
				case TileType.III:
					int k = Script.quest.getQuestHelperState ("hf_tile_puzzle_iii");
					if (k == 2 || k == 3 || k == 4) {
						k--;
						Script.quest.setQuestHelperState ("hf_tile_puzzle_iii", k);
					}
					break;
				}
			}
		}
	}

	public IEnumerator RollBoulder1(float delay)
	{
		Script.enableHelper("boulder_mesh_1_helper", true);
		// The camera holds for delay + 2.7 seconds, the same span as the waits below (3.0 seconds
		// with the 0.3 passed in).
		Script.camera.cameraTransition("boulder_mesh_1_helper", 1f, delay + 1.7f + 1f, 1f, 4f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(delay);
		Script.playHelperAnimation("boulder_door_01", "open");
		Script.fx.spawnFX("fx_stairs_stone_slideout", "boulder_door_01", false);
		yield return new WaitForSeconds(1.7f);
		ObjectAnimator[] anims = Script.getHelper("boulder_1_animator").GetComponents<ObjectAnimator>();
		foreach(ObjectAnimator o in anims)
		{
			o.PlayAnimation("go", true);
		}
		yield return new WaitForSeconds(1f);
		// After the roll animation the real rolling boulder is shown, and the "_fake" object and
		// the camera target helper are hidden.
		Script.enableHelper("rolling_boulder_1", true);
		Script.enableHelper("rolling_boulder_1_fake", false);
		Script.enableHelper("boulder_mesh_1_helper", false);
	}

	public IEnumerator RollBoulder2(float delay)
	{
		Script.enableHelper("boulder_mesh_2_helper", true);
		Script.camera.cameraTransition("boulder_mesh_2_helper", 1f, delay + 1.7f + 1f, 1f, 4f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(delay + 1f);
		Script.playHelperAnimation("boulder_door_02", "open");
		Script.fx.spawnFX("fx_stairs_stone_slideout", "boulder_door_02", false);
		yield return new WaitForSeconds(1.7f);
		ObjectAnimator[] anims = Script.getHelper("boulder_2_animator").GetComponents<ObjectAnimator>();
		foreach(ObjectAnimator o in anims)
		{
			o.PlayAnimation("go", true);
		}
		yield return new WaitForSeconds(1f);
		Script.enableHelper("rolling_boulder_2", true);
		Script.enableHelper("rolling_boulder_2_fake", false);
		Script.enableHelper("boulder_mesh_2_helper", false);
	}

	public IEnumerator OpenDoorCo(float delay)
	{
		Script.camera.cameraTransition("ch3_hid_travelpoint_boss", 0.5f, delay + 2f, 0.5f, 4f, false, false, false, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(delay);
		foreach(ObjectAnimator o in m_doorAnimators)
		{
			o.PlayAnimation("open", true);
		}
		Script.fx.spawnFX("fx_stairs_stone_slideout", "fx_stairs_stone_slideout", false);
		yield return new WaitForSeconds(0.8f);
		// The door light comes on only after the door has been opening for 0.8 seconds.
		m_light.SetActive(true);
		Script.obj.makeInteractable("ch3_hid_travelpoint_boss", true);
	}

	private void Initialize()
	{
		if (!_initialized) {
			m_animator = gameObject.GetComponent<ObjectAnimator> ();
			m_light = Script.getHelper ("ch3_door_boss_light").gameObject;
			m_doorAnimators = Script.getHelper ("ch3_boss_door").gameObject.GetComponents<ObjectAnimator> ();
			// The light is hidden only while the type III counter is below 5, so once the puzzle
			// is done (counter 10) it is left as placed.
			if (Script.quest.getQuestHelperState ("hf_tile_puzzle_iii") < 5) {
				m_light.SetActive (false);
			}
			_initialized = true;
		}
	}
}
