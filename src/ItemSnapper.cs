using System;
using UnityEngine;
using UnityEngine.AI;
using System.Collections.Generic;

public sealed class ItemSnapper : MonoBehaviour {
	public static ItemSnapper Instance;

	private bool m_canSnap = false;
	private int m_counter = 0;
	public int iterationCount = 10;
	private Vector3 m_itemPosition = new Vector3 ();
	private float m_maxValue = 0.0f;
	private float xValue = 0.0f;
	private float zValue = 0.0f;
	private Vector3 m_raycastOrigin = new Vector3 ();
	private int m_itCount = 0;
	private bool m_isValidNavmeshPoint = false;
	private bool m_occupied = false;
	private Vector3 m_dir = new Vector3 (0, -30, 0);
	private NavMeshHit m_hit;
	private Vector3 m_snapPosition = new Vector3 ();
	private Vector3 m_targetRay = new Vector3 ();
	private float m_offset = 1.0f;
	private int m_itemDropNavMeshAreaMask = -1;

	private void Awake () {
		Instance = this;

		// Returns -1 when no area is named "nogo". The mask then stays -1, which allows every
		// area.
		int nogoArea = NavMesh.GetAreaFromName ("nogo");

		if (nogoArea != -1) {
			// Clears only the nogo bit, so drops can still land on all other areas. For example,
			// area 3 gives -1 & ~8.
			m_itemDropNavMeshAreaMask = -1 & ~(1 << nogoArea);
		}
	}

	/// <summary>
	/// Searches rings of growing size around the drop point for a free navmesh cell and records the
	/// chosen cell as occupied. If the start point is more than 10 units from the navmesh, it
	/// returns spawnPos unchanged.
	/// </summary>
	public Vector3 CalculateDropPos (Vector3 spawnPos, Vector3 direction = new Vector3 ()) {
		//Get position of the monster death and check if targeted snapping position is occupied
		//You can also do this with a simple raycast from top and checking for any collider
		//Raycast is faster but without any math it would cause lot of items to appear on top of each other
		Vector3 dropPos;

		Vector3 finalHeightPos = new Vector3 ();
		Vector3 v3EmptyPos = new Vector3 ();

		if (NavMesh.SamplePosition (spawnPos, out m_hit, 10, m_itemDropNavMeshAreaMask)) {
			finalHeightPos = m_hit.position;
		} else {
			return spawnPos;
		}

		m_canSnap = false;
		m_counter = 1;
		m_itemPosition = finalHeightPos;
		// Rounds to whole units so the grid lines up with the rounded positions kept in
		// m_droppingItems.
		m_itemPosition.x = (float)Math.Round (m_itemPosition.x, MidpointRounding.AwayFromZero);
		m_itemPosition.z = (float)Math.Round (m_itemPosition.z, MidpointRounding.AwayFromZero);
		v3EmptyPos.x = m_itemPosition.x;
		v3EmptyPos.z = m_itemPosition.z;
		v3EmptyPos.y = m_itemPosition.y;

		//Setting iteration range
		while (!m_canSnap && m_counter < iterationCount) {
			// Ring n covers a (2n+1)x(2n+1) grid of cells m_offset apart. For example, n=2 checks
			// a 5x5 square from -2 to +2 around the drop point.
			m_maxValue = m_offset * m_counter;
			xValue = m_itemPosition.x - m_maxValue;
			// The counter starts at 1 and stops below iterationCount, so the default of 10
			// searches rings 1 to 9.
			m_itCount = m_counter * 2 + 1;

			for (int ite = 0; ite < m_itCount; ite++) {
				zValue = m_itemPosition.z - m_maxValue;

				for (int itee = 0; itee < m_itCount; itee++) {
					// Interior cells were already covered by smaller rings. Only the border of
					// each ring is tested.
					if (ite != 0 && ite != m_itCount - 1 && itee != 0 && itee != m_itCount - 1) {
						//Skipping already checked positions from previous iterations
						zValue += m_offset;
						continue;
					} else {
						//Raycasting each targeted (and not occupied) position in navmesh, if it's hit, snap item to position
						//Also checking if target is "behind" character to prioritize positions in projectile direction
						m_raycastOrigin = new Vector3 (xValue, m_itemPosition.y + 2.5f, zValue);

						// A zero direction turns the filter off, so every side of the drop point
						// is allowed.
						if (direction != new Vector3 ()) {
							Vector3 valueWithZeroDifference = (m_raycastOrigin - m_itemPosition);
							Vector3 projectedDirection = Vector3.ProjectOnPlane (direction, Vector3.up);
							Vector3 projectedValueWithDifferences = Vector3.ProjectOnPlane (valueWithZeroDifference, Vector3.up);
							float checkDotValue = Vector3.Dot (projectedDirection, projectedValueWithDifferences);

							//Skipping all the process if item is in directionally opposite direction
							if (checkDotValue < 0) {
								zValue += m_offset;
								continue;
							}
						}
							
						v3EmptyPos.x = xValue;
						v3EmptyPos.z = zValue;
						m_isValidNavmeshPoint = false;
						m_occupied = false;

						m_targetRay = new Vector3 (xValue, finalHeightPos.y, zValue);

						//Ensuring target exists in navmesh
						if (NavMesh.SamplePosition (m_targetRay, out m_hit, 0.2f, m_itemDropNavMeshAreaMask)) {
							m_targetRay = m_hit.position;
						} 

						//Raycasting from death position to pretended position, if hit, then there's a obstacle between, invalidate point
						bool hit = NavMesh.Raycast (finalHeightPos, m_targetRay, out m_hit, m_itemDropNavMeshAreaMask);

						if (hit) {
							m_isValidNavmeshPoint = false;
						} else {
							//Checking if point is valid (has no infinity or NaN values)
							Vector3 hitPos = m_hit.position;
							if (Single.IsInfinity (hitPos.x) || Single.IsNegativeInfinity (m_hit.position.x) || Single.IsNaN (m_hit.position.x) ||
								Single.IsInfinity (m_hit.position.y) || Single.IsNegativeInfinity (m_hit.position.y) || Single.IsNaN (m_hit.position.y) ||
								Single.IsInfinity (m_hit.position.z) || Single.IsNegativeInfinity (m_hit.position.z) || Single.IsNaN (m_hit.position.z))
							{
								m_isValidNavmeshPoint = false;
							} else {
								//Checking if there's any dropped item already exists in pretended position
								for (int iter = 0; iter < m_droppingItems.Count; iter++) {
									// A cell counts as taken if an earlier drop lies within
									// m_offset of it.
									if (Vector3.Distance (m_hit.position, m_droppingItems [iter]) < m_offset) {
										m_occupied = true;
										break;
									}
								}

								//Raycasting in previously detected targeted position to prevent item from floating into the air
								if (!m_occupied) {
									m_isValidNavmeshPoint = true;
									m_raycastOrigin = m_hit.position;
									m_raycastOrigin.y = m_raycastOrigin.y + 2;

								} else {
									m_isValidNavmeshPoint = false;
								}
							}
						}

						//If position is free, and is a valid navmesh point, then set snapping position to it
						if (!m_occupied && m_isValidNavmeshPoint) {
							m_canSnap = true; //Breaking all iterations
							m_snapPosition = m_hit.position;
							// Leaves only the inner loop; m_canSnap then breaks the outer two
							// loops.
							break;
						} else {
							zValue += m_offset;
						}
					}
				}

				if (m_canSnap) {
					break;
				}

				xValue += m_offset;
			}
			m_counter++;
		}

		if (m_canSnap) {
			//If position is free, move directly there
			dropPos = m_snapPosition;
			// Only snapped positions are recorded. A fallback drop at finalHeightPos is not added
			// to the list.
			AddDroppedItem (m_snapPosition);
		} else {
			//If not, just leave it in death position
			m_snapPosition = finalHeightPos;
			dropPos = finalHeightPos;
		}

		return dropPos;
	}

