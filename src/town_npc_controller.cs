/*
 * Makes a town NPC wander: DoMoveIdle plays idle for a random time, then walks either to a random
 * navmesh point near the start position or alternately to pointA and pointB. OnMoveFinished stops
 * the agent, sometimes plays a bored idle, and starts the loop again. Update stops the loop while
 * a dialogue runs and restarts it afterwards, and turns the standing NPC back to its starting
 * direction. Interacting stops the loop and turns the NPC to face the player.
 */
using UnityEngine;
using System.Collections;

public class town_npc_controller : ActorScript
{
	public enum MoveType{InAreaRandom, PointToPoint};
	public MoveType moveType = MoveType.PointToPoint;
	[ShowWhen("moveType", ShowWhenAttribute.Condition.Equals, (int)MoveType.InAreaRandom)]
	public RandomFloat moveRange;
	[ShowWhen("moveType", ShowWhenAttribute.Condition.Equals, (int)MoveType.PointToPoint)]
	public GameObject pointA;
	[ShowWhen("moveType", ShowWhenAttribute.Condition.Equals, (int)MoveType.PointToPoint)]
	public GameObject pointB;

	public RandomFloat idleDuration;
	
	public bool faceStartingDirectionOnEnd = true;
	public bool facePlayerOnInteract = true;
	[Range(0f, 100f)]
	public float boredAnimationChance = 50f;

	
	private AIController	m_ai;
	private int				m_point = 0;
    private bool			m_active = false;
	private bool			m_overrideFace = false;
	
    public override void Awake()
	{
		base.Awake();
		m_ai =  GetComponent<AIController>();
	}
	
    public override void Start()
	{
		base.Start();
		// 1 makes pointA the first target; after that the targets alternate A, B, A.
		m_point = 1;
		StartCoroutine(DoMoveIdle());
	}

	private void Update()
	{
		if(faceStartingDirectionOnEnd && m_ai && !Script.dialogue.isDialogue && !m_overrideFace)
		{
			// The NPC is turned back only while its agent is not moving, so it does not fight the
			// walking direction.
			if(m_ai.agent.velocity.sqrMagnitude <= 0f)
			    m_ai.Face2D(m_ai.startDirection);
		}

		// The override lasts for a single Update, so the turn toward the player made in OnInteract
		// is not undone in that same frame.
		if(m_overrideFace)
			m_overrideFace = false;

		if(Script.dialogue.isDialogue)
		{
			if(m_active)
			{
				m_active = false;
				StopAllCoroutines();
			}
		}
		else
		{
			// DoMoveIdle sets m_active before its first yield, so the loop is restarted only once.
			if(!m_active)
				StartCoroutine(DoMoveIdle());
		}
	}

	IEnumerator DoMoveIdle()
	{
		m_active = true;

		m_ai.SetAnimatorTrigger("idle");

		yield return new WaitForSeconds(idleDuration.Randomize());

		Vector3 finalDestination = Vector3.zero;

		switch(moveType)
		{
			case MoveType.InAreaRandom:
				// In this mode, moveRange.from and moveRange.to bound the distance from
				// startPosition.
				finalDestination = UnityUtils.GetPointOnNavMeshOrEdge(m_ai.startPosition, moveRange.from, moveRange.to);
			break;

			case MoveType.PointToPoint:
				finalDestination = m_point == 1 ? pointA.transform.position : pointB.transform.position;
				m_point++;
				if(m_point > 2)
				m_point = 1;
			break;
		}

		Script.actor.moveActorTo(m_ai, finalDestination, OnMoveFinished);
	}

	void OnMoveFinished()
	{	
		m_ai.moveToFinishedAction = null;
		m_ai.manualMoveToDestination = false;
		m_ai.agent.Stop();
		m_ai.agent.velocity = Vector3.zero;

		// Random.Range with ints returns 0 to 100, so a chance of 50 plays the animation on 50 of
		// 101 values. A chance of 100 always plays it and 0 never does.
		if(Random.Range(0, 101) < boredAnimationChance || boredAnimationChance == 100f)
		{
			if(boredAnimationChance != 0f)
				m_ai.PlayCustomIdleAnimation(4);
		}

		StartCoroutine(DoMoveIdle());
	}

    public override void OnInteract()
    {
		// This only acts while the loop is running. Afterwards, Update restarts the loop once no
		// dialogue is active.
		if(facePlayerOnInteract && m_active)
		{
			m_point = 1;
			m_active = false;
			m_ai.manualMoveToDestination = false;
			m_ai.agent.Stop();
			m_ai.agent.velocity = Vector3.zero;
			m_ai.Face2DInstantly((Game.player.transform.position - transform.position).normalized);
			m_overrideFace = true;
			StopAllCoroutines();
		}
    }

    public override void OnHit(float damage) {}
    public override void OnDeath() {}
}
