/*
 * Moves a trap between randomly chosen movePoints and pauses at each one. Update works as a small
 * state machine: with no target it counts m_timer down and then picks a point; with a target it
 * steps toward it until it is within stopDistance, then clears the target and draws a random pause
 * from nextPointDelay.
 */
using UnityEngine;
using System;

public class ch5_rsm_ice_vortex : TrapController
{
	[Header("Vortex Settings")]
	public float moveSpeed = 2f;
	public float stopDistance = 1f;
	public Transform[] movePoints;
	public Vector2 nextPointDelay;
	private Transform m_currentMovePoint;
	private float m_timer;
	private int m_currentPointId = -1;
	private Vector3 m_dir;
	
	public override void Update()
	{
		base.Update();
		if(m_currentMovePoint == null)
		{
			if(m_timer > 0f)
			{
				m_timer -= Time.deltaTime;
			}
			else
			{
				MoveToNextPoint();
			}
		}
		else if(Vector3.Distance(transform.position, m_currentMovePoint.position) <= stopDistance)
		{
			m_currentMovePoint = null;
			m_timer = UnityEngine.Random.Range(nextPointDelay.x, nextPointDelay.y);
		}
		else
		{
			UpdateMovement();
		}
	}
	
	private void UpdateMovement()
	{
		transform.position += m_dir * Time.deltaTime * moveSpeed;
	}
	
	private void MoveToNextPoint()
	{
		int[] movePointIds = Utils.TakeRandomInts(1, 0, movePoints.Length, new int[] {m_currentPointId});
		m_currentPointId = movePointIds[0];
		m_currentMovePoint = movePoints[movePointIds[0]];
		// The direction is fixed here, so travel is a straight line at moveSpeed units per second.
		m_dir = m_currentMovePoint.position - transform.position;
		m_dir.Normalize();
	}
}