	private List<Vector3> m_droppingItems = new List<Vector3>();

	public void AddDroppedItem (Vector3 dropPos) {
		Vector3 roundedPos = dropPos;
		// Stores every axis rounded, including y. RemoveDroppedItem must round in the same way to
		// find the entry.
		roundedPos.x = (float)Math.Round (dropPos.x, MidpointRounding.AwayFromZero);
		roundedPos.y = (float)Math.Round (dropPos.y, MidpointRounding.AwayFromZero);
		roundedPos.z = (float)Math.Round (dropPos.z, MidpointRounding.AwayFromZero);

		m_droppingItems.Add (roundedPos);
	}

	/// <summary>
	/// Removes only the first entry that matches. Positions that are not in the list are ignored.
	/// </summary>
	public void RemoveDroppedItem (Vector3 dropPos) {
		bool removed = false;
		int index = 0;
		for (int iter = 0; iter < m_droppingItems.Count; iter++) {
			if (m_droppingItems [iter].x == (float)System.Math.Round (dropPos.x, MidpointRounding.AwayFromZero)
				&& m_droppingItems [iter].y == (float)System.Math.Round (dropPos.y, MidpointRounding.AwayFromZero)
				&& m_droppingItems [iter].z == (float)System.Math.Round (dropPos.z, MidpointRounding.AwayFromZero)) {
				removed = true;
				index = iter;
				break;
			}
		}

		if (removed) {
			m_droppingItems.RemoveAt (index);
		}
	}

}
