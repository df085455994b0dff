/*
 * Shows a hint effect on a shrine until the player interacts with it, and saves that fact so a
 * reloaded shrine that has been used spawns no hint. A shrine tied to one world also fades itself
 * and its shrine effect in and out as the world changes.
 */
using UnityEngine;

public class skill_shrine_script : ObjectScript, brireto.ISerializable {

    public FX hintFx;

    public override void Awake() {
        base.Awake();

        // Spawns the hint at startup; Deserialize calls RefreshState again once the saved flag is
        // known.
        RefreshState();
    }

    public override void OnEnable() {
        base.OnEnable();
        if (Game.Instance != null) {
            Game.Instance.worldChangeStarted -= OnWorldChanged;
            // Removing first keeps one subscription when the shrine is enabled more than once.
            Game.Instance.worldChangeStarted += OnWorldChanged;
        }
    }

    private void OnDestroy() {
        // The handler stays while the shrine is disabled; a destroyed shrine drops it.
        if (Game.Instance != null) {
            Game.Instance.worldChangeStarted -= OnWorldChanged;
        }
    }

    public override void OnHit(float damage) { }
    public override void OnDeath() { }

    public override void OnInteract() {

        // This flag is what Serialize saves, so the hint stays gone after a reload.
        interacted = true;
        if (_hintFx) {
            _hintFx.FadeOut();
            _hintFx = null;
        }
    }

    private void OnWorldChanged(WorldType world) {
        // Shrines set to BOTH are left alone on world changes.
        if (m_object.switcherType != WorldType.BOTH) {
            FX currentShrineEffect = m_object.currentShrineEffect;
            if (world == m_object.switcherType) {
                m_object.FadeIn();
                if (currentShrineEffect != null) {
                    // Particles (the dust) are masked out so only the rest of the shrine effect fades
                    // with the world.
                    currentShrineEffect.FadeIn(1f, FX.FadeOutStyle.Default, FX.ComponentMask.All & ~FX.ComponentMask.Particles);
                }
                
            } else {
                m_object.FadeOut();
                if (currentShrineEffect != null) {
                    currentShrineEffect.FadeOut(1f, FX.FadeOutStyle.Default, FX.ComponentMask.All & ~FX.ComponentMask.Particles);
                }
                
            }
        }
    }

    private bool interacted = false;
    private FX _hintFx;

    void RefreshState() {
        // An existing hint is faded first, so a reload does not leave two hints.
        if (_hintFx) {
            _hintFx.FadeOut();
        }

        if (!interacted && hintFx) {
            _hintFx = FX.Spawn(hintFx, transform.position, Quaternion.identity).GetComponent<FX>();
            _hintFx.OnSpawn();
        }
    }

    public override bool Serialize(ref SaveList data) {
        var storage = new SerializationStorage();
        // Stored under the key "looted", which Deserialize reads back.
        storage.set("looted", interacted);

        return Serialization.Serialize(storage, ref data);
    }

    public override bool Deserialize(ref SaveList data) {
        SerializationStorage storage;

        if ((storage = Serialization.Deserialize<SerializationStorage>(ref data)) != null) {
            interacted = storage.get<bool>("looted");
            RefreshState();
            return true;
        }

        // Without stored data the current flag and hint are left untouched.
        return false;
    }
}
