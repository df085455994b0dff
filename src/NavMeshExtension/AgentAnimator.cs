/*
 * Drives an Animator from the sibling NavMeshAgent on each animation move. Speed gets the agent's
 * actual speed. Direction gets the heading of the desired velocity relative to the facing, in
 * degrees, damped over 0.15 seconds.
 */
using UnityEngine;
using UnityEngine.AI;

namespace NavMeshExtension
{
	public class AgentAnimator : MonoBehaviour
	{
		NavMeshAgent nAgent;
		Animator animator;

		void Start()
		{
			animator = GetComponentInChildren<Animator>();
			nAgent = GetComponent<NavMeshAgent>();
		}

		void OnAnimatorMove()
		{
			float velocity = 0f;
			float angularVelocity = 0f;

			velocity = nAgent.velocity.magnitude;
			Vector3 localVelocity = Quaternion.Inverse(transform.rotation) * nAgent.desiredVelocity;
			angularVelocity = Mathf.Atan2(localVelocity.x, localVelocity.z) * 180.0f / 3.141590f;
			animator.SetFloat("Speed", velocity);

			animator.SetFloat("Direction", angularVelocity, 0.15f, Time.deltaTime);
		}
	}
}
