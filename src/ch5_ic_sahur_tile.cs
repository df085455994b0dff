/*
 * A floor tile for a letter puzzle. An actor stepping on a raised tile lowers it, lights its
 * letter and appends its tileType to a list shared by all tiles. When the list is exactly S, A, H,
 * U, R, the puzzle is marked complete once, the treasure becomes interactable and a short camera
 * sequence opens it. Actors on the tile are tracked, and the tile rises when the last of them
 * dies.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ch5_ic_sahur_tile : Trigger
{
	public string tileType = string.Empty;

	public ObjectAnimator tileAnimator;

	public MeshRenderer letter;

	public Material defaultMat;

	public Material shinyMat;

	/// <summary>
	/// Holds letters in press order and is shared by every tile. Only the lever clears it, so after
	/// a wrong press like S, H the list cannot match until a reset.
	/// </summary>
	public static List<string> triggeredTiles = new List<string>();

	private bool m_isDown;

	/// <summary>
	/// Actors counted on this tile. OnTriggerExit leaves them in; only death removes them.
	/// </summary>
	private HashSet<RPGActor> m_actorOnTile = new HashSet<RPGActor>();

	private readonly string[] m_rightOrder = new string[5] { "S", "A", "H", "U", "R" };

	private void SetLetterMatShiny(bool shiny)
	{
		letter.material = (shiny ? shinyMat : defaultMat);
	}

	public void OnTriggerEnter(Collider col)
	{
		RPGActor component = col.GetComponent<RPGActor>();
		if (component)
		{
			// A tile that is already down does not add its letter again, so each tile adds at most
			// one letter per reset.
			if (tileAnimator && !m_isDown && !Game.isDreamworld)
			{
				Script.fx.spawnFX("fx_tile_down_spawner", base.gameObject.name, false);
				tileAnimator.PlayAnimation("down", true);
				m_isDown = true;
				triggeredTiles.Add(tileType);
				SetLetterMatShiny(true);
			}
			// SequenceEqual checks both count and order, so a sixth letter also fails. Helper
			// state 2 stops the reward from firing twice.
			if (triggeredTiles.ToArray().SequenceEqual(m_rightOrder) && Script.quest.getQuestHelperState("ic_sahur_completed") != 2)
			{
				Script.quest.setQuestHelperState("ic_sahur_completed", 2);
				Script.obj.makeInteractable("sahur_treasure", true);
				Game.DoCoroutine(PuzzleFinishedCS());
			}
			m_actorOnTile.Add(component);
			// Removing the handler before adding it keeps a single RemoveActor subscription when
			// the same actor enters again.
			component.onDeathDelegateSource -= RemoveActor;
			component.onDeathDelegateSource += RemoveActor;
		}
	}

	private IEnumerator PuzzleFinishedCS()
	{
		Script.camera.cameraTransition("sahur_gate_helper", 1f, 2f, 1f, 0.01f, true, false, true, IsometricCamera.TransitionMode.Default, IsometricCamera.TransitionFlags.HandyCamEffect);
		yield return new WaitForSeconds(1f);
		Script.playHelperAnimation("sahurs_treasure_helper", "open");
		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// Leaves m_actorOnTile and triggeredTiles untouched; the lever clears the shared list itself.
	/// </summary>
	public void Reset()
	{
		if (m_isDown)
		{
			tileAnimator.PlayAnimation("up", true);
			Script.fx.spawnFX("fx_tile_up_spawner", base.gameObject.name, false);
		}
		m_isDown = false;
		SetLetterMatShiny(false);
	}

	public void OnTriggerExit(Collider col)
	{
	}

	public void RemoveActor(Actor actor)
	{
		m_actorOnTile.Remove(actor as RPGActor);
		actor.onDeathDelegateSource -= RemoveActor;
		// Raises the tile once the last tracked actor has died. The letter stays in triggeredTiles
		// and keeps its shiny material.
		if (tileAnimator && m_isDown && m_actorOnTile.Count == 0)
		{
			tileAnimator.PlayAnimation("up", true);
			m_isDown = false;
		}
	}
}
