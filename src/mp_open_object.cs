/*
 * Openable container. Interacting plays its "open" animation, makes it non-interactable and turns
 * off its x-ray display. Half a second later it spawns three fixed items one unit in front of it
 * and half a unit up. Only the open flag is saved, written after the base object's data. OnHit and
 * OnDeath are empty overrides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class mp_open_object : ObjectScript
{
	protected bool m_isOpen = false;

	public override void OnInteract()
	{
		ObjectAnimator objAnim = GetComponentInChildren<ObjectAnimator>();
		objAnim.PlayAnimation( "open", true );

		Script.obj.makeInteractable( m_object , false );

		StartCoroutine( vyhodItemy( 0.5f ) );

		m_isOpen = true;
		Game.SetXRayEnabled (gameObject, false, false);
	}

	public override void OnHit( float damage )
	{}

	public override void OnDeath()
	{}

	public IEnumerator vyhodItemy( float delay )
	{
		yield return new WaitForSeconds(delay);

		Vector3 pos = transform.position + transform.forward.normalized * (1.0f);
		pos.y += 0.5f;
		Script.spawn.spawnItem( "sword_t1_1h_low", 1, pos, true, string.Empty, IItem.DropRarity.COMMON, new Vector3(), -1 );
		Script.spawn.spawnItem( "armor_t1_cloth_01", 1, pos, true, string.Empty, IItem.DropRarity.COMMON, new Vector3(), -1 );
		Script.spawn.spawnItem( "heal_01", 1, pos, true, string.Empty, IItem.DropRarity.COMMON, new Vector3(), -1 );

	}


	public override bool Serialize(ref SaveList data)
	{
		if (!base.Serialize(ref data)) return false;

		SerializationStorage storage = new SerializationStorage();
		storage.set( "isOpen", m_isOpen );
		return Serialization.Serialize(storage, ref data);
	}

	/// <summary>
	/// Reads in the same order Serialize wrote: base data first, then the storage. Returns false if
	/// the storage is missing.
	/// </summary>
	public override bool Deserialize(ref SaveList data)
	{
		if (!base.Deserialize(ref data)) return false;

		var storage = Serialization.Deserialize<SerializationStorage>(ref data);
		if (storage != null)
		{
			m_isOpen = storage.get<bool>("isOpen");
			return true;
		}
		return false;
	}
}
