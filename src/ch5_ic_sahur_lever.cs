/*
 * Resets every linked Sahur tile and clears the shared pressed-letter list, both when the level
 * starts and each time the lever is used. This gives the floor puzzle a fresh attempt.
 */
using UnityEngine;

public class ch5_ic_sahur_lever : ObjectScript
{
	public ch5_ic_sahur_tile[] tiles;

	public override void Start()
	{
		base.Start();
		ResetPuzzle();
	}

	public override void OnDeath()
	{
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnInteract()
	{
		ResetPuzzle();
	}

	private void ResetPuzzle()
	{
		for (int i = 0; i < tiles.Length; i++)
		{
			tiles[i].Reset();
		}
		ch5_ic_sahur_tile.triggeredTiles.Clear();
	}
}
