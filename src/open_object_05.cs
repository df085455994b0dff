/*
 * A container that opens once on interaction. It plays "open", turns off interaction and X-ray,
 * and after 0.5 seconds spawns heavy body armor, a two-handed spear and a heavy shield. m_isOpen
 * marks that it was opened and is saved after the base object's data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class open_object_05 : ObjectScript {
    protected bool m_isOpen = false;

    public override void OnInteract() {
        this.GetComponentInChildren<ObjectAnimator>().PlayAnimation("open", true);
        Script.obj.makeInteractable(this.GetComponent<ObjectController>(), false);
        StartCoroutine(vyhodItemy(0.5f));
        // The open flag is set at once, while the item drop waits for the coroutine's delay.
        m_isOpen = true;

        Game.SetXRayEnabled(gameObject, false);

    }

    public override void OnHit(float damage) {

    }

    public override void OnDeath() {

    }

    public IEnumerator vyhodItemy(float delay) {
        yield return new WaitForSeconds(delay);
        // The drop point is the position plus 1 unit of the normalized forward vector, lifted 0.5.
        // At (5,1,5) facing +z, that is (5,1.5,6).
        Vector3 pos = this.transform.position + this.transform.forward.normalized * 1f;
        pos.y += 0.5f;
        Script.spawn.spawnItem("items/slot_body/armor_t1_heavy_01", 1, pos, true);
        Script.spawn.spawnItem("items/slot_mainhand/spear_t3_2h", 1, pos, true);
        Script.spawn.spawnItem("items/offhand/shield_t2_heavy", 1, pos, true);

    }

    public override bool Serialize(ref SaveList data) {
        // The base object's data must serialize first, and Deserialize reads it in the same order.
        if (!base.Serialize(ref data)) {
            return false;
        }

        SerializationStorage storage = new SerializationStorage();
        storage.set<bool>("isOpen", m_isOpen);

        return Serialization.Serialize(storage, ref data);
    }

    public override bool Deserialize(ref SaveList data) {
        if (!base.Deserialize(ref data)) {
            return false;
        }

        SerializationStorage storage = Serialization.Deserialize<SerializationStorage>(ref data);
        if (storage != null) {
            m_isOpen = storage.get<bool>("isOpen");
            return true;
        }

        // If no storage could be read, false is returned and the open flag keeps its value.
        return false;


    }
}
