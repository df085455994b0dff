/*
 * Opens a container: interaction plays the open animation and turns off interaction and x-ray.
 * Half a second later it drops 10 gold and 2 blood in front of the container. m_isOpen is saved
 * and loaded after the base data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Object
// Script Name: open_object
//

public class open_object : ObjectScript
{
	protected bool m_isOpen = false;

	public override void OnInteract()
	{
        GetComponentInChildren<ObjectAnimator>().PlayAnimation("open", true);
        Script.obj.makeInteractable(m_object, false);

        // The coroutine runs on this component, so deactivating the object within the 0.5 seconds
        // stops the drop.
        base.StartCoroutine (vyhodItemy (0.5f));

        // The flag is set right away, so a save taken during the wait records the object as open.
        m_isOpen = true;
        Game.SetXRayEnabled(base.gameObject, false);
	}

	public override void OnHit(float damage)
	{
	}

	public override void OnDeath()
	{
	}

    public IEnumerator vyhodItemy(float delay)
    {
        yield return new WaitForSeconds(delay);

        // The drop lands one unit along the facing and half a unit up: at the origin, facing +Z,
        // that is (0, 0.5, 1).
        Vector3 pos = transform.position + transform.forward.normalized * 1f;
        pos.y += 0.5f;
        Script.spawn.spawnItem("gold", 10, pos, true);
        Script.spawn.spawnItem("blood", 2, pos, true);
    }

	//----------------------------------------------------------------
	// Serialization
	//----------------------------------------------------------------
    public override bool Serialize(ref SaveList data)
    {
        if (!base.Serialize(ref data))
            return false;

        SerializationStorage sc = new SerializationStorage();
        // The flag is written after the base data, in the same order Deserialize reads it back.
        sc.set<bool>("isOpen", m_isOpen);

        return Serialization.Serialize(sc, ref data);
    }

	//----------------------------------------------------------------
	// Deserialization
	//----------------------------------------------------------------
	public override bool Deserialize(ref SaveList data)
	{
		if (!base.Deserialize(ref data))
			return false;

        SerializationStorage sc = Serialization.Deserialize<SerializationStorage>(ref data);

		// With no storage block, Deserialize reports failure and m_isOpen keeps its prior value.
		if (sc != null) 
		{
		    m_isOpen = sc.get<bool>("isOpen");

            return true;
        }
        return false;
	}
}
