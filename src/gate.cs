/*
 * Drives a gate. open and close toggle its NavMeshObstacle and fire matching triggers on the child
 * animators, and m_isOpen records the state. On load, an open gate is snapped straight to the end
 * of its open animation.
 */
using UnityEngine;
using UnityEngine.AI;

// Object
// Script Name: gate
//
// Functions
//	open()			opens the door
//	close()			closes the door
//

public class gate : ObjectScript 
{
	protected bool m_isOpen = false;

	public override void OnInteract()
	{
	}

	public void open()
	{
        // With the obstacle off, nav agents can path through the gateway; close turns it back on.
        GetComponent<NavMeshObstacle>().enabled = false;
        // Both open and close turn interaction off, so after either call the gate is no longer
        // interactable.
        Script.obj.makeInteractable(uniqueName, false);

		Script.fx.playFX("sound/fx_gate_open", transform);

        Animator[] myAnimators = GetComponentsInChildren<Animator>();
        for(int i = 0; i < myAnimators.Length; i++)
        {
            myAnimators[i].SetTrigger("open");
        }

		m_isOpen = true;
	}

	public void close()
	{
        GetComponent<NavMeshObstacle>().enabled = true;
        Script.obj.makeInteractable(uniqueName, false);

        Animator[] myAnimators = GetComponentsInChildren<Animator>();
        for (int i = 0; i < myAnimators.Length; i++)
        {
            myAnimators[i].SetTrigger("close");
        }
        m_isOpen = false;
	}


	public override void OnHit(float damage)
	{		
	}


	public override void OnDeath()
	{
        Script.spawn.spawnItem("gold", 10, transform.position + new Vector3(0f, 2f, 0f), true);
        Script.spawn.spawnItem("blood", 2, transform.position + new Vector3(0f, 2f, 0f), true);
	}

	//----------------------------------------------------------------
	// Deserialization
	//----------------------------------------------------------------
	public override bool Deserialize(ref SaveList data)
	{
		if (!base.Deserialize(ref data))
			return false;

		if (m_isOpen)
		{
			// An animator on an inactive object does not play, so the object is activated for the
			// snap and its earlier active state is restored afterwards.
			bool isActive = gameObject.activeSelf;
			gameObject.SetActive (true);

            Animator[] animators = GetComponentsInChildren<Animator>();
            foreach (Animator animator in animators)
            {
                animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
                animator.gameObject.SetActive(true);
                // Playing layer 0 at normalized time 1 jumps to the last frame of the open state,
                // and AlwaysAnimate applies that pose even off screen.
                animator.Play("open", 0, 1f);
            }

			gameObject.SetActive (isActive);
            Game.SetXRayEnabled(gameObject, false);
		}
		return true;
	}
}
