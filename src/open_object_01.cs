/*
 * Opens a container: interaction plays the open animation and turns off interaction, using the
 * ObjectController found on this object, and turns off x-ray. Half a second later it drops one of
 * each of three item paths. m_isOpen is saved and loaded after the base data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// Object
// Script Name: open_object_01
//

public class open_object_01 : ObjectScript
{
	protected bool m_isOpen = false;

	public override void OnInteract()
	{
        GetComponentInChildren<ObjectAnimator>().PlayAnimation("open", true);
        Script.obj.makeInteractable(GetComponent<ObjectController>(), false);

        // Run on this component, so deactivating the object within 0.5 seconds stops the coroutine
        // before any item drops.
        base.StartCoroutine (vyhodItemy (0.5f));

        // Set before the drop, so a save made during the delay already records the container as
        // open.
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

        // At the origin facing +Z, the items spawn at (0, 0.5, 1), one unit ahead and half a unit
        // up.
        Vector3 pos = transform.position + transform.forward.normalized * 1f;
        pos.y += 0.5f;
        Script.spawn.spawnItem("items/slot_body/armor_t1_cloth_01", 1, pos, true);
        Script.spawn.spawnItem("items/slot_cloak/cloak_01", 1, pos, true);
        Script.spawn.spawnItem("items/slot_mainhand/axe_t1_1h", 1, pos, true);
    }

	//----------------------------------------------------------------
	// Serialization
	//----------------------------------------------------------------
    public override bool Serialize(ref SaveList data)
    {
        if (!base.Serialize(ref data))
            return false;

        SerializationStorage sc = new SerializationStorage();
        // Written after the base block, which is the order Deserialize expects when reading back.
        sc.set<bool>("isOpen", m_isOpen);

        return Serialization.Serialize(sc, ref data);
    }

	//----------------------------------------------------------------
	// Deserialization
	//----------------------------------------------------------------
	public override bool Deserialize(ref SaveList data)
	{
		// If the base data fails to load, the method returns false before its own storage block is
		// read.
		if (!base.Deserialize(ref data))
			return false;

        SerializationStorage sc = Serialization.Deserialize<SerializationStorage>(ref data);

		// A null storage block returns false and leaves m_isOpen as it was.
		if (sc != null) 
		{
		    m_isOpen = sc.get<bool>("isOpen");

            return true;
        }
        return false;
	}
}
