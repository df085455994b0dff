/*
 * Chest that opens once on interaction. It plays its open animation, turns off interaction and
 * x-ray, and after one second shows a bark that depends on the learned companion. Its open flag is
 * written to the save after the base object data and read back in the same order. On load the
 * matching open or close animation is replayed.
 */
using UnityEngine;
using System.Collections;

public class ch5_it5_imperial_smithery_chest : ObjectScript
{
    protected bool m_isOpen = false;

    override public void OnInteract()
    {
        GetComponentInChildren<ObjectAnimator>().PlayAnimation("open", true);
        Script.obj.makeInteractable(m_object, false);
        Vector3 pos = transform.position + transform.forward.normalized * 1f;
        pos.y += 0.5f;
        m_isOpen = true;

        Game.SetXRayEnabled(this.gameObject, false, false);
        Game.DoCoroutine(Bark(1.0f));
    }

    public static IEnumerator Bark(float delay) {
        yield return new WaitForSeconds(delay);
        // The first line is chosen by whether evia_meta is learned, and a second line is added if
        // zaar_meta is learned, so one or two barks can show.
        if (ScriptShadows.is_learned_player("evia_meta"))
            Script.showBark(Game.player, 523, 2f);
        else
            Script.showBark(Game.player, 524, 2f);

        if (ScriptShadows.is_learned_player("zaar_meta"))
            Script.showBark(Game.player, 13109, 2f);
    }

    override public void OnHit(float damage)
    {
    }

    override public void OnDeath()
    {
    }

    override public bool Serialize(ref SaveList data)
    {
        // If the base write fails, this returns false here and adds nothing of its own.
        if (!base.Serialize(ref data))
            return false;
        SerializationStorage storage = new SerializationStorage();
        storage.set<bool>("isOpen", m_isOpen);
        return Serialization.Serialize<SerializationStorage>(storage, ref data);
    }

    override public bool Deserialize(ref SaveList data)
    {
        if (!base.Deserialize(ref data))
            return false;
        SerializationStorage storage = Serialization.Deserialize<SerializationStorage>(ref data);
        // A missing storage block returns false and leaves m_isOpen and the animation as they
        // were.
        if (storage != null) {
            m_isOpen = storage.get<bool>("isOpen");
            GetComponentInChildren<ObjectAnimator>().PlayAnimation(m_isOpen ? "open" : "close", true);
            return true;
        }
        return false;
    }
}
