/*
 * Cached once in Start, the player's transform is copied to this object's position every frame
 * while it still exists.
 */
using UnityEngine;

public class ch4_kya_cloth_collision_follow : MonoBehaviour
{
	Transform _player;
	
	void Start ()
	{
		_player = Game.player.transform;
	}
	
	void Update ()
	{
		if ((bool)_player)
		{
			transform.position = _player.position;
		}
	}
}
