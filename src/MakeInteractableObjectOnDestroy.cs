/*
 * Locks a named object or actor at Start and unlocks it after this object dies. With isObject set,
 * the target is an ObjectController made non-interactable, or non-attackable when
 * makeAlsoAttackable is set, and its collider can also be disabled. Otherwise the name is treated
 * as an actor and toggled attackable. OnDeath waits delay seconds, restores the same flags and
 * resets input.
 */
using UnityEngine;
using System.Collections;

public class MakeInteractableObjectOnDestroy : ObjectScript {
	public string uniqueNameToMakeInteractable = string.Empty;
	public bool makeNotInteractableOnStart = true;
	public bool makeAlsoAttackable = false;
	public bool disableCollider = false;
	public bool isObject = true;
	public float delay = 1f;

	public override void Start () {
		base.Start();
		if (isObject) {
			// Skipped when this object is already dead at Start, so a destroyed source does not
			// lock the target again.
			if (makeNotInteractableOnStart && !m_object.isDead) {
				ObjectController o = Script.obj.getObject( uniqueNameToMakeInteractable );
				if (o) {
					if (!makeAlsoAttackable) {
						Script.obj.makeInteractable (o, false);
					}
					else {
						Script.obj.makeAttackable (o.uniqueName, false);
					}
					if (disableCollider) {
						o.actorCollider.enabled = false;
					}
				}
			}
		}
		else {
			if (makeNotInteractableOnStart) {
				Script.actor.makeAttackable( uniqueNameToMakeInteractable, false );
			}
		}
	}

	public IEnumerator Destroyed() {
		yield return new WaitForSeconds( this.delay );
		if (this.isObject) {
			ObjectController o = Script.obj.getObject( this.uniqueNameToMakeInteractable );
			if (o) {
				if (!makeAlsoAttackable) {
					Script.obj.makeInteractable( o, true );
				}
				else {
					Script.obj.makeAttackable( o.uniqueName, true );
				}
				if (disableCollider) {
					o.actorCollider.enabled = true;
				}
			}
		}
		else {
			Script.actor.makeAttackable( uniqueNameToMakeInteractable, true );
		}
		VInput.ResetInput();
	}

	public override void OnDeath ()
	{
		Game.DoCoroutine (Destroyed ());
	}

	public override void OnHit (float damage) {}

	public override void OnInteract() {}
}
